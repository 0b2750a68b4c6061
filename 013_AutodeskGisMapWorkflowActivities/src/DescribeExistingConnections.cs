/*
 * Lists every FeatureSource resource found under the Library repository root and exposes the
 * resource ids as the Connections output of a workflow activity. Evaluate fills Connections and
 * two lookup maps between each id and its short name in one pass. It runs both when the activity
 * executes and when output parameters are evaluated. The designer-facing GetPropertyDisplayName
 * and GetPropertyValue overrides read those maps, so they only resolve names after an Evaluate
 * call; otherwise they defer to the base class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Workflow.ComponentModel;
using System.Xml;
using Autodesk.Gis.Map.Platform;
using Autodesk.Gis.Map.Platform.Utils;
using Autodesk.Gis.Map.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.Resource;
using OSGeo.FDO.Common;
using OSGeo.FDO.Connections;
using OSGeo.MapGuide;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    [Description("Describes a connection established through Data Connect dialog")]
    [ToolboxItem(typeof(DescribeExistingConnectionToolboxItem))]
    [Designer(typeof(DefaultMapActivityDesigner), typeof(IDesigner))]
    [ToolboxBitmap(typeof(DescribeExistingConnections), "Resources.provide_existing_connection_details.ico")]
    public class DescribeExistingConnections : MapSequence
    {
        /// <summary>
        /// Backing store for the Connections output, typed as a list of resource id strings.
        /// </summary>
        public static DependencyProperty ConnectionsProperty =
            DependencyProperty.Register("Connections", typeof(List<string>), typeof(DescribeExistingConnections));


        public DescribeExistingConnections()
        {
            InitializeComponent();
            DisplayName = LocalizedStrings.GetString("DescribeExistingConnections");
        }

        [System.Diagnostics.DebuggerNonUserCode]
        private void InitializeComponent()
        {
            this.CanModifyActivities = true;
            this.Name = "DescribeExistingConnections";
            this.CanModifyActivities = false;
        }

        #region External Parameter Represented As Dependency Properties

        [Category("OutputParameters")]
        [Browsable(false)]
        [ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [MapWorkflowDescription("CollectionIdOfConnections")]
        public List<string> Connections
        {
            get
            {
                return (List<string>)GetValue(ConnectionsProperty);
            }
            set
            {
                SetValue(ConnectionsProperty, value);
            }
        }

        /// <summary>
        /// Both maps are rebuilt together in Evaluate; a short name shared by several ids maps to the last one.
        /// </summary>
        Dictionary<string, string> dispNameToPropValue = new Dictionary<string, string>();
        Dictionary<string, string> propValueToDispName = new Dictionary<string, string>();

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Dictionary<string, string> DispNameToPropValue
        {
            get
            {
                return dispNameToPropValue;
            }
            set
            {
                dispNameToPropValue = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Dictionary<string, string> PropValueToDispName
        {
            get
            {
                return propValueToDispName;
            }
            set
            {
                propValueToDispName = value;
            }
        }

        #endregion


        #region Overidden Methods

        protected override void OnActivityExecutionContextLoad(IServiceProvider provider)
        {
            // Each execution context starts from an empty list before the base load logic runs.
            Connections = new List<string>();
            base.OnActivityExecutionContextLoad(provider);
        }

        protected override void SubExecute(System.Workflow.ComponentModel.ActivityExecutionContext executionContext)
        {
            // Execution does nothing beyond rebuilding the outputs.
            Evaluate();
        }

        public override string GetPropertyDisplayName(object propValue)
        {
            if (propValueToDispName.ContainsKey(propValue as string))
                return propValueToDispName[propValue as string];

            return base.GetPropertyDisplayName(propValue);
        }

        public override object GetPropertyValue(string propDispName)
        {
            // The reverse of GetPropertyDisplayName: a short name such as "Roads" yields the full
            // id recorded for it by the last Evaluate.
            if (dispNameToPropValue.ContainsKey(propDispName))
                return dispNameToPropValue[propDispName];
            return base.GetPropertyValue(propDispName);
        }

        public override void EvaluateOutputParameters()
        {
            base.EvaluateOutputParameters();
            // Runs after the base step, so the connection list and maps are refilled from the
            // repository each time outputs are evaluated.
            Evaluate();
        }

        #endregion

        #region Private Methods
        private void Evaluate()
        {
            // Connections can still be null if Evaluate runs before the load hook; otherwise the
            // existing list is cleared so earlier results don't accumulate.
            if (Connections == null)
                Connections = new List<string>();
            else
                Connections.Clear();

            // Both maps are cleared along with the list, so all three always describe the same
            // enumeration.
            dispNameToPropValue.Clear();
            propValueToDispName.Clear();
            MgByteReader byteReader = Util.ResourceService.EnumerateResources(new MgResourceIdentifier("Library://"), -1, "FeatureSource");

            // The reader's text is an XML listing of the matching resources.
            string fsList = byteReader.ToString();
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities referenced by the
            // listing.
            doc.XmlResolver = null;
            doc.LoadXml(fsList);
            // Matches ResourceId elements at any depth, in document order, which sets the order of
            // Connections.
            XmlNodeList nodes = doc.GetElementsByTagName("ResourceId");

            foreach (XmlNode node in nodes)
            {
                string resId = node.InnerText;
                // add it to the list only if it isn't null or empty
                if (!string.IsNullOrEmpty(resId))
                {
                    Connections.Add(resId);
                    MgResourceIdentifier mgResId = new MgResourceIdentifier(resId);
                    // Two feature sources in different folders may share the same short name; the
                    // later one then takes that name in the lookup.
                    dispNameToPropValue[mgResId.Name] = resId;
                    // Unlike the indexer above, Add requires each resource id to appear only once
                    // in the listing.
                    propValueToDispName.Add(resId, mgResId.Name);
                }
            }
        }
        #endregion
    }
}
