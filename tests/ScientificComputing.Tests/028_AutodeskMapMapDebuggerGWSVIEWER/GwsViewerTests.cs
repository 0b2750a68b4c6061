/*
 * Exercises the GWS viewer panel and its event log over a workspace built from files in a fresh
 * temp folder. The folder holds an XML data store with one Parcels class and a drawing that points
 * a feature source and a layer at it. The constructor loads the drawing, initializes the viewer
 * and clears the shared log; Dispose terminates the viewer, resets the working database and
 * removes the folder. Tests compare the panel's tree through a compact text shape, add sources to
 * trigger logged events, uncheck an event to silence it, and check that the XML viewer closes with
 * either button.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Managed = Autodesk.Gis.Map.GeospatialManager;
using Autodesk.Gis.Map.Platform;
using Autodesk.Map.MapDebugger.Common;
using Autodesk.Map.MapDebugger.GWSVIEWER;
using OSGeo.FDO.ClientServices;
using OSGeo.FDO.Connections;
using Xunit;

namespace ScientificComputing.Tests.MapDebugger
{
    /// <summary>The GWS panel and event log of 028 over a drawing's workspace.</summary>
    public class GwsViewerTests : IDisposable
    {
        /// <summary>
        /// A unique folder per test instance, so runs never share a store or drawing.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "gws-" + Guid.NewGuid().ToString("N"));
        private readonly string store;

        public GwsViewerTests()
        {
            Directory.CreateDirectory(folder);
            store = Path.Combine(folder, "land.xml");
            File.WriteAllText(store, "<DataStore><Schema Name='Land'><FeatureClass Name='Parcels' Geometry='Surface'/></Schema></DataStore>");
            // The connection uses the full store path, so the feature source opens the file
            // written just above.
            File.WriteAllText(Path.Combine(folder, "drawing.xml"), "<Drawing><FeatureSource Name='Land' Provider='OSGeo.SDF' Connection='File=" + store + "'/>"
                + "<Layer Name='Parcels' FeatureSource='Land' FeatureClass='Land:Parcels'/></Drawing>");
            HostApplicationServices.WorkingDatabase = Database.Read(Path.Combine(folder, "drawing.xml"));
            GWSViewerApp.Initialize();
            Log.Items.Clear();
        }

        public void Dispose()
        {
            // Undoes the constructor in reverse order: viewer first, then working database, then
            // files.
            GWSViewerApp.Terminate();
            HostApplicationServices.WorkingDatabase = new Database(null);
            Directory.Delete(folder, true);
        }

        private static ListView Log
        {
            get { return (ListView)typeof(EventLogger).GetField("_listView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(EventLogger.GetLogger()); }
        }

        private static string[] Logged()
        {
            // Keeps only sub-item 2, the message column, reversed so the oldest entry comes first,
            // as the assertions expect.
            return Log.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text).Reverse().ToArray();
        }

        /// <summary>The listener's event group ("Feature Sources", "Workspace" ...) under the newest "GWS" root of the event log.</summary>
        private static DebuggerTreeNode EventGroup(string name)
        {
            // The logger's private tree is read by reflection, and Last picks the newest GWS root
            // when more than one is present.
            DebuggerTree tree = (DebuggerTree)typeof(EventLogger).GetField("_tree", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(EventLogger.GetLogger());
            TreeNode root = tree.Tree.Nodes.Cast<TreeNode>().Last(n => n.Text == "GWS");
            return root.Nodes.Cast<DebuggerTreeNode>().Single(n => n.Text == name);
        }

        private static object Prop(object owner, string name)
        {
            return owner.GetType().GetProperty(name).GetValue(owner);
        }

        private static string Shape(TreeNodeCollection nodes)
        {
            // Renders nodes as text: names joined by commas, with children in braces, for example
            // Land,Extra{Session{...}}.
            return string.Join(",", nodes.Cast<TreeNode>().Select(n => n.Text + (n.Nodes.Count > 0 ? "{" + Shape(n.Nodes) + "}" : "")));
        }

        private Managed.IGWSFeatureSource NewSource()
        {
            // Each call opens a new connection to the same store file, so every added source is
            // separate.
            IConnection connection = FeatureAccessManager.GetConnectionManager().CreateConnection("OSGeo.SDF");
            connection.ConnectionString = "File=" + store;
            return Managed.IGWSFeatureSource.Create(connection);
        }

        [Fact]
        public void PanelShowsTheWorkspaceAndItsEventsRebuildIt()
        {
            DebuggerTreeNode root = GWSViewTreeNode.GetRoot();
            // The initial tree holds one feature source, plus the Parcels layer with its session
            // and query definition.
            Assert.Equal("Feature Sources{Land},Layer Sources{Parcels{Session{Query Definition}}}", Shape(root.Nodes));
            Assert.Equal("Land:Parcels", Prop(((DebuggerTreeNode)root.Nodes[1].Nodes[0].Nodes[0].Nodes[0]).NodeObject, "QualifiedNames"));

            Managed.IGWS gws = AcMapMap.GetCurrentMap().GetGws();
            Managed.IGWSFeatureSource extra = NewSource();
            gws.FeatureSourceCollection.Add("Extra", extra);
            // Adding and then connecting each log one event, in that order; the connected message
            // has a space after its colon.
            extra.Connect();
            Assert.Equal(new[] { "FeatureSourceAdded:Extra", "FeatureSourceConnected: Extra" }, Logged());
            TreeNode sources = GWSViewTreeNode.GetRoot().Nodes[0];
            Assert.Equal(2, Prop(((DebuggerTreeNode)sources).NodeObject, "Count"));
            Assert.Equal("Land,Extra{Session{Connection{Connection Info,Schema Capabilities}}}", Shape(sources.Nodes));
            // The connection info lists each property with its 1-based index, each followed by a
            // separator.
            Assert.Equal("[1]File ; [2]Username ; [3]Password ; ", Prop(((DebuggerTreeNode)sources.Nodes[1].Nodes[0].Nodes[0].Nodes[0]).NodeObject, "PropertyNameList"));

            // Unchecks the first event of the Feature Sources group. The next add is expected to
            // go unlogged yet still appear in the panel.
            EventGroup("Feature Sources").Nodes[0].Checked = false;
            gws.FeatureSourceCollection.Add("Unlogged", NewSource());
            Assert.Equal(2, Logged().Length);
            Assert.Contains("Unlogged", Shape(GWSViewTreeNode.GetRoot().Nodes[0].Nodes));

            AcMapMap.GetCurrentMap().CommitExtension("Land", new XElement("Extension", new XElement("Name", "Owners"), new XElement("FeatureClass", "Land:Parcels")));
            // Committing an extension is logged with both the source name and the extension name.
            Assert.Equal("ExtensionAdded:Land;ExtensionName:Owners", Logged().Last());

            GWSViewerApp.Terminate();
            gws.FeatureSourceCollection.Add("Late", NewSource());
            // After Terminate, adding Late logs nothing, so the log stays at the two source events
            // plus the extension entry.
            Assert.Equal(3, Logged().Length);
        }

        [Fact]
        public void XmlViewerClosesWithOkOrCancel()
        {
            foreach (string button in new[] { "OK", "Cancel" })
            {
                using (XMLViewerForm viewer = new XMLViewerForm())
                {
                    viewer.SetXMLDocument(Path.Combine(folder, "drawing.xml"));
                    // The click is queued from Shown so it runs inside the modal loop, and
                    // ShowDialog then returns the result that matches the button.
                    viewer.Shown += delegate { viewer.BeginInvoke((Action)(() => viewer.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == button).PerformClick())); };
                    Assert.Equal(button == "OK" ? DialogResult.OK : DialogResult.Cancel, viewer.ShowDialog());
                }
            }
        }
    }
}
