/*
 * Couples two tree views that hold the same node names: selecting a node in either one selects the
 * node at the same name path in the other. On each source selection it also fills the form's
 * labels. It climbs to the level-one ancestor for the class or layer, picks the feature source
 * name from the current layer or the connection, and looks up that source's coordinate system.
 * Utility supplies the name-path helpers, the default node texts and the copy of the source tree's
 * nodes into the target.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Gis.Map.Platform;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Commands.SpatialContext;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Schema;
using OSGeo.MapGuide;

namespace OSGeo.Map.BulkCopyManager
{
    /// <summary>
    /// Keeps the target tree's selection on the source tree's, and shows in the dialog's
    /// information labels the class or layer of the selected node and the source's coordinate
    /// system.
    /// </summary>
    public class SyncTree
    {
        private readonly TreeView source;
        private readonly TreeView target;
        private readonly BulkCopyForm form;

        public SyncTree(TreeView source, TreeView target, BulkCopyForm form)
        {
            this.source = source;
            this.target = target;
            this.form = form;
            source.AfterSelect += SourceAfterSelect;
            target.AfterSelect += delegate(object sender, TreeViewEventArgs e)
            {
                TreeNode node = Utility.FindNode(source, Utility.GetNodePath(target, e.Node));
                // The inequality check ends the loop: setting source.SelectedNode fires
                // SourceAfterSelect, which finds this node already selected in the target and sets
                // nothing.
                if (node != null && source.SelectedNode != node)
                    source.SelectedNode = node;
            };
        }

        private void SourceAfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode node = Utility.FindNode(target, Utility.GetNodePath(source, e.Node));
            if (node != null && target.SelectedNode != node)
                target.SelectedNode = node;
            TreeNode classNode = e.Node;
            // Levels count from 0 at the roots. A node at level 3 climbs twice to its level-1
            // ancestor, while a root stays at level 0 and gives an empty label.
            while (classNode != null && classNode.Level > 1)
                classNode = classNode.Parent;
            form.SetClassLayerLabel(LocalizedStrings.GetString("SyncTree.ClassLayer") + " " + (classNode != null && classNode.Level == 1 ? classNode.Text : ""));
            // A Connection source is named by the form's connection; otherwise the current layer's
            // feature source id gives the name, and with no layer the connection is used.
            string name = form.CurrentLayer != null && BulkCopyForm.sourceType != BulkCopyForm.SelectedSource.Connection
                ? new MgResourceIdentifier(form.CurrentLayer.GetFeatureSourceId()).Name : form.SourceConnection;
            // Schemas are passed only for a connection source, so other sources report their first
            // spatial context. No connection object is passed here, so the lookup goes through the
            // feature service.
            string coordinateSystem = name != null && BulkCopyForm.sourceType != BulkCopyForm.SelectedSource.Unselected
                ? GetCoordinateSystemName(name, BulkCopyForm.sourceType == BulkCopyForm.SelectedSource.Connection ? form.SourceSchemas : null, form.SourceCoordSystemOverride, null) : "";
            form.SetSourceCoordSys(LocalizedStrings.GetString("SyncTree.SourceCoordinateSystem") + " " + coordinateSystem);
            // Only a Survey source shows the current layer's name as its filter.
            form.SetFilterInfo(LocalizedStrings.GetString("SyncTree.Filter") + " " + (BulkCopyForm.sourceType == BulkCopyForm.SelectedSource.Survey ? form.CurrentLayer.Name : ""));
        }

        /// <summary>
        /// The name of the coordinate system of a feature source's spatial context that the
        /// schemas' geometry uses (else its first one); "" when it has none. The contexts come from
        /// the connection, or from the feature service when there is no connection.
        /// </summary>
        public static string GetCoordinateSystemName(string featureSource, FeatureSchemaCollection schemas, CoordinateSystemOverride coordinateSystemOverride, IConnection connection)
        {
            // Each entry is a pair: the context's name, then its coordinate system.
            List<string[]> contexts = new List<string[]>();
            if (connection != null)
            {
                ISpatialContextReader reader = ((IGetSpatialContexts)connection.CreateCommand(CommandType.CommandType_GetSpatialContexts)).Execute();
                while (reader.ReadNext())
                    contexts.Add(new[] { reader.GetName(), reader.GetCoordinateSystem() });
            }
            else
            {
                MgFeatureService service = (MgFeatureService)AcMapServiceFactory.GetService(MgServiceType.FeatureService);
                MgSpatialContextReader reader = service.GetSpatialContexts(new MgResourceIdentifier("Library://" + featureSource + ".FeatureSource"), false);
                while (reader.ReadNext())
                    contexts.Add(new[] { reader.GetName(), reader.GetCoordinateSystem() });
            }
            // This takes the association of the first feature class, across all schemas, whose
            // geometry property has a non-empty spatial context association; it is null when there
            // are no schemas or no such class.
            string used = schemas == null ? null : schemas.SelectMany(s => s.Classes).OfType<FeatureClass>()
                .Where(c => c.GeometryProperty != null).Select(c => c.GeometryProperty.SpatialContextAssociation).FirstOrDefault(a => !string.IsNullOrEmpty(a));
            // Example: with contexts A and B and a class associated to B, the result is B's
            // system. With no association, or one matching no context, A's system is used; with no
            // contexts the result is empty.
            string[] context = contexts.FirstOrDefault(c => c[0] == used) ?? contexts.FirstOrDefault();
            return context != null ? context[1] : "";
        }

        public static class Utility
        {
            public static string DefaultSchemaText
            {
                get { return LocalizedStrings.GetString("SyncTree.DefaultSchemaText"); }
            }

            public static string DefaultClassText
            {
                get { return LocalizedStrings.GetString("SyncTree.DefaultClassText"); }
            }

            public static string DefaultPropertyText
            {
                get { return LocalizedStrings.GetString("SyncTree.DefaultPropertyText"); }
            }

            /// <summary>The names (not the texts, which the target tree renames) from the root down to the node.</summary>
            public static string GetNodePath(TreeView tree, TreeNode node)
            {
                List<string> names = new List<string>();
                for (; node != null; node = node.Parent)
                    names.Insert(0, node.Name);
                // A root named S with a child named C gives the path S\C.
                return string.Join("\\", names);
            }

            public static TreeNode FindNode(TreeView tree, string path)
            {
                TreeNodeCollection nodes = tree.Nodes;
                TreeNode node = null;
                // A null path becomes one empty name, which IndexOfKey does not find, so the
                // result is null. IndexOfKey matches names case-insensitively and takes the first
                // match.
                foreach (string name in (path ?? "").Split('\\'))
                {
                    int index = nodes.IndexOfKey(name);
                    if (index < 0)
                        return null;
                    node = nodes[index];
                    nodes = node.Nodes;
                }
                return node;
            }

            /// <summary>Makes the target tree a copy of the source tree's nodes (names, texts, images).</summary>
            public static void CloneStructure(TreeView source, TreeView target)
            {
                // Only text, image indexes and name are copied, so other node data stays on the
                // source tree.
                target.Nodes.Clear();
                Clone(source.Nodes, target.Nodes);
            }

            private static void Clone(TreeNodeCollection from, TreeNodeCollection to)
            {
                foreach (TreeNode node in from)
                {
                    TreeNode copy = new TreeNode(node.Text, node.ImageIndex, node.SelectedImageIndex) { Name = node.Name };
                    to.Add(copy);
                    Clone(node.Nodes, copy.Nodes);
                }
            }
        }
    }
}
