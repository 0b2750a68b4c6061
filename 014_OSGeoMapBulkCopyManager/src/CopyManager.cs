/*
 * Holds the bulk copy dialog's model: the kinds of source node, a shared store of per-node extra
 * information keyed by node path, and CopyManager. CopyManager builds the source tree from a
 * connection's schemas, from a layer or from survey points. As it adds each node it registers the
 * node's path, with the node's own name as the default target name. Later, the tick states and
 * stored target names become the copy engine's schema, class and property mapping. A saved mapping
 * can be put back on the tree by matching node names level by level.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.Fdo.Fdo.Utilities.BulkCopy;
using Autodesk.Gis.Map.GeospatialManager;
using Autodesk.Gis.Map.Platform;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Commands.LongTransaction;
using OSGeo.FDO.Commands.Schema;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Schema;
using OSGeo.Map.BulkCopyManager.Component;
using OSGeo.MapGuide;

namespace OSGeo.Map.BulkCopyManager
{
    /// <summary>What a node of the source tree stands for.</summary>
    public enum NodeType
    {
        /// <summary>
        /// Schema, Table and Class come only from a connection. LayerHolder, Layer, LayerProperty,
        /// Join, Calculated and LayerGeometryProperty come from a layer. Survey and
        /// SurveyPointClass come from survey points. Property and Geometry come from a connection
        /// or from survey points.
        /// </summary>
        Schema,
        LayerHolder,
        Survey,
        Table,
        Class,
        Layer,
        SurveyPointClass,
        Property,
        Geometry,
        LayerProperty,
        Join,
        Calculated,
        LayerGeometryProperty,
    }

    /// <summary>
    /// What the dialog keeps for a node of the source tree: its type, the name it gets in the
    /// target, and the target's schemas, classes or properties that can be picked for it.
    /// </summary>
    public class ExtraInfoNode
    {
        public NodeType Type { get; set; }
        /// <summary>
        /// Starts as the node's own name and is overwritten by ApplyBulkCopyToTree. When it is null
        /// or empty, CopyManager.TargetName falls back to the node's text.
        /// </summary>
        public string TargetName { get; set; }
        /// <summary>
        /// These three stay null until ApplySchemaCollection, ApplyClassCollection or
        /// ApplyPropertyCollection fill them for the node.
        /// </summary>
        public FeatureSchemaCollection Schemas { get; set; }
        public ClassCollection Classes { get; set; }
        public PropertyDefinitionCollection Properties { get; set; }
    }

    /// <summary>The extra information of each source node, by the node's path.</summary>
    public class ExtraInfoManager
    {
        /// <summary>
        /// Keyed by the path SyncTree.Utility.GetNodePath gives. Adding an existing path replaces
        /// its entry, so the node added last at a path wins.
        /// </summary>
        private readonly Dictionary<string, ExtraInfoNode> nodes = new Dictionary<string, ExtraInfoNode>();

        /// <summary>
        /// One store for the whole process. Every CopyManager tree builder clears it first, so it
        /// describes only the tree built last.
        /// </summary>
        public static ExtraInfoManager Manager { get; } = new ExtraInfoManager();

        public ExtraInfoNode Find(string path)
        {
            ExtraInfoNode node;
            return nodes.TryGetValue(path, out node) ? node : null;
        }

        internal void Add(string path, ExtraInfoNode node)
        {
            nodes[path] = node;
        }

        internal void Clear()
        {
            nodes.Clear();
        }
    }

    /// <summary>Source paths to target paths and back, for layer and survey sources.</summary>
    public class PathMapping
    {
        /// <summary>
        /// Map fills both dictionaries with each path mapped to itself. Entries already present
        /// stay, and a path seen again is overwritten.
        /// </summary>
        public Dictionary<string, string> SrcToTargetPathMapping { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> TargetToSrcPathMapping { get; } = new Dictionary<string, string>();
    }

    /// <summary>The calculated properties and joins that a layer's feature source defines.</summary>
    public class Extension
    {
        /// <summary>
        /// Compared by exact name with the layer's property names. A property listed here is shown
        /// as Calculated even if it also carries a join prefix.
        /// </summary>
        public List<string> CalculatedProperties { get; } = new List<string>();
        public List<JoinData> Joins { get; } = new List<JoinData>();
    }

    /// <summary>A join: its joined properties are named Name + Delimiters + property.</summary>
    public class JoinData
    {
        /// <summary>
        /// Together with Delimiters this forms the prefix a property name is matched against. For
        /// example, Name "Owners" with Delimiters "." matches "Owners.Id".
        /// </summary>
        public string Name { get; set; }
        public string Delimiters { get; set; }
    }

    /// <summary>A coordinate system chosen in place of a connection's own; the dialog offers no choice, so none is.</summary>
    public class CoordinateSystemOverride
    {
    }

    /// <summary>The classes the host asks to have ticked when the dialog opens.</summary>
    public class BulkCopyConfiguration
    {
        public List<BulkCopyItem> Items { get; } = new List<BulkCopyItem>();
    }

    public class BulkCopyItem
    {
        public string Schema { get; set; }
        public List<string> Classes { get; } = new List<string>();
    }

    /// <summary>
    /// Builds the source tree from a connection, a layer or survey points, and turns the ticked
    /// nodes with their target names into the copy engine's mapping and back.
    /// </summary>
    public static class CopyManager
    {
        /// <summary>
        /// Indexes into the tree's image list. Add passes each one as both the normal and the
        /// selected image, and JoinImage serves both a join node and its properties.
        /// </summary>
        private const int SchemaImage = 0, TableImage = 1, ClassImage = 2, PropertyImage = 3, GeometryImage = 4;
        private const int SurveyImage = 5, PointsImage = 6, LayerImage = 7, JoinImage = 8, CalculatedImage = 9;

        public static FeatureSchemaCollection GetSchemas(IConnection connection)
        {
            // Runs a DescribeSchema command on the connection every time it is called; nothing is
            // cached.
            return ((IDescribeSchema)connection.CreateCommand(CommandType.CommandType_DescribeSchema)).Execute();
        }

        public static FeatureSchema GetSchema(FeatureSchemaCollection schemas, string name)
        {
            // Returns null both for a null collection and when no schema has exactly that name.
            return schemas == null ? null : schemas.FirstOrDefault(s => s.Name == name);
        }

        public static ClassDefinition GetClass(ClassCollection classes, string name)
        {
            return classes == null ? null : classes.FirstOrDefault(c => c.Name == name);
        }

        public static void ApplySchemaCollection(TreeNode node, FeatureSchemaCollection schemas)
        {
            // A node whose path has no entry in the store is left unchanged.
            ExtraInfoNode info = Info(node);
            if (info != null)
                info.Schemas = schemas;
        }

        public static void ApplyClassCollection(TreeNode node, ClassCollection classes)
        {
            ExtraInfoNode info = Info(node);
            if (info != null)
                info.Classes = classes;
        }

        public static void ApplyPropertyCollection(TreeNode node, PropertyDefinitionCollection properties)
        {
            ExtraInfoNode info = Info(node);
            if (info != null)
                info.Properties = properties;
        }

        /// <summary>The extra information of a node of either tree (both trees have the same paths).</summary>
        private static ExtraInfoNode Info(TreeNode node)
        {
            // The path is taken from the node's own tree. Because the target tree has the same
            // names at the same paths, a target node and its source node find the same entry.
            return ExtraInfoManager.Manager.Find(SyncTree.Utility.GetNodePath(node.TreeView, node));
        }

        /// <summary>A connection's schemas, their classes (tables without geometry) and properties.</summary>
        public static void GenerateSourceTreeView(IConnection connection, TreeView sourceTree, TreeView targetTree)
        {
            // Empties the store and both trees first, so no entries from the previous source
            // remain.
            Clear(sourceTree, targetTree);
            foreach (FeatureSchema schema in GetSchemas(connection))
            {
                CheckBoxTreeNode schemaNode = Add(sourceTree.Nodes, schema.Name, NodeType.Schema, SchemaImage);
                foreach (ClassDefinition definition in schema.Classes)
                {
                    // A FeatureClass becomes a Class node; any other class definition becomes a
                    // Table node.
                    bool feature = definition is FeatureClass;
                    CheckBoxTreeNode classNode = Add(schemaNode.Nodes, definition.Name, feature ? NodeType.Class : NodeType.Table, feature ? ClassImage : TableImage);
                    foreach (PropertyDefinition property in definition.Properties)
                    {
                        bool geometry = property is GeometricPropertyDefinition;
                        Add(classNode.Nodes, property.Name, geometry ? NodeType.Geometry : NodeType.Property, geometry ? GeometryImage : PropertyImage);
                    }
                }
            }
        }

        /// <summary>
        /// A layer: its schema, the layer, and its properties; a property named with a join's
        /// prefix goes under that join's node, and the calculated properties (those of the extension
        /// the layer shows) are marked or added.
        /// </summary>
        public static void GenerateSourceTreeView(MgLayerBase layer, TreeView sourceTree, TreeView targetTree, Extension extension, PathMapping mapping)
        {
            Clear(sourceTree, targetTree);
            // The holder is named after the text before the first colon of the layer's feature
            // class, for example "SHP_Schema" for "SHP_Schema:Roads". With no colon, or a colon at
            // position 0, the feature source resource's name is used instead.
            CheckBoxTreeNode holder = Add(sourceTree.Nodes, SchemaName(layer), NodeType.LayerHolder, SchemaImage);
            CheckBoxTreeNode layerNode = Add(holder.Nodes, layer.Name, NodeType.Layer, LayerImage);
            foreach (PropertyDefinition property in LayerProperties(layer))
            {
                // The first join in list order whose Name plus Delimiters begins the property name
                // claims the property.
                JoinData join = extension.Joins.FirstOrDefault(j => property.Name.StartsWith(j.Name + j.Delimiters));
                // The checks run in a fixed order: geometry first, then the calculated list, then
                // join prefix, and only then a plain layer property.
                if (property is GeometricPropertyDefinition)
                {
                    Add(layerNode.Nodes, property.Name, NodeType.LayerGeometryProperty, GeometryImage);
                }
                else if (extension.CalculatedProperties.Contains(property.Name))
                {
                    Add(layerNode.Nodes, property.Name, NodeType.Calculated, CalculatedImage);
                }
                else if (join != null)
                {
                    // Node names equal their text, so the first property of a join creates the
                    // join node and later ones reuse it. WinForms matches this key without regard
                    // to case.
                    int index = layerNode.Nodes.IndexOfKey(join.Name);
                    TreeNode joinNode = index >= 0 ? layerNode.Nodes[index] : Add(layerNode.Nodes, join.Name, NodeType.Join, JoinImage);
                    // Joined properties are typed LayerProperty, so the mapping treats them like
                    // the layer's own properties once their join node is unwrapped.
                    Add(joinNode.Nodes, property.Name, NodeType.LayerProperty, JoinImage);
                }
                else
                {
                    Add(layerNode.Nodes, property.Name, NodeType.LayerProperty, PropertyImage);
                }
            }
            XElement shown = ShownExtension(layer);
            // Adds the calculated names that the shown extension defines by Name but that the
            // class did not report. Names already present as nodes are skipped, and if the layer
            // shows no extension nothing is added.
            foreach (string calculated in extension.CalculatedProperties.Where(c => shown != null && shown.Elements("CalculatedProperty").Any(p => (string)p.Element("Name") == c) && !layerNode.Nodes.ContainsKey(c)))
                Add(layerNode.Nodes, calculated, NodeType.Calculated, CalculatedImage);
            Map(sourceTree.Nodes, mapping);
        }

        /// <summary>Survey points: the survey store, its point class (the layer's) and the point properties.</summary>
        public static void GenerateSurveySourceTreeView(MgLayerBase layer, TreeView sourceTree, TreeView targetTree, Extension extension, PathMapping mapping)
        {
            Clear(sourceTree, targetTree);
            CheckBoxTreeNode survey = Add(sourceTree.Nodes, SchemaName(layer), NodeType.Survey, SurveyImage);
            CheckBoxTreeNode points = Add(survey.Nodes, layer.Name, NodeType.SurveyPointClass, PointsImage);
            foreach (PropertyDefinition property in LayerProperties(layer))
            {
                bool geometry = property is GeometricPropertyDefinition;
                Add(points.Nodes, property.Name, geometry ? NodeType.Geometry : NodeType.Property, geometry ? GeometryImage : PropertyImage);
            }
            Map(sourceTree.Nodes, mapping);
        }

        private static string SchemaName(MgLayerBase layer)
        {
            int colon = layer.FeatureClassName.IndexOf(':');
            // Same naming rule as for the layer holder, shared with the survey tree.
            return colon > 0 ? layer.FeatureClassName.Substring(0, colon) : new MgResourceIdentifier(layer.GetFeatureSourceId()).Name;
        }

        /// <summary>
        /// The properties of a layer's class; for a layer on an extension, its feature class's
        /// properties and each joined class's properties named with the join's prefix.
        /// </summary>
        private static List<PropertyDefinition> LayerProperties(MgLayerBase layer)
        {
            string sourceName = new MgResourceIdentifier(layer.GetFeatureSourceId()).Name;
            XElement extension = ShownExtension(layer);
            // For a layer on an extension, the extension's FeatureClass element names the base
            // class; otherwise the layer's own feature class name is used.
            List<PropertyDefinition> properties = ClassProperties(sourceName, extension != null ? (string)extension.Element("FeatureClass") : layer.FeatureClassName);
            foreach (XElement relate in extension != null ? extension.Elements("AttributeRelate") : Enumerable.Empty<XElement>())
            {
                // For example, Name "Parcels" with AttributeNameDelimiter ":" turns a joined
                // property "Owner" into "Parcels:Owner".
                string prefix = (string)relate.Element("Name") + (string)relate.Element("AttributeNameDelimiter");
                foreach (PropertyDefinition joined in ClassProperties(new MgResourceIdentifier((string)relate.Element("ResourceId") ?? "").Name, (string)relate.Element("AttributeClass")))
                {
                    // Only non-geometric joined properties are added. They are rebuilt as plain
                    // data properties carrying the prefixed name and an empty description, so
                    // their original property type is not kept.
                    if (!(joined is GeometricPropertyDefinition))
                        properties.Add(new DataPropertyDefinition(prefix + joined.Name, ""));
                }
            }
            return properties;
        }

        /// <summary>The extension the layer shows, or null.</summary>
        private static XElement ShownExtension(MgLayerBase layer)
        {
            // Looks the extension up by the feature source resource's name and the layer's feature
            // class name; null means the layer shows a plain class.
            return AcMapMap.GetCurrentMap().GetExtension(new MgResourceIdentifier(layer.GetFeatureSourceId()).Name, layer.FeatureClassName);
        }

        private static List<PropertyDefinition> ClassProperties(string sourceName, string className)
        {
            // An unknown source name, a null class name or a class the session cannot find each
            // give an empty list. Each call opens a new session.
            IGWSFeatureSource source = AcMapMap.GetCurrentMap().GetGws().FeatureSourceCollection.Find(sourceName);
            ClassDefinition definition = source != null && className != null ? source.StartSession().GetClass(className) : null;
            return definition != null ? definition.Properties.ToList() : new List<PropertyDefinition>();
        }

        private static void Clear(TreeView sourceTree, TreeView targetTree)
        {
            ExtraInfoManager.Manager.Clear();
            sourceTree.Nodes.Clear();
            targetTree.Nodes.Clear();
        }

        private static CheckBoxTreeNode Add(TreeNodeCollection nodes, string name, NodeType type, int image)
        {
            // Node name equals its text (see CheckBoxTreeNode), which is what IndexOfKey and Child
            // look names up by.
            CheckBoxTreeNode node = new CheckBoxTreeNode(name, type, image);
            nodes.Add(node);
            // The node is added to its collection before its path is taken, because the path is
            // read through node.TreeView.
            ExtraInfoManager.Manager.Add(SyncTree.Utility.GetNodePath(node.TreeView, node), new ExtraInfoNode { Type = type, TargetName = name });
            return node;
        }

        /// <summary>The target tree is a copy of the source tree, so each path maps to itself.</summary>
        private static void Map(TreeNodeCollection nodes, PathMapping mapping)
        {
            foreach (TreeNode node in nodes)
            {
                // Walks depth first, so every node of the tree at any depth gets its identity
                // entry.
                string path = SyncTree.Utility.GetNodePath(node.TreeView, node);
                mapping.SrcToTargetPathMapping[path] = path;
                mapping.TargetToSrcPathMapping[path] = path;
                Map(node.Nodes, mapping);
            }
        }

        public static BulkCopyOptions SetOptions(bool ignoreInsertErrors, bool ignoreUnmatchedData, bool ignoreCoordinateSystem)
        {
            // Flags are combined bit by bit. For example, (true, false, true) gives
            // IgnoreInsertErrors | IgnoreCoordinateSystem, and all false gives 0.
            return (ignoreInsertErrors ? BulkCopyOptions.IgnoreInsertErrors : 0)
                | (ignoreUnmatchedData ? BulkCopyOptions.IgnoreUnmatchedData : 0)
                | (ignoreCoordinateSystem ? BulkCopyOptions.IgnoreCoordinateSystem : 0);
        }

        public static Dictionary<string, bool> GetOptions(BulkCopyOptions options)
        {
            // Each key is true exactly when its flag is set in options, so feeding SetOptions'
            // result back through here returns the same three booleans.
            return new Dictionary<string, bool>
            {
                { "ignore_insert_errors", (options & BulkCopyOptions.IgnoreInsertErrors) != 0 },
                { "ignore_unmatched_data", (options & BulkCopyOptions.IgnoreUnmatchedData) != 0 },
                { "ignore_coordinate_system", (options & BulkCopyOptions.IgnoreCoordinateSystem) != 0 },
            };
        }

        public static ILongTransactionReader GetVersions(IConnection connection)
        {
            return ((IGetLongTransactions)connection.CreateCommand(CommandType.CommandType_GetLongTransactions)).Execute();
        }

        public static void ActiveVersion(IConnection connection, string name)
        {
            // Makes the named long transaction, listed by GetVersions, the connection's active
            // one.
            IActivateLongTransaction activate = (IActivateLongTransaction)connection.CreateCommand(CommandType.CommandType_ActivateLongTransaction);
            activate.Name = name;
            activate.Execute();
        }

        /// <summary>
        /// The mapping of the ticked nodes to their target names (a join's ticked properties
        /// stand for themselves). For a copy from a layer, the source schema and class are the
        /// layer's feature class, which the layer's features are read from; a saved mapping keeps
        /// the tree's names, so that it can be applied to the tree again.
        /// </summary>
        public static BulkCopy GetBulkCopyFromTree(BulkCopy bulkCopy, TreeView sourceTree, TreeView targetTree, MgLayerBase layer, bool forCopy)
        {
            // Existing schemas are dropped, so the result reflects only the tree's current ticks.
            bulkCopy.MappingSchemas.Clear();
            // Ticked keeps partly checked nodes as well, so a schema with any ticked class is
            // mapped. Only its ticked classes go in.
            foreach (CheckBoxTreeNode schemaNode in Ticked(sourceTree.Nodes))
            {
                MappingSchema schema = new MappingSchema { Source = schemaNode.Name, Target = TargetName(schemaNode) };
                foreach (CheckBoxTreeNode classNode in Ticked(schemaNode.Nodes))
                {
                    MappingClass mappedClass = new MappingClass { Source = classNode.Name, Target = TargetName(classNode) };
                    // Applies only when copying from a layer and the class node is a Layer or
                    // SurveyPointClass node. A saved mapping (forCopy false) keeps the tree names
                    // so it can be matched again.
                    if (forCopy && layer != null && classNode.Type != NodeType.Class && classNode.Type != NodeType.Table)
                    {
                        int colon = layer.FeatureClassName.IndexOf(':');
                        // For "SHP_Schema:Roads", the schema source becomes "SHP_Schema" and the
                        // class source becomes "Roads". Without a colon, IndexOf gives -1, the
                        // class source is the whole name and the schema keeps its node name.
                        schema.Source = colon > 0 ? layer.FeatureClassName.Substring(0, colon) : schema.Source;
                        mappedClass.Source = layer.FeatureClassName.Substring(colon + 1);
                    }
                    // A ticked join node is replaced by its ticked children, so the join itself
                    // never appears as a property.
                    foreach (CheckBoxTreeNode propertyNode in Ticked(classNode.Nodes).SelectMany(p => p.Type == NodeType.Join ? Ticked(p.Nodes) : new[] { p }))
                    {
                        mappedClass.Properties.Add(new MappingProperty
                        {
                            Source = propertyNode.Name,
                            Target = TargetName(propertyNode),
                            IsGeometry = propertyNode.Type == NodeType.Geometry || propertyNode.Type == NodeType.LayerGeometryProperty,
                        });
                    }
                    schema.Classes.Add(mappedClass);
                }
                bulkCopy.MappingSchemas.Add(schema);
            }
            return bulkCopy;
        }

        private static IEnumerable<CheckBoxTreeNode> Ticked(TreeNodeCollection nodes)
        {
            // Copied to a list so the result does not depend on later changes to the collection.
            return nodes.OfType<CheckBoxTreeNode>().Where(n => n.State != CheckBoxTreeNode.CheckState.Unchecked).ToList();
        }

        private static string TargetName(TreeNode sourceNode)
        {
            ExtraInfoNode info = Info(sourceNode);
            return info != null && !string.IsNullOrEmpty(info.TargetName) ? info.TargetName : sourceNode.Text;
        }

        /// <summary>Ticks the mapped nodes and gives them the mapped target names; false when a mapped name is not in the tree.</summary>
        public static bool ApplyBulkCopyToTree(BulkCopy bulkCopy, TreeView sourceTree, TreeView targetTree)
        {
            // The source tree must be a CheckBoxTreeView; SetState is what keeps parent states and
            // change events consistent.
            CheckBoxTreeView checkTree = (CheckBoxTreeView)sourceTree;
            // Every root is unticked first, clearing all nodes below it, so only what the mapping
            // names ends up ticked.
            foreach (CheckBoxTreeNode root in sourceTree.Nodes.OfType<CheckBoxTreeNode>().ToList())
                checkTree.SetState(root, CheckBoxTreeNode.CheckState.Unchecked);
            bool complete = true;
            List<KeyValuePair<TreeNode, string>> names = new List<KeyValuePair<TreeNode, string>>();
            foreach (MappingSchema schema in bulkCopy.MappingSchemas)
            {
                // A schema name not found marks the result incomplete, and all of that schema's
                // classes are skipped.
                CheckBoxTreeNode schemaNode = Child(sourceTree.Nodes, schema.Source);
                if (schemaNode == null)
                {
                    complete = false;
                    continue;
                }
                names.Add(new KeyValuePair<TreeNode, string>(schemaNode, schema.Target));
                foreach (MappingClass mappedClass in schema.Classes)
                {
                    CheckBoxTreeNode classNode = Child(schemaNode.Nodes, mappedClass.Source);
                    if (classNode == null)
                    {
                        complete = false;
                        continue;
                    }
                    names.Add(new KeyValuePair<TreeNode, string>(classNode, mappedClass.Target));
                    // A mapped class that lists no properties is ticked whole, along with every
                    // node under it.
                    if (mappedClass.Properties.Count == 0)
                        checkTree.SetState(classNode, CheckBoxTreeNode.CheckState.Checked);
                    foreach (MappingProperty property in mappedClass.Properties)
                    {
                        // The name is looked for among the class's direct children first, then
                        // inside each join node, because joined properties sit one level deeper.
                        CheckBoxTreeNode propertyNode = Child(classNode.Nodes, property.Source)
                            ?? classNode.Nodes.OfType<CheckBoxTreeNode>().Where(n => n.Type == NodeType.Join).Select(j => Child(j.Nodes, property.Source)).FirstOrDefault(n => n != null);
                        if (propertyNode == null)
                        {
                            complete = false;
                            continue;
                        }
                        // SetState also recomputes the parents, so the class and schema become
                        // partly or fully checked from their children.
                        checkTree.SetState(propertyNode, CheckBoxTreeNode.CheckState.Checked);
                        names.Add(new KeyValuePair<TreeNode, string>(propertyNode, property.Target));
                    }
                }
            }
            // Names are applied after all ticks are set. The target node is found by the source
            // node's path and renamed if it exists, and the stored target name is updated either
            // way.
            foreach (KeyValuePair<TreeNode, string> name in names)
            {
                TreeNode targetNode = SyncTree.Utility.FindNode(targetTree, SyncTree.Utility.GetNodePath(sourceTree, name.Key));
                if (targetNode != null)
                    targetNode.Text = name.Value;
                Info(name.Key).TargetName = name.Value;
            }
            return complete;
        }

        private static CheckBoxTreeNode Child(TreeNodeCollection nodes, string name)
        {
            // Returns null when no node has that name or the node found is not a CheckBoxTreeNode.
            int index = nodes.IndexOfKey(name);
            return index >= 0 ? nodes[index] as CheckBoxTreeNode : null;
        }
    }
}
