using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Diagnostics;
using System.Workflow.ComponentModel.Serialization;
using Autodesk.Gis.Map.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.Resource;
using Res = Autodesk.Gis.Map.Workflow.Resource.LocalizedStrings;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    /// <summary>
    /// Workflow activity that opens an FDO connection to an SDF or SHP file; the provider defaults
    /// to SDF and is corrected from the file extension when the activity runs.
    /// </summary>
    [Description("ConnectToFDODataStore")]
    [ToolboxItem(typeof(ConnectToFDODataStoreToolboxItem))]
    [ToolboxBitmap(typeof(ConnectToFdoDataStore), "Resources.connect_to_feature_source_database_14x14.ico")]
    public class ConnectToFdoDataStore : MapSequence
    {
        public static DependencyProperty FileNameProperty = DependencyProperty.Register("FileName", typeof(string), typeof(ConnectToFdoDataStore));
        public static DependencyProperty IdProperty = DependencyProperty.Register("Id", typeof(string), typeof(ConnectToFdoDataStore));
         
        /// <summary>
        /// Always recreated whenever ProviderName changes, so it always matches providerName after
        /// a set.
        /// </summary>
        private ConnectImpl connectionImpl;
        private string providerName;
        private Hashtable connectionParameters = new Hashtable();

        /// <summary>
        /// The connection implementation is built eagerly for the default SDF provider, so designer
        /// verbs and validation have one before any execution.
        /// </summary>
        public ConnectToFdoDataStore()
        {
            this.InitializeComponent();
            this.providerName = "OSGeo.SDF.3.4";
            this.connectionImpl = ConnectImplFactory.CreateConnection(this.providerName, this);
            this.DisplayName = Res.GetString("ConnectToFDODataStore");
        }

        /// <summary>
        /// Gets or sets the path to the data source.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [MapWorkflowDisplayName("FileName")]
        [Browsable(false)]
        [MapWorkflowDescription("FileName")]
        [Category("Required Input Parameters")]
        public string FileName
        {
            get { return (string)GetValue(FileNameProperty); }
            set { base.SetValue(FileNameProperty, value); }
        }

        /// <summary>
        /// Gets the the unique identifier associated with this activity’s connection instance. 
        /// </summary>
        [Category("OutputParameters")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Id
        {
            get { return (string)GetValue(IdProperty); }
            set { base.SetValue(IdProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the FDO provider to use for this connection. OSGeo.SDF.3.4 specifies that the 
        /// provider is Autodesk SDF Provider, and OSGeo.SHP.3.4 specifies that the provider is 
        /// Shapefile Provider.
        /// </summary>
        [Browsable(false)]
        public string ProviderName
        {
            get { return providerName; }
            set {
                if (providerName == value)
                    return;
                providerName = value;
                // Swapping providers discards the previous ConnectImpl and any state it held.
                connectionImpl = ConnectImplFactory.CreateConnection(providerName, this);
            }
        }

        /// <summary>
        /// Gets or sets a Hashtable containing name-value pairs needed to establish connection.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Hashtable ConnectionParameters
        {
            get { return connectionParameters; }
            set { connectionParameters = value; }
        }

        /// <summary>
        /// Called when the activity execution context is loaded. Loads the ConnectImpl.
        /// </summary>
        protected override void OnActivityExecutionContextLoad(IServiceProvider provider)
        {
            // A null ConnectImpl is rebuilt here for the current provider before its context is
            // initialized.
            if (this.connectionImpl == null)
                this.connectionImpl = ConnectImplFactory.CreateConnection(this.providerName, this);
            this.connectionImpl.InitializeContext();
        }

        /// <summary>
        /// Called when the workflow is executed.
        /// </summary>
        protected override void SubExecute(ActivityExecutionContext executionContext)
        {
            // Must run before the ConnectImpl null check, because a provider change here replaces
            // connectionImpl.
            this._FixProviderWithFileName();
            if (this.connectionImpl == null)
                this.connectionImpl = ConnectImplFactory.CreateConnection(this.providerName, this);
            this.connectionImpl.InitializeContext();
            this.connectionImpl.Execute();
            // Publishes the connection identifier so later activities bound to Id can use this
            // connection.
            this.Id = this.connectionImpl.Id;
        }

        /// <summary>
        /// Throws when FileName is null or empty. The match is on the ending only and ignores
        /// case: "roads.sdf" or "ROADS.SDF" selects SDF, any other ending leaves the
        /// current provider unchanged.
        /// </summary>
        private void _FixProviderWithFileName()
        {
            if (String.IsNullOrEmpty(this.FileName))
                throw new ApplicationException(Res.GetString("SourceEmpty"));
            if (FileName.EndsWith("sdf", StringComparison.OrdinalIgnoreCase))
            {
                if (ProviderName != "OSGeo.SDF.3.4")
                {
                    ProviderName = "OSGeo.SDF.3.4";
                }
            }
            else if (FileName.EndsWith("shp", StringComparison.OrdinalIgnoreCase))
            {
                if (ProviderName != "OSGeo.SHP.3.4")
                {
                    ProviderName = "OSGeo.SHP.3.4";
                }
            }
        }

        /// <summary>
        /// Called when the workflow manager attempts to obtain an IInputEditor in order to customize this activity at run time.
        /// </summary>
        public override bool IsInputEditorSupported()
        {
            return true;
        }


        /// <summary>
        /// Called when the workflow manager obtains an IInputEditor in order to customize this activity at run time.
        /// </summary>
        public override IInputEditor GetInputEditor()
        {
            return new ConnectionParametersEditor(this);
        }

        /// <summary>
        /// Initializes the activity's validation collection. Required properties are cleared, and the connection
        /// supplies its own validation only when the activity does not prompt at run time.
        /// </summary>
        protected override void InitializeValidation()
        {
            // Manage validation only when not using UIEditor
            base.validationInfo.RequiredProperties.Clear();
            // When the activity prompts at run time, no required properties are checked at design
            // time.
            if (!PromptAtRuntime)
            {
                if (this.connectionImpl != null)
                    this.connectionImpl.InitializeValidation(validationInfo);
            }
        }

        /// <summary>
        /// Supplies designer verbs that add a layer-creation activity and a feature-class description activity bound to this connection.
        /// </summary>
        public override System.Collections.Generic.List<System.Workflow.ComponentModel.Design.ActivityDesignerVerb> GetVerbs()
        {
            System.Collections.Generic.List<System.Workflow.ComponentModel.Design.ActivityDesignerVerb> verbs =
                base.GetVerbs();
            ActivityDesignerVerb createAddLayer = new MapActivityDesignerVerb(this.designer, 
                DesignerVerbGroup.Edit, Res.GetString("AddGisLayer"), 
                new EventHandler(this.OnCreateLayer), typeof(AddGisLayer));
            createAddLayer.Enabled = true;
            createAddLayer.Supported = true;
            verbs.Add(createAddLayer);
            ActivityDesignerVerb createDescribeFC = new MapActivityDesignerVerb(this.designer, 
                DesignerVerbGroup.Edit, Res.GetString("DescribeFeatureClasses"), 
                new EventHandler(this.OnDescribeFeatureClasses), typeof(DescribeFeatureClasses));
            createDescribeFC.Enabled = true;
            createDescribeFC.Supported = true;
            verbs.Add(createDescribeFC);
            return verbs;
        }

        /// <summary>
        /// Handler for the map activity designer verb that creates a GIS layer based on this connection.
        /// </summary>
        protected void OnCreateLayer(object sender, System.EventArgs e)
        {
            // Binds the new layer activity's Id to this activity's Id output, so the layer uses
            // this connection.
            this.AddAndBindMapActivity<AddGisLayer>(
                this.connectionImpl.GenerateDisplayNameForVerbs(Res.GetString("CreateLayer")),
                AddGisLayer.IdProperty.ToString(),
                AddGisLayer.IdProperty);
        }

        /// <summary>
        /// Handler for the activity designer verb that describes the feature classes present in this connection.
        /// </summary>
        protected void OnDescribeFeatureClasses(object sender, System.EventArgs e)
        {
            // The added activity gets its Id bound to this connection's Id, as in OnCreateLayer.
            this.AddAndBindMapActivity<DescribeFeatureClasses>(
                this.connectionImpl.GenerateDisplayNameForVerbs(Res.GetString("DescribeFeatureClasses")),
                DescribeFeatureClasses.IdProperty.ToString(),
                DescribeFeatureClasses.IdProperty);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        private void InitializeComponent()
        {
            this.Name = "ConnectToFdoDataStore";
        }
    }
}
