// Stand-in for the host's workflow designer control (Autodesk.Gis.Map.Workflow.Designer): a WPF
// control holding a WF3 workflow view over a design surface with the workflow's root activity:
// load and save through the workflow framework's markup helpers, a new workflow of a root type,
// changes noted from the surface's component changes, the run status of each step, a menu
// command service (standard commands, verbs, context menu), the framework's toolbox (dropped items
// become steps) and filtered property grid in plain windows, and the framework's designer filter
// installed before the load. WF3 and WPF
// do not run on Mono: this compiles against the .NET Framework reference assemblies only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms.Integration;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using Autodesk.Gis.Map.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.Services;

namespace Autodesk.Gis.Map.Workflow.Designer
{
    /// <summary>A step's run status, as the designer shows it.</summary>
    public class ActivityStatusInfo
    {
        public ActivityStatusInfo(string qualifiedName, ActivityExecutionStatus status)
        {
            QualifiedName = qualifiedName;
            Status = status;
        }

        public string QualifiedName { get; }
        public ActivityExecutionStatus Status { get; }
    }

    public class PanEventArgs : EventArgs
    {
        public PanEventArgs(bool inPan)
        {
            InPan = inPan;
        }

        public bool InPan { get; }
    }

    public delegate void ActivitySelectionChangedEventHandler(object sender, EventArgs e);
    public delegate void PanStatusChangedEventHandler(object sender, PanEventArgs e);
    public delegate void ZoomChangedEventHandler(object sender, EventArgs e);

    public class MapWorkflowDesigner : System.Windows.Controls.UserControl
    {
        private readonly WindowsFormsHost host = new WindowsFormsHost();
        private DesignSurface surface;
        private Loader loader;

        public MapWorkflowDesigner()
        {
            Content = host;
        }

        public IntPtr ParentHandle { get; set; }
        public WorkflowView WorkflowView { get; private set; }
        public Dictionary<string, ActivityStatusInfo> ActivityStatusList { get; } = new Dictionary<string, ActivityStatusInfo>();
        public bool IsActivityChanged { get; set; }
        public string MarkupFileName { get; private set; } = "";

        public event ActivitySelectionChangedEventHandler SelectionChanged;
        public event PanStatusChangedEventHandler PanStatusChanged;
        public event ZoomChangedEventHandler ZoomChanged;

        /// <summary>Shows the workflow of a markup file; false when it cannot be read.</summary>
        public bool LoadWorkflow(string fileName)
        {
            Activity root = ActivityHelper.DeserializeFromMarkup(fileName);
            if (root == null)
                return false;
            Show(root);
            MarkupFileName = fileName;
            return true;
        }

        public void CreateNewWorkflow(Type rootType, string name)
        {
            Activity root = (Activity)Activator.CreateInstance(rootType);
            root.Name = name;
            if (root is MapSequentialWorkflow)
                ((MapSequentialWorkflow)root).DisplayName = name;
            Show(root);
            MarkupFileName = "";
        }

        /// <summary>Writes the workflow (and its rules) to a markup file; false on failure.</summary>
        public bool SaveWorkflow(string fileName)
        {
            if (loader == null)
                return false;
            try
            {
                ActivityHelper.SerializeToMarkup(loader.Root, fileName);
                MarkupFileName = fileName;
                IsActivityChanged = false;
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        public ActivityDesigner GetActivityDesigner(string qualifiedName)
        {
            IDesignerHost designerHost = surface == null ? null : (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            Activity activity = loader == null ? null : (loader.Root as CompositeActivity)?.GetActivityByName(qualifiedName, true) ?? (loader.Root.QualifiedName == qualifiedName ? loader.Root : null);
            return activity != null && designerHost != null ? designerHost.GetDesigner(activity) as ActivityDesigner : null;
        }

        public void RefreshWorkflowView()
        {
            if (WorkflowView != null)
                WorkflowView.Refresh();
        }

        /// <summary>Ends the run status shown on the steps.</summary>
        public void StopActivityDesignersAnimation()
        {
            ActivityStatusList.Clear();
            RefreshWorkflowView();
        }

        public void InvokeStandardCommand(CommandID command)
        {
            IMenuCommandService menu = surface == null ? null : (IMenuCommandService)surface.GetService(typeof(IMenuCommandService));
            if (menu != null)
                menu.GlobalInvoke(command);
            if (command == WorkflowMenuCommands.Pan && PanStatusChanged != null)
                PanStatusChanged(this, new PanEventArgs(true));
        }

        public void ShowToolbox()
        {
            System.Windows.Window window = new System.Windows.Window { Content = new ActivitiesToolboxWindow(), Width = 260, Height = 480 };
            window.Show();
        }

        public void ShowProperties()
        {
            ISelectionService selection = surface == null ? null : (ISelectionService)surface.GetService(typeof(ISelectionService));
            MapFilteredPropertyGrid grid = new MapFilteredPropertyGrid { Dock = System.Windows.Forms.DockStyle.Fill };
            if (selection != null && selection.PrimarySelection != null)
                grid.SelectedObject = selection.PrimarySelection;
            System.Windows.Forms.Form form = new System.Windows.Forms.Form { Width = 320, Height = 480 };
            form.Controls.Add(grid);
            form.Show();
        }

        private void Show(Activity root)
        {
            if (surface != null)
                surface.Dispose();
            surface = new DesignSurface();
            loader = new Loader(root);
            surface.BeginLoad(loader);
            IDesignerHost designerHost = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            ((IComponentChangeService)designerHost.GetService(typeof(IComponentChangeService))).ComponentChanged += delegate { IsActivityChanged = true; };
            ISelectionService selection = (ISelectionService)designerHost.GetService(typeof(ISelectionService));
            selection.SelectionChanged += delegate
            {
                if (SelectionChanged != null)
                    SelectionChanged(selection, EventArgs.Empty);
            };
            WorkflowView = new WorkflowView(surface) { Dock = System.Windows.Forms.DockStyle.Fill };
            WorkflowView.ZoomChanged += delegate
            {
                if (ZoomChanged != null)
                    ZoomChanged(this, EventArgs.Empty);
            };
            host.Child = WorkflowView;
            IsActivityChanged = false;
            ActivityStatusList.Clear();
        }

        /// <summary>Puts the workflow's activities into the design surface.</summary>
        private sealed class Loader : WorkflowDesignerLoader
        {
            internal Loader(Activity root)
            {
                Root = root;
            }

            internal Activity Root { get; }

            public override string FileName
            {
                get { return string.Empty; }
            }

            public override TextReader GetFileReader(string filePath)
            {
                return null;
            }

            public override TextWriter GetFileWriter(string filePath)
            {
                return null;
            }

            /// <summary>
            /// Before the load: the framework's designer filter (so that the steps get its
            /// designers), the menu commands (verbs, context menu, standard commands) and the
            /// toolbox service that turns a dropped toolbox item into its step.
            /// </summary>
            protected override void Initialize()
            {
                base.Initialize();
                ITypeDescriptorFilterService filter = (ITypeDescriptorFilterService)LoaderHost.GetService(typeof(ITypeDescriptorFilterService));
                Replace(typeof(ITypeDescriptorFilterService), new MapTypeDescriptorFilterService(filter));
                Replace(typeof(IMenuCommandService), new MenuCommands(LoaderHost));
                Replace(typeof(IToolboxService), ActivityToolboxService.GetInstance());
            }

            private void Replace(Type service, object instance)
            {
                LoaderHost.RemoveService(service);
                LoaderHost.AddService(service, instance);
            }

            /// <summary>
            /// The surface's menu commands (the workflow view adds its standard commands, the
            /// selection's designer gives its verbs); the context menu lists the edit commands and
            /// the verbs at the screen point asked.
            /// </summary>
            private sealed class MenuCommands : MenuCommandService
            {
                private static readonly KeyValuePair<CommandID, string>[] editCommands =
                {
                    new KeyValuePair<CommandID, string>(StandardCommands.Cut, "Cut"), new KeyValuePair<CommandID, string>(StandardCommands.Copy, "Copy"),
                    new KeyValuePair<CommandID, string>(StandardCommands.Paste, "Paste"), new KeyValuePair<CommandID, string>(StandardCommands.Delete, "Delete"),
                };

                internal MenuCommands(IServiceProvider provider)
                    : base(provider)
                {
                }

                public override void ShowContextMenu(CommandID menuID, int x, int y)
                {
                    WorkflowView view = (WorkflowView)GetService(typeof(WorkflowView));
                    if (view == null)
                        return;
                    System.Windows.Forms.ContextMenuStrip menu = new System.Windows.Forms.ContextMenuStrip();
                    foreach (KeyValuePair<CommandID, string> edit in editCommands)
                    {
                        MenuCommand command = FindCommand(edit.Key);
                        if (command != null && command.Visible)
                            menu.Items.Add(edit.Value, null, delegate { command.Invoke(); }).Enabled = command.Enabled;
                    }
                    foreach (DesignerVerb verb in Verbs)
                    {
                        if (verb.Visible)
                            menu.Items.Add(verb.Text, null, delegate { verb.Invoke(); }).Enabled = verb.Enabled;
                    }
                    menu.Show(view, view.PointToClient(new System.Drawing.Point(x, y)));
                }
            }

            protected override void PerformLoad(IDesignerSerializationManager serializationManager)
            {
                base.PerformLoad(serializationManager);
                IDesignerHost designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
                Add(designerHost, Root);
            }

            private static void Add(IDesignerHost designerHost, Activity activity)
            {
                designerHost.Container.Add(activity, activity.QualifiedName);
                CompositeActivity composite = activity as CompositeActivity;
                if (composite != null)
                    foreach (Activity child in composite.Activities)
                        Add(designerHost, child);
            }
        }
    }
}
