/*
 * Runs the packaged examples the way a user starts them: it loads Examples.exe from the build
 * output and invokes a named example's static Run with a drawing path. Each test writes a data
 * store with one point feature and a drawing with two feature sources. One of those sources points
 * at a file that is never created. While Run blocks on the example's window, a responder thread
 * from Dialogs waits for that window to be ready and acts on it. The test then waits for the
 * responder before asserting.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.Map.DataGrid.UI;
using OSGeo.Map.BulkCopyManager;
using Xunit;
using static ScientificComputing.Tests.Dialogs;

namespace ScientificComputing.Tests.Examples
{
    /// <summary>The examples as a user starts them (Examples.exe, loaded from the host's folder), over a drawing with an offline source.</summary>
    public class ExampleRunTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "examples-" + Guid.NewGuid().ToString("N"));
        private readonly string drawing;

        public ExampleRunTests()
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "land.xml"), "<DataStore><Schema Name='Land'><FeatureClass Name='Parcels' Geometry='Point'>"
                + "<Property Name='ID' Type='Int32' Identity='true'/><Feature ID='1' Geometry='POINT (1 1)'/></FeatureClass></Schema></DataStore>");
            drawing = Path.Combine(folder, "drawing.xml");
            // Gone points at missing.xml, which is never written, so that source cannot open.
            File.WriteAllText(drawing, "<Drawing><FeatureSource Name='Land' Provider='OSGeo.SDF' Connection='File=" + Path.Combine(folder, "land.xml") + "'/>"
                + "<FeatureSource Name='Gone' Provider='OSGeo.SDF' Connection='File=" + Path.Combine(folder, "missing.xml") + "'/>"
                + "<Layer Name='Parcels' FeatureSource='Land' FeatureClass='Land:Parcels'/></Drawing>");
        }

        public void Dispose()
        {
            HostApplicationServices.WorkingDatabase = new Database(null);
            Directory.Delete(folder, true);
        }

        /// <summary>Runs the example while the user acts on its window once it is ready.</summary>
        private static int Run(string example, string argument, Func<Form, bool> ready, Action<Form> user)
        {
            // Goes three levels up from the test output folder, then into bin, where the example
            // program must already be built.
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "bin", "Examples.exe");
            MethodInfo run = Assembly.LoadFrom(exe).GetType("Examples." + example).GetMethod("Run");
            // The responder starts before Run, so it is already polling when the example's window
            // opens.
            Thread thread = Respond(Tuple.Create(ready, user));
            // Run takes an args array whose only element is the drawing path and returns an int
            // result.
            int result = (int)run.Invoke(null, new object[] { new[] { argument } });
            // Pumps messages until the responder thread ends, so its final clicks are handled
            // before the result is returned.
            WaitFor(thread);
            return result;
        }

        [Fact]
        public void BulkCopyLeavesOutASourceThatDoesNotOpen()
        {
            string[] targets = null;
            // The dialog lists its connections as it loads, after it shows.
            Assert.Equal(0, Run("BulkCopyExample", drawing, f => f is BulkCopyForm && Find<ComboBox>(f, "targetConnectionName").Items.Count > 0, form =>
            {
                targets = Find<ComboBox>(form, "targetConnectionName").Items.Cast<string>().ToArray();
                Find<Button>(form, "closeButton").PerformClick();
            }));
            // Only Land is offered as a target; Gone, whose file is missing, is left out.
            Assert.Equal(new[] { "Land" }, targets);
        }

        [Fact]
        public void DataGridSaysAPickedIdIsNotANumberAndGoesOn()
        {
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            // Console output is captured because the test expects the bad-pick report to appear
            // there.
            Console.SetOut(output);
            Exception failure = null;
            try
            {
                Run("DataGridExample", drawing, f => f.Text == "Data Table", form =>
                {
                    DataViewComboBoxTreeStrip picker = All(form).OfType<ToolStrip>().SelectMany(s => s.Items.OfType<DataViewComboBoxTreeStrip>()).Single();
                    picker.ComboTree.DroppedDown = true;
                    // Picks the first child of the first top-level node through the combo tree,
                    // after opening its drop-down.
                    picker.ComboTree.Pick(picker.ComboTree.Nodes[0].Nodes[0]);
                    TextBox pick = All(form).OfType<TextBox>().Single();
                    pick.Text = "abc";
                    try
                    {
                        // OnKeyDown is protected, so it is called by reflection to send Enter, and
                        // any exception from the handler arrives wrapped in
                        // TargetInvocationException.
                        typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pick, new object[] { new KeyEventArgs(Keys.Enter) });
                    }
                    catch (TargetInvocationException e)
                    {
                        failure = e.InnerException;
                    }
                    // The window is closed even when the key handler threw, so Run can return and
                    // the test reaches its assertions.
                    Click(form, "Close");
                });
            }
            finally
            {
                // Restores the console in finally, so later tests do not write into this buffer.
                Console.SetOut(oldOut);
            }
            Assert.Null(failure);
            // The example must report the non-number on the console and keep running rather than
            // throw.
            Assert.StartsWith("Pick: 'abc' is not a number.", output.ToString());
        }
    }
}
