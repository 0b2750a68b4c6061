/*
 * Drives the resource debugger panel over a small drawing, written to a temp file, that holds one
 * feature source and one layer. Each test loads the drawing as the working database, starts the
 * debugger once per process and clears the shared event log. The log is read by reflection from
 * the logger's private list view. Resources are fetched fresh from the refreshed resource tree
 * node and inspected through reflection on their properties. The tests cover the panel contents,
 * the data editor's OK and Cancel paths, event checkboxes that silence logging, Terminate stopping
 * logging, and the XML editor's return value.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Map.MapDebugger.Common;
using Autodesk.Map.MapDebugger.RMDebugger;
using Xunit;

namespace ScientificComputing.Tests.MapDebugger
{
    /// <summary>The resource debugger panel of 027 over a drawing's resources.</summary>
    public class ResourceDebuggerTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a new temp file, since xUnit constructs the class once per test;
        /// Dispose deletes it.
        /// </summary>
        private readonly string drawing = Path.GetTempFileName();

        public ResourceDebuggerTests()
        {
            File.WriteAllText(drawing, "<Drawing><FeatureSource Name='Land' Provider='OSGeo.SDF' Connection='File=land.sdf'>"
                + "<Extension><Name>Lots</Name><FeatureClass>Land:Parcels</FeatureClass></Extension></FeatureSource>"
                + "<Layer Name='Parcels' FeatureSource='Land' FeatureClass='Land:Parcels'/></Drawing>");
            // The resources the tests expect, Land and Parcels, come from this drawing, so it must
            // be the working database before the resource tree is read.
            HostApplicationServices.WorkingDatabase = Database.Read(drawing);
            // The host starts the debugger once per run.
            if (!started)
                RMDebuggerApp.Initialize();
            // started is static, so it outlives the per-test instances and Initialize runs at most
            // once per test run.
            started = true;
            // The log is shared by all tests, so it is emptied here so that each test's Logged()
            // starts from nothing.
            Log.Items.Clear();
        }

        private static bool started;

        public void Dispose()
        {
            // Swaps in an empty database, so no later test sees this drawing, before the file is
            // removed.
            HostApplicationServices.WorkingDatabase = new Database(null);
            File.Delete(drawing);
        }

        private static ListView Log
        {
            // The logger keeps its list view in a private instance field named _listView, reached
            // here by reflection on the logger singleton.
            get { return (ListView)typeof(EventLogger).GetField("_listView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(EventLogger.GetLogger()); }
        }

        private static string[] Logged()
        {
            // Each entry becomes event name, sub-item 3 and sub-item 2 joined by spaces. The list
            // is reversed so that events read in the order they happened, as the assertions
            // expect.
            return Log.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[3].Text + " " + i.SubItems[2].Text).Reverse().ToArray();
        }

        private static object Resource(int index)
        {
            // The resource node is refreshed on every call, so the caller gets the current object
            // rather than one captured before an update.
            return ((DebuggerTreeNode)ResourceDebuggerTreeNode.RefreshResourceNode().Nodes[index]).NodeObject;
        }

        private static object Prop(object owner, string name)
        {
            return owner.GetType().GetProperty(name).GetValue(owner);
        }

        /// <summary>Shows the data editor as the property grid would, the user adding a row, then OK or Cancel.</summary>
        private static void EditData(object resource, string button)
        {
            // A WinForms timer, so its ticks run on this thread's message loop while the modal
            // editor below is blocking.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                Form editor = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Resource Data" && f.Visible);
                // The editor may not be open yet on early ticks, so polling continues every 100 ms
                // until it is.
                if (editor == null)
                    return;
                // Stopped before acting, so a later tick cannot add a second row or click again.
                timer.Stop();
                editor.Controls.OfType<DataGridView>().Single().Rows.Add("Note", "String", "checked");
                editor.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
            };
            timer.Start();
            // Blocks until the editor closes. No context or provider is passed, only the
            // resource's ResourceData value.
            new ResourceDataEditor().EditValue(null, null, Prop(resource, "ResourceData"));
            timer.Dispose();
        }

        [Fact]
        public unsafe void StartShowsTheResourcesAndTheFifteenEventNodes()
        {
            DebuggerTreeNode events = RMEventListener.GetInstance()->GetDebuggerNode();
            Assert.Equal("Resource Manager", events.Text);
            // The events node is expected to hold one child per listened event, fifteen in all.
            Assert.Equal(15, events.Nodes.Count);
            Assert.Equal(new[] { "Land", "Parcels" }, ResourceDebuggerTreeNode.RefreshResourceNode().Nodes.Cast<TreeNode>().Select(n => n.Text));
            object source = Resource(0);
            Assert.Equal("OSGeo.SDF", Prop(source, "Provider"));
            // The connection string File=land.sdf is expected to come back split into parameters
            // written as name = value.
            Assert.Equal(new[] { "File = land.sdf" }, (string[])Prop(source, "Parameters"));
            Assert.Equal("Lots", Prop(((Array)Prop(source, "Extension")).GetValue(0), "Name"));
            object layer = Resource(1);
            Assert.Equal("Library://Land.FeatureSource", Prop(layer, "ResourceID"));
            Assert.Equal(1.0, Prop(layer, "Opacity"));
            // RevisionNumber is a string that starts at "0"; the OK test expects "1" after one
            // update.
            Assert.Equal("0", Prop(layer, "RevisionNumber"));
        }

        [Fact]
        public void DataEditorOkWritesTheDataAndTheManagerTellsTheLog()
        {
            // Cancel is tried first and must log nothing, so the two entries that follow come from
            // the single OK update.
            EditData(Resource(1), "Cancel");
            Assert.Empty(Logged());
            EditData(Resource(1), "OK");
            Assert.Equal(new[] { "OnResourceToBeUpdated RM Library://Parcels.LayerDefinition", "OnResourceUpdated RM Library://Parcels.LayerDefinition" }, Logged());
            Assert.Equal("1", Prop(Resource(1), "RevisionNumber"));
        }

        [Fact]
        public unsafe void UncheckedEventsAreNotLoggedButStillRefreshAndNothingAfterTerminate()
        {
            DebuggerTreeNode events = RMEventListener.GetInstance()->GetDebuggerNode();
            // Unchecking one event node is expected to hide only that event in the log, not stop
            // the update itself.
            events.Nodes.Cast<TreeNode>().Single(n => n.Text == "OnResourceUpdated").Checked = false;
            TreeNode before = ResourceDebuggerTreeNode.RefreshResourceNode().Nodes[0];
            // Sets data directly through the resource manager, without the editor; an empty byte
            // array is enough to raise the update events.
            ResourceManagement.ResourceManager.GetInstance()->SetResourceData("Library://Land.FeatureSource", "Note", "String", new byte[0]);
            Assert.Equal(new[] { "OnResourceToBeUpdated RM Library://Land.FeatureSource" }, Logged());
            // A different node object shows the panel was rebuilt, even though OnResourceUpdated
            // was not logged.
            Assert.NotSame(before, ResourceDebuggerTreeNode.RefreshResourceNode().Nodes[0]);
            // Checked again before Terminate, so the unchecked state does not linger for later
            // tests.
            events.Nodes.Cast<TreeNode>().Single(n => n.Text == "OnResourceUpdated").Checked = true;

            RMDebuggerApp.Terminate();
            ResourceManagement.ResourceManager.GetInstance()->SetResourceData("Library://Land.FeatureSource", "Note", "String", new byte[0]);
            // After Terminate the second update adds no entry, leaving only the one logged
            // earlier.
            Assert.Single(Logged());
            RMEventListener.GetInstance();
        }

        /// <summary>
        /// Acts as the property grid's editor service. It returns itself for any requested service
        /// type and, when asked to show a dialog, clicks the named button once the dialog is shown.
        /// </summary>
        private sealed class EditorService : IServiceProvider, IWindowsFormsEditorService
        {
            private readonly string button;

            public EditorService(string button)
            {
                this.button = button;
            }

            public object GetService(Type serviceType)
            {
                return this;
            }

            public DialogResult ShowDialog(Form dialog)
            {
                // BeginInvoke defers the click until after Shown returns and the modal loop runs.
                // The & is stripped because it marks mnemonic letters in button text.
                dialog.Shown += delegate { dialog.BeginInvoke((Action)(() => All(dialog).OfType<Button>().Single(b => b.Text.Replace("&", "") == button).PerformClick())); };
                return dialog.ShowDialog();
            }

            private static System.Collections.Generic.IEnumerable<Control> All(Control control)
            {
                // Flattens the control tree depth-first, since the buttons may sit inside panels
                // rather than directly on the form.
                return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
            }

            public void CloseDropDown()
            {
            }

            public void DropDownControl(Control control)
            {
            }
        }

        [Fact]
        public void XmlEditorReturnsTheDocumentOnOkAndTheOldValueOnCancel()
        {
            // Cancel must return the passed value unchanged. OK returns the editor's document,
            // which is checked only for the b element rather than for exact text.
            Assert.Equal("<a/>", new HTMLEditor().EditValue(null, new EditorService("Cancel"), "<a/>"));
            Assert.Contains("<b", (string)new HTMLEditor().EditValue(null, new EditorService("OK"), "<b/>"));
        }
    }
}
