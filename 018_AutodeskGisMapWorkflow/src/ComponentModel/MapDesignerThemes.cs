using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;


namespace Autodesk.Gis.Map.Workflow.ComponentModel
{
    /// <summary>
    /// Defines attributes used when drawing IfElse activities .
    /// </summary>
    /// <remarks>
    /// This theme controls the color and margins of the IfElse activity when displayed in the workflow editor
    /// </remarks>
    internal class MapIfElseActivityDesignerTheme : CompositeDesignerTheme
    {
        #region Map activity drawing attributes
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="theme">
        /// Parent theme object
        /// </param>
        public MapIfElseActivityDesignerTheme(WorkflowTheme theme)
            : base(theme)
        {
            // Vertical gradient from light yellow at the top to burlywood at the bottom, with a
            // dotted dark-blue border to set IfElse apart.
            this.BackColorStart = System.Drawing.Color.LightYellow;
            this.BackColorEnd = System.Drawing.Color.BurlyWood;
            this.BorderColor = System.Drawing.Color.DarkBlue;
            this.BorderStyle = DashStyle.Dot;
            this.ForeColor = System.Drawing.Color.DarkSlateBlue;
            this.BackgroundStyle = LinearGradientMode.Vertical;
            // A rectangle at the start and a diamond at the end mark IfElse connectors, while the
            // other themes use plain arrows.
            this.ConnectorStartCap = LineAnchor.RectangleAnchor;
            this.ConnectorEndCap = LineAnchor.DiamondAnchor;
            this.ShowDropShadow = true;
        }

        #endregion
    }

    /// <summary>
    /// Defines attributes used when drawing IfElseBranch activities .
    /// </summary>
    /// <remarks>
    /// This theme controls the color and margins of the IfElseBranch activity when displayed in the workflow editor
    /// </remarks>
    internal class MapIfElseBranchActivityDesignerTheme : CompositeDesignerTheme
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="theme">
        /// Parent theme object
        /// </param>
        public MapIfElseBranchActivityDesignerTheme(WorkflowTheme theme)
            : base(theme)
        {
            // The branch theme keeps arrow end caps and dashed light-grey borders, matching the
            // other composite themes.
            this.ShowDropShadow = true;
            this.ConnectorStartCap = LineAnchor.None;
            this.ConnectorEndCap = LineAnchor.ArrowAnchor;
            // Opaque dark green text.
            this.ForeColor = System.Drawing.Color.FromArgb(255, 0, 100, 0);
            this.BorderColor = System.Drawing.Color.FromArgb(255, 224, 224, 224);
            this.BorderStyle = DashStyle.Dash;
            this.BackColorStart = System.Drawing.Color.GhostWhite;
            this.BackColorEnd = System.Drawing.Color.LightGoldenrodYellow;
        }
    }

    /// <summary>
    /// Defines attributes used when drawing While activities .
    /// </summary>
    /// <remarks>
    /// This theme controls the color and margins of the While activity when displayed in the workflow editor
    /// </remarks>
    internal class MapWhileActivityDesignerTheme : CompositeDesignerTheme
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="theme">
        /// Parent theme object
        /// </param>
        public MapWhileActivityDesignerTheme(WorkflowTheme theme)
            : base(theme)
        {
            // All the loop and composite themes share a light-grey dashed border and dark-slate
            // text. Only the gradient colours tell them apart.
            this.ShowDropShadow = true;
            this.ConnectorStartCap = LineAnchor.None;
            this.ConnectorEndCap = LineAnchor.ArrowAnchor;
            this.ForeColor = System.Drawing.Color.DarkSlateBlue;
            this.BorderColor = System.Drawing.Color.FromArgb(255, 224, 224, 224);
            this.BorderStyle = DashStyle.Dash;
            // The end colour is assigned before the start colour. Neither depends on the other.
            this.BackColorEnd = System.Drawing.Color.FromArgb(255, 212, 215, 254);
            this.BackColorStart = System.Drawing.Color.FromArgb(255, 251, 248, 244);
            this.BackgroundStyle = LinearGradientMode.Vertical;

        }
    }

    /// <summary>
    /// Defines attributes used when drawing Parallel activities .
    /// </summary>
    /// <remarks>
    /// This theme controls the color and margins of the Parallel activity when displayed in the workflow editor
    /// </remarks>
    internal class MapParallelActivityDesignerTheme : CompositeDesignerTheme
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="theme">
        /// Parent theme object
        /// </param>
        public MapParallelActivityDesignerTheme(WorkflowTheme theme)
            : base(theme)
        {
            this.ShowDropShadow = true;
            this.ConnectorStartCap = LineAnchor.None;
            // Parallel uses no connector caps at all, unlike the other themes, which end in
            // arrows.
            this.ConnectorEndCap = LineAnchor.None;
            this.ForeColor = System.Drawing.Color.DarkSlateBlue;
            this.BorderColor = System.Drawing.Color.FromArgb(255, 224, 224, 224);
            this.BorderStyle = DashStyle.Dash;
            this.BackColorStart = System.Drawing.Color.FromArgb(255, 246, 246, 252);
            this.BackColorEnd = System.Drawing.Color.FromArgb(255, 129, 165, 148);
            this.BackgroundStyle = LinearGradientMode.Vertical;
        }
    }

    /// <summary>
    /// Defines attributes used when drawing Replicator activities .
    /// </summary>
    /// <remarks>
    /// This theme controls the color and margins of the Replicator activity when displayed in the workflow editor
    /// </remarks>
    internal class MapReplicatorActivityDesignerTheme : CompositeDesignerTheme
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="theme">
        /// Parent theme object
        /// </param>
        public MapReplicatorActivityDesignerTheme(WorkflowTheme theme)
            : base(theme)
        {
            this.ShowDropShadow = true;
            this.ConnectorStartCap = LineAnchor.None;
            this.ConnectorEndCap = LineAnchor.ArrowAnchor;
            this.ForeColor = System.Drawing.Color.DarkSlateBlue;
            this.BorderColor = System.Drawing.Color.FromArgb(255, 224, 224, 224);
            this.BorderStyle = DashStyle.Dash;
            // Gradient from near-white to a muted purple.
            this.BackColorStart = System.Drawing.Color.FromArgb(255, 252, 245, 255);
            this.BackColorEnd = System.Drawing.Color.FromArgb(255, 186, 162, 191);
            this.BackgroundStyle = LinearGradientMode.Vertical;
        }
    }

    /// <summary>
    /// Defines attributes used when drawing Sequence activities .
    /// </summary>
    /// <remarks>
    /// This theme controls the color and margins of the Sequence activity when displayed in the workflow editor
    /// </remarks>
    internal class MapSequenceActivityDesignerTheme : CompositeDesignerTheme
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="theme">
        /// Parent theme object
        /// </param>
        public MapSequenceActivityDesignerTheme(WorkflowTheme theme)
            : base(theme)
        {
            this.ShowDropShadow = true;
            this.ConnectorStartCap = LineAnchor.None;
            this.ConnectorEndCap = LineAnchor.ArrowAnchor;
            this.ForeColor = System.Drawing.Color.DarkSlateBlue;
            this.BorderColor = System.Drawing.Color.FromArgb(255, 224, 224, 224);
            this.BorderStyle = DashStyle.Dash;
            // Gradient from near-white to a tan shade.
            this.BackColorStart = System.Drawing.Color.FromArgb(255, 250, 255, 254);
            this.BackColorEnd = System.Drawing.Color.FromArgb(255, 205, 185, 156);
            this.BackgroundStyle = LinearGradientMode.Vertical;
        }
    }

    /// <summary>
    /// Defines attributes used when drawing SequentialWorkflow activities .
    /// </summary>
    /// <remarks>
    /// This theme controls the color and margins of the SequentialWorkflow activity when displayed in the workflow editor.
    /// </remarks>
    internal class MapSequentialWorkflowDesignerTheme : CompositeDesignerTheme
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="theme">
        /// Parent theme object
        /// </param>
        public MapSequentialWorkflowDesignerTheme(WorkflowTheme theme)
            : base(theme)
        {
            // attributes for the default SequentialWorkflow designer theme
            this.ShowDropShadow = true;
            // ConnectorStartCap is not set here, so it keeps the value from the base theme.
            this.ConnectorEndCap = LineAnchor.ArrowAnchor;
            this.ForeColor = System.Drawing.Color.DarkSlateBlue;
            // Opaque strong blue dotted border around the workflow root.
            this.BorderColor = System.Drawing.Color.FromArgb(255, 1, 20, 209);
            this.BorderStyle = DashStyle.Dot;
            this.BackColorStart = System.Drawing.Color.FromArgb(255, 240, 240, 245);
            this.BackColorEnd = System.Drawing.Color.FromArgb(255, 109, 129, 151);
            this.BackgroundStyle = LinearGradientMode.Vertical;

            // attributes for the default workflow designer theme
            theme.AmbientTheme.ShowDesignerBorder = true;
            theme.AmbientTheme.DrawRounded = true;
            theme.AmbientTheme.BackColor = System.Drawing.SystemColors.ControlLight;
            theme.AmbientTheme.TextQuality = TextQuality.AntiAliased;

            // set up the grid in the default workflow designer
            theme.AmbientTheme.ShowGrid = true;
            theme.AmbientTheme.GridStyle = DashStyle.DashDotDot;
            theme.AmbientTheme.GridColor = System.Drawing.Color.ForestGreen;
        }
    }
}
