using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Threading;
using System.Workflow.Activities;
using System.Xml.Linq;

namespace Autodesk.Gis.Map.Workflow.Services
{
    /// <summary>An activity the toolbox lists: its type's full name.</summary>
    public class ActivityInfo
    {
        public ActivityInfo(string name, string qualifiedName)
        {
            Name = name;
            QualifiedName = qualifiedName;
        }

        public string Name { get; }
        public string QualifiedName { get; }
    }

    /// <summary>The toolbox list (WorkflowSystemActivitiesToolbox.xml): the activities by name.</summary>
    public class Toolbox
    {
        private readonly Dictionary<string, ActivityInfo> activities;

        public Toolbox(string file)
            : this(XDocument.Load(file))
        {
        }

        public Toolbox(Stream stream)
            : this(XDocument.Load(stream))
        {
        }

        private Toolbox(XDocument document)
        {
            activities = document.Root.Elements("Activity").ToDictionary(a => (string)a.Attribute("Name"), a => new ActivityInfo((string)a.Attribute("Name"), (string)a.Attribute("QualifiedName")));
        }

        public IEnumerable<string> Keys
        {
            get { return activities.Keys; }
        }

        public ActivityInfo this[string name]
        {
            get { return activities[name]; }
        }
    }

    /// <summary>Hands toolbox items to the workflow designer by drag and drop.</summary>
    public class ActivityToolboxService
    {
        private static ActivityToolboxService instance;

        public static ActivityToolboxService GetInstance()
        {
            if (instance == null)
                instance = new ActivityToolboxService();
            return instance;
        }

        /// <summary>The data object a drag of the item carries.</summary>
        public object SerializeToolboxItem(ToolboxItem toolboxItem)
        {
            System.Windows.Forms.DataObject data = new System.Windows.Forms.DataObject();
            data.SetData(typeof(ToolboxItem), toolboxItem);
            return data;
        }
    }

    /// <summary>What a workflow hears of the host's commands (see AutoCADCommandService).</summary>
    [ExternalDataExchange]
    public interface IAutoCADCommandService
    {
        event EventHandler<AutoCADCommandEventArgs> AutoCADCommandEnded;
        event EventHandler<AutoCADCommandEventArgs> AutoCADCommandCancelled;
        event EventHandler<AutoCADCommandEventArgs> AutoCADCommandFailed;
        void MonitorAutoCADCommandEnded(string command, string commandToken);
        void MonitorAutoCADCommandCancelled(string command, string commandToken);
        void MonitorAutoCADCommandFailed(string command, string commandToken);
        void ExecuteInAutoCAD(SendOrPostCallback callback, object data);
    }
}
