/*
 * Runs an overlay analysis such as an intersect between two inputs and writes the result to an
 * output file. The inputs are either two named map layers or two feature classes, each with its
 * own feature source. Inputs that other activities can bind to are kept in dependency properties,
 * while the remaining settings live in plain fields that the constructor gives defaults. At run
 * time SubExecute finds the source's feature source and reads its units from it. It converts the
 * tolerances into those units, may ask before an existing output file is overwritten, and then
 * calls the native overlay in layer mode or feature-class mode. In the designer, a verb and
 * AddOverlayLayerActivity add a connect activity bound to OutputFile, followed by an add-layer
 * activity bound to that connection's Id, so that the output can be loaded as a layer.
 * DisplayParameters and DisplayImage supply the designer's summary of the configured overlay.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Text;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.Activities;
using System.Workflow.Activities.Rules;
using Autodesk.Gis.Map.Workflow.Activities.GeoProcessingActivities;
using Autodesk.Gis.Map.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.Resource;
using Autodesk.Gis.Map.Workflow.HostService;
using System.Windows;
using Autodesk.Gis.Map.Workflow.ComponentModel.UITypeEditors;
using System.IO;
using DependencyProperty = System.Workflow.ComponentModel.DependencyProperty;

// <summary>
// The namespace of the custom Map Activities.
// This namespace contains all of the Map Activities for manipulating maps.
// </summary>
namespace Autodesk.Gis.Map.Workflow.Activities
{
    /// <summary>
    /// A Map workflow activity that performs an analytical overlay, (for example, intersect), 
    /// of two features, (input data 1 and input data 2), to produce a new output feature. 
    /// </summary>
    [Description("Performs an overlay analysis")]
    [ToolboxBitmap(typeof(Overlay), "Resources.perform_an_overlay_analysis.ico")]
    [Designer(typeof(OverlayActivityDesigner), typeof(IDesigner))]
    [ToolboxItem(typeof(OverlayToolboxItem))]
    public class Overlay : MapSequence
    {
        /// <summary>
        /// The string inputs are registered as dependency properties so that they can hold an
        /// ActivityBind to another activity's property; DisplayParameters uses IsBindingSet on
        /// these same fields to mark bound values. SourceLayer and OverlayLayer together select
        /// layer mode at run time, but only when both are non-empty.
        /// </summary>
        public static DependencyProperty SourceLayerProperty = DependencyProperty.Register("SourceLayer", typeof(String), typeof(Overlay));     
        public static DependencyProperty OverlayLayerProperty = DependencyProperty.Register("OverlayLayer", typeof(String), typeof(Overlay)); 
        /// <summary>
        /// The feature source pair is used in feature-class mode. SourceFeatureSource is also read
        /// first by _GetFeatureSource, which looks up the source units for tolerance conversion.
        /// </summary>
        public static DependencyProperty SourceFeatureSourceProperty = DependencyProperty.Register("SourceFeatureSource", typeof(String), typeof(Overlay));
        public static DependencyProperty OverlayFeatureSourceProperty = DependencyProperty.Register("OverlayFeatureSource", typeof(String), typeof(Overlay));
        /// <summary>
        /// Feature class values are split at the first colon in SubExecute: the text before it is
        /// passed as the class name and the text after it as the schema name, so "A:B" gives class
        /// "A" and schema "B". A value with no colon makes IndexOf return -1, and Substring then
        /// throws.
        /// </summary>
        public static DependencyProperty SourceFeatureClassProperty = DependencyProperty.Register("SourceFeatureClass", typeof(String), typeof(Overlay));
        public static DependencyProperty OverlayFeatureClassProperty = DependencyProperty.Register("OverlayFeatureClass", typeof(String), typeof(Overlay));
        /// <summary>
        /// OutputFile is the target of the overlay. Its extension also decides which provider
        /// string the generated connect activities get, and it is the source property those
        /// activities bind their FileName to.
        /// </summary>
        public static DependencyProperty OutputFileProperty = DependencyProperty.Register("OutputFile", typeof(String), typeof(Overlay)); 
        /// <summary>
        /// Only AddOverlayLayerActivity reads OutputLayerName, and it is applied there only when it
        /// is non-empty.
        /// </summary>
        public static DependencyProperty OutputLayerNameProperty = DependencyProperty.Register("OutputLayerName", typeof(String), typeof(Overlay));
        
        /// <summary>
        /// These settings are plain fields, not dependency properties, so they cannot be bound.
        /// Their starting values come from the field initializers and the constructor.
        /// </summary>
        private OverlayType m_overlayType;
        /// <summary>
        /// Defaults to true. When false, SubExecute replaces both sliver bounds with -1.0 before
        /// calling the overlay.
        /// </summary>
        private bool m_removeSliver = true;
        /// <summary>
        /// Defaults to true. When set, SubExecute checks whether the output file exists and
        /// validates its name before running the overlay.
        /// </summary>
        private bool m_needToValidateOutputFile = true;
        private QualifiedDataName m_sourceQualifiedDataName;
        private QualifiedDataName m_overlayQualifiedDataName;
        /// <summary>
        /// Passed to the overlay as an int cast of the enum value.
        /// </summary>
        private OutputPropertiesType m_outputProperties;
        /// <summary>
        /// Entered in OrdinateUnit and converted to the source's length unit before use.
        /// </summary>
        private double m_lengthTolerance;
        /// <summary>
        /// The ceiling and floor are sliver area bounds entered in SliverUnit and converted to the
        /// source's area unit before use.
        /// </summary>
        private double m_ceiling;
        private double m_floor;
        private AreaUnitType m_sliverUnit;
        private LengthUnitType m_ordinateUnit;

        /// <summary>
        /// Every parameter property is hidden from the standard property grid through
        /// Browsable(false). Properties marked Visible are still persisted with the workflow's
        /// serialized form.
        /// </summary>
        [Browsable(false)]
        [MapWorkflowDisplayName("_SourceLayer")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Required Input Parameters")]
        [MapWorkflowDescription("SourceLayer")]
        public String SourceLayer
        {
            get
            {
                // Casts straight to String, so an unset property reads as null. DisplayParameters
                // guards against this before showing values.
                return (String)base.GetValue(SourceLayerProperty);
            }
            set
            {
                base.SetValue(SourceLayerProperty, value);
            }
        }

        [Browsable(false)]      
        [MapWorkflowDisplayName("_OverlayLayer")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Required Input Parameters")]
        [MapWorkflowDescription("OverlayLayer")]
        public String OverlayLayer
        {
            get
            {
                return (String)base.GetValue(OverlayLayerProperty);
            }
            set
            {
                base.SetValue(OverlayLayerProperty, value);
            }
        }

        /// <summary>
        /// In feature-class mode these properties take the place of the layer names.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(false)]
        [MapWorkflowDescription("SourceFeatureSource")]
        [Category("Required Input Parameters")]
        [MapWorkflowDisplayName("SourceFeatureSource")]
        public String SourceFeatureSource
        {
            get
            {
                return (String)base.GetValue(SourceFeatureSourceProperty);
            }
            set
            {
                base.SetValue(SourceFeatureSourceProperty, value);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(false)]
        [MapWorkflowDescription("OverlayFeatureSource")]
        [Category("Required Input Parameters")]
        [MapWorkflowDisplayName("OverlayFeatureSource")]
        public String OverlayFeatureSource
        {
            get
            {
                return (String)base.GetValue(OverlayFeatureSourceProperty);
            }
            set
            {
                base.SetValue(OverlayFeatureSourceProperty, value);
            }
        }

        [Browsable(false)]
        [MapWorkflowDisplayName("SourceFeatureClass")]       
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Required Input Parameters")]
        [MapWorkflowDescription("SourceFeatureClass")]
        public String SourceFeatureClass
        {
            get
            {
                return (String)base.GetValue(SourceFeatureClassProperty);
            }
            set
            {
                base.SetValue(SourceFeatureClassProperty, value);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(false)]
        [MapWorkflowDisplayName("OverlayFeatureClass")] 
        [MapWorkflowDescription("OverlayFeatureClass")] 
        [Category("Required Input Parameters")]
        public String OverlayFeatureClass
        {
            get
            {
                return (String)base.GetValue(OverlayFeatureClassProperty);
            }
            set
            {
                base.SetValue(OverlayFeatureClassProperty, value);
            }
        }       

        /// <summary>
        /// The file editor attribute configures a save-style file picker with a format filter.
        /// Bindable(true) lets the output path come from another activity.
        /// </summary>
        [Editor(typeof(FileUIEditor), typeof(UITypeEditor))]
        [FileUIEditorParameters("FileFormatFilter", "Save", true, true)]
        [Category("Required Input Parameters")]
        [Bindable(true)]
        [Browsable(false)]
        [MapWorkflowDisplayName("Out_putFile")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [MapWorkflowDescription("OutputFile")]
        public String OutputFile
        {
            get
            {
                return (String)base.GetValue(OutputFileProperty);
            }
            set
            {
                base.SetValue(OutputFileProperty, value);
            }
        }

        /// <summary>
        /// Backed by a plain field, so unlike the string inputs it cannot be bound. For the same
        /// reason DisplayParameters always reports IsBindingSet false for it.
        /// </summary>
        [Browsable(false)]
        [MapWorkflowDescription("TypeOfOverlay")]
        [MapWorkflowDisplayName("Overlay_Type")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Required Input Parameters")]
        public OverlayType OverlayType
        {
            get
            {
                return m_overlayType;
            }
            set
            {
                m_overlayType = value; 
            }
        }

        /// <summary>
        /// Hidden from designer serialization, so a value set here is not saved with the workflow
        /// markup.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public String OutputLayerName
        {
            get
            {
                return (String)base.GetValue(OutputLayerNameProperty);
            }
            set
            {
                base.SetValue(OutputLayerNameProperty, value);
            }
        }
        
        /// <summary>
        /// Selects which attribute properties the output carries. The value is passed to the native
        /// overlay as its integer enum value.
        /// </summary>
        [MapWorkflowDisplayName("OuputProperties")]
        [MapWorkflowDescription("DescriptionOfOuputProperties")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(false)] 
        [Category("Optional Input Parameters")]
        public OutputPropertiesType OutputProperties
        {
            get
            {
                return m_outputProperties;
            }
            set
            {
                m_outputProperties = value;
            }
        }
        
        [Category("Optional Input Parameters")]
        [Browsable(false)]   
        [MapWorkflowDisplayName("LengthTolerance")]      
        [MapWorkflowDescription("LengthTolerance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public double LengthTolerance
        {
            get
            {
                return m_lengthTolerance;
            }
            set
            {
                m_lengthTolerance = value;
            }
        }

        /// <summary>
        /// This is the sliver maximum, in SliverUnit area units. RemoveSliver being false overrides
        /// it with -1.0.
        /// </summary>
        [Browsable(false)]                 
        [Category("Optional Input Parameters")]       
        [MapWorkflowDisplayName("SliverMa_ximum")]
        [MapWorkflowDescription("SliverMaximum")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public double CeilingTolerance
        {
            get
            {
                return m_ceiling;
            }
            set
            {
                m_ceiling = value;
            }
        }

        /// <summary>
        /// This is the sliver minimum, in the same SliverUnit area units as the maximum.
        /// </summary>
        [Category("Optional Input Parameters")]        
        [MapWorkflowDisplayName("SliverMi_nimum")]
        [MapWorkflowDescription("SliverMinimum")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(false)]
        public double FloorTolerance
        {
            get
            {
                return m_floor;
            }
            set
            {
                m_floor = value;
            }
        }

        /// <summary>
        /// Both qualified data names are hidden from the grid, the input editor and serialization
        /// alike.
        /// </summary>
        [BrowsableInInputEditor(false)]    
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]      
        [Browsable(false)]        
        public QualifiedDataName SourceQualifiedDataName
        {
            get
            {
                return m_sourceQualifiedDataName;
            }
            set
            {
                m_sourceQualifiedDataName = value;
            }
        }

        [BrowsableInInputEditor(false)]
        [Browsable(false)]                      
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public QualifiedDataName OverlayQualifiedDataName
        {
            get
            {
                return m_overlayQualifiedDataName;
            }
            set
            {
                m_overlayQualifiedDataName = value;
            }
        }

        /// <summary>
        /// A single unit applies to both CeilingTolerance and FloorTolerance when SubExecute
        /// converts them.
        /// </summary>
        [Browsable(false)]
        [MapWorkflowDisplayName("SliverUnit")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [MapWorkflowDescription("SliverUnit")]
        [Category("Optional Input Parameters")]       
        public AreaUnitType SliverUnit
        {
            get
            {
                return m_sliverUnit;
            }
            set
            {
                m_sliverUnit = value;
            }
        }

        /// <summary>
        /// OrdinateUnit is the unit in which LengthTolerance was entered.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [MapWorkflowDescription("OrdinateUnit")]
        [Category("Optional Input Parameters")]
        [MapWorkflowDisplayName("OrdinateUnit")]
        [Browsable(false)]
        public LengthUnitType OrdinateUnit
        {
            get
            {
                return m_ordinateUnit;
            }
            set
            {
                m_ordinateUnit = value;
            }
        }

        /// <summary>
        /// Persisted with the workflow but hidden from the input editor. It turns sliver bounds on
        /// or off.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [BrowsableInInputEditor(false)]
        [Browsable(false)]
        public bool RemoveSliver
        {
            get
            {
                return m_removeSliver;
            }
            set
            {
                m_removeSliver = value;
            }
        }

        /// <summary>
        /// Turning this off skips both the overwrite prompt and the output name check in
        /// SubExecute.
        /// </summary>
        [Category("Optional Input Parameters")]        
        [MapWorkflowDisplayName("NeedToValidateOutputFile")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(false)]
        [MapWorkflowDescription("Need to validate output file name")]
        public bool NeedToValidateOutputFile
        {
            get { return m_needToValidateOutputFile; }
            set { m_needToValidateOutputFile = value; }
        }

        internal List<ActivityDesignerVerb> Verbs = new List<ActivityDesignerVerb>();
        /// <summary>
        /// Initializes an instance of Overlay.
        /// 
        /// Initial properties
        ///                Name        |  Value
        /// ---------------------------+------------------
        /// OverlayType                | Intersect
        /// </summary>
        public Overlay() : base()
        {
            // InitializeComponent runs before the defaults are applied, so Name is already
            // "Overlay" when DisplayName is set.
            InitializeComponent();

            // Defaults are intersect, feet for lengths, square feet for areas, and all output
            // properties.
            OverlayType = OverlayType.Intersect;
            OrdinateUnit = LengthUnitType.feet;
            SliverUnit = AreaUnitType.square_feet;
            OutputProperties = OutputPropertiesType.All;
            // OutputFile starts as an empty string rather than null, so the EndsWith checks in the
            // layer-creation methods do not fail on a fresh activity.
            OutputFile = string.Empty;
            DisplayName = LocalizedStrings.GetString("PerformAnOverlay");
        }

        /// <summary>
        /// Checks if Input Editor supported
        /// </summary>
        /// <returns>Returns whether Input Editor is supported</returns>
        public override bool IsInputEditorSupported()
        {
            // Returning true makes GetInputEditor the path used to edit this activity's
            // parameters.
            return true;
        }
       
        public override IInputEditor GetInputEditor()
        {
            // The editor receives this activity instance so that it can read and set the
            // properties above.
            OverlayPartialDataEditor Editor = new OverlayPartialDataEditor(this);
            return Editor;
        }

        /// <summary>
        /// To get the activity designer verbs that are added in the designer.
        /// </summary>
        /// <returns>A list of ActivityDesignerVerb.</returns>
        public override List<ActivityDesignerVerb> GetVerbs()
        {
            // Starts from the base class verbs and appends one more, so the inherited verbs stay
            // available.
            List<ActivityDesignerVerb> verbs = base.GetVerbs();

            // Define verb to add a new AddGisLayer activity
            MapActivityDesignerVerb addCreateLayerVerb = new MapActivityDesignerVerb(designer,
                    DesignerVerbGroup.Edit,
                    LocalizedStrings.GetString("AddGisLayer"),
                    new EventHandler(OnCreateLayer), typeof(AddGisLayer));
           
            // The verb is enabled and supported unconditionally, whatever the current OutputFile.
            addCreateLayerVerb.Enabled = true;
            addCreateLayerVerb.Supported = true;
            verbs.Add(addCreateLayerVerb);
            return verbs;
        }

        /// <summary>
        /// To create the workflow by adding Map activities upon completion of editing.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void OnCreateLayer(object sender, EventArgs e) 
        {
            // Builds the connect activity's display name by concatenating localized text around
            // the overlay type name.
            string displayName = LocalizedStrings.GetString("ConnectTo") + OverlayType.ToString() + LocalizedStrings.GetString("Output");
            // The new connect activity's FileName property is bound to this activity's OutputFile,
            // so it opens whatever file the overlay writes, even when that path is itself bound.
            ConnectToFdoDataStore connect = AddAndBindMapActivity<ConnectToFdoDataStore>(
                displayName, Overlay.OutputFileProperty.ToString(),
                ConnectToFdoDataStore.FileNameProperty);

            //Set the Provider name according to the ouput file extension
            if (this.OutputFile.EndsWith(".sdf"))
            {
                connect.ProviderName = "OSGeo.SDF.3.4";
            }
            else
            {
                connect.ProviderName = "OSGeo.SHP.3.4";
            }

            // The add-layer activity binds its Id to the Id of the connect activity just created,
            // linking it to that connection by the connect activity's Name.
            displayName = string.Format(LocalizedStrings.GetString("CreateOverlayLayer"), OverlayType.ToString());
            AddAndBindMapActivity<AddGisLayer>(connect.Name, displayName,
                ConnectToFdoDataStore.IdProperty.ToString(), AddGisLayer.IdProperty);
        }

        /// <summary>
        /// Builds the same connect and add-layer pair as OnCreateLayer, but through
        /// CreateAndBindProperties, and appends both to the end of the given workflow's Activities.
        /// </summary>
        public void AddOverlayLayerActivity(SequentialWorkflowActivity workflow)
        {
            string displayName = string.Format(LocalizedStrings.GetString("ConnectToOverlayOutput"), OverlayType.ToString());
            // The source of the binding is this activity's Name, so the new activity reads
            // OutputFile from this activity.
            ConnectToFdoDataStore connect = CreateAndBindProperties<ConnectToFdoDataStore>(Name, displayName,
                Overlay.OutputFileProperty.ToString(),
                ConnectToFdoDataStore.FileNameProperty);

            // This uses the same extension rule as OnCreateLayer: a path ending in ".sdf" gets the
            // SDF provider, and anything else gets SHP.
            if (this.OutputFile.EndsWith(".sdf"))
            {
                connect.ProviderName = "OSGeo.SDF.3.4";
            }
            else
            {
                connect.ProviderName = "OSGeo.SHP.3.4";
            }
            
            // The connect activity is added before the add-layer activity, so in a sequential
            // workflow it runs first and produces the Id the layer activity is bound to.
            workflow.Activities.Add(connect); 

            displayName = string.Format(LocalizedStrings.GetString("CreateOverlayLayer"), OverlayType.ToString());
            AddGisLayer addLayer = CreateAndBindProperties<AddGisLayer>(connect.Name, displayName,
                ConnectToFdoDataStore.IdProperty.ToString(), AddGisLayer.IdProperty);

            // A layer name is set only when OutputLayerName has text. Otherwise AddGisLayer keeps
            // whatever LayerName it already has.
            if (!string.IsNullOrEmpty(OutputLayerName))
            {
                addLayer.LayerName = OutputLayerName;
            }

            workflow.Activities.Add(addLayer);            
        }

        /// <summary>
        /// Creates a new activity of type T, gives it a display name, and binds one of its
        /// dependency properties to a property path on another activity named by
        /// sourceActivityName. The new activity is returned without being added to any workflow;
        /// that is left to the caller.
        /// </summary>
        public T CreateAndBindProperties<T>( string sourceActivityName, string newActivityDisplayName, 
            string sourceBindProperty, DependencyProperty targetBindProperty) where T : MapSequence, new()
        {
            MapSequence ms = new T(); 

            ms.DisplayName = newActivityDisplayName;
            // ActivityBind refers to the source by activity name and property path, so the binding
            // resolves only if an activity with that name is reachable when the workflow runs.
            ActivityBind boundProperty = new ActivityBind(sourceActivityName, sourceBindProperty);
            ms.SetBinding(targetBindProperty, boundProperty);

            // Called only after the binding is in place, on the new activity itself.
            ms.EvaluateOutputParameters();
            // The object was created as T, so this cast does not produce null.
            return ms as T; 
        }

        /// <summary>
        /// Rebuilds the list of required properties each time it is called. Clearing the list first
        /// keeps repeated calls from adding duplicate groups.
        /// </summary>
        protected override void InitializeValidation() 
        {
            validationInfo.RequiredProperties.Clear();
            // When PromptAtRuntime is set, no properties are registered as required, because their
            // values are supplied when the workflow runs.
            if (!PromptAtRuntime) 
            {
                // The first group holds the layer-mode requirements: both layer names, the overlay
                // type and the output file.
                ActivityValidationItems filePathValidationlist = new ActivityValidationItems();
                filePathValidationlist.Items.Add(new ActivityValidationItem("SourceLayer", typeof(string), LocalizedStrings.GetString("SourceLayerPropertyNotSet")));
                filePathValidationlist.Items.Add(new ActivityValidationItem("OverlayLayer", typeof(string), LocalizedStrings.GetString("OverlayLayerPropertyNotSet")));
                filePathValidationlist.Items.Add(new ActivityValidationItem("OverlayType", typeof(OverlayType), LocalizedStrings.GetString("OverlayTypePropertyNotSet")));
                filePathValidationlist.Items.Add(new ActivityValidationItem("OutputFile", typeof(String), LocalizedStrings.GetString("OutputFilePropertyNotSet")));

                // The second group holds the feature-class-mode requirements. It repeats
                // OverlayType and OutputFile, so each group lists everything that one input mode
                // needs.
                ActivityValidationItems featureClassValidationlist = new ActivityValidationItems();
                featureClassValidationlist.Items.Add(new ActivityValidationItem("SourceFeatureSource", typeof(string), LocalizedStrings.GetString("SourceFeatureSourcePropertyNotSet")));
                featureClassValidationlist.Items.Add(new ActivityValidationItem("OverlayFeatureSource", typeof(string), LocalizedStrings.GetString("OverlayFeatureSourcePropertyNotSet")));
                featureClassValidationlist.Items.Add(new ActivityValidationItem("SourceFeatureClass", typeof(string), LocalizedStrings.GetString("SourceFeatureClassPropertyNotSet")));
                featureClassValidationlist.Items.Add(new ActivityValidationItem("OverlayFeatureClass", typeof(string), LocalizedStrings.GetString("OverlayFeatureClassPropertyNotSet")));
                featureClassValidationlist.Items.Add(new ActivityValidationItem("OverlayType", typeof(OverlayType), LocalizedStrings.GetString("OverlayTypePropertyNotSet")));
                featureClassValidationlist.Items.Add(new ActivityValidationItem("OutputFile", typeof(string), LocalizedStrings.GetString("OutputFilePropertyNotSet")));

                validationInfo.RequiredProperties.Add(filePathValidationlist);
                validationInfo.RequiredProperties.Add(featureClassValidationlist);
            }

            // The base implementation runs after the groups are registered, so it sees the rebuilt
            // list.
            base.InitializeValidation();
        }
          
        /// <summary>
        /// Shows the overlay window as a modal dialog centred on screen and returns the dialog
        /// result cast to bool.
        /// </summary>
        public bool ShowInputEditor()
        {
            OverlayAnalysisWindow window = new OverlayAnalysisWindow(this);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // The WPF window is given the host application's main window handle as its owner
            // through WindowInteropHelper, so the dialog is tied to that window.
            System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(window);
            IntPtr intptr = Autodesk.AutoCAD.ApplicationServices.Application.MainWindow.Handle;
            helper.Owner = intptr;
            return (bool)window.ShowDialog();
        }

        // <summary>
        // Displays the editor of the activity.
        // </summary>
        // <param name="inputDialog">The input editor.</param>
        // <returns>True if the Cancel button in the input editor was not clicked.
        // False if the Cancel button in the window was clicked.</returns>
        protected override bool ShowInputDialog(MapInputEditor inputDialog)
        {
            // Simply delegates to the base implementation.
            return base.ShowInputDialog(inputDialog);
        }

        /// <summary>
        /// Executes the activity.
        /// </summary>
        /// <exception cref="System.ApplicationException">The task could not be completed.</exception>
        protected override void SubExecute(System.Workflow.ComponentModel.ActivityExecutionContext executionContext)
        {
            // Resolves the source feature source only to learn its units. The overlay call further
            // down uses the properties directly.
            string sourceFeatureSource = _GetFeatureSource();
            // These values are fallbacks. The call below overwrites them through its out
            // parameters.
            LengthUnitType currentLengthUnitType = LengthUnitType.feet;
            AreaUnitType currentAreaUnitType = AreaUnitType.square_feet;
            double metersPerUnit = 0.0;

            // Finds the length unit and area unit of the source data.
            OverlayUtils.GetSourceUnitTypeFromFeatureSource(sourceFeatureSource, out currentLengthUnitType, out currentAreaUnitType, out metersPerUnit);
            
            // Converts the user-entered thresholds into the source's units, so a maximum of 100 in
            // SliverUnit reaches the overlay in currentAreaUnitType.
            double ceiling = OverlayUtils.UnitConversion(CeilingTolerance, SliverUnit, currentAreaUnitType, sourceFeatureSource);
            double floor = OverlayUtils.UnitConversion(FloorTolerance, SliverUnit, currentAreaUnitType, sourceFeatureSource);
            double lengthTolerance = OverlayUtils.UnitConversion(LengthTolerance, OrdinateUnit, currentLengthUnitType, sourceFeatureSource);
                      
            // With RemoveSliver off, both sliver bounds are sent as -1.0, replacing the converted
            // values.
            if (!RemoveSliver)
            {
                ceiling = -1.0;
                floor = -1.0;
            }

            // Translates the enum value into the string form the native overlay expects.
            string overlayType = OverlayUtils.GetOverlayType(m_overlayType);
            MessageBoxResult result;          
            if (NeedToValidateOutputFile)
            {
                // When the output file already exists, a modal Yes/No box asks whether to
                // continue. Answering No stops execution with an ApplicationException before
                // anything is written.
                if (File.Exists(OutputFile))
                {
                    result = MessageBox.Show(OutputFile + LocalizedStrings.GetString("FileExistingWarning"), LocalizedStrings.GetString("FileExistsCaption"), MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                    if (result == MessageBoxResult.No)
                    {
                        throw new ApplicationException(LocalizedStrings.GetString("OverlayFailedDueToFileOverride"));
                    }
                }

                // A name that fails validation also stops execution with an ApplicationException
                // carrying the "SameNameExist" message.
                if (!OverlayUtils.ValidateOutputFileName(OutputFile, true))
                {
                    throw new ApplicationException(LocalizedStrings.GetString("SameNameExist"));
                }
            }

            bool success;
            // Layer mode is chosen only when both layer names are non-empty. If just one is set,
            // the feature-class branch runs instead, and it then depends on both feature class
            // values containing a colon.
            if (!string.IsNullOrEmpty(SourceLayer) && !string.IsNullOrEmpty(OverlayLayer))
            {
                success = OverlayMgd.FeatureEditor.Overlay(SourceLayer, OverlayLayer, overlayType, OutputFile, string.Empty, (int)OutputProperties, lengthTolerance, floor, ceiling);
            }
            else
            {
                // Splits each value at its first colon. The class name is the text before the
                // colon and the schema name is the text after it.
                int index = this.SourceFeatureClass.IndexOf(":");
                string className = SourceFeatureClass.Substring(0, index);
                string schemaName = SourceFeatureClass.Substring(index+1);

                index = OverlayFeatureClass.IndexOf(":");
                string overlayClassName = OverlayFeatureClass.Substring(0, index);
                string overlaySchemaName = OverlayFeatureClass.Substring(index+1);

                // Feature-class mode passes each feature source together with its own class and
                // schema, and the converted tolerances are passed in the same order as in layer
                // mode.
                success = OverlayMgd.FeatureEditor.Overlay(SourceFeatureSource, className, schemaName, overlayType, OverlayFeatureSource, overlayClassName, overlaySchemaName, OutputFile, string.Empty, (int)OutputProperties, lengthTolerance, floor, ceiling);
            }
 
            // A false result from the native overlay becomes an ApplicationException carrying the
            // "UserCancelled" message, which ends the activity.
            if (!success)
            {
                throw new ApplicationException(LocalizedStrings.GetString("UserCancelled"));
            }
        }
        
        /// <summary>
        /// Builds the rows the designer shows for this activity. The rows are either the four
        /// feature class and source values or one combined layer row, followed in both cases by the
        /// overlay type and the output file.
        /// </summary>
        public override List<ParameterDisplayInfo> DisplayParameters
        {
            get
            {
                List<ParameterDisplayInfo> strings = new List<ParameterDisplayInfo>();
                ParameterDisplayInfo ParameterDisplayInfo = new ParameterDisplayInfo();

                // The feature-class rows are chosen when the source class and source feature
                // source each have a value or a binding. The overlay-side values are not part of
                // this test.
                if ( (!string.IsNullOrEmpty(SourceFeatureClass) || IsBindingSet(SourceFeatureClassProperty) )
                    && (!string.IsNullOrEmpty(SourceFeatureSource) || IsBindingSet(SourceFeatureSourceProperty)))
                {
                    ParameterDisplayInfo.Name = LocalizedStrings.GetString("SourceFeatureClass");
                    // Null values are shown as empty strings, and each row records whether its
                    // property is bound.
                    ParameterDisplayInfo.Value = SourceFeatureClass == null ? string.Empty : SourceFeatureClass;
                    ParameterDisplayInfo.IsBindingSet = IsBindingSet(SourceFeatureClassProperty);                        
                    strings.Add(ParameterDisplayInfo);

                    ParameterDisplayInfo.Name = LocalizedStrings.GetString("SourceFeatureSource");
                    ParameterDisplayInfo.Value = SourceFeatureSource == null ? string.Empty : SourceFeatureSource;
                    ParameterDisplayInfo.IsBindingSet = IsBindingSet(SourceFeatureSourceProperty);                        
                    strings.Add(ParameterDisplayInfo);

                    ParameterDisplayInfo.Name = LocalizedStrings.GetString("OverlayFeatureClass");
                    ParameterDisplayInfo.Value = OverlayFeatureClass == null ? string.Empty : OverlayFeatureClass;
                    ParameterDisplayInfo.IsBindingSet = IsBindingSet(OverlayFeatureClassProperty);                        
                    strings.Add(ParameterDisplayInfo);

                    ParameterDisplayInfo.Name = LocalizedStrings.GetString("OverlayFeatureSource");
                    ParameterDisplayInfo.Value = OverlayFeatureSource == null ? string.Empty : OverlayFeatureSource;
                    ParameterDisplayInfo.IsBindingSet = IsBindingSet(OverlayFeatureSourceProperty);
                    strings.Add(ParameterDisplayInfo);
                }
                else
                {
                    // Layer mode shows both layer names in a single row joined by "/".
                    string layers = string.Empty;
                    ParameterDisplayInfo.Name = LocalizedStrings.GetString("Layers");
                    layers = SourceLayer == null ? string.Empty : SourceLayer;
                    // The slash is added when either name is non-null. So source "Parcels" with no
                    // overlay layer shows "Parcels/", while both names null shows an empty value.
                    if (SourceLayer != null || OverlayLayer != null)
                    {
                        layers += "/";
                    }
                    layers += OverlayLayer == null ? string.Empty : OverlayLayer;
                    ParameterDisplayInfo.Value = layers;   
                    // The combined row counts as bound if either layer property is bound.
                    ParameterDisplayInfo.IsBindingSet = IsBindingSet(SourceLayerProperty) || IsBindingSet(OverlayLayerProperty);
                    strings.Add(ParameterDisplayInfo);   
                }
               
                // The overlay type row always reports no binding, because OverlayType is a plain
                // field.
                ParameterDisplayInfo.Name = LocalizedStrings.GetString("TypeOfOverlay");
                ParameterDisplayInfo.Value = this.OverlayType.ToString();
                ParameterDisplayInfo.IsBindingSet = false;                               
                strings.Add(ParameterDisplayInfo);

                ParameterDisplayInfo.Name = LocalizedStrings.GetString("OutputFile");
                ParameterDisplayInfo.Value = OutputFile == null ? string.Empty : OutputFile;
                ParameterDisplayInfo.IsBindingSet = IsBindingSet(OutputFileProperty);
                strings.Add(ParameterDisplayInfo);

                return strings;
            }
        }

        /// <summary>
        /// Picks an embedded diagram for the current overlay type and loads it as a bitmap.
        /// </summary>
        public override System.Drawing.Image DisplayImage
        {
            get
            {
                try
                {
                    string fileName = string.Empty;
                    // Each handled OverlayType maps to one fully qualified manifest resource name.
                    // A value with no case leaves fileName empty.
                    switch (this.OverlayType)
                    {
                        case OverlayType.Clip:
                            fileName = "Autodesk.Gis.Map.Workflow.Activities.Resources.clip_polygon-polygon_equation.png";
                            break;
                        case OverlayType.Erase:
                            fileName = "Autodesk.Gis.Map.Workflow.Activities.Resources.erase_polygon-polygon_equation.png";
                            break;
                        case OverlayType.Identity:
                            fileName = "Autodesk.Gis.Map.Workflow.Activities.Resources.identify_polygon-polygon_equation.png";
                            break;
                        case OverlayType.Intersect:
                            fileName = "Autodesk.Gis.Map.Workflow.Activities.Resources.intersect_polygon-polygon_equation.png";
                            break;
                        case OverlayType.Paste:
                            fileName = "Autodesk.Gis.Map.Workflow.Activities.Resources.paste_polygon-polygon_equation.png";
                            break;
                        case OverlayType.Union:
                            fileName = "Autodesk.Gis.Map.Workflow.Activities.Resources.union_polygon-polygon_equation.png";
                            break;
                        case OverlayType.SymmetricDifference:
                            fileName = "Autodesk.Gis.Map.Workflow.Activities.Resources.symmetricDifference_polygon-polygon_equation.png";
                            break;
                    }

                    // Resources are read from the assembly that defines the runtime type of this
                    // object.
                    System.Reflection.Assembly assembly = System.Reflection.Assembly.GetAssembly(GetType());
                    System.IO.Stream imageStream = assembly.GetManifestResourceStream(fileName);
                    System.Drawing.Image image = null;

                    // A missing resource gives a null stream, so the property returns null instead
                    // of an image.
                    if (imageStream != null)
                    {
                        image = new System.Drawing.Bitmap(imageStream);
                    }
                    return image;
                }
                catch (Exception)
                {
                }

                return null;
            }
        }

        /// <summary>
        /// Returns SourceFeatureSource when it has text. Otherwise it falls back to the feature
        /// source id of the layer named SourceLayer in the current map.
        /// </summary>
        private string _GetFeatureSource()
        {
            string sourceFeatureSource = this.SourceFeatureSource;
            if (string.IsNullOrEmpty(sourceFeatureSource))
            {
                // When SourceLayer has text but is not found in the current map, the empty or null
                // SourceFeatureSource value is returned unchanged.
                if (!string.IsNullOrEmpty(SourceLayer))
                {
                    Autodesk.Gis.Map.Platform.AcMapMap map = Autodesk.Gis.Map.Platform.AcMapMap.GetCurrentMap();
                    OSGeo.MapGuide.MgLayerCollection SourceLayers = ((OSGeo.MapGuide.MgMapBase)map).GetLayers();
                    // The layer is looked up only when the map has at least one layer and contains
                    // that name.
                    if ((SourceLayers.Count > 0) && (SourceLayers.Contains(SourceLayer)))
                    {
                        sourceFeatureSource = SourceLayers.GetItem(SourceLayer).FeatureSourceId;
                    }
                }
                else
                {
                    // Neither a feature source nor a source layer is set, so the source units
                    // cannot be determined and execution stops here.
                    throw new Exception(LocalizedStrings.GetString("LayerFeatureClassAreEmpty"));
                }
            }
            return sourceFeatureSource;
        }

        /// <summary>
        /// CanModifyActivities is switched on only for the duration of the setup and then switched
        /// back off.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        private void InitializeComponent()
        {
            this.CanModifyActivities = true;
            this.Name = "Overlay";
            this.CanModifyActivities = false;
        }
    }
}
