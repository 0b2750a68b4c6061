/*
 * Tests the data extension commands, dialogs and API against a drawing built in a fresh temporary
 * folder. The folder holds two XML data stores and a drawing that declares feature sources, the
 * Lots and Calc extensions on Parcels, an offline source, and four layers identified by handle.
 * The constructor writes the files, reads the drawing into the working database, redirects host
 * output and loads the command assembly; Dispose undoes each of these. Commands are driven by Run:
 * typed answers come from HostStart.Input, and the windows they open are handled by a queue of
 * steps. Results are read from the extension XML through AcMapMap, and from private dialog fields
 * through reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.GeoSpatialPlatform.UI;
using Autodesk.Gis.Map.Platform;
using Autodesk.Gis.Map.UI;
using Autodesk.Gis.Map.UI.DataExtension;
using Host;
using Xunit;
using static ScientificComputing.Tests.Dialogs;

namespace ScientificComputing.Tests.DataExtension
{
    /// <summary>The data extension commands, dialogs and API of 024 over a drawing with a parcels layer and an owners table.</summary>
    public class DataExtensionTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name gives each test instance its own folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "dataext-" + Guid.NewGuid().ToString("N"));
        private readonly StringWriter output = new StringWriter();
        private readonly TextWriter oldOutput = HostStart.Output;
        private readonly TextReader oldInput = HostStart.Input;

        public DataExtensionTests()
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "parcels.xml"), "<DataStore><Schema Name='Cadastre'><FeatureClass Name='Parcels' Geometry='Surface'>"
                + "<Property Name='ID' Type='Int32' Identity='true'/><Property Name='OWNER_ID' Type='Int32'/><Property Name='AREA' Type='Double'/></FeatureClass></Schema></DataStore>");
            File.WriteAllText(Path.Combine(folder, "owners.xml"), "<DataStore><Schema Name='Registry'><Class Name='Owners'><Property Name='OID' Type='Int32' Identity='true'/><Property Name='NAME'/></Class></Schema></DataStore>");
            // In Lots, AREA4 depends on AREA2, which depends on AREA, and Owners is a LeftOuter
            // join on OWNER_ID = OID. The layer handles are 2F for the base class, 30 for Lots, 31
            // for the offline source and 32 for Calc. The tests type these handles as answers.
            File.WriteAllText(Path.Combine(folder, "drawing.xml"), "<Drawing>"
                + "<FeatureSource Name='Parcels' Provider='OSGeo.SDF' Connection='File=" + Path.Combine(folder, "parcels.xml") + "'>"
                + "<Extension><Name>Lots</Name><FeatureClass>Cadastre:Parcels</FeatureClass>"
                + "<CalculatedProperty><Name>AREA2</Name><Expression>AREA * 2</Expression></CalculatedProperty>"
                + "<CalculatedProperty><Name>AREA4</Name><Expression>AREA2 * 2</Expression></CalculatedProperty>"
                + "<CalculatedProperty><Name>PLAIN</Name><Expression>PLAIN</Expression></CalculatedProperty>"
                + "<AttributeRelate><Name>Owners</Name><ResourceId>Library://Owners.FeatureSource</ResourceId><AttributeClass>Registry:Owners</AttributeClass>"
                + "<RelateType>LeftOuter</RelateType><ForceOneToOne>true</ForceOneToOne><RelateProperty><FeatureClassProperty>OWNER_ID</FeatureClassProperty><AttributeClassProperty>OID</AttributeClassProperty></RelateProperty></AttributeRelate>"
                + "</Extension><Extension><Name>Calc</Name><FeatureClass>Cadastre:Parcels</FeatureClass></Extension></FeatureSource>"
                + "<FeatureSource Name='Owners' Provider='OSGeo.SDF' Connection='File=" + Path.Combine(folder, "owners.xml") + "'/>"
                + "<FeatureSource Name='Offline' Provider='OSGeo.SDF' Connection='File=" + Path.Combine(folder, "missing.xml") + "'><Extension><Name>Ext</Name><FeatureClass>X:Y</FeatureClass></Extension></FeatureSource>"
                + "<Layer Name='Parcels' Handle='2F' FeatureSource='Parcels' FeatureClass='Cadastre:Parcels'/>"
                + "<Layer Name='LotsLayer' Handle='30' FeatureSource='Parcels' FeatureClass='Lots'/>"
                + "<Layer Name='Gone' Handle='31' FeatureSource='Offline' FeatureClass='X:Y'/>"
                + "<Layer Name='CalcLayer' Handle='32' FeatureSource='Parcels' FeatureClass='Calc'/></Drawing>");
            HostApplicationServices.WorkingDatabase = Database.Read(Path.Combine(folder, "drawing.xml"));
            HostStart.Output = output;
            // The command assembly is loaded so the commands these tests run are available through
            // HostStart.RunCommand.
            HostStart.LoadAssembly(typeof(AcMapDataExtensionApp).Assembly);
        }

        public void Dispose()
        {
            HostStart.Output = oldOutput;
            HostStart.Input = oldInput;
            // A new empty database replaces this drawing, so later tests do not see it.
            HostApplicationServices.WorkingDatabase = new Database(null);
            Directory.Delete(folder, true);
        }

        private static XElement Extension(string name)
        {
            // Returns null when the Parcels source has no extension with that name, as the removal
            // test asserts.
            return AcMapMap.GetCurrentMap().GetExtension("Parcels", name);
        }

        private static T Field<T>(object owner, string name)
        {
            // If no field has that name, GetField returns null and the GetValue call throws.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Runs a command with typed answers; each step acts once on the next window that opens
        /// (the newest open form not yet handled), as a user would.
        /// </summary>
        private void Run(string command, string answers, params Action<Form>[] steps)
        {
            // One answer per line, taken in order by each prompt the command shows.
            HostStart.Input = new StringReader(answers);
            Run(() => HostStart.RunCommand(command), steps);
        }

        private static void Run(Action action, params Action<Form>[] steps)
        {
            Queue<Action<Form>> queue = new Queue<Action<Form>>(steps);
            HashSet<Form> seen = new HashSet<Form>();
            // A Windows Forms timer ticks only while a message loop runs. The modal dialogs the
            // command opens supply that loop, so the steps run while those dialogs are showing.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // Takes the newest visible form that has not been handled yet, so an older dialog
                // still open underneath is skipped.
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !seen.Contains(f));
                if (form == null)
                    return;
                // The form is marked as seen before its step runs, so a window the step opens is
                // handled on a later tick.
                seen.Add(form);
                if (queue.Count == 0)
                {
                    // A window the user did not expect is closed, so that the test fails instead of waiting.
                    form.Close();
                    return;
                }
                // Each step acts on one form only, in the order the steps were given.
                queue.Dequeue()(form);
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // The timer is disposed even when the action throws, so it cannot act on windows
                // in later tests.
                timer.Dispose();
            }
            // Every step must have been used. An expected window that never opened fails the test
            // here.
            Assert.Empty(queue);
        }

        /// <summary>Acts after the current step, so that a window it opens gets the next step.</summary>
        private static void Later(Form form, Action action)
        {
            // BeginInvoke queues the action to run after the current tick returns. A modal window
            // it opens is then found by the next tick, instead of blocking the step that is still
            // running.
            form.BeginInvoke(action);
        }

        [Fact]
        public void DefineJoinCommandJoinsTheTableAndPutsTheNewExtensionOnTheLayer()
        {
            // Records whether OK is enabled after each change in the dialog.
            List<bool> okStates = new List<bool>();
            Run("MAPDEFINEJOIN", "Parcels\nCadastre\nParcels\n2F\n", form =>
            {
                Button ok = Field<Button>(form, "btnOK");
                DataNameComboBoxTree tree = Field<DataNameComboBoxTree>(form, "SecondaryDataTableComboBoxTree");
                JoinSecondaryKeyComboBoxGrid grid = Field<JoinSecondaryKeyComboBoxGrid>(form, "JoinSecondaryKeyComboBoxGrid");
                okStates.Add(ok.Enabled);
                tree.Pick(tree.FindTreeNode(new Autodesk.Gis.Map.DataTableDataName { FeatureSource = "Owners", Schema = "Registry", DataTable = "Owners" }));
                okStates.Add(ok.Enabled);
                grid.GetRow(0).ComboBoxPrimary.SelectedItem = "OWNER_ID";
                okStates.Add(ok.Enabled);
                grid.GetRow(0).ComboBoxSecondary.SelectedItem = "OID";
                okStates.Add(ok.Enabled);
                grid.GetRow(1).ComboBoxPrimary.SelectedItem = "AREA";
                okStates.Add(ok.Enabled);
                grid.GetRow(1).ComboBoxPrimary.SelectedIndex = 0;
                Field<RadioButton>(form, "InnerJoinRadioButton").Checked = true;
                ok.PerformClick();
            });
            // OK becomes enabled only once row 0 has both keys. Filling only the primary key of
            // row 1 disables it again. Setting SelectedIndex to 0 (the empty entry, as the item
            // list in a later test shows) clears that half-filled row before OK is clicked.
            Assert.Equal(new[] { false, false, false, true, false }, okStates);
            // The new extension is named after the feature class with "_Joins" added, and it
            // replaces the base class on the 2F layer.
            XElement extension = Extension("Parcels_Joins");
            Assert.Equal("Cadastre:Parcels", (string)extension.Element("FeatureClass"));
            XElement relate = extension.Element("AttributeRelate");
            Assert.Equal(new[] { "Owners", "Registry:Owners", "Inner", "true" }, new[] { "Name", "AttributeClass", "RelateType", "ForceOneToOne" }.Select(n => (string)relate.Element(n)));
            Assert.Equal("OWNER_ID OID", string.Join(" ", relate.Element("RelateProperty").Elements().Select(e => e.Value)));
            Assert.Equal("Parcels_Joins", HostApplicationServices.WorkingDatabase.Layers[0].FeatureClass);
        }

        /// <summary>The join dialog's step: Owners joined on OWNER_ID = OID, OK.</summary>
        private static void JoinOwners(Form form)
        {
            DataNameComboBoxTree tree = Field<DataNameComboBoxTree>(form, "SecondaryDataTableComboBoxTree");
            JoinSecondaryKeyComboBoxGrid grid = Field<JoinSecondaryKeyComboBoxGrid>(form, "JoinSecondaryKeyComboBoxGrid");
            tree.Pick(tree.FindTreeNode(new Autodesk.Gis.Map.DataTableDataName { FeatureSource = "Owners", Schema = "Registry", DataTable = "Owners" }));
            grid.GetRow(0).ComboBoxPrimary.SelectedItem = "OWNER_ID";
            grid.GetRow(0).ComboBoxSecondary.SelectedItem = "OID";
            Field<Button>(form, "btnOK").PerformClick();
        }

        [Fact]
        public void CommandsStopWithAnErrorLineOnAnOfflineSourceOrUnknownInput()
        {
            // The answers for all six commands are joined together, and each command reads them
            // until it stops. Offline/X/Y/31 reaches the offline source. Handle 99 matches no
            // layer. Nope is not an extension. Offline/Ext reaches the offline source again.
            // NoSuchExt is not an extension. Nope is not a feature source.
            HostStart.Input = new StringReader("Offline\nX\nY\n31\nParcels\nCadastre\nParcels\n99\nParcels\nNope\n2F\nOffline\nExt\nParcels\nNoSuchExt\nNope\nLots\nOwners\n");
            // No steps are given, so any window that opens is closed and the command stops.
            Run(() =>
            {
                foreach (string command in new[] { "MAPDEFINEJOIN", "MAPDEFINECALCULATION", "MAPMANAGECALCULATION", "MAPAPPENDJOIN", "MAPAPPENDJOIN", "MAPEDITJOIN" })
                    HostStart.RunCommand(command);
            });
            // Prompts are written without line breaks, so each command produces one line: its
            // prompts, then the error.
            Assert.Equal("Feature source name: Schema name: Feature class name: Handle of the layer to join to: The data source is offline.\n"
                + "Feature source name: Schema name: Feature class name: Handle of the layer to calculate for: The input data is not valid.\n"
                + "Feature source name: Extension name: Handle of the layer whose calculations to manage: The input data is not valid.\n"
                + "Feature source name: Extension name: The data source is offline.\n"
                + "Feature source name: Extension name: The input data is not valid.\n"
                + "Feature source name: Extension name: Join name: The input data is not valid.\n", output.ToString().Replace("\r", ""));
        }

        [Fact]
        public void ACancelledDialogsEditsAreNotWrittenByALaterJoin()
        {
            Run("MAPMANAGEEXTENSION", "Parcels\nLots\n30\n", form =>
            {
                foreach (ListViewItem item in Field<ListView>(form, "m_gridExtensions").Items)
                    item.Selected = (string)item.Tag == "Owners";
                Later(form, () =>
                {
                    Field<ToolStripButton>(form, "m_toolbtnDelete").PerformClick();
                    Field<Button>(form, "m_btnCancel").PerformClick();
                });
            }, confirm => Click(confirm, "Delete"));
            // A join on layer 32 writes to Calc. The deletion cancelled in Lots must not be
            // written along with it.
            Run("MAPDEFINEJOIN", "Parcels\nCadastre\nParcels\n32\n", JoinOwners);
            Assert.Equal("Owners", (string)Extension("Calc").Element("AttributeRelate").Element("Name"));
            Assert.Equal("Owners", (string)Extension("Lots").Element("AttributeRelate").Element("Name"));
        }

        [Fact]
        public void AppendJoinToAnExtensionNoLayerShowsOpensTheDialogWithoutAsking()
        {
            // Pointing layer 32 at the base class leaves Calc shown by no layer. Only one step is
            // then needed, because no question comes before the dialog.
            HostApplicationServices.WorkingDatabase.Layers.First(l => l.Handle == "32").FeatureClass = "Cadastre:Parcels";
            Run("MAPAPPENDJOIN", "Parcels\nCalc\n", JoinOwners);
            Assert.Equal("Owners", (string)Extension("Calc").Element("AttributeRelate").Element("Name"));
        }

        [Fact]
        public void EditJoinAsksBeforeChangingAJoinThatLayersUseAndStaysOpenWhenDeclined()
        {
            bool stayedOpen = false;
            // Lots is used by layer 30, so changing its join raises a question, which the second
            // step answers No.
            Run("MAPEDITJOIN", "Parcels\nLots\nOwners\n", form =>
            {
                Field<RadioButton>(form, "InnerJoinRadioButton").Checked = true;
                Later(form, () =>
                {
                    Field<Button>(form, "btnOK").PerformClick();
                    // Looked at once the dialog's loop has run again: a declined change keeps it open.
                    Timer check = new Timer { Interval = 300 };
                    check.Tick += delegate
                    {
                        // The timer disposes of itself on its first tick, so the check runs only
                        // once.
                        check.Dispose();
                        stayedOpen = form.Visible;
                        Field<Button>(form, "btnCancel").PerformClick();
                    };
                    check.Start();
                });
            }, question => Click(question, "No"));
            Assert.True(stayedOpen);
            // The declined change is not written, so the join type stays as it was.
            Assert.Equal("LeftOuter", (string)Extension("Lots").Element("AttributeRelate").Element("RelateType"));
        }

        [Fact]
        public void AppendJoinAddsANumberedJoinKeyedOnTheClasses()
        {
            List<object> primaryItems = null;
            Run("MAPAPPENDJOIN", "Parcels\nLots\n", form =>
            {
                DataNameComboBoxTree tree = Field<DataNameComboBoxTree>(form, "SecondaryDataTableComboBoxTree");
                JoinSecondaryKeyComboBoxGrid grid = Field<JoinSecondaryKeyComboBoxGrid>(form, "JoinSecondaryKeyComboBoxGrid");
                tree.Pick(tree.FindTreeNode(new Autodesk.Gis.Map.DataTableDataName { FeatureSource = "Owners", Schema = "Registry", DataTable = "Owners" }));
                // The primary list starts with an empty entry, then the class properties, then the
                // columns of the existing Owners join, prefixed with "Owners.".
                primaryItems = grid.GetRow(0).ComboBoxPrimary.Items.Cast<object>().ToList();
                grid.GetRow(0).ComboBoxPrimary.SelectedItem = "Owners.OID";
                grid.GetRow(0).ComboBoxSecondary.SelectedItem = "OID";
                Later(form, () => Field<Button>(form, "btnOK").PerformClick());
            }, question => Click(question, "Yes"));
            Assert.Equal(new object[] { "", "ID", "OWNER_ID", "AREA", "Owners.OID", "Owners.NAME" }, primaryItems);
            // Owners is already taken, so the new join is numbered Owners1.
            Assert.Equal(new[] { "Owners", "Owners1" }, Extension("Lots").Elements("AttributeRelate").Select(r => (string)r.Element("Name")));
        }

        [Fact]
        public void DefineCalculationCommandAddsTheCalculationOnANewExtensionOfTheLayer()
        {
            Run("MAPDEFINECALCULATION", "Parcels\nCadastre\nParcels\n2F\n", dialog =>
            {
                // The boxes are taken in control order: the first holds the name and the second
                // the expression.
                TextBox[] boxes = dialog.Controls.OfType<TextBox>().ToArray();
                boxes[0].Text = "HALF";
                boxes[1].Text = "AREA / 2";
                Click(dialog, "OK");
            });
            // As with a join, the calculation goes into a new Parcels_Joins extension that the 2F
            // layer then shows.
            Assert.Equal("AREA / 2", (string)Extension("Parcels_Joins").Element("CalculatedProperty").Element("Expression"));
            Assert.Equal("Parcels_Joins", HostApplicationServices.WorkingDatabase.Layers[0].FeatureClass);
        }

        [Fact]
        public void RemovingCalculationsTakesTheirDependentsAndAnEmptyExtensionGoes()
        {
            bool removed = false;
            // Removing AREA2 asks a question, answered Yes, and also removes AREA4, which depends
            // on it.
            Run(() => removed = AcMapCalculationHelper.RemoveCalculatedProperty("Parcels", "Lots", "AREA2"), question => Click(question, "Yes"));
            Assert.True(removed);
            Assert.Equal(new[] { "PLAIN" }, Extension("Lots").Elements("CalculatedProperty").Select(p => (string)p.Element("Name")));
            // Returns false while the Owners join is still there. Once the join is deleted, the
            // call returns true and the extension is gone.
            Assert.False(AcMapCalculationHelper.RemoveExtensionIfIsTheCase("Parcels", "Lots"));
            unsafe
            {
                DataExtensionApi.DeleteExtensionJoin(DataExtensionApi.GetExtension("Parcels", "Lots"), "Owners");
            }
            Assert.True(AcMapCalculationHelper.RemoveExtensionIfIsTheCase("Parcels", "Lots"));
            Assert.Null(Extension("Lots"));
        }

        [Fact]
        public unsafe void ApiRejectsMissingArgumentsAndFailedOperations()
        {
            // Empty or null arguments throw ArgumentException. An unknown extension or join, or
            // renaming to the same name, throws InvalidOperationException.
            Assert.Throws<ArgumentException>(() => DataExtensionApi.DeleteExtension("", "Lots"));
            Assert.Throws<ArgumentException>(() => DataExtensionApi.RenameExtension("Parcels", "Lots", null));
            Assert.Throws<ArgumentException>(() => DataExtensionApi.DeleteExtensionJoins(null, new ArrayList()));
            Assert.Throws<InvalidOperationException>(() => DataExtensionApi.DeleteExtension("Parcels", "Nope"));
            Assert.Throws<InvalidOperationException>(() => DataExtensionApi.DeleteExtensionJoin(DataExtensionApi.GetExtension("Parcels", "Lots"), "Nope"));
            Assert.Throws<InvalidOperationException>(() => DataExtensionApi.RenameExtension("Parcels", "Lots", "Lots"));
            DataExtensionApi.RenameExtension("Parcels", "Lots", "Plots");
            Assert.NotNull(Extension("Plots"));
        }

        [Fact]
        public void AnExtensionNotYetInTheDrawingIsRemovedWithoutAsking()
        {
            // This is called directly rather than through Run, so a confirmation window would
            // block the test. Returning true shows it removes the extension without asking.
            Assert.True(ConfirmUi.DeleteExtension("Parcels", "Nope"));
        }

        [Fact]
        public void HumanReadableEnumerationJoinsTwoAndMoreItemsDifferently()
        {
            // Zero items give "", one gives the item, two give "A and B", and three or more use
            // commas with "and" before the last item. "BulletList" puts each item on its own line
            // after "  - ", and "\r" is stripped so the check does not depend on line endings.
            Assert.Equal("", ConfirmUi.HumanReadableEnumeration(new string[0]));
            Assert.Equal("A", ConfirmUi.HumanReadableEnumeration(new[] { "A" }));
            Assert.Equal("A and B", ConfirmUi.HumanReadableEnumeration(new[] { "A", "B" }));
            Assert.Equal("A, B, and C", ConfirmUi.HumanReadableEnumeration(new ArrayList { "A", "B", "C" }, "Inline"));
            Assert.Equal("\n  - A\n  - B\n", ConfirmUi.HumanReadableEnumeration(new[] { "A", "B" }, "BulletList").Replace("\r", ""));
        }
    }
}
