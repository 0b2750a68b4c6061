/*
 * Command-line entry point: it looks up the first argument in a table of example runners, passes
 * that runner the remaining arguments, and returns the runner's exit code. It also provides a
 * helper that adds a Close button to a form and shows the form modally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Examples
{
    public static class Program
    {
        /// <summary>
        /// Maps each verb to its Run method. The collection initializer uses Dictionary.Add, so a
        /// duplicate key would throw when the class is first used.
        /// </summary>
        private static readonly Dictionary<string, Func<string[], int>> examples = new Dictionary<string, Func<string[], int>>
        {
            { "ascii", AsciiExample.Run },
            { "login", LoginExample.Run },
            { "odbc-point", OdbcPointExample.Run },
            { "cui", CuiExample.Run },
            { "ribbon", RibbonExample.Run },
            { "landxml-cs", LandXmlExample.Run },
            { "survey-point", SurveyPointExample.Run },
            { "data-tree", DataTreeExample.Run },
            { "datagrid", DataGridExample.Run },
            { "extension", ExtensionExample.Run },
            { "xml-viewer", XmlViewerExample.Run },
            { "publish", PublishExample.Run },
            { "expr", ExpressionExample.Run },
            { "rm-resources", ResourcesExample.Run },
            { "bulk-copy", BulkCopyExample.Run },
            { "schema-import", SchemaImportExample.Run },
            { "fdo-value", FdoValueExample.Run },
            { "features", FeaturesExample.Run },
        };

        /// <summary>
        /// The examples open Windows Forms dialogs, which need a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            Func<string[], int> example;
            // No arguments, or an unknown verb, prints every key joined by "|" and returns 2.
            if (args.Length == 0 || !examples.TryGetValue(args[0], out example))
            {
                Console.Error.WriteLine("usage: Examples.exe <" + string.Join("|", examples.Keys) + "> [args]");
                return 2;
            }
            // The verb is stripped off, so each runner sees its own arguments starting at index 0.
            return example(args.Skip(1).ToArray());
        }

        /// <summary>Shows a window of the examples with a Close button at its bottom.</summary>
        internal static void ShowWithCloseButton(Form form)
        {
            // Setting DialogResult to Cancel and making the button the form's CancelButton lets
            // both the button and Escape end ShowDialog.
            Button close = new Button { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            form.Controls.Add(close);
            form.CancelButton = close;
            form.ShowDialog();
        }
    }
}
