/*
 * Exercises two services of the workflow designer host: a read-only save prompt loaded from a task
 * dialog resource and answered by a background responder, and the static workflow storage, which
 * raises a change event on each update. The second test works on process-wide static state. It
 * therefore saves the current workflow, then removes its listener and restores that workflow in a
 * finally block, so a failed update cannot leak into other tests.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using AcMapRibbonWrapper;
using Autodesk.Windows;
using Xunit;
using static ScientificComputing.Tests.Dialogs;

namespace ScientificComputing.Tests.WorkflowHost
{
    /// <summary>
    /// What the workflow designer host (015, WPF: not run here) goes through: the read-only file
    /// prompt of its save, and the workflow settings between it and the ribbon's workflow list (021).
    /// </summary>
    public class WorkflowHostServicesTests
    {
        [Fact]
        public void ReadOnlyFilePromptGivesThePressedButton()
        {
            TaskDialog dialog = TaskDialog.CreateFromFile(new Uri("/Autodesk.Map.TaskDialogs;component/TaskDialogs.xaml", UriKind.Relative), "Workflow.OverWriteReadOnlyFileSave", null);
            // The responder is started before Show, which does not return until the dialog is
            // answered; it finds the dialog's form by its title and clicks Save As.
            Thread user = Respond(Tuple.Create<Func<Form, bool>, Action<Form>>(f => f.Text == "Workflow.OverWriteReadOnlyFileSave", f => Click(f, "Save As")));
            int pressed = dialog.Show();
            WaitFor(user);
            Assert.Equal(1002, pressed);
        }

        [Fact]
        public void DesignersWorkflowReachesTheListAsItsCurrentOrRecentItem()
        {
            string old = WorkflowCmdStorage.CurrentWorkflow;
            List<string> heard = new List<string>();
            OnCurrentWorkflowChanged listener = (sender, e) => heard.Add(e.ChangedType + " " + e.NewValue);
            WorkflowCmdStorage.CurrentWorkflowChanged += listener;
            try
            {
                WorkflowCmdStorage.UpdateCurrent(this, "", WorkflowChangedType.ToBeExecuted);
                WorkflowCmdStorage.UpdateCurrent(this, "a.xoml", WorkflowChangedType.Edited);
                WorkflowCmdStorage.UpdateCurrent(this, "b.xoml", WorkflowChangedType.None);
            }
            finally
            {
                WorkflowCmdStorage.CurrentWorkflowChanged -= listener;
                WorkflowCmdStorage.CurrentWorkflow = old;
            }
            // Expected trace: an empty path sent as ToBeExecuted is heard as CloseWorkflow with an
            // empty value, Edited is heard as OpenWorkflow, and None passes through unchanged.
            Assert.Equal(new[] { "CloseWorkflow ", "OpenWorkflow a.xoml", "None b.xoml" }, heard);
        }
    }
}
