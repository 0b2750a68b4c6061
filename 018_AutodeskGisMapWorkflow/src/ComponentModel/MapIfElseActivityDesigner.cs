/*
 * Gives the if/else activity a custom designer that accepts only IfElseBranchActivity children and
 * refuses any removal or outward move that would leave fewer than one branch. Adding a branch
 * creates a new IfElseBranchActivity. On mouse up, the activity becomes the selected component if
 * it was not already, and a right click opens the workflow selection context menu. Painting first
 * runs the base designer, then draws filled diamond markers in the top and bottom connector bands
 * while the designer is expanded, holds branches and is the active view.
 */
using System;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.Activities;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;


namespace Autodesk.Gis.Map.Workflow.ComponentModel
{
    /// <summary>
    /// The attribute ties this designer to the named theme class; OnPaint reads it back through
    /// e.DesignerTheme and draws its diamonds only when that theme is a CompositeDesignerTheme.
    /// </summary>
    [ActivityDesignerTheme(typeof(MapIfElseActivityDesignerTheme))]
    class MapIfElseActivityDesigner : ParallelActivityDesigner
    {
        public MapIfElseActivityDesigner()
        {

        }

        /// <summary>
        /// Returning false hides the smart-tag glyph that the base designer would otherwise show.
        /// </summary>
        protected override bool ShowSmartTag
        {
            get { return false; }
        }
        /// <summary>
        /// A single item that is not an IfElseBranchActivity (or a subclass, since this is an "is"
        /// test) rejects the whole drop. An empty list passes straight to the base check.
        /// </summary>
        public override bool CanInsertActivities(HitTestInfo insertLocation, ReadOnlyCollection<Activity> activitiesToInsert)
        {
            foreach (Activity activity in activitiesToInsert)
            {
                if (!(activity is IfElseBranchActivity))
                    return false;
            }
            return base.CanInsertActivities(insertLocation, activitiesToInsert);
        }
        //
        // Summary:
        //     Specifies whether the specified activities can be moved to the location specified.
        //
        // Parameters:
        //   moveLocation:
        //     The new location to move the activity.
        //
        //   activitiesToMove:
        //     The activities to move.
        //
        // Returns:
        //     true if the specified activities can be moved to the location specified; otherwise,
        //     false.
        public override bool CanMoveActivities(HitTestInfo moveLocation, ReadOnlyCollection<Activity> activitiesToMove)
        {
            // Example: with 2 branches and 2 being moved, 2 - 2 = 0 < 1, so the move is refused
            // unless the target designer is this one, as when branches are reordered in place. A
            // null location falls through to the base check.
            if ((ContainedDesigners.Count - activitiesToMove.Count) < 1)
            {
                //need one branch to be present in IfElse at all times
                if (moveLocation != null && moveLocation.AssociatedDesigner != this)
                    return false;
            }
            return base.CanMoveActivities(moveLocation, activitiesToMove);
        }
        //
        // Summary:
        //     Specifies whether the selected activities can be removed.
        //
        // Parameters:
        //   activitiesToRemove:
        //     The activities to remove.
        //
        // Returns:
        //     true if the activities selected can be removed; otherwise, false.
        public override bool CanRemoveActivities(ReadOnlyCollection<Activity> activitiesToRemove)
        {
            // Example: with 3 branches, removing 2 leaves 1 and goes on to the base check, while
            // removing all 3 leaves 0 and is refused.
            if ((ContainedDesigners.Count - activitiesToRemove.Count) < 1)
            {
                //need one branch to be present in IfElse at all times
                return false;
            }
            return base.CanRemoveActivities(activitiesToRemove);
        }

        #region Protected Members, Paint, Mouseevents etc
        /// <summary>
        /// Builds a closed diamond whose corners sit at the midpoints of the rectangle's four
        /// edges. Right - 1 and Bottom - 1 keep the outline inside the rectangle. Example:
        /// (0,0,10,8) gives (5,0), (9,4), (5,7), (0,4), with the first point repeated to close the
        /// shape.
        /// </summary>
        private GraphicsPath GetDiamondPath(Rectangle rectangle)
        {
            Point[] points = new Point[]{
                                            new Point(rectangle.Left + rectangle.Width/2, rectangle.Top),
                                            new Point(rectangle.Right - 1, rectangle.Top + rectangle.Height/2),
                                            new Point(rectangle.Left + rectangle.Width/2, rectangle.Bottom - 1),
                                            new Point(rectangle.Left, rectangle.Top + rectangle.Height/2),
                                            new Point(rectangle.Left + rectangle.Width/2, rectangle.Top)};
            GraphicsPath path = new GraphicsPath();
            path.AddLines(points);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// The base designer calls this when the user adds a branch, so new branches always satisfy
        /// the CanInsertActivities rule.
        /// </summary>
        protected override CompositeActivity OnCreateNewBranch()
        {
            return new IfElseBranchActivity();
        }
        
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Base handling runs first. The selection is then set only if the activity was not
            // already selected.
            base.OnMouseUp(e);

            ISelectionService selectionService = GetService(typeof(ISelectionService)) as ISelectionService;
            if (!selectionService.GetComponentSelected(Activity))
            {
                // The activity becomes the only selected component. The context menu below opens
                // only on this selecting click, so a right click on an activity that is already
                // selected shows no menu from here.
                selectionService.SetSelectedComponents(new List<Activity> { Activity } as ICollection);

                // show the context menu
                if (e.Button == MouseButtons.Right)
                {
                    IMenuCommandService menuService = GetService(typeof(IMenuCommandService)) as IMenuCommandService;
                    // The menu opens at the mouse coordinates of the event.
                    menuService.ShowContextMenu(WorkflowMenuCommands.SelectionMenu, e.X, e.Y);
                }
            }
        }

        protected override void OnPaint(ActivityDesignerPaintEventArgs e)
        {
            base.OnPaint(e);
            // Markers are drawn only when the designer is expanded, has at least one branch, and
            // is the designer shown in the active view.
            if (Expanded && base.ContainedDesigners.Count != 0 && this == ActiveView.AssociatedDesigner)
            {
                CompositeDesignerTheme theme1 = e.DesignerTheme as CompositeDesignerTheme;
                if (theme1 != null)
                {
                    Rectangle bounds = this.Bounds;
                    Rectangle imageBounds = this.ImageRectangle;
                    Rectangle connectorBounds = Rectangle.Empty;
                    // Example: with ConnectorSize.Height 20 and ambient margin height 2, the width
                    // is 20 - 8 + 1 = 13 and the height is 12. X centres the diamond horizontally,
                    // and Y adds (20 - 12) / 2 = 4 below the title.
                    connectorBounds.Width = theme1.ConnectorSize.Height - (4 * e.AmbientTheme.Margin.Height) + 1;
                    connectorBounds.Height = connectorBounds.Width - 1;
                    connectorBounds.X = bounds.Left + (bounds.Width / 2) - (connectorBounds.Width / 2);
                    connectorBounds.Y = bounds.Top + base.TitleHeight + ((theme1.ConnectorSize.Height - connectorBounds.Height) / 2);
                    // The path is disposed after use. It is filled before it is outlined, so the
                    // outline stays visible on top.
                    using (GraphicsPath diamondPath = GetDiamondPath(connectorBounds))
                    {
                        e.Graphics.FillPath(theme1.ForegroundBrush, diamondPath);
                        e.Graphics.DrawPath(theme1.ForegroundPen, diamondPath);
                    }
                    // The second diamond is centred the same way inside the last
                    // ConnectorSize.Height band above the bottom of the bounds.
                    connectorBounds.Y = bounds.Bottom - theme1.ConnectorSize.Height + ((theme1.ConnectorSize.Height - connectorBounds.Height) / 2);
                    using (GraphicsPath diamondPath = GetDiamondPath(connectorBounds))
                    {
                        e.Graphics.FillPath(theme1.ForegroundBrush, diamondPath);
                        e.Graphics.DrawPath(theme1.ForegroundPen, diamondPath);
                    }
                }
            }
        }

        #endregion

    }
}
