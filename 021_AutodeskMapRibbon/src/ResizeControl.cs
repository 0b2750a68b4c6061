using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using Autodesk.Windows;

namespace Autodesk.Map.Ribbon
{
    /// <summary>
    /// Control for handling resizing its child.
    /// </summary>
    [TemplatePart(Name = "PART_ResizeBorder", Type = typeof(Border))]
    [TemplatePart(Name = "PART_RectStrip", Type = typeof(Rectangle))]
    internal class ResizeControl : ContentControl
    {

        #region Constructor

        /// <summary>
        /// Static constructor for initializing routed command bindings and properties.
        /// </summary>
        static ResizeControl()
        {
            // Register the command bindings for the resize control.
            StartResizeCommand = new RoutedCommand("StartResize", typeof(ResizeControl));
            // Class-level bindings let every ResizeControl handle these commands when they are
            // executed on any element inside it. The nearest ResizeControl up the tree handles
            // them first.
            CommandManager.RegisterClassCommandBinding(typeof(ResizeControl), new CommandBinding(StartResizeCommand, OnStartResize));
            UpdateSizeCommand = new RoutedCommand("UpdateSize", typeof(ResizeControl));
            CommandManager.RegisterClassCommandBinding(typeof(ResizeControl), new CommandBinding(UpdateSizeCommand, OnUpdateSize));
            EndResizeCommand = new RoutedCommand("EndResize", typeof(ResizeControl));
            CommandManager.RegisterClassCommandBinding(typeof(ResizeControl), new CommandBinding(EndResizeCommand, OnEndResize));
        }

        #endregion

        #region Resize Commands

        /// <summary>
        /// Gets the command used for initiating a resize.
        /// </summary>
        public static RoutedCommand StartResize
        {
            get { return StartResizeCommand; }
        }

        /// <summary>
        /// Gets the command used for updating a resize.
        /// </summary>
        public static RoutedCommand UpdateSize
        {
            get { return UpdateSizeCommand; }
        }
        /// <summary>
        /// Gets the command used for terminating a resize.
        /// </summary>
        public static RoutedCommand EndResize
        {
            get { return EndResizeCommand; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initiates the resize.
        /// </summary>
        private static void OnStartResize(object sender, ExecutedRoutedEventArgs args)
        {
            ResizeControl rc = sender as ResizeControl;
            // The parameter is the element that took mouse capture. Anything other than a
            // FrameworkElement is refused with an exception.
            rc.mFrameworkElement = args.Parameter as FrameworkElement;
            if (rc.mFrameworkElement == null)
            {
                throw new ArgumentException("Parameter must be a Framework Element");
            }
            // Lifts any height cap so the drag can grow the control without limit.
            rc.MaxHeight = Double.PositiveInfinity;
            // Points are taken in screen coordinates because the element moves as the control
            // resizes; element-relative positions would drift during the drag.
            rc.mResizeOrigin = rc.mFrameworkElement.PointToScreen(Mouse.GetPosition(rc.mFrameworkElement));
            // These actual sizes are the baseline. Every update adds the total drag distance to
            // them, not just the last step.
            rc.mOriginalWidth = rc.ActualWidth;
            rc.mOriginalHeight = rc.ActualHeight;
            // Marking the command handled keeps an outer ResizeControl from also resizing.
            args.Handled = true;
        }

        /// <summary>
        /// Updates the sizing during a resize.
        /// </summary>
        private static void OnUpdateSize(object sender, ExecutedRoutedEventArgs args)
        {
            ResizeControl rc = sender as ResizeControl;

            // Moves with no resize in progress are ignored.
            if (rc.mFrameworkElement != null)
            {
                Point currentPoint = rc.mFrameworkElement.PointToScreen(Mouse.GetPosition(rc.mFrameworkElement));
                double deltaWidth = 0, deltaHeight = 0;

                deltaWidth = currentPoint.X - rc.mResizeOrigin.X;
                deltaHeight = currentPoint.Y - rc.mResizeOrigin.Y;
                // Example: width 200 at start, pointer from x 500 to x 460 gives width 160.
                // Dragging left past x 300 clamps the width at 0.
                rc.Width = Math.Max(0, rc.mOriginalWidth + deltaWidth);
                rc.Height = Math.Max(0, rc.mOriginalHeight + deltaHeight);
            }

            args.Handled = true;
        }

        /// <summary>
        /// Called when a resize is complete.
        /// </summary>
        private static void OnEndResize(object sender, ExecutedRoutedEventArgs args)
        {
            ResizeControl rc = sender as ResizeControl;

            if (rc.mFrameworkElement != null)
            {
                // Clearing the element ends the resize, so later mouse moves change nothing.
                rc.mFrameworkElement = null;
            }

            args.Handled = true;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Main initialization override, grabbing important child items from the template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Either part may be missing from the template. The field is then null and
            // InteriorHeight counts it as zero.
            mBorder = Template.FindName("PART_ResizeBorder", this) as Border;

            mRectStrip = Template.FindName("PART_RectStrip", this) as Rectangle;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The total vertical offset taken by the border and the rectangle strip.
        /// </summary>
        internal double InteriorHeight
        {
            get
            {
                // Example: a border of 1 top and 1 bottom with a strip 6 high gives 8.
                double offset = 0;
                if (mBorder != null)
                {
                    offset += mBorder.BorderThickness.Top;
                    offset += mBorder.BorderThickness.Bottom;
                }
                if (mRectStrip != null)
                {
                    offset += mRectStrip.ActualHeight;
                }
                return offset;
            }
        }
        #endregion

        #region Fields

        // Element to be resized.
        private FrameworkElement mFrameworkElement;

        // Origin point of resize operation.
        private Point mResizeOrigin;

        // Original dimensions, before the resize operation.
        private double mOriginalWidth, mOriginalHeight;

        // Border part of the template.
        private Border mBorder;

        // Rectangle strip part of the template.
        private Rectangle mRectStrip;

        private static RoutedCommand StartResizeCommand;
        private static RoutedCommand UpdateSizeCommand;
        private static RoutedCommand EndResizeCommand;
        #endregion
    }


    /// <summary>
    /// Container class that routes mouse input to the resize commands.
    /// </summary>
    internal class ResizeControlGrid : Grid
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ResizeControlGrid() :
            base()
        {
        }

        #region Overrides

        /// <summary>
        /// Raises the MouseLeftButtonDown event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // Only a single click starts a resize; the second press of a double-click does not.
            if (e.ClickCount == 1)
            {
                FrameworkElement el = e.Source as FrameworkElement;
                if (el != null)
                {
                    // Capture keeps move and button-up events coming to this element after the
                    // pointer leaves it. The element is also passed as the resize parameter.
                    el.CaptureMouse();
                    ResizeControl.StartResize.Execute(el, el);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Raises the MouseLeftButtonUp event.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            FrameworkElement el = e.Source as FrameworkElement;
            // Only the element holding capture ends a resize, so a button-up on any other element
            // is ignored.
            if (el != null && el.IsMouseCaptured)
            {
                ResizeControl.EndResize.Execute(null, el);
                el.ReleaseMouseCapture();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Raises the MouseMove event.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            FrameworkElement el = e.Source as FrameworkElement;
            if (el != null)
            {
                // Sent on every move. ResizeControl ignores it unless a resize is active.
                ResizeControl.UpdateSize.Execute(null, el);
                e.Handled = true;
            }
        }

        #endregion
    }
}
