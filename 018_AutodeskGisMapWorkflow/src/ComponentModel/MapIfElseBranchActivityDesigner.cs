/*
 * Gives each if/else branch a custom designer that hides the smart tag and can only be parented
 * under an IfElseActivity. On mouse up, the branch becomes the selected component if it was not
 * already, and a right click opens the workflow selection context menu.
 */
using System;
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
    class MapIfElseBranchActivityDesigner : SequentialActivityDesigner
    {
        public MapIfElseBranchActivityDesigner()
        {

        }
        protected override bool ShowSmartTag
        {
            get { return false; }
        }
        /// <summary>
        /// A null parent throws ArgumentNullException. Otherwise the parent's activity must be an
        /// IfElseActivity and the base check must also agree.
        /// </summary>
        public override bool CanBeParentedTo(CompositeActivityDesigner parentActivityDesigner)
        {
            if (parentActivityDesigner == null)
                throw new ArgumentNullException("parentActivity");

            return ((parentActivityDesigner.Activity is IfElseActivity) && base.CanBeParentedTo(parentActivityDesigner));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Base handling runs first. The selection and context menu then apply only when the
            // branch was not already selected.
            base.OnMouseUp(e);

            ISelectionService selectionService = GetService(typeof(ISelectionService)) as ISelectionService;
            if (!selectionService.GetComponentSelected(Activity))
            {
                // The branch becomes the only selected component. A right click on an already
                // selected branch shows no menu from here.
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
