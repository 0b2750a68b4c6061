/*
 * Builds and tests FDO feature-source connections for a ConnectToFdoDataStore activity.
 * ConnectImplFactory picks an implementation by provider name, and each subclass checks the
 * activity's FileName, fills ConnectionParameters with its provider's property names and then
 * calls the base Execute. The base turns those parameters into a feature source definition and
 * stores it in the resource repository under the id the subclass supplies. It then tests the
 * connection and, on success, keeps that id in Id. InitializeContext must run before Execute,
 * because it sets the feature service used for the test.
 */
using System;
using System.Collections;
using System.Windows;
using System.IO;
using System.Text;

using OSGeo.MapGuide;

using Autodesk.Gis.Map.Platform;
using Autodesk.Gis.Map.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.Resource;
using Autodesk.Gis.Map.Platform.Utils;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    class ConnectImplFactory
    {
        public static ConnectImpl CreateConnection(string provider, ConnectToFdoDataStore activity)
        {
            ConnectImpl connectImpl = null;
            // Only the exact strings "OSGeo.SDF.3.4" and "OSGeo.SHP.3.4" are matched; any other
            // provider returns null, so callers must check the result.
            switch (provider)
            {
                case "OSGeo.SDF.3.4":
                    connectImpl = new SDFConnectImpl(activity);
                    break;
                case "OSGeo.SHP.3.4":
                    connectImpl = new SHPConnectImpl(activity);
                    break;
            }
            return connectImpl;
        }
    }

    /// <summary>
    /// Connect Implementation
    /// </summary>
    abstract class ConnectImpl
    {
        protected AcMapFeatureService featureService;
        protected ConnectToFdoDataStore activity;
        /// <summary>
        /// Provider property names mapped to their values; each subclass clears and refills this
        /// table on every Execute.
        /// </summary>
        private Hashtable connectionParameters = new Hashtable();
        /// <summary>
        /// Resource id of the last connection that passed its test; it remains null until Execute
        /// succeeds.
        /// </summary>
        private string id;

        public Hashtable ConnectionParameters
        {
            get
            {
                return this.connectionParameters;
            }
        }

        public string Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }
        /// <summary>
        /// Supplies the repository resource id under which Execute stores the feature source
        /// definition.
        /// </summary>
        protected abstract string GetResourceId();

        public ConnectImpl(ConnectToFdoDataStore activity)
        {
            this.activity = activity;
        }

        /// <summary>
        /// Initialize context
        /// </summary>
        public virtual void InitializeContext()
        {
            featureService = AcMapServiceFactory.GetService(AcMapServiceType.FeatureService)
                as AcMapFeatureService;
        }

        /// <summary>
        /// Initialize validation
        /// </summary>
        public virtual void InitializeValidation(ActivityValidationInfo validationInfo)
        {
        }

        /// <summary>
        /// Generate display name for verbs
        /// </summary>
        public virtual string GenerateDisplayNameForVerbs(string title)
        {
            return title;
        }


        public virtual void Execute()
        {
            MgResourceIdentifier connectId = null;

            // With no parameters, connectId stays null and the method throws below without
            // touching the repository.
            if (connectionParameters.Count > 0)
            {
                // Flattens the table into alternating name and value entries: File=parcels.sdf and
                // ReadOnly=False become the four entries "File", "parcels.sdf", "ReadOnly",
                // "False". Pair order follows Hashtable enumeration, not insertion order, and a
                // non-string value becomes null.
                string[] parameters = new string[(connectionParameters.Count * 2)];
                int index = 0;
                foreach (string key in connectionParameters.Keys)
                {
                    parameters[index] = key;
                    parameters[index + 1] = connectionParameters[key] as string;
                    index += 2;
                }

                string featureSourceDef = Util.CreateFeatureSourceDefinition(activity.ProviderName, parameters);


                // An empty definition also leaves connectId null, which leads to the exception
                // below.
                if (!string.IsNullOrEmpty(featureSourceDef))
                {
                    connectId = new MgResourceIdentifier(this.GetResourceId());
                    byte[] bytes = Util.StringToBytes(featureSourceDef);
                    MgByteSource byteSource = new MgByteSource(bytes, bytes.Length);
                    Util.ResourceService.SetResource(connectId, byteSource.GetReader(), null);
                }
            }

            // A stored definition and a passing TestConnection are both required; if either fails,
            // the method throws FailedToConnectToFDODataStore and leaves Id unchanged.
            if ((null != connectId)&&(featureService.TestConnection(connectId)))
            {
                this.Id = connectId.ToString();
            }
            else
            {
                throw new ApplicationException(LocalizedStrings.GetString("FailedToConnectToFDODataStore"));
            }
        }
    }

    class SDFConnectImpl : ConnectImpl
    {
        private int counter = 0;

        public SDFConnectImpl(ConnectToFdoDataStore activity)
            : base(activity)
        {
        }

        protected override string GetResourceId()
        {
            string fileName = activity.FileName;
            // A named file maps to an id that Util.ToUniqueResourceId derives from its FileInfo;
            // only an empty name falls back to the numbered id.
            if (string.IsNullOrEmpty(fileName) == false)
            {
                FileInfo fileInfo = new FileInfo(fileName);
                return Util.ToUniqueResourceId(fileInfo);
            }
            else
            {
                return "Library://SDF" + ++counter + ".FeatureSource";
            }
        }

        /// <summary>
        /// Initialize Context
        /// </summary>
        public override void InitializeContext()
        {
            base.InitializeContext();
        }

        /// <summary>
        /// Initialize validation info
        /// </summary>
        public override void InitializeValidation(ActivityValidationInfo validationInfo)
        {
            ActivityValidationItems properties = new ActivityValidationItems();

            // Validate file name
            properties.Items.Add(new ActivityValidationItem("FileName", typeof(string),
                LocalizedStrings.GetString("SDFSourceNotSet")));
            validationInfo.RequiredProperties.Add(properties);
        }

        public override string GenerateDisplayNameForVerbs(string title)
        {
            StringBuilder sb = new StringBuilder(title);
            string fileName = activity.FileName;
            if (string.IsNullOrEmpty(fileName) == false)
            {
                FileInfo fileInfo = new FileInfo(fileName);
                sb.Append(" " + LocalizedStrings.GetString("For") + " " + fileInfo.Name);
            }
            return sb.ToString();
        }

        public override void Execute()
        {
            string fileName = activity.FileName;
            // An empty file name fails here, before any parameters are built.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ApplicationException(LocalizedStrings.GetString("SDFSourceEmpty"));
            }
            this.ConnectionParameters.Clear();
            // ReadOnly follows the file's own read-only state and is passed as the text "True" or
            // "False" produced by bool.ToString().
            bool isReadOnly = Utility.IsFileReadOnly(fileName);
            this.ConnectionParameters.Add("File", fileName);
            this.ConnectionParameters.Add("ReadOnly", isReadOnly.ToString());
            base.Execute();
        }
    }

    class SHPConnectImpl : ConnectImpl
    {
        private int counter = 0;

        public SHPConnectImpl(ConnectToFdoDataStore activity)
            : base(activity)
        {
        }

        protected override string GetResourceId()
        {
            string fileName = activity.FileName;
            if (string.IsNullOrEmpty(fileName) == false)
            {
                // FileName may be a folder or a file: an existing directory gets a directory-based
                // id, and anything else, including a path that does not exist, is treated as a
                // file.
                if (Directory.Exists(fileName))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(fileName);
                    return Util.ToUniqueResourceId(dirInfo);
                }
                else
                {
                    FileInfo fileInfo = new FileInfo(fileName);
                    return Util.ToUniqueResourceId(fileInfo);
                }
            }
            else
            {
                return "Library://SHP" + ++counter + ".FeatureSource";
            }
        }

        /// <summary>
        /// Initialize validation info
        /// </summary>
        public override void InitializeValidation(ActivityValidationInfo validationInfo)
        {
            ActivityValidationItems properties = new ActivityValidationItems();

            // Validate default file name
            properties.Items.Add(new ActivityValidationItem("FileName", typeof(string),
                LocalizedStrings.GetString("SHFSourceFileOrFolderNameEmpty")));

            validationInfo.RequiredProperties.Add(properties);
        }

        public override string GenerateDisplayNameForVerbs(string title)
        {
            StringBuilder sb = new StringBuilder(title);
            string fileName = activity.FileName;
            if (string.IsNullOrEmpty(fileName) == false)
            {
                if (Directory.Exists(fileName))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(fileName);
                    // A folder shows its full path in the title, while a file shows only its name;
                    // for example, title "Connect" with file roads.shp gives "Connect", the
                    // localized "for" text, then "roads.shp".
                    sb.Append(" " + LocalizedStrings.GetString("for") + " " + dirInfo.FullName);
                }
                else
                {
                    FileInfo fileInfo = new FileInfo(fileName);
                    sb.Append(" " + LocalizedStrings.GetString("for") + " " + fileInfo.Name);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Execute
        /// </summary>
        public override void Execute()
        {
            string fileName = activity.FileName;
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ApplicationException(LocalizedStrings.GetString("SourceFileAndFolderNameEmpty"));
            }
            this.ConnectionParameters.Clear();
            // SHP uses a single DefaultFileLocation parameter; the Clear above and the indexer
            // assignment leave exactly one entry.
            this.ConnectionParameters["DefaultFileLocation"] = fileName;
            base.Execute();
        }
    }
}
