using System;
using System.Windows;

namespace Autodesk.Gis.Map.Workflow.HostService
{
    /// <summary>A workflow's file (or new name) and title, as the designer host reports them.</summary>
    public class WorkflowDesignEventArgs : EventArgs
    {
        public WorkflowDesignEventArgs(string fileOrName, string title)
        {
            FileOrName = fileOrName;
            Title = title;
        }

        public string FileOrName { get; }
        public string Title { get; }
    }

    /// <summary>Shows a workflow read-only in a window of its own (the designer host without its file and run buttons).</summary>
    public class WorkflowHostService
    {
        private static WorkflowHostService instance;

        public static WorkflowHostService GetInstance()
        {
            if (instance == null)
                instance = new WorkflowHostService();
            return instance;
        }

        /// <summary>Fills the window with a designer host showing the workflow file, and shows it modal.</summary>
        public void PreviewWorkflow(Window window, string file)
        {
            WorkflowHost host = new WorkflowHost(IntPtr.Zero);
            host.Initialize(IntPtr.Zero);
            host.EnableToolBoxButtons(false);
            host.LoadWorkflowForPreview(file);
            window.Content = host;
            window.ShowDialog();
        }
    }
}
