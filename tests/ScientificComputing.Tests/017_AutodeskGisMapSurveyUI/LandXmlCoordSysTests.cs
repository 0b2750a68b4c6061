/*
 * Tests the survey LandXML coordinate-system dialog and the converter it yields. Dialog opens the
 * dialog for a file in LL84 with foot units and a data store code run through the survey
 * utilities. ChooseAndOk types a code and presses OK. ShowDialog blocks, so ShowModal queues the
 * user's steps on a WinForms timer, which ticks on the dialog's own message loop; the other dialog
 * tests use a modeless Show instead. The last test builds converters from transforms alone,
 * without the dialog.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Gis.Map.DataConnect.UI;
using Autodesk.Gis.Map.Shared;
using Autodesk.Gis.Map.Shared.AsciiImport;
using Autodesk.Gis.Map.Survey.ImportExport;
using Autodesk.Gis.Map.Survey.UI;
using OSGeo.MapGuide;
using Xunit;
using static ScientificComputing.Tests.Dialogs;

namespace ScientificComputing.Tests.SurveyUI
{
    public class LandXmlCoordSysTests
    {
        private static LandXmlCoordSys Dialog(string dataStoreCode)
        {
            SvCoordinateSystem fileSystem = new SvCoordinateSystem { Name = "LL84", Description = "WGS84" };
            SvUnits units = new SvUnits { LinearType = LinearType.foot, LinearSpecified = true };
            // The data store code is checked for WKT support and converted into the code the
            // dialog takes before the dialog is built.
            return new LandXmlCoordSys(fileSystem, units, SvCoordSysUtils.CsCodeToMentorCode(dataStoreCode, CoordSysUtils.CheckForSupportedWktBasedCoordsys(dataStoreCode)));
        }

        /// <summary>Types a code into the combo (as the user does) and clicks OK.</summary>
        private static void ChooseAndOk(LandXmlCoordSys dialog, string code)
        {
            ComboBox combo = Find<ComboBox>(dialog, "cboCoordSys");
            // Clearing the selection first makes the typed text, not a preselected list item, the
            // choice.
            combo.SelectedIndex = -1;
            combo.Text = code;
            Button ok = Find<Button>(dialog, "btnOk");
            // PerformClick raises Click only on a button that can be selected, so OK is enabled
            // explicitly in case the dialog holds it disabled.
            ok.Enabled = true;
            ok.PerformClick();
        }

        /// <summary>Shows the dialog modal, as the import does, and runs the user's steps in it.</summary>
        private static DialogResult ShowModal(LandXmlCoordSys dialog, Action steps)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // The timer disposes itself at the first tick that finds the dialog shown, so the
                // steps run only once.
                if (dialog.Visible)
                {
                    timer.Dispose();
                    steps();
                }
            };
            timer.Start();
            return dialog.ShowDialog();
        }

        [Fact]
        public void ValidChoiceBuildsAConverterToTheDataStoreAndIsRememberedAsLastUsed()
        {
            using (LandXmlCoordSys dialog = Dialog("UTM84-32N"))
            {
                string[] items = null;
                string description = null;
                Assert.Equal(DialogResult.OK, ShowModal(dialog, () =>
                {
                    // Items and description are read inside the steps, while the dialog is still
                    // open.
                    items = Find<ComboBox>(dialog, "cboCoordSys").Items.Cast<object>().Select(i => i.ToString()).ToArray();
                    description = Find<Label>(dialog, "lblDescription").Text;
                    ChooseAndOk(dialog, "LL84");
                }));
                Assert.Contains("UTM84-32N", items);
                Assert.Contains("UTM with WGS84", description);
                Assert.Equal("LL84", dialog.CoordinateSystemName);
                Assert.StartsWith("GEOGCS[\"WGS 84\"", dialog.CoordinateSystemWkt);
                // Longitude 9 is the central meridian of UTM zone 32, so a point on it in LL84
                // lands exactly on the false easting of 500000.
                double[] xy = dialog.Converter.ConvertCoordinate(9, 48);
                Assert.Equal(500000, xy[0], 3);
                Assert.Equal(5316300.224, xy[1], 2);
            }
            // The accepted choice is stored as a setup key, and the next dialog lists it first.
            Assert.Equal("LL84", AcMapSharedUtils.GetSetupKey("Survey", "last_used_coord_sys"));
            using (LandXmlCoordSys dialog = Dialog("UTM84-32N"))
                Assert.Equal("LL84", Find<ComboBox>(dialog, "cboCoordSys").Items[0].ToString());
        }

        [Fact]
        public void ChoiceWithoutWktIsRefusedAndTheDialogStaysOpen()
        {
            using (LandXmlCoordSys dialog = Dialog("UTM84-32N"))
            {
                dialog.Show();
                string message = null;
                // The refusal shows a message box titled Survey.InvalidCoordSys during
                // PerformClick; this timer ticks in that box's message loop, records the box's
                // title and closes it so PerformClick can return.
                Timer timer = new Timer { Interval = 50 };
                timer.Tick += (sender, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Survey.InvalidCoordSys" && f.Visible);
                    if (box != null)
                    {
                        timer.Dispose();
                        message = box.Text;
                        box.Close();
                    }
                };
                timer.Start();
                ChooseAndOk(dialog, "XY-M");
                Assert.Equal("Survey.InvalidCoordSys", message);
                // After the refusal the dialog keeps a non-OK result, disables OK and builds no
                // converter.
                Assert.NotEqual(DialogResult.OK, dialog.DialogResult);
                Assert.False(Find<Button>(dialog, "btnOk").Enabled);
                Assert.Null(dialog.Converter);
            }
        }

        [Fact]
        public void CancelLeavesNoConverter()
        {
            using (LandXmlCoordSys dialog = Dialog("CA83-IF"))
            {
                dialog.Show();
                Find<Button>(dialog, "btnCancel").PerformClick();
                Assert.Equal(DialogResult.Cancel, dialog.DialogResult);
                Assert.Null(dialog.Converter);
            }
        }

        [Fact]
        public void ConverterProjectsAndScalesElevationsToTheTargetUnits()
        {
            MgCoordinateSystemFactory factory = SvCoordSysUtils.CoordinateSystemFactory;
            CoordUnitsConverter toFeet = new CoordUnitsConverter(factory.GetTransform(factory.CreateFromCode("LL84"), factory.CreateFromCode("CA83-IF")));
            Assert.True(toFeet.NeedsCoordSysConversion);
            double[] xy = toFeet.ConvertCoordinate(-122, 39.33333333333334);
            Assert.Equal(6561666.667, xy[0], 2);
            Assert.Equal(1640416.667, xy[1], 1);
            // With no import elevation unit set, 10 is only divided by 0.3048006096012192; once
            // ImportZElevation is foot, 10 is first multiplied by 0.3048 and then divided.
            Assert.Equal(10 / 0.3048006096012192, toFeet.ConvertUnits(10), 9);
            toFeet.ImportZElevation = LinearType.foot;
            Assert.Equal(10 * 0.3048 / 0.3048006096012192, toFeet.ConvertUnits(10), 9);

            CoordUnitsConverter same = new CoordUnitsConverter(factory.GetTransform(factory.CreateFromCode("UTM84-10N"), factory.CreateFromCode("UTM84-10N")));
            // Identical systems need no conversion, so coordinates come back unchanged; with
            // degrees as the target, elevations are not scaled.
            Assert.False(same.NeedsCoordSysConversion);
            Assert.Equal(new[] { 1.5, 2.5 }, same.ConvertCoordinate(1.5, 2.5));
            CoordUnitsConverter toDegrees = new CoordUnitsConverter(factory.GetTransform(factory.CreateFromCode("UTM84-32N"), factory.CreateFromCode("LL84")));
            Assert.Equal(7, toDegrees.ConvertUnits(7));
        }
    }
}
