/*
 * Draws the small action icons on a workflow step's card. The base class keeps the step and a
 * fixed rectangle. OnPaint decides whether the glyph shows, sets up an inset rectangle, an
 * anti-aliased dark pen and smoothing, then calls the subclass's Draw. Each subclass reads the
 * step's current state (PromptAtRuntime, Enabled, missing required inputs) at paint time, so every
 * repaint shows the state as it is then.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Workflow.ComponentModel.Design;

namespace Autodesk.Gis.Map.Workflow.ComponentModel
{
    /// <summary>
    /// An action glyph of a step's card, drawn in its strip while the mouse is over the card
    /// (the card's designer handles the clicks).
    /// </summary>
    public abstract class MapActionGlyph : DesignerGlyph
    {
        /// <summary>
        /// Subclasses read this step's state each time they paint.
        /// </summary>
        protected readonly MapSequence activity;
        private readonly Rectangle bounds;

        protected MapActionGlyph(MapSequence activity, Rectangle bounds)
        {
            this.activity = activity;
            this.bounds = bounds;
        }

        /// <summary>
        /// Both arguments are ignored: the rectangle given at construction is returned as is.
        /// </summary>
        public override Rectangle GetBounds(ActivityDesigner designer, bool activated)
        {
            return bounds;
        }

        protected override void OnPaint(Graphics graphics, bool activated, AmbientTheme ambientTheme, ActivityDesigner designer)
        {
            DefaultMapActivityDesigner card = designer as DefaultMapActivityDesigner;
            // The mouse-over check applies only under a DefaultMapActivityDesigner. Under any
            // other designer, card is null and the glyph is always drawn.
            if (card != null && !card.IsMouseIn && !AlwaysShown)
                return;
            // Leaves a 3-pixel margin on each side. For example, bounds of (0,0,16,16) give r =
            // (3,3,10,10).
            Rectangle r = Rectangle.Inflate(bounds, -3, -3);
            SmoothingMode mode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (Pen pen = new Pen(Color.FromArgb(60, 60, 60), 1.5f))
                Draw(graphics, r, pen);
            // Puts back the caller's smoothing mode so later painting on the same Graphics is not
            // changed.
            graphics.SmoothingMode = mode;
        }

        /// <summary>Whether the glyph shows without the mouse over the card.</summary>
        protected virtual bool AlwaysShown
        {
            get { return false; }
        }

        protected abstract void Draw(Graphics graphics, Rectangle r, Pen pen);
    }

    /// <summary>Edits the parameters: a pencil.</summary>
    public class ShowInputGlyph : MapActionGlyph
    {
        public ShowInputGlyph(MapSequence activity, Rectangle bounds) : base(activity, bounds) { }

        protected override void Draw(Graphics graphics, Rectangle r, Pen pen)
        {
            // The pencil is a diagonal from bottom-left to top-right. The next line adds a base
            // one third of the width long, which is 3 px for a width of 10.
            graphics.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Top);
            graphics.DrawLine(pen, r.Left, r.Bottom, r.Left + r.Width / 3, r.Bottom);
        }
    }

    /// <summary>Deletes the step: a cross.</summary>
    public class DeleteGlyph : MapActionGlyph
    {
        public DeleteGlyph(MapSequence activity, Rectangle bounds) : base(activity, bounds) { }

        protected override void Draw(Graphics graphics, Rectangle r, Pen pen)
        {
            graphics.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom);
            graphics.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Top);
        }
    }

    /// <summary>Prompts for the parameters at run time: a question mark, filled while set.</summary>
    public class PromptAtRuntimeGlyph : MapActionGlyph
    {
        public PromptAtRuntimeGlyph(MapSequence activity, Rectangle bounds) : base(activity, bounds) { }

        protected override void Draw(Graphics graphics, Rectangle r, Pen pen)
        {
            // The fill goes first so the outline drawn next stays on top of it.
            if (activity.PromptAtRuntime)
                graphics.FillEllipse(Brushes.LightSteelBlue, r);
            graphics.DrawEllipse(pen, r);
            // The glyph's height is 60% of the rectangle's height, which is 6 px for a height of
            // 10.
            using (Font font = new Font(FontFamily.GenericSansSerif, r.Height * 0.6f, FontStyle.Bold, GraphicsUnit.Pixel))
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                graphics.DrawString("?", font, Brushes.Black, r, format);
        }
    }

    /// <summary>Enables or disables the step: a circle, struck through while disabled.</summary>
    public class EnableDisableGlyph : MapActionGlyph
    {
        public EnableDisableGlyph(MapSequence activity, Rectangle bounds) : base(activity, bounds) { }

        protected override void Draw(Graphics graphics, Rectangle r, Pen pen)
        {
            graphics.DrawEllipse(pen, r);
            if (!activity.Enabled)
                graphics.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Top);
        }
    }

    /// <summary>The step's validation state: a red mark while a required input has no value, always shown.</summary>
    public class ValidateGlyph : MapActionGlyph
    {
        public ValidateGlyph(MapSequence activity, Rectangle bounds) : base(activity, bounds) { }

        protected override bool AlwaysShown
        {
            get { return true; }
        }

        protected override void Draw(Graphics graphics, Rectangle r, Pen pen)
        {
            // With no missing required input nothing is drawn, so the always-shown glyph is then
            // invisible.
            if (Services.ActivityHelper.GetMissingRequiredParamInfo(activity).Count == 0)
                return;
            graphics.FillEllipse(Brushes.Firebrick, r);
            // The white exclamation stroke runs from top+2 to bottom-4 at the centre. With r =
            // (3,3,10,10) that is x 8, y 5 to 9.
            graphics.DrawLine(Pens.White, r.Left + r.Width / 2, r.Top + 2, r.Left + r.Width / 2, r.Bottom - 4);
            // The dot leaves a 2-pixel gap below the stroke. With r = (3,3,10,10) it spans y 11 to
            // 12.
            graphics.DrawLine(Pens.White, r.Left + r.Width / 2, r.Bottom - 2, r.Left + r.Width / 2, r.Bottom - 1);
        }
    }
}
