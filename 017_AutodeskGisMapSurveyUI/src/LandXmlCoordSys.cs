/*
 * A modal form where the user picks a coordinate system for LandXML data, shown beside a read-only
 * property grid that describes the coordinate system found in the data. The constructor fills the
 * combo with the non-empty candidates among the last confirmed name, the data-store code and the
 * current map system, then selects the first. Typing, selecting, pressing Enter, leaving the combo
 * and the picker button each refresh the description label and the OK button. OK turns the name
 * into WKT, builds a transform to the data-store system and closes with DialogResult.OK. Callers
 * then read CoordinateSystemName, CoordinateSystemWkt and Converter. Closing saves the form bounds
 * and the last confirmed name.
 */
using System;
using System.Windows.Forms;
using Autodesk.Gis.Map.Survey.ImportExport;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Gis.Map.Survey.Resources;
using Autodesk.Gis.Map.Shared;
using Autodesk.Gis.Map.Survey.UI.Utils;
using Autodesk.Gis.Map.DataConnect.UI;
using Autodesk.Gis.Map.UI;
using Autodesk.Windows;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;


namespace Autodesk.Gis.Map.Survey.UI
{
    public partial class LandXmlCoordSys : Form
    {
        #region Invisible class for the PropertyGrid

        /// <summary>
        /// A read-only wrapper bound to the property grid. Each property forwards to the wrapped
        /// SvCoordinateSystem or SvUnits, and the GlobalizedName attributes carry the keys that the
        /// registered type descriptor provider works with.
        /// </summary>
        [TypeDescriptionProvider(typeof(GlobalizedTypeDescriptionProvider))]
        internal class LandXmlCoordSystemExp
        {
            /// <summary>
            /// Keeps references only. The getters read them live, so both must be non-null before
            /// the grid asks for a property.
            /// </summary>
            public LandXmlCoordSystemExp(SvCoordinateSystem coordSys, SvUnits units)
            {
                this.coordSys = coordSys;
                this.units = units;
            }

            [GlobalizedName("CSGlobDescription")]
            public string Description
            {
                get { return coordSys.Description; }
            }

            [GlobalizedName("CSGlobName")]
            public string Name
            {
                get { return coordSys.Name; }
            }

            [GlobalizedName("CSGlobEpsgCode")]
            public string EpsgCode
            {
                get { return coordSys.EpsgCode; }
            }

            [GlobalizedName("CSGlobWktCode")]
            public string WktCode
            {
                get { return coordSys.WktCode; }
            }

            [GlobalizedName("CSGlobGeographicCsName")]
            public string GeographicCsName
            {
                get { return coordSys.GeographicCoordinateSystemName; }
            }

            [GlobalizedName("CSGlobProjectedCsName")]
            public string ProjectedCsName
            {
                get { return coordSys.ProjectedCoordinateSystemName; }
            }

            [GlobalizedName("CSGlobLinearUnits")]
            public string LinearUnits
            {
                get
                {
                    // If the units name no linear type, this returns an empty string, so the grid
                    // shows a blank value and not a default enum name.
                    return units.LinearSpecified ? units.LinearType.ToString() : "";
                }
            }

            private SvCoordinateSystem coordSys;
            private SvUnits units;
        }

        #endregion

        #region Members

        /// <summary>
        /// The grid's object describes the coordinate system passed in, not the user's choice in
        /// the combo.
        /// </summary>
        private LandXmlCoordSystemExp coordSys;
        /// <summary>
        /// Assigned only on a successful OK. Until then it is null.
        /// </summary>
        string coordSysName;
        /// <summary>
        /// Cleared and then set by OK. It stays null or empty whenever the WKT look-up fails.
        /// </summary>
        string coordSysWkt;
        string coordSysNameLastUsed = string.Empty;     //contains the Coordinate System Name which was last confirmed by the user on the Dialog
        /// <summary>
        /// The data-store system. It supplies one combo entry and is the target of the converter's
        /// transform. FillCombo dereferences it, so it must not be null.
        /// </summary>
        OSGeo.MapGuide.MgCoordinateSystem dbMgCoordSys;
        /// <summary>
        /// Null until an OK succeeds in building the transform.
        /// </summary>
        CoordUnitsConverter converter;
        Autodesk.Internal.Windows.ControlToolTip ttCache;

        #endregion
        /// <summary>
        /// Dialog to choose the coordinate system into which the LandXML data is converted.
        /// </summary>
        /// <param name="coordSys"></param>
        /// <param name="units"></param>
        /// <param name="dbMgCoordSys"></param>
        public LandXmlCoordSys(SvCoordinateSystem coordSys, SvUnits units, OSGeo.MapGuide.MgCoordinateSystem dbMgCoordSys)
        {
            //Initiallization of the class elements
            ttCache = new Autodesk.Internal.Windows.ControlToolTip();
            // The designer must create the controls before InitializeUiStrings writes their text.
            // FillCombo runs last because selecting index 0 raises SelectedIndexChanged, whose
            // handler touches the label and the OK button.
            InitializeComponent();
            InitializeUiStrings();
            pgLandXmlCoordSys.ViewForeColor = Color.FromArgb(0, 0, 1);
            this.dbMgCoordSys = dbMgCoordSys;
            this.coordSys = new LandXmlCoordSystemExp(coordSys, units);
            pgLandXmlCoordSys.SelectedObject = this.coordSys;
            // Focus starts in the combo so the user can type a code at once.
            this.ActiveControl = cboCoordSys;
            FillCombo();
        }

        /// <summary>
        /// Fill the text element of the Dialog strings.
        /// </summary>
        private void InitializeUiStrings()
        {
            btnHelp.Text = LocalizedStrings.GetString("btnHelpTxt");
            btnCancel.Text = LocalizedStrings.GetString("btnCancelTxt");
            btnOk.Text = LocalizedStrings.GetString("btnOkTxt");
            this.Text = LocalizedStrings.GetString("titleTxtECS");
            gbLandXmlCs.Text = LocalizedStrings.GetString("gbLandXmlCsTxtECS");
            gbCoordSys.Text = LocalizedStrings.GetString("gbCoordSysTxtECS");
            lblInfoLandXmlCS.Text = LocalizedStrings.GetString("lblInfoLandXmlCSTxtECS");
            lblCode.Text = LocalizedStrings.GetString("lblCodeTxtCS");
            lblDescription.Text = LocalizedStrings.GetString("lblDescriptionTxtCS");
            // The tooltip is the only text on the picker button, which shows an image.
            ttCache.SetToolTip(btnEditCoordSys, LocalizedStrings.GetString("ttLandXMLImportChooseCoordSystemButton"));
        }

        /// <summary>
        /// Get the Coordinate System Name.
        /// </summary>
        public string CoordinateSystemName
        {
            // Throws NullReferenceException if read before a successful OK, because Trim runs on a
            // null field.
            get { return this.coordSysName.Trim(); }
        }
        
        /// <summary>
        /// Get the Coordinate System Wkt.
        /// </summary>
        public string CoordinateSystemWkt
        {
            // Same rule as CoordinateSystemName. The value is the trimmed WKT returned by the
            // support check in OK.
            get { return this.coordSysWkt.Trim(); }
        }

       

        /// <summary>
        /// The converter from the selected coordinate system to the data store coordinate system.
        /// </summary>
        internal CoordUnitsConverter Converter
        {
            // Converts from the chosen system to the data-store system. Null unless OK succeeded.
            get { return converter; }
        }

        /// <summary>
        /// Method to Fill the Combo with the initial values.
        /// </summary>
        private void FillCombo()
        {
            // Reads the name that FormClosing saved on an earlier run. Entries are added in the
            // order last used, data store, map, and only when non-empty. Duplicates are not
            // checked, so one code found in two sources appears twice.
            coordSysNameLastUsed = AcMapSharedUtils.GetSetupKey("Survey", "last_used_coord_sys");
            if (!string.IsNullOrEmpty(coordSysNameLastUsed))
            {
                cboCoordSys.Items.Add(new CoordinateSystemComboboxItem(coordSysNameLastUsed, CoordinateSystemType.LastUsed));
            }
            if (!string.IsNullOrEmpty(dbMgCoordSys.Code))
            {
                cboCoordSys.Items.Add(new CoordinateSystemComboboxItem(dbMgCoordSys.Code, CoordinateSystemType.DataStore));
            }
            // Only the first element of the returned array is used.
            string[] mapCoordSys = DataConnectUtils.GetMapCurrentCoordinateSystem();
            if (mapCoordSys != null && mapCoordSys.Length > 0)
            {
                if (!string.IsNullOrEmpty(mapCoordSys[0]))
                {
                    cboCoordSys.Items.Add(
                            new CoordinateSystemComboboxItem(mapCoordSys[0], CoordinateSystemType.DWG));
                }
            }
            // With an empty combo nothing is selected and OK stays disabled, as the designer set
            // it. Otherwise selecting index 0 already fills the description and enables OK.
            if (cboCoordSys.Items.Count > 0)
                cboCoordSys.SelectedIndex = 0;
            // Runs in both cases. With no selected item it looks up the combo text.
            FillDescription();
        }

        /// <summary>
        /// Click handler for the Edit button to activate the Coordinate System dialog.
        /// </summary>
        private void btnEditCoordSys_Click(object sender, EventArgs e)
        {
            string[] vals = null;
            // A selected item supplies its Name. Free text is passed as typed, so the picker opens
            // on whatever the user entered.
            CoordinateSystemComboboxItem selectedItem = cboCoordSys.SelectedItem as CoordinateSystemComboboxItem;
            if (selectedItem != null)
            {
                vals = CoordSysUtils.ShowCsCoordSystemDialog(Handle, null, null, selectedItem.Name);
            }
            else
            {
                vals = CoordSysUtils.ShowCsCoordSystemDialog(Handle, null, null, cboCoordSys.Text);
            }
            // A null or empty result leaves the combo, the label and the OK button as they were.
            if (vals != null && vals.Length > 0)
            {
                cboCoordSys.SelectedIndex = -1; //clear the selection so the typed text is used.
                cboCoordSys.Text = vals[0];
                // Index 0 becomes the combo text and index 1, when the picker gives one, the
                // description.
                lblDescription.Text = LocalizedStrings.GetString("lblDescriptionTxtCS") + (vals.Length > 1 ? vals[1] : "");
                // The picked name is not added to the item list. Only the text changes.
                btnOk.Enabled = cboCoordSys.Text.Length != 0;
            }
        }

        /// <summary>
        /// Click Handler to take the Control action to the corresponding Drawing.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            string csName = "";
            // Uses the same item-or-text rule as FillDescription and the Edit button.
            CoordinateSystemComboboxItem selectedItem = cboCoordSys.SelectedItem as CoordinateSystemComboboxItem;
            if (selectedItem != null)
            {
                csName = selectedItem.Name;
            }
            else
            {
                csName = cboCoordSys.Text;
            }
            ProgressIndicator pd = new ProgressIndicator();
            pd.Start(LocalizedStrings.GetString("SetupCoordSysTitle"), LocalizedStrings.GetString("SetupCoordSysMessage"), 0);
            // Cleared first, so a WKT from an earlier OK never survives a failed look-up.
            coordSysWkt = null;
            try
            {
                // Any exception is swallowed and treated the same as an empty result.
                coordSysWkt = CoordSysUtils.CheckForSupportedWktBasedCoordsys(csName);
            }
            catch (Exception)
            { }
            // An empty or null WKT shows the invalid-system task dialog and returns focus to the
            // combo. The code then falls through to disable OK.
            if (coordSysWkt == null || coordSysWkt.Length == 0)
            {
                pd.End();
                pd = null;
                TaskDialog dialog = TaskDialog.CreateFromFile(new Uri("/Autodesk.Gis.Map.Survey.Resource;component/TaskDialogs.xaml", UriKind.RelativeOrAbsolute), "Survey.InvalidCoordSys", null);
                dialog.Show();
                ActiveControl = cboCoordSys;

            }
            else
            {
                // Both names are set before the converter is built. If the transform fails,
                // coordSysName is still set and the last-used name is still saved at close.
                coordSysName = csName;
                coordSysNameLastUsed = csName;
                try//get a converter to convert the input unit in the coordinate
                {
                    // These properties trim the fields just assigned. The transform goes from the
                    // chosen system to the data-store system.
                    OSGeo.MapGuide.MgCoordinateSystem xmlMgCoordSys = SvCoordSysUtils.CsCodeToMentorCode(CoordinateSystemName, CoordinateSystemWkt);
                    OSGeo.MapGuide.MgCoordinateSystemTransform transformer = SvCoordSysUtils.CoordinateSystemFactory.GetTransform(xmlMgCoordSys, dbMgCoordSys);
                    converter = new CoordUnitsConverter(transformer);
                }
                catch (Exception E)
                {
                    if (pd != null)
                    {
                        pd.End();
                    }
                    Dictionary<string, string> parameterMap = new Dictionary<string, string>();
                    parameterMap.Add("SurveyErrorMessage", E.Message);
                    TaskDialog dialog = TaskDialog.CreateFromFile(new Uri("/Autodesk.Gis.Map.Survey.Resource;component/TaskDialogs.xaml", UriKind.RelativeOrAbsolute), "Survey.ErrorMessage", parameterMap);
                    dialog.Show();
                    ActiveControl = cboCoordSys;
                    // The user must change the text or the selection, which re-enables OK, before
                    // trying again.
                    btnOk.Enabled = false;
                    return;
                }
                // Close raises FormClosing, which saves the bounds and the last-used name. The
                // progress indicator is ended only after that.
                DialogResult = DialogResult.OK;
                Close();
                if (pd != null)
                {
                    pd.End();
                }
                return;
            }
            // Reached only after the WKT check fails.
            btnOk.Enabled = false;
        }

        /// <summary>
        /// Method to Fill the description label if the Coordinate Selected is found in available coordinate system.
        /// </summary>

        private void FillDescription()
        {
            // If the look-up throws, the label shows only its prefix, with no description.
            try
            {
                string selectedText = "";
                CoordinateSystemComboboxItem selectedItem = cboCoordSys.SelectedItem as CoordinateSystemComboboxItem;
                if (selectedItem != null)
                {
                    selectedText = selectedItem.Name;
                }
                else
                {
                    selectedText = cboCoordSys.Text;
                }
                string description = CoordSysUtils.GetDescriptionForCoordinateSystem(selectedText);
                lblDescription.Text = LocalizedStrings.GetString("lblDescriptionTxtCS") + description;
            }
            catch (Exception)
            {
                lblDescription.Text = LocalizedStrings.GetString("lblDescriptionTxtCS");
            }
        }

        private void cboCoordSys_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter commits the typed text. TextUpdate below only clears the description, so the
            // look-up happens here.
            if (e.KeyChar == '\r')
                FillDescription();
        }

        private void cboCoordSys_TextUpdate(object sender, EventArgs e)
        {
            // Each edit clears the stale description and enables OK for any non-empty text. The
            // text is checked only when OK is pressed.
            lblDescription.Text = LocalizedStrings.GetString("lblDescriptionTxtCS");
            btnOk.Enabled = cboCoordSys.Text.Length != 0;
        }

        private void LandXmlCoordSys_Load(object sender, EventArgs e)
        {
            // Restores the size and position that FormClosing saved under the same setup key.
            string bounds = AcMapSharedUtils.GetSetupKey("Survey", "bounds_coordinate_system");
            System.Drawing.Rectangle rc = AcMapSharedUtils.FormBoundsFromText(bounds);
            AcMapSharedUtils.RestoreBounds(this, rc);
        }

        private void LandXmlCoordSys_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Bounds are saved on every close, including Cancel.
            string strBounds = AcMapSharedUtils.FormBoundsToText(this.Bounds);
            AcMapSharedUtils.SetSetupKey("Survey", "bounds_coordinate_system", strBounds);
            // An empty name is never written, so a stored last-used name is not erased when
            // nothing was confirmed or loaded.
            if (!string.IsNullOrEmpty(coordSysNameLastUsed))
            {
                AcMapSharedUtils.SetSetupKey("Survey", "last_used_coord_sys", coordSysNameLastUsed);
            }
        }
        private void LandXmlCoordSys_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            // F1 and the Help button both open this topic in the help file the user configured.
            Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(AcMapSharedUtils.UserSpecifiedHelpFile, "landxml_coordinate_system_dialog_box");
        }

        /// <summary>
        /// Choosing an entry refreshes its description and enables OK when the text is non-empty.
        /// </summary>
        private void cboCoordSys_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillDescription();
            btnOk.Enabled = cboCoordSys.Text.Length != 0;
        }

        private void cboCoordSys_Leave(object sender, EventArgs e)
        {
            // Leaving the combo commits typed text in the same way as pressing Enter.
            FillDescription();
            btnOk.Enabled = cboCoordSys.Text.Length != 0;
        }


    }
}
