/*
 * Gives the replicator activity a sequence-style designer that accepts a drop only while it holds
 * no enabled child and the drop is a single activity. As a result it carries at most one enabled
 * child. On mouse up, it becomes the selected component if it was not already, and a right click
 * opens the workflow selection context menu.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.Activities;
using System.Windows.Forms;


namespace Autodesk.Gis.Map.Workflow.ComponentModel
{
    [ActivityDesignerTheme(typeof(MapReplicatorActivityDesignerTheme))]
    class MapReplicatorActivityDesigner : SequenceDesigner
    {
        public MapReplicatorActivityDesigner()
        {

        }
        public override bool CanInsertActivities(HitTestInfo insertLocation, ReadOnlyCollection<Activity> activitiesToInsert)
        {
            // Example: a replicator that already has one enabled child refuses any drop. An empty
            // one refuses a drop of two activities but sends a drop of one to the base check.
            CompositeActivity activity = Activity as CompositeActivity;
            if ((activity != null) && (activity.EnabledActivities.Count > 0))
                return false;

            if (activitiesToInsert.Count > 1)
                return false;
            return base.CanInsertActivities(insertLocation, activitiesToInsert);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Base handling runs first. The selection and context menu then apply only when the
            // activity was not already selected.
            base.OnMouseUp(e);

            ISelectionService selectionService = GetService(typeof(ISelectionService)) as ISelectionService;
            if (!selectionService.GetComponentSelected(Activity))
            {
                // The activity becomes the only selected component. A right click on an already
                // selected activity shows no menu from here.
                selectionService.SetSelectedComponents(new List<Activity> { Activity } as ICollection);

                // show the context menu
                if (e.Button == MouseButtons.Right)
                {
                    IMenuCommandService menuService = GetService(typeof(IMenuCommandService)) as IMenuCommandService;
                    menuService.ShowContextMenu(WorkflowMenuCommands.SelectionMenu, e.X, e.Y);
                }
            }
        }
    }
}
