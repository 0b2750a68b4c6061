/*
 * Gives the parallel activity a custom designer whose branches must be exactly SequenceActivity,
 * and which creates a new SequenceActivity when a branch is added. The smart tag is hidden. On
 * mouse up, the activity becomes the selected component if it was not already, and a right click
 * opens the workflow selection context menu.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Workflow.Activities;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Compiler;

namespace Autodesk.Gis.Map.Workflow.ComponentModel
{
    [ActivityDesignerTheme(typeof(MapParallelActivityDesignerTheme))]
    class MapParallelActivityDesigner : ParallelActivityDesigner
    {

        public MapParallelActivityDesigner()
        {

        }
        protected override bool ShowSmartTag
        {
            get { return false; }
        }
        /// <summary>
        /// Uses an exact type comparison, so subclasses of SequenceActivity are rejected as well as
        /// any other type. An empty list goes on to the base check.
        /// </summary>
        public override bool CanInsertActivities(HitTestInfo insertLocation, ReadOnlyCollection<Activity> activitiesToInsert)
        {
            foreach (Activity activity in activitiesToInsert)
            {
                if (activity.GetType() != typeof(SequenceActivity))
                    return false;
            }
            return base.CanInsertActivities(insertLocation, activitiesToInsert);
        }
        /// <summary>
        /// New branches always pass the exact-type rule in CanInsertActivities.
        /// </summary>
        protected override CompositeActivity OnCreateNewBranch()
        {
            return new SequenceActivity();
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
