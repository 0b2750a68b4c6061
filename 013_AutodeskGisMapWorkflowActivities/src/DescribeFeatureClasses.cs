/*
 * Workflow activity that lists the feature classes reachable through a connection into
 * FeatureClassNames. SubExecute requires Id and asks the feature service for every schema and its
 * classes, storing each as "schema:class". EvaluateOutputParameters fills the same list in a
 * different way. When Id is bound to a ConnectToFdoDataStore activity, it opens a direct FDO
 * connection to that activity's file and describes its schema; otherwise it uses the literal Id
 * with the feature service. Both methods clear the list before filling it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.Runtime;

using Autodesk.Gis.Map.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.Resource;
using Autodesk.Gis.Map.Platform.Utils;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Schema;
using OSGeo.MapGuide;
using OSGeo.FDO.ClientServices;
using OSGeo.FDO.Commands.Schema;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    [ToolboxBitmap(typeof(DescribeFeatureClasses), "Resources.provide_a_list_of_feature_classes.ico"),
    Description("Describe Feature Classes"),
    ToolboxItem(typeof(DescribeFeatureClassesToolboxItem))]
    public class DescribeFeatureClasses : MapSequence
    {
        //
        // Input Parameters
        // Id - The id of the FDO connection
        //
        // Output Parameters
        // FeatureClassNames - List of feature class names

        #region Component designer generated code

        [DebuggerNonUserCode]
        private void InitializeComponent()
        {
            this.CanModifyActivities = true;
            this.Name = "DescribeFeatureClasses";
            this.CanModifyActivities = false;
        }

        #endregion

        /// <summary>
        /// Identifier for the Connection
        /// </summary>
        [Category("Required Input Parameters")]
        [MapWorkflowDescription("IdentifierForTheConnection")]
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
        /// Registration for Id, the resource identifier string of the connection to describe; it is
        /// bindable to another activity's output.
        /// </summary>
        public static DependencyProperty IdProperty = System.Workflow.ComponentModel.DependencyProperty.Register("Id", typeof(System.String), typeof(DescribeFeatureClasses));

        /// <summary>
        /// The list of feature class names
        /// </summary>
        [Category("OutputParameters")]
        [MapWorkflowDescription("ListOfFeatureInConnection")]
        [Browsable(false)]
        [ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<string> FeatureClassNames
        {
            get { return (List<string>)GetValue(FeatureClassNamesProperty); }
            set { SetValue(FeatureClassNamesProperty, value); }
        }
        /// <summary>
        /// Registration for the output list; the constructor and both filling methods make sure it
        /// holds a List rather than null.
        /// </summary>
        public static DependencyProperty FeatureClassNamesProperty = System.Workflow.ComponentModel.DependencyProperty.Register("FeatureClassNames", typeof(List<string>), typeof(DescribeFeatureClasses));

        /// <summary>
        /// Constructor
        /// </summary>
        public DescribeFeatureClasses()
        {
            InitializeComponent();
            // The activity designer to display the activity
            this.DisplayName = LocalizedStrings.GetString("DescribeFeatureClasses");
            // Starts with an empty list, so designer serialization, which writes the list's
            // content, and readers of the output get a list rather than null.
            this.FeatureClassNames = new List<string>();
        }

        /// <summary>
        /// Validates the required properties only if it is not in run time.
        /// </summary>
        protected override void InitializeValidation()
        {

            // Clearing first leaves only this pass's requirements, so enabling PromptAtRuntime
            // removes the Id check.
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


        /// <summary>
        /// Evaluates the output parameters: fills the feature class names
        /// from the bound connect activity or from the connection id
        /// </summary>
        public override void EvaluateOutputParameters()
        {
            // Base evaluation runs first; the list is then rebuilt from empty, and a new instance
            // is created only when the current one is null.
            base.EvaluateOutputParameters();

            if (this.FeatureClassNames == null)
            {
                this.FeatureClassNames = new List<string>();
            }
            else
            {
                this.FeatureClassNames.Clear();
            }

            // Any exception in either path is discarded, so the list keeps whatever names were
            // added before the failure, possibly none.
            try
            {
                // When Id is bound, its value is not read; instead the activity is found by the
                // bind's Name, and its file and provider are used directly. A bind to any other
                // activity type, or an empty FileName, adds nothing.
                if (this.IsBindingSet(DescribeFeatureClasses.IdProperty))
                {
                    ActivityBind bind = this.GetBinding(DescribeFeatureClasses.IdProperty);
                    if (bind != null)
                    {
                        ConnectToFdoDataStore connectActivity = this.GetActivityByName(bind.Name) as ConnectToFdoDataStore;
                        if (connectActivity != null)
                        {
                            string fileName = connectActivity.FileName;
                            if (string.IsNullOrEmpty(fileName) == false)
                            {
                                // The FDO connection uses the connect activity's provider and sets
                                // the same property names that SDFConnectImpl and SHPConnectImpl
                                // use; in this path SDF is always opened read-only.
                                OSGeo.FDO.IConnectionManager connectionProvider = FeatureAccessManager.GetConnectionManager();

                                OSGeo.FDO.Connections.IConnection connection = connectionProvider.CreateConnection(connectActivity.ProviderName);
                                IConnectionPropertyDictionary connectionParameters = connection.ConnectionInfo.ConnectionProperties;

                                //Establish FDO connection
                                if (connectActivity.ProviderName == "OSGeo.SDF.3.4")
                                {
                                    connectionParameters.SetProperty("File", fileName);
                                    connectionParameters.SetProperty("ReadOnly", bool.TrueString);
                                }
                                else if (connectActivity.ProviderName == "OSGeo.SHP.3.4")
                                {
                                    connectionParameters.SetProperty("DefaultFileLocation", fileName);
                                }


                                // The connection is opened before the DescribeSchema command is
                                // created and run, and each class's QualifiedName is added from
                                // every returned schema.
                                connection.Open();

                                OSGeo.FDO.Commands.ICommand command = connection.CreateCommand(OSGeo.FDO.Commands.CommandType.CommandType_DescribeSchema);
                                OSGeo.FDO.Commands.Schema.IDescribeSchema describe = command as OSGeo.FDO.Commands.Schema.IDescribeSchema;
                                OSGeo.FDO.Schema.FeatureSchemaCollection schemas = describe.Execute();
                                foreach (FeatureSchema schema in schemas)
                                {
                                    foreach (FeatureClass fc in schema.Classes)
                                    {
                                        this.FeatureClassNames.Add(((OSGeo.FDO.Schema.ClassDefinition)fc).QualifiedName);
                                    }
                                }
                                connection.Close();
                            }
                        }
                    }
                }
                else if (string.IsNullOrEmpty(Id) == false)
                {
                    MgResourceIdentifier id = new MgResourceIdentifier(Id);
                    MgStringCollection schemas = Util.FeatureService.GetSchemas(id);
                    int schemaCount = schemas.GetCount();
                    for (int i = 0; i < schemaCount; i++)
                    {
                        string schema = schemas.GetItem(i);
                        MgStringCollection classes = Util.FeatureService.GetClasses(id, schemas.GetItem(i));
                        int classesCount = classes.GetCount();
                        for (int j = 0; j < classesCount; j++)
                        {
                            // Each name is built as schema, a colon, then class: schema "Default"
                            // and class "Parcels" give "Default:Parcels", the form that
                            // AddGisLayer splits on ':'.
                            this.FeatureClassNames.Add(schema + ":" + classes.GetItem(j));
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void SubExecute(ActivityExecutionContext executionContext)
        {
            // Unlike EvaluateOutputParameters, execution fails on a missing Id and lets feature
            // service errors propagate instead of discarding them.
            if (string.IsNullOrEmpty(Id))
            {
                throw new ApplicationException(LocalizedStrings.GetString("IdNotSet"));
            }

            if (this.FeatureClassNames == null)
            {
                this.FeatureClassNames = new List<string>();
            }
            else
            {
                this.FeatureClassNames.Clear();
            }

            MgResourceIdentifier id = new MgResourceIdentifier(Id);
            MgStringCollection schemas = Util.FeatureService.GetSchemas(id);
            int schemaCount = schemas.GetCount();
            // Same schema-by-schema walk as the unbound path above, adding one "schema:class"
            // entry per class.
            for (int i = 0; i < schemaCount; i++)
            {
                string schema = schemas.GetItem(i);
                MgStringCollection classes = Util.FeatureService.GetClasses(id, schemas.GetItem(i));
                int classesCount = classes.GetCount();
                for (int j = 0; j < classesCount; j++)
                {
                    this.FeatureClassNames.Add(schema + ":" + classes.GetItem(j));
                }
            }
        }
    }
}
