/*
 * Drives the bulk copy dialog through its controls as a user would, over XML stores written to a
 * per-test temp folder, then checks what landed in target.xml. The constructor writes a 200-row
 * parcel store with an owners table, a three-point survey store and an empty two-version target.
 * It also writes a drawing that registers all three stores, along with layers, an extension
 * holding a calculated property and a join, and a survey project. Helpers open the form with live
 * connections, walk the source and target trees by text or index, rename target nodes and start a
 * copy. Modal dialogs are answered by a thread from Respond, which is started before the click
 * that opens them and joined with WaitFor. A few tests reach private members through reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Fdo.Fdo.Utilities.BulkCopy;
using Autodesk.Gis.Map;
using Host;
using OSGeo.FDO.ClientServices;
using OSGeo.FDO.Connections;
using OSGeo.Map.BulkCopyManager;
using OSGeo.Map.BulkCopyManager.Component;
using OSGeo.Map.BulkCopyManager.Dialog;
using Xunit;
using static ScientificComputing.Tests.Dialogs;

namespace ScientificComputing.Tests.BulkCopyManager
{
    /// <summary>
    /// The bulk copy dialog of 014 as the host opens it, over a drawing with a store of two
    /// classes, a joined layer, survey points and an empty target store.
    /// </summary>
    public class BulkCopyTests : IDisposable
    {
        /// <summary>
        /// One spatial context is shared by every store, so the source and target coordinate
        /// systems match.
        /// </summary>
        private const string Context = "<SpatialContext Name='Default' CoordinateSystem='LL84' Wkt='GEOGCS[\"WGS 84\"]'/>";
        private readonly string folder = Path.Combine(Path.GetTempPath(), "bulkcopy-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captures what the host writes, such as the help call, and the previous writer is kept so
        /// Dispose can restore it.
        /// </summary>
        private readonly StringWriter output = new StringWriter();
        private readonly TextWriter oldOutput = HostStart.Output;
        /// <summary>
        /// Collects message-box texts through the Message responder; the mapping test expects it to
        /// stay empty.
        /// </summary>
        private readonly List<string> messages = new List<string>();

        public BulkCopyTests()
        {
            Directory.CreateDirectory(folder);
            // Writes 200 parcels, each named P{i} with AREA i.5 at POINT (i 0), so a full copy
            // reports 200 and the first row is ID 1, P1, POINT (1 0).
            Write("land.xml", "<DataStore>" + Context + "<Schema Name='Land'><FeatureClass Name='Parcels' Geometry='Surface'>"
                + "<Property Name='ID' Type='Int32' Identity='true'/><Property Name='NAME'/><Property Name='AREA' Type='Double'/>"
                + string.Concat(Enumerable.Range(1, 200).Select(i => "<Feature ID='" + i + "' NAME='P" + i + "' AREA='" + i + ".5' Geometry='POINT (" + i + " 0)'/>"))
                + "</FeatureClass><Class Name='Owners'><Property Name='NAME'/><Feature NAME='Smith'/></Class></Schema></DataStore>");
            // Three survey points with Int64 ids 1 to 3, the ids that the survey filter test
            // expects.
            Write("field.xml", "<DataStore>" + Context + "<Schema Name='Survey'><FeatureClass Name='SurveyPoint' Geometry='Point'>"
                + "<Property Name='ObjectId' Type='Int64' Identity='true'/><Property Name='Name'/>"
                + "<Feature ObjectId='1' Name='A' Geometry='POINT (1 1)'/><Feature ObjectId='2' Name='B' Geometry='POINT (2 2)'/><Feature ObjectId='3' Name='C' Geometry='POINT (3 3)'/>"
                + "</FeatureClass></Schema></DataStore>");
            // An empty target with two versions, which fill the target version combo in this
            // order.
            Write("target.xml", "<DataStore>" + Context + "<Version Name='Main'/><Version Name='Draft'/></DataStore>");
            // Land carries the extension Lots, with the calculated AREA2 and a join to Owners
            // whose names take the _ delimiter, such as Owners_NAME. Field carries project Site A,
            // which holds point 3, an empty group, and survey Day 1 with points 1 and 2; its group
            // Trees holds point 1.
            Write("drawing.xml", "<Drawing>"
                + Source("Land", "land.xml", "<Extension><Name>Lots</Name><FeatureClass>Land:Parcels</FeatureClass>"
                    + "<CalculatedProperty><Name>AREA2</Name><Expression>AREA * 2</Expression></CalculatedProperty>"
                    + "<AttributeRelate><Name>Owners</Name><ResourceId>Library://Land.FeatureSource</ResourceId><AttributeClass>Land:Owners</AttributeClass>"
                    + "<AttributeNameDelimiter>_</AttributeNameDelimiter></AttributeRelate></Extension>")
                + Source("Field", "field.xml", "<SurveyProject Name='Site A' Points='3'><PointGroup Name='Empty'/><Survey Name='Day 1' Points='1 2'><PointGroup Name='Trees' Points='1'/></Survey></SurveyProject>")
                + Source("Target", "target.xml", "")
                + "<Layer Name='Parcels' FeatureSource='Land' FeatureClass='Land:Parcels'/><Layer Name='LotsLayer' FeatureSource='Land' FeatureClass='Lots'/>"
                + "<Layer Name='Points' FeatureSource='Field' FeatureClass='Survey:SurveyPoint'/></Drawing>");
            HostApplicationServices.WorkingDatabase = Database.Read(Path.Combine(folder, "drawing.xml"));
            // Redirected after the drawing is loaded, and restored first in Dispose.
            HostStart.Output = output;
        }

        public void Dispose()
        {
            // The writer and the empty database are restored before the folder holding the drawing
            // is deleted.
            HostStart.Output = oldOutput;
            HostApplicationServices.WorkingDatabase = new Database(null);
            Directory.Delete(folder, true);
        }

        private void Write(string file, string content)
        {
            File.WriteAllText(Path.Combine(folder, file), content);
        }

        private string Source(string name, string file, string content)
        {
            // Every source uses the SDF provider over one of the folder's files.
            return "<FeatureSource Name='" + name + "' Provider='OSGeo.SDF' Connection='File=" + Path.Combine(folder, file) + "'>" + content + "</FeatureSource>";
        }

        /// <summary>Opens the dialog as the host does: the drawing's sources with open connections, the help file.</summary>
        private static BulkCopyForm Open()
        {
            // Names and connections are filled in step, so index i of each list belongs to the
            // same source.
            List<string> names = new List<string>();
            List<IConnection> connections = new List<IConnection>();
            foreach (DrawingFeatureSource source in HostApplicationServices.WorkingDatabase.FeatureSources)
            {
                IConnection connection = FeatureAccessManager.GetConnectionManager().CreateConnection(source.Provider);
                connection.ConnectionString = source.Connection;
                // Connections are opened here and handed to the form already open.
                connection.Open();
                names.Add(source.Name);
                connections.Add(connection);
            }
            BulkCopyForm form = new BulkCopyForm();
            form.IntializeConnection(names, connections);
            // The help button writes through this handler, which the first test checks in the
            // captured output.
            form.GetHelpPath += AcMapUtil.GetContextHelpFile;
            // The form is shown before its controls are driven, as a user would see it.
            form.Show();
            return form;
        }

        private static TreeNode Node(TreeNodeCollection nodes, params string[] texts)
        {
            TreeNode node = null;
            // Each text picks the single child with that text at the next level; Single throws if
            // none or several match, and with no texts the result is null.
            foreach (string text in texts)
            {
                node = nodes.Cast<TreeNode>().Single(n => n.Text == text);
                nodes = node.Nodes;
            }
            return node;
        }

        /// <summary>Picks a source in the drop-down tree, as the user does.</summary>
        private static void PickSource(BulkCopyForm form, params string[] path)
        {
            BulkCopyDataNameComboBoxTree combo = Find<BulkCopyDataNameComboBoxTree>(form, "sourceConnectionName");
            // The tree is dropped down before Pick, as it is when a user picks.
            combo.DroppedDown = true;
            combo.Pick(Node(combo.Nodes, path));
        }

        private static void Choose(BulkCopyForm form, string comboName, string item)
        {
            ComboBox combo = Find<ComboBox>(form, comboName);
            // An item that is not in the list gives index -1, which clears the selection instead
            // of failing.
            combo.SelectedIndex = combo.Items.IndexOf(item);
        }

        private static void Tick(BulkCopyForm form, bool check, params string[] path)
        {
            Node(Find<CheckBoxTreeView>(form, "sourceTreeView").Nodes, path).Checked = check;
        }

        private static TreeNode Target(BulkCopyForm form, params int[] indexes)
        {
            TreeNodeCollection nodes = Find<SyncTreeView>(form, "targetTreeView").Nodes;
            TreeNode node = null;
            foreach (int index in indexes)
            {
                // Indexes walk down level by level; for example, (0, 0, 3) is the fourth child of
                // the first child of the first root node.
                node = nodes[index];
                nodes = node.Nodes;
            }
            return node;
        }

        /// <summary>Types a new name into a target node's label edit box.</summary>
        private static void Rename(TreeNode node, string name)
        {
            // The node is selected first so that the label editor opens on it.
            node.TreeView.SelectedNode = node;
            node.BeginEdit();
            node.TreeView.Controls.OfType<TextBox>().Single(t => t.Visible).Text = name;
            // EndEdit(false) commits the typed text rather than cancelling it.
            node.EndEdit(false);
        }

        /// <summary>Clicks Start and answers the start warning and the result dialog.</summary>
        private string StartCopy(BulkCopyForm form)
        {
            string result = null;
            // The responder is started before the click because the click does not return until
            // the modal dialogs close. It confirms the start warning, then reads the first label
            // of the result dialog and closes it.
            Thread user = Respond(Step<BulkCopyStartWarningDialog>("OK"),
                Tuple.Create<Func<Form, bool>, Action<Form>>(f => f is BulkCopyResultInfoDialog, f => { result = All(f).OfType<Label>().First().Text; Click(f, "OK"); }));
            Find<Button>(form, "startCopyButton").PerformClick();
            // Joining the responder makes sure result is set before it is returned.
            WaitFor(user);
            return result;
        }

        private XElement TargetClass(string name)
        {
            // The file is reloaded on each call so it shows what the copy just wrote, and the
            // first element in document order with a matching Name is returned.
            return XDocument.Load(Path.Combine(folder, "target.xml")).Descendants().First(e => (string)e.Attribute("Name") == name);
        }

        [Fact]
        public void ConnectionSourceCopiesTheTickedClassUnderItsNewNameIntoTheChosenVersion()
        {
            using (BulkCopyForm form = Open())
            {
                ComboBox targets = Find<ComboBox>(form, "targetConnectionName");
                // Only Land and Target are offered as targets; Field is not in the list.
                Assert.Equal(new[] { "Land", "Target" }, targets.Items.Cast<string>());
                PickSource(form, "Data Connections", "Land");
                // Land has no versions, so its version combo stays disabled.
                Assert.False(Find<ComboBox>(form, "sourceVersion").Enabled);
                Choose(form, "targetConnectionName", "Target");
                Assert.Equal(new[] { "Main", "Draft" }, Find<ComboBox>(form, "targetVersion").Items.Cast<string>());
                Choose(form, "targetVersion", "Draft");
                Assert.Equal("Target coordinate system: LL84", Find<Label>(form, "targetCoordSysLabel").Text);
                Assert.Equal("Source coordinate system: LL84", Find<Label>(form, "sourceCoordSysLabel").Text);
                Tick(form, true, "Land", "Parcels");
                // Unticking AREA leaves Parcels partly ticked, and its target slot at index 3
                // (Geometry, ID, NAME, AREA) shows <No Property>.
                Tick(form, false, "Land", "Parcels", "AREA");
                Assert.Equal(CheckBoxTreeNode.CheckState.PatialChecked, ((CheckBoxTreeNode)Node(Find<CheckBoxTreeView>(form, "sourceTreeView").Nodes, "Land", "Parcels")).State);
                Assert.Equal("<No Property>", Target(form, 0, 0, 3).Text);
                // The first target class is renamed, so the copy creates a class named Lots in the
                // target.
                Rename(Target(form, 0, 0), "Lots");

                Assert.Equal("200 features were copied.", StartCopy(form));
                XElement copied = TargetClass("Lots");
                Assert.Equal(new[] { "ID", "NAME" }, copied.Elements("Property").Select(p => (string)p.Attribute("Name")));
                Assert.Equal("Surface", (string)copied.Attribute("Geometry"));
                XElement first = copied.Elements("Feature").First();
                // Each copied feature carries the chosen version, Draft, as its LongTransaction.
                Assert.Equal(new[] { "1", "P1", "POINT (1 0)", "Draft" }, new[] { "ID", "NAME", "Geometry", "LongTransaction" }.Select(a => (string)first.Attribute(a)));
                Assert.Null(first.Attribute("AREA"));

                Find<Button>(form, "helpButton").PerformClick();
                // Carriage returns are stripped so the check holds with either line ending.
                Assert.EndsWith("acmap.chm bulk_copy_dialog_box\n", output.ToString().Replace("\r", ""));
                Find<Button>(form, "closeButton").PerformClick();
                // Close hides the form, and the using block disposes it.
                Assert.False(form.Visible);
            }
        }

        [Fact]
        public void LayerSourceCopiesOnlyTheTickedPropertiesAndAJoinedNameThatClashesGetsASuffix()
        {
            using (BulkCopyForm form = Open())
            {
                PickSource(form, "Layers", "LotsLayer");
                Choose(form, "targetConnectionName", "Target");
                CheckBoxTreeView source = Find<CheckBoxTreeView>(form, "sourceTreeView");
                // The layer shows its class properties, then the joined Owners table and the
                // calculated AREA2 from its extension.
                Assert.Equal(new[] { "Geometry", "ID", "NAME", "AREA", "Owners", "AREA2" }, Node(source.Nodes, "Land", "LotsLayer").Nodes.Cast<TreeNode>().Select(n => n.Text));
                Tick(form, true, "Land", "LotsLayer", "ID");
                Tick(form, true, "Land", "LotsLayer", "Owners", "Owners_NAME");
                // Owners_NAME sits under Owners at index 4, and its target name becomes NAME_1
                // because NAME is already taken.
                Assert.Equal("NAME_1", Target(form, 0, 0, 4, 0).Text);

                Assert.Equal("200 features were copied.", StartCopy(form));
                XElement copied = TargetClass("LotsLayer");
                Assert.Equal(new[] { "ID", "NAME_1" }, copied.Elements("Property").Select(p => (string)p.Attribute("Name")));
                // With no geometry ticked, the copy is expected as a plain Class in a schema named
                // Default.
                Assert.Equal("Class", copied.Name.LocalName);
                Assert.Equal("Default", (string)copied.Parent.Attribute("Name"));
                // The first copied row holds only ID.
                Assert.Equal(new[] { "ID" }, copied.Elements("Feature").First().Attributes().Select(a => a.Name.LocalName));
            }
        }

        [Fact]
        public void LayerSourceListsOnlyTheCalculationsOfTheExtensionItShows()
        {
            using (BulkCopyForm form = Open())
            {
                PickSource(form, "Layers", "Parcels");
                // The Parcels layer shows neither AREA2 nor the Owners join, because these belong
                // to the Lots extension.
                Assert.Equal(new[] { "Geometry", "ID", "NAME", "AREA" }, Node(Find<CheckBoxTreeView>(form, "sourceTreeView").Nodes, "Land", "Parcels").Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }

        [Fact]
        public void LayerSourceCopyKeepsTheLayerClassTypes()
        {
            using (BulkCopyForm form = Open())
            {
                PickSource(form, "Layers", "Parcels");
                Choose(form, "targetConnectionName", "Target");
                // Ticking the whole Land node copies the layer's class with its types, geometry
                // kind and identity flag.
                Tick(form, true, "Land");
                Assert.Equal("200 features were copied.", StartCopy(form));
                XElement copied = TargetClass("Parcels");
                Assert.Equal("FeatureClass Surface", copied.Name.LocalName + " " + (string)copied.Attribute("Geometry"));
                // Name, type and identity flag are read from each copied property, and a missing
                // Identity attribute reads as empty.
                Assert.Equal(new[] { "ID Int32 true", "NAME String ", "AREA Double " }, copied.Elements("Property").Select(p => p.Attribute("Name").Value + " " + p.Attribute("Type").Value + " " + (string)p.Attribute("Identity")));
            }
        }

        [Fact]
        public void ALayerCopyAfterAConnectionCopyReadsFromTheLayersStore()
        {
            using (BulkCopyForm form = Open())
            {
                PickSource(form, "Data Connections", "Land");
                Choose(form, "targetConnectionName", "Target");
                Tick(form, true, "Land", "Parcels");
                Assert.Equal("200 features were copied.", StartCopy(form));
                // The second pick switches the source store: 3 features rather than 200 show that
                // the copy reads Field, not the earlier Land connection.
                PickSource(form, "Layers", "Points");
                // Land now serves as the target.
                Choose(form, "targetConnectionName", "Land");
                Tick(form, true, "Survey");
                Assert.Equal("3 features were copied.", StartCopy(form));
            }
        }

        [Fact]
        public void SurveyPointsCopyOnlyTheChosenGroup()
        {
            using (BulkCopyForm form = Open())
            {
                // The path runs from the survey tree root down to group Trees, which holds only
                // point 1.
                PickSource(form, "Survey Points", "Field", "Site A", "Day 1", "Trees");
                Choose(form, "targetConnectionName", "Target");
                Tick(form, true, "Survey");
                Assert.Equal("Filter: Points", Find<Label>(form, "filterInfoLabel").Text);
                Assert.Equal("1 features were copied.", StartCopy(form));
                Assert.Equal(new[] { "1" }, TargetClass("Points").Elements("Feature").Select(f => (string)f.Attribute("ObjectId")));
                // The Int64 id type of the survey class is kept in the target.
                Assert.Equal("Int64", (string)TargetClass("Points").Element("Property").Attribute("Type"));
            }
        }

        [Fact]
        public void CancelStopsTheCopyWithTheCountSoFar()
        {
            using (BulkCopyForm form = Open())
            {
                PickSource(form, "Data Connections", "Land");
                Choose(form, "targetConnectionName", "Target");
                Tick(form, true, "Land", "Parcels");
                string result = null;
                // The user clicks Cancel while the first features are copied (the engine reports every 10).
                BulkCopy engine = (BulkCopy)typeof(BulkCopyForm).GetField("bulkCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                // The handler clicks Cancel on the single open progress dialog each time the
                // engine reports.
                ObjectAddedEventHandler cancel = args => Click(Application.OpenForms.OfType<BulkCopyProgressDialog>().Single(), "Cancel");
                engine.ObjectAdded += cancel;
                Thread user = Respond(Step<BulkCopyStartWarningDialog>("OK"),
                    Tuple.Create<Func<Form, bool>, Action<Form>>(f => f is BulkCopyResultInfoDialog, f => { result = All(f).OfType<Label>().First().Text; Click(f, "OK"); }));
                Find<Button>(form, "startCopyButton").PerformClick();
                WaitFor(user);
                // The handler is unhooked so that later copies by this engine run to the end.
                engine.ObjectAdded -= cancel;
                // Ten rows in the file and in the result text show that the copy stops at the
                // first report.
                Assert.Equal(10, TargetClass("Parcels").Elements("Feature").Count());
                Assert.Equal("10 features were copied.", result);
                // Start is enabled again once the cancelled copy ends.
                Assert.True(Find<Button>(form, "startCopyButton").Enabled);
            }
        }

        [Fact]
        public void SavedMappingAndOptionsLoadBack()
        {
            string mapping = Path.Combine(folder, "mapping.xml");
            using (BulkCopyForm form = Open())
            {
                PickSource(form, "Data Connections", "Land");
                Choose(form, "targetConnectionName", "Target");
                Tick(form, true, "Land", "Owners");
                Rename(Target(form, 0, 1, 0), "OWNER");
                // The option is ticked so that its restore can be checked after loading.
                Find<CheckBox>(form, "IgnoreUnmatchedData").Checked = true;
                Thread user = Respond(Tuple.Create<Func<Form, bool>, Action<Form>>(f => f.Text == "Save As", f =>
                {
                    // The editable combo in the file dialog takes the file name.
                    All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = mapping;
                    Click(f, "Save");
                }));
                Find<Button>(form, "saveButton").PerformClick();
                WaitFor(user);
                XElement saved = XElement.Load(mapping);
                // The saved Options attribute is expected to be 2 here, and the renamed target
                // property is saved as OWNER.
                Assert.Equal("2", (string)saved.Attribute("Options"));
                Assert.Equal("OWNER", (string)saved.Element("Schema").Element("Class").Element("Property").Attribute("Target"));

                // Ticks and the option are cleared before loading, so the checks below prove they
                // come from the file.
                Tick(form, false, "Land");
                Find<CheckBox>(form, "IgnoreUnmatchedData").Checked = false;
                user = Respond(Tuple.Create<Func<Form, bool>, Action<Form>>(f => f.Text == "Open", f =>
                {
                    All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = mapping;
                    Click(f, "Open");
                }));
                Find<Button>(form, "loadButton").PerformClick();
                WaitFor(user);
                // After loading, Owners' NAME is ticked again, Parcels stays unticked, and the
                // rename and the option come back.
                Assert.True(Node(Find<CheckBoxTreeView>(form, "sourceTreeView").Nodes, "Land", "Owners", "NAME").Checked);
                Assert.False(Node(Find<CheckBoxTreeView>(form, "sourceTreeView").Nodes, "Land", "Parcels").Checked);
                Assert.Equal("OWNER", Target(form, 0, 1, 0).Text);
                Assert.True(Find<CheckBox>(form, "IgnoreUnmatchedData").Checked);
                // No message box appeared during the save or the load.
                Assert.Empty(messages);
            }
        }

        private static bool ValidateName(BulkCopyForm form, string name, int level, IConnection connection, out int max, out string reserved)
        {
            // Invoke writes out parameters back into the argument array, so slots 3 and 4 hold max
            // and reserved after the call.
            object[] arguments = { name, level, connection, 0, "" };
            bool valid = (bool)typeof(BulkCopyForm).GetMethod("ValidateName", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, arguments);
            max = (int)arguments[3];
            reserved = (string)arguments[4];
            return valid;
        }

        [Fact]
        public void TargetNamesAreLimitedByLevelAndProvider()
        {
            // The form is never shown; the private method needs only an instance.
            using (BulkCopyForm form = new BulkCopyForm())
            {
                IConnection sdf = FeatureAccessManager.GetConnectionManager().CreateConnection("OSGeo.SDF");
                IConnection shp = FeatureAccessManager.GetConnectionManager().CreateConnection("OSGeo.SHP");
                int max;
                string reserved;
                // At level 0 on SDF, 30 characters pass and 31 fail, with max reported as 30.
                Assert.True(ValidateName(form, new string('s', 30), 0, sdf, out max, out reserved));
                Assert.False(ValidateName(form, new string('s', 31), 0, sdf, out max, out reserved));
                Assert.Equal(30, max);
                // Levels 1 and 2 on SDF allow 200 characters, while SHP allows 12 at level 2, so
                // 13 fail.
                Assert.True(ValidateName(form, new string('c', 200), 1, sdf, out max, out reserved));
                Assert.False(ValidateName(form, new string('p', 201), 2, sdf, out max, out reserved));
                Assert.Equal(200, max);
                Assert.False(ValidateName(form, new string('p', 13), 2, shp, out max, out reserved));
                Assert.Equal(12, max);
                // A colon is refused at level 2 on SDF, and the reserved characters are reported
                // as ":.".
                Assert.False(ValidateName(form, "a:b", 2, sdf, out max, out reserved));
                Assert.Equal(":.", reserved);
                // A slash passes on SDF at level 1 but is reserved on SHP.
                Assert.True(ValidateName(form, "a/b", 1, sdf, out max, out reserved));
                Assert.False(ValidateName(form, "a/b", 1, shp, out max, out reserved));
                Assert.Contains("/", reserved);
                // An empty name fails.
                Assert.False(ValidateName(form, "", 1, sdf, out max, out reserved));
            }
        }

        [Fact]
        public void CopySettingsNeedAMappingOneSchemaForASingleSchemaTargetAndConfirmingTheSameStore()
        {
            IConnection land = FeatureAccessManager.GetConnectionManager().CreateConnection("OSGeo.SDF");
            land.ConnectionString = "File=" + Path.Combine(folder, "land.xml");
            IConnection target = FeatureAccessManager.GetConnectionManager().CreateConnection("OSGeo.SDF");
            target.ConnectionString = "File=" + Path.Combine(folder, "target.xml");
            // sourceType is static, so it is set before the static check and stays set for later
            // tests.
            BulkCopyForm.sourceType = BulkCopyForm.SelectedSource.Connection;
            BulkCopy copy = new BulkCopy { SourceConnection = land, TargetConnection = target };
            // Each failing check shows a message box; the responder records its text into messages
            // and clicks the given button.
            Thread user = Respond(Message(messages, "OK"));
            // The check fails when there are no mapping schemas.
            Assert.False(BulkCopyForm.IsValidBulkCopySetting(copy));
            WaitFor(user);
            copy.MappingSchemas.Add(new MappingSchema { Source = "Land", Target = "Land" });
            Assert.True(BulkCopyForm.IsValidBulkCopySetting(copy));
            // A second schema fails against the single-schema target.
            copy.MappingSchemas.Add(new MappingSchema { Source = "Other", Target = "Other" });
            user = Respond(Message(messages, "OK"));
            Assert.False(BulkCopyForm.IsValidBulkCopySetting(copy));
            WaitFor(user);
            copy.MappingSchemas.RemoveAt(1);
            // Source and target now share one connection, so the check asks for confirmation, and
            // answering No makes it return false.
            copy.TargetConnection = land;
            user = Respond(Message(messages, "No"));
            Assert.False(BulkCopyForm.IsValidBulkCopySetting(copy));
            WaitFor(user);
            // Messages arrive in check order, one for each failing call.
            Assert.Equal(new[] { "Select the items to copy.", "The target holds one schema only: copy one schema at a time.", "The source and the target are the same. Copy anyway?" }, messages);
        }

        [Fact]
        public void SurveyFilterListsThePointsOfTheGroupTheUnclassifiedOnesOrNone()
        {
            using (BulkCopyForm form = new BulkCopyForm())
            {
                // The private filter builder takes one survey data name and returns the ObjectId
                // filter string.
                MethodInfo filter = typeof(BulkCopyForm).GetMethod("BuildFilterFromQualifiedDataName", BindingFlags.NonPublic | BindingFlags.Instance);
                Func<string, string, string, bool, object> build = (project, survey, group, unclassified) => filter.Invoke(form, new object[]
                {
                    new SurveyPointsDataName { FeatureSource = "Field", Project = project, Survey = survey, PointGroup = group, ShowUnclassifiedPoints = unclassified },
                });
                // Group Trees gives its point 1.
                Assert.Equal("ObjectId IN (1)", build("Site A", "Day 1", "Trees", false));
                // Unclassified points in Day 1 are its points 1 and 2 minus Trees' point 1, which
                // leaves 2.
                Assert.Equal("ObjectId IN (2)", build("Site A", "Day 1", null, true));
                // A project alone gives its own point 3, then the survey's points 1 and 2.
                Assert.Equal("ObjectId IN (3, 1, 2)", build("Site A", null, null, false));
                // With nothing chosen, the unclassified points are 2 and 3, the ones in no group.
                Assert.Equal("ObjectId IN (2, 3)", build(null, null, null, true));
                // An empty group yields -1, so the IN list is never empty and matches none of the
                // ids here.
                Assert.Equal("ObjectId IN (-1)", build("Site A", null, "Empty", false));
            }
        }
    }
}
