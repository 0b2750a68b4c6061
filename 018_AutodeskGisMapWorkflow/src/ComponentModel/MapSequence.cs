/*
 * Defines a workflow sequence activity that wraps its children in a catch-all fault handler, can
 * ask the user for its parameters before it runs, and gives the map designer helpers for verbs,
 * parameter display and inserting bound follow-on activities. The constructor builds a
 * FaultHandlersActivity holding a FaultHandler for System.Exception, whose CodeActivity records
 * the fault and rethrows it. At run time Execute checks PromptAtRuntime and the required
 * parameters, shows an input editor when needed, then calls SubExecute and finally runs the
 * children through SequenceActivity. The editor is placed using the Designer reference when it is
 * set, or else a location stored per activity name in a static table shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Workflow.ComponentModel;
using System.Workflow.Activities;
using System.Workflow.ComponentModel.Design;
using System.Windows.Controls;
using Autodesk.Gis.Map.Workflow.Resource;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using wf = System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Workflow.ComponentModel.Compiler;
using System.Diagnostics;
using Autodesk.Gis.Map.Workflow.Services;
using Autodesk.Gis.Map.Workflow.Services.Runtime;
using DependencyProperty = System.Workflow.ComponentModel.DependencyProperty;
using Point = System.Drawing.Point;
using Image = System.Drawing.Image;


namespace Autodesk.Gis.Map.Workflow.ComponentModel
{
    /// <summary>
    /// Subclasses override the virtual hooks below (GetInputEditor, SubExecute,
    /// EvaluateOutputParameters, validation) and inherit the prompting, placement and fault
    /// handling.
    /// </summary>
    [ToolboxCategoryAttribute(typeof(MapToolboxCategory))]
    [ActivityValidator(typeof(MapPropertyValidator))]
    [Designer(typeof(DefaultMapActivityDesigner))]

    /// <summary>
    /// Sequence activity which adds exception handling
    /// </summary>
    public class MapSequence : SequenceActivity, IInputEditorDescriptor
    {
        #region Map specific property configuration
        /// <summary>
        /// Options that make up the various editor categories
        /// </summary>
        public const string OutputParametersCategory = "OutputParameters";
        /// <summary>
        /// These strings must match CategoryAttribute values exactly, because
        /// IsADesignerDisplayProperty compares them by string equality. Only the three input
        /// categories are checked there, so properties in OutputParametersCategory are never shown
        /// by DisplayParameters.
        /// </summary>
        public const string RequiredInputParametersCategory = "Required Input Parameters";
        public const string OptionalInputParametersCategory = "Optional Input Parameters";
        public const string OptionalInputOutputParametersCategory = "Optional Input/Output Parameters";
        public const string InformationCategory = "Information";
        public const string ActivityCategory = "Activity";
        #endregion

        #region Private Instance Fields
        /// <summary>
        /// Code activity which is run when any exception is caught
        /// </summary>
        /// <remarks>
        /// This activity is added to the SequenceActivity when this object is initialized 
        /// and delegates are registered with execution code of this activity
        /// </remarks>
        private CodeActivity mapSequenceExceptionHandlerActivity;

        /// <summary>
        /// The FaultHandlerActivity that will trigger the above code activity 
        /// when any exception is caught
        /// </summary>
        /// <remarks>
        /// This activity is the Parent of the above CodeActivity.
        /// </remarks>
        private FaultHandlerActivity mapSequenceFaultHandlerActivity;

        /// <summary>
        /// FaultHandlersActivity that adds the FaultHandler Activity to the exception handling
        /// mechanism of the workflow
        /// </summary>
        /// <remarks>
        /// It is used as the default FaultHandler for this composite activity.
        /// </remarks>
        private FaultHandlersActivity mapSequenceFaultHandlersActivity;

        /// <summary>
        /// Holds the designer assigned through the Designer property. GetVerbs, RefreshDesigner and
        /// AddAndBindMapActivity read it, and it stays null until a designer sets it.
        /// </summary>
        protected ActivityDesigner designer;

        /// <summary>
        /// Backing store for the DisplayName declared below, which hides Activity.DisplayName, so a
        /// value set through it is not written to the base property.
        /// </summary>
        private string displayName;
        #endregion

        /// <summary>
        /// Activities can only be added while CanModifyActivities is true, so it is switched on
        /// first and switched off again once the fault handler chain (CodeActivity inside
        /// FaultHandlerActivity inside FaultHandlersActivity) has been added. FaultType
        /// System.Exception makes the handler match every exception that a child activity raises.
        /// </summary>
        [DebuggerNonUserCode]
        private void InitializeComponent()
        {
            this.CanModifyActivities = true;
            this.mapSequenceExceptionHandlerActivity = new System.Workflow.Activities.CodeActivity();
            this.mapSequenceFaultHandlerActivity = new System.Workflow.ComponentModel.FaultHandlerActivity();
            this.mapSequenceFaultHandlersActivity = new System.Workflow.ComponentModel.FaultHandlersActivity();
            // 
            // mapSequenceExceptionHandlerActivity
            // 
            this.mapSequenceExceptionHandlerActivity.Name = "mapSequenceExceptionHandlerActivity";
            this.mapSequenceExceptionHandlerActivity.ExecuteCode += new System.EventHandler(this.OnMapSequenceException);
            // 
            // mapSequenceFaultHandlerActivity
            // 
            this.mapSequenceFaultHandlerActivity.Activities.Add(this.mapSequenceExceptionHandlerActivity);
            this.mapSequenceFaultHandlerActivity.FaultType = typeof(System.Exception);
            this.mapSequenceFaultHandlerActivity.Name = "mapSequenceFaultHandlerActivity";
            // 
            // mapSequenceFaultHandlersActivity
            // 
            this.mapSequenceFaultHandlersActivity.Activities.Add(this.mapSequenceFaultHandlerActivity);
            this.mapSequenceFaultHandlersActivity.Name = "mapSequenceFaultHandlersActivity";
            // 
            // MapSequence
            // 
            this.Activities.Add(this.mapSequenceFaultHandlersActivity);
            this.Name = "MapSequence";
            this.CanModifyActivities = false;
        }


        #region Public Dependency Properties
        /// <summary>
        /// Flag which indicates whether map activities should present their editors to le user or 
        /// or extract the necessary property values from workflow designer properties
        /// </summary>
        public static DependencyProperty PromptAtRuntimeProperty = DependencyProperty.Register("PromptAtRuntime", typeof(Boolean), typeof(MapSequence));

        /// <summary>
        /// Flag which indicates whether map activities should present their editors to le user or 
        /// or extract the necessary property values from workflow designer properties
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool PromptAtRuntime
        {
            // Read by Execute to force the input editor even when every required parameter already
            // has a value. Toggled through the PromptAtRuntime designer verb.
            get { return (bool)GetValue(PromptAtRuntimeProperty); }
            set { SetValue(PromptAtRuntimeProperty, value); }
        }
        #endregion

        #region ActivityDesigner
        /// <summary>
        /// Activity Designer which this activity uses
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal ActivityDesigner Designer
        {
            // Returns the raw field, which is null until a designer assigns itself.
            get
            {
                return designer;
            }
            set
            {
                designer = value;
            }
        }
        #endregion

        #region Map specific UI editable properties
        /// <summary>
        /// Uses the private displayName field rather than the base property. DisplayInputEditor
        /// uses it as the dialog title.
        /// </summary>
        [Browsable(true)]
        [MapCategory(ActivityCategory)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        new public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        /// <summary>
        /// Forwards to base.Enabled, so the state is shared with the base activity; redeclaring it
        /// only changes the attributes the property grid sees.
        /// </summary>
        [Browsable(true)]
        [MapCategory(ActivityCategory)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        new public bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }
        #endregion

        #region Map specific validation of activity property
        /// <summary>
        /// Activity specific validation class
        /// </summary>
        [Browsable(false)]
        protected ActivityValidationInfo validationInfo = new ActivityValidationInfo();
        #endregion

        /// <summary>
        /// Default constructor. Initializes the activity.
        /// </summary>
        public MapSequence()
        {
            // Builds the fault handler chain for every instance, so each MapSequence starts with
            // one child activity, the FaultHandlersActivity.
            this.InitializeComponent();
        }

        /// <summary>
        /// Empty here; ValidateActivity calls it, so subclasses put their setup of validationInfo
        /// in an override.
        /// </summary>
        protected virtual void InitializeValidation()
        {
            
        }

        public virtual void ValidateActivity()
        {
            this.InitializeValidation();
        }

        /// <summary>
        /// Accepts every value by default.
        /// </summary>
        public virtual bool ValidatePropertyValue(PropertyInfo propInfo, object value)
        {
            return true;
        }

        /// <summary>
        /// Builds two Edit-group verbs bound to the current designer field: Setup Parameters opens
        /// the input editor at the glyph position, and Prompt At Runtime toggles PromptAtRuntime.
        /// Labels come from LocalizedStrings.
        /// </summary>
        public virtual List<ActivityDesignerVerb> GetVerbs()
        {
            List<ActivityDesignerVerb> verblist = new List<ActivityDesignerVerb>();

            ActivityDesignerVerb setupParamVerb = new ActivityDesignerVerb(designer, DesignerVerbGroup.Edit, LocalizedStrings.GetString("SetupParameters"), new EventHandler(OnSetupParameters));
            setupParamVerb.Enabled = true;
            setupParamVerb.Supported = true;
            verblist.Add(setupParamVerb);

            ActivityDesignerVerb promptAtRuntimeVerb = new ActivityDesignerVerb(designer, DesignerVerbGroup.Edit, LocalizedStrings.GetString("PromptAtRuntime"), new EventHandler(OnPromptAtRuntime));
            promptAtRuntimeVerb.Enabled = true;
            promptAtRuntimeVerb.Supported = true;
            verblist.Add(promptAtRuntimeVerb);
            return verblist;
        }

        /// <summary>
        /// The defaults (null editor, not supported) make DisplayInputEditor fall back to the
        /// generic MapInputEditor.
        /// </summary>
        public virtual IInputEditor GetInputEditor()
        {
            return null;
        }
        public virtual bool IsInputEditorSupported()
        {
            return false;
        }

        /// <summary>
        /// Method that will show an input editor for the map workflow activity.
        /// </summary>
        /// <remarks>
        /// This method shows the input dialog at the specified location. It tries to get the 
        /// inputeditor defined in the activity; if it is not defined, then it will show the
        /// default map activity input editor.
        /// </remarks>
        /// <param name="p">
        ///     The location at which the input editor should be shown
        /// </param>
        /// <returns>
        /// True if the user accepts the editor and false if the user cancels the editor.
        /// </returns>
        public bool DisplayInputEditor(Point p)
        {
            // Stays null when no designer is set. In that case p is used as given and the dialog
            // gets no owner.
            WorkflowView view = null;

            if (Designer != null)
            {
                view = (Designer as DefaultMapActivityDesigner).View;
                // View.Zoom is a percentage. Example: zoom 150 scales (100, 40) to (150, 60),
                // PointToScreen then adds the view's screen origin, and the current scroll offsets
                // are subtracted.
                double zoom = view.Zoom / 100.0;
                p.X = (int)(p.X * zoom);
                p.Y = (int)(p.Y * zoom);
                p = view.PointToScreen(p);
                // not exactly location of workflow activity, 
                // since the view consists of scrolls too 
                p.Y -= view.VScrollBar.Value;
                p.X -= view.HScrollBar.Value;
            }

            // A subclass editor is used only when its control is a WPF Window. Any other control,
            // or no editor, falls through to the default MapInputEditor below.
            IInputEditor inputEditor = this.GetInputEditor();
            if (inputEditor != null)
            {
                FrameworkElement customControl = inputEditor.GetInputControl();
                if (customControl != null)
                {
                    Window inputEditorWindow = customControl as Window;
                    if (inputEditorWindow != null)
                    {
                        ActivityHelper.SetOwner(view, inputEditorWindow);

                        // An empty point (0, 0) means no location is known, so the window is
                        // centred on the screen instead.
                        if (p.IsEmpty)
                        {
                            inputEditorWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        }
                        else
                        {
                            inputEditorWindow.Left = p.X;
                            inputEditorWindow.Top = p.Y;
                        }

                        // ShowDialog returns a nullable bool, and only an explicit true counts as
                        // accepted. Unlike the default path, cancelling here does not throw.
                        bool? result = inputEditorWindow.ShowDialog();
                        return (result.HasValue && result.HasValue && result.Value);
                    }
                }
            }

            // Default editor. The requested point is kept in Tag so that inputDialog_SizeChanged
            // can pull the window back on screen once its real size is known.
            MapInputEditor inputDialog = new MapInputEditor(this);
            inputDialog.InputTitle = this.DisplayName;

            if (view != null)
            {
                ActivityHelper.SetOwner(view, inputDialog);
            }

            if (p.IsEmpty)
            {
                inputDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            else
            {
                inputDialog.Top = p.Y;
                inputDialog.Left = p.X;
                inputDialog.Tag = p;
                inputDialog.SizeChanged += new SizeChangedEventHandler(inputDialog_SizeChanged);
            }

            return ShowInputDialog(inputDialog);
        }

        /// <summary>
        /// Returns true only when the dialog result is true. A cancel while the map runtime reports
        /// at least one running workflow throws an ApplicationException, which the fault handler
        /// then tracks and rethrows to end the workflow. When the count is zero, as at design time,
        /// a cancel just returns false.
        /// </summary>
        protected virtual bool ShowInputDialog(MapInputEditor inputDialog)
        {
            bool? result = inputDialog.ShowDialog();
            bool isDialogResultSuccess = (result.HasValue && result.Value);

            MapWorkflowRuntimeService mapRuntime = MapWorkflowRuntimeService.GetInstance();
            int count = mapRuntime.RunningWorkflowCount;
            if (!isDialogResultSuccess && count > 0) // the user cancelled the workflow
            {
                throw new ApplicationException(LocalizedStrings.GetString("UserCancelled"));
            }

            return isDialogResultSuccess;
        }

        /// <summary>
        /// Looks up the named public property of the runtime type and returns the dialog's control
        /// for it. Returns null when no property has that name.
        /// </summary>
        protected UIElement GetUIElementForProperty(MapInputEditor inputDialog, string propertyName)
        {
            PropertyInfo pi = ActivityHelper.GetPropertyInfo(this.GetType().GetProperties(), propertyName);
            if (pi == null)
            {
                return null;
            }

            return inputDialog.PropertyControls[pi];
        }

        /// <summary>
        /// Flips the dialog to the other side of the stored point when it would overflow the screen
        /// showing the view. Example: screen bottom 1080, p.Y 900, height 300 gives 1200 &gt; 1080,
        /// so Top becomes 600. Width is handled the same way against the right edge. ActualHeight
        /// and ActualWidth are in WPF device-independent units, so they are converted before being
        /// compared with screen pixels.
        /// </summary>
        private void inputDialog_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            WorkflowView view = null;
            if (Designer != null)
            {
                view = (this.Designer as DefaultMapActivityDesigner).View;
            }

            MapInputEditor inputDialog = e.OriginalSource as MapInputEditor;
            if (inputDialog == null || view == null)
            {
                return;
            }

            Point p = (Point)inputDialog.Tag;

            wf.Screen screen = wf.Screen.FromControl(view);
            System.Drawing.Rectangle screenBounds = screen.Bounds;

            int height = ActivityHelper.ConvertDIPixelsToPixels(inputDialog.ActualHeight);
            if (screenBounds.Bottom < p.Y + height)
            {
                inputDialog.Top = p.Y - height;
            }

            int width = ActivityHelper.ConvertDIPixelsToPixels(inputDialog.ActualWidth);
            if (screenBounds.Right < p.X + width)
            {
                inputDialog.Left = p.X - width;
            }
        }

        /// <summary>
        /// Method adds the location where the input editor should be shown on the form
        /// </summary>
        public static void AddActivityDesignerLocation(Activity activity, Point p)
        {
            // Keyed by activity Name in a static dictionary, so activities with the same name
            // share one entry and a later call overwrites the earlier one. Execute reads this
            // entry when it has to prompt.
            activityDesignerLocations[activity.Name] = p;
        }

        /// <summary>
        /// Hook called by AddAndBindMapActivity after the new activity's binding is set. Empty by
        /// default.
        /// </summary>
        public virtual void EvaluateOutputParameters()
        {
            // do nothing
        }

        public virtual string GetPropertyDisplayName(object propValue)
        {
            return propValue.ToString();
        }

        /// <summary>
        /// Treats the given name as a member path on this activity and returns a binding to it
        /// rather than a value.
        /// </summary>
        public virtual object GetPropertyValue(string propDispName)
        {
            return new ActivityBind(this.Name, propDispName);
        }

        #region IMapActivityDesigner Members
        [Browsable(false)]
        public virtual Image DisplayImage
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a fresh list on every read. Public properties in one of the three input
        /// categories are included, named by their DisplayNameAttribute with leading underscores
        /// trimmed ("__Layer" becomes "Layer"), or by the property name. Properties whose value is
        /// null or renders as an empty string are left out, and IsBindingSet marks values that are
        /// ActivityBind instances.
        /// </summary>
        [Browsable(false)]
        public virtual List<ParameterDisplayInfo> DisplayParameters
        {
            get
            {
                List<ParameterDisplayInfo> parms = new List<ParameterDisplayInfo>();

                Type type = this.GetType();
                foreach (PropertyInfo pif in type.GetProperties())
                {
                    if (IsADesignerDisplayProperty(pif))
                    {
                        ParameterDisplayInfo info = new ParameterDisplayInfo();

                        System.ComponentModel.DisplayNameAttribute nameAttr = ReflectionUtils.GetAttribute<System.ComponentModel.DisplayNameAttribute>(pif);
                        if (nameAttr != null && !string.IsNullOrEmpty(nameAttr.DisplayName))
                        {
                            info.Name = nameAttr.DisplayName;
                            if (info.Name.StartsWith("_"))
                            {
                                info.Name = info.Name.TrimStart('_');
                            }
                        }
                        else
                        {
                            info.Name = pif.Name;
                        }

                        object val = ReflectionUtils.GetPropertyValue(this, pif);

                        //if the property has not been set, skip it
                        if (val != null && !string.IsNullOrEmpty(val.ToString()))
                        {
                            info.Value = ReflectionUtils.GetPropertyValue(val);
                            info.IsBindingSet = (val is System.Workflow.ComponentModel.ActivityBind);

                            parms.Add(info);
                        }
                    }
                }
                return parms;
            }
        }
        #endregion

        /// <summary>
        /// Only the first CategoryAttribute found, inherited ones included, is checked. A property
        /// with no category is not displayed.
        /// </summary>
        private bool IsADesignerDisplayProperty(PropertyInfo propInfo)
        {
            object[] objs = propInfo.GetCustomAttributes(typeof(CategoryAttribute), true);
            if (objs.Length == 0)
            {
                return false;
            }

            CategoryAttribute cat = objs[0] as CategoryAttribute;

            if (cat != null)
            {
                if (cat.Category == RequiredInputParametersCategory ||
                    cat.Category == OptionalInputParametersCategory ||
                    cat.Category == OptionalInputOutputParametersCategory)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The value returned by DisplayInputEditor is ignored. A cancel stops execution only
        /// through the exception that ShowInputDialog throws while workflows are running.
        /// SubExecute runs before base.Execute, so subclass work finishes before any child activity
        /// is scheduled.
        /// </summary>
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            if (this.PromptAtRuntime || !AreRequiredParamsSpecified())
            {
                Point p = Point.Empty;
                if (activityDesignerLocations.ContainsKey(this.Name))
                    p = activityDesignerLocations[this.Name];

                //prompt user for input via custom dialog box. 
                this.DisplayInputEditor(p);
            }

            SubExecute(executionContext);

            return base.Execute(executionContext);
        }

        protected virtual void SubExecute(ActivityExecutionContext executionContext)
        {
        }

        /// <summary>
        /// True when the helper reports no missing required parameters, keyed by property.
        /// </summary>
        private bool AreRequiredParamsSpecified()
        {
            Dictionary<string, List<ErrorItem>> missingProperties = ActivityHelper.GetMissingRequiredParamInfo(this);
            return (missingProperties.Count == 0);
        }

        /// <summary>
        /// Does nothing unless the designer also implements IMapActivityDesigner.
        /// </summary>
        public void RefreshDesigner()
        {
            if (designer != null)
            {
                IMapActivityDesigner parentFormDesigner = designer as IMapActivityDesigner;
                if (parentFormDesigner != null)
                {
                    parentFormDesigner.RefreshDesigner();
                }
            }
        }

        /// <summary>
        /// Uses this activity as the binding source, so the new activity reads sourceBindProperty
        /// from this one.
        /// </summary>
        public T AddAndBindMapActivity<T>(string newActivityDisplayName, string sourceBindProperty, DependencyProperty targetBindProperty) 
            where T: MapSequence, new()
        {
            return AddAndBindMapActivity<T>(this.Name, newActivityDisplayName, sourceBindProperty, targetBindProperty);
        }

        /// <summary>
        /// Creates T, binds its targetBindProperty to sourceActivityName.sourceBindProperty and
        /// lets it compute its outputs. When a parent designer exists, the activity is inserted at
        /// index Parent.Activities.Count, which is the end of the parent. This activity's display
        /// name is passed as the insert transaction description. The new activity is returned even
        /// when no designer exists to insert it.
        /// </summary>
        public T AddAndBindMapActivity<T>(string sourceActivityName, string newActivityDisplayName, string sourceBindProperty, DependencyProperty targetBindProperty) where T: MapSequence, new()
        {
            MapSequence addedActivity = new T();
            addedActivity.DisplayName = newActivityDisplayName;
            ActivityBind bindToCopyOutput = new ActivityBind(sourceActivityName, sourceBindProperty);
            addedActivity.SetBinding(targetBindProperty, bindToCopyOutput);
            addedActivity.EvaluateOutputParameters();

            if (this.designer != null)
            {
                CompositeActivityDesigner designerParent = this.designer.ParentDesigner;
                if (designerParent != null)
                {
                    int designerCount = designerParent.ContainedDesigners.Count;
                  
                    CompositeActivityDesigner.InsertActivities(designerParent, new ConnectorHitTestInfo(designerParent, HitTestLocations.Designer, this.Parent.Activities.Count), new List<Activity>(new Activity[] { addedActivity }).AsReadOnly(), this.displayName);
                    
                    // The last contained designer is scrolled into view only if the insert
                    // actually added one.
                    if (designerParent.ContainedDesigners.Count > designerCount && designerParent.ContainedDesigners.Count > 0)
                    {
                        designerParent.ContainedDesigners[designerParent.ContainedDesigners.Count - 1].EnsureVisible();
                    }

                    this.RefreshDesigner();
                }
            }

            return addedActivity as T;
        }

        #region Private methods
        /// <summary>
        /// After the value is flipped, !PromptAtRuntime is the old value and PromptAtRuntime the
        /// new one, so the change notification carries (old, new) in the right order.
        /// </summary>
        private void OnPromptAtRuntime(object sender, EventArgs e)
        {
            this.SetValue(PromptAtRuntimeProperty, !this.PromptAtRuntime);
            ActivityHelper.RaiseComponentChanged(this, "PromptAtRuntime", !this.PromptAtRuntime, this.PromptAtRuntime);
        }

        /// <summary>
        /// The glyph rectangle is in unzoomed workflow coordinates. DisplayInputEditor applies the
        /// zoom and the screen conversion.
        /// </summary>
        private void OnSetupParameters(object sender, EventArgs e)
        {
            DefaultMapActivityDesigner designer = this.Designer as DefaultMapActivityDesigner;

            if (designer != null)
            {
                Point p;
                Rectangle r = designer.ShowInputGlyphRect;
                p = new Point(r.Left, designer.ShowInputGlyphRect.Top);
                this.DisplayInputEditor(p);
            }
        }

        /// <summary>
        /// Event delegate for catching any runtime exception which happens in the activity
        /// </summary>
        /// <param name="sender">
        /// Code activity that is created to handle any exception occured within the 
        /// MapSequenceActivity
        /// </param>
        /// <param name="e">
        /// event data given to the sender activity
        /// </param>
        private void OnMapSequenceException(object sender, EventArgs e)
        {
            // Runs inside the FaultHandlerActivity built in InitializeComponent, so the sender's
            // parent holds the caught fault. The message goes to Activity.TrackData under this
            // activity's name, and the same exception is rethrown so that the workflow terminates
            // with it.
            Activity codeActivity = sender as Activity;
            FaultHandlerActivity fhActivity = codeActivity.Parent as FaultHandlerActivity;

            //keep track of exception
            TrackData(Name, fhActivity.Fault.Message);

            //let exception get propogated so that WorkflowTerminatedEventArgs will have this exception
            throw fhActivity.Fault;
        }
#endregion
        #region Private Fields
        /// <summary>
        /// Static, so it is shared by every MapSequence in the process. Nothing here removes
        /// entries.
        /// </summary>
        private static Dictionary<string, Point> activityDesignerLocations = new Dictionary<string, Point>();
        #endregion
    }
}
