/*
 * Reads properties of one named layer in the current map and publishes them as output parameters.
 * The Layer input names the layer, and InitializeValidation marks it as required unless the value
 * is prompted for at run time. On execution it checks that the name is non-empty and present in
 * the map's layer collection, throwing an ApplicationException with a localized message otherwise.
 * It then copies the feature class, group, visibility, selectability and position of that layer
 * into the outputs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Workflow.ComponentModel;

using Autodesk.Gis.Map.Platform;
using Autodesk.Gis.Map.Platform.Utils;
using Autodesk.Gis.Map.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.Resource;

using OSGeo.MapGuide;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    [ToolboxItem(typeof(DescribeExistingLayerToolboxItem))]
    [Description("Describes an existing Gis layer")]
    [ToolboxBitmap(typeof(DescribeExistingLayer), "Resources.provide_existing_layer_names.ico")]
    public class DescribeExistingLayer : MapSequence
    {
        #region Dependency properties

        /// <summary>
        /// Dependency property backing for the outputs that SubExecute fills from the layer.
        /// </summary>
        public static DependencyProperty FeatureClassProperty =
            DependencyProperty.Register( "FeatureClass", typeof(string), typeof(DescribeExistingLayer));

        public static DependencyProperty VisibleProperty =
            DependencyProperty.Register( "Visible", typeof(bool), typeof(DescribeExistingLayer));

        public static DependencyProperty SelectableProperty =
            DependencyProperty.Register( "Selectable", typeof(bool), typeof(DescribeExistingLayer));

        public static DependencyProperty GroupProperty =
            DependencyProperty.Register("Group", typeof(string), typeof(DescribeExistingLayer));

        public static DependencyProperty DrawOrderIndexProperty =
            DependencyProperty.Register("DrawOrderIndex", typeof(int), typeof(DescribeExistingLayer));


        /// <summary>
        /// The only input: the name of the layer to look up in the current map.
        /// </summary>
        public static DependencyProperty LayerProperty =
            DependencyProperty.Register("Layer", typeof(string), typeof(DescribeExistingLayer));

        #endregion

        public DescribeExistingLayer()
        {
            InitializeComponent();
            DisplayName = LocalizedStrings.GetString("DescribeExistingLayer");
        }

        [System.Diagnostics.DebuggerNonUserCode]
        private void InitializeComponent()
        {
            this.Name = "DescribeExistingLayer";
        }

        #region External Parameter Represented As Dependency Properties
        [Category("OutputParameters")]
        [Browsable(false)]
        [ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [MapWorkflowDescription("NameOfFeatureClass")]
        [MapWorkflowDisplayName("_FeatureClass")]
        public string FeatureClass
        {
            get
            {
                return (string)GetValue(FeatureClassProperty);
            }
            set
            {
                SetValue(FeatureClassProperty, value);
            }
        }

        
        #region Visible
        [Category("OutputParameters")]
        [Browsable(false)]
        [ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [MapWorkflowDescription("VisibilityOfLayer")]
        [MapWorkflowDisplayName("Visibility")]
        public bool Visible
        {
            get
            {
                return (bool)GetValue(VisibleProperty);
            }
            set
            {
                SetValue(VisibleProperty, value);
            }
        }
        #endregion
        
        #region Selectable

        [Category("OutputParameters")]
        [Browsable(false)]
        [ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [MapWorkflowDescription("SelectabilityOfLayer")]
        [MapWorkflowDisplayName("SelectabilityOfLayer")]
        public bool Selectable
        {
            get
            {
                return (bool)GetValue(SelectableProperty);
            }
            set
            {
                SetValue(SelectableProperty, value);
            }
        }
        #endregion
        
        #region Group
        [Category("OutputParameters")]
        [Browsable(false)]
        [ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [MapWorkflowDescription("NameOfTheGroup")]
        [MapWorkflowDisplayName("_Group")]
        public string Group
        {
            get
            {
                return (string)GetValue(GroupProperty);
            }
            set
            {
                SetValue(GroupProperty, value);
            }
        }
        #endregion
        
        #region DrawOderIndex
        [Category("OutputParameters")]
        [Browsable(false)]
        [ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [MapWorkflowDescription("DrawOrderIndex")]
        [MapWorkflowDisplayName("DrawOrderIndex")]
        public int DrawOderIndex
        {
            get
            {
                return (int)GetValue(DrawOrderIndexProperty);
            }
            set
            {
                SetValue(DrawOrderIndexProperty, value);
            }
        }
        #endregion
        
        [Category("Required Input Parameters")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [MapWorkflowDescription("NameOfTheGisLayer")]
        [MapWorkflowDisplayName("LayerName")]
        public string Layer
        {
            get
            {
                return (string)GetValue(LayerProperty);
            }
            set
            {
                SetValue(LayerProperty, value);
            }
        }
        #endregion

        #region Overriden Methods
        /// <summary>
        /// Builds the list of required properties anew on each call; clearing first keeps repeated
        /// calls from stacking duplicate entries.
        /// </summary>
        protected override void InitializeValidation()
        {
            validationInfo.RequiredProperties.Clear();
            // When the value is prompted for at run time, Layer may be empty at design time, so it
            // is not required then.
            if (!PromptAtRuntime)
            {
                ActivityValidationItems layerValidItems = new ActivityValidationItems();
                layerValidItems.Items.Add(new ActivityValidationItem("Layer", typeof(string), LocalizedStrings.GetString("LayerPropertyNotSet")));
                validationInfo.RequiredProperties.Add(layerValidItems);
            }
            // Base initialization runs after the required list is in place.
            base.InitializeValidation();
        }

        /// <summary>
        /// Fills every output from the layer named by Layer, or throws before any output is set.
        /// </summary>
        protected override void SubExecute(System.Workflow.ComponentModel.ActivityExecutionContext executionContext)
        {
            // Checked at run time as well, since validation may have been skipped by
            // PromptAtRuntime.
            if (string.IsNullOrEmpty(this.Layer))
            {
                throw new ApplicationException(LocalizedStrings.GetString("LayerNameEmpty"));
            }


            // The layer collection of the map current at execution time, not at design time.
            MgLayerCollection layerCollect = AcMapMap.GetCurrentMap().GetLayers();

            // Contains works by layer name; the Count test catches an empty map first.
            if (layerCollect.Count == 0 || !layerCollect.Contains(this.Layer))
            {
                var msg = string.Format(
                                    LocalizedStrings.GetString("LayerDoesNotExist"), Layer);
                throw new ApplicationException(msg);
            }

            // Safe lookup, since the name was just confirmed to be in the collection.
            MgLayerBase layer = layerCollect.GetItem(this.Layer);
            // Feature class name as stored on the layer, copied without checks.
            FeatureClass = layer.FeatureClassName;
            // A layer outside any group sets Group to null.
            if (layer.Group != null)
                Group = layer.Group.Name;
            else
                Group = null;
            // Visibility and selectability are copied directly from the layer's flags.
            Visible = layer.Visible;
            Selectable = layer.Selectable;

            // Zero-based position in the map's layer collection; for example, the first layer
            // yields 0.
            DrawOderIndex = layerCollect.IndexOf(layer);
        }

        #endregion
    }
}
