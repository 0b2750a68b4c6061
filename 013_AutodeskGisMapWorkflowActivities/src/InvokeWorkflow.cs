using System;
using System.ComponentModel;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using Autodesk.Gis.Map.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.ComponentModel.UITypeEditors;
using Autodesk.Gis.Map.Workflow.Resource;
using System.IO;
using System.Drawing;
using System.Drawing.Design;
using System.Windows;
using System.Windows.Forms;
using Autodesk.Gis.Map.Workflow.HostService;
using Autodesk.Gis.Map.Workflow.Services;
using Autodesk.Gis.Map.Workflow.Services.Runtime;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    /// <summary>
    /// A custom composite activity which will load and run a workflow file.
    /// This can be useful to make your workflows more modular. By making one activity which contains many steps, 
    /// that one activity can be re-used in many workflows.
    /// </summary>
    [ToolboxBitmap(typeof(AddGisLayer), "Resources.run_a_workflow_14x14.ico")]
    [ToolboxItem(typeof(InvokeWorkflowToolboxItem))]
    [Description("Invokes another workflow")]
    public class InvokeWorkflow : MapSequence
    {
        #region Public Properties
        /// <summary>
        /// Hidden from the property grid (Browsable false) but still serialized, so the path is
        /// kept in the saved workflow and is shown through Preview.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible)]
        [Category("Required Input Parameters")]
        [FileUIEditorParametersAttribute("WorkflowFileFilter", "SelectWorkflowFileToInvoke", false, true)]
        [Editor(typeof(FileUIEditor), typeof(Autodesk.Gis.Map.Workflow.ComponentModel.UITypeEditors.UITypeEditor))]
        [Browsable(false)]
        [MapWorkflowDisplayName("FileName")] 
        [MapWorkflowDescription("WorkflowFilePath")] 
        public string FileName
        {
            get { return (string)this.GetValue(FileNameProperty); }
            set { this.SetValue(FileNameProperty, value); }
        }

        [ReadOnly(true)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible)]
        [MapWorkflowDescription("PreviewWorkflow")]
        [Category("Information")]
        [Editor(typeof(InvokeWorkflowPreviewEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Browsable(true)]
        public string Preview
        {
            // Read-only mirror of FileName, so the grid shows the path with a preview editor
            // instead of an editable text box.
            get { return FileName; }
        }

        protected override void InitializeValidation()
        {
            // Cleared first so repeated calls do not stack duplicate FileName requirements.
            validationInfo.RequiredProperties.Clear();

            // When the value is prompted for at runtime, FileName may be empty at design time, so
            // it is only required otherwise.
            if (!PromptAtRuntime)
            {
                ActivityValidationItems requiredActivityPropertiesSet1 = new ActivityValidationItems();
                requiredActivityPropertiesSet1.Items.Add(new ActivityValidationItem("FileName", typeof(string), LocalizedStrings.GetString("WorkflowFileNotSet")));
                validationInfo.RequiredProperties.Add(requiredActivityPropertiesSet1);
            }
            // Base runs after the requirement list is built, so it sees the final set.
            base.InitializeValidation();
        }
        #endregion
        #region Dependency Properties
        /// <summary>
        /// Backing store for FileName; the registered name must match the property name used in
        /// validation.
        /// </summary>
        public static System.Workflow.ComponentModel.DependencyProperty FileNameProperty = System.Workflow.ComponentModel.DependencyProperty.Register("FileName", typeof(string), typeof(InvokeWorkflow));
        #endregion

        #region Constructors
        public InvokeWorkflow()
        {
            InitializeComponent();
            // Set after InitializeComponent so the localized name replaces the fixed
            // "InvokeWorkflow" label.
            DisplayName = LocalizedStrings.GetString("InvokeAnotherWorkflow");
        }

        #endregion
        #region Overrides
       /// <summary>
       /// Runs the workflow file named by FileName
       /// </summary>
        protected override void SubExecute(ActivityExecutionContext executionContext)
        {
            // Null and empty paths fail here with a specific message, before the file system is
            // checked.
            if (string.IsNullOrEmpty(FileName))
            {
                throw new ApplicationException(string.Format(LocalizedStrings.GetString("EmptyFileNameInRunAWorkflow")));
            }

            // Exceptions are not handled for this activity because this activity by itself is a custom activity and inside it is calling another sub map activity.
            // Using sub execute registration functionality, any process explorer events would be raised in the sub workflow. Hence re-catching the exceptions in this feature would result in 
            // duplicate exception dialogs
            if (!File.Exists(FileName))
            {
                throw new ApplicationException(string.Format(LocalizedStrings.GetString("FileDoesntExistText"), FileName));
            }

            // Null is passed as the second argument; a false result is turned into an exception so
            // the parent sequence sees the step fail.
            bool success = MapWorkflowRuntimeService.GetInstance().RunWorkflow(FileName, null);
            if (!success)
            {
                throw new ApplicationException(string.Format(LocalizedStrings.GetString("InvokingWorkflowFailed"), FileName));
            }
        }
        #endregion
        #region Designer
        [System.Diagnostics.DebuggerNonUserCode]
        private void InitializeComponent()
        {
            this.CanModifyActivities = true;
            this.Name = "InvokeWorkflow";
            this.CanModifyActivities = false;
        }
        #endregion
	}
}
