// Stand-in for the host ribbon wrapper's workflow settings (AcMapRibbonWrapper.WorkflowCmdStorage),
// kept in the host's user profile (section "Workflow"): the recently used workflows, the current
// one, the folders last used, the count of new workflows; setting the current workflow tells the
// listeners (the designer host, the ribbon's workflow list) unless that is suppressed, the
// designer's changes in the form the list reads.
using System;
using System.Collections;
using Autodesk.AutoCAD.ApplicationServices;

namespace AcMapRibbonWrapper
{
    public enum WorkflowChangedType
    {
        None,
        ToBeExecuted,
        SelectedToEdit,
        Edited,
        OpenWorkflow,
        CloseWorkflow,
    }

    public class WorkflowChangedEventArgs : EventArgs
    {
        public WorkflowChangedEventArgs(string workflow, WorkflowChangedType changedType)
        {
            NewValue = workflow;
            ChangedType = changedType;
        }

        public string NewValue { get; }
        public WorkflowChangedType ChangedType { get; }
    }

    public delegate void OnCurrentWorkflowChanged(object sender, WorkflowChangedEventArgs e);

    public static class WorkflowCmdStorage
    {
        private static IConfigurationSection Profile
        {
            get
            {
                IConfigurationSection profile = Application.UserConfigurationManager.OpenCurrentProfile();
                return profile.OpenSubsection("Workflow") ?? profile.CreateSubsection("Workflow");
            }
        }

        private static T Read<T>(string name, T defaultValue)
        {
            return (T)Profile.ReadProperty(name, defaultValue);
        }

        private static void Write(string name, object value)
        {
            Profile.WriteProperty(name, value);
        }

        public static event OnCurrentWorkflowChanged CurrentWorkflowChanged;

        /// <summary>Whether the ribbon's workflow list exists.</summary>
        public static bool WorkflowComboCreated { get; set; }

        public static bool SuppressedCurrentWorkflowChanged { get; set; }

        public static int MaxOfMRU
        {
            get { return Read("MaxOfMRU", 10); }
            set { Write("MaxOfMRU", value); }
        }

        /// <summary>The recently used workflow files, the latest first (a copy).</summary>
        public static ArrayList MRUList
        {
            get { return new ArrayList(Read("MRUList", new ArrayList())); }
            set { Write("MRUList", new ArrayList(value)); }
        }

        public static string CurrentWorkflow
        {
            get { return Read("CurrentWorkflow", ""); }
            set { Write("CurrentWorkflow", value ?? ""); }
        }

        public static string LastUsedDirectory
        {
            get { return Read("LastUsedDirectory", ""); }
            set { Write("LastUsedDirectory", value ?? ""); }
        }

        /// <summary>The folder the overlay wizard last wrote its output to.</summary>
        public static string OverlayLastUsedDirectory
        {
            get { return Read("OverlayLastUsedDirectory", ""); }
            set { Write("OverlayLastUsedDirectory", value ?? ""); }
        }

        public static int CountOfNewWorkflows
        {
            get { return Read("CountOfNewWorkflows", 0); }
            set { Write("CountOfNewWorkflows", value); }
        }

        /// <summary>
        /// Makes a workflow the current one and tells the listeners why, unless that is suppressed.
        /// The designer's changes reach the workflow list in the form it reads: the workflow the
        /// designer shows (ToBeExecuted) becomes the list's current item (CloseWorkflow), one saved
        /// before another is loaded (Edited) joins the list (OpenWorkflow).
        /// </summary>
        public static void UpdateCurrent(object sender, string workflow, WorkflowChangedType changedType)
        {
            CurrentWorkflow = workflow;
            if (changedType == WorkflowChangedType.ToBeExecuted)
                changedType = WorkflowChangedType.CloseWorkflow;
            else if (changedType == WorkflowChangedType.Edited)
                changedType = WorkflowChangedType.OpenWorkflow;
            if (!SuppressedCurrentWorkflowChanged && CurrentWorkflowChanged != null)
                CurrentWorkflowChanged(sender, new WorkflowChangedEventArgs(workflow, changedType));
        }
    }
}
