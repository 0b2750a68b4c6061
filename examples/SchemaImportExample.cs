/*
 * Opens a file-based FDO connection and gives its spatial context names and schema capabilities to
 * the schema editor's shared form and settings. It then runs the editor's XML or XMI schema import
 * into a data store wrapping that connection and prints the resulting schemas as an indented tree.
 * Printing uses a visitor: Node adds a schema's classes or a class's properties as child nodes and
 * then calls Accept. The matching Visit method calls Print, which recurses back through Node for
 * each child while tracking the depth. The second class parses one text value into an FDO data
 * value of a given type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Autodesk.GeoSpatialManager.GMSchemaEditor;
using OSGeo.FDO.ClientServices;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Commands.SpatialContext;
using OSGeo.FDO.Connections;

namespace Examples
{
    /// <summary>
    /// schema-import &lt;provider&gt; &lt;store-file&gt; &lt;file.xml|file.xmi&gt; [check]: the schema editor's
    /// import (009) into a data store over that store, the example standing in for the editor
    /// (its spatial contexts, its provider's capabilities); prints the schema tree the imported
    /// schemas make.
    /// </summary>
    public static class SchemaImportExample
    {
        public static int Run(string[] args)
        {
            // Three arguments are accepted, or four when the fourth is exactly "check".
            if (args.Length < 3 || args.Length > 4 || (args.Length == 4 && args[3] != "check"))
            {
                Console.Error.WriteLine("usage: Examples.exe schema-import <provider> <store-file> <file.xml|file.xmi> [check]");
                return 2;
            }
            IConnection connection = FeatureAccessManager.GetConnectionManager().CreateConnection(args[0]);
            // The connection string is "File=" followed by the store path.
            connection.ConnectionString = "File=" + args[1];
            connection.Open();
            List<string> contexts = new List<string>();
            // Every spatial context name that the store reports is collected and handed to the
            // editor's form on the next line, before the import runs.
            ISpatialContextReader reader = ((IGetSpatialContexts)connection.CreateCommand(CommandType.CommandType_GetSpatialContexts)).Execute();
            while (reader.ReadNext())
                contexts.Add(reader.GetName());
            SchemaEditorForm.Instance().SpatialContext = contexts.ToArray();
            SchemaEditorForm.ProviderCapabilities = new ProviderCapabilities(connection.SchemaCapabilities);

            // The store is named after the file without its extension, so "C:\data\parcels.sdf"
            // gives "parcels".
            DataStore store = new DataStore(Path.GetFileNameWithoutExtension(args[1]), connection, new FileBasedProvider(args[0]));
            // The extension check ignores case: ".XMI" or ".xmi" picks the XMI import, and any
            // other extension picks XML.
            Command command = Path.GetExtension(args[2]).ToLowerInvariant() == ".xmi" ? (Command)new ImportXMICommand(store) : new ImportXMLCommand(store);
            ImportSchemasTracking tracking = new ImportSchemasTracking();
            try
            {
                // Only with "check" is the tracking object passed as a second argument. A false
                // result becomes a warning whose text is looked up under "ImportSchemas." plus the
                // tracking error code.
                if (!command.Execute(true, args.Length == 4 ? new object[] { args[2], tracking } : new object[] { args[2] }))
                    GMErrorHandler.Instance().HandleWarning(null, LocalizedStrings.GetString("ImportSchemas." + tracking.ErrorCode));
            }
            catch (ErrorException e)
            {
                // An ErrorException is reported through the editor's error handler and returns 1;
                // other exceptions are not caught here.
                GMErrorHandler.Instance().HandleException(null, e);
                return 1;
            }
            TreePrinter printer = new TreePrinter();
            // The tree is printed whenever no ErrorException occurred, including after a warning.
            foreach (Schema schema in store.Schemas)
                printer.Node(new SchemaNode(schema));
            return 0;
        }

        /// <summary>The example's tree action: prints each node (text, key, icon) and its children.</summary>
        private sealed class TreePrinter : IActionVisitor
        {
            /// <summary>
            /// The nesting level. Print raises it around a node's children, so each level indents
            /// by two more spaces.
            /// </summary>
            private int depth;

            /// <summary>
            /// Children are added before Accept, so Print finds them in node.Nodes. Nodes that are
            /// neither schemas nor classes get no children.
            /// </summary>
            internal void Node(ItemTreeNode node)
            {
                FeatureClass featureClass = node.Item as FeatureClass;
                Schema schema = node.Item as Schema;
                if (schema != null)
                {
                    foreach (FeatureClass child in schema.Classes)
                        node.Nodes.Add(new FeatureClassNode(child));
                }
                if (featureClass != null)
                {
                    foreach (Property child in featureClass.Properties)
                        node.Nodes.Add(new PropertyNode(child));
                }
                // Accept passes the node to this visitor in display mode, and the Visit method for
                // its kind runs.
                node.Accept(this, ActionMode.DISPLAY);
            }

            private bool Print(ItemTreeNode node)
            {
                node.UpdateImageIndex();
                // Prints text, name and image index; at depth 2 the line starts with four spaces.
                Console.WriteLine(new string(' ', depth * 2) + node.Text + " [" + node.Name + "] " + node.GetImageIndex());
                depth++;
                foreach (ItemTreeNode child in node.Nodes)
                    Node(child);
                depth--;
                return true;
            }

            public bool VisitSchema(SchemaNode node, ActionMode mode, params object[] args) { return Print(node); }
            public bool VisitFeatureClass(FeatureClassNode node, ActionMode mode, params object[] args) { return Print(node); }
            public bool VisitProperty(PropertyNode node, ActionMode mode, params object[] args) { return Print(node); }
            /// <summary>
            /// Only schema, class and property nodes print. Every other node kind prints nothing
            /// and returns false.
            /// </summary>
            public bool VisitSchemaFile(SchemaFileNode node, ActionMode mode, params object[] args) { return false; }
            public bool VisitRDBMSProvider(RDBMSProviderNode node, ActionMode mode, params object[] args) { return false; }
            public bool VisitFileBasedProvider(FileBasedProviderNode node, ActionMode mode, params object[] args) { return false; }
            public bool VisitService(ServiceNode node, ActionMode mode, params object[] args) { return false; }
            public bool VisitDataStore(DataStoreNode node, ActionMode mode, params object[] args) { return false; }
            public bool VisitSchemaFileHome(SchemaFileHomeNode node, ActionMode mode, params object[] args) { return false; }
        }
    }

    /// <summary>fdo-value &lt;DataType&gt; &lt;text&gt;: the schema editor's value parser (009); prints the value's class and value, or the error.</summary>
    public static class FdoValueExample
    {
        public static int Run(string[] args)
        {
            OSGeo.FDO.Schema.DataType type;
            // The type is prefixed with "DataType_" and parsed case-sensitively, so "Int32" works
            // but "int32" gives the usage message.
            if (args.Length != 2 || !Enum.TryParse("DataType_" + args[0], out type))
            {
                Console.Error.WriteLine("usage: Examples.exe fdo-value <Boolean|Byte|DateTime|Decimal|Double|Int16|Int32|Int64|Single|String|BLOB|CLOB> <text>");
                return 2;
            }
            try
            {
                OSGeo.FDO.Expression.DataValue value = DataValueFactory.Convert(type, args[1]);
                // A null result prints "(no value)"; otherwise the value's class name is printed
                // before the value.
                Console.WriteLine(value == null ? "(no value)" : value.GetType().Name + " " + value);
                return 0;
            }
            catch (WarningException e)
            {
                // WarningException is caught ahead of Exception, as C# requires for the more
                // specific type. Both print the message and return 1.
                Console.WriteLine("Warning: " + e.Message);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }
            return 1;
        }
    }
}
