/*
 * Workflow activity that adds a GIS layer to the active AutoCAD map from an FDO connection id,
 * with an optional feature class given as "schema:class" and an optional layer group. Its inputs
 * and outputs are workflow dependency properties, so other activities can bind to them. At run
 * time SubExecute first takes the feature class from an enclosing replicator if there is one, then
 * requires Id. It adds either the named class or, when no class is given, the connection's first
 * feature class, and writes the resulting class and layer name back into FeatureClass and
 * LayerName. Every map change happens while the active document is locked.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.Runtime;

using Autodesk.Gis.Map.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.Resource;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using OSGeo.MapGuide;
using System.Workflow.Activities;
using Autodesk.Gis.Map.Platform.Utils;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    [ToolboxBitmap(typeof(AddGisLayer), "Resources.add_a_feature_source_layer.ico"),
    Description("Adds a Gis layer"),
    ToolboxItem(typeof(AddGisLayerToolboxItem))]
    public class AddGisLayer : MapSequence
    {
        //
        // Inputs
        // Id - Identifier for the FDO connection
        // FeatureClass - FDO feature class name
        // Group - Group for the layer
        //
        // Outputs
        // Layer Name - Name of the gis layer
        //

        #region Component designer generated code

        [DebuggerNonUserCode]
        private void InitializeComponent()
        {
            this.CanModifyActivities = true;
            this.Name = "AddGisLayer";
            this.CanModifyActivities = false;
        }

        #endregion

       

        /// <summary>
        /// FDO feature class name
        /// </summary>
        [Category("Optional Input Parameters")]
        [MapWorkflowDescription("NameOfFeatureClass")]
        [MapWorkflowDisplayName("_FeatureClass")]
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Bindable(true)]
        public string FeatureClass
        {
            get { return (string)GetValue(FeatureClassProperty); }
            set { SetValue(FeatureClassProperty, value); }
        }
        /// <summary>
        /// Registration that keeps FeatureClass in the activity's dependency property table;
        /// SubExecute reads it as input and then overwrites it with the added layer's class name.
        /// </summary>
        public static DependencyProperty FeatureClassProperty = System.Workflow.ComponentModel.DependencyProperty.Register("FeatureClass", typeof(System.String), typeof(AddGisLayer));

        /// <summary>
        /// Group
        /// </summary>
        [Category("Optional Input Parameters")]
        [MapWorkflowDescription("NameOfTheGroup")]
        [MapWorkflowDisplayName("_Group")]
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Group
        {
            get { return (string)GetValue(GroupProperty); }
            set { SetValue(GroupProperty, value); }
        }
        public static DependencyProperty GroupProperty = System.Workflow.ComponentModel.DependencyProperty.Register("Group", typeof(System.String), typeof(AddGisLayer));

        /// <summary>
        /// Identifier for the connection
        /// </summary>
        [Category("Required Input Parameters")]
        [MapWorkflowDescription("IdPropertyOfConnectActivity")]
        [MapWorkflowDisplayName("_ConnectionId")]
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Bindable(true)]
        public string Id
        {
            get { return (string)GetValue(IdProperty); }
            set { SetValue(IdProperty, value); }
        }
        /// <summary>
        /// Registration for Id, the connection's resource identifier string; SubExecute wraps it in
        /// an MgResourceIdentifier and throws if it is null or empty.
        /// </summary>
        public static DependencyProperty IdProperty = System.Workflow.ComponentModel.DependencyProperty.Register("Id", typeof(System.String), typeof(AddGisLayer));

        /// <summary>
        /// Layer name
        /// </summary>
        [Category("Optional Input/Output Parameters")]
        [MapWorkflowDescription("NameOfTheGisLayer")]
        [ReadOnlyAttribute(true)]
        [MapWorkflowDisplayName("LayerName")]
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Bindable(true)]
        public string LayerName
        {
            get { return (string)GetValue(LayerNameProperty); }
            set { SetValue(LayerNameProperty, value); }
        }
        /// <summary>
        /// Registration for LayerName, which is read as a requested name and, when empty, filled
        /// with the name the new layer received.
        /// </summary>
        public static DependencyProperty LayerNameProperty = System.Workflow.ComponentModel.DependencyProperty.Register("LayerName", typeof(System.String), typeof(AddGisLayer));


        /// <summary>
        /// Constructor
        /// </summary>
        public AddGisLayer()
        {
            InitializeComponent();
            // The activity designer to display the activity
            this.DisplayName = LocalizedStrings.GetString("AddGisLayer");
            
        }

        /// <summary>
        /// Validates the required properties only if it is not in run time.
        /// </summary>
        protected override void InitializeValidation()
        {
            // Clearing first leaves only this pass's requirements, so turning PromptAtRuntime on
            // removes the Id check instead of keeping an old one.
            validationInfo.RequiredProperties.Clear();

            // The properties are validated only if prompt at run time is not set
            if (!PromptAtRuntime)
            {
                ActivityValidationItems properties = new ActivityValidationItems();

                // Validate Id
                properties.Items.Add(new ActivityValidationItem("Id", typeof(string),
                    LocalizedStrings.GetString("ConnectionIdPropertyNotSet")));

                validationInfo.RequiredProperties.Add(properties);
            }

            base.InitializeValidation();
        }

        protected override void SubExecute(ActivityExecutionContext executionContext) 
        {
            // Inside a ReplicatorActivity, each child run gets its feature class from
            // InitialChildData at the current index, which replaces any designer-set value; a
            // non-string entry yields null and so takes the first-feature-class branch.
            if (this.Parent is ReplicatorActivity)
            {
            ReplicatorActivity parent = this.Parent as ReplicatorActivity;
            this.FeatureClass = parent.InitialChildData[parent.CurrentIndex] as string;
            }

            if (string.IsNullOrEmpty(Id))
            {
                throw new ApplicationException(LocalizedStrings.GetString("IdNotSet"));
            }

            MgLayerBase mapLayer = null;
            // A named class must contain a colon: for "Roads:Highways", the first part "Roads" and
            // the second part "Highways" go to AddToMap. A name without a colon adds nothing,
            // leaves mapLayer null and ends in the failure exception below, and parts after a
            // second colon are ignored.
            if (string.IsNullOrEmpty(FeatureClass) == false)
            {
                string[] classNameParts = FeatureClass.Split(':');
                if (classNameParts.Length > 1)
                {
                    // Adding the layer changes the active drawing, so it runs while a document
                    // lock is held; the lock is released when the using block ends.
                    using (DocumentLock documentLock = Autodesk.AutoCAD.ApplicationServices.
                        Application.DocumentManager.MdiActiveDocument.LockDocument())
                    {
                        mapLayer = Util.AddToMap(new MgResourceIdentifier(Id), classNameParts[0], classNameParts[1], Group);
                    }
                }
            }
            else
            {
                using (DocumentLock documentLock = Autodesk.AutoCAD.ApplicationServices.
                           Application.DocumentManager.MdiActiveDocument.LockDocument())
                {
                    // With no class named, the layer comes from the connection's first feature
                    // class, and that class name is copied back into FeatureClass below.
                    mapLayer = Util.AddFirstFeatureClassToMap(new MgResourceIdentifier(Id), Group);
                }
            }

            if (mapLayer != null)
            {
                FeatureClass = mapLayer.FeatureClassName;
                // A preset LayerName renames the new layer, again under a document lock; otherwise
                // the layer's own name becomes the output.
                if (string.IsNullOrEmpty(LayerName) == false)
                {
                    using (DocumentLock documentLock = Autodesk.AutoCAD.ApplicationServices.
                     Application.DocumentManager.MdiActiveDocument.LockDocument())
                    {
                        mapLayer.Name = LayerName;
                    }
                }
                else
                {
                    LayerName = mapLayer.Name;
                }
            }
            else
            {
                throw new ApplicationException(LocalizedStrings.GetString("FailedToAddGisLayer"));
            }
        }
    }
}
