/*
 * Hosts the map workflow designer in a WPF control that creates, loads, saves and runs workflow
 * markup files and shows run progress on the designer surface. Runtime tracking, completion and
 * termination events are marshalled to the control's dispatcher. They only act while
 * runInWorkflowHost is set during a run, when they update activity designers and the status text
 * and build a run log in workflowStatus, which openLogFile writes to disk and opens.
 * faultedActivities, workflowStatus and the designer's status list are shared with ClearState,
 * which resets them before every load and run. The current file flows through MarkupFileName into
 * the ribbon command storage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows;
using Autodesk.Gis.Map.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.Designer;
using Autodesk.Gis.Map.Workflow.Services;
using Autodesk.Gis.Map.Workflow.Services.Runtime;
using Autodesk.Windows;
using AcMapRibbonWrapper;
using LocalizedStrings = Autodesk.Gis.Map.Workflow.Resource.LocalizedStrings;

namespace Autodesk.Gis.Map.Workflow.HostService
{
    public partial class WorkflowHost : UserControl
    {
        /// <summary>
        /// Cast to the save-dialog flag type and passed when HandleWorkflowChangesDuringExecution
        /// builds its save dialog.
        /// </summary>
        const int WM_KEYDOWN = 0x0100;

        /// <summary>
        /// Path of the workflow bound to this host. It is null before any load and empty for an
        /// untitled workflow, and either one makes saving go through a Save As dialog and makes
        /// run, quit and load prompt to save.
        /// </summary>
        string loadedMarkupFileName = null;

        public delegate void WorkflowDesignEventHandler(object sender, WorkflowDesignEventArgs e);

        /// <summary>
        /// Raised by LoadWorkflow whenever an untitled workflow is created, including as the
        /// fallback when a file fails to load; the args carry the generated name and the root
        /// title.
        /// </summary>
        public event WorkflowDesignEventHandler OnWorkflowCreated;
        /// <summary>
        /// Raised after LoadWorkflow loads a file, and after HandleWorkflowChangesDuringExecution
        /// writes and reloads the changed copy.
        /// </summary>
        public event WorkflowDesignEventHandler OnWorkflowOpened;
        /// <summary>
        /// Raised only after _SaveWorkflowDefinition writes successfully; saves made from
        /// _NeedToSave do not raise it.
        /// </summary>
        public event WorkflowDesignEventHandler OnWorkflowSaved;

        /// <summary>
        /// Shared runtime instance fetched in InitializeRuntime; its tracking, completion and
        /// termination events feed the handlers below.
        /// </summary>
        private MapWorkflowRuntimeService runtime = null;

        /// <summary>
        /// Set by AfterWorkflowLoaded; until the first load, the parameterless RunWorkflow loads
        /// the storage's current workflow before running.
        /// </summary>
        bool bLoaded = false;
        /// <summary>
        /// Palette set given by SetParentWindow. RunWorkflow reads its visibility, so it must be
        /// set before any run.
        /// </summary>
        PaletteSet parentPS = null;

        /// <summary>
        /// True until the first LoadWorkflow finishes, so _NeedToSave does not prompt for the very
        /// first load.
        /// </summary>
        bool firstLoad = true;

        /// <summary>
        /// Assigning stores the path and tells the ribbon storage that this workflow is the one to
        /// execute. While the ribbon combo does not exist yet, a non-empty path is first moved to
        /// the front of the most-recently-used list. With [a, b, c], setting b gives [b, a, c], and
        /// setting d gives [d, a, b, c].
        /// </summary>
        internal string MarkupFileName
        {
            get { return loadedMarkupFileName; }
            set {
                loadedMarkupFileName = value;
                if (!AcMapRibbonWrapper.WorkflowCmdStorage.WorkflowComboCreated && loadedMarkupFileName != "")
                {
                    ArrayList mruList = AcMapRibbonWrapper.WorkflowCmdStorage.MRUList;
                    if (mruList.Contains(loadedMarkupFileName))
                        mruList.Remove(loadedMarkupFileName);
                    mruList.Insert(0, loadedMarkupFileName);
                    // this list will invoke the code to show the combo, so we need to add them first
                    AcMapRibbonWrapper.WorkflowCmdStorage.MRUList = mruList;
                }
                // Runs for every assignment, including the empty string used for untitled
                // workflows.
                AcMapRibbonWrapper.WorkflowCmdStorage.UpdateCurrent(this, value, WorkflowChangedType.ToBeExecuted);
            }
        }

        /// <summary>
        /// Run log built by the tracking handler. It holds an opening tag on start, one Activity
        /// line per successful or failed activity, and a closing tag on abort, termination or
        /// completion. ClearState empties it.
        /// </summary>
        StringBuilder workflowStatus = new StringBuilder();
        /// <summary>
        /// Set by the parameterless RunWorkflow so that a read-only prompt raised by the save
        /// before a run uses the run-specific dialog. _MakeWorkflowWritable resets it when it shows
        /// a read-only prompt.
        /// </summary>
        private Boolean savingDuringWorkflowExecution = false;

        /// <summary>
        /// True only around the runtime call in RunWorkflow(string, Dictionary). The tracking,
        /// completion and termination handlers all return at once while it is false.
        /// </summary>
        private Boolean runInWorkflowHost = false;

        /// <summary>
        /// Only builds the XAML-defined controls; Initialize must be called afterwards to wire the
        /// runtime, designer and host events.
        /// </summary>
        public WorkflowHost(IntPtr parentHandle)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Subscribes to the runtime first, then wires the designer with the parent handle, then
        /// hooks the ribbon storage and application quit events.
        /// </summary>
        public void Initialize(IntPtr parentHandle)
        {
            InitializeRuntime();
            InitializeWorkflowDesigner(parentHandle);
            InitializeWorkflowHost();
        }

        public void SetParentWindow(PaletteSet ps)
        {
            parentPS = ps;
        }

        private void InitializeRuntime()
        {
            // The runtime is a shared instance, and it is started only when it is not already
            // running.
            runtime = MapWorkflowRuntimeService.GetInstance();
            runtime.TrackingEvent += new EventHandler<TrackingEventArgs>(OnTrackingEvent);
            runtime.WorkflowCompleted += new EventHandler<System.Workflow.Runtime.WorkflowCompletedEventArgs>(runtime_WorkflowCompleted);
            runtime.WorkflowTerminated += new EventHandler<System.Workflow.Runtime.WorkflowTerminatedEventArgs>(runtime_WorkflowTerminated);
            if (!runtime.IsStarted)
                runtime.StartRuntime();
        }

        /// <summary>
        /// Groups one activity status with its time and a description; the fields are set only
        /// through the constructor.
        /// </summary>
        struct ExecutionInfo
        {
            ActivityExecutionStatus status;
            DateTime eventTime;
            String description;

            public ExecutionInfo(ActivityExecutionStatus stat, DateTime time, String desc)
            {
                status = stat;
                eventTime = time;
                description = desc;
            }
        }

        /// <summary>
        /// Maps the qualified name of each activity that entered Faulting in the current run to the
        /// Description it had at that moment. The key marks the activity as faulted for later
        /// records, and the value lets ClearState restore the description.
        /// </summary>
        private Dictionary<String, String> faultedActivities = new Dictionary<String, String>();

        delegate void UpdateUIElements();

        /// <summary>
        /// Processes started by openLogFile to show logs, kept so Application_BeginQuit can kill
        /// any still running.
        /// </summary>
        private List<Process> logFilePros = new List<Process>();

        /// <summary>
        /// Turns each tracking record into UI state inside a delegate run on the control's
        /// dispatcher. Workflow records write the log's opening and closing tags. Activity records
        /// of MapSequence subclasses update the designer, the status list and the status text. User
        /// records whose key names a faulted activity add a Failed line. The return statements
        /// inside the delegate end only that delegate.
        /// </summary>
        private void OnTrackingEvent(object sender, TrackingEventArgs args)
        {
            // Records arriving while no run started by this host is in progress are dropped.
            if (!runInWorkflowHost)
                return;

            UpdateUIElements dUpdate = delegate()
            {
                try
                {
                    System.Workflow.Runtime.Tracking.TrackingRecord record = args.TrackingRecord;
                    if (null != record)
                    {
                        if (record is System.Workflow.Runtime.Tracking.WorkflowTrackingRecord)
                        {
                            System.Workflow.Runtime.Tracking.WorkflowTrackingRecord wfsTrackingRecord = record as System.Workflow.Runtime.Tracking.WorkflowTrackingRecord;

                            // Two successful activities A and B produce four lines: the opening
                            // MapSequentialWorkflow tag, Activity A with Status Success, Activity
                            // B with Status Success, and the closing tag.
                            if (wfsTrackingRecord.TrackingWorkflowEvent == System.Workflow.Runtime.Tracking.TrackingWorkflowEvent.Started)
                            {
                                workflowStatus.Append("<MapSequentialWorkflow>\r\n");
                            }
                            else if (wfsTrackingRecord.TrackingWorkflowEvent == System.Workflow.Runtime.Tracking.TrackingWorkflowEvent.Aborted ||
                                        wfsTrackingRecord.TrackingWorkflowEvent == System.Workflow.Runtime.Tracking.TrackingWorkflowEvent.Terminated ||
                                        wfsTrackingRecord.TrackingWorkflowEvent == System.Workflow.Runtime.Tracking.TrackingWorkflowEvent.Completed)
                            {
                                workflowStatus.Append("</MapSequentialWorkflow>\r\n");
                            }
                        }
                        else if (record is System.Workflow.Runtime.Tracking.ActivityTrackingRecord)
                        {
                            System.Workflow.Runtime.Tracking.ActivityTrackingRecord activityTrackingRecord = record as System.Workflow.Runtime.Tracking.ActivityTrackingRecord;
                            // IsSubclassOf excludes MapSequence itself, so only records whose type
                            // strictly derives from it change the view or the log.
                            if (!activityTrackingRecord.ActivityType.IsSubclassOf(typeof(MapSequence)))
                                return;

                            ActivityDesigner designer = workflowDesigner.GetActivityDesigner(activityTrackingRecord.QualifiedName);
                            // Once an activity is in faultedActivities, its designer status is no
                            // longer updated, so later records for it do not replace the fault
                            // display.
                            if (!faultedActivities.ContainsKey(activityTrackingRecord.QualifiedName))
                            {
                                IMapActivityDesigner mapActivityDesigner = designer as IMapActivityDesigner;
                                if (null != mapActivityDesigner)
                                {
                                    mapActivityDesigner.ActivityStatus = activityTrackingRecord.ExecutionStatus;
                                    // The status is also kept in the designer's list by qualified
                                    // name, and ClearState empties that list.
                                    workflowDesigner.ActivityStatusList[activityTrackingRecord.QualifiedName] = 
                                        new ActivityStatusInfo(activityTrackingRecord.QualifiedName, activityTrackingRecord.ExecutionStatus);
                                }
                            }

                            // Executing and Faulting each replace the status text with a single
                            // line. Closed is logged as Success only for activities that never
                            // faulted, because a faulted activity's line comes from its user
                            // record.
                            if (activityTrackingRecord.ExecutionStatus == ActivityExecutionStatus.Executing)
                                workflowStatusText.Text = string.Format(LocalizedStrings.GetString("ExecutingActivity"), activityTrackingRecord.QualifiedName) + "\r\n";
                            else if (activityTrackingRecord.ExecutionStatus == ActivityExecutionStatus.Faulting)
                            {
                                workflowStatusText.Text = string.Format(LocalizedStrings.GetString("FaultingActivity"), activityTrackingRecord.QualifiedName) + "\r\n";
                                // Keeps the current Description so ClearState can write it back
                                // after the run. Without a designer nothing is stored, and the
                                // activity is treated as not faulted.
                                if (null != designer)
                                    faultedActivities[activityTrackingRecord.QualifiedName] = designer.Activity.Description;
                            }
                            else if (activityTrackingRecord.ExecutionStatus == ActivityExecutionStatus.Closed &&
                                        !faultedActivities.ContainsKey(activityTrackingRecord.QualifiedName))
                            {
                                workflowStatus.Append(string.Format(@"<Activity Name=""{0}"" Status=""Success""/>", activityTrackingRecord.QualifiedName) + "\r\n");
                            }

                            // The view is invalidated and refreshed so the changed activity status
                            // is redrawn right away.
                            workflowDesigner.WorkflowView.Invalidate();
                            workflowDesigner.RefreshWorkflowView();
                        }
                        else if (record is System.Workflow.Runtime.Tracking.UserTrackingRecord)
                        {
                            System.Workflow.Runtime.Tracking.UserTrackingRecord utRecord = record as System.Workflow.Runtime.Tracking.UserTrackingRecord;
                            // A user record counts only when its key is a faulted activity's
                            // qualified name. Its data becomes the Description attribute of the
                            // Failed line and the designer's status text.
                            if (faultedActivities.ContainsKey(utRecord.UserDataKey))
                            {
                                workflowStatus.Append(string.Format(@"<Activity Name=""{0}"" Status=""Failed"" Description=""{1}""/>"
                                    , utRecord.UserDataKey, utRecord.UserData.ToString()) + "\r\n");

                                DefaultMapActivityDesigner designer = workflowDesigner.GetActivityDesigner(utRecord.UserDataKey) as DefaultMapActivityDesigner;
                                if (null != designer)
                                    designer.StatusText = utRecord.UserData.ToString();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception while applying a record is shown in a message box rather than
                    // escaping the delegate.
                    System.Windows.Forms.MessageBox.Show(e.Message);
                }
            };

            // Invoke is synchronous, so the thread raising the tracking event waits until the UI
            // update has finished.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, dUpdate);
        }

        /// <summary>
        /// Shows the completion text with the number of faulted activities and stops the designer
        /// animation. After that UI update returns, it offers to keep property changes recorded
        /// during the run.
        /// </summary>
        private void runtime_WorkflowCompleted(object sender, System.Workflow.Runtime.WorkflowCompletedEventArgs e)
        {
            if (!runInWorkflowHost)
                return;

            UpdateUIElements dUpdate = delegate()
            {
                // With two faulted activities, the localized completion format receives 2.
                workflowStatusText.Text = string.Format(LocalizedStrings.GetString("WorkflowCompleted"), faultedActivities.Count);
                workflowDesigner.StopActivityDesignersAnimation();
                workflowDesigner.WorkflowView.Refresh();
            };

            this.Dispatcher.Invoke(DispatcherPriority.Normal, dUpdate);
            // Runs outside the dispatcher delegate, on whichever thread raised the completion
            // event.
            HandleWorkflowChangesDuringExecution();
        }

        /// <summary>
        /// Applies the same UI reset as completion. Termination does not go through
        /// HandleWorkflowChangesDuringExecution, so changes recorded during a terminated run stay
        /// recorded.
        /// </summary>
        private void runtime_WorkflowTerminated(object sender, System.Workflow.Runtime.WorkflowTerminatedEventArgs e)
        {
            if (!runInWorkflowHost)
                return;

            UpdateUIElements dUpdate = delegate()
            {
                workflowStatusText.Text = string.Format(LocalizedStrings.GetString("WorkflowCompleted"), faultedActivities.Count);
                workflowDesigner.StopActivityDesignersAnimation();
                workflowDesigner.WorkflowView.Refresh();
            };

            this.Dispatcher.Invoke(DispatcherPriority.Normal, dUpdate);
        }

        private void InitializeWorkflowDesigner(IntPtr parentHandle)
        {
            workflowDesigner.ParentHandle = parentHandle;
            // These subscriptions keep the cut and copy buttons, the pan toggle and the zoom
            // slider in step with the designer.
            workflowDesigner.SelectionChanged += new ActivitySelectionChangedEventHandler(workflowDesigner_activitySelectionChanged);
            workflowDesigner.PanStatusChanged += new PanStatusChangedEventHandler(workflowDesigner_PanStatusChanged);
            workflowDesigner.ZoomChanged += new ZoomChangedEventHandler(workflowDesigner_ZoomChanged);
        }

        /// <summary>
        /// Cut and copy are enabled when at least one selected component is neither the root
        /// MapSequentialWorkflow nor a HitTestInfo. Selecting only the root leaves both buttons
        /// disabled, while selecting the root and one activity enables them.
        /// </summary>
        private void workflowDesigner_activitySelectionChanged(object sender, EventArgs e)
        {
            Boolean bSelected = false;
            ISelectionService selectionService = sender as ISelectionService;
            if (null != selectionService && selectionService.SelectionCount > 0)
            {
                // Takes a snapshot of the selection as an array before walking it.
                object [] sel = new System.Collections.ArrayList(selectionService.GetSelectedComponents()).ToArray();
                foreach (object o in sel)
                {
                    if (o as MapSequentialWorkflow != null || o as HitTestInfo != null)
                        continue;

                    bSelected = true;
                    break;
                }
            }

            copyButton.IsEnabled = bSelected;
            cutButton.IsEnabled = bSelected;
        }

        private void workflowDesigner_ZoomChanged(object sender, EventArgs e)
        {
            // Keeps the slider in step with zoom changes made inside the designer.
            zoomSlider.Value = workflowDesigner.WorkflowView.Zoom;
        }

        private void workflowDesigner_PanStatusChanged(object sender, PanEventArgs e)
        {
            panButton.IsChecked = e.InPan;
        }

        private void InitializeWorkflowHost()
        {
            // Storage notifications let an edit request made elsewhere load the workflow here, and
            // quitting triggers log cleanup and a save prompt.
            AcMapRibbonWrapper.WorkflowCmdStorage.CurrentWorkflowChanged += new OnCurrentWorkflowChanged(WorkflowCmdStorage_CurrentWorkflowChanged);
            Autodesk.AutoCAD.ApplicationServices.Application.BeginQuit += new EventHandler(Application_BeginQuit);
        }

        private void WorkflowCmdStorage_CurrentWorkflowChanged(object sender, WorkflowChangedEventArgs args)
        {
            // Only SelectedToEdit changes are handled. The suppression flag is set for the
            // duration of EditWorkflow and cleared afterwards.
            if (args.ChangedType == WorkflowChangedType.SelectedToEdit)
            {
                WorkflowCmdStorage.SuppressedCurrentWorkflowChanged = true;
                EditWorkflow();
                WorkflowCmdStorage.SuppressedCurrentWorkflowChanged = false;
            }
        }

        /// <summary>
        /// Kills log viewers still running and empties the list, then offers to save an untitled or
        /// changed workflow.
        /// </summary>
        void Application_BeginQuit(object sender, EventArgs e)
        {
            // kill all process started for log file
            foreach (Process p in logFilePros)
            {
                if (!p.HasExited)
                    p.Kill();
            }
            logFilePros.Clear();

            // Make sure the workflow is saved when the application exits
            SaveWorkflowDefinitionWithPrompt();
        }

        private void OnNewWorkflow(object sender, RoutedEventArgs args)
        {
            NewWorkflow();
            // The pan toggle is unchecked after a new workflow is created or an existing one is
            // opened.
            panButton.IsChecked = false;
        }

        private void OnOpenWorkflow(object sender, RoutedEventArgs args)
        {
            OpenWorkflow();
            panButton.IsChecked = false;
        }

        private void OnSaveWorkflow(object sender, RoutedEventArgs args)
        {
            SaveWorkflowDefinition();
        }

        private void OnSaveAsWorkflow(object sender, RoutedEventArgs args)
        {
            SaveAsWorkflowDefinition();
        }

        /// <summary>
        /// Prints the view's PrintDocument through a WinForms print dialog with print-to-file
        /// disabled. Printing happens only on OK, and errors from the dialog or the print are shown
        /// in a message box.
        /// </summary>
        public void OnPrintWorkflow(Object sender, RoutedEventArgs e)
        {
            WorkflowView wfview = workflowDesigner.WorkflowView;
            if (wfview != null)
            {
                System.Windows.Forms.PrintDialog printDialog = new System.Windows.Forms.PrintDialog();
                printDialog.AllowPrintToFile = false;
                printDialog.Document = wfview.PrintDocument;
                printDialog.UseEXDialog = true;
                try
                {
                    if (System.Windows.Forms.DialogResult.OK == printDialog.ShowDialog())
                        printDialog.Document.Print();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private void OnCut(Object sender, RoutedEventArgs e)
        {
            // Cut, copy and paste go to the designer's standard command handlers, which act on the
            // current selection.
            workflowDesigner.InvokeStandardCommand(StandardCommands.Cut);
        }

        private void OnCopy(Object sender, RoutedEventArgs e)
        {
            workflowDesigner.InvokeStandardCommand(StandardCommands.Copy);
        }

        private void OnPaste(Object sender, RoutedEventArgs e)
        {
            workflowDesigner.InvokeStandardCommand(StandardCommands.Paste);
        }

        private void OnRunWorkflow(object sender, RoutedEventArgs args)
        {
            RunWorkflow();
        }

        private void OnPan(object sender, RoutedEventArgs e)
        {
            workflowDesigner.InvokeStandardCommand(System.Workflow.ComponentModel.Design.WorkflowMenuCommands.Pan);
        }


        private void OnZoomValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Guards against slider changes that arrive before the designer has a view.
            if (workflowDesigner == null || workflowDesigner.WorkflowView == null)
                return;

            // The cast truncates the slider value, so 87.9 becomes a zoom of 87.
            int newZoomValue = (int)e.NewValue;
            workflowDesigner.WorkflowView.Zoom = newZoomValue;
        }

        private void OnZoomExtent(object sender, RoutedEventArgs e)
        {
            workflowDesigner.WorkflowView.FitToScreenSize();
            // Copies the zoom chosen by fit-to-screen back to the slider.
            zoomSlider.Value = workflowDesigner.WorkflowView.Zoom;
        }

        private void OnShowToolBox(object sender, RoutedEventArgs e)
        {
            workflowDesigner.ShowToolbox();
        }

        private void OnShowPropertyGrid(object sender, RoutedEventArgs e)
        {
            workflowDesigner.ShowProperties();
        }

        private void OnClickStatusText(object sender, RoutedEventArgs e)
        {
            openLogFile();
        }

        /// <summary>
        /// Writes the current log to a new file under the all-users profile, for example
        /// ALLUSERSPROFILE\Application Data\Autodesk\R plus the version, then Workflow
        /// Logs\Title_log.txt, and opens it in notepad.exe. Any exception from building the path,
        /// writing or starting the process is swallowed, so clicking the status text then does
        /// nothing.
        /// </summary>
        private void openLogFile()
        {
            try
            {
                // Nothing is written before a run has logged anything, or after ClearState.
                if (workflowStatus.Length == 0)
                    return;

                IDictionary d = Environment.GetEnvironmentVariables();
                string path = (d["ALLUSERSPROFILE"] as string) + @"\Application Data\Autodesk\R";
                path += Autodesk.AutoCAD.ApplicationServices.Application.Version.ToString();
                path += @"\Workflow Logs";
                Directory.CreateDirectory(path);
                if (path != null)
                {
                    path = GetLogFileFullPath(path);
                    StreamWriter writer = new StreamWriter(path);
                    writer.Write(workflowStatus);
                    writer.Close();

                    Process p = new Process();
                    p.StartInfo.FileName = "notepad.exe";
                    p.StartInfo.Arguments = "\"" + path + "\"";
                    // The process is tracked before it starts so that Application_BeginQuit can
                    // kill it.
                    logFilePros.Add(p);
                    p.Start();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Never overwrites an existing log. If the title is Flow1 and Flow1_log.txt and
        /// Flow1_log(1).txt exist, it returns Flow1_log(2).txt. An empty title gives _log.txt.
        /// </summary>
        private string GetLogFileFullPath(string logFileDirectory)
        {
            int iNumber = 0;
            string logFullPath = logFileDirectory + @"\" + GetWorkflowTitle() + "_log.txt";
            while (File.Exists(logFullPath))
            {
                iNumber++;
                logFullPath = logFileDirectory + @"\" + GetWorkflowTitle() + "_log(" + iNumber.ToString() + ").txt";
            }
            return logFullPath;
        }

        private void OnHelp(object sender, RoutedEventArgs e)
        {
            Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(AcMapUtil.GetContextHelpFile(), "workflow_designer_dialog_box");
        }

        private void LearnMore_Click(object sender, RoutedEventArgs e)
        {
            // Replaces the file name in the context help path with another help file in the same
            // folder. For example, C:\Help\map.chm becomes C:\Help\acad_NFW.chm. The path must
            // contain a backslash, or Remove receives -1 and throws.
            string helpFilename = AcMapUtil.GetContextHelpFile();
            int n = helpFilename.LastIndexOf('\\');
            helpFilename = helpFilename.Remove(n);
            helpFilename += @"\acad_NFW.chm";
            Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(helpFilename, "acad_nfw.chm::/go.html#mID=WORKFLOWDESIGNER");
        }

        private void OnRefreshSurface(object sender, RoutedEventArgs e)
        {
            // Resets run state by restoring faulted descriptions, emptying the log and status list
            // and setting the status text to Ready.
            ClearState();
        }

        /// <summary>
        /// Returns the root designer's Title, or an empty string when there is no view or the root
        /// designer is not a MapSequentialWorkflowDesigner.
        /// </summary>
        private string GetWorkflowTitle()
        {
            string rootActivityName = string.Empty;
            if (workflowDesigner.WorkflowView != null)
            {
                MapSequentialWorkflowDesigner root = ActivityDesigner.GetRootDesigner(workflowDesigner.WorkflowView) as MapSequentialWorkflowDesigner;
                if (null != root)
                    rootActivityName = root.Title;
            }
            return rootActivityName;
        }

        public void OpenWorkflow()
        {
            // Make sure the current activity is saved if it has been changed
            _NeedToSave();

            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = LocalizedStrings.GetString("WorkflowFileFilter");
            openFileDialog.Title = LocalizedStrings.GetString("Open");
            openFileDialog.InitialDirectory = WorkflowCmdStorage.LastUsedDirectory;
            openFileDialog.CheckFileExists = true;
            // The dialog starts in the last used directory and accepts only existing files; on OK,
            // the file is loaded and its folder remembered.
            if (System.Windows.Forms.DialogResult.OK == openFileDialog.ShowDialog())
            {
                LoadWorkflow(openFileDialog.FileName);
                SaveLastUsedDirectory(openFileDialog.FileName);
            }
        }

        public void NewWorkflow()
        {
            // Make sure the current activity is saved if it has been changed
            _NeedToSave();

            // The counter is raised before loading, so the generated name uses the new number: a
            // count of 2 becomes 3 and the name ends in _[3].
            WorkflowCmdStorage.CountOfNewWorkflows++;

            LoadWorkflow(string.Empty);
        }

        /// <summary>
        /// This is a simple wrapper function for LoadWorkflow.
        /// </summary>
        public void EditWorkflow()
        {
            // Does nothing when the storage has no current workflow or it is already loaded.
            // Otherwise it offers to save the open workflow, then loads the storage's choice.
            string file = WorkflowCmdStorage.CurrentWorkflow;
            if (string.IsNullOrEmpty(file) || file == loadedMarkupFileName)
                return;

            _NeedToSave();

            LoadWorkflow(file);
        }

        public void LoadWorkflow()
        {
            // An empty current workflow in the storage makes LoadWorkflow create a new untitled
            // one.
            LoadWorkflow(WorkflowCmdStorage.CurrentWorkflow);
        }

        /// <summary>
        /// Shows a file in the designer without making it current. MarkupFileName, the load flags
        /// and the change flag stay as they are, and no event is raised. An empty name only clears
        /// the run state, and load errors are shown in a message box.
        /// </summary>
        public void LoadWorkflowForPreview(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName) && (loadedMarkupFileName == fileName))
                return;

            ClearState();

            if (!string.IsNullOrEmpty(fileName))
            {
                try
                {
                    workflowDesigner.LoadWorkflow(fileName);
                }

                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("{0}: {1}", LocalizedStrings.GetString("ExceptionLoadingWorkflow"), ex.Message)
                        , LocalizedStrings.GetString("ExceptionLoadingWorkflow"));
                }
            }
        }

        public void LoadWorkflow(string fileName)
        {
            // no need to load if the workflow has been loaded already
            if (!string.IsNullOrEmpty(fileName) && (loadedMarkupFileName == fileName))
                return;

            ClearState();

            try
            {
                // Three outcomes follow. An empty name creates an untitled workflow, a successful
                // load makes the file current, and a load returning false falls back to a new
                // untitled workflow.
                if (string.IsNullOrEmpty(fileName))
                {
                    string newWFName = GetNewWorkflowName();

                    workflowDesigner.CreateNewWorkflow(typeof(MapSequentialWorkflow), newWFName);
                    MarkupFileName = string.Empty;

                    if (null != OnWorkflowCreated)
                        OnWorkflowCreated(this,
                                        new WorkflowDesignEventArgs(newWFName, GetWorkflowTitle()));
                }
                else if (workflowDesigner.LoadWorkflow(fileName))
                {
                    MarkupFileName = fileName;
                    if (null != OnWorkflowOpened)
                        OnWorkflowOpened(this,
                                            new WorkflowDesignEventArgs(MarkupFileName, GetWorkflowTitle()));
                }
                else
                {
                    // Both calls to GetNewWorkflowName return the same name, because the counter
                    // does not change between them.
                    workflowDesigner.CreateNewWorkflow(typeof(MapSequentialWorkflow), GetNewWorkflowName());
                    MarkupFileName = string.Empty;

                    if (null != OnWorkflowCreated)
                        OnWorkflowCreated(this,
                                            new WorkflowDesignEventArgs(GetNewWorkflowName(), GetWorkflowTitle()));
                }
            }
            catch (Exception ex)
            {
                // A thrown exception is reported here, and the lines below still mark the host as
                // loaded.
                MessageBox.Show(string.Format("{0}: {1}", LocalizedStrings.GetString("ExceptionLoadingWorkflow"), ex.Message)
                    , LocalizedStrings.GetString("ExceptionLoadingWorkflow"));
            }

            // Runs on every path, including after an exception, so later loads prompt to save and
            // the designer starts with no pending changes.
            AfterWorkflowLoaded();
            workflowDesigner.IsActivityChanged = false;
        }

        /// <summary>
        /// Loads the storage's current workflow if nothing has been loaded yet. An untitled or
        /// changed workflow must be saved first, and the run starts only when the prompt returns 1
        /// and the save succeeds; otherwise nothing runs.
        /// </summary>
        public void RunWorkflow()
        {
            if (!bLoaded)
                LoadWorkflow();

            savingDuringWorkflowExecution = true;
            if (string.IsNullOrEmpty(loadedMarkupFileName) || workflowDesigner.IsActivityChanged)
            {
                string msg = LocalizedStrings.GetString("SaveWorkflowPromptText2");
                string hdr = LocalizedStrings.GetString("SaveWorkflowPromptHeader");

                int res = ActivityHelper.DisplayTaskDialog(hdr,
                                msg,
                                        TaskDialogIcon.Information,
                                        TaskDialogCommonButtons.Ok | TaskDialogCommonButtons.Cancel);
                if (1 == res && SaveWorkflowDefinition() == true)
                    RunWorkflow(loadedMarkupFileName, null);

            }
            else
                RunWorkflow(loadedMarkupFileName, null);
        }

        internal void RunWorkflow(string markupFileName, Dictionary<string, object> parameters)
        {
            // The designer is reloaded only when the file differs, so a run requested from
            // elsewhere shows that workflow's diagram.
            if (markupFileName != workflowDesigner.MarkupFileName)
                workflowDesigner.LoadWorkflow(markupFileName);
            
            // Makes the file current in the ribbon storage and clears the previous run's state
            // before the runtime starts logging.
            MarkupFileName = markupFileName;
            ClearState();
            disableToolbar();

            // Tracking events handled while this flag is set update this host's view, and those
            // arriving after it is cleared are dropped.
            runInWorkflowHost = true;

            MapWorkflowRuntimeService.GetInstance().RunWorkflow(loadedMarkupFileName, parameters);

            runInWorkflowHost = false;

            // Echoes the final status text, such as the completion message, to the active
            // document's command line.
            Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\n" + workflowStatusText.Text + "\n");

            // Always display the log if the window is not visible. 
            if (!parentPS.Visible)
            {
                // openLogFile does nothing when the run produced no log lines.
                openLogFile();
            }

            enableToolbar();
        }


        private void disableToolbar()
        {
            mainToolbar.IsEnabled = false;
        }


        private void enableToolbar()
        {
            mainToolbar.IsEnabled = true;
        }


        /// <summary>
        /// Note that this function allows the user to decide whether
        /// or not save the workflow. This function is meant to be
        /// called by hosting by which the application decide whether
        /// or not prompt for user input before exit
        /// </summary>
        public void SaveWorkflowDefinitionWithPrompt()
        {
            // Prompts only when the workflow is untitled or changed, and saves only when the
            // prompt returns 1. An untitled workflow still goes through the Save As dialog, which
            // can be cancelled.
            if (string.IsNullOrEmpty(loadedMarkupFileName) || workflowDesigner.IsActivityChanged)
            {
                string msg = LocalizedStrings.GetString("SaveWorkflowPromptText1");
                string hdr = LocalizedStrings.GetString("SaveWorkflowPromptHeader");

                int res = ActivityHelper.DisplayTaskDialog(hdr,
                            msg,
                                    TaskDialogIcon.Information,
                                    TaskDialogCommonButtons.Ok | TaskDialogCommonButtons.Cancel);

                if (1 == res)
                    SaveWorkflowDefinition();
            }
        }

        /// <summary>
        /// Returns whether the markup was written. Untitled workflows go through Save As, and named
        /// ones are written in place after the read-only check.
        /// </summary>
        public bool SaveWorkflowDefinition()
        {
            if (string.IsNullOrEmpty(loadedMarkupFileName))
                return SaveAsWorkflowDefinition();

            return _SaveWorkflowDefinition(loadedMarkupFileName);
        }

        /// <summary>
        /// Suggests Workflow_[N] for an untitled workflow, for example Workflow_[3] after three new
        /// workflows, or the current path otherwise. It returns false on cancel. The last used
        /// directory is updated only if the file named in the dialog exists.
        /// </summary>
        public bool SaveAsWorkflowDefinition()
        {
            bool result = false;
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.Title = LocalizedStrings.GetString("Save");
            saveFileDialog.InitialDirectory = WorkflowCmdStorage.LastUsedDirectory;
            saveFileDialog.Filter = LocalizedStrings.GetString("WorkflowFileFilter");
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.DefaultExt = ".xoml";

            if (string.IsNullOrEmpty(loadedMarkupFileName))
                saveFileDialog.FileName = "Workflow_[" + AcMapRibbonWrapper.WorkflowCmdStorage.CountOfNewWorkflows.ToString() + "]";
            else
                saveFileDialog.FileName = loadedMarkupFileName;

            if (System.Windows.Forms.DialogResult.OK == saveFileDialog.ShowDialog())
            {
                result = _SaveWorkflowDefinition(saveFileDialog.FileName);
            }
            SaveLastUsedDirectory(saveFileDialog.FileName);
            return result;
        }

        /// <summary>
        /// Toggles the new, open, save, save-as and run buttons together; cut, copy, paste and zoom
        /// controls are not affected.
        /// </summary>
        internal void EnableToolBoxButtons(bool bEnable)
        {
            newButton.IsEnabled = bEnable;
            openButton.IsEnabled = bEnable;
            saveAsButton.IsEnabled = bEnable;
            saveButton.IsEnabled = bEnable;
            runButton.IsEnabled = bEnable;
        }

        /// <summary>
        /// This function will be called everytime before a new workflow load
        /// </summary>
        void _NeedToSave()
        {
            // Skipped for the first load. Afterwards it prompts when the workflow is untitled or
            // changed.
            if (firstLoad)
                return;

            if (string.IsNullOrEmpty(loadedMarkupFileName) || workflowDesigner.IsActivityChanged)
            {
                string msg = LocalizedStrings.GetString("SaveWorkflowPromptText1");
                string hdr = LocalizedStrings.GetString("SaveWorkflowPromptHeader");

                int res = ActivityHelper.DisplayTaskDialog(hdr,
                            msg,
                                    TaskDialogIcon.Warning,
                                    TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No);
                // Only a result of 6 saves. Any other result leaves the workflow unsaved, and the
                // caller goes on loading.
                if (6 == res)
                {
                    string fileNameToSave = loadedMarkupFileName;
                    if (string.IsNullOrEmpty(loadedMarkupFileName))
                    {
                        System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                        saveFileDialog.Title = LocalizedStrings.GetString("Save");
                        saveFileDialog.InitialDirectory = WorkflowCmdStorage.LastUsedDirectory;
                        saveFileDialog.Filter = LocalizedStrings.GetString("WorkflowFileFilter");
                        saveFileDialog.FilterIndex = 1;
                        // The name is empty on this path, so the dialog opens with no suggested
                        // file name.
                        saveFileDialog.FileName = loadedMarkupFileName;
                        if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            fileNameToSave = saveFileDialog.FileName;
                    }

                    // Cancelling the dialog returns without saving, and the caller still replaces
                    // the open workflow.
                    if (string.IsNullOrEmpty(fileNameToSave))
                        return;

                    // Writes through the designer directly, without the read-only check, the
                    // OnWorkflowSaved event or a change of MarkupFileName.
                    bool saved = workflowDesigner.SaveWorkflow(fileNameToSave);
                    if (saved)
                    {
                        // now workflow been edited and will be executed, remember it here
                        bool bSupressed = WorkflowCmdStorage.SuppressedCurrentWorkflowChanged;
                        WorkflowCmdStorage.SuppressedCurrentWorkflowChanged = false;
                        WorkflowCmdStorage.UpdateCurrent(this, fileNameToSave, WorkflowChangedType.Edited);
                        WorkflowCmdStorage.SuppressedCurrentWorkflowChanged = bSupressed;

                        SaveLastUsedDirectory(fileNameToSave);
                    }
                    else
                    {
                        MessageBox.Show(LocalizedStrings.GetString("UnableSaveMarkupFile"),
                                        LocalizedStrings.GetString("ErrorSaveMarkup"));
                    }
                }
            }
        }

        /// <summary>
        /// Returns true without touching dialogResult when the file is missing or writable. For a
        /// read-only file, it shows the run or save variant of the prompt based on
        /// savingDuringWorkflowExecution. A result of 1001 clears the read-only flag and returns
        /// true, 1002 runs Save As and returns its result, and any other result returns false.
        /// </summary>
        bool _MakeWorkflowWritable(string fileName, ref int dialogResult)
        {
            FileInfo fi = new FileInfo(fileName);
            if (fi.Exists && fi.IsReadOnly)
            {
                TaskDialog taskDialog = null;
                if (savingDuringWorkflowExecution)
                {
                    taskDialog = TaskDialog.CreateFromFile(new System.Uri(@"/Autodesk.Map.TaskDialogs;component/TaskDialogs.xaml", UriKind.RelativeOrAbsolute), "Workflow.OverWriteReadOnlyFileRun", null);
                }
                else
                {
                    taskDialog = TaskDialog.CreateFromFile(new System.Uri(@"/Autodesk.Map.TaskDialogs;component/TaskDialogs.xaml", UriKind.RelativeOrAbsolute), "Workflow.OverWriteReadOnlyFileSave", null);
                }
                savingDuringWorkflowExecution = false;

                // The file name is put in front of the dialog's title and content, for example
                // flow.xoml followed by the dialog's own text.
                taskDialog.WindowTitle = fi.Name + taskDialog.WindowTitle;
                taskDialog.ContentText = fi.Name + taskDialog.ContentText;

                dialogResult = taskDialog.Show();
                if (dialogResult == 1001)
                {
                    fi.IsReadOnly = false;
                }
                else if (dialogResult == 1002)
                {
                    // Save As writes the workflow under the chosen name itself, so the caller must
                    // not write the read-only path afterwards.
                    if (!SaveAsWorkflowDefinition())
                        return false;
                }
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Saves to fileName after clearing any read-only flag. When the user picked Save As in the
        /// read-only prompt, that save has already run, so its result is returned without writing
        /// fileName again. IsActivityChanged is reset only when the write succeeds.
        /// </summary>
        bool _SaveWorkflowDefinition(string fileName)
        {
            // Starting at 1001 sends the common case, a missing or writable file with no prompt,
            // into the normal write below.
            int dialogResult = 1001;
            bool save = _MakeWorkflowWritable(fileName, ref dialogResult);
            if (dialogResult == 1002)
            {
                if (save)
                    return true;
                else
                    return false;
            }
            if (save == false)
                return false;

            bool saved = workflowDesigner.SaveWorkflow(fileName);
            if (saved)
            {
                // Setting MarkupFileName moves the file to the front of the recent list and makes
                // it current in the ribbon storage.
                MarkupFileName = fileName;
                if (null != OnWorkflowSaved)
                    OnWorkflowSaved(this,
                                        new WorkflowDesignEventArgs(fileName, GetWorkflowTitle()));
                workflowDesigner.IsActivityChanged = false;
            }
            else
            {
                MessageBox.Show(LocalizedStrings.GetString("UnableSaveMarkupFile"),
                                    LocalizedStrings.GetString("ErrorSaveMarkup"));
            }
            return saved;
        }

        /// <summary>
        /// Descriptions and status texts of faulted activities are restored before
        /// faultedActivities is cleared, because the loop reads the saved values from it. The view
        /// is refreshed so the restored text shows, and the status text returns to Ready.
        /// </summary>
        private void ClearState()
        {
            workflowStatus.Remove(0, workflowStatus.Length);

            workflowDesigner.ActivityStatusList.Clear();

            foreach (string actName in faultedActivities.Keys)
            {
                ActivityDesigner designer = workflowDesigner.GetActivityDesigner(actName);
                if (null != designer)
                {
                    designer.Activity.Description = faultedActivities[actName];

                    DefaultMapActivityDesigner d = designer as DefaultMapActivityDesigner;
                    if (null != d)
                        d.StatusText = faultedActivities[actName];
                }
            }
            if (null != workflowDesigner.WorkflowView)
                workflowDesigner.WorkflowView.Refresh();

            faultedActivities.Clear();

            workflowStatus.Remove(0, workflowStatus.Length);
            workflowStatusText.Text = LocalizedStrings.GetString("Ready");
        }

        private void SaveLastUsedDirectory(string fileName)
        {
            // Only an existing file updates the stored directory; for example, C:\flows\a.xoml
            // stores C:\flows.
            FileInfo fi = new FileInfo(fileName);
            if (fi.Exists)
                AcMapRibbonWrapper.WorkflowCmdStorage.LastUsedDirectory = fi.Directory.ToString();
        }

        private string GetNewWorkflowName()
        {
            // For a count of 3, this gives the localized Untitled text followed by _[3].
            return LocalizedStrings.GetString("Untitled") + "_[" + AcMapRibbonWrapper.WorkflowCmdStorage.CountOfNewWorkflows.ToString() + "]";
        }

        private void AfterWorkflowLoaded()
        {
            // Marks the host as loaded, which stops RunWorkflow from auto-loading and lets
            // _NeedToSave prompt from now on.
            bLoaded = true;
            firstLoad = false;
        }

        /// <summary>
        /// check Workflow Change after running,if user choose to keep the changes,save new workflow
        /// else discard the changes
        /// </summary>
        private void HandleWorkflowChangesDuringExecution()
        {
            // Returns early when the runtime reports no running workflows, has no current file
            // name, or has no recorded changes for that file.
            if (MapWorkflowRuntimeService.GetInstance().RunningWorkflowCount == 0)
                return;

            String workflowFileName = MapWorkflowRuntimeService.GetInstance().CurrentWorkflowFileName;
            if (String.IsNullOrEmpty(workflowFileName))
                return;

            WorkflowChangeRecorder recorder = WorkflowChangeRecorder.GetInstance();
            if (!recorder.DoesEntryExistForWorkflow(workflowFileName)
                            || 0 == recorder[workflowFileName].Count)
                return;

            // A dialog with two command links, keep and discard, where discard is the default and
            // the dialog can be dismissed.
            TaskDialog taskDialog = new TaskDialog();
            taskDialog.WindowTitle = LocalizedStrings.GetString("WorkflowChangesWindowTitle");
            taskDialog.MainInstruction = LocalizedStrings.GetString("WorkflowChangesMainInstruction");
            taskDialog.ContentText = LocalizedStrings.GetString("WorkflowChangesContentText");
            taskDialog.MainIcon = TaskDialogIcon.Warning;
            taskDialog.UseCommandLinks = true;
            taskDialog.AllowDialogCancellation = true;

            // initialize user choice
            int save = 100;
            string content = LocalizedStrings.GetString("WorkflowChangesSaveButtonText");
            TaskDialogButton saveResult = new TaskDialogButton(save, content);

            int discard = 101;
            content = LocalizedStrings.GetString("WorkflowChangesDiscardButtonText");
            TaskDialogButton discardResult = new TaskDialogButton(discard, content);

            taskDialog.Buttons.Add(saveResult);
            taskDialog.Buttons.Add(discardResult);
            taskDialog.DefaultButton = discard;

            // Any result other than discard, including dismissing the dialog, goes on to the save
            // dialog.
            int dialogResult = taskDialog.Show();
            //Check user result after the dialog is closed
            if (discard == dialogResult)
            {
                // Discarding drops the recorded changes for that file.
                recorder.RemoveWorkflowEntry(workflowFileName);
                return;
            }

            // The save dialog suggests the executed workflow's own file name.
            Autodesk.AutoCAD.Windows.SaveFileDialog saveFileDialog = new Autodesk.AutoCAD.Windows.SaveFileDialog(LocalizedStrings.GetString("Save"), workflowFileName
                    , "xoml", "SaveWorkflow", (Autodesk.AutoCAD.Windows.SaveFileDialog.SaveFileDialogFlags)WM_KEYDOWN);
            // Cancelling here leaves the recorded changes in place.
            if (System.Windows.Forms.DialogResult.Cancel == saveFileDialog.ShowDialog())
            {
                return;
            }
            ChangeTable changeTable = recorder[workflowFileName];
            // Changes are applied to a fresh copy deserialized from the markup on disk, not to the
            // designer's instance.
            Activity root = ActivityHelper.DeserializeFromMarkup(workflowFileName);

            //apply recorded changes to root activity
            foreach (String activityQualifiedName in changeTable.Keys)
            {
                PropertyChanges pc = changeTable[activityQualifiedName];
                foreach (PropertyInfo propInfo in pc.Keys)
                {
                    Activity activity = root.GetActivityByName(activityQualifiedName);
                    if (null == activity)
                        continue;

                    // The recorded PropertyInfo supplies only the name. The setter comes from the
                    // deserialized activity's own type, and activities or properties that are not
                    // found are skipped.
                    PropertyInfo realPropertyInfo = ActivityHelper.GetPropertyInfo(activity.GetType().GetProperties(), propInfo.Name);
                    if (null == realPropertyInfo)
                        continue;
                    realPropertyInfo.SetValue(activity, pc[propInfo], null);
                }
            }

            //remove entry from recorders
            recorder.RemoveWorkflowEntry(workflowFileName);

            //save activity to new markup file
            {
                string newWorkflowFileName = saveFileDialog.Filename;
                // The changed copy is written to the chosen file. If the designer cannot load it,
                // the file still exists but the host stays on the previous workflow.
                ActivityHelper.SerializeToMarkup(root, newWorkflowFileName);
                if (workflowDesigner.LoadWorkflow(newWorkflowFileName))
                {
                    MarkupFileName = newWorkflowFileName;
                    if (null != OnWorkflowOpened)
                        OnWorkflowOpened(this,
                                            new WorkflowDesignEventArgs(MarkupFileName, GetWorkflowTitle()));
                }
            }
        }
    }
}
