/*
 * Registers AutoCAD Map commands that create, open, edit, run and save workflows in a designer
 * hosted on a floating palette, plus an overlay command that builds and runs a one-off workflow.
 * The palette and the designer host are static and are built together on first use of the
 * PaletteHost or WorkflowHost property, so every instance of the class shares them. The designer's
 * create, open and save events rename the palette to the current workflow's title. The overlay
 * command writes its workflow to a temporary XOML file, runs it through the runtime service, and
 * then checks each feature class in the output for rows.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using Autodesk.Gis.Map.Platform.Utils;
using Autodesk.Gis.Map.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.Resource;
using Autodesk.Gis.Map.Workflow.Services;
using Autodesk.Gis.Map.Workflow.Services.Runtime;
using Autodesk.Gis.Map.Workflow.HostService;
using Autodesk.Gis.Map.Workflow.Activities;
using Autodesk.Gis.Map.Workflow.Manager;
using Autodesk.Windows;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.ComponentModel;
using System.Workflow.Activities;
using System.Workflow.Activities.Rules;
using System.Drawing;
using OSGeo.MapGuide;

namespace Autodesk.Gis.Map.Workflow.Manager
{
    /// <summary>
    /// WorkflowCommands class
    /// </summary>
    public class WorkflowCommands
    {
        /// <summary>
        /// Static, so one palette and one designer host serve every WorkflowCommands instance; both
        /// are assigned only in _initialize.
        /// </summary>
        private static PaletteSet ps;
        private static WorkflowHost wfh;
        /// <summary>
        /// Kept per instance and reused on later runs of MapGisOverlay instead of being recreated.
        /// </summary>
        private Overlay m_overlay;

        /// <summary>
        /// Used both as the palette's MinimumSize and as lower bounds for the hosted designer in
        /// ps_SizeChanged.
        /// </summary>
        private int minHeight = 400;
        private int minWidth = 500;

        /// <summary>
        /// Cleared at the end of the first showPalette call, so the undock and fixed resize happen
        /// only once for this instance.
        /// </summary>
        private bool bFirstShowing = true;

        /// <summary>
        /// Loaded once per instance; workflowTitle is also the tab name of the designer inside the
        /// palette.
        /// </summary>
        private string workflowTitle = LocalizedStrings.GetString("WorkflowDesigner");
        private string workflowTitleDelimiter = LocalizedStrings.GetString("WorkflowTitleDelimiter");
        private string unsavedWorkflowName = LocalizedStrings.GetString("Untitled");

        /// <summary>
        /// Creator method
        /// </summary>
        public WorkflowCommands()
        {
        }

        /// <summary>
        /// PaletteSet object to be hosted
        /// </summary>
        internal PaletteSet PaletteHost
        {
            get
            {
                // Lazy creation; _initialize builds both the palette and the host, so asking for
                // either one creates the other too.
                if (ps == null)
                {
                    _initialize();
                }
                return ps;
            }
        }

        /// <summary>
        /// Workflow designer host object
        /// </summary>
        internal WorkflowHost WorkflowHost
        {
            get
            {
                if (wfh == null)
                {
                    _initialize();
                }
                return wfh;
            }
        }

        #region Class Initialization
        private void _initialize()
        {
            // The palette name matches the MapWorkflowEdit command, and the palette set is
            // identified by a fixed Guid.
            ps = new PaletteSet(
                "_MapWorkflowEdit", // Set the palette name to 
                     // the MapWorkflowEdit command,
                     // defined below.
                new Guid("B107E880-DBA5-4f1f-8820-8F3734A9DFF0"));
            ps.Style =
                PaletteSetStyles.ShowAutoHideButton |
                PaletteSetStyles.ShowCloseButton |
                PaletteSetStyles.ShowPropertiesMenu |
                PaletteSetStyles.NameEditable |
                PaletteSetStyles.Snappable;
            // Docking is disabled, so the palette can only float; showPalette still undocks it in
            // case it is docked.
            ps.DockEnabled = DockSides.None;
            ps.MinimumSize = new System.Drawing.Size(minWidth, minHeight);
            ps.SizeChanged += new PaletteSetSizeEventHandler(ps_SizeChanged);
            ps.StateChanged += new PaletteSetStateEventHandler(ps_StateChanged);
            ps.KeepFocus = true;
            ps.Help += new PaletteSetHelpEventHandler(OnHelp);

            // The host is bound to the palette's window handle. All three design events are wired
            // before Initialize, and before any command can fire them, to one handler that
            // retitles the palette.
            wfh = new WorkflowHost(ps.Handle);
            wfh.OnWorkflowCreated += new Autodesk.Gis.Map.Workflow.HostService.WorkflowHost.WorkflowDesignEventHandler(wfh_OnWorkflowTitleChanged);
            wfh.OnWorkflowOpened += new Autodesk.Gis.Map.Workflow.HostService.WorkflowHost.WorkflowDesignEventHandler(wfh_OnWorkflowTitleChanged);
            wfh.OnWorkflowSaved += new Autodesk.Gis.Map.Workflow.HostService.WorkflowHost.WorkflowDesignEventHandler(wfh_OnWorkflowTitleChanged);

            wfh.Initialize(ps.Handle);

            wfh.SetParentWindow(ps);

            ps.AddVisual(workflowTitle, wfh);
        }
        #endregion

        #region PaletteSet event handlers
        private void ps_StateChanged(object sender, PaletteSetStateEventArgs e)
        {
        
        }

        private void ps_SizeChanged(object sender, PaletteSetSizeEventArgs e)
        {
            // The check guards against a resize arriving before the host exists. The designer
            // never shrinks below the minimums: a palette of 300x450 gives a host width of 500 and
            // a height of 450.
            if (wfh != null)
            {
                wfh.Height = Math.Max(ps.PaletteSize.Height, minHeight);
                wfh.Width = Math.Max(ps.PaletteSize.Width, minWidth);

            }
        }
        #endregion

        #region Utility functions
        private string getWorkflowTitle(string title)
        {
            // For a designer title "Designer", a delimiter ":" and a workflow "Roads", the palette
            // reads "Designer: Roads".
            return workflowTitle + workflowTitleDelimiter + " " + title;
        }

        /// <summary>
        /// Workflow event handler
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">workflow design event argument</param>
        private void wfh_OnWorkflowTitleChanged(object sender, WorkflowDesignEventArgs e)
        {
            // Serves create, open and save alike, so after each one the palette name follows the
            // title carried in the event arguments.
            if (null != ps)
            {
                ps.Name = getWorkflowTitle(e.Title);
                ps.KeepFocus = true;
            }
        }

        /// <summary>
        /// Show palette
        /// </summary>
        private void showPalette()
        {
            // Uses the static ps directly, so callers must touch the WorkflowHost property first;
            // MapWorkflowCreate and MapWorkflowEdit do so before calling this.
            if (!ps.Visible)
            {
                ps.Visible = true;
            }

            if (ps.RolledUp)
            {
                ps.RolledUp = false;
            }

            // Should we resize the palette (from user wishes), or do it once only
            if (bFirstShowing)
            {
                // Undock the palette, if docked
                if (ps.Dock != DockSides.None)
                {
                    ps.Dock = DockSides.None;
                }

                // Change sizes slightly
                // This forces the hosted control to refresh properly
                System.Drawing.Size curSize = ps.Size;
                ps.Size = new System.Drawing.Size(
                    curSize.Width + 1, curSize.Height + 1);
                ps.Size = new System.Drawing.Size(
                    curSize.Width - 1, curSize.Height - 1);
                // The final fixed size of 650x700 is above the 500x400 minimums, so it is not
                // clamped.
                ps.Size = new System.Drawing.Size(650, 700);
                bFirstShowing = false;
            }
        }

        /// <summary>
        /// Event handler for Help button on palette title bar
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void OnHelp(object sender, PaletteSetHelpEventArgs e)
        {
            // Opens the designer's topic in Map's context help file.
            Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(AcMapUtil.GetContextHelpFile(), "workflow_designer_dialog_box");
        }

        #endregion

        #region Workflow commands
        /// <summary>
        /// Command methods to Open a worlfow
        /// </summary>
        [CommandMethod("MapWorkflowOpen")]
        public void MapWorkflowOpen()
        {
            // Unlike Create and Edit, this does not call showPalette.
            WorkflowHost.OpenWorkflow();
        }

        /// <summary>
        /// Command methods to Create a new workflow
        /// </summary>
        [CommandMethod("MapWorkflowCreate")]
        public void MapWorkflowCreate()
        {
            WorkflowHost.NewWorkflow();
            showPalette();
        }

        /// <summary>
        /// Command methods to edit a workflow
        /// </summary>
        [CommandMethod("MapWorkflowEdit")]
        public void MapWorkflowEdit()
        {
            WorkflowHost.EditWorkflow();
            showPalette();
        }

        /// <summary>
        /// Command methods to run a workflow
        /// </summary>
        [CommandMethod("MapWorkflowRun")]
        public void MapWorkflowRun()
        {
            // The wait cursor is disposed on leaving the using block, even if RunWorkflow throws.
            using (new Autodesk.Gis.Map.UI.WaitCursor())
            {
                WorkflowHost.RunWorkflow();
            }
        }

        /// <summary>
        /// Command methods to save the current workflow
        /// </summary>
        [CommandMethod("MapWorkflowSave")]
        public void MapWorkflowSave()
        {
            WorkflowHost.SaveWorkflowDefinition();
        }

        /// <summary>
        /// Command methods to save the current workflow with a new name and location
        /// </summary>
        [CommandMethod("MapWorkflowSaveAs")]
        public void MapWorkflowSaveAs()
        {
            WorkflowHost.SaveAsWorkflowDefinition();
        }

        /// <summary>
        /// Command methods to overlay maps and layers
        /// </summary>
        [CommandMethod("MapGisOverlay")]
        public void MapGisOverlay()
        {
            // A fresh root workflow is built on every run, while the Overlay activity itself is
            // reused.
            MapSequentialWorkflow workflow = new MapSequentialWorkflow();
            workflow.Name = "OverlayWorkflow";
            workflow.DisplayName = "Internal Overlay Workflow";

            if (m_overlay == null)
            {
                m_overlay = new Overlay();
                m_overlay.Name = "MapOverlay_for_WizardUI";
            }

            // Show UI
            if (m_overlay.ShowInputEditor())
            {
                // On later runs the reused overlay still belongs to the previous run's workflow,
                // so clearing that parent's activities detaches it before it is added to the new
                // one.
                if (m_overlay.Parent != null)
                {
                    m_overlay.Parent.Activities.Clear();
                }

                workflow.Activities.Add(m_overlay);
                m_overlay.AddOverlayLayerActivity(workflow);

                // GetTempFileName returns a new .tmp path, and appending ".xoml" gives a separate
                // name, for example "tmpA1.tmp.xoml". Any file already at that name is deleted
                // before serialization.
                string fileName = System.IO.Path.GetTempFileName() + ".xoml";
                if (System.IO.File.Exists(fileName))
                {
                    System.IO.File.Delete(fileName);
                }

                // This writes the XOML and, if the workflow has any conditions or rule sets, a
                // rules file next to it.
                SerializeToMarkup(workflow, fileName);

                bool bSuccess = false;
                using (new Autodesk.Gis.Map.UI.WaitCursor())
                {
                    // The runtime service loads and runs the workflow from the markup file just
                    // written.
                    bSuccess = MapWorkflowRuntimeService.GetInstance().RunWorkflow(fileName, null);
                }

                // The output is inspected only when the run reports success and the overlay names
                // an output file that exists on disk.
                if (bSuccess && !String.IsNullOrEmpty(m_overlay.OutputFile))
                {
                    FileInfo fInfo = new FileInfo(m_overlay.OutputFile);
                    if (fInfo.Exists)
                    {
                        // The file path is turned into a resource identifier so the MapGuide
                        // feature service can query it.
                        string overlayResourceId = fInfo.ToResourceId();
                        MgResourceIdentifier resId = new MgResourceIdentifier(overlayResourceId);
                        MgStringCollection schemaNames = Util.FeatureService.GetSchemas(resId);
                        // Every class in every schema of the output is checked in turn.
                        for (int i = 0; i < schemaNames.GetCount(); i++)
                        {
                            string schemaName = schemaNames.GetItem(i);
                            MgStringCollection classNames = Util.FeatureService.GetClasses(resId, schemaName);
                            for (int j = 0; j < classNames.GetCount(); j++)
                            {
                                string className = classNames.GetItem(j);
                                MgFeatureReader reader = Util.FeatureService.SelectFeatures(resId, className, new MgFeatureQueryOptions());
                                // A warning is shown for each class whose reader returns no first
                                // row, so an output with several empty classes raises several
                                // dialogs in turn. The reader is opened only to test for that
                                // first row, and closed after it.
                                if (!reader.ReadNext())
                                {
                                    Autodesk.Windows.TaskDialog taskDialog = new Autodesk.Windows.TaskDialog();
                                    taskDialog.WindowTitle = LocalizedStrings.GetString("EmptyResultWindowTitle");
                                    taskDialog.MainIcon = Autodesk.Windows.TaskDialogIcon.TaskDialogIconWarning;
                                    taskDialog.MainInstruction = LocalizedStrings.GetString("EmptyResultWindowMainInstruction");
                                    taskDialog.ContentText = LocalizedStrings.GetString("EmptyResultWindowContentText");
                                    taskDialog.CommonButtons = Autodesk.Windows.TaskDialogCommonButtons.OK;
                                    taskDialog.AllowDialogCancellation = true;
                                    taskDialog.Show();
                                }
                                reader.Close();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serialize an activity to XOML file
        /// </summary>
        /// <param name="workflow">Workflow activity object</param>
        /// <param name="fileName">XOML file name</param>
        private void SerializeToMarkup(Activity workflow, string fileName)
        {
            // Clearing XClass leaves the markup without an x:Class attribute, so it can be loaded
            // directly as markup rather than needing a compiled class.
            workflow.SetValue(WorkflowMarkupSerializer.XClassProperty, null);

            //Serialize the root workflow
            using (XmlWriter writer = XmlWriter.Create(fileName))
            {
                WorkflowMarkupSerializer serializer = new WorkflowMarkupSerializer();
                serializer.Serialize(writer, workflow);
            }

            //Serialize the workflow rules
            RuleDefinitions rules = workflow.GetValue(RuleDefinitions.RuleDefinitionsProperty) as RuleDefinitions;
            if (rules != null)
            {
                if (rules.Conditions.Count > 0 || rules.RuleSets.Count > 0)
                {
                    string rulesFileName = ActivityHelper.GetRulesFileName(fileName);
                    using (XmlWriter writer = XmlWriter.Create(rulesFileName))
                    {
                        WorkflowMarkupSerializer serializer = new WorkflowMarkupSerializer();
                        serializer.Serialize(writer, rules); //Serialize the rules to rule file
                    }
                }
            }
        }
#endregion
    }
}
