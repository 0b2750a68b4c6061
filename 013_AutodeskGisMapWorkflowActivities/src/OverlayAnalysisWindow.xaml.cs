/*
 * Runs a two-page wizard window that gathers the settings of an overlay analysis and writes them
 * into the Overlay object handed to the constructor, but only when Finish succeeds. The settings
 * are the source and overlay data, the overlay type, the output file and layer name, and the
 * sliver and length tolerances. OnLoad fills the combo boxes from localized enum names, then
 * either restores a previously configured Overlay or starts with prompts. After that, selection
 * and focus handlers keep the shared fields (data names, geometry strings, output path,
 * tolerances) in step with the controls. Choosing a source rebuilds the overlay tree for that
 * geometry; choosing an overlay enables the type list and proposes an output path; choosing a type
 * redraws the pictures and renames the output file and layer. Finish checks the output path,
 * copies every value into the Overlay, runs its validation and then remembers the output folder
 * for later runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using AcMapRibbonWrapper;
using Autodesk.Gis.Map.Platform;
using Autodesk.Gis.Map.Platform.Utils.Globalization;
using Autodesk.Gis.Map.UI;
using Autodesk.Gis.Map.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.Activities.GeoProcessingActivities;
using Autodesk.Gis.Map.Workflow.Resource;
using OSGeo.MapGuide;
using OverlayMgd;
using MessageBox = System.Windows.MessageBox;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    /// <summary>
    /// Interaction logic for OverlayAnalysisWindow.xaml
    /// </summary>
    public partial class OverlayAnalysisWindow : Window, IInputEditor
    {
        /// <summary>
        /// Routed commands behind the Alt+S and Alt+O key bindings added in OnLoad; each one
        /// expands the source or overlay tree combo when its CanExecute handler allows it.
        /// </summary>
        private static readonly RoutedCommand OpenSourceComboBoxCommand = new RoutedCommand("OpenSourceComboBoxCommand", typeof(OverlayAnalysisWindow));
        private static readonly RoutedCommand OpenOverlayComboBoxCommand = new RoutedCommand("OpenOverlayComboBoxCommand", typeof(OverlayAnalysisWindow));

        /// <summary>
        /// Page currently shown; the accelerator keys and commands act only on the first page, and
        /// the help button picks its topic from this value.
        /// </summary>
        private WizardPage m_wizardPage;
        private MgFeatureService fs;
        /// <summary>
        /// Re-entry guard for OverlaySourceDataComboChanged: it is true while a source selection is
        /// being processed, so any SelectionChanged raised by the text and tree updates made during
        /// that work returns at once.
        /// </summary>
        private bool Handled;
        /// <summary>
        /// Source combo text as captured when a source selection was last processed; a
        /// SelectionChanged whose text equals it is ignored. It starts empty, so the first real
        /// selection is always handled.
        /// </summary>
        private string m_sourceComboText;
        /// <summary>
        /// Overlay type written to the Overlay on Finish; the type selection handler sets it from
        /// the chosen display name, and choosing a new overlay resets it to Intersect.
        /// </summary>
        private OverlayType m_overlayType;
        /// <summary>
        /// Output path the wizard will use. Finish reads this field, not the text box, and the box
        /// text is copied here only on lost focus, by the save dialog, or when a path is generated.
        /// </summary>
        private string m_outputFile;
        /// <summary>
        /// Selected source and overlay data names with their geometry type strings; the strings are
        /// compared with "(Points)", "(Lines)" and "(Multi-Geometry)" to filter the overlay types
        /// and the offered output formats.
        /// </summary>
        private QualifiedDataName m_sourceQualifiedDataName;
        private string m_sourceGeomType;
        private QualifiedDataName m_overlayQualifiedDataName;
        private string m_overlayGeomType;
        private Overlay m_overlay;
        /// <summary>
        /// Native units of the source feature source, filled by SetCurrentUnitAndTolerance;
        /// suggested tolerances are converted from these units into the units chosen in the two
        /// unit combos.
        /// </summary>
        private LengthUnitType m_sourceLengthUnit;
        private AreaUnitType m_sourceAreaUnit;
        /// <summary>
        /// Last accepted sliver floor, sliver ceiling and length tolerance. Box text is copied in
        /// only when it passes the lost-focus checks, so these hold the value put back when input
        /// is emptied or refused.
        /// </summary>
        private double m_floor;
        private double m_ceiling;
        private double m_length;
        /// <summary>
        /// True once the user has agreed to overwrite the output file, through the save dialog or
        /// the text box prompt, so Finish does not ask a second time.
        /// </summary>
        private bool m_fileExistValidated;
        /// <summary>
        /// Maps from enum value to localized display name. The combo items are built from the
        /// values, and OverlayTypeSelectionChanged finds the chosen enum by comparing the item text
        /// with these strings.
        /// </summary>
        private Dictionary<Enum, string> m_overlayTypeDict;
        private Dictionary<Enum, string> m_lengthUnitTypeDict;
        private Dictionary<Enum, string> m_areaUnitTypeDict;

        /// <summary>
        /// The first page picks the source, overlay and overlay type; the second picks the output
        /// and tolerances.
        /// </summary>
        private enum WizardPage
        {
            first = 0,
            sencond = 1
        }

        /// <summary>
        /// Keeps the Overlay to edit; none of its properties are written until Finish gets past all
        /// of its checks.
        /// </summary>
        public OverlayAnalysisWindow(Overlay overlay)
        {
            InitializeComponent();

            m_overlay = overlay;
            fs = AcMapServiceFactory.GetService(MgServiceType.FeatureService) as MgFeatureService;
            Handled = false;
            m_sourceComboText = "";

            this.SourceLayerComboBox.BorderStyle = BorderStyle.FixedSingle;
            this.OverlayLayerComboBox.BorderStyle = BorderStyle.FixedSingle;
            m_fileExistValidated = false;
        }

        #region IInputEditor Members

        /// <summary>
        /// Gets the input control.
        /// </summary>
        /// <returns></returns>
        public FrameworkElement GetInputControl()
        {
            // The window itself is the control the host shows for editing.
            return this;
        }

        /// <summary>
        /// Gets the exclude properties.
        /// </summary>
        public StringCollection ExcludeProperties
        {
            // A new empty collection is returned on every read, so no property is listed as
            // excluded.
            get { return new StringCollection(); }
        }

        /// <summary>
        /// Sets the host.
        /// </summary>
        /// <param name="inputEditor">The input editor.</param>
        public void SetHost(MapInputEditor inputEditor)
        {
        }

        #endregion

        #region Wizard first page constructor method
        /// <summary>
        /// Initialize all quantities
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            // Each combo is filled in the key order of its dictionary. The casts between combo
            // index and enum value used elsewhere (SelectedIndex = (int)value and back) rely on
            // that order matching the enum values.
            m_overlayTypeDict = EnumTypeConverter.GetValues(typeof(OverlayType), CultureInfo.CurrentUICulture);
            ComboBoxItem overlayTypeItem;
            foreach (Enum value in m_overlayTypeDict.Keys)
            {
                overlayTypeItem = new ComboBoxItem();
                overlayTypeItem.Content = m_overlayTypeDict[value];
                OverlayTypeComboBox.Items.Add(overlayTypeItem);
            }

            m_areaUnitTypeDict = EnumTypeConverter.GetValues(typeof(AreaUnitType), CultureInfo.CurrentUICulture);
            ComboBoxItem unitItem1;
            foreach (Enum value in m_areaUnitTypeDict.Keys)
            {
                unitItem1 = new ComboBoxItem();
                unitItem1.Content = m_areaUnitTypeDict[value];
                STUnitsComboBox.Items.Add(unitItem1);
            }

            m_lengthUnitTypeDict = EnumTypeConverter.GetValues(typeof(LengthUnitType), CultureInfo.CurrentUICulture);
            ComboBoxItem unitItem2;
            foreach (Enum value in m_lengthUnitTypeDict.Keys)
            {
                unitItem2 = new ComboBoxItem();
                unitItem2.Content = m_lengthUnitTypeDict[value];
                OTUnitsComboBox.Items.Add(unitItem2);
            }

            // A non-null source name means the Overlay was configured before, so its settings are
            // restored into the controls; otherwise the wizard starts with prompt texts and Next
            // and Finish disabled.
            if (m_overlay.SourceQualifiedDataName != null)
            {
                m_sourceQualifiedDataName = m_overlay.SourceQualifiedDataName;
                m_overlayQualifiedDataName = m_overlay.OverlayQualifiedDataName;
                FeatureClassDataName featureDataName;
                LayerDataName layerDataName;

                switch (m_overlay.SourceQualifiedDataName.DataNameType)
                {
                    case QualifiedDataName.Type.FeatureClass:
                        featureDataName = (FeatureClassDataName)m_overlay.SourceQualifiedDataName;
                        // Combo text is "FeatureClass:" followed by the stored class name and the
                        // localized geometry type string; the layer branch builds "Layer:" texts
                        // the same way.
                        SourceLayerComboBox.Text = "FeatureClass:" + m_overlay.SourceFeatureClass + LocalizedStrings.GetString(((FeatureClassDataName)featureDataName).GeomType);
                        m_sourceGeomType = featureDataName.GeomType;
                        // The overlay tree is limited to geometries that fit the source and to the
                        // same data kind as the source (feature source layers here, map layers in
                        // the other branch), as a new source selection would do.
                        var geomFilter = GeoProcessingActivities.OverlayUtils.GenerateGeomFilter(m_sourceGeomType);
                        OverlayLayerComboBox.InitializeTreeWithGeomType(geomFilter, (int)Map.UI.Helper.DataNameType.fsLayer);

                        featureDataName = (FeatureClassDataName)m_overlay.OverlayQualifiedDataName;
                        OverlayLayerComboBox.Text = "FeatureClass:" + m_overlay.OverlayFeatureClass + LocalizedStrings.GetString(((FeatureClassDataName)featureDataName).GeomType);
                        m_overlayGeomType = featureDataName.GeomType;

                        SourceLayerLabel.Text = LocalizedStrings.GetString("Source") + LocalizedStrings.GetString("WorkflowTitleDelimiter") + " " + m_overlay.SourceFeatureClass;
                        OverlayLayerLabel.Text = LocalizedStrings.GetString("Overlay") + LocalizedStrings.GetString("WorkflowTitleDelimiter") + " " + m_overlay.OverlayFeatureClass;

                        // Besides the controls, this also sets m_sourceLengthUnit and
                        // m_sourceAreaUnit, which the tolerance suggestion converts from.
                        SetCurrentUnitAndTolerance(m_sourceQualifiedDataName.FeatureSource);
                        break;

                    case QualifiedDataName.Type.Layer:
                        layerDataName = (LayerDataName)m_overlay.SourceQualifiedDataName;
                        SourceLayerComboBox.Text = "Layer:" + m_overlay.SourceLayer + LocalizedStrings.GetString((layerDataName).GeomType);
                        m_sourceGeomType = layerDataName.GeomType;

                        geomFilter = GeoProcessingActivities.OverlayUtils.GenerateGeomFilter(m_sourceGeomType);
                        OverlayLayerComboBox.InitializeTreeWithGeomType(geomFilter, (int)Map.UI.Helper.DataNameType.Layer);

                        layerDataName = (LayerDataName)m_overlay.OverlayQualifiedDataName;
                        OverlayLayerComboBox.Text = "Layer:" + m_overlay.OverlayLayer + LocalizedStrings.GetString((layerDataName).GeomType);
                        m_overlayGeomType = layerDataName.GeomType;

                        SourceLayerLabel.Text = LocalizedStrings.GetString("Source") + LocalizedStrings.GetString("WorkflowTitleDelimiter") + " " + m_overlay.SourceLayer;
                        OverlayLayerLabel.Text = LocalizedStrings.GetString("Overlay") + LocalizedStrings.GetString("WorkflowTitleDelimiter") + " " + m_overlay.OverlayLayer;

                        // Units are read from the feature source here, as in the feature class
                        // branch. The stored tolerances applied further down overwrite the length
                        // and unit values this sets.
                        SetCurrentUnitAndTolerance(m_sourceQualifiedDataName.FeatureSource);
                        break;
                    default:
                        break;
                }

                // The stored type is restored by casting it to a combo index, then types that do
                // not fit the restored geometries are disabled.
                OverlayTypeComboBox.IsEnabled = true;
                OverlayTypeComboBox.SelectedIndex = (int)m_overlay.OverlayType;
                FilterOverlayType();
                // The first-page summary label is refreshed from the combo text that the restored
                // index selects.
                OverlayTypeLabel.Text = LocalizedStrings.GetString("OverlayType") + LocalizedStrings.GetString("WorkflowTitleDelimiter") + " " + OverlayTypeComboBox.Text;
                OutputAndSettingsLabel.IsEnabled = true;
                NextButton.IsEnabled = true;
                FinishButton.IsEnabled = true;

                // The saved path is shown unchanged; it is only checked when Finish is clicked.
                OutputFileTextBox.Text = m_overlay.OutputFile;
                m_outputFile = m_overlay.OutputFile;
                // The stored layer name is made unique against the layers of the current map,
                // since that name may now be in use. For example, a stored "Parcels_Union" that
                // already exists becomes "Parcels_Union_1".
                OutputLayerTextBox.Text = GetUniqueLayerName(m_overlay.OutputLayerName);

                // The tolerance boxes show the values with the current culture's ToString, the
                // same culture Double.Parse uses in the lost-focus handlers when reading them
                // back.
                m_ceiling = m_overlay.CeilingTolerance;
                CeilingTextBox.Text = m_ceiling.ToString();
                m_floor = m_overlay.FloorTolerance;
                FloorTextBox.Text = m_floor.ToString();
                STUnitsComboBox.SelectedIndex = (int)m_overlay.SliverUnit;
                m_length = m_overlay.LengthTolerance;
                LengthTolerence.Text = m_length.ToString();
                OTUnitsComboBox.SelectedIndex = (int)m_overlay.OrdinateUnit;

                // With sliver removal off, the sliver inputs and the suggestion button start
                // disabled and the disable box starts checked, matching the state
                // DisableSliverCheckBoxChecked produces.
                if (!m_overlay.RemoveSliver)
                {
                    CeilingTextBox.IsEnabled = false;
                    FloorTextBox.IsEnabled = false;
                    STUnitsComboBox.IsEnabled = false;
                    DisableSliverCheckBox.IsChecked = true;
                    SuggestButton.IsEnabled = false;
                }

                OutputPropertiesComboBox.SelectedIndex = (int)m_overlay.OutputProperties;
            }
            else
            {
                // The overlay combo stays disabled until a source is chosen, because its tree can
                // only be built from the source geometry.
                SourceLayerComboBox.Text = LocalizedStrings.GetString("SelectSource");
                OverlayLayerComboBox.Enabled = false;
                OverlayLayerComboBox.Text = LocalizedStrings.GetString("SelectOverlay");
                OverlayTypeComboBox.SelectedIndex = 0;
                OutputPropertiesComboBox.SelectedIndex = 0;
                NextButton.IsEnabled = false;
                FinishButton.IsEnabled = false;
            }

            // The source tree lists every data kind, with an empty geometry filter.
            SourceLayerComboBox.InitializeTreeWithGeomType(new StringCollection(), (int)Map.UI.Helper.DataNameType.All);
            SourceLayerComboBox.AutoExpand = false;
            OverlayLayerComboBox.AutoExpand = false;
            SourceLayerComboBox.SetImageList();
            OverlayLayerComboBox.SetImageList();

            // Handlers are attached only after the texts above are set, so those initial
            // assignments are not treated as user selections by OverlaySourceDataComboChanged.
            SourceLayerComboBox.SelectionChanged += new EventHandler(OverlaySourceDataComboChanged);
            OverlayLayerComboBox.SelectionChanged += new EventHandler(OverlaySourceDataComboChanged);

            m_wizardPage = WizardPage.first;

            // The combos can be opened two ways: this KeyDown handler for the S and O keys, and
            // key bindings for Alt+S and Alt+O routed through commands whose CanExecute limits
            // them to the first page and an enabled combo.
            KeyDown += new System.Windows.Input.KeyEventHandler(AcceleratorKeyDown);
            CommandBinding OpenSourceCombobox = new CommandBinding(OpenSourceComboBoxCommand, ExecuteOpenSourceComboBox, CanExecuteOpenSourceComboBox);
            this.CommandBindings.Add(OpenSourceCombobox);
            CommandBinding OpenOverlayCombobox = new CommandBinding(OpenOverlayComboBoxCommand, ExecuteOpenOverlayComboBox, CanExecuteOpenOverlayComboBox);
            this.CommandBindings.Add(OpenOverlayCombobox);

            KeyGesture kg_S = new KeyGesture(System.Windows.Input.Key.S, ModifierKeys.Alt);
            KeyBinding kb_S = new KeyBinding(OpenSourceComboBoxCommand, kg_S);
            this.InputBindings.Add(kb_S);

            KeyGesture kg_O = new KeyGesture(System.Windows.Input.Key.O, ModifierKeys.Alt);
            KeyBinding kb_O = new KeyBinding(OpenOverlayComboBoxCommand, kg_O);
            this.InputBindings.Add(kb_O);
        }

        private void ExecuteOpenSourceComboBox(object sender, ExecutedRoutedEventArgs arg)
        {

            SourceLayerComboBox.Expanded = true;
        }

        private void CanExecuteOpenSourceComboBox(object sender, CanExecuteRoutedEventArgs arg)
        {
            // The null check covers the case where the command is queried before the combo exists.
            arg.CanExecute = (m_wizardPage == WizardPage.first && SourceLayerComboBox != null && SourceLayerComboBox.Enabled);
        }

        private void ExecuteOpenOverlayComboBox(object sender, ExecutedRoutedEventArgs arg)
        {
            OverlayLayerComboBox.Expanded = true;
        }

        private void CanExecuteOpenOverlayComboBox(object sender, CanExecuteRoutedEventArgs arg)
        {
            arg.CanExecute = (m_wizardPage == WizardPage.first && OverlayLayerComboBox != null && OverlayLayerComboBox.Enabled);
        }

        private void AcceleratorKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // On the second page these keys are passed on untouched.
            if (m_wizardPage != WizardPage.first)
                return;

            // S is ignored while the overlay type combo has focus, leaving the key to that combo;
            // O opens the overlay combo only when it is enabled.
            if (Key.S == e.Key && !OverlayTypeComboBox.IsFocused)
            {
                SourceLayerComboBox.Expanded = true;
            }
            else if (Key.O == e.Key && OverlayLayerComboBox.Enabled)
            {
                OverlayLayerComboBox.Expanded = true;
            }
        }

        /// <summary>
        /// modify layer name if Layer already exist
        /// </summary>
        private string GetUniqueLayerName(string layerName)
        {
            // A free name is returned unchanged. Otherwise a trailing "_number" is stripped and
            // numbers from 1 upward are appended until a free name is found. For example, with
            // "Roads_3" and "Roads_1" taken, "Roads_3" gives "Roads_2". A non-numeric suffix is
            // kept, so "Roads_x" gives "Roads_x_1".
            string outputLayerName = layerName;

            MgLayerCollection layers = AcMapMap.GetCurrentMap().GetLayers();

            if (layers.Contains(outputLayerName))
            {
                string prefix = layerName;
                int pos = layerName.LastIndexOf("_");
                int value;

                if (-1 != pos)
                {
                    // Only a suffix that parses as an int counts as a counter; "Roads_" has an
                    // empty suffix and is kept whole as the prefix.
                    bool isNumber = int.TryParse(layerName.Substring(pos + 1), out value);

                    if (isNumber)
                    {
                        prefix = layerName.Substring(0, pos);
                    }
                }

                int i = 0;
                while (layers.Contains(outputLayerName))
                {
                    i++;
                    outputLayerName = prefix + "_" + i.ToString();
                }
            }

            return outputLayerName;
        }

        #endregion

        #region Wizard first page event handlers and methods
        //first page event handlers and methods
        /// <summary>
        /// Handles the Click event of the NextButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            // A path is generated only when the box is empty; a path the user typed is kept.
            if (string.IsNullOrEmpty(OutputFileTextBox.Text))
            {
                UpdateOutputFile();
            }

            ShowSecondWizard();
        }

        /// <summary>
        /// If no output file was specified, generate it based on past directory and layer name
        /// </summary>
        private void UpdateOutputFile()
        {
            // Builds the folder, the source name, "_", the type combo's localized text and ".sdf".
            // For example, folder "D:\Out\", layer "Parcels" and type "Union" give
            // "D:\Out\Parcels_Union.sdf". A source must already be chosen, and data names that are
            // neither feature classes nor layers throw.
            string layerName = string.Empty;

            switch (m_sourceQualifiedDataName.DataNameType)
            {
                case QualifiedDataName.Type.FeatureClass:
                    layerName = ((m_sourceQualifiedDataName as FeatureClassDataName) as DataTableDataName).DataTable;
                    break;
                case QualifiedDataName.Type.Layer:
                    layerName = (m_sourceQualifiedDataName as LayerDataName).DisplayName;
                    break;
                default:
                    throw new Exception(LocalizedStrings.GetString("UnsupportQulifiedDataNameType"));
            }

            // Each place that stores this folder appends a backslash first, and the fallback below
            // does the same, so the file name can be joined directly.
            string previousOverlayDirctory = WorkflowCmdStorage.OverlayLastUsedDirectory;

            if (string.IsNullOrEmpty(previousOverlayDirctory))
            {
                previousOverlayDirctory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
            }

            // The generated name always uses .sdf; another format can be chosen only through the
            // save dialog or by typing.
            m_outputFile = previousOverlayDirctory + layerName + "_" + OverlayTypeComboBox.Text + ".sdf";
            OutputFileTextBox.Text = m_outputFile;
        }

        #endregion

        #region Wizard second page event handlers and methods
        //second page event handlers and methods

        /// <summary>
        /// Handles the Click event of the BackButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            ShowFirstWizard();
        }

        /// <summary>
        /// Handles the Click event of the CancelButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Handles the Click event of the FinishButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void FinishButton_Click(object sender, RoutedEventArgs e)
        {
            // Cleared before any check, so it stays false even when one of the checks below
            // returns early.
            m_overlay.NeedToValidateOutputFile = false;

            //test if overlay direct to no output
            if (string.IsNullOrEmpty(m_outputFile))
            {
                UpdateOutputFile();
            }

            //special file name
            string outputFileName = System.IO.Path.GetFileName(m_outputFile);
            // The extension is compared in lower case, so ".SDF" and ".Shp" pass. The length test
            // refuses a bare ".sdf" (4 characters) but accepts "a.sdf" (5).
            string ext = System.IO.Path.GetExtension(m_outputFile).ToLower();
            string path = System.IO.Path.GetDirectoryName(m_outputFile);

            //if the file name is too short( "*.sdf" or "*.shp" ), Alert and Exit.
            if (outputFileName.Length < 5 || (!ext.Equals(".sdf") && !ext.Equals(".shp")))
            {
                System.Windows.Forms.MessageBox.Show(outputFileName + "\n" + LocalizedStrings.GetString("InvalidFileNameContent"), LocalizedStrings.GetString("InvalidFileNameTittle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Missing folders are created; if creation fails, a warning is shown and the wizard
            // stays open.
            if (!Directory.Exists(path))
            {
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch (Exception)
                {
                    System.Windows.Forms.MessageBox.Show(m_outputFile + "\n" + LocalizedStrings.GetString("PathCreateFailedContent"), LocalizedStrings.GetString("PathCreateFailedTittle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // Skipped once overwriting was accepted in the save dialog or the text box prompt;
            // answering No here keeps the wizard open so another path can be chosen.
            if (!m_fileExistValidated)
            {
                if (System.IO.File.Exists(m_outputFile))
                {
                    MessageBoxResult res = MessageBox.Show(m_outputFile + LocalizedStrings.GetString("FileExistingWarning"),
                        LocalizedStrings.GetString("FileExistsCaption"), MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    if (MessageBoxResult.No == res)
                    {
                        return;
                    }
                }
            }

            // A further check of the path by the overlay utilities; on false the wizard stays open
            // and nothing has been written to the Overlay yet.
            if (!GeoProcessingActivities.OverlayUtils.ValidateOutputFileName(m_outputFile, true))
                return;



            // Copying depends on the source kind, and the overlay name is cast to that same kind;
            // this holds because the overlay tree is always built for the source's kind.
            switch (m_sourceQualifiedDataName.DataNameType)
            {
                case QualifiedDataName.Type.Layer:
                    LayerDataName layerSourceQD = (LayerDataName)m_sourceQualifiedDataName;
                    LayerDataName layerOverlayQD = (LayerDataName)m_overlayQualifiedDataName;

                    m_overlay.SourceFeatureSource = layerSourceQD.FeatureSource;
                    m_overlay.SourceFeatureSource = GeoProcessingActivities.OverlayUtils.GeneratePlatformFSUri(m_overlay.SourceFeatureSource);

                    // Empty layer names throw instead of returning, so the exception leaves this
                    // handler with the Overlay only partly updated.
                    if (string.IsNullOrEmpty(layerSourceQD.DisplayName))
                    {
                        throw new ApplicationException(LocalizedStrings.GetString("SourceLayerEmpty"));
                    }

                    if (string.IsNullOrEmpty(layerOverlayQD.DisplayName))
                    {
                        throw new ApplicationException(LocalizedStrings.GetString("OverlayLayerEmpty"));
                    }

                    m_overlay.SourceLayer = layerSourceQD.DisplayName;
                    m_overlay.OverlayLayer = layerOverlayQD.DisplayName;

                    //for compatiable with old asset, these parameters should always be empty
                    m_overlay.SourceFeatureSource = string.Empty;
                    m_overlay.OverlayFeatureSource = string.Empty;
                    m_overlay.SourceFeatureClass = string.Empty;
                    m_overlay.OverlayFeatureClass = string.Empty;

                    break;

                case QualifiedDataName.Type.FeatureClass:
                    FeatureClassDataName featureSourceQD = (FeatureClassDataName)m_sourceQualifiedDataName;
                    FeatureClassDataName featureOverlayQD = (FeatureClassDataName)m_overlayQualifiedDataName;

                    m_overlay.SourceFeatureSource = featureSourceQD.FeatureSource;
                    m_overlay.SourceFeatureSource = GeoProcessingActivities.OverlayUtils.GeneratePlatformFSUri(m_overlay.SourceFeatureSource);
                    m_overlay.OverlayFeatureSource = featureOverlayQD.FeatureSource;
                    m_overlay.OverlayFeatureSource = GeoProcessingActivities.OverlayUtils.GeneratePlatformFSUri(m_overlay.OverlayFeatureSource);
                    // Feature classes are stored as "schema:table"; for example schema "Public"
                    // and table "Parcels" give "Public:Parcels".
                    m_overlay.SourceFeatureClass = featureSourceQD.Schema + ":" + ((DataTableDataName)featureSourceQD).DataTable;
                    m_overlay.OverlayFeatureClass = featureOverlayQD.Schema + ":" + ((DataTableDataName)featureOverlayQD).DataTable;

                    //for compatiable with old asset, these parameters should always be empty
                    m_overlay.SourceLayer = string.Empty;
                    m_overlay.OverlayLayer = string.Empty;

                    break;
                default:
                    throw new Exception(LocalizedStrings.GetString("UnsupportQulifiedDataNameType"));
            }

            m_overlay.SourceQualifiedDataName = m_sourceQualifiedDataName;
            m_overlay.OverlayQualifiedDataName = m_overlayQualifiedDataName;

            m_overlay.OverlayType = m_overlayType;

            m_overlay.OutputFile = m_outputFile;
            m_overlay.OutputLayerName = OutputLayerTextBox.Text;

            // Unit and property combos are cast back to enums by index, the reverse of the
            // SelectedIndex casts made when loading.
            m_overlay.SliverUnit = (AreaUnitType)(this.STUnitsComboBox.SelectedIndex);
            m_overlay.CeilingTolerance = m_ceiling;
            m_overlay.FloorTolerance = m_floor;
            // IsChecked is a nullable bool; the cast needs it to be true or false, never
            // indeterminate.
            m_overlay.RemoveSliver = !(bool)DisableSliverCheckBox.IsChecked;
            m_overlay.OrdinateUnit = (LengthUnitType)(this.OTUnitsComboBox.SelectedIndex);
            m_overlay.LengthTolerance = m_length;
            m_overlay.OutputProperties = (OutputPropertiesType)(this.OutputPropertiesComboBox.SelectedIndex);

            // The Overlay's own validation runs after every property is set; the folder is
            // remembered and the dialog closed only if this call returns normally.
            m_overlay.ValidateActivity();

            //Only remeber when validate successfully for previous directory resetting problem
            string parentDir = System.IO.Path.GetDirectoryName(m_outputFile);
            // A root such as "C:\" already ends with a backslash and is stored as it is; "D:\Out"
            // becomes "D:\Out\".
            if (!parentDir.EndsWith("\\") && !parentDir.EndsWith("//"))
            {
                parentDir += "\\";
            }

            WorkflowCmdStorage.OverlayLastUsedDirectory = parentDir;
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Handles the Click event of the HelpButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void HelpButton_Click(object sender, RoutedEventArgs e)
        {
            // Each page opens its own context help topic.
            switch (m_wizardPage)
            {
                case WizardPage.first:
                    Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(AcMapUtil.GetContextHelpFile(), "overlay_analysis_1_dialog_box");
                    break;
                case WizardPage.sencond:
                    Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(AcMapUtil.GetContextHelpFile(), "overlay_analysis_2_dialog_box");
                    break;
            }
        }

        /// <summary>
        /// Handles the Click event of the LearnMore control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void LearnMore_Click(object sender, RoutedEventArgs e)
        {
            // The help file path is cut at its last backslash, and a fixed help file name in the
            // same folder is appended before the topic is opened. The path must contain a
            // backslash for the cut to work.
            string pathbase = AcMapUtil.GetContextHelpFile();
            int Index = pathbase.LastIndexOf('\\');
            pathbase = pathbase.Remove(Index);
            pathbase += "\\acad_NFW.chm";
            Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(pathbase, "acad_nfw.chm::/go.html#mID=OVERLAYANALYSIS");
        }

        /// <summary>
        /// Handles the MouseDown event of the SourcesAndOverlayTypeLabel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void SourcesAndOverlayTypeLabel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ShowFirstWizard();
        }

        /// <summary>
        /// Handles the MouseDown event of the OutputAndSettingsLabel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void OutputAndSettingsLabel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ShowSecondWizard();
        }

        private void ShowSecondWizard()
        {
            // Shows the second page's grid and the summary labels with the chosen source, overlay
            // and type, and moves the bold highlight to the second step.
            SourcesAndOverlayTypeLabel.FontWeight = System.Windows.FontWeights.Normal;
            SourcesAndOverlayTypeMark.Visibility = Visibility.Collapsed;
            OutputAndSettingsLabel.FontWeight = System.Windows.FontWeights.Bold;
            OutputAndSettingsMark.Visibility = Visibility.Visible;
            SourceLayerLabel.Visibility = Visibility.Visible;
            OverlayLayerLabel.Visibility = Visibility.Visible;
            OverlayTypeLabel.Visibility = Visibility.Visible;
            SourceLayerMark.Visibility = Visibility.Visible;
            OverlayLayerMark.Visibility = Visibility.Visible;
            OverlayTypeMark.Visibility = Visibility.Visible;
            SetSourcesAndOverlayTypeGrid.Visibility = Visibility.Collapsed;
            SetOutputAndSettingsGrid.Visibility = Visibility.Visible;

            // Next is disabled on the last page and Back is enabled.
            NextButton.IsEnabled = false;
            BackButton.IsEnabled = true;

            m_wizardPage = WizardPage.sencond;
        }

        private void ShowFirstWizard()
        {
            OutputAndSettingsLabel.FontWeight = System.Windows.FontWeights.Normal;
            OutputAndSettingsMark.Visibility = Visibility.Collapsed;
            SourcesAndOverlayTypeLabel.FontWeight = System.Windows.FontWeights.Bold;
            SourcesAndOverlayTypeMark.Visibility = Visibility.Visible;
            SourceLayerLabel.Visibility = Visibility.Collapsed;
            OverlayLayerLabel.Visibility = Visibility.Collapsed;
            OverlayTypeLabel.Visibility = Visibility.Collapsed;
            SourceLayerMark.Visibility = Visibility.Collapsed;
            OverlayLayerMark.Visibility = Visibility.Collapsed;
            OverlayTypeMark.Visibility = Visibility.Collapsed;
            SetOutputAndSettingsGrid.Visibility = Visibility.Collapsed;
            SetSourcesAndOverlayTypeGrid.Visibility = Visibility.Visible;

            // Next is enabled again only when coming back from the second page, which can be
            // reached only after a source and overlay are chosen. If the first page was already
            // showing, Next keeps its state, so it stays disabled until both are chosen.
            if (WizardPage.first != m_wizardPage)
            {
                NextButton.IsEnabled = true;
            }

            BackButton.IsEnabled = false;

            m_wizardPage = WizardPage.first;
        }

        //event handlers and related methods about source data and overlay data
        /// <summary>
        /// Overlays the source data combo changed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OverlaySourceDataComboChanged(object sender, EventArgs e)
        {
            // Also returns early while a source selection is still being processed.
            if (Handled)
            {
                return;
            }
            if (sender == SourceLayerComboBox)
            {
                // The same text means the same selection was reported again, so nothing is redone.
                if (m_sourceComboText.Equals(SourceLayerComboBox.Text))
                {
                    return;
                }
                Handled = true;
                // Units and the default length tolerance follow each new source and replace
                // whatever was shown before.
                m_sourceQualifiedDataName = SourceLayerComboBox.SelectedDataName;
                m_sourceComboText = SourceLayerComboBox.Text;
                SetCurrentUnitAndTolerance(m_sourceQualifiedDataName.FeatureSource);

                switch (m_sourceQualifiedDataName.DataNameType)
                {
                    case QualifiedDataName.Type.FeatureClass:
                        FeatureClassDataName featureSourceDataName = (FeatureClassDataName)m_sourceQualifiedDataName;
                        m_sourceGeomType = featureSourceDataName.GeomType;
                        // The combo text is rewritten as "FeatureClass:schema:table" followed by
                        // the localized geometry string, and the summary label as "Source:
                        // schema:table".
                        SourceLayerComboBox.Text = string.Format("FeatureClass:{0}:{1}{2}",
                                            featureSourceDataName.Schema,
                                            ((DataTableDataName)featureSourceDataName).DataTable,
                                            LocalizedStrings.GetString(featureSourceDataName.GeomType));
                        SourceLayerLabel.Text = LocalizedStrings.GetString("Source") + ": " +
                                                featureSourceDataName.Schema + ":" +
                                                ((DataTableDataName)featureSourceDataName).DataTable;
                        break;
                    case QualifiedDataName.Type.Layer:
                        LayerDataName layerSourceDataName = (LayerDataName)m_sourceQualifiedDataName;
                        m_sourceGeomType = layerSourceDataName.GeomType;
                        SourceLayerComboBox.Text = string.Format("Layer:{0}{1}",
                                            layerSourceDataName.DisplayName,
                                            LocalizedStrings.GetString(layerSourceDataName.GeomType));
                        SourceLayerLabel.Text = LocalizedStrings.GetString("Source") + ": " +
                                                layerSourceDataName.DisplayName;
                        break;
                    default:
                        throw new Exception("Unsupported Source QulifiedDataName!");
                }

                // A multi-geometry source brings up a warning; later, the save dialog offers only
                // the SDF filter for such data.
                if (m_sourceGeomType.Equals("(Multi-Geometry)"))
                {
                    ShowMultiGeomDlg();
                }

                // Any earlier overlay choice is dropped. The overlay combo returns to its prompt,
                // and its tree is rebuilt for the new geometry and for the same data kind as the
                // source: layers with layers, feature classes with feature classes.
                OverlayLayerComboBox.Enabled = true;
                OverlayLayerComboBox.Text = LocalizedStrings.GetString("SelectOverlay");
                //geom filter should come from overlay module
                StringCollection geomFilter = GeoProcessingActivities.OverlayUtils.GenerateGeomFilter(m_sourceGeomType);
                if (m_sourceQualifiedDataName.DataNameType == QualifiedDataName.Type.Layer)
                {
                    OverlayLayerComboBox.InitializeTreeWithGeomType(geomFilter, (int)Map.UI.Helper.DataNameType.Layer);
                }
                else if (m_sourceQualifiedDataName.DataNameType == QualifiedDataName.Type.FeatureClass)
                {
                    OverlayLayerComboBox.InitializeTreeWithGeomType(geomFilter, (int)Map.UI.Helper.DataNameType.fsLayer);
                }
                else
                {
                    throw new Exception("Unsupported Source QulifiedDataName!");
                }
            }
            else if (sender == OverlayLayerComboBox)
            {
                // The prompt text counts as no overlay, in which case the type combo, the
                // second-page label, Next and Finish are all disabled.
                if (!OverlayLayerComboBox.Text.Equals(LocalizedStrings.GetString("SelectOverlay")))
                {
                    m_overlayQualifiedDataName = OverlayLayerComboBox.SelectedDataName;
                    switch (m_overlayQualifiedDataName.DataNameType)
                    {
                        case QualifiedDataName.Type.FeatureClass:
                            FeatureClassDataName featureOverlayDataName = (FeatureClassDataName)m_overlayQualifiedDataName;
                            m_overlayGeomType = featureOverlayDataName.GeomType;
                            OverlayLayerComboBox.Text = string.Format("FeatureClass:{0}:{1}{2}",
                                                featureOverlayDataName.Schema,
                                                ((DataTableDataName)featureOverlayDataName).DataTable,
                                                LocalizedStrings.GetString(featureOverlayDataName.GeomType));
                            OverlayLayerLabel.Text = LocalizedStrings.GetString("Overlay") + ": " +
                                                    featureOverlayDataName.Schema + ":" +
                                                    ((DataTableDataName)featureOverlayDataName).DataTable;
                            break;
                        case QualifiedDataName.Type.Layer:
                            LayerDataName layerOverlayDataName = (LayerDataName)m_overlayQualifiedDataName;
                            m_overlayGeomType = layerOverlayDataName.GeomType;
                            OverlayLayerComboBox.Text = string.Format("Layer:{0}{1}",
                                                layerOverlayDataName.DisplayName,
                                                LocalizedStrings.GetString(layerOverlayDataName.GeomType));
                            OverlayLayerLabel.Text = LocalizedStrings.GetString("Overlay") + ": " +
                                                    layerOverlayDataName.DisplayName;
                            break;
                        default:
                            throw new Exception("Unsupported Overlay QulifiedDataName!");
                    }

                    OverlayTypeComboBox.IsEnabled = true;

                    // Moving to index 1 and back makes the selection really change, so
                    // SelectionChanged is raised for index 0 even when it was already selected;
                    // this redraws the pictures and renames the outputs.
                    OverlayTypeComboBox.SelectedIndex = 1;
                    OverlayTypeComboBox.SelectedIndex = 0;
                    m_overlayType = OverlayType.Intersect;
                    FilterOverlayType();
                    OverlayTypeLabel.Text = LocalizedStrings.GetString("OverlayType1") + ": " + OverlayTypeComboBox.Text;
                    OutputAndSettingsLabel.IsEnabled = true;
                    NextButton.IsEnabled = true;
                    FinishButton.IsEnabled = true;

                    // Every new overlay choice regenerates the output path from the source name
                    // and type, replacing any path chosen before.
                    UpdateOutputFile();
                }
                else
                {
                    OutputAndSettingsLabel.IsEnabled = false;
                    OverlayTypeComboBox.IsEnabled = false;
                    OverlayTypeComboBox.SelectedIndex = 0;
                    NextButton.IsEnabled = false;
                    FinishButton.IsEnabled = false;
                }
            }

            // Cleared at the end of both branches; the early returns above leave it as it was.
            Handled = false;
        }

        //overlay type combobox
        /// <summary>
        /// Overlays the type selection changed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void OverlayTypeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the newly added item is read, since the combo is used for single selection.
            ComboBoxItem typeItem = (ComboBoxItem)e.AddedItems[0];
            string curOverlayTypeName = (string)typeItem.Content;

            OverlayTypeLabel.Text = LocalizedStrings.GetString("OverlayType") + LocalizedStrings.GetString("WorkflowTitleDelimiter") + " " + curOverlayTypeName;
            OverlayTypeDescLabel.Content = curOverlayTypeName;
            GenerateOutputLayerName(curOverlayTypeName);

            System.Windows.Controls.Image overlayTypeImg = new System.Windows.Controls.Image();
            // All four label and canvas slots are emptied first. The types fill different numbers
            // of slots (intersect four, union one), so pictures from the previous type would
            // otherwise remain.
            ClearOverlayTypeGraphs();
            // The display name is matched against the dictionary values to find the enum, so the
            // item texts must be exactly the strings the dictionary holds.
            if (curOverlayTypeName == m_overlayTypeDict[OverlayType.Intersect])
            {
                m_overlayType = OverlayType.Intersect;
                OverlayTypeLabel1.Content = LocalizedStrings.GetString("LineWithLine");
                overlayTypeImg = GetImage("Autodesk.Gis.Map.Workflow.Activities.Resources.intersect_line-line_equation.png");
                OverlayTypeCanvas1.Children.Add(overlayTypeImg);
                OverlayTypeLabel2.Content = LocalizedStrings.GetString("LineWithPolygon");
                overlayTypeImg = GetImage("Autodesk.Gis.Map.Workflow.Activities.Resources.intersect_line-polygon_equation.png");
                OverlayTypeCanvas2.Children.Add(overlayTypeImg);
                OverlayTypeLabel3.Content = LocalizedStrings.GetString("PointWithPolygon");
                overlayTypeImg = GetImage("Autodesk.Gis.Map.Workflow.Activities.Resources.intersect_point-polygon_equation.png");
                OverlayTypeCanvas3.Children.Add(overlayTypeImg);
                OverlayTypeLabel4.Content = LocalizedStrings.GetString("PolygonWithPolygon");
                overlayTypeImg = GetImage("Autodesk.Gis.Map.Workflow.Activities.Resources.intersect_polygon-polygon_equation.png");
                OverlayTypeCanvas4.Children.Add(overlayTypeImg);
                OverlayTypeDescTextBlock.Text = LocalizedStrings.GetString("IntersectDesc");
            }
            else if (curOverlayTypeName == m_overlayTypeDict[OverlayType.Union])
            {
                m_overlayType = OverlayType.Union;
                OverlayTypeLabel1.Content = LocalizedStrings.GetString("PolygonWithPolygon");
                overlayTypeImg = GetImage("Autodesk.Gis.Map.Workflow.Activities.Resources.union_polygon-polygon_equation.png");
                OverlayTypeCanvas1.Children.Add(overlayTypeImg);
                OverlayTypeDescTextBlock.Text = LocalizedStrings.GetString("UnionDesc");
            }
            else if (curOverlayTypeName == m_overlayTypeDict[OverlayType.Erase])
            {
                m_overlayType = OverlayType.Erase;
                OverlayTypeLabel1.Content = LocalizedStrings.GetString("LineWithPolygon");
                overlayTypeImg = GetImage("Autodesk.Gis.Map.Workflow.Activities.Resources.erase_line-ploygon_equation.png");
                OverlayTypeCanvas1.Children.Add(overlayTypeImg);
                OverlayTypeLabel2.Content = LocalizedStrings.GetString("PointWithPolygon");
                overlayTypeImg = GetImage("Autodesk.Gis.Map.Workflow.Activities.Resources.erase_point-polygon_equation.png");
                OverlayTypeCanvas2.Children.Add(overlayTypeImg);
                OverlayTypeLabel3.Content = LocalizedStrings.GetString("PolygonWithPolygon");
                overlayTypeImg = GetImage("Autodesk.Gis.Map.Workflow.Activities.Resources.erase_polygon-polygon_equation.png");
                OverlayTypeCanvas3.Children.Add(overlayTypeImg);
                OverlayTypeDescTextBlock.Text = LocalizedStrings.GetString("EraseDesc");
            }
            else if (curOverlayTypeName == m_overlayTypeDict[OverlayType.Identity])
            {
                m_overlayType = OverlayType.Identity;
                OverlayTypeLabel1.Content = LocalizedStrings.GetString("LineWithPolygon");
                overlayTypeImg = GetImage("Autodesk.Gis.Map.Workflow.Activities.Resources.identify_line-polygon_equation_thickLine.png");
                OverlayTypeCanvas1.Children.Add(overlayTypeImg);
                OverlayTypeLabel2.Content = LocalizedStrings.GetString("PointWithPolygon");
                overlayTypeImg = GetImage("Autodesk.Gis.Map.Workflow.Activities.Resources.identify_point-polygon_equation.png");
                OverlayTypeCanvas2.Children.Add(overlayTypeImg);
                OverlayTypeLabel3.Content = LocalizedStrings.GetString("PolygonWithPolygon");
                overlayTypeImg = GetImage("Autodesk.Gis.Map.Workflow.Activities.Resources.identify_polygon-polygon_equation.png");
                OverlayTypeCanvas3.Children.Add(overlayTypeImg);
                OverlayTypeDescTextBlock.Text = LocalizedStrings.GetString("IdentityDesc");
            }
            else if (curOverlayTypeName == m_overlayTypeDict[OverlayType.Clip])
            {
                m_overlayType = OverlayType.Clip;
                OverlayTypeLabel1.Content = LocalizedStrings.GetString("LineWithPolygon");
                overlayTypeImg = GetImage("Autodesk.Gis.Map.Workflow.Activities.Resources.clip_line-polygon_equation.png");
                OverlayTypeCanvas1.Children.Add(overlayTypeImg);
                OverlayTypeLabel2.Content = LocalizedStrings.GetString("PointWithPolygon");
                overlayTypeImg = GetImage("Autodesk.Gis.Map.Workflow.Activities.Resources.clip_point-polygon_equation.png");
                OverlayTypeCanvas2.Children.Add(overlayTypeImg);
                OverlayTypeLabel3.Content = LocalizedStrings.GetString("PolygonWithPolygon");
                overlayTypeImg = GetImage("Autodesk.Gis.Map.Workflow.Activities.Resources.clip_polygon-polygon_equation.png");
                OverlayTypeCanvas3.Children.Add(overlayTypeImg);
                OverlayTypeDescTextBlock.Text = LocalizedStrings.GetString("ClipDesc");
            }
            else if (curOverlayTypeName == m_overlayTypeDict[OverlayType.Paste])
            {
                m_overlayType = OverlayType.Paste;
                OverlayTypeLabel1.Content = LocalizedStrings.GetString("PolygonWithPolygon");
                overlayTypeImg = GetImage("Autodesk.Gis.Map.Workflow.Activities.Resources.paste_polygon-polygon_equation.png");
                OverlayTypeCanvas1.Children.Add(overlayTypeImg);
                OverlayTypeDescTextBlock.Text = LocalizedStrings.GetString("PasteDesc");
            }
            else if (curOverlayTypeName == m_overlayTypeDict[OverlayType.SymmetricDifference])
            {
                m_overlayType = OverlayType.SymmetricDifference;
                OverlayTypeLabel1.Content = LocalizedStrings.GetString("PolygonWithPolygon");
                overlayTypeImg = GetImage("Autodesk.Gis.Map.Workflow.Activities.Resources.symmetricDifference_polygon-polygon_equation.png");
                OverlayTypeCanvas1.Children.Add(overlayTypeImg);
                OverlayTypeDescTextBlock.Text = LocalizedStrings.GetString("SymmDifDesc");
            }

            //Update the output file name.
            string outputFileName = System.IO.Path.GetFileNameWithoutExtension(m_outputFile);

            // If the current file name ends with another type's display name, that name is swapped
            // for the new one, keeping the folder and extension. For example,
            // "D:\Out\Parcels_Union.sdf" becomes "D:\Out\Parcels_Clip.sdf" when Clip is chosen. A
            // name that ends with no type name is left alone.
            if (!string.IsNullOrEmpty(outputFileName))
            {
                foreach (KeyValuePair<Enum, string> item in m_overlayTypeDict)
                {
                    if (outputFileName.EndsWith(item.Value) && !curOverlayTypeName.Equals(item.Value))
                    {
                        // Replace changes every occurrence, not only the ending:
                        // "Union_Parcels_Union" becomes "Erase_Parcels_Erase" when Erase is
                        // chosen.
                        string outputFile = outputFileName.Replace(item.Value, curOverlayTypeName);
                        string parentDir = System.IO.Path.GetDirectoryName(m_outputFile);
                        if (!parentDir.EndsWith("\\") && !parentDir.EndsWith("//"))
                        {
                            parentDir += "\\";
                        }
                        m_outputFile = parentDir + outputFile + System.IO.Path.GetExtension(m_outputFile);
                        OutputFileTextBox.Text = m_outputFile;
                        // The first matching type name ends the search.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the combo box.
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        private void RefreshComboBox(bool enabled)
        {
            foreach (ComboBoxItem item in OverlayTypeComboBox.Items)
            {
                item.IsEnabled = enabled;
            }
        }

        #endregion

        #region Wizard second page event handlers.
        //events handler for second page.
        /// <summary>
        /// Handles the Click event of the OutputDlgButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void OutputDlgButton_Click(object sender, RoutedEventArgs e)
        {
            // The dialog opens in the last used folder, or in the personal documents folder if
            // none is stored.
            SaveFileDialog fileSaveDlg = new SaveFileDialog();
            fileSaveDlg.Title = LocalizedStrings.GetString("Save");

            string previousOverlayDirctory = WorkflowCmdStorage.OverlayLastUsedDirectory;
            if (string.IsNullOrEmpty(previousOverlayDirctory))
                previousOverlayDirctory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";

            fileSaveDlg.InitialDirectory = previousOverlayDirctory;
            string layerName = string.Empty;

            switch (m_sourceQualifiedDataName.DataNameType)
            {
                case QualifiedDataName.Type.FeatureClass:
                    layerName = ((FeatureClassDataName)m_sourceQualifiedDataName).DataTable;
                    break;
                case QualifiedDataName.Type.Layer:
                    layerName = ((LayerDataName)m_sourceQualifiedDataName).DisplayName;
                    break;
                default:
                    throw new Exception(LocalizedStrings.GetString("UnsupportQulifiedDataNameType"));
            }

            // The proposed name is the source name, "_" and the type's display text, with no
            // folder; the dialog adds the default "sdf" extension when none is typed.
            fileSaveDlg.FileName = layerName + "_" + OverlayTypeComboBox.Text;
            fileSaveDlg.DefaultExt = "sdf";
            // If either input is multi-geometry, only the SDF filter is offered; otherwise the
            // general format filter is used.
            if (m_sourceGeomType.Equals("(Multi-Geometry)") || m_overlayGeomType.Equals("(Multi-Geometry)"))
            {
                fileSaveDlg.Filter = LocalizedStrings.GetString("SDFFileFilter");
            }
            else
            {
                fileSaveDlg.Filter = LocalizedStrings.GetString("FileFormatFilter");
            }

            DialogResult dlgResult = fileSaveDlg.ShowDialog();
            if (System.Windows.Forms.DialogResult.OK == dlgResult)
            {
                // Set as soon as the dialog returns OK, since the save dialog asks about
                // overwriting by default; it stays set even if the name check below fails.
                m_fileExistValidated = true;

                // The text box, the field and the remembered folder change only when the chosen
                // name passes the check.
                if (GeoProcessingActivities.OverlayUtils.ValidateOutputFileName(fileSaveDlg.FileName, true))
                {
                    OutputFileTextBox.Text = fileSaveDlg.FileName;
                    m_outputFile = OutputFileTextBox.Text;

                    string parentDir = System.IO.Path.GetDirectoryName(m_outputFile);
                    if (!parentDir.EndsWith("\\") && !parentDir.EndsWith("//"))
                    {
                        parentDir += "\\";
                    }

                    WorkflowCmdStorage.OverlayLastUsedDirectory = parentDir;
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the SuggetButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void SuggetButton_Click(object sender, RoutedEventArgs e)
        {
            // Both inputs are turned into platform feature source URIs with their schema and
            // table; for layers, the table is the layer's feature class.
            string source = GeoProcessingActivities.OverlayUtils.GeneratePlatformFSUri(m_sourceQualifiedDataName.FeatureSource);
            string sourceSchema = m_sourceQualifiedDataName.Schema;
            string sourceDataTable = "";

            string overlay = GeoProcessingActivities.OverlayUtils.GeneratePlatformFSUri(m_overlayQualifiedDataName.FeatureSource);
            string overlaySchema = m_overlayQualifiedDataName.Schema;
            string overlayDataTable = "";

            switch (m_sourceQualifiedDataName.DataNameType)
            {
                case QualifiedDataName.Type.FeatureClass:
                    sourceDataTable = ((FeatureClassDataName)m_sourceQualifiedDataName).DataTable;
                    overlayDataTable = ((FeatureClassDataName)m_overlayQualifiedDataName).DataTable;
                    break;
                case QualifiedDataName.Type.Layer:
                    sourceDataTable = ((LayerDataName)m_sourceQualifiedDataName).FeatureClass;
                    overlayDataTable = ((LayerDataName)m_overlayQualifiedDataName).FeatureClass;
                    break;
                default:
                    break;
            }

            double minLength = 0, floor = 0, ceiling = 0;
            // The editor returns the minimum length, floor and ceiling through ref arguments in
            // the source's native units; on false, nothing on the page changes.
            bool result = FeatureEditor.SuggestOverlayTolerances(source, sourceSchema, sourceDataTable,
                overlay, overlaySchema, overlayDataTable, ref minLength, ref floor, ref ceiling);
            if (result)
            {
                // Suggestions are converted from the source units read in
                // SetCurrentUnitAndTolerance into the units selected now: the length with the
                // length combo, and both areas with the area combo.
                LengthUnitType toLengthType = (LengthUnitType)(OTUnitsComboBox.SelectedIndex);
                m_length = GeoProcessingActivities.OverlayUtils.UnitConversion(minLength,
                                                        m_sourceLengthUnit, toLengthType, m_sourceQualifiedDataName.FeatureSource);
                LengthTolerence.Text = m_length.ToString();

                AreaUnitType toAreaType = (AreaUnitType)(STUnitsComboBox.SelectedIndex);
                m_floor = GeoProcessingActivities.OverlayUtils.UnitConversion(floor,
                                                        m_sourceAreaUnit, toAreaType, m_sourceQualifiedDataName.FeatureSource);
                m_ceiling = GeoProcessingActivities.OverlayUtils.UnitConversion(ceiling,
                                                        m_sourceAreaUnit, toAreaType, m_sourceQualifiedDataName.FeatureSource);
                FloorTextBox.Text = m_floor.ToString();
                CeilingTextBox.Text = m_ceiling.ToString();
                // Disabled last. If the assignments above raise TextChanged, that handler enables
                // the button, and this line still leaves it disabled until the user edits a
                // tolerance.
                SuggestButton.IsEnabled = false;
            }
        }
        #endregion

        #region Wizard second page textbox methods and event handlers

        /// <summary>
        /// Validate tolerance input
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        private void ToleranceTextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Key filtering for every tolerance box is done by the overlay utilities.
            GeoProcessingActivities.OverlayUtils.ToleranceTextBox_KeyDown(sender, e);
        }

        /// <summary>
        /// After changing, suggestion is enabled again
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.TextChangedEventArgs"/> instance containing the event data.</param>
        private void ToleranceTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            GeoProcessingActivities.OverlayUtils.ToleranceTextBox_TextChanged(sender, e);
            // Any change to a tolerance makes the last suggestion out of date, so suggesting is
            // allowed again.
            SuggestButton.IsEnabled = true;
        }

        /// <summary>
        /// Whether validate after changing output file name
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void OutputFileTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            string newValue = OutputFileTextBox.Text;
            // Runs only when the text differs from the current path. For an existing file, Yes
            // adopts the path and skips the prompt at Finish, while No puts the previous path
            // back. A new path is adopted without touching the flag.
            if (newValue.CompareTo(m_outputFile) != 0)
            {
                if (System.IO.File.Exists(newValue))
                {
                    MessageBoxResult res = MessageBox.Show(newValue + LocalizedStrings.GetString("FileExistingWarning"),
                        LocalizedStrings.GetString("FileExistsCaption"), MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    if (MessageBoxResult.Yes == res)
                    {
                        m_outputFile = newValue;
                        m_fileExistValidated = true;
                    }
                    else
                    {
                        OutputFileTextBox.Text = m_outputFile;
                        m_fileExistValidated = false;
                    }
                }
                else
                {
                    m_outputFile = newValue;
                }
            }
            // The routed event is marked handled so it stops here.
            e.Handled = true;
        }

        /// <summary>
        /// Validate floor and ceiling
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void ToleranceTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // An emptied floor box gets the last accepted floor back. With a stored ceiling of 10,
            // typing 12 shows the invalid value dialog and restores the old floor, while 10 is
            // accepted, because only a floor above the ceiling is refused.
            if (sender == FloorTextBox)
            {
                if (FloorTextBox.Text.Equals(string.Empty))
                    FloorTextBox.Text = m_floor.ToString();

                // The comparison uses the stored m_ceiling, not the ceiling box text, and is
                // skipped while the ceiling box is empty.
                if (!CeilingTextBox.Text.Equals(string.Empty))
                {
                    double floor = Double.Parse(FloorTextBox.Text);
                    if (floor > m_ceiling)
                    {
                        GeoProcessingActivities.OverlayUtils.ShowInvalidValueDlg();
                        FloorTextBox.Text = m_floor.ToString();
                    }
                    else
                    {
                        m_floor = Double.Parse(FloorTextBox.Text);
                    }
                }
                else
                {
                    m_floor = Double.Parse(FloorTextBox.Text);
                }
            }
            else if (sender == CeilingTextBox)
            {
                // The ceiling mirrors the floor: it is restored when emptied and refused when
                // below the stored floor, while a value equal to the floor is accepted.
                if (CeilingTextBox.Text.Equals(string.Empty))
                {
                    CeilingTextBox.Text = m_ceiling.ToString();
                }

                if (!FloorTextBox.Text.Equals(string.Empty))
                {
                    double ceiling = Double.Parse(CeilingTextBox.Text);
                    if (ceiling < m_floor)
                    {
                        GeoProcessingActivities.OverlayUtils.ShowInvalidValueDlg();
                        CeilingTextBox.Text = m_ceiling.ToString();
                    }
                    else
                    {
                        m_ceiling = Double.Parse(CeilingTextBox.Text);
                    }
                }
                else
                {
                    m_ceiling = Double.Parse(CeilingTextBox.Text);
                }
            }
            else
            {
                // Any other sender is treated as the length tolerance box; an empty box is
                // restored, and no range is checked.
                if (LengthTolerence.Text.Equals(string.Empty))
                {
                    LengthTolerence.Text = m_length.ToString();
                }
                else
                {
                    m_length = Double.Parse(LengthTolerence.Text);
                }
            }
        }
        #endregion

        #region Wizard second page suggestion methods
        private void ShowSuggestDlg()
        {
            // Shows a task dialog with a progress bar and only a Cancel button.
            Autodesk.Windows.TaskDialog dig = new Autodesk.Windows.TaskDialog();
            dig.WindowTitle = LocalizedStrings.GetString("SuggestDlgWindowTitle");
            dig.MainInstruction = LocalizedStrings.GetString("SuggestDlgMainInstruction");
            dig.ShowProgressBar = true;
            dig.CommonButtons = Autodesk.Windows.TaskDialogCommonButtons.Cancel;
            dig.Show();
        }

        private void ShowMultiGeomDlg()
        {
            // Warning task dialog with an OK button that can also be cancelled; it is shown when a
            // multi-geometry source is picked.
            Autodesk.Windows.TaskDialog dlg = new Autodesk.Windows.TaskDialog();
            dlg.WindowTitle = LocalizedStrings.GetString("MultiGeomDlgWindowTitle");
            dlg.MainInstruction = LocalizedStrings.GetString("MultiGeomDlgMainInstruction");
            dlg.ContentText = LocalizedStrings.GetString("MultiGeomDlgContentText");
            dlg.MainIcon = Autodesk.Windows.TaskDialogIcon.Warning;
            dlg.CommonButtons = Autodesk.Windows.TaskDialogCommonButtons.OK;
            dlg.AllowDialogCancellation = true;
            dlg.Show();
        }
        #endregion

        #region Set overlay types
        //Set overlay tpyes
        private void FilterOverlayType()
        {
            // Items are addressed by index, with 0 as intersect and 1, 5 and 6 as union, paste and
            // symmetric difference, so the combo must keep the enum order. Point sources, and line
            // sources over non-line overlays, lose union, paste and symmetric difference. Lines
            // over lines keep only intersect, and any other geometry enables every type. The
            // current selection is not changed.
            if (m_sourceGeomType.Equals("(Points)"))
            {
                // Re-enabling every item first clears disabled states left by an earlier filter.
                RefreshComboBox(true);
                ComboBoxItem unionItem = (ComboBoxItem)OverlayTypeComboBox.Items[1];
                ComboBoxItem pasteItem = (ComboBoxItem)OverlayTypeComboBox.Items[5];
                ComboBoxItem symmItem = (ComboBoxItem)OverlayTypeComboBox.Items[6];
                unionItem.IsEnabled = false;
                pasteItem.IsEnabled = false;
                symmItem.IsEnabled = false;
            }
            else if (m_sourceGeomType.Equals("(Lines)"))
            {
                if (m_overlayGeomType.Equals("(Lines)"))
                {
                    RefreshComboBox(false);
                    ComboBoxItem intersectItem = (ComboBoxItem)OverlayTypeComboBox.Items[0];
                    intersectItem.IsEnabled = true;
                }
                else
                {
                    RefreshComboBox(true);
                    ComboBoxItem unionItem = (ComboBoxItem)OverlayTypeComboBox.Items[1];
                    ComboBoxItem pasteItem = (ComboBoxItem)OverlayTypeComboBox.Items[5];
                    ComboBoxItem symmItem = (ComboBoxItem)OverlayTypeComboBox.Items[6];
                    unionItem.IsEnabled = false;
                    pasteItem.IsEnabled = false;
                    symmItem.IsEnabled = false;
                }
            }
            else
            {
                RefreshComboBox(true);
            }
        }
        #endregion

        #region Set the source geom units and default tolerance
        //Set the source data geom units and default tolerance;
        /// <summary>
        /// Sets the current unit and tolerance.
        /// </summary>
        /// <param name="featureSource">The feature source.</param>
        private void SetCurrentUnitAndTolerance(string featureSource)
        {
            string newFS = "Library://" + featureSource + ".FeatureSource";
            GeoProcessingActivities.OverlayUtils.GetSourceUnitTypeFromFeatureSource(newFS, out m_sourceLengthUnit, out m_sourceAreaUnit, out m_length);

            LengthTolerence.Text = m_length.ToString();
            STUnitsComboBox.SelectedIndex = (int)m_sourceAreaUnit;
            OTUnitsComboBox.SelectedIndex = (int)m_sourceLengthUnit;
        }

        /// <summary>
        /// Generates the name of the output layer.
        /// </summary>
        /// <param name="overlayType">Type of the overlay.</param>
        private void GenerateOutputLayerName(string overlayType)
        {
            // Before any source is chosen, for example during loading of a new window, the layer
            // name box is left untouched.
            if (m_sourceQualifiedDataName == null)
            {
                return;
            }

            string outputLayerName = string.Empty;
            // Unlike GetUniqueLayerName, no numeric suffix is stripped; numbers from 1 upward are
            // appended. If "Parcels_Union" is taken the result is "Parcels_Union_1", and if that
            // is taken too, "Parcels_Union_2".
            MgLayerCollection layers = AcMapMap.GetCurrentMap().GetLayers();
            switch (m_sourceQualifiedDataName.DataNameType)
            {
                case QualifiedDataName.Type.FeatureClass:
                    FeatureClassDataName featureSourceQD = (FeatureClassDataName)m_sourceQualifiedDataName;
                    outputLayerName = featureSourceQD.DataTable + "_" + overlayType;
                    break;
                case QualifiedDataName.Type.Layer:
                    LayerDataName layerSourceQD = (LayerDataName)m_sourceQualifiedDataName;
                    outputLayerName = layerSourceQD.DisplayName + "_" + overlayType;
                    break;
                default:
                    throw new Exception(LocalizedStrings.GetString("UnsupportQulifiedDataNameType"));
            }

            string showedLayerName = outputLayerName;

            int i = 0;
            while (layers.Contains(showedLayerName))
            {
                i++;
                showedLayerName = outputLayerName + "_" + i.ToString();
            }

            OutputLayerTextBox.Text = showedLayerName;
        }
        #endregion

        #region Get the definition image in Overlay Type groupbox.
        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <param name="resName">Name of the res.</param>
        /// <returns></returns>
        private System.Windows.Controls.Image GetImage(string resName)
        {
            // Resources are read from the assembly that defines the runtime type of the edited
            // Overlay, so the name passed in must match an embedded PNG there exactly.
            Assembly assembly = Assembly.GetAssembly(m_overlay.GetType());
            Stream stream = assembly.GetManifestResourceStream(resName);
            PngBitmapDecoder decoder = new PngBitmapDecoder(stream,
                BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
            // Only the first frame is used, and the image is fixed at 200 by 29 with Fill
            // stretching, so a picture with other proportions is stretched to fit.
            BitmapSource bitmapSource = decoder.Frames[0];
            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
            image.Height = 29;
            image.Width = 200;
            image.Source = bitmapSource;
            image.Stretch = Stretch.Fill;
            return image;
        }
        #endregion

        #region DisableSliverCheckBox event handler

        //disable sliver check box event handlers
        /// <summary>
        /// Disables the sliver check box checked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void DisableSliverCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            // Checking only disables the controls and keeps the stored floor and ceiling; Finish
            // then writes RemoveSliver as false.
            FloorTextBox.IsEnabled = false;
            CeilingTextBox.IsEnabled = false;
            STUnitsComboBox.IsEnabled = false;
            SuggestButton.IsEnabled = false;
        }

        /// <summary>
        /// Disables the sliver check box un checked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void DisableSliverCheckBoxUnChecked(object sender, RoutedEventArgs e)
        {
            FloorTextBox.IsEnabled = true;
            // When sliver removal is turned back on, the box texts are read back into the fields,
            // so the values shown while disabled become the current ones again.
            if (!FloorTextBox.Text.Equals(string.Empty))
                m_floor = Double.Parse(FloorTextBox.Text);

            CeilingTextBox.IsEnabled = true;
            if (!CeilingTextBox.Text.Equals(string.Empty))
                m_ceiling = Double.Parse(CeilingTextBox.Text);

            STUnitsComboBox.IsEnabled = true;
            SuggestButton.IsEnabled = true;
        }
        #endregion

        #region Clear overlay type graphs
        //Clear overlay type graphs
        /// <summary>
        /// Clears the overlay type graphs.
        /// </summary>
        private void ClearOverlayTypeGraphs()
        {
            // Each of the four picture slots is reset to an empty label and an empty canvas before
            // a type fills the slots it needs.
            OverlayTypeLabel1.Content = string.Empty;
            OverlayTypeCanvas1.Children.Clear();
            OverlayTypeLabel2.Content = string.Empty;
            OverlayTypeCanvas2.Children.Clear();
            OverlayTypeLabel3.Content = string.Empty;
            OverlayTypeCanvas3.Children.Clear();
            OverlayTypeLabel4.Content = string.Empty;
            OverlayTypeCanvas4.Children.Clear();
        }
        #endregion
    }
}
