/*
 * Builds a MapGuide class definition from the arguments before "/" and one feature from each
 * argument after it. It wraps both in the workflow feature table and prints each column's name,
 * type and uniqueness, the primary key and every row. The types array is filled while the
 * properties are defined and is then used by the row loop, so each value is parsed as its column's
 * type.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using Autodesk.Gis.Map.Workflow.Services;
using OSGeo.MapGuide;

namespace Examples
{
    /// <summary>
    /// features &lt;name:Type[*]&gt;... / &lt;value,value,...&gt;...: the workflow framework's feature table
    /// (018) over a class of those data properties (a MapGuide property type name; * marks an
    /// identity property) and those features; prints its columns, key and rows.
    /// </summary>
    public static class FeaturesExample
    {
        public static int Run(string[] args)
        {
            // A slash index below 1 means there is no "/" or no property before it. For example,
            // "id:Int32* name / 1,a" gives slash = 2.
            int slash = Array.IndexOf(args, "/");
            if (slash < 1)
            {
                Console.Error.WriteLine("usage: Examples.exe features <name:Type[*]>... / <value,value,...>...   (Type: Boolean, Byte, DateTime, Single, Double, Int16, Int32, Int64, String)");
                return 2;
            }
            MgClassDefinition classDefinition = new MgClassDefinition();
            int[] types = new int[slash];
            for (int i = 0; i < slash; i++)
            {
                // For example, "id:Int32*" becomes "id:Int32" and then ["id", "Int32"]. A bare
                // name with no colon falls back to String below.
                string[] parts = args[i].TrimEnd('*').Split(':');
                // Reads the public static field of MgPropertyType with that name, so the type name
                // must match a field exactly.
                types[i] = (int)typeof(MgPropertyType).GetField(parts.Length > 1 ? parts[1] : "String").GetValue(null);
                MgDataPropertyDefinition property = new MgDataPropertyDefinition(parts[0], types[i]);
                classDefinition.GetProperties().Add(property);
                // The * is checked on the untrimmed argument, since parts had it removed.
                if (args[i].EndsWith("*"))
                    classDefinition.GetIdentityProperties().Add(property);
            }
            MgBatchPropertyCollection features = new MgBatchPropertyCollection();
            foreach (string row in args.Skip(slash + 1))
            {
                MgPropertyCollection feature = new MgPropertyCollection();
                string[] values = row.Split(',');
                // Values beyond the property count are ignored. A shorter row leaves later
                // properties out; with two properties, the row "1" adds only the first.
                for (int i = 0; i < slash && i < values.Length; i++)
                    feature.Add(Property(classDefinition.GetProperties()[i].Name, types[i], values[i]));
                features.Add(feature);
            }
            Features table = new Features(classDefinition, features, null);
            foreach (DataColumn column in table.Columns)
                Console.WriteLine(column.ColumnName + ": " + column.DataType + (column.Unique ? ", unique" : ""));
            Console.WriteLine("key: " + string.Join(", ", table.PrimaryKey.Select(c => c.ColumnName)));
            foreach (DataRow row in table.Rows)
                Console.WriteLine(string.Join(" | ", row.ItemArray.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture))));
            return 0;
        }

        /// <summary>
        /// Turns one text value into a property of the given type code, parsing numbers and dates
        /// with the invariant culture. Any code not listed becomes a string property holding the
        /// text unchanged.
        /// </summary>
        private static MgProperty Property(string name, int type, string text)
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            switch (type)
            {
                case MgPropertyType.Boolean: return new MgBooleanProperty(name, bool.Parse(text));
                case MgPropertyType.Byte: return new MgByteProperty(name, byte.Parse(text, c));
                case MgPropertyType.DateTime: return new MgDateTimeProperty(name, DateTime.Parse(text, c));
                case MgPropertyType.Single: return new MgSingleProperty(name, float.Parse(text, c));
                case MgPropertyType.Double: return new MgDoubleProperty(name, double.Parse(text, c));
                case MgPropertyType.Int16: return new MgInt16Property(name, short.Parse(text, c));
                case MgPropertyType.Int32: return new MgInt32Property(name, int.Parse(text, c));
                case MgPropertyType.Int64: return new MgInt64Property(name, long.Parse(text, c));
                default: return new MgStringProperty(name, text);
            }
        }
    }
}
