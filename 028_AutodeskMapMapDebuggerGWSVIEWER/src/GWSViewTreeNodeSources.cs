/*
 * Builds the GWS viewer's feature-source and layer-source subtrees and supplies member bodies for
 * the view classes shown in them. UpdateFeatSrcTree walks the names of the managed feature-source
 * collection, and UpdateLayerSrcTree walks the current map's layers. Both wrap each item's native
 * handle from GwsHandles, fill a native session vector, add one Session node per entry and release
 * the vector once its nodes exist. The partial classes turn the same handles back into managed
 * objects through GwsHandles.ToManaged to count them, and the query and coordinate-system getters
 * return empty text except for the qualified class name.
 */
using System.Linq;
using Autodesk.Gis.Map.Platform;
using Autodesk.Map.MapDebugger.Common;
using OSGeo.MapGuide;
using Managed = Autodesk.Gis.Map.GeospatialManager;

namespace Autodesk.Map.MapDebugger.GWSVIEWER
{
    /// <summary>
    /// The workspace's subtrees: feature sources, each with its session, the session's connection,
    /// the connection's info and schema capabilities; layer sources (the map's layers), each with
    /// its session and the session's query.
    /// </summary>
    public unsafe partial class GWSViewTreeNode
    {
        /// <summary>
        /// Every node of both subtrees is built here, so its view object is set as soon as the node
        /// exists.
        /// </summary>
        private static GWSViewTreeNode Node(string text, object nodeObject)
        {
            GWSViewTreeNode node = new GWSViewTreeNode(text);
            node.NodeObject = nodeObject;
            return node;
        }

        private static DebuggerTreeNode UpdateFeatSrcTree(CGWS gws)
        {
            // The sources come from the static s_pGWS, so the gws parameter is not read here.
            Managed.IGWSFeatureSourceCollection sources = s_pGWS->Managed.FeatureSourceCollection;
            GWSViewTreeNode top = Node("Feature Sources", new FeatureSrcCollection((IGWSFeatureSourceCollection*)GwsHandles.ToNative(sources)));
            foreach (string name in sources.Names)
            {
                FeatureSourceInfo info = new FeatureSourceInfo((IGWSFeatureSource*)GwsHandles.ToNative(sources.Find(name)));
                GWSViewTreeNode source = Node(name, info);
                std.FeatureSourceSessionVector* sessions = std.FeatureSourceSessionVector.Create();
                // Fills the vector with the source's sessions; an empty vector leaves the source
                // node without children.
                info.GetGwsFeatSourceCollection(sessions);
                for (int i = 0; i < sessions->Count; i++)
                {
                    IGWSFeatureSourceSession* session = (*sessions)[i];
                    FdoIConnection* connection = session->GetConnection();
                    // The connection node gets two children, its info and its schema capabilities,
                    // both read from the same connection.
                    GWSViewTreeNode connectionNode = Node("Connection", new GwsFdoConnectionView(connection));
                    connectionNode.Nodes.Add(Node("Connection Info", new GwsFdoConnectionInfoView(connection->GetConnectionInfo())));
                    connectionNode.Nodes.Add(Node("Schema Capabilities", new GwsSchemaCapabilitiesView(connection->GetSchemaCapabilities())));
                    GWSViewTreeNode sessionNode = Node("Session", new GwsFeatureSourceSessionView(session));
                    sessionNode.Nodes.Add(connectionNode);
                    source.Nodes.Add(sessionNode);
                }
                // Released after the loop; the views keep the session and connection pointers
                // taken from the vector, not the vector itself.
                std.FeatureSourceSessionVector.Release(sessions);
                top.Nodes.Add(source);
            }
            return top;
        }

        private static DebuggerTreeNode UpdateLayerSrcTree(CGWS gws)
        {
            AcMapMap map = AcMapMap.GetCurrentMap();
            // The collection view wraps the map itself, which LayerSourceCollection.GetCount later
            // turns back into the map.
            GWSViewTreeNode top = Node("Layer Sources", new LayerSourceCollection((IGWSLayerSourceCollection*)GwsHandles.ToNative(map)));
            foreach (MgLayerBase layer in map.GetLayers())
            {
                LayerSource layerSource = new LayerSource((IGWSLayerSource*)GwsHandles.ToNative(layer));
                GWSViewTreeNode source = Node(layer.Name, layerSource);
                std.LayerSourceSessionVector* sessions = std.LayerSourceSessionVector.Create();
                // Same pattern as the feature sources: fill the vector, add one Session node per
                // entry, then release it.
                layerSource.GetLayerSourcSessions(sessions);
                for (int i = 0; i < sessions->Count; i++)
                {
                    GWSViewTreeNode sessionNode = Node("Session", new LayerSourceSession((*sessions)[i]));
                    // Each session node gets its query definition as its child.
                    sessionNode.Nodes.Add(Node("Query Definition", new QueryDefinition((*sessions)[i]->GetQueryDefinition())));
                    source.Nodes.Add(sessionNode);
                }
                std.LayerSourceSessionVector.Release(sessions);
                top.Nodes.Add(source);
            }
            return top;
        }
    }

    unsafe partial class FeatureSrcCollection
    {
        private int GetCount()
        {
            // Counts the names of the managed collection behind m_pFeatSrcColl, the same set
            // UpdateFeatSrcTree iterates over.
            return ((Managed.IGWSFeatureSourceCollection)GwsHandles.ToManaged(m_pFeatSrcColl)).Names.Count();
        }

        private void LocalDispose()
        {
        }
    }

    unsafe partial class LayerSourceCollection
    {
        private int GetCount()
        {
            // Counts the layers of the map behind m_pLayerColl, which UpdateLayerSrcTree wrapped
            // from the current map.
            return ((AcMapMap)GwsHandles.ToManaged(m_pLayerColl)).GetLayers().Count;
        }

        private void LocalDispose()
        {
        }
    }

    /// <summary>The layer sources carry no coordinate system while their stores have none.</summary>
    unsafe partial class LayerSource
    {
        private string GetSourceCSType()
        {
            return string.Empty;
        }

        private string GetSourceCSName()
        {
            return string.Empty;
        }
    }

    /// <summary>The query's parts: no selected identifiers, filter or ordering; the class as "schema:class".</summary>
    unsafe partial class QueryDefinition
    {
        private string GetSelectList() { return string.Empty; }
        private string GetQueryType() { return string.Empty; }
        private string GetFdoFilter() { return string.Empty; }
        /// <summary>
        /// The only part that has a value; every other getter here returns an empty string.
        /// </summary>
        private string GetQualifiedNames() { return m_pQueryDef->GetQualifiedName(); }
        private string GetOrdingOption() { return string.Empty; }
        private string GetOrderBy() { return string.Empty; }
    }

    unsafe partial class GwsFdoConnectionInfoView
    {
        private void InitProperty()
        {
            // The count comes back through the pointer argument and is kept in m_nPropertySize as
            // the length of the name array.
            m_pConnPropertyDict = m_pConnectionInfo->GetConnectionProperties();
            int count;
            m_ppPropertyName = m_pConnPropertyDict->GetPropertyNames(&count);
            m_nPropertySize = count;
        }

        private void LocalDispose()
        {
        }
    }
}
