/*
 * Tests the data grid's views over a drawing built in a temp folder: a park store with a
 * three-point Trees feature class and an Inspections table, a field store with two survey classes,
 * and a drawing with two feature sources and the one layer Trees. Host output goes to a
 * StringWriter, and Printed reads and empties it so each assertion sees only the highlight and
 * zoom lines since the previous call. One DocumentStorage over the active document serves every
 * view; Dispose releases it and then restores output, the pickfirst, the working database and the
 * folder. The tests cover row selection and highlighting, following the host's pickfirst, sorting,
 * the ordering of data values, workspace events, the picker strip and cancelling a long selection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.Map;
using Autodesk.Gis.Map.DataGrid.UI;
using Autodesk.Gis.Map.GeospatialManager;
using Host;
using Xunit;

namespace ScientificComputing.Tests.DataGrid
{
    /// <summary>The data views of 011 over a drawing with a three-tree layer, a table and a survey store.</summary>
    public class DataViewTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "datagrid-" + Guid.NewGuid().ToString("N"));
        private readonly StringWriter output = new StringWriter();
        private readonly TextWriter oldOutput = HostStart.Output;
        private readonly DocumentStorage storage;

        public DataViewTests()
        {
            Directory.CreateDirectory(folder);
            // Inspection 3 has no DATE, so its value is null; NO 1 carries the later date and NO 2
            // the earlier one.
            File.WriteAllText(Path.Combine(folder, "park.xml"), "<DataStore><Schema Name='Park'>"
                + "<FeatureClass Name='Trees' Geometry='Point'><Property Name='ID' Type='Int32' Identity='true'/><Property Name='SPECIES'/>"
                + "<Feature ID='1' SPECIES='Oak' Geometry='POINT (10 20)'/><Feature ID='2' SPECIES='Birch' Geometry='POINT (30 5)'/><Feature ID='3' SPECIES='Ash' Geometry='POINT (15 40)'/></FeatureClass>"
                + "<Class Name='Inspections'><Property Name='NO' Type='Int32' Identity='true'/><Property Name='DATE' Type='DateTime'/>"
                + "<Feature NO='1' DATE='2024-05-01'/><Feature NO='2' DATE='2023-01-15'/><Feature NO='3'/></Class></Schema></DataStore>");
            File.WriteAllText(Path.Combine(folder, "field.xml"), "<DataStore><Schema Name='Survey'><FeatureClass Name='SurveyPoint' Geometry='Point'/><Class Name='Equipment'/></Schema></DataStore>");
            // Connections hold full paths so the stores are found wherever the temp folder lies.
            File.WriteAllText(Path.Combine(folder, "drawing.xml"), "<Drawing>"
                + "<FeatureSource Name='Park' Provider='OSGeo.SDF' Connection='File=" + Path.Combine(folder, "park.xml") + "'/>"
                + "<FeatureSource Name='Field' Provider='OSGeo.SDF' Connection='File=" + Path.Combine(folder, "field.xml") + "'/>"
                + "<Layer Name='Trees' FeatureSource='Park' FeatureClass='Park:Trees'/></Drawing>");
            HostApplicationServices.WorkingDatabase = Database.Read(Path.Combine(folder, "drawing.xml"));
            HostStart.Output = output;
            // Created only after the working database and output are in place, since the storage
            // wraps the active document.
            storage = new DocumentStorage(Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument);
        }

        public void Dispose()
        {
            storage.Dispose();
            HostStart.Output = oldOutput;
            // Clears the pickfirst so it cannot carry into the next test.
            Editor.SetImpliedSelection(null);
            HostApplicationServices.WorkingDatabase = new Database(null);
            Directory.Delete(folder, true);
        }

        private static Autodesk.AutoCAD.EditorInput.Editor Editor
        {
            get { return Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor; }
        }

        private DataViewLayer Layer()
        {
            // Every layer view is requeried up front and has to load all three trees.
            DataViewLayer view = new DataViewLayer(storage, new LayerDataName { FeatureSource = "Park", Schema = "Park", DataTable = "Trees", DisplayName = "Trees" });
            Assert.Equal(3, view.Requery());
            return view;
        }

        private string Printed()
        {
            // Carriage returns are removed so expected strings can use \n alone; clearing the
            // builder starts the next capture empty.
            string text = output.ToString().Replace("\r", "");
            output.GetStringBuilder().Clear();
            return text;
        }

        [Fact]
        public void SelectingRowsHighlightsTheirFeaturesAndZoomsToThem()
        {
            using (DataViewLayer view = Layer())
            {
                // Row n holds tree ID n+1 here: rows 0 and 1 highlight trees 1 and 2 as SELECT,
                // and the active row 0 makes tree 1 SUPERGLOW.
                view.SelectSet(new List<int> { 0, 1 });
                view.SelectActive(0);
                Assert.Equal("Highlight Trees [1 2]: SELECT\nHighlight Trees [1]: SUPERGLOW\n", Printed());
                // Rows leaving the selection go back to normal (ON); new rows are selected.
                view.SelectSet(new List<int> { 1, 2 });
                Assert.Equal("Highlight Trees [1]: ON\nHighlight Trees [3]: SELECT\n", Printed());
                // Worked box: the selected trees sit at (30,5) and (15,40), so the smallest corner
                // is 15 5 and the largest 30 40.
                view.ZoomToSelectedRows();
                Assert.Equal("Zoom: 15 5 - 30 40\n", Printed());
                // The active row moves from tree 1 (UNGLOW) to row 2, tree 3 (SUPERGLOW).
                view.SelectActive(2);
                Assert.Equal("Highlight Trees [1]: UNGLOW\nHighlight Trees [3]: SUPERGLOW\n", Printed());
                // RESET lists the selected trees 2 and 3 and then the active tree 3 again, after
                // which no rows are selected and the active row is -1.
                view.SelectClear();
                Assert.Equal("Highlight Trees [2 3 3]: RESET\n", Printed());
                Assert.Empty(view.SelectedRows);
                Assert.Equal(-1, view.ActiveRow);
            }
        }

        [Fact]
        public void GridFollowsTheHostPickfirst()
        {
            using (DataViewLayer view = Layer())
            {
                int changes = 0;
                view.SelectionChanged += delegate { changes++; };
                // The pickfirst holds trees 3 and 1 and an entity of another layer; the grid is
                // expected to take rows 2 and 0 in that order, ignore the other layer and make row
                // 2 active, with a single SelectionChanged.
                Editor.SetImpliedSelection(new[] { storage.Map.GetEntity("Trees", 3), storage.Map.GetEntity("Trees", 1), storage.Map.GetEntity("Other", 2) });
                // The grid picks up pickfirst changes on the idle event, so the test raises it by
                // hand.
                Application.RaiseIdle(EventArgs.Empty);
                Assert.Equal(new[] { 2, 0 }, view.SelectedRows);
                Assert.Equal(2, view.ActiveRow);
                Assert.Equal(1, changes);
                Assert.Equal("Highlight Trees [3 1]: SELECT\nHighlight Trees [3]: SUPERGLOW\n", Printed());

                // A pickfirst inside the selection replaces it without an event.
                Editor.SetImpliedSelection(new[] { storage.Map.GetEntity("Trees", 1) });
                Application.RaiseIdle(EventArgs.Empty);
                Assert.Equal(new[] { 0 }, view.SelectedRows);
                Assert.Equal(1, changes);

                // Clearing the pickfirst empties the grid's selection and raises the second change
                // event.
                storage.SelSetManager.ClearPickfirst();
                Application.RaiseIdle(EventArgs.Empty);
                Assert.Empty(view.SelectedRows);
                Assert.Equal(-1, view.ActiveRow);
                Assert.Equal(2, changes);
            }
        }

        /// <summary>
        /// Reads one named value from each row through the feature pointer; a row without that
        /// value gives null.
        /// </summary>
        private static unsafe object[] Column(DataView view, string name)
        {
            return Enumerable.Range(0, view.GetCount()).Select(i =>
            {
                object value;
                view.GetFeatureByIndex(i)->Feature.Values.TryGetValue(name, out value);
                return value;
            }).ToArray();
        }

        [Fact]
        public void TableRowsSortByAColumnBothWays()
        {
            using (DataViewTable view = new DataViewTable(storage, new DataTableDataName { FeatureSource = "Park", Schema = "Park", DataTable = "Inspections" }))
            {
                Assert.Equal(3, view.Requery());
                Assert.Equal(FdoDataType.INT32, view.GetIdType());
                Assert.Equal(new object[] { 1, 2, 3 }, Column(view, "NO"));
                // True sorts ascending with null first: NO 3 (no date), then NO 2 (earlier), then
                // NO 1 (later); false reverses it.
                Assert.True(view.SortBy("DATE", true));
                Assert.Equal(new object[] { 3, 2, 1 }, Column(view, "NO"));
                Assert.True(view.SortBy("DATE", false));
                Assert.Equal(new object[] { 1, 2, 3 }, Column(view, "NO"));
            }
        }

        [Fact]
        public unsafe void DataValuesOrderNullsFirstThenByKind()
        {
            // Each value is wrapped as an FdoDataValue, compared and released, and only the sign
            // of the result is kept.
            Func<object, object, int> compare = (x, y) =>
            {
                FdoDataValue* left = FdoDataValue.Create(x);
                FdoDataValue* right = FdoDataValue.Create(y);
                int result = Math.Sign(Module1.CompareDataValues(left, right));
                FdoDataValue.Release(left);
                FdoDataValue.Release(right);
                return result;
            };
            Assert.Equal(0, compare(null, null));
            // Null sorts before every value, even the empty string.
            Assert.Equal(-1, compare(null, 5));
            Assert.Equal(1, compare("", null));
            // Numbers of different widths compare by value: the int 2 is below the double 10.5,
            // and the short 7 is above the long 6.
            Assert.Equal(-1, compare(2, 10.5));
            Assert.Equal(1, compare((short)7, 6L));
            Assert.Equal(-1, compare(new DateTime(2023, 1, 1), new DateTime(2024, 1, 1)));
            // Strings compare by character code, not by culture or number: "B" comes before "a",
            // and "10" before "9".
            Assert.Equal(-1, compare("B", "a"));
            Assert.Equal(-1, compare("10", "9"));
        }

        [Fact]
        public unsafe void WorkspaceEventsOfTheViewsLayerOrStoreReachTheView()
        {
            List<string> events = new List<string>();
            DataViewLayer layer = Layer();
            layer.RefreshNeeded += delegate { events.Add("refresh"); };
            layer.ReloadNeeded += delegate { events.Add("reload"); };
            layer.Destroyed += delegate { events.Add("destroyed"); };
            // The names are pinned so they can be passed to the view's handlers as char pointers.
            fixed (char* trees = "Trees")
            fixed (char* other = "Other")
            fixed (char* park = "Park")
            {
                // A change to another layer asks for nothing, the first Trees visibility change
                // asks for a refresh, and connecting the Park source gives the second refresh.
                layer.LayerSourceToBeModified(storage.Gws(), other, _EGwsLSAttributes.eGWS_LSA_isVisible);
                layer.LayerSourceToBeModified(storage.Gws(), trees, _EGwsLSAttributes.eGWS_LSA_isVisible);
                // The session is closed now, so a second visibility change asks for nothing.
                layer.LayerSourceToBeModified(storage.Gws(), trees, _EGwsLSAttributes.eGWS_LSA_isVisible);
                layer.FeatureSourceConnected(storage.Gws(), park);
            }
            Assert.Equal(new[] { "refresh", "refresh" }, events);
            // Removing the Trees layer source raises Destroyed; once the view is disposed the same
            // event adds nothing, so the count stays at 3.
            storage.Map.GetGws().RaiseChanged(new GwsEventArgs("LayerSourceToBeRemoved", "Trees", 0));
            Assert.Equal("destroyed", events.Last());
            layer.Dispose();
            storage.Map.GetGws().RaiseChanged(new GwsEventArgs("LayerSourceToBeRemoved", "Trees", 0));
            Assert.Equal(3, events.Count);

            // disableTracking with no layer name reloads the SurveyPoint view but not Equipment,
            // giving 4 events in all.
            foreach (string table in new[] { "SurveyPoint", "Equipment" })
            {
                using (DataViewTable view = new DataViewTable(storage, new DataTableDataName { FeatureSource = "Field", Schema = "Survey", DataTable = table }))
                {
                    view.ReloadNeeded += delegate { events.Add("reload " + table); };
                    view.LayerSourceModified(storage.Gws(), null, _EGwsLSAttributes.eGWS_LSA_disableTracking);
                }
            }
            Assert.Equal("reload SurveyPoint", events.Last());
            Assert.Equal(4, events.Count);
        }

        [Fact]
        public void PickerStripRaisesDropDownClosedOnlyWithASelectionAndKeepsItOnANewDropDown()
        {
            using (Form form = new Form())
            {
                // The picker sits in a ToolStrip on a shown form so its drop-down can open.
                DataViewComboBoxTreeStrip picker = new DataViewComboBoxTreeStrip();
                form.Controls.Add(new ToolStrip(picker));
                form.Show();
                int closed = 0;
                picker.DropDownClosed += delegate { closed++; };
                // Opening and closing without a pick raises no DropDownClosed.
                picker.ComboTree.DroppedDown = true;
                picker.ComboTree.DroppedDown = false;
                Assert.Equal(0, closed);
                picker.ComboTree.DroppedDown = true;
                // Picking the first child node selects the Trees layer and raises DropDownClosed
                // once; reopening keeps the selection, and closing again raises it a second time
                // because a selection exists.
                Assert.True(picker.ComboTree.Pick(picker.ComboTree.Nodes[0].Nodes[0]));
                Assert.Equal(1, closed);
                Assert.Equal("Trees", ((LayerDataName)picker.SelectedItem).DisplayName);
                picker.ComboTree.DroppedDown = true;
                Assert.Equal("Trees", ((LayerDataName)picker.SelectedItem).DisplayName);
                picker.ComboTree.DroppedDown = false;
                Assert.Equal(2, closed);
            }
        }

        [Fact]
        public void CancellingALongSelectionClearsGridHighlightAndPickfirst()
        {
            using (DataViewLayer view = Layer())
            {
                // Large enough that comparing the two selections outlasts the progress dialog's delay.
                const int rows = 60000;
                // Row numbers well past the three real trees still have to be compared against the
                // next selection.
                view.SelectSet(Enumerable.Range(0, rows).ToList());
                Editor.SetImpliedSelection(new[] { storage.Map.GetEntity("Trees", 1) });
                // Discards the output printed so far so only the cancel's highlight line is
                // checked.
                Printed();
                // The responder presses the single button of the "Data Table" progress dialog as
                // soon as it appears.
                Thread user = Dialogs.Respond(Tuple.Create<Func<Form, bool>, Action<Form>>(f => f.Text == "Data Table", f => f.Controls.OfType<Button>().Single().PerformClick()));
                view.SelectSet(Enumerable.Range(rows, rows).ToList());
                user.Join();
                // Cancelling turns all three trees OFF, empties the grid selection and clears the
                // pickfirst, so SelectImplied reports Error.
                Assert.Equal("Highlight Trees [1 2 3]: OFF\n", Printed());
                Assert.Empty(view.SelectedRows);
                Assert.Equal(Autodesk.AutoCAD.EditorInput.PromptStatus.Error, Editor.SelectImplied().Status);
            }
        }
    }
}
