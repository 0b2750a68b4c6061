/*
 * Builds the input panel for an Overlay activity. The user picks the source and overlay inputs
 * either as map layers or as feature class and feature source pairs, and the tolerance and overlay
 * type controls are kept in step with that choice. SetHost reads the activity's current values and
 * picks the mode to preselect. It then creates one editor per input property and registers each in
 * the host's PropertyControls map, keyed by PropertyInfo, so later handlers that find controls
 * there only work after SetHost. Picker changes update the activity's qualified data names and the
 * cached geometry types, which decide which overlay operations stay enabled.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Reflection;
using Autodesk.Gis.Map.Workflow.Services;
using Autodesk.Gis.Map.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.ComponentModel.UITypeEditors;
using System.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.Activities.GeoProcessingActivities;
using Autodesk.Gis.Map.Workflow.Resource;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    /// <summary>
    /// Interaction logic for OverlayPartialDataEditor.xaml
    /// </summary>
    public partial class OverlayPartialDataEditor : UserControl, IInputEditor
    {
        /// <summary>
        /// Names of the six input properties, looked up on the activity by reflection. A name with
        /// no matching property on the activity makes AddControl return without creating any
        /// control for it.
        /// </summary>
        private const string sourceFeatureClassName = "SourceFeatureClass";
        private const string sourceFeatureSourceName = "SourceFeatureSource";
        private const string sourceLayerName = "SourceLayer";
        private const string overlayFeatureClassName = "OverlayFeatureClass";
        private const string overlayFeatureSourceName = "OverlayFeatureSource";
        private const string overlayLayerName = "OverlayLayer";

        /// <summary>
        /// The edited activity, cast from the constructor argument. Every reflection lookup and
        /// every direct property write in this class goes through it.
        /// </summary>
        private Overlay activity;
        /// <summary>
        /// Filled once in the constructor and returned unchanged by ExcludeProperties.
        /// </summary>
        private StringCollection excludeProperties = new StringCollection();
        /// <summary>
        /// Host set by SetHost; it stays null until then. AddControl, the two reset helpers and
        /// OnPropertyValueChanged skip their host calls while it is null.
        /// </summary>
        private MapInputEditor parentWindow;
        /// <summary>
        /// Geometry type strings of the chosen source and overlay data. AddControl fills them from
        /// the preselected data names and the change handlers fill them from the pickers.
        /// refreshOverlayTypeComboBox reads both, and the source value also sets the overlay
        /// picker's geometry filter.
        /// </summary>
        private string m_sourceGeomType;
        private string m_overlayGeomType;
        /// <summary>
        /// Whether the source feature class or source layer property had a value when its control
        /// was built. The overlay control built afterwards is enabled if the matching flag is set
        /// or it has its own value, so the source controls must be added first.
        /// </summary>
        private bool sourceFeatureClassEnabled;
        private bool sourceLayerEnabled;
        /// <summary>
        /// Starts false and becomes true after the first OutputFile commit has been validated. The
        /// toggle sits inside the !ignoreCommit test, so later OutputFile commits skip the file
        /// name check.
        /// </summary>
        private bool ignoreCommit;

        /// <summary>
        /// Constructor. The activity is used to get all the activity properties and its values.
        /// </summary>
        /// <param name="activity"></param>
        public OverlayPartialDataEditor(System.Workflow.ComponentModel.Activity activity)
        {
            // AddControl lays out all six input properties in this control. They therefore go on
            // the exclude list, together with NeedToValidateOutputFile, which
            // OnPropertyValueChanged sets directly on the activity.
            InitializeComponent();            
            this.activity = activity as Overlay;
            excludeProperties.Add(sourceLayerName);
            excludeProperties.Add(sourceFeatureClassName);
            excludeProperties.Add(sourceFeatureSourceName);
            excludeProperties.Add(overlayLayerName);
            excludeProperties.Add(overlayFeatureClassName);
            excludeProperties.Add(overlayFeatureSourceName);
            excludeProperties.Add("NeedToValidateOutputFile");
        }

        /// <summary>
        /// Add control (which is either BindEditor, or FeatureClassLayerEditor for 
        /// FeatureSource, FeatureClass and Layer properties), which is an interface that complies with
        /// Microsoft's Framework for Property Editors
        /// </summary>
        /// <param name="properties"></param> Properties stored in activity
        /// <param name="propertyName"></param> Name of the property
        /// <param name="parentPanel"></param> Parent panel of the controls (Feature class, source, etc.)
        /// <param name="nameField"></param> DataName
        private void AddControl(PropertyInfo[] properties, string propName, bool isLayer, Panel parentPanel, Label nameField, bool bindable, bool isLayerChecked)
        {
            // Builds the editors for one property. When bindable is true a
            // FeatureClassLayerUIEditor is created and set up for layer or feature class mode, and
            // in every case a BindEditor is created and stored in the host's PropertyControls
            // under the property's PropertyInfo. isLayer picks the layer branch. isLayerChecked
            // decides whether the activity's stored qualified data name is preselected: layer
            // pickers get it when layer mode is on, feature class pickers when it is off. A
            // property the activity lacks is skipped without any control.
            PropertyInfo propInfo = ActivityHelper.GetPropertyInfo(properties, propName);

            if (propInfo == null)
                return;

            // Set tooltip
            DescriptionAttribute attrib = ReflectionUtils.GetAttribute<DescriptionAttribute>(propInfo);
            // The property's Description attribute, when present, becomes the label's tooltip.
            if (attrib != null)
            {
                nameField.ToolTip = attrib.Description;
            }
            FeatureClassLayerUIEditor uiEditor = null;
            double width = 200;

            // Only bindable properties get a picker. SetHost passes false for the two feature
            // source properties, so they get only a BindEditor.
            if (bindable)
            {
                // Add feature class layer editor
                uiEditor = new FeatureClassLayerUIEditor();
                uiEditor.Initialize(activity, propInfo);
                // The label's access key focuses the picker. When there is no picker, the
                // BindEditor's target is used instead, further down.
                nameField.Target = uiEditor.KeyboardShortcutTarget;

                Control editorControl = uiEditor.Editor as Control;
                if (editorControl != null)
                {
                    editorControl.Width = width;
                    editorControl.Margin = new Thickness(8, 0, 8, 5);

                    // Set additional values for feature class layer editor
                    FeatureClassLayerEditor fclEditor = editorControl as FeatureClassLayerEditor;
                    if (fclEditor != null)
                    {
                        // Current value of the property. It decides whether this picker is
                        // enabled, and for a source property it also sets the flag read when the
                        // overlay picker is built later.
                        object editorValue = ReflectionUtils.GetPropertyValue(activity, propInfo);
                        if (isLayer)
                        {
                            fclEditor.LayerPropertyName = propName;
                            // Of the two layer properties only SourceLayer contains "Source", so
                            // this branch handles the source layer and the else branch handles the
                            // overlay layer.
                            if (propName.Contains("Source"))
                            {
                                fclEditor.OnPropertyValueChanged += new PropertyValueChangeHandler(OnSourceLayerDataChanged);
                                fclEditor.FeatureClassPropertyName = sourceFeatureClassName;
                                fclEditor.FeatureSourcePropertyName = sourceFeatureSourceName;
                                if(isLayerChecked)
                                {
                                    // In layer mode the stored source data name is shown. If it is
                                    // a LayerDataName, its geometry type is cached for the overlay
                                    // type rules.
                                    fclEditor.DataLayerComboBox.SelectedDataName = activity.SourceQualifiedDataName;
                                    LayerDataName layerdataname = activity.SourceQualifiedDataName as LayerDataName;
                                    if(layerdataname != null)
                                        m_sourceGeomType = layerdataname.GeomType; 
                                }
                                sourceLayerEnabled = (editorValue != null);
                            }
                            else
                            {
                                fclEditor.OnPropertyValueChanged += new PropertyValueChangeHandler(OnOverlayLayerDataChanged);
                                fclEditor.FeatureClassPropertyName = overlayFeatureClassName;
                                fclEditor.FeatureSourcePropertyName = overlayFeatureSourceName;
                                // The overlay layer picker is enabled once the source layer has a
                                // value or the overlay already has one. This reads
                                // sourceLayerEnabled, which is set because SetHost adds
                                // SourceLayer first.
                                fclEditor.IsEnabled = sourceLayerEnabled || (editorValue != null);
                                if(isLayerChecked)
                                {
                                    fclEditor.DataLayerComboBox.SelectedDataName = activity.OverlayQualifiedDataName;
                                    LayerDataName layerdataname = activity.OverlayQualifiedDataName as LayerDataName;
                                    if (layerdataname != null)
                                        m_overlayGeomType = layerdataname.GeomType; 
                                }
                            }
                            // Both layer pickers list layers only.
                            fclEditor.DisplayWhat = FeatureClassLayerEditor.Show.ShowLayersOnly;
                        }
                        else
                        {
                            // SourceFeatureClass lands here, and any other non-layer name is
                            // treated as an overlay property. Only the feature class name gets the
                            // specific change handler, and each picker is told the names of all
                            // three linked properties.
                            if (propName.Contains(sourceFeatureClassName) || propName.Contains(sourceFeatureSourceName))
                            {
                                if (propName.Contains(sourceFeatureClassName))
                                {
                                    fclEditor.OnPropertyValueChanged += new PropertyValueChangeHandler(OnSourceFeatureDataChanged);
                                }
                                fclEditor.FeatureClassPropertyName = sourceFeatureClassName;
                                fclEditor.FeatureSourcePropertyName = sourceFeatureSourceName;
                                fclEditor.LayerPropertyName = sourceLayerName;
                                // Feature class pickers preselect the stored data name only when
                                // layer mode is off, the opposite of the layer pickers.
                                if (!isLayerChecked)
                                {
                                    fclEditor.DataLayerComboBox.SelectedDataName = activity.SourceQualifiedDataName;
                                    FeatureClassDataName fcNameObj = activity.SourceQualifiedDataName as FeatureClassDataName;
                                    if (fcNameObj != null)
                                        m_sourceGeomType = fcNameObj.GeomType; 
                                }
                                sourceFeatureClassEnabled = (editorValue != null);

                            }
                            else
                            {
                                if (propName.Contains(overlayFeatureClassName))
                                {
                                    fclEditor.OnPropertyValueChanged += new PropertyValueChangeHandler(OnOverlayFeatureDataChanged);
                                }
                                fclEditor.FeatureClassPropertyName = overlayFeatureClassName;
                                fclEditor.FeatureSourcePropertyName = overlayFeatureSourceName;
                                fclEditor.LayerPropertyName = overlayLayerName;
                                // Mirrors the layer case: the overlay feature class picker is
                                // enabled once the source feature class has a value or the overlay
                                // has its own value.
                                fclEditor.IsEnabled = sourceFeatureClassEnabled || (editorValue != null);
                                if (!isLayerChecked)
                                {
                                    fclEditor.DataLayerComboBox.SelectedDataName = activity.OverlayQualifiedDataName;
                                    FeatureClassDataName fcNameObj = activity.OverlayQualifiedDataName as FeatureClassDataName;
                                    if (fcNameObj != null)
                                        m_overlayGeomType = fcNameObj.GeomType; 
                                }
                            }
                        }
                    }

                    // Bind handler to property value changed event
                    uiEditor.OnPropertyValueChanged += new PropertyValueChangeHandler(OnPropertyValueChanged);
                }

                // Add UI editor to the layout
                parentPanel.Children.Add(editorControl);
            }

            // Add bind editor
            BindEditor bindEditor = new BindEditor(propInfo, activity, uiEditor, width, parentPanel, nameField);
            // The BindEditor is created for every property, receives the picker or null, and
            // reports through the same generic handler.
            bindEditor.OnPropertyValueChanged += new PropertyValueChangeHandler(OnPropertyValueChanged);
            if (uiEditor == null)
                nameField.Target = bindEditor.KeyboardShortcutTarget;

            // Registering here lets later code find this editor by PropertyInfo. SetHost sets
            // parentWindow before calling AddControl, so on that path the registration happens for
            // every property that exists.
            if (parentWindow != null)
            {
                // Store control
                parentWindow.PropertyControls[propInfo] = bindEditor;
            }
        }

        /// <summary>
        /// The only function to reset the layer to null
        /// </summary>
        private void resetLayerValues()
        {
            // Records null for both SourceLayer and OverlayLayer through the host, but only when
            // both properties exist and a host is set. updateControls calls it when a feature
            // source becomes an ActivityBind, so a bound feature source clears any layer choice.
            PropertyInfo sourceLayerPropInfo = ActivityHelper.GetPropertyInfo(activity.GetType().GetProperties(), sourceLayerName);
            PropertyInfo overlayLayerPropInfo = ActivityHelper.GetPropertyInfo(activity.GetType().GetProperties(), overlayLayerName);
            if (sourceLayerPropInfo != null && overlayLayerPropInfo != null && parentWindow != null)
            {
                parentWindow.RecordPropertyValueChange(new PropertyEventArgs(sourceLayerPropInfo, null));
                parentWindow.RecordPropertyValueChange(new PropertyEventArgs(overlayLayerPropInfo, null));
            }
        }

        /// <summary>
        /// The only function to reset the feature class to null
        /// </summary>
        private void resetFeatureClassValues()
        {
            // Counterpart of resetLayerValues: records null for all four feature class and feature
            // source properties through the host. It runs only when all four exist and a host is
            // set, and it is used when a layer value becomes an ActivityBind.
            PropertyInfo sourceFeaturePropInfo = ActivityHelper.GetPropertyInfo(activity.GetType().GetProperties(), sourceFeatureClassName);
            PropertyInfo overlayFeaturePropInfo = ActivityHelper.GetPropertyInfo(activity.GetType().GetProperties(), overlayFeatureClassName);
            PropertyInfo sourceFeatureSourcePropInfo = ActivityHelper.GetPropertyInfo(activity.GetType().GetProperties(), sourceFeatureSourceName);
            PropertyInfo overlayFeatureSourcePropInfo = ActivityHelper.GetPropertyInfo(activity.GetType().GetProperties(), overlayFeatureSourceName);
            if (sourceFeaturePropInfo != null && overlayFeaturePropInfo != null && sourceFeatureSourcePropInfo != null && overlayFeatureSourcePropInfo != null && parentWindow != null)
            {
                parentWindow.RecordPropertyValueChange(new PropertyEventArgs(sourceFeaturePropInfo, null));
                parentWindow.RecordPropertyValueChange(new PropertyEventArgs(overlayFeaturePropInfo, null));
                parentWindow.RecordPropertyValueChange(new PropertyEventArgs(sourceFeatureSourcePropInfo, null));
                parentWindow.RecordPropertyValueChange(new PropertyEventArgs(overlayFeatureSourcePropInfo, null));
            }
        }

        /// <summary>
        /// Update control based on their dependency (for example: feature class and feature source are mutually dependent)
        /// </summary>
        // if (messageFromComboBox) we need to update feature sources controls accordingly
        private void updateControls(PropertyEventArgs e, bool messageFromComboBox)
        {
            // Dispatches on the changed property's name. When the change comes from a picker, a
            // feature source change is also copied into its BindEditor text box, and any
            // ActivityBind value clears the other mode's properties. Other property names fall
            // through with no effect. Example: SourceFeatureSource set to an ActivityBind from a
            // picker first writes its text into the source feature source box and then nulls both
            // layer properties.
            object value = e.Value;
            bool isActivityBind = value is ActivityBind;
            if (e.PropertyInfo.Name == overlayFeatureSourceName)
            {
                if (messageFromComboBox)
                {
                    setFeatureSourceControlValue(overlayFeatureSourceName, e.Value);
                }
                if (isActivityBind)
                {
                    resetLayerValues();
                }
                return;
            }
            if (e.PropertyInfo.Name == sourceFeatureSourceName)
            {
                if (messageFromComboBox)
                {
                    setFeatureSourceControlValue(sourceFeatureSourceName, e.Value);
                }
                if (isActivityBind)
                {
                    resetLayerValues();
                }
                return;
            }
            // Layers and feature classes are exclusive: a bound layer value clears all four
            // feature properties.
            if (e.PropertyInfo.Name == sourceLayerName || e.PropertyInfo.Name == overlayLayerName)
            {
                if (isActivityBind)
                {
                    resetFeatureClassValues();
                }
                return;
            }
        }

        /// <summary>
        /// Function called when the value of OverlayFeatureClass property is changed.
        /// DisplayExpression and expression control are reset should the input be through typing/selecting in the
        /// combobox. Else the expression control looks empty, although in reality expression is displayed in
        /// the xml file.
        /// </summary>
        /// <param name="e"></param> This class contains information about the property, e.g. the old and new value
        private void OnOverlayFeatureDataChanged(object sender, PropertyEventArgs e)
        {
            // The geometry type and qualified data name are taken from the sending picker before
            // refreshOverlayTypeComboBox runs, because that refresh reads m_overlayGeomType. The
            // sender is cast directly, and AddControl attaches this handler only to a
            // FeatureClassLayerEditor.
            updateControls(e, true);
            FeatureClassLayerEditor fclEditor = (FeatureClassLayerEditor)sender;
            m_overlayGeomType = fclEditor.GeomType;
            activity.OverlayQualifiedDataName = fclEditor.DataLayerComboBox.SelectedDataName;
            refreshOverlayTypeComboBox();
            // Turns off expression display on the OverlayFeatureSource BindEditor without clearing
            // its value.
            disableFeatureSourceControl(overlayFeatureSourceName, false);

        }

        /// <summary>
        /// Function called when the value of SourceFeatureClass property is changed.
        /// DisplayExpression and expression control are reset should the input be through typing/selecting in the
        /// combobox. Else the expression control looks empty, although in reality expression is displayed in
        /// the xml file.
        /// </summary>
        /// <param name="e"></param> This class contains information about the property, e.g. the old and new value
        private void OnSourceFeatureDataChanged(object sender, PropertyEventArgs e)
        {
            // Besides caching the source geometry and data name, a new source feature class
            // re-filters the overlay feature class picker by that geometry. It also reloads the
            // unit and length tolerance defaults from the chosen feature source.
            updateControls(e, true);
            FeatureClassLayerEditor fclEditor = (FeatureClassLayerEditor)sender;
            m_sourceGeomType = fclEditor.GeomType;
            activity.SourceQualifiedDataName = fclEditor.DataLayerComboBox.SelectedDataName;
            refreshOverlayFeatureClassLayerEditor(overlayFeatureClassName);
            string featureSource = "Library://" + fclEditor.DataLayerComboBox.SelectedDataName.FeatureSource + ".FeatureSource";            
            refreshUnitControls(featureSource);
            disableFeatureSourceControl(sourceFeatureSourceName, false);
            // Runs last so the overlay type rules see the new source geometry type.
            refreshOverlayTypeComboBox();
        }

        /// <summary>
        /// Function called when the value of Layer property is changed.
        /// This function is called only when the control is enabled, i.e. when there is a layer available
        /// </summary>
        /// <param name="e"></param> This class contains information about the property, e.g. the old and new value
        private void OnOverlayLayerDataChanged(object sender, PropertyEventArgs e)
        {
            // Layer mode counterpart of OnOverlayFeatureDataChanged. It updates the cached overlay
            // geometry type and the data name and re-applies the overlay type rules, without
            // touching the feature source controls.
            FeatureClassLayerEditor fclEditor = (FeatureClassLayerEditor)sender;
            m_overlayGeomType = fclEditor.GeomType;
            activity.OverlayQualifiedDataName = fclEditor.DataLayerComboBox.SelectedDataName;
            refreshOverlayTypeComboBox();
        }

        /// <summary>
        /// Function called when the value of Layer property is changed.
        /// This function is called only when the control is enabled, i.e. when there is a layer available
        /// </summary>
        /// <param name="e"></param> This class contains information about the property, e.g. the old and new value
        private void OnSourceLayerDataChanged(object sender, PropertyEventArgs e)
        {
            // The cached source geometry and data name are updated first, because the overlay
            // layer picker's geometry filter and the overlay type rules both read
            // m_sourceGeomType. Units and length tolerance are then reloaded from the layer's
            // feature source path, which is built the same way as for a feature class.
            FeatureClassLayerEditor fclEditor = (FeatureClassLayerEditor)sender;
            m_sourceGeomType = fclEditor.GeomType;
            activity.SourceQualifiedDataName = fclEditor.DataLayerComboBox.SelectedDataName;
            refreshOverlayFeatureClassLayerEditor(overlayLayerName);
            string featureSource = "Library://" + fclEditor.DataLayerComboBox.SelectedDataName.FeatureSource + ".FeatureSource";
            refreshUnitControls(featureSource);
            refreshOverlayTypeComboBox();
        }

        /// <summary>
        /// Function called when the value of the control is changed using a UITypeEditor or expression
        /// DisplayExpression and expression control are reset should the input be through typing/selecting in the
        /// combobox. Else the expression control looks empty, although in reality expression is displayed in
        /// the xml file.
        /// </summary>
        /// <param name="e"></param> This class contains information about the property, e.g. the old and new value
        private void OnPropertyValueChanged(object sender, PropertyEventArgs e)
        {
            // Both pickers and BindEditors call this with messageFromComboBox false, so feature
            // source text boxes are not rewritten here. Only the binding resets in updateControls
            // apply before the change is recorded with the host.
            updateControls(e, false);
            // send activity property change event
            if (parentWindow != null)
            {
                parentWindow.RecordPropertyValueChange(e);
            }
            // Any edit of OutputFile clears NeedToValidateOutputFile on the activity.
            if (e.PropertyInfo.Name == "OutputFile" && activity != null)
            {
                activity.NeedToValidateOutputFile = false;
            }
        }

        #region IInputEditor Overrides

        /// <summary>
        /// Read only
        /// </summary>
        public StringCollection ExcludeProperties
        {
            // Returns the collection filled in the constructor; the same instance is returned on
            // each call.
            get { return excludeProperties; }
        }

        /// <summary>
        /// Return current editor
        /// </summary>
        /// <returns>Current editor</returns>
		public FrameworkElement GetInputControl()
        {
            // The control itself is the element handed to the host.
            return this;
        }

        private object getPropValue(string propName)
        {
            // Reads a property value by name through reflection. The name must exist on the
            // activity for the lookup to return a PropertyInfo.
            PropertyInfo propInfo = ActivityHelper.GetPropertyInfo(activity.GetType().GetProperties(), propName);
            return ReflectionUtils.GetPropertyValue(activity, propInfo);
        }

        /// <summary>
        /// Set the host
        /// </summary>
        /// <param name="inputEditor">Input editor used</param>
        public void SetHost(MapInputEditor inputEditor)
        {
            // parentWindow is set first, because AddControl registers each BindEditor in
            // PropertyControls only when a host is present.
            parentWindow = inputEditor;
            // Layer mode is the default. It is dropped only when both layer values are empty and
            // at least one feature class or feature source value is a non-empty string. Non-string
            // values such as bindings count as empty here, because the as-cast yields null.
            // Example: both layers empty and SourceFeatureClass set to a name makes
            // onlyLayerViable false, so FeatureClasses is checked.
            bool onlyLayerViable = true;
            object sourceLayerValue = getPropValue(sourceLayerName);
            object overlayLayerValue = getPropValue(overlayLayerName);
            object sourceFeatureClassValue = getPropValue(sourceFeatureClassName);
            object overlayFeatureClassValue = getPropValue(overlayFeatureClassName);
            object sourceFeatureSourceValue = getPropValue(sourceFeatureSourceName);
            object overlayFeatureSourceValue = getPropValue(overlayFeatureSourceName);

            string sourceLayerString = sourceLayerValue as string;
            string overlayLayerString = overlayLayerValue as string;
            if (sourceLayerValue == null || string.IsNullOrEmpty(sourceLayerString))
            {
                if (overlayLayerValue == null || string.IsNullOrEmpty(overlayLayerString))
                {
                    if ((sourceFeatureClassValue != null && !string.IsNullOrEmpty(sourceFeatureClassValue as string)) ||
                        (overlayFeatureClassValue != null && !string.IsNullOrEmpty(overlayFeatureClassValue as string)) ||
                        (sourceFeatureSourceValue != null && !string.IsNullOrEmpty(sourceFeatureSourceValue as string)) ||
                        (overlayFeatureSourceValue != null && !string.IsNullOrEmpty(overlayFeatureSourceValue as string)))
                    {
                        onlyLayerViable = false;
                    }
                }
            }

            PropertyInfo[] properties = activity.GetType().GetProperties();
            // Add property controls
            AddControl(properties, sourceLayerName, true, sourceLayerPanel, sourceLayerLabel, true, onlyLayerViable);
            AddControl(properties, overlayLayerName, true, overlayLayerPanel, overlayLayerLabel, true, onlyLayerViable);
            AddControl(properties, sourceFeatureClassName, false, sourceFeatureClassPanel, sourceFeatureClassLabel, true, onlyLayerViable);
            AddControl(properties, sourceFeatureSourceName, false, sourceFeatureSourcePanel, sourceFeatureSourceLabel, false, onlyLayerViable);
            AddControl(properties, overlayFeatureClassName, false, overlayFeatureClassPanel, overlayFeatureClassLabel, true, onlyLayerViable);
            AddControl(properties, overlayFeatureSourceName, false, overlayFeatureSourcePanel, overlayFeatureSourceLabel, false, onlyLayerViable);

            // Checks the radio button for the mode chosen above.
            if (onlyLayerViable)
            {
                Layers.IsChecked = true;
            }
            else
            {
                FeatureClasses.IsChecked = true;
            }
            // Handlers are attached last. PropertiesInitialized then wires the tolerance boxes and
            // the overlay type combo box, which it looks up in PropertyControls when it fires.
            inputEditor.PropertiesInitialized += new EventHandler(inputEditor_PropertiesInitialized);
            inputEditor.PreviewPropertyValueCommitted += new PreviewPropertyValueChangeHandler(inputEditor_PreviewPropertyValueCommitted);
        }

        /// <summary>
        /// Runs before the host commits a value. If OverlayUtils rejects an OutputFile name, the
        /// commit is cancelled with a localized reason. A change to either sliver tolerance
        /// recomputes RemoveSliver from the activity's stored values.
        /// </summary>
        void inputEditor_PreviewPropertyValueCommitted(object sender, PreviewPropertyValueChangeEventArgs e)
        {
            if (e.PropertyInfo.Name == "OutputFile" && !ignoreCommit)
            {
                bool result = OverlayUtils.ValidateOutputFileName(e.Value as string, false);
                if (!result)
                {
                    e.Cancel = true;
                    e.Reason = LocalizedStrings.GetString("SameNameExist");
                }
                ignoreCommit = !ignoreCommit;
            }
            if (e.PropertyInfo.Name == "CeilingTolerance" || e.PropertyInfo.Name == "FloorTolerance")
            {
                // Both tolerances are read from the activity rather than from e.Value and are
                // unboxed as double, so both properties must hold doubles. Example: ceiling 5 with
                // floor -1 turns RemoveSliver off, while ceiling 5 with floor 1 turns it on.
                object ceilingToleranceObj = getPropValue("CeilingTolerance");
                object floorToleranceObj = getPropValue("FloorTolerance");
                if (ceilingToleranceObj != null && floorToleranceObj != null)
                {
                    double ceilingTolerance = (double) ceilingToleranceObj;
                    double floorTolerance = (double) floorToleranceObj;
                    if (ceilingTolerance == -1 || floorTolerance == -1)
                    {
                        activity.RemoveSliver = false;
                        return;
                    }
                    activity.RemoveSliver = true;
                }
            }
        }

        /// <summary>
        /// Runs once the host has built its property controls. It hooks key filtering on the three
        /// tolerance boxes, applies the overlay type rules, and then restores the combo box
        /// selection from activity.OverlayType. The restore must follow refreshOverlayTypeComboBox,
        /// which resets the selection to index 0. It relies on the combo box items being in
        /// OverlayType enum order.
        /// </summary>
        void inputEditor_PropertiesInitialized(object sender, EventArgs e)
        {
            MapInputEditor inputEditor = sender as MapInputEditor;
            if (inputEditor == null)
                return;
            TrackKeysInTextBox(inputEditor, "CeilingTolerance");
            TrackKeysInTextBox(inputEditor, "FloorTolerance");
            TrackKeysInTextBox(inputEditor, "LengthTolerance");

            refreshOverlayTypeComboBox();

            #region add OverlayType dependency
            PropertyInfo overlayTypePropInfo = ActivityHelper.GetPropertyInfo(activity.GetType().GetProperties(), "OverlayType");
            ComboBox overlayTypeComboBox = parentWindow.PropertyControls[overlayTypePropInfo] as ComboBox;
            if (overlayTypeComboBox != null)
            {
                overlayTypeComboBox.SelectedIndex = (int)activity.OverlayType;
            }
            #endregion
        }

        /// <summary>
        /// Track key event for the textbox of floor tolerance or ceiling tolerance
        /// </summary>
        /// <param name="propName"></param> floor tolerance or ceiling tolerance
        /// <param name="inputEditor"></param> UI
        private void TrackKeysInTextBox(MapInputEditor inputEditor, string propName)
        {
            // Looks up the host's text box for a tolerance property; if it is missing or is not a
            // TextBox, nothing is hooked. LengthTolerance uses the shared OverlayUtils filters.
            // Ceiling and floor use this class's sliver filters plus a check of the pair when
            // focus leaves.
            PropertyInfo tolerancePropInfo = ActivityHelper.GetPropertyInfo(activity.GetType().GetProperties(), propName);
            if (tolerancePropInfo != null && inputEditor.PropertyControls.ContainsKey(tolerancePropInfo))
            {
                TextBox textBox = inputEditor.PropertyControls[tolerancePropInfo] as TextBox;
                if (textBox != null)
                {
                    if (propName.Equals("LengthTolerance"))
                    {
                        textBox.KeyDown += new KeyEventHandler(textBox_KeyDown);
                        textBox.TextChanged += new TextChangedEventHandler(textBox_TextChanged);
                    }
                    else
                    {
                        textBox.KeyDown += new KeyEventHandler(sliverTextBox_KeyDown);
                        textBox.TextChanged += new TextChangedEventHandler(sliverTextBox_TextChanged);
                        textBox.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(textBox_LostFocus);
                    }
                }
            }
        }

        void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Delegates length tolerance key filtering to OverlayUtils.
            OverlayUtils.ToleranceTextBox_KeyDown(sender, e);
        }

        void sliverTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Key filter for ceiling and floor tolerance; setting Handled to true swallows the
            // key. Digits pass, and a decimal point passes only if the text has none. A minus
            // passes only once, and a plus only right after e or E when there is no plus yet. Alt
            // combinations and Tab pass, and other keys are swallowed. Example: typing 1, e, +
            // builds 1e+, but a second + is blocked.
            TextBox textBox = sender as TextBox;

            if ((e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || e.Key == Key.Decimal)
            {
                if (textBox.Text.Contains(".") && e.Key == Key.Decimal)
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
                return;
            }
            // Top-row digits and the period count only without Shift. With Shift they fall through
            // the later tests and end up swallowed.
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key == Key.OemPeriod))
            {
                if (e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
                {
                    if (textBox.Text.Contains(".") && e.Key == Key.OemPeriod)
                    {
                        e.Handled = true;
                    }
                    else
                    {
                        e.Handled = false;
                    }
                    return;
                }
            }
            if (e.Key == Key.OemMinus || e.Key == Key.Subtract)
            {
                if (textBox.Text.Contains("-"))
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
                return;
            }
            if (e.Key == Key.OemPlus || e.Key == Key.Add)
            {
                // The plus is accepted only as an exponent sign: with text 2e it passes, while
                // with text 2 or 2e+ it is blocked.
                if (textBox.Text.Contains("+") || (!textBox.Text.EndsWith("e") && !textBox.Text.EndsWith("E")))
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
                return;
            }
            if (e.Key == Key.E)
            {
                // Only one exponent marker is allowed, and none once the text starts with a minus.
                if (textBox.Text.Contains("e") || textBox.Text.Contains("E") || textBox.Text.StartsWith("-"))
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
                return;
            }
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Alt || e.Key == Key.Tab)
            {
                e.Handled = false;
                return;
            }
            e.Handled = true;
        }

        void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Delegates length tolerance text checking to OverlayUtils.
            OverlayUtils.ToleranceTextBox_TextChanged(sender, e);
        }

        /// <summary>
        /// Check for the validity of the floor/ceiling input
        /// </summary>
        /// <param name="sender"></param> TextBox x
        /// <param name="e"></param> TextChanged event
        void sliverTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Backs up the key filter and also sees text that arrives without key presses, such as
            // pasted text. When text was added, the whole text must be a non-negative number,
            // exactly -1, a lone minus, or an unfinished exponent. Otherwise the inserted
            // characters are removed and the caret returns to where they started.
            TextBox txt = sender as TextBox;
            TextChange[] changeArray = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(changeArray, 0);
            int offset = changeArray[0].Offset;
            if (changeArray[0].AddedLength > 0)
            {
                double mmm = 0;
                // && binds tighter than ||, so this reads: (not a number and not an allowed
                // partial form) or starts with e or E or is negative other than -1. A failed parse
                // leaves mmm at 0, so the last clause fires only on parsed values. Examples: -1 is
                // kept, -2 is undone, 1e- is kept, e5 is undone.
                if (!double.TryParse(txt.Text, out mmm) && 
                    !txt.Text.Equals("-") && 
                    !txt.Text.EndsWith("e-") && 
                    !txt.Text.EndsWith("E-") && 
                    !txt.Text.EndsWith("+") && 
                    !txt.Text.EndsWith("e") && 
                    !txt.Text.EndsWith("E") || 
                    txt.Text.StartsWith("e") ||
                    txt.Text.StartsWith("E") ||
                    (mmm < 0 && mmm !=-1))
                {
                    // Only the first change in the event is undone; its Offset and AddedLength
                    // give where it was inserted.
                    txt.Text = txt.Text.Remove(offset, changeArray[0].AddedLength);
                    txt.Select(offset, 0);
                }
            }
        }

        /// <summary>
        /// When a ceiling or floor box loses focus, both texts are checked together and written to
        /// the activity only as a valid pair. If either is empty, nothing happens. If either does
        /// not parse, a dialog is shown and both boxes revert to the activity's values. A -1 on
        /// either side skips the order test; otherwise a ceiling below the floor shows the dialog
        /// and reverts only the box that lost focus. Example: ceiling 2 with floor 5 is rejected,
        /// while ceiling -1 with floor 5 is stored.
        /// </summary>
        void textBox_LostFocus(object sender, RoutedEventArgs e)
        {
            PropertyInfo ceilingTolerancePropInfo = ActivityHelper.GetPropertyInfo(activity.GetType().GetProperties(), "CeilingTolerance");
            PropertyInfo floorTolerancePropInfo = ActivityHelper.GetPropertyInfo(activity.GetType().GetProperties(), "FloorTolerance");
            if (ceilingTolerancePropInfo != null && floorTolerancePropInfo != null && parentWindow.PropertyControls.ContainsKey(ceilingTolerancePropInfo)
                && parentWindow.PropertyControls.ContainsKey(floorTolerancePropInfo))
            {
                TextBox ceilingTolTextBox = parentWindow.PropertyControls[ceilingTolerancePropInfo] as TextBox;
                TextBox floorTolTextBox = parentWindow.PropertyControls[floorTolerancePropInfo] as TextBox;
                if (ceilingTolTextBox != null && floorTolTextBox != null)
                {
                    if (string.IsNullOrEmpty(ceilingTolTextBox.Text) || string.IsNullOrEmpty(floorTolTextBox.Text))
                    {
                        return;
                    }
                    double ceilingValue;
                    double floorValue;
                    if (!double.TryParse(ceilingTolTextBox.Text, out ceilingValue) ||
                        !double.TryParse(floorTolTextBox.Text, out floorValue))
                    {
                        OverlayUtils.ShowInvalidValueDlg();
                        ceilingTolTextBox.Text = activity.CeilingTolerance.ToString();
                        floorTolTextBox.Text = activity.FloorTolerance.ToString();
                        return;
                    }

                    if ((ceilingValue != -1) && (floorValue != -1) && ceilingValue < floorValue)
                    {
                        OverlayUtils.ShowInvalidValueDlg();
                        if (sender == ceilingTolTextBox)
                            ceilingTolTextBox.Text = activity.CeilingTolerance.ToString();
                        else
                            floorTolTextBox.Text = activity.FloorTolerance.ToString();
                    }
                    else
                    {
                        activity.CeilingTolerance = ceilingValue;
                        activity.FloorTolerance = floorValue;
                    }
                }
            }
        }

        #region helper functions, they are mostly the functions that involve strings related to activity (ie. "SourceFeatureClass")
        /// <summary>
        /// Make (FeatureSource) editor readonly
        /// </summary>
        /// <param name="featureSourceName"></param> feature souce name
        /// <param name="clearValue"></param> should the text box be reset
        private void disableFeatureSourceControl(string featureSourceName, bool clearValue)
        {
            // Calls ShowExpression with false on the BindEditor registered for the named feature
            // source, passing clearValue through. Nothing happens if no BindEditor is registered.
            BindEditor bindEditor = getBindEditorForFeatureSource(featureSourceName);
            if (bindEditor != null)
            {
                bindEditor.ShowExpression(false, clearValue);
            }
        }

        private void setFeatureSourceControlValue(string featureSourceName, object value)
        {
            // Shows the value's text in the feature source BindEditor and switches it to
            // expression display without clearing. updateControls uses it when a picker reports a
            // feature source change.
            BindEditor bindEditor = getBindEditorForFeatureSource(featureSourceName);
            if (bindEditor != null)
            {
                bindEditor.BindTextBox.Text = ReflectionUtils.GetPropertyValue(value);
                bindEditor.ShowExpression(true, false);
            }
        }

        private BindEditor getBindEditorForFeatureSource(string featureSourceName)
        {
            // Returns null when the host has no control for the property or that control is not a
            // BindEditor, and callers then update nothing. It reads parentWindow directly, so a
            // host must already be set.
            PropertyInfo sourceLayerPropInfo = ActivityHelper.GetPropertyInfo(activity.GetType().GetProperties(), featureSourceName);
            if (parentWindow.PropertyControls.ContainsKey(sourceLayerPropInfo))
            {
                return parentWindow.PropertyControls[sourceLayerPropInfo] as BindEditor;
            }
            return null;
        }

        private void RefreshComboBox(ComboBox overlayTypeComboBox, bool enabled)
        {
            // Sets every item's enabled state at once; the items must be ComboBoxItem objects for
            // the foreach cast to succeed. The overlay type rules call it first and then adjust
            // single items.
            foreach (ComboBoxItem item in overlayTypeComboBox.Items)
            {
                item.IsEnabled = enabled;
            }
        }

        private void refreshOverlayFeatureClassLayerEditor(string PropName)
        {
            // Enables the overlay picker for the given property and filters it through
            // OverlayUtils.GenerateGeomFilter by the cached source geometry, so m_sourceGeomType
            // must be updated before the call. The property must be registered as a BindEditor
            // wrapping a FeatureClassLayerEditor. For OverlayLayer, expression display is turned
            // off on that editor. Otherwise the overlay property names are set and expression
            // display is turned off on it and on the OverlayFeatureSource BindEditor.
            PropertyInfo propInfo = ActivityHelper.GetPropertyInfo(activity.GetType().GetProperties(), PropName);
            BindEditor bindEditor = parentWindow.PropertyControls[propInfo] as BindEditor;
            FeatureClassLayerEditor fclEditor = bindEditor.CustomEditor.Editor as FeatureClassLayerEditor;
            fclEditor.IsEnabled = true;
            fclEditor.GeomFilter = OverlayUtils.GenerateGeomFilter(m_sourceGeomType);
            if (PropName.Equals(overlayLayerName))
            {
                fclEditor.LayerPropertyName = overlayLayerName;
                fclEditor.FeatureClassPropertyName = sourceFeatureClassName;
                fclEditor.FeatureSourcePropertyName = sourceFeatureSourceName;
                bindEditor.ShowExpression(false, false);
            }
            else // for overlayFeatureClass editor
            {
                fclEditor.FeatureClassPropertyName = overlayFeatureClassName;
                fclEditor.FeatureSourcePropertyName = overlayFeatureSourceName;
                fclEditor.LayerPropertyName = overlayLayerName;
                propInfo = ActivityHelper.GetPropertyInfo(activity.GetType().GetProperties(), overlayFeatureSourceName);
                BindEditor bindEditor2 = parentWindow.PropertyControls[propInfo] as BindEditor;
                FeatureClassLayerEditor fclEditor2 = bindEditor.CustomEditor.Editor as FeatureClassLayerEditor;
                fclEditor2.IsEnabled = true;
                bindEditor2.ShowExpression(false, false);
                bindEditor.ShowExpression(false, false);
            }
        }

        /// <summary>
        /// refresh operation type combo box according to the geom types of source and overlay layer
        /// </summary>
        private void refreshOverlayTypeComboBox()
        {
            // Resets the selection to index 0 and re-enables items by the cached geometry types,
            // indexing items by OverlayType values. If either type is unknown, or the source is
            // neither points nor lines, everything is enabled. Point sources, and line sources
            // over non-line overlays, lose Union, Eliminate and CreateNew. Example: source (Lines)
            // with overlay (Lines) disables every item, then re-enables Split alone.
            PropertyInfo overlayTypePropInfo = ActivityHelper.GetPropertyInfo(activity.GetType().GetProperties(), "OverlayType");
            // Requires a host and a combo box registered for OverlayType.
            ComboBox comboBox = parentWindow.PropertyControls[overlayTypePropInfo] as ComboBox;
            comboBox.SelectedIndex = 0;
            if (string.IsNullOrEmpty(m_sourceGeomType) || string.IsNullOrEmpty(m_overlayGeomType))
            {
                RefreshComboBox(comboBox, true);
            }
            else if (m_sourceGeomType.Equals("(Points)"))
            {
                RefreshComboBox(comboBox, true);
                ComboBoxItem item1 = (ComboBoxItem)comboBox.Items[(int)OverlayType.Union];
                ComboBoxItem item2 = (ComboBoxItem)comboBox.Items[(int)OverlayType.Eliminate];
                ComboBoxItem item3 = (ComboBoxItem)comboBox.Items[(int)OverlayType.CreateNew];

                item1.IsEnabled = false;
                item2.IsEnabled = false;
                item3.IsEnabled = false;
            }
            else if (m_sourceGeomType.Equals("(Lines)"))
            {
                // For line sources the overlay geometry chooses between the Split-only set and the
                // restricted set.
                if (m_overlayGeomType.Equals("(Lines)"))
                {
                    RefreshComboBox(comboBox, false);
                    ComboBoxItem item = (ComboBoxItem)comboBox.Items[(int)OverlayType.Split];
                    item.IsEnabled = true;
                }
                else
                {
                    RefreshComboBox(comboBox, true);
                    ComboBoxItem item1 = (ComboBoxItem)comboBox.Items[(int)OverlayType.Union];
                    ComboBoxItem item2 = (ComboBoxItem)comboBox.Items[(int)OverlayType.Eliminate];
                    ComboBoxItem item3 = (ComboBoxItem)comboBox.Items[(int)OverlayType.CreateNew];

                    item1.IsEnabled = false;
                    item2.IsEnabled = false;
                    item3.IsEnabled = false;
                }
            }
            else
            {
                RefreshComboBox(comboBox, true);
            }
        }

        /// <summary>
        /// Refresh unit type tool strip menu and tolerance the length tolerance textbox of the sliver query definer control
        /// </summary>
        /// <param name="featureSource">feature source path</param>
        private void refreshUnitControls(string featureSource)
        {
            // Asks OverlayUtils for the length unit, area unit and default tolerance of the
            // feature source path. It then writes them into whichever of the LengthTolerance text
            // box, SliverUnit combo box and OrdinateUnit combo box the host has registered,
            // skipping any that are missing.
            AreaUnitType areaType;
            LengthUnitType ltUnitType;
            double defaultTolerance;
            OverlayUtils.GetSourceUnitTypeFromFeatureSource(featureSource,
                out ltUnitType, out areaType, out defaultTolerance);

            PropertyInfo lengthPropInfo = ActivityHelper.GetPropertyInfo(activity.GetType().GetProperties(), "LengthTolerance");
            TextBox textBox = null;
            if (parentWindow.PropertyControls.ContainsKey(lengthPropInfo))
            {
                textBox = parentWindow.PropertyControls[lengthPropInfo] as TextBox;
            }
            if (textBox != null)
            {
                textBox.Text = defaultTolerance.ToString();
            }

            // set the value of the unit menu
            PropertyInfo sliverUnitPropInfo = ActivityHelper.GetPropertyInfo(activity.GetType().GetProperties(), "SliverUnit");
            ComboBox areaComboBox = null;
            if (parentWindow.PropertyControls.ContainsKey(sliverUnitPropInfo))
            {
                areaComboBox = parentWindow.PropertyControls[sliverUnitPropInfo] as ComboBox;
            }

            if (areaComboBox != null)
            {
                // The unit enum values serve as combo box indices, so the items must be listed in
                // enum order.
                areaComboBox.SelectedIndex = (int)areaType;
            }

            PropertyInfo ltUnitPropInfo = ActivityHelper.GetPropertyInfo(activity.GetType().GetProperties(), "OrdinateUnit");
            ComboBox ltComboBox = null;
            if (parentWindow.PropertyControls.ContainsKey(ltUnitPropInfo))
            {
                ltComboBox = parentWindow.PropertyControls[ltUnitPropInfo] as ComboBox;
            }

            if (ltComboBox != null)
            {
                ltComboBox.SelectedIndex = (int)ltUnitType;
            }
        }

        #endregion
        #endregion
    }
}
