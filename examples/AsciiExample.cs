/*
 * Parses a delimited point file and prints one tab-separated line per row: name, X, Y, Z and
 * description, with empty fields for values the row does not carry. The column letters are turned
 * into two arrays: a value type for each column, and for each role the index of the column that
 * holds it. The parser config takes both arrays, and the same index array later maps each row's
 * values onto a point. Rows that fail to parse are printed and counted, and that count sets the
 * exit code.
 */
using System;
using System.Linq;
using Autodesk.Gis.Map.Shared.AsciiImport;

namespace Examples
{
    /// <summary>
    /// ascii &lt;file&gt; &lt;delimiter&gt; &lt;columns&gt;: reads a delimited point file. The columns
    /// give one letter per column: X, Y, Z (elevation), N (point name), D (description), - (not used).
    /// </summary>
    public static class AsciiExample
    {
        /// <summary>
        /// The letter order matters because indexProps is built role by role in this order.
        /// </summary>
        private const string Roles = "XYZND"; // in PropertyIdType order

        public static int Run(string[] args)
        {
            // Only args[1][0] is passed on, so the delimiter must be exactly one character.
            if (args.Length != 3 || args[1].Length != 1)
            {
                Console.Error.WriteLine("usage: Examples.exe ascii <file> <delimiter> <columns, e.g. ND---XY>");
                return 2;
            }
            string columns = args[2].ToUpperInvariant();
            // Only X, Y and Z columns are parsed as double; N, D, - and any other letter are read
            // as string. For example, "ND---XY" gives five strings and then two doubles.
            Type[] types = columns.Select(c => "XYZ".IndexOf(c) >= 0 ? typeof(double) : typeof(string)).ToArray();
            // For each role this is the first column with that letter, or -1 if there is none. For
            // example, "ND---XY" gives [5, 6, -1, 0, 1] for X, Y, Z, N, D.
            int[] indexProps = Roles.Select(role => columns.IndexOf(role)).ToArray();
            ParserConfig config = new ParserConfig(args[1][0], types, indexProps);

            PreviewDataReader reader = new PreviewDataReader(config, args[0]);
            Console.WriteLine("Columns: " + string.Join(", ", config.PropertyNames.Select(column => column.Name)));
            int errors = 0;
            while (true)
            {
                try
                {
                    if (!reader.ReadNext())
                        break;
                }
                catch (AsciiParseException e)
                {
                    Console.WriteLine("error: " + e.Message);
                    errors++;
                    // A row that fails to parse is reported without building a point, and reading
                    // goes on.
                    continue;
                }
                AsciiPoint point = new AsciiPoint(reader.GetRowValues(), indexProps);
                Console.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}", point.Name,
                    point.XSpecified ? point.X.ToString() : "",
                    point.YSpecified ? point.Y.ToString() : "",
                    point.ZSpecified ? point.Z.ToString() : "",
                    point.DescriptionSpecified ? point.Description : "");
            }
            // Returns 0 only when no row raised a parse error, otherwise 1.
            return errors == 0 ? 0 : 1;
        }
    }
}
