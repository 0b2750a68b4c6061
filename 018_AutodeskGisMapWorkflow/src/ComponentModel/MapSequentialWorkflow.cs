/*
 * Exposes the current map's layers and layer groups as read-only output values of a sequential
 * workflow root. Each getter queries AcMapMap.GetCurrentMap() again on every read. It stores the
 * result in its registered dependency property and returns what it just stored, so nothing is
 * cached between reads. TopLayer is built on the Layers getter and takes its first entry, so
 * reading it runs a full layer query as well. The constructor fixes the activity's Name and gives
 * it a localized display name.
 */
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Workflow.ComponentModel;
using System.Workflow.Runtime;
using System.Workflow.Activities;
using System.Security.Permissions;

using Autodesk.Gis.Map.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.Resource;

using OSGeo.MapGuide;
using Autodesk.Gis.Map.Platform;

namespace Autodesk.Gis.Map.Workflow.ComponentModel
{
    /// <summary>
    /// A sequential workflow that exposes the layers and layer groups of the current map.
    /// </summary>
    [Designer(typeof(MapSequentialWorkflowDesigner), typeof(IRootDesigner)), Designer(typeof(MapSequentialWorkflowDesigner), typeof(IDesigner))]
    [MapWorkflowDescription("SequentialWorkflowForMapActivities")]
    public sealed class MapSequentialWorkflow : SequentialWorkflowActivity
    {
        /// <summary>
        /// These dependency properties back Layers, Groups and TopLayer. Each getter overwrites its
        /// property with live map data before reading it back, so a value assigned through a setter
        /// lasts only until the next get.
        /// </summary>
        public static DependencyProperty LayersProperty = DependencyProperty.Register("Layers", typeof(System.Collections.Generic.List<string>), typeof(MapSequentialWorkflow));
        public static DependencyProperty GroupsProperty = DependencyProperty.Register("Groups", typeof(System.Collections.Generic.List<string>), typeof(MapSequentialWorkflow));
        public static DependencyProperty TopLayerProperty = DependencyProperty.Register("TopLayer", typeof(string), typeof(MapSequentialWorkflow));

        [MapCategory("Activity")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public string DisplayName
        {
            get { return this.displayName; }
            set { this.displayName = value; }
        }

        /// <summary>
        /// This is a plain backing field rather than a dependency property. The constructor fills
        /// it with a localized name.
        /// </summary>
        private string displayName;

        /// <summary>
        /// Enabled is redeclared with new to carry the Activity category and browsable attributes.
        /// Reads and writes pass straight through to the base activity's Enabled.
        /// </summary>
        [MapCategory("Activity")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public new bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }
        
        [Category("OutputParameters")]
        [MapWorkflowDescription("NumberOfLayersInMap")]
        [ReadOnly(true), Browsable(false)]
        public int LayerCount
        {
            // The current map is queried on every read, so the count follows layers added or
            // removed since the last call.
            get { return AcMapMap.GetCurrentMap().GetLayers().Count; }
        }
        [Category("OutputParameters")]
        [MapWorkflowDescription("ListOfLayersInMap")]
        [ReadOnly(true), Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public List<string> Layers
        {
            get
            {
                // A fresh list is built in the order GetLayers returns the layers. A map with no
                // layers gives an empty list rather than null.
                System.Collections.Generic.List<string> layers = new System.Collections.Generic.List<string>();
                foreach (MgLayerBase layer in AcMapMap.GetCurrentMap().GetLayers())
                {
                    layers.Add(layer.Name);
                }

                // Storing and then reading back keeps LayersProperty in step with the map at the
                // moment of each read.
                this.SetValue(LayersProperty, layers);
                return (System.Collections.Generic.List<string>)this.GetValue(LayersProperty);
            }
            set
            {
                this.SetValue(LayersProperty, value);
            }
        }

        [Category("OutputParameters")]
        [MapWorkflowDescription("ListOfGroupsInMap")]
        [ReadOnly(true), Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public List<string> Groups
        {
            get
            {
                System.Collections.Generic.List<string> groups = new System.Collections.Generic.List<string>();
                // This works the same way as Layers, but over the map's layer groups.
                foreach (MgLayerGroup group in AcMapMap.GetCurrentMap().GetLayerGroups())
                {
                    groups.Add(group.Name);
                }

                this.SetValue(GroupsProperty, groups);
                return (System.Collections.Generic.List<string>)this.GetValue(GroupsProperty);
            }
            set
            {
                this.SetValue(GroupsProperty, value);
            }
        }

        [Category("OutputParameters")]
        [MapWorkflowDescription("NameOfTheToplayer")]
        [ReadOnly(true), Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string TopLayer
        {
            get
            {
                string topLayer = null;

                // Each use of Layers here reads the map again and rewrites LayersProperty. With no
                // layers TopLayer is null. For example, layers returned as Roads, Parcels give
                // Roads.
                if (Layers.Count > 0)
                    topLayer = Layers[0];

                this.SetValue(TopLayerProperty, topLayer);
                return (string)this.GetValue(TopLayerProperty);

            }
            set
            {
                this.SetValue(TopLayerProperty, value);
            }
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public MapSequentialWorkflow()
        {
            InitializeComponent();
            // The display name comes from a resource key and is separate from the fixed Name set
            // in InitializeComponent.
            this.DisplayName = LocalizedStrings.GetString("MapSequentialWorkflow");
        }

        private void InitializeComponent()
        {
            this.Name = "MapSequentialWorkflow";
        }
    }
}
