/*
 * Builds a table class from the command-line column specs and passes it to an ODBC config document
 * with the names of the X, Y and optional Z columns. It then prints the logical classes and the
 * physical mappings that the document holds afterwards. The arguments are, in order: schema name,
 * table name, X column, Y column, Z column or "-", then one column:type pair per remaining
 * argument. The method returns 2 on bad usage, 1 when AddOverrideInfo rejects the input, and 0
 * otherwise.
 */
using System;
using Autodesk.Gis.Map.Platform.Utils;
using OSGeo.FDO.Commands.Schema;
using OSGeo.FDO.Providers.Rdbms.Override.ODBC;
using OSGeo.FDO.Schema;

namespace Examples
{
    /// <summary>
    /// odbc-point &lt;schema&gt; &lt;table&gt; &lt;x&gt; &lt;y&gt; &lt;z|-&gt; &lt;column:type&gt;...:
    /// turns a table class into a point feature class with its ODBC mapping.
    /// </summary>
    public static class OdbcPointExample
    {
        public static int Run(string[] args)
        {
            // Six arguments are the minimum: schema, table, x, y, z and at least one column.
            if (args.Length < 6)
            {
                Console.Error.WriteLine("usage: Examples.exe odbc-point <schema> <table> <x> <y> <z|-> <column:type>... (type: String, Double, Int32 ...)");
                return 2;
            }
            Class table = new Class(args[1], "");
            // Column specs start at index 5, after schema, table and the three coordinate columns.
            for (int i = 5; i < args.Length; i++)
            {
                string[] column = args[i].Split(':');
                DataPropertyDefinition property = new DataPropertyDefinition(column[0], "");
                // A spec without a colon defaults to String. The type is parsed case-insensitively
                // after a "DataType_" prefix, so "id:int32" becomes DataType_Int32. An unknown
                // type name throws from Enum.Parse, and nothing here catches it.
                property.DataType = (DataType)Enum.Parse(typeof(DataType), "DataType_" + (column.Length > 1 ? column[1] : "String"), true);
                table.Properties.Add(property);
            }
            OdbcConfigDocument document = new OdbcConfigDocument();
            try
            {
                document.AddOverrideInfo(args[0], table, "Default", args[2], args[3], args[4] == "-" ? null : args[4]);
            }
            catch (ArgumentException e)
            {
                Console.WriteLine("error: " + e.Message);
                return 1;
            }
            // The logical side comes first: each schema's classes and the properties they now
            // carry.
            foreach (FeatureSchema schema in document.Schemas)
            {
                foreach (ClassDefinition featureClass in schema.Classes)
                {
                    Console.WriteLine("Class {0}:{1}", schema.Name, featureClass.Name);
                    foreach (PropertyDefinition property in featureClass.Properties)
                    {
                        DataPropertyDefinition data = property as DataPropertyDefinition;
                        GeometricPropertyDefinition geometry = property as GeometricPropertyDefinition;
                        // Data properties print their type; any other property is printed as the
                        // point geometry with its spatial context and elevation flag.
                        Console.WriteLine("  {0}: {1}", property.Name, data != null ? data.DataType.ToString()
                            : string.Format("point geometry, spatial context {0}, elevation {1}", geometry.SpatialContextAssociation, geometry.HasElevation));
                    }
                }
            }
            foreach (PhysicalSchemaMapping mapping in document.SchemaMappings)
            {
                // Each mapping is cast to OvPhysicalSchemaMapping to reach its class overrides,
                // and each override names its table.
                foreach (OvClassDefinition classMapping in ((OvPhysicalSchemaMapping)mapping).Classes)
                {
                    Console.WriteLine("Mapping {0}:{1} -> table {2}", mapping.Name, classMapping.Name, classMapping.Table.Name);
                    foreach (OvPropertyDefinition propertyMapping in classMapping.Properties)
                    {
                        OvDataPropertyDefinition data = propertyMapping as OvDataPropertyDefinition;
                        OvGeometricPropertyDefinition geometry = propertyMapping as OvGeometricPropertyDefinition;
                        // Data properties show their column; the geometry shows its X, Y and Z
                        // column names.
                        Console.WriteLine("  {0} -> {1}", propertyMapping.Name, data != null ? "column " + data.Column.Name
                            : string.Format("X {0}, Y {1}, Z {2}", geometry.XColumnName, geometry.YColumnName, geometry.ZColumnName ?? "-"));
                    }
                }
            }
            return 0;
        }
    }
}
