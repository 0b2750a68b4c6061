/*
 * Reads a toolbox XML file of Activity elements into a lookup by name, and supplies the designer
 * with a minimal IToolboxService. Serializing wraps an item in a Windows Forms DataObject keyed by
 * the ToolboxItem type, and deserializing reads it back. Every IsToolboxItem and IsSupported
 * overload comes down to whether that read succeeds. Selection and category queries return null or
 * empty results, setters do nothing, and every add, remove or creator call throws
 * NotSupportedException. It also declares the data-exchange contract through which a workflow is
 * told that a host command ended, was cancelled or failed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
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
        /// <summary>
        /// Both values are stored as read; a missing XML attribute arrives here as null.
        /// </summary>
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
            // Only direct Activity children of the root are read. For example, <Activity
            // Name="Buffer" QualifiedName="A.B.Buffer"/> gives the key "Buffer". A repeated Name
            // throws ArgumentException, and a missing Name throws, because it makes a null key.
            activities = document.Root.Elements("Activity").ToDictionary(a => (string)a.Attribute("Name"), a => new ActivityInfo((string)a.Attribute("Name"), (string)a.Attribute("QualifiedName")));
        }

        public IEnumerable<string> Keys
        {
            get { return activities.Keys; }
        }

        public ActivityInfo this[string name]
        {
            // An unknown name throws KeyNotFoundException, so callers that are not sure should
            // check Keys first.
            get { return activities[name]; }
        }
    }

    /// <summary>
    /// Hands toolbox items to the workflow designer by drag and drop: the designer's surface asks
    /// it for the item a dropped data object carries. The items are dragged, never selected, and
    /// the toolbox window keeps its own lists.
    /// </summary>
    public class ActivityToolboxService : IToolboxService
    {
        private static ActivityToolboxService instance;

        public static ActivityToolboxService GetInstance()
        {
            // Created on the first call and shared by every later one.
            if (instance == null)
                instance = new ActivityToolboxService();
            return instance;
        }

        /// <summary>The data object a drag of the item carries.</summary>
        public object SerializeToolboxItem(ToolboxItem toolboxItem)
        {
            System.Windows.Forms.DataObject data = new System.Windows.Forms.DataObject();
            // SetData with a Type uses the type's full name as the data format, which is the
            // format DeserializeToolboxItem asks for.
            data.SetData(typeof(ToolboxItem), toolboxItem);
            return data;
        }

        public ToolboxItem DeserializeToolboxItem(object serializedObject)
        {
            System.Windows.Forms.IDataObject data = serializedObject as System.Windows.Forms.IDataObject;
            // Gives null for anything that is not a Windows Forms data object, or for one that
            // carries no ToolboxItem.
            return data != null ? data.GetData(typeof(ToolboxItem)) as ToolboxItem : null;
        }

        public ToolboxItem DeserializeToolboxItem(object serializedObject, IDesignerHost host) { return DeserializeToolboxItem(serializedObject); }
        public bool IsToolboxItem(object serializedObject) { return DeserializeToolboxItem(serializedObject) != null; }
        public bool IsToolboxItem(object serializedObject, IDesignerHost host) { return IsToolboxItem(serializedObject); }
        /// <summary>
        /// Host and filter attributes are ignored: any object that holds an item is supported.
        /// </summary>
        public bool IsSupported(object serializedObject, IDesignerHost host) { return IsToolboxItem(serializedObject); }
        public bool IsSupported(object serializedObject, System.Collections.ICollection filterAttributes) { return IsToolboxItem(serializedObject); }
        public ToolboxItem GetSelectedToolboxItem() { return null; }
        public ToolboxItem GetSelectedToolboxItem(IDesignerHost host) { return null; }
        public void SetSelectedToolboxItem(ToolboxItem toolboxItem) { }
        public void SelectedToolboxItemUsed() { }
        /// <summary>
        /// Returning false leaves the cursor to the designer.
        /// </summary>
        public bool SetCursor() { return false; }
        public void Refresh() { }
        /// <summary>
        /// Every category and item query is empty, whatever the category or host.
        /// </summary>
        public CategoryNameCollection CategoryNames { get { return new CategoryNameCollection(new string[0]); } }
        public string SelectedCategory { get { return null; } set { } }
        public ToolboxItemCollection GetToolboxItems() { return new ToolboxItemCollection(new ToolboxItem[0]); }
        public ToolboxItemCollection GetToolboxItems(IDesignerHost host) { return GetToolboxItems(); }
        public ToolboxItemCollection GetToolboxItems(string category) { return GetToolboxItems(); }
        public ToolboxItemCollection GetToolboxItems(string category, IDesignerHost host) { return GetToolboxItems(); }
        /// <summary>
        /// The item set cannot change through this service; every change is refused with an
        /// exception.
        /// </summary>
        public void AddToolboxItem(ToolboxItem toolboxItem) { throw new NotSupportedException(); }
        public void AddToolboxItem(ToolboxItem toolboxItem, string category) { throw new NotSupportedException(); }
        public void AddLinkedToolboxItem(ToolboxItem toolboxItem, IDesignerHost host) { throw new NotSupportedException(); }
        public void AddLinkedToolboxItem(ToolboxItem toolboxItem, string category, IDesignerHost host) { throw new NotSupportedException(); }
        public void RemoveToolboxItem(ToolboxItem toolboxItem) { throw new NotSupportedException(); }
        public void RemoveToolboxItem(ToolboxItem toolboxItem, string category) { throw new NotSupportedException(); }
        public void AddCreator(ToolboxItemCreatorCallback creator, string format) { throw new NotSupportedException(); }
        public void AddCreator(ToolboxItemCreatorCallback creator, string format, IDesignerHost host) { throw new NotSupportedException(); }
        public void RemoveCreator(string format) { throw new NotSupportedException(); }
        public void RemoveCreator(string format, IDesignerHost host) { throw new NotSupportedException(); }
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
        /// <summary>
        /// Takes a callback and its data to run in the host.
        /// </summary>
        void ExecuteInAutoCAD(SendOrPostCallback callback, object data);
    }
}
