/*
 * Gives the sequence activity a designer that hides the smart tag. On mouse up, the activity
 * becomes the selected component if it was not already, and a right click opens the workflow
 * selection context menu at the mouse position.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Workflow.Activities;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.Runtime;
using System.Drawing.Design;
using System.Diagnostics;
using System.Windows.Forms;


namespace Autodesk.Gis.Map.Workflow.ComponentModel
{
    [ActivityDesignerTheme(typeof(MapSequenceActivityDesignerTheme))]
    class MapSequenceActivityDesigner : SequenceDesigner
    {
        public MapSequenceActivityDesigner()
        {

        }
        protected override bool ShowSmartTag
        {
            // Returning false hides the smart-tag glyph that the base designer would otherwise
            // show.
            get { return false; }
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Base handling runs first. The selection is then set only when the activity was not
            // already selected.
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
