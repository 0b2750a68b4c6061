/*
 * Fills a layer tree from a drawing's map and finds named data inside such a tree. AddLayers and
 * AddLayersWithGeomType both hand the database's map to AddLayerNodes, and only the second passes
 * a geometry filter. For each layer, AddLayerNodes builds a LayerDataName from the source, schema
 * and class name, records it in m_classFilterList, and adds a FeatureClassNode that
 * InsertFeatureClassNode runs through the node hooks. FindTreeNode turns a QualifiedDataName into
 * a path of names and walks that path under each top-level group, matching children by their
 * DataNode name rather than their text.
 */
namespace Autodesk.Gis.Map.UI
{
    using System.Collections.Specialized;
    using System.Windows.Forms;
    using Autodesk.Gis.Map.Platform;
    using OSGeo.FDO.Schema;
    using OSGeo.MapGuide;

    /// <summary>
    /// The layer walkers (each layer's class also goes into m_classFilterList, the classes the
    /// unfiltered classes group keeps) and the lookup of names inside the label groups.
    /// </summary>
    public partial class DataLayerComboBoxTree
    {
        protected unsafe void AddLayers(TreeNodeCollection nodes, AcDbDatabase* pDb, int lStyleBits)
        {
            this.AddLayerNodes(nodes, AcMapMap.GetMap(pDb->Database), null);
        }

        protected unsafe void AddLayersWithGeomType(TreeNodeCollection nodes, AcDbDatabase* pDb, int lStyleBits, StringCollection GeomFilter)
        {
            this.AddLayerNodes(nodes, AcMapMap.GetMap(pDb->Database), GeomFilter);
        }

        /// <summary>
        /// With a geometry filter, a layer whose class cannot be described is left out, since its
        /// geometry is unknown.
        /// </summary>
        private void AddLayerNodes(TreeNodeCollection nodes, AcMapMap map, StringCollection geomFilter)
        {
            foreach (MgLayerBase layer in map.GetLayers())
            {
                string className = layer.FeatureClassName;
                // A class name such as "S:Parcels" splits at the first colon into schema "S" and
                // table "Parcels". With no colon, IndexOf gives -1, so the schema is empty and
                // Substring(0) keeps the whole name.
                int colon = className.IndexOf(':');
                LayerDataName name = new LayerDataName
                {
                    FeatureSource = new MgResourceIdentifier(layer.FeatureSourceId).Name,
                    Schema = colon < 0 ? string.Empty : className.Substring(0, colon),
                    DataTable = className.Substring(colon + 1),
                    DisplayName = layer.Name,
                };
                // The name is recorded before the geometry check, so a layer left out of the tree
                // still appears in m_classFilterList.
                this.m_classFilterList.Add(name);
                // This stays null without a filter, and InsertFeatureClassNode looks at it only
                // when a filter is given.
                string geomType = null;
                if (geomFilter != null)
                {
                    geomType = LayerGeometryName(map, name);
                    if (geomType == null)
                    {
                        continue;
                    }
                }
                // The node is added to the tree before InsertFeatureClassNode runs its hooks, and
                // the result of that call is not checked here.
                FeatureClassNode node = new FeatureClassNode(layer.Name, name);
                nodes.Add(node.Node);
                this.InsertFeatureClassNode(node, geomType, geomFilter);
            }
        }

        /// <summary>
        /// Describes the layer's source and looks for a feature class with the same schema and
        /// table names. It returns null when the source cannot be described or no such feature
        /// class exists, which includes a plain data table without geometry.
        /// </summary>
        private static string LayerGeometryName(AcMapMap map, LayerDataName name)
        {
            FeatureSchemaCollection schemas = DescribeSchema(map.GetGws().FeatureSourceCollection, name.FeatureSource);
            if (schemas != null)
            {
                foreach (FeatureSchema schema in schemas)
                {
                    foreach (ClassDefinition definition in schema.Classes)
                    {
                        // A layer whose class name had no colon has an empty schema, so it matches
                        // only a schema whose name is empty.
                        if (schema.Name == name.Schema && definition.Name == name.DataTable && definition is FeatureClass)
                        {
                            return GeometryName((FeatureClass)definition);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Seeks the name inside the label groups (layers by their name; sources, schemas, tables,
        /// classes and extensions by their parts), since the top level holds the groups.
        /// </summary>
        public override TreeNode FindTreeNode(QualifiedDataName qdn)
        {
            // A null path means the name is null or of a type DataPath does not handle, such as
            // survey points, so the base lookup takes over.
            string[] path = DataPath(qdn);
            if (path == null)
            {
                return base.FindTreeNode(qdn);
            }
            foreach (TreeNode group in base.Nodes)
            {
                TreeNodeCollection nodes = group.Nodes;
                TreeNode node = null;
                // Each part must match a child of the node found for the previous part; the first
                // miss leaves node null and this group is abandoned.
                foreach (string part in path)
                {
                    node = FindDataNode(nodes, part);
                    if (node == null)
                    {
                        break;
                    }
                    nodes = node.Nodes;
                }
                // The type check keeps a path from matching a node of another kind, for example a
                // data table and a feature class with the same three parts. It also stops a
                // one-part layer name from matching a source of the same name in another group.
                // The cast holds because FindDataNode returns only nodes whose Tag is a DataNode.
                if (node != null && ((DataNode)node.Tag).QualifiedName.DataNameType == qdn.DataNameType)
                {
                    return node;
                }
            }
            return null;
        }

        private static string[] DataPath(QualifiedDataName qdn)
        {
            // The value -1 matches no case, so a null name falls to default and returns null, as
            // keSurveyPoints also does.
            switch (qdn == null ? (QualifiedDataName.Type)(-1) : qdn.DataNameType)
            {
                case QualifiedDataName.Type.keUnknown:
                    // For example, source "Roads" with an empty schema gives {"Roads"}, and with
                    // schema "S" it gives {"Roads", "S"}.
                    return qdn.Schema.Length > 0 ? new[] { qdn.FeatureSource, qdn.Schema } : new[] { qdn.FeatureSource };
                case QualifiedDataName.Type.keDataTable:
                case QualifiedDataName.Type.keFeatureClass:
                    return new[] { qdn.FeatureSource, qdn.Schema, ((DataTableDataName)qdn).DataTable };
                case QualifiedDataName.Type.keExtension:
                    return new[] { qdn.FeatureSource, qdn.Schema, ((ExtensionDataName)qdn).FeatureClass, ((ExtensionDataName)qdn).Extension };
                case QualifiedDataName.Type.keLayer:
                    // A layer is looked up by its display name alone, one level below the group.
                    return new[] { ((LayerDataName)qdn).DisplayName };
                default:
                    return null;
            }
        }

        /// <summary>The child whose data node has that name (the text may carry a geometry label).</summary>
        private static TreeNode FindDataNode(TreeNodeCollection nodes, string name)
        {
            // Children are compared by DataNode.Name, so label nodes, whose Tag is not a DataNode,
            // are skipped.
            foreach (TreeNode node in nodes)
            {
                DataNode data = node.Tag as DataNode;
                if (data != null && data.Name == name)
                {
                    return node;
                }
            }
            return null;
        }
    }
}
