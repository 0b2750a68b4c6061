/*
 * Connection-parameter plugin for the SHP provider that pairs a ConnectToFdoDataStore activity
 * with an SHPConnectionParametersControl created on demand. FileName and FileNameBind pass
 * straight through to that control, so until PluginControl has been read once they return an empty
 * string or null and ignore writes. ProviderName matches the SHP case in ConnectImplFactory, and
 * SetFocus responds to the same "DefaultFileLocation" property name that SHPConnectImpl fills.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Workflow.ComponentModel;

using OSGeo.FDO.Common;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Schema;
using OSGeo.MapGuide;
using OSGeo.FDO.ClientServices;

using Autodesk.Gis.Map.Workflow.Resource;
using Autodesk.Gis.Map.Platform.Utils;
using Autodesk.Gis.Map.Workflow.ComponentModel;

using System.Windows.Forms;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Runtime;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.Runtime;
using System.Workflow.ComponentModel.Design;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    class SHPConnectionParametersPlugin : IConnectionParametersPlugin
    {
        /// <summary>
        /// Created on the first read of PluginControl and reused after that; null until then.
        /// </summary>
        private SHPConnectionParametersControl pluginControl;
        /// <summary>
        /// The activity being edited; it is null after construction and set only through
        /// ConnectActivity.
        /// </summary>
        private ConnectToFdoDataStore connectActivity;
        /// <summary>
        /// Constructor
        /// </summary>
        public SHPConnectionParametersPlugin()
        {
            this.pluginControl = null;
            this.connectActivity = null;
        }

        /// <summary>
        /// The FDO Provider Name
        /// </summary>
        public string ProviderName
        {
            get
            {
                // Constant provider name; it must match the string that ConnectImplFactory and
                // DescribeFeatureClasses compare against.
                return "OSGeo.SHP.3.4";
            }
        }

        /// <summary>
        /// The connection name
        /// </summary>
        public string ConnectionName
        {
            get
            {
                // This plugin supplies no connection name, so the value is always empty.
                return string.Empty;
            }
        }

        /// <summary>
        /// The plugin control
        /// </summary>
        public System.Windows.Controls.Control PluginControl
        {
            get
            {
                if (this.pluginControl == null)
                {
                    this.pluginControl = new SHPConnectionParametersControl(this);
                }
                return this.pluginControl;
            }
        }

        /// <summary>
        /// Sets focus to the control
        /// </summary>
        public void SetFocus(string propertyName)
        {
            if (this.pluginControl != null)
            {
                // Only the "DefaultFileLocation" property name moves focus; any other name, or a
                // call made before the control exists, does nothing.
                if ("DefaultFileLocation" == propertyName)
                {
                    this.pluginControl.shpFileNameTextBox.Focus();
                }
            }
        }

        /// <summary>
        /// Gets / sets the source file name to load
        /// </summary>
        public string FileName
        {
            get
            {
                // Before the control exists there is no stored name, so an empty string is
                // returned; the setter likewise drops its value in that case.
                if (this.pluginControl != null)
                {
                    return this.pluginControl.SourceFileName;
                }
                return string.Empty;
            }
            set
            {
                if (this.pluginControl != null)
                {
                    this.pluginControl.SourceFileName = value;
                }
            }
        }

        /// <summary>
        /// Gets / Sets the FileName binding
        /// </summary>
        public ActivityBind FileNameBind
        {
            get
            {
                if (this.pluginControl != null)
                {
                    return this.pluginControl.FileNameBind;
                }
                return null;
            }
            set
            {
                if (this.pluginControl != null)
                {
                    this.pluginControl.FileNameBind = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets the connection parameters
        /// </summary>
        public IDictionary ConnectionParameters
        {
            get
            {
                // Parameters are not exposed through this plugin: the getter always returns null
                // and the setter ignores its value.
                return null;
            }
            set
            {
                //No implementation
            }
        }

        /// <summary>
        /// The connect activity
        /// </summary>
        public ConnectToFdoDataStore ConnectActivity
        {
            get
            {
                return this.connectActivity;
            }
            set
            {
                this.connectActivity = value;
            }
        }
    }
}
