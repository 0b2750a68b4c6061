/*
 * A WPF user control that edits an activity property by letting the user pick a feature class or
 * layer from a DataLayerComboBoxTree, then reports the resulting values through
 * OnPropertyValueChanged. The constructor keeps the activity, property info and current value. On
 * Loaded, the current value is shown as combo text, with inLoad set so that selection events
 * raised meanwhile are ignored. Setting one of the three property-name properties builds the tree,
 * creating an empty geometry filter the first time. Each later selection stores a new property
 * value and geometry type, then raises one event for each target property (feature class, feature
 * source and layer), looking each up by name on the activity type, so those names must be set
 * before the user selects.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Windows;

using System.Reflection;
using System.Workflow.ComponentModel;
using Autodesk.Gis.Map.UI;
using Autodesk.Gis.Map.Workflow.Services;

namespace Autodesk.Gis.Map.Workflow.ComponentModel.UITypeEditors
{
    /// <summary>
    /// Interaction logic for FeatureClassLayerEditor.xaml
    /// </summary>

    public partial class FeatureClassLayerEditor : System.Windows.Controls.UserControl, IUITypeEditorControl
    {
        #region Public enums
        /// <summary>
        /// enums were used to mark the combobox content (show what)
        /// </summary>
        [Flags]
        public enum Show
        {
            /// <summary>
            /// to show feature classes 
            /// </summary>
            ShowFeatureClassesOnly = 1,
            /// <summary>
            /// to show layers
            /// </summary>
            ShowLayersOnly = 2,
            /// <summary>
            /// to show feature classes and layers
            /// </summary>
            ShowFeatureClassesAndLayers = 3
        }
        #endregion

        #region Private membervariables
        /// <summary>
        /// Which kinds of entries the combo box should list; it defaults to layers. Because Show is
        /// a flags enum, 3 is the union of 1 and 2.
        /// </summary>
        private Show displayWhat = Show.ShowLayersOnly;
        #endregion

        #region Private membervariables
        /// <summary>
        /// Current value of the edited property. It starts as the value passed in and is then
        /// replaced by a selection string such as "S:T@F" or by a layer display name.
        /// </summary>
        private object propValue;
        PropertyInfo propInfo;
        Activity activity;

        /// <summary>
        /// True only while the Loaded handler writes the combo text, so that OnSelectionChanged
        /// ignores any selection events raised during that write.
        /// </summary>
        bool inLoad;
        /// <summary>
        /// Names of the activity properties that receive the feature class, feature source and
        /// layer values; they are looked up on the activity type each time a selection is made.
        /// </summary>
        string featureClassPropertyName;
        string featureSourcePropertyName;
        string layerPropertyName;

        /// <summary>
        /// Geometry type of the last selected feature class or layer; it stays null until a
        /// selection is made.
        /// </summary>
        string geomType;
        /// <summary>
        /// Geometry filter handed to the tree. If nothing was assigned through GeomFilter, the
        /// first property-name setter creates it as an empty collection.
        /// </summary>
        StringCollection geomFilter;
        #endregion

        #region Public event definition
        /// <summary>
        /// The value is edited and changed 
        /// </summary>
        public event PropertyValueChangeHandler OnPropertyValueChanged;
        #endregion

        #region Ctor
        /// <summary>
        /// The tree is not filled here; it is built only when one of the property-name setters
        /// runs.
        /// </summary>
        public FeatureClassLayerEditor(Activity activity, PropertyInfo propInfo, object propValue)
            : base()
        {
            this.InitializeComponent();

            this.propValue = propValue;
            this.propInfo = propInfo;
            this.activity = activity;

            //Autoexpand must be false, otherwise the combobox will not work in WF correctly.
            this.dataLayerComboBox.AutoExpand = false;

            // All value updates come from selection changes, which the handler turns into
            // OnPropertyValueChanged events.
            this.dataLayerComboBox.SelectionChanged += OnSelectionChanged;
            // The current value can be shown only once the control is loaded, so that work is
            // deferred to the Loaded handler.
            this.Loaded += new RoutedEventHandler(FeatureClassLayerEditor_Loaded);
        }
        #endregion

        #region Public Members
        public DataLayerComboBoxTree DataLayerComboBox
        {
            get { return dataLayerComboBox; }
        }

        public Show DisplayWhat
        {
            get { return displayWhat; }
            set { displayWhat = value; ; }
        }

        public object PropertyValue
        {
            get { return propValue; }
        }

        /// <summary>
        /// Rebuilds the tree with feature-class items filtered by geomFilter. SetImageList runs
        /// only when geomFilter is still null, which is the first setter call when GeomFilter was
        /// never assigned.
        /// </summary>
        public string FeatureClassPropertyName
        {
            get { return featureClassPropertyName; }
            set
            {
                featureClassPropertyName = value;
                if (geomFilter == null)
                {
                    geomFilter = new StringCollection();
                    dataLayerComboBox.InitializeTreeWithGeomType(geomFilter, (int)QualifiedDataName.Type.FeatureClass);
                    dataLayerComboBox.SetImageList();
                }
                else
                {
                    dataLayerComboBox.InitializeTreeWithGeomType(geomFilter, (int)QualifiedDataName.Type.FeatureClass);
                }
            }
        }

        /// <summary>
        /// Same tree set-up as FeatureClassPropertyName, also using the feature-class type. If
        /// several setters run, each one rebuilds the tree.
        /// </summary>
        public string FeatureSourcePropertyName
        {
            get { return featureSourcePropertyName; }
            set
            {
                featureSourcePropertyName = value; 
                if (geomFilter == null)
                {
                    geomFilter = new StringCollection();
                    dataLayerComboBox.InitializeTreeWithGeomType(geomFilter, (int)QualifiedDataName.Type.FeatureClass);
                    dataLayerComboBox.SetImageList();
                }
                else
                {
                    dataLayerComboBox.InitializeTreeWithGeomType(geomFilter, (int)QualifiedDataName.Type.FeatureClass);
                }
            }
        }

        /// <summary>
        /// Unlike the other two setters, this one builds the tree with the feature-source type. The
        /// last setter to run therefore decides which type the tree shows.
        /// </summary>
        public string LayerPropertyName
        {
            get { return layerPropertyName; }
            set
            {
                layerPropertyName = value; 
                if (geomFilter == null)
                {
                    geomFilter = new StringCollection();
                    dataLayerComboBox.InitializeTreeWithGeomType(geomFilter, (int)QualifiedDataName.Type.FeatureSource);
                    dataLayerComboBox.SetImageList();
                }
                else
                {
                    dataLayerComboBox.InitializeTreeWithGeomType(geomFilter, (int)QualifiedDataName.Type.FeatureSource);
                }
            }
        }

        public string GeomType
        {
            get { return geomType; }
        }

        /// <summary>
        /// Assign this before any property-name setter so the tree is built with the filter.
        /// Assigning afterwards does not rebuild the tree, and a non-null value here makes the
        /// setters skip SetImageList.
        /// </summary>
        public StringCollection GeomFilter
        {
            get { return geomFilter; }
            set { geomFilter = value; }
        }
        #endregion

        /// <summary>
        /// Clears only the shown text; propValue and geomType keep their last values.
        /// </summary>
        public void ClearDataLayerComboBoxText()
        {
            dataLayerComboBox.Text = "";
        }

        #region Private Members
        /// <summary>
        /// Shows the current value as combo text unless it is null or an ActivityBind; a bound
        /// value is not put into the text. The finally block resets inLoad even if reading the
        /// value throws.
        /// </summary>
        private void FeatureClassLayerEditor_Loaded(object sender, RoutedEventArgs e)
        {
            this.inLoad = true;
            try 
            {
                if (this.propValue != null)
                {
                       if (!(this.propValue is ActivityBind))
                       {
                           this.dataLayerComboBox.Text = ReflectionUtils.GetPropertyValue(this.propValue);
                       }
                }
            }
            finally
            {
                this.inLoad = false;
            }
        }

        internal string GeneratePlatformFSUri(string internalUri)
        {
            if (internalUri.StartsWith("Library://") && internalUri.EndsWith(".FeatureSource"))
            {
                return internalUri;
            }
            else
            {
                internalUri = internalUri.Replace("\\", "/");
                internalUri = internalUri.Replace(":", "$");
                internalUri = "Library://" + internalUri + ".FeatureSource";
                return internalUri;
            }
        }
        #endregion
        #region Support methods
        /// <summary>
        /// Raises two change events in order. The first carries the feature class as
        /// "schema:table", the second the feature source as a Library id. Passing three empty
        /// strings clears both properties, which the layer branch of OnSelectionChanged relies on.
        /// </summary>
        private void setFeatureClassAndFeatureSource(string fcSchema, string fcValue,
        string fsValue)
        {
            PropertyInfo[] propInfos = activity.GetType().GetProperties();
            string fc = string.Empty;
            // Both parts are required: schema "S" with table "T" gives "S:T", but a missing schema
            // leaves the value empty rather than "T".
            if (!string.IsNullOrEmpty(fcSchema) && !string.IsNullOrEmpty(fcValue))
            {
                fc = fcSchema + ":" + fcValue;
            }
            PropertyInfo fcPropInfo = ActivityHelper.GetPropertyInfo(propInfos, this.featureClassPropertyName);
            // Each raise checks for subscribers; with none, the values are computed but nothing is
            // reported.
            if (OnPropertyValueChanged != null)
            {
                OnPropertyValueChanged(this, new PropertyEventArgs(fcPropInfo, fc));
            }

            string fsUri = string.Empty;
            if (!string.IsNullOrEmpty(fsValue))
            {
                fsUri = GeneratePlatformFSUri(fsValue);
            }

            PropertyInfo fsPropInfo = ActivityHelper.GetPropertyInfo(propInfos, this.featureSourcePropertyName);
            if (OnPropertyValueChanged != null)
            {
                OnPropertyValueChanged(this, new PropertyEventArgs(fsPropInfo, fsUri));
            }
        }
        #endregion Support Methods

        #region Event Handling
        /// <summary>
        /// Turns the picked tree node into property values. A feature class sets the feature class
        /// and feature source and clears the layer. A layer sets the layer name and clears the
        /// feature class and feature source, so only one kind of target is filled at a time. Other
        /// node types raise nothing.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            // Skips the selection events that occur while Loaded writes the current value.
            if (this.inLoad)
                return;

            QualifiedDataName selectedDataName = this.dataLayerComboBox.SelectedDataName;
            if (selectedDataName == null)
                return;
            PropertyInfo[] propInfos = activity.GetType().GetProperties();
            switch (selectedDataName.DataNameType)
            {
                case QualifiedDataName.Type.FeatureClass:
                    FeatureClassDataName fcDataName = selectedDataName as FeatureClassDataName;
                    // Combines all three parts, using the raw feature source rather than the
                    // Library id; schema "S", table "T" and source "F" give "S:T@F".
                    propValue = fcDataName.Schema + ":" + fcDataName.DataTable + "@" + fcDataName.FeatureSource;
                    geomType = fcDataName.GeomType;
                    // The feature class and feature source events go out before the layer is
                    // cleared.
                    setFeatureClassAndFeatureSource (fcDataName.Schema, fcDataName.DataTable, fcDataName.FeatureSource);
                    PropertyInfo layPropInfo = ActivityHelper.GetPropertyInfo(propInfos, this.layerPropertyName);
                    if (OnPropertyValueChanged != null)
                    {
                        OnPropertyValueChanged(this, new PropertyEventArgs(layPropInfo, string.Empty));
                    }
                    break;
                case QualifiedDataName.Type.Layer:
                    LayerDataName layerDataName = selectedDataName as LayerDataName;
                    propValue = layerDataName.DisplayName;
                    geomType = layerDataName.GeomType;
                    PropertyInfo layerPropInfo = ActivityHelper.GetPropertyInfo(propInfos, this.layerPropertyName);
                    if (OnPropertyValueChanged != null)
                    {
                        OnPropertyValueChanged(this, new PropertyEventArgs(layerPropInfo, layerDataName.DisplayName));
                    }
                    // This runs after the layer event, so listeners see the layer name first and
                    // then the empty feature class and feature source.
                    setFeatureClassAndFeatureSource(string.Empty, string.Empty, string.Empty);
                    break;
            }
        }

        #endregion
    }
}
