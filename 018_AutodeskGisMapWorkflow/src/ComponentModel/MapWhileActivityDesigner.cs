/*
 * Gives the while activity a designer that takes at most one child while it is the active view.
 * When expanded, it enlarges its layout and draws a loop-back arrow from the bottom of the
 * activity, up its right side, to the image or title. GetConnectors shortens the last connector so
 * the painted loop line meets it. OnLayoutSize reserves the extra space the arrow needs, and
 * OnPaint draws inside that space. On mouse up, the activity becomes the selected component if it
 * was not already, and a right click opens the selection context menu.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Workflow.Activities;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;

namespace Autodesk.Gis.Map.Workflow.ComponentModel
{
    /// <summary>
    /// The attribute ties this designer to the named theme class; the layout and paint overrides
    /// read it back as a CompositeDesignerTheme.
    /// </summary>
    [ActivityDesignerTheme(typeof(MapWhileActivityDesignerTheme))]
    class MapWhileActivityDesigner : SequentialActivityDesigner
    {
        protected override bool ShowSmartTag
        {
            get { return false; }
        }
        public override bool CanInsertActivities(HitTestInfo insertLocation, ReadOnlyCollection<Activity> activitiesToInsert)
        {
            // A child is refused only when this designer is the one shown in the active view and
            // already holds a child designer. In every other case the base check decides.
            if (this == base.ActiveView.AssociatedDesigner && ContainedDesigners.Count > 0)
                return false;
            return base.CanInsertActivities(insertLocation, activitiesToInsert);
        }
        protected override Rectangle[] GetConnectors()
        {
            // Example: with ConnectorSize.Height 30, the last connector loses 10 pixels, ending
            // where OnPaint starts its loop line at Bottom - 30/3. Without a composite theme,
            // nothing is subtracted. A collapsed designer or an empty array is returned unchanged.
            Rectangle[] connectors = base.GetConnectors();
            CompositeDesignerTheme theme = base.DesignerTheme as CompositeDesignerTheme;
            if (Expanded && connectors.GetLength(0) > 0)
                connectors[connectors.GetLength(0) - 1].Height -= (theme != null ? theme.ConnectorSize.Height : 0) / 3;
            return connectors;
        }
        protected override void Initialize(Activity activity)
        {
            base.Initialize(activity);
            // The literal is assigned as it stands, without a resource lookup.
            HelpText = "DropActivityHere";
        }
        protected override Size OnLayoutSize(ActivityDesignerLayoutEventArgs e)
        {
            // Example: a base size of 200x100 with ConnectorSize 20x30 becomes 240x130 when
            // expanded. The extra width leaves room on the right for the loop-back line, and the
            // extra height leaves room below it.
            Size size = base.OnLayoutSize(e);
            CompositeDesignerTheme theme = e.DesignerTheme as CompositeDesignerTheme;
            if (theme != null && this.Expanded)
            {
                size.Width += 2 * theme.ConnectorSize.Width;
                size.Height += theme.ConnectorSize.Height;
            }
            return size;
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

        protected override void OnPaint(ActivityDesignerPaintEventArgs e)
        {
            base.OnPaint(e);
            if (Expanded)
            {
                CompositeDesignerTheme theme = e.DesignerTheme as CompositeDesignerTheme;
                if (theme != null)
                {
                    Rectangle bounds = this.Bounds;
                    Rectangle templateFrameBounds = this.TextRectangle;
                    Rectangle imageBounds = this.ImageRectangle;
                    Point startPoint = Point.Empty;
                    // The arrow's target is chosen in this order: just right of the image, just
                    // right of the text, or near the top centre of the bounds. In each case it is
                    // offset by half the ambient margin width.
                    if (!imageBounds.IsEmpty)
                    {
                        startPoint = new Point(imageBounds.Right + (e.AmbientTheme.Margin.Width / 2), imageBounds.Top + (imageBounds.Height / 2));
                    }
                    else if (!templateFrameBounds.IsEmpty)
                    {
                        startPoint = new Point(templateFrameBounds.Right + (e.AmbientTheme.Margin.Width / 2), templateFrameBounds.Top + (templateFrameBounds.Height / 2));
                    }
                    else
                    {
                        startPoint = new Point(bounds.Left + (bounds.Width / 2) + (e.AmbientTheme.Margin.Width / 2), bounds.Top + (e.AmbientTheme.Margin.Height / 2));

                    }
                    // The path starts at the bottom centre, a third of a connector height above
                    // the bottom, runs right to a third of a connector width inside the right
                    // edge, goes up to the target's height, then goes left to the target, where
                    // the arrowhead is drawn.
                    Point[] connectorPoints = new Point[]{
                    new Point(bounds.Left + (bounds.Width / 2), bounds.Bottom - (theme.ConnectorSize.Height/3)),
                    new Point(bounds.Right - (theme.ConnectorSize.Width/3), bounds.Bottom - (theme.ConnectorSize.Height/3)),
                    new Point(bounds.Right - (theme.ConnectorSize.Width/3), startPoint.Y),
                    new Point(startPoint.X, startPoint.Y)
                };
                    DrawConnectors(e.Graphics, theme.ForegroundPen, connectorPoints, LineAnchor.None, LineAnchor.ArrowAnchor);

                    // A plain segment joins the loop's first point to the bottom edge, covering
                    // the length that GetConnectors trimmed from the last connector.
                    Point[] lastConnector = new Point[] { connectorPoints[0], new Point(bounds.Left + (bounds.Width / 2), bounds.Bottom) };
                    DrawConnectors(e.Graphics, theme.ForegroundPen, lastConnector, LineAnchor.None, LineAnchor.None);
                }
            }
        }

    }
}
