using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Workflow.Runtime;
using System.Workflow.Runtime.Hosting;
using System.Workflow.Activities;
using System.Workflow.Runtime.Configuration;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.Runtime.Tracking;
using System.Collections.Generic;
using System.Xml;

using Autodesk.Gis.Map.Workflow.Resource;
using Autodesk.Gis.Map.Workflow.ComponentModel;

namespace Autodesk.Gis.Map.Workflow.Services.Runtime
{
    /// <summary> 
    /// This class controls access to the WorkflowRuntime engine.
    /// </summary> 
    public sealed class MapWorkflowRuntimeService : IMapWorkflowRuntimeService
    {
        /// <summary>
        /// The workflow runtime implementation
        /// </summary>
        private WorkflowRuntime runtime = null;
        /// <summary>
        /// Created on first call to GetInstance and never reset; there is no locking, so first
        /// access is expected from a single thread.
        /// </summary>
        private static MapWorkflowRuntimeService _service;

        /// <summary>
        /// Tracking event interface and implementation.
        /// You can register a call back with this MapWorkflowRuntimeService singleton object.
        /// You can use this interface to track Windows Workflow Foundation.
        /// <see cref="TrackingEvent"/>
        /// <seealso cref="TrackingEventArgs"/>
        /// </summary>
        /// 
        public event EventHandler<TrackingEventArgs> TrackingEvent;
        /// <summary>
        /// Instance event interface and implementation.
        /// You can register a callback with this runtime singleton through this interface.
        /// It will be triggered when an workflow instance is created.
        /// <see cref="WorkflowCreated"/>
        /// </summary>
        public event EventHandler<WorkflowEventArgs> WorkflowCreated;
        /// <summary>
        /// Instance completed event interface and implementation.
        /// You can register a callback with this runtime singleton through this interface.
        /// It will be triggered when an workflow instance is completed.
        /// <see cref="WorkflowCompleted"/>
        /// </summary>
        public event EventHandler<WorkflowCompletedEventArgs> WorkflowCompleted;
        /// <summary>
        /// Instance terminated event interface and implementation.
        /// You can register a callback with this runtime singleton through this interface.
        /// <see cref="WorkflowTerminated"/>
        /// </summary>
        public event EventHandler<WorkflowTerminatedEventArgs> WorkflowTerminated;
        /// <summary>
        /// Instance aborted event interface and implementation.
        /// You can register a callback with this runtime singleton through this interface.
        /// <see cref="WorkflowAborted"/>
        /// </summary>
        public event EventHandler<WorkflowEventArgs> WorkflowAborted;

        /// <summary>
        /// Service runtime singleton accessor 
        /// </summary>
        public WorkflowRuntime Runtime
        {
            get 
            {
                // The runtime is built lazily on first access, so every path that touches Runtime
                // (StartRuntime, IsStarted, _RunWorkflow) sees the same configured engine with its
                // services added exactly once.
                if (null == runtime)
                {
                    WorkflowRuntimeSection wfRuntimeSection = null;

                    // A missing or malformed config file only drops to the default runtime below;
                    // the exception is swallowed so the engine still comes up.
                    try
                    {
                        string configFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.Workflow.Services.dll.config");
                        XmlTextReader reader = new XmlTextReader(configFilePath);
                        // Clearing the resolver stops the config reader from fetching external
                        // entities or DTDs while parsing.
                        reader.XmlResolver = null;
                        wfRuntimeSection = new MapWorkflowRuntimeSection(reader);

                    }
                    catch (Exception)
                    {
                        // not able to load the config file?
                    }

                    if (null != wfRuntimeSection)
                    {
                        runtime = new WorkflowRuntime(wfRuntimeSection);
                    }
                    else
                    {
                        runtime = new WorkflowRuntime();
                    }

                    // Services must be added before the runtime starts; this runs here, before any
                    // StartRuntime call can reach the new instance.
                    AddServices(runtime);
                }

                return runtime;
            }            
        }

        public static MapWorkflowRuntimeService GetInstance()
        {
            if (null == _service)
            {
                _service = new MapWorkflowRuntimeService();
            }
            return _service;
        }

        private MapWorkflowRuntimeService()
        {
        }

        #region Runtime operations

        /// <summary>
        /// Start WF runtime service.
        /// </summary>
        public void StartRuntime()
        {
            Runtime.StartRuntime();
        }

        /// <summary>
        /// Stop WF runtime service.
        /// </summary>
        public void StopRuntime()
        {
            Runtime.StopRuntime();
        }

        /// <summary>
        /// Returns true if the Runtime Service is started.
        /// </summary>
        public bool IsStarted
        {
            get { return Runtime.IsStarted; }
        }
        #endregion Runtime operations

        #region Map Client Workflow operations
        //It is assumed that fileName containing the absolute file name.
        private Stack<string> runningWorkflows = new Stack<string>();
        private Dictionary<string, bool> endingStatus = new Dictionary<string, bool>();

        public int RunningWorkflowCount
        {
            get { return runningWorkflows.Count; }
        }
        public string CurrentWorkflowFileName
        {
            get { return runningWorkflows.Peek(); }
        }

        /// <summary>
        /// Create and run one instance of the Workflow.
        /// This method typically is what a custom command will call.
        /// Important NOTE: Only one instance of a given Workflow (correspond to a specified file) can be started.
        /// </summary>
        /// <param name="filename">the file name of the Workflow (.xoml) file. It can be the full path to the Workflow file.</param>
        /// <param name="parameters">Parameters required by the Workflow.</param>
        /// <returns>True if the Workflow instance created and completes.
        /// False if the Workflow instance created but doesn't complete.
        /// </returns>
        public bool RunWorkflow(string fileName, Dictionary<string, object> parameters)
        {
            // A definition already on the stack is running further out, so calling it again from
            // inside itself is refused instead of nesting.
            if (runningWorkflows.Contains(fileName))
            {
                throw new ApplicationException(LocalizedStrings.GetString("ForbidInvokingWorkflowRecursively"));
            }

            bool result = true;
            // Pushed before the run so that the completion, abort and terminate handlers can Peek
            // the file that is currently running.
            runningWorkflows.Push(fileName);

            if (endingStatus.ContainsKey(fileName))
            {
                // Every run starts as not completed; only Runtime_WorkflowCompleted sets it true,
                // so an abort, terminate or swallowed error leaves it false.
                endingStatus[fileName] = false;
            }
            else
            {
                endingStatus.Add(fileName, false);
            }

            FileInfo xmlinfo = new FileInfo(fileName);
            // Swaps the extension for "rules" in the same folder: for C:\flows\a.xoml, Name
            // "a.xoml" minus ".xoml" plus one character gives "a.", so the result is
            // C:\flows\a.rules. A name with no extension would lose its last character.
            string ruleFile = xmlinfo.DirectoryName + "\\" + xmlinfo.Name.Substring(0, xmlinfo.Name.Length - xmlinfo.Extension.Length + 1) + "rules";

            //test if .rules file exists.
            if (!File.Exists(ruleFile))
            {
                ruleFile = string.Empty;
            }

            _RunWorkflow(fileName, ruleFile, parameters);
            // The result is read right after _RunWorkflow returns, so it is only meaningful when
            // the scheduler runs the instance to its end inside Start on the current thread.
            result = endingStatus[fileName];
            endingStatus.Remove(fileName);

            // Popped even when the run fails, because _RunWorkflow catches every exception; an
            // exception thrown before this point would leave the file on the stack and block it
            // from running again.
            runningWorkflows.Pop();
            return result;
        }

        #endregion Map Client Workflow operations

        private void AddServices(WorkflowRuntime runtime)
        {
            //add our services

            // scheduler service - Hooking up the service so that we can run on the current synchronization context
            runtime.AddService(new MapSynchronizationContextSchedulerService(true));

            // tracking service
            MapWorkflowTrackingService trackingService = new MapWorkflowTrackingService();
            trackingService.Listener += new TrackingEventDelegate(OnTrackingEvent);
            runtime.AddService(trackingService);

            // Data exchange-service - check if the service already exists because it might
            // have been loaded by the runtime configuration file, in which case add
            // it if it hasnt been loaded already.
            ExternalDataExchangeService DEService = runtime.GetService<ExternalDataExchangeService>();
            // The config file may already have registered this service; adding a second one of the
            // same type would be rejected by the runtime.
            if (null == DEService)
            {
                DEService = new ExternalDataExchangeService();
                runtime.AddService(DEService);
            }

            //to allow the workflow to send commands to the AutoCAD Application to execute those commands.
            if (null == DEService.GetService(typeof(IAutoCADCommandService)))
            {
                DEService.AddService(new AutoCADCommandService());
            }

            // These permanent handlers forward runtime events to subscribers of this service,
            // separately from the one-shot handlers hooked per run in _RunWorkflow.
            runtime.WorkflowCreated += new EventHandler<WorkflowEventArgs>(runtime_WorkflowCreated);
            runtime.WorkflowCompleted += new EventHandler<WorkflowCompletedEventArgs>(runtime_WorkflowCompleted);
            runtime.WorkflowTerminated += new EventHandler<WorkflowTerminatedEventArgs>(runtime_WorkflowTerminated);
            runtime.WorkflowAborted += new EventHandler<WorkflowEventArgs>(runtime_WorkflowAborted);
        }

        private void runtime_WorkflowAborted(object sender, WorkflowEventArgs e)
        {
            //call back onto callers 
            if (WorkflowAborted != null)
                WorkflowAborted(sender, e);
        }

        private void runtime_WorkflowTerminated(object sender, WorkflowTerminatedEventArgs e)
        {
            //call back onto callers 
            if (WorkflowTerminated != null)
                WorkflowTerminated(sender, e);
        }

        private void runtime_WorkflowCompleted(object sender, WorkflowCompletedEventArgs e)
        {
            //call back onto callers 
            if (WorkflowCompleted != null)
                WorkflowCompleted(sender, e);
        }

        private void runtime_WorkflowCreated(object sender, WorkflowEventArgs e)
        {
            //call back onto callers
            if (WorkflowCreated != null)
                WorkflowCreated(sender, e);
        }

        private void OnTrackingEvent(object sender, TrackingEventArgs args)
        {
            //call back onto callers 
            if (TrackingEvent != null)
                TrackingEvent(sender, args);
        }

        private void _RunWorkflow(string workflowFile, string rulesFile, Dictionary<string, object> parameters)
        {
            // attempt to start runtime engine
            if (false == Runtime.IsStarted)
            {
                Runtime.StartRuntime();
            }

            XmlReader reader = null;
            try
            {
                if (!string.IsNullOrEmpty(rulesFile))
                {
                    reader = XmlReader.Create(rulesFile);
                }

                // CreateWorkflow receives an empty dictionary in place of null parameters.
                Dictionary<string, object> paras = parameters;
                if (paras == null)
                {
                    paras = new Dictionary<string, object>();
                }
                // create the new workflow instance
                WorkflowInstance instance = null;

                using (XmlReader xmlRead = XmlReader.Create(workflowFile))
                {
                    instance = Runtime.CreateWorkflow(xmlRead, reader, paras);

                    // Hook up to the termination and completed event 
                    Runtime.WorkflowTerminated += new EventHandler<WorkflowTerminatedEventArgs>(Runtime_WorkflowTerminated);
                    Runtime.WorkflowAborted += new EventHandler<WorkflowEventArgs>(Runtime_WorkflowAborted);
                    Runtime.WorkflowCompleted += new EventHandler<WorkflowCompletedEventArgs>(Runtime_WorkflowCompleted); 
                }
                // Start Runtime's execution of the workflow.

                if (null != instance)
                {
                    // Start runs after the definition reader is disposed; the instance no longer
                    // needs the XML at this point.
                    instance.Start();
                }

                if (null != reader)
                {
                    reader.Close();
                    reader = null;
                }

            }
            catch (WorkflowValidationFailedException wfValFailedException)
            {
                StringBuilder builder = new StringBuilder();
                foreach (ValidationError err in wfValFailedException.Errors)
                {
                    builder.Append(err.ErrorText + "\n");
                }
                // Validation errors are shown to the user one per line, and RunWorkflow then
                // reports false because no completion fired.
                MessageBox.Show(wfValFailedException.Message + "\n" + builder.ToString(), LocalizedStrings.GetString("Error"));
            }
            catch (Exception)
            {
                // IGNORE!!
            }
            finally
            {
                // Covers the exception paths; on success the reader was already closed and set to
                // null above.
                if (null != reader)
                {
                    reader.Close();
                }
            }
        }

        void Runtime_WorkflowCompleted(object sender, WorkflowCompletedEventArgs e)
        {
            // Assumes the finishing instance is the one on top of the stack, which holds while
            // runs are nested and synchronous.
            string file = runningWorkflows.Peek();
            // Handlers queued by enclosing runs also receive this event; only one of them handles
            // it, leaving the others for the enclosing runs' own completions.
            if (endingStatus[file])
            {
                return;
            }
            Runtime.WorkflowCompleted -= new EventHandler<WorkflowCompletedEventArgs>(Runtime_WorkflowCompleted);
            endingStatus[file] = true;
        }
        private void Runtime_WorkflowAborted(object sender, WorkflowEventArgs e)
        {
            Runtime.WorkflowAborted -= new EventHandler<WorkflowEventArgs>(Runtime_WorkflowAborted);
            CleanupRecordedWorkflowChanges();
        }

        private void Runtime_WorkflowTerminated(object sender, WorkflowTerminatedEventArgs e)
        {
            Runtime.WorkflowTerminated -= new EventHandler<WorkflowTerminatedEventArgs>(Runtime_WorkflowTerminated);
            CleanupRecordedWorkflowChanges();
        }

        private void CleanupRecordedWorkflowChanges()
        {
            // A failed run discards whatever property changes were recorded under its file name.
            string file = runningWorkflows.Peek();

            WorkflowChangeRecorder rec = WorkflowChangeRecorder.GetInstance();
            rec.RemoveWorkflowEntry(file);
        }
    }
}
