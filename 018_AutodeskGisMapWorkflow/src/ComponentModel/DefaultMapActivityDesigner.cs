/*
 * Draws the workflow designer box for a MapSequence activity and handles the mouse over it. The
 * box holds a gradient frame with an icon, a bold title, one row per display parameter and an
 * optional display image, and a glyph strip on its right that is painted only while the mouse is
 * over it. Initialize links the designer to its MapSequence. Layout takes its height from
 * DisplayHeight, and OnPaint derives FrameRect from Bounds. The glyph rectangles are computed from
 * Bounds, and Glyphs, ShowTooltip and OnMouseDoubleClick all use them, so hit tests match where
 * the glyphs sit. Mouse enter and leave flip mouseIn and relayout. Mouse moves rewrite the
 * activity's Description as hover text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Windows.Forms;
using System.IO;
using System.Data;
using Autodesk.Gis.Map.Workflow.Services;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Text;
using Autodesk.Gis.Map.Workflow.Resource;
using System.Xml.Serialization;

namespace Autodesk.Gis.Map.Workflow.ComponentModel
{
    /// <summary>
    /// DefaultMapActivityDesigner is the default ActivityDesigner for a 
    /// map activity.
    /// </summary>
    [Serializable]
    [ActivityDesignerThemeAttribute(typeof(DefaultMapActivityDesignerTheme))]
    public class DefaultMapActivityDesigner : ActivityDesigner, IMapActivityDesigner
    {
        /// <summary>
        /// Set in Initialize only when the hosted activity is a MapSequence; otherwise it stays
        /// null. DisplayHeight and the later steps of OnPaint read it directly, so they expect it
        /// to be set.
        /// </summary>
        protected MapSequence mapSequence = null;
        protected Image animatedImage = null;
        protected bool canBeAnimated = false;
        
        /// <summary>
        /// Layout constants, all in pixels. The derived values below depend on them, so changing
        /// one shifts every rectangle computed from it.
        /// </summary>
        public static readonly int FrameMargin = 5;
        private static readonly int TitleIconSize = 16;
        private static readonly int TitleIconInterval = 3;
        public static readonly int ValidateGlyphImageSize = 16;
        public static readonly int StatusGlyphImageSize = 16;
        private static readonly int TextHeight = 13;
        private static readonly int TitleTextHeight = 16;
        private static readonly int MaxTextWidth = 200;
        /// <summary>
        /// Room for two text rows: 2 * 13 = 26.
        /// </summary>
        private static readonly int MinTextAreaHeight = 2 * TextHeight;
        private static readonly int MaxImageHeight = 30;
        public static readonly int GlyphRectWidth = 20;
        public static readonly int GlyphImageSize = 16;
        /// <summary>
        /// Centers a 16 px glyph in the 20 px strip: (20 - 16) / 2 = 2 px on each side.
        /// </summary>
        public static readonly int GlyphInterval = (GlyphRectWidth - GlyphImageSize) / 2;

        /// <summary>
        /// Four stacked glyphs with a gap above each and one below the last: 16 * 4 + 2 * 5 = 74.
        /// </summary>
        public static readonly int MinGlyphRectHeight = GlyphImageSize * 4 + GlyphInterval * 5;
        /// <summary>
        /// 26 + 5 = 31, the smallest height DisplayHeight will return.
        /// </summary>
        private static readonly int MinFrameHeight = MinTextAreaHeight + 
            FrameMargin;
        /// <summary>
        /// Fixed designer width: 2*5 + 16 + 3 + 200 + 16 + 20 = 265. That covers margins, title
        /// icon, gap, text column, validate glyph column and glyph strip.
        /// </summary>
        private static readonly int FrameWidth = 2 * FrameMargin +
            TitleIconSize + TitleIconInterval + MaxTextWidth +
            ValidateGlyphImageSize + GlyphRectWidth;

        /// <summary>
        /// Base font for drawing. The title uses it in bold, and DrawText derives regular and bold
        /// fonts one point smaller from it.
        /// </summary>
        private Font _font = new Font("Calibri", 9);
        private Font TextFont
        {
            get
            {
                return this._font;
            }
            set
            {
                this._font = value;
            }
        }
        /// <summary>
        /// The colors are assigned in the constructor. BaseColor and LightingColor are the normal
        /// frame gradient, and MouseInColor is the end color of the hover gradient.
        /// </summary>
        private Color _baseColor;
        private Color BaseColor
        {
            get { return _baseColor; }
            set { _baseColor = value; }
        }
        private Color _lightingColor;
        private Color LightingColor
        {
            get { return _lightingColor; }
            set { _lightingColor = value; }
        }
        private Color _mouseInColor;
        private Color MouseInColor
        {
            get
            {
                return _mouseInColor;
            }
            set
            {
                _mouseInColor = value;
            }
        }
        private Color _textColor;
        private Color TextColor
        {
            get
            {
                return _textColor;
            }
            set
            {
                _textColor = value;
            }
        }

        /// <summary>
        /// Fill color of the glyph strip, which DrawGlyphRect paints when the mouse is over the
        /// box.
        /// </summary>
        private Color _glyphBackgroundColor;
        private Color GlyphBackgroundColor
        {
            get
            {
                return _glyphBackgroundColor;
            }
            set
            {
                _glyphBackgroundColor = value;
            }
        }

        /// <summary>
        /// Set by OnMouseEnter and cleared by OnMouseLeave. OnPaint reads it to choose the hover
        /// look.
        /// </summary>
        private bool mouseIn = false;
        public bool IsMouseIn
        {
            get
            {
                return this.mouseIn;
            }
        }

        /// <summary>
        /// Recomputed at the start of every OnPaint as Bounds minus the 20 px glyph strip on the
        /// right.
        /// </summary>
        private Rectangle FrameRect;

        /// <summary>
        /// The topmost of four 16 px slots stacked in the right strip. With Bounds.Right = 300 and
        /// Top = 100 it is X = 300 - 2 - 16 = 282, Y = 102.
        /// </summary>
        internal Rectangle ShowInputGlyphRect
        {
            get
            {
                Rectangle rect = Bounds;
                return new Rectangle(rect.Right - GlyphInterval - GlyphImageSize,
                    Bounds.Top + GlyphInterval, GlyphImageSize, GlyphImageSize);
            }
        }
        /// <summary>
        /// Second slot: Y = Top + 2*2 + 16, so Top = 100 gives Y = 120.
        /// </summary>
        internal Rectangle DeleteGlyphRect
        {
            get
            {
                Rectangle rect = Bounds;
                return new Rectangle(rect.Right - GlyphInterval - GlyphImageSize,
                    Bounds.Top + GlyphInterval * 2 + GlyphImageSize, GlyphImageSize, GlyphImageSize);
            }
        }
        /// <summary>
        /// Third slot: Y = Top + 2*3 + 16*2, so Top = 100 gives Y = 138.
        /// </summary>
        internal Rectangle PromptAtRuntimeGlyphRect
        {
            get
            {
                Rectangle rect = Bounds;
                return new Rectangle(rect.Right - GlyphInterval - GlyphImageSize,
                    Bounds.Top + GlyphInterval * 3 + GlyphImageSize * 2, GlyphImageSize, GlyphImageSize);
            }
        }
        /// <summary>
        /// Fourth slot: Y = Top + 2*4 + 16*3, so Top = 100 gives Y = 156. The four slots together
        /// need MinGlyphRectHeight.
        /// </summary>
        internal Rectangle DisableGlyphRect
        {
            get
            {
                Rectangle rect = Bounds;
                return new Rectangle(rect.Right - GlyphInterval - GlyphImageSize,
                    Bounds.Top + GlyphInterval * 4 + GlyphImageSize * 3, GlyphImageSize, GlyphImageSize);
            }
        }
        /// <summary>
        /// Sits in the frame's top-right corner, just left of the glyph strip: X = Right - 5 - 16 -
        /// 20 = Right - 41, Y = Top + 5.
        /// </summary>
        internal Rectangle ValidateGlyphRect
        {
            get
            {
                Rectangle rect = Bounds;
                return new Rectangle(rect.Right - FrameMargin - 
                    ValidateGlyphImageSize - GlyphRectWidth, 
                    Bounds.Top + FrameMargin, 
                    ValidateGlyphImageSize, ValidateGlyphImageSize);
            }
        }

        /// <summary>
        /// Both glyph sizes are 16, so this rectangle is identical to ValidateGlyphRect.
        /// </summary>
        internal Rectangle StatusGlyphRect
        {
            get
            {
                Rectangle rect = Bounds;
                return new Rectangle(rect.Right - FrameMargin - 
                    StatusGlyphImageSize - GlyphRectWidth,
                    Bounds.Top + FrameMargin, 
                    StatusGlyphImageSize, StatusGlyphImageSize);
            }
        }

        /// <summary>
        /// Starts as Initialized. The Hidden attribute on the property keeps it out of designer
        /// code serialization.
        /// </summary>
        private ActivityExecutionStatus activityStatus =
            ActivityExecutionStatus.Initialized;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ActivityExecutionStatus ActivityStatus
        {
            get
            {
                return this.activityStatus;
            }
            set
            {
                this.activityStatus = value;
            }
        }

        private string statusText;
        public string StatusText
        {
            get
            {
                return statusText;
            }
            set
            {
                statusText = value;
            }
        }

        /// <summary>
        /// DefaultMapActivityDesigner constructor.
        /// </summary>
        public DefaultMapActivityDesigner()
        {
            // Fixed palette: a near-white base, a translucent gray lighting color for the bottom
            // of the frame gradient, a light blue hover color, and gray parameter text.
            this.BaseColor = Color.FromArgb(253, 253, 253);
            this.LightingColor = Color.FromArgb(255, 228, 228, 228);
            this.MouseInColor = Color.FromArgb(205, 234, 248);
            this.TextColor = Color.FromArgb(101, 101, 101);
            this.GlyphBackgroundColor = Color.FromArgb(253, 253, 253);
        }
        
        protected override void Initialize(Activity activity)
        {
            // Runs base initialization before the cast. A non-MapSequence activity leaves
            // mapSequence null and skips registering this designer on it and validating it.
            base.Initialize(activity);

            mapSequence = activity as MapSequence;
            if (mapSequence != null)
            {
                mapSequence.Designer = this;
                mapSequence.ValidateActivity();
            }
        }

        /// <summary>
        /// Exposes the protected ParentView. OnPaint uses it to convert frame coordinates to screen
        /// coordinates.
        /// </summary>
        public WorkflowView View
        {
            get
            {
                return ParentView;
            }
        }

        /// <summary>
        /// Rebuilt on every access. A base ConfigErrorGlyph is swapped for a ValidateGlyph at
        /// ValidateGlyphRect, other base glyphs pass through, and the four button glyphs are
        /// appended in the same order as their stacked slots. Any exception is swallowed, and
        /// whatever was added before it is returned.
        /// </summary>
        protected override ActivityDesignerGlyphCollection Glyphs
        {
            get
            {
                ActivityDesignerGlyphCollection designerGlyphs =
                    new ActivityDesignerGlyphCollection();
                try
                {
                    foreach (DesignerGlyph glyph in base.Glyphs)
                    {
                        if (!(glyph is ConfigErrorGlyph))
                        {
                            designerGlyphs.Add(glyph);
                        }
                        else
                        {
                            designerGlyphs.Add(
                                new ValidateGlyph(mapSequence, ValidateGlyphRect));
                        }
                    }
                    designerGlyphs.Add(
                        new ShowInputGlyph(mapSequence, ShowInputGlyphRect));
                    designerGlyphs.Add(
                        new DeleteGlyph(mapSequence, DeleteGlyphRect));
                    designerGlyphs.Add(
                        new PromptAtRuntimeGlyph(mapSequence, PromptAtRuntimeGlyphRect));
                    designerGlyphs.Add(
                        new EnableDisableGlyph(mapSequence, DisableGlyphRect));
                }
                catch (Exception)
                {
                    
                }
                return designerGlyphs;
            }
        }

        protected override ActivityDesignerVerbCollection Verbs
        {
            get
            {
                // Starts from the base verbs and appends the MapSequence's own verbs when
                // mapSequence and its verb list are both non-null.
                ActivityDesignerVerbCollection designerVerbs = base.Verbs;

                if (mapSequence != null && mapSequence.GetVerbs() != null)
                {
                    foreach (ActivityDesignerVerb designerVerb in mapSequence.GetVerbs())
                    {
                        designerVerbs.Add(designerVerb);
                    }
                }

                return designerVerbs;
            }
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // Both enter and leave call RefreshDesigner, so the hover look and the glyph strip
            // appear or disappear at once.
            mouseIn = true;
            RefreshDesigner();
        }

        protected override void OnMouseLeave()
        {
            base.OnMouseLeave();
            mouseIn = false;
            RefreshDesigner();
        }

        /// <summary>
        /// mouse event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Base runs first. If the activity was not already selected, it becomes the only
            // selection, and a right click then also opens the selection context menu at e.X, e.Y.
            // A click on an already selected activity does nothing beyond the base handling.
            base.OnMouseUp(e);
            ISelectionService selectionService =
                GetService(typeof(ISelectionService)) as ISelectionService;
            if (!selectionService.GetComponentSelected(Activity))
            {
                selectionService.SetSelectedComponents(
                    new List<Activity> { Activity });
                if (e.Button == MouseButtons.Right)
                {                    
                    IMenuCommandService menuCommandService =
                        GetService(typeof(IMenuCommandService)) as IMenuCommandService;
                    menuCommandService.ShowContextMenu(
                        WorkflowMenuCommands.SelectionMenu,
                        e.X, e.Y);
                }
            }
        }

        /// <summary>
        /// Tests the location against the glyph rectangles in a fixed order and writes a localized
        /// hint into Activity.Description. It returns true when a glyph was hit. Anywhere else the
        /// description reverts to the display name and it returns false.
        /// </summary>
        private bool ShowTooltip(Point location)
        {
            if (ShowInputGlyphRect.Contains(location))
            {
                this.Activity.Description =
                    LocalizedStrings.GetString("EditParameters");
                return true;
            }
            else if (DeleteGlyphRect.Contains(location))
            {
                this.Activity.Description =
                    LocalizedStrings.GetString("DeleteActivity");
                return true;
            }
            else if (PromptAtRuntimeGlyphRect.Contains(location))
            {
                // This local shadows the field. If the activity is not a MapSequence, the
                // description is left as it was but the method still returns true.
                MapSequence mapSequence = this.Activity as MapSequence;
                if (mapSequence != null)
                {
                    // The hint names the action a click would take, which is the opposite of the
                    // current PromptAtRuntime setting.
                    if (mapSequence.PromptAtRuntime)
                    {
                        this.Activity.Description =
                            LocalizedStrings.GetString("DoNotPromptForParamsAtRuntime");
                    }
                    else
                    {
                        this.Activity.Description =
                            LocalizedStrings.GetString("PromptForParamsAtRuntime");
                    }
                }
                return true;
            }
            else if (DisableGlyphRect.Contains(location))
            {
                // Also phrased as the action a click would take: an enabled activity offers
                // Disable, a disabled one offers Enable.
                if (this.Activity.Enabled)
                {
                    this.Activity.Description =
                        LocalizedStrings.GetString("DisableActivity");
                }
                else
                {
                    this.Activity.Description =
                        LocalizedStrings.GetString("EnableActivity");
                }
                return true;
            }
            else if (ValidateGlyphRect.Contains(location))
            {
                // Only one problem is reported. The inner loop stops after the first item, and
                // isSet then stops the outer loop, so {"Buffer": [Distance, Layer]} yields
                // "Distance " followed by the ParamNeedsValue text. Commands with empty lists are
                // skipped. If nothing is missing, Description keeps its previous value.
                Dictionary<string, List<ErrorItem>> missingRequiredParameters =
                    ActivityHelper.GetMissingRequiredParamInfo(this.Activity);
                if (missingRequiredParameters.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    bool isSet = false;

                    foreach (string commandName in missingRequiredParameters.Keys)
                    {
                        List<ErrorItem> missingRequiredParams =
                            missingRequiredParameters[commandName];
                        foreach (ErrorItem errorItem in missingRequiredParams)
                        {
                            sb.Append(errorItem.PropertyName);
                            sb.Append(" " + LocalizedStrings.GetString("ParamNeedsValue"));
                            isSet = true;
                            break;
                        }
                        if (isSet)
                        {
                            break;
                        }
                    }

                    this.Activity.Description = sb.ToString();
                }
                return true;
            }
            else
            {
                if (mapSequence != null)
                {
                    this.Activity.Description = mapSequence.DisplayName;
                }

                return false;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Updates Description before passing the event to the base handler.
            ShowTooltip(e.Location);
            base.OnMouseMove(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // A double click anywhere on the box opens the MapSequence input editor, anchored at
            // the top-left of the edit-parameters glyph.
            if (mapSequence != null)
            {
                mapSequence.DisplayInputEditor(new Point(
                    ShowInputGlyphRect.Left, ShowInputGlyphRect.Top));
            }
        }

        protected override Size OnLayoutSize(ActivityDesignerLayoutEventArgs e)
        {
            // Width is always FrameWidth (265). Height follows the parameter count and the display
            // image through DisplayHeight.
            return new Size(FrameWidth, DisplayHeight);
        }

        public override Size MinimumSize
        {
            get
            {
                // 265 by max(74, 31) = 74, so the minimum always leaves room for the four stacked
                // glyphs.
                return new Size(FrameWidth, Math.Max(
                    MinGlyphRectHeight, MinFrameHeight));
            }
        }

        protected override void OnPaint(ActivityDesignerPaintEventArgs e)
        {
            // Nothing, including the designer location record below, happens for an invisible
            // designer.
            if (!IsVisible)
            {
                return;
            }

            // FrameRect excludes the glyph strip. On hover, the strip is drawn starting at
            // FrameRect.Right.
            FrameRect = new Rectangle(
                Bounds.X, 
                Bounds.Y, 
                Bounds.Size.Width - GlyphRectWidth,
                Bounds.Height);

            // The title text starts after the margin, icon and gap (5 + 16 + 3 = 24 px from the
            // frame's left) and is 200 by 16 px.
            Rectangle titleTextRect = new Rectangle(
                FrameRect.X + FrameMargin + TitleIconSize + TitleIconInterval,
                FrameRect.Y + FrameMargin,
                MaxTextWidth, 
                TitleTextHeight);

            Rectangle titleImageRect = new Rectangle(
                FrameRect.X + FrameMargin,
                FrameRect.Y + FrameMargin,
                TitleIconSize, 
                TitleIconSize);

            if (mapSequence != null && View != null)
            {
                // Records the screen position of the frame's top-right corner on every paint by
                // handing it to MapSequence.AddActivityDesignerLocation.
                Point point = View.PointToScreen(new Point(
                    FrameRect.Right, FrameRect.Top));
                MapSequence.AddActivityDesignerLocation(mapSequence, point);
            }

            if (mouseIn)
            {
                // Hover uses a white-to-light-blue gradient and also paints the glyph strip. The
                // normal state paints only the frame, with the base-to-lighting gradient.
                DrawFrameRectangle(FrameRect, e.Graphics, Color.White,
                    this.MouseInColor);

                Rectangle GlyphRect = new Rectangle(FrameRect.Right,
                    FrameRect.Top, GlyphRectWidth, FrameRect.Height);
                DrawGlyphRect(GlyphRect, e.Graphics, 72, ExcludeDrawSide.Left);
            }
            else
            {
                DrawFrameRectangle(FrameRect, e.Graphics, this.BaseColor,
                    this.LightingColor);
            }

            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
            // A bold copy of the base font is created on each paint for the title.
            Font titleFont = new Font(TextFont.Name, TextFont.Size,
                FontStyle.Bold);
            e.Graphics.DrawString(mapSequence!=null?mapSequence.DisplayName:"", titleFont,
                Brushes.Black, titleTextRect);

            // The title icon is chosen by the runtime type of the MapSequence. DrawTitleImage
            // skips drawing when no image is found.
            Image titleImage = ImageResourceHelper.GetDrawingImage(this.mapSequence.GetType());
            DrawTitleImage(titleImage, e.Graphics, titleImageRect);

            // The returned rectangle begins below the last parameter row and positions the display
            // image.
            Rectangle titleAndTextRect = DrawText(mapSequence, e.Graphics,
                titleTextRect);

            if (mapSequence.DisplayImage != null)
            {
                // Width is capped at the 200 px text column and the image is centered in it.
                // Height is capped at 30 px. A 250x40 image is drawn 200x30 at the column's left,
                // and a 120x20 image keeps its size 40 px in. Aspect ratio is not preserved when
                // capped.
                int imageMaxWidth = mapSequence.DisplayImage.Width;
                if (titleTextRect.Width < mapSequence.DisplayImage.Width)
                {
                    imageMaxWidth = titleTextRect.Width;
                }
                int imageX = titleTextRect.Left + (titleTextRect.Width - imageMaxWidth) / 2;
                int imageMaxHeight = Math.Min(mapSequence.DisplayImage.Height,
                    MaxImageHeight);
                // DrawText's rectangle starts below its last parameter line.
                int imageY = titleAndTextRect.Top + FrameMargin;
                e.Graphics.DrawImage(mapSequence.DisplayImage,
                    imageX, imageY, imageMaxWidth, imageMaxHeight);
            }
        }

        /// <summary>
        /// Refresh display
        /// </summary>
        public virtual void RefreshDesigner()
        {
            // Layout runs first so a height change from DisplayHeight takes effect before the
            // designer is invalidated and the parent view is refreshed.
            PerformLayout();
            Invalidate();
            RefreshDesignerActions();
            this.ParentView.Refresh();
        }

        private int DisplayHeight
        {
            get
            {
                List<ParameterDisplayInfo> parameterInfos = 
                    mapSequence.DisplayParameters;
                int ParameterCount = parameterInfos.Count;
                // Margins plus title plus one 13 px row per parameter, at least 31, plus the
                // capped image height and a margin. Three parameters and a 40 px image give 10 +
                // 16 + 39 = 65, then 65 + 30 + 5 = 100. Zero parameters and no image give 26,
                // raised to 31.
                int height = 2 * FrameMargin + TitleTextHeight + TextHeight * ParameterCount;
                height = Math.Max(MinFrameHeight, height);
                Image displayImage = mapSequence.DisplayImage;
                if (displayImage != null)
                {
                    int displayImageHeight = Math.Min(displayImage.Height,
                        MaxImageHeight);
                    height += displayImageHeight + FrameMargin;
                }
                return height;
            }
        }

        /// <summary>
        /// Draw Command DisplayString
        /// </summary>
        /// <param name="activity"></param>
        /// <param name="graphics"></param>
        /// <param name="titleRect"></param>
        /// <returns></returns>
        private Rectangle DrawText(MapSequence activity, Graphics graphics,
            Rectangle titleRect)
        {
            // Draws each parameter as "name + delimiter" in the regular small font, followed by
            // its value in bold, one 13 px row per parameter below the title. It returns a
            // rectangle whose top is below the last row and whose height is at least two rows.
            List<ParameterDisplayInfo> parameterInfos = activity.DisplayParameters;

            Rectangle textRect = new Rectangle(
                titleRect.X,
                titleRect.Y + TitleTextHeight,
                titleRect.Width,
                TextHeight);

            Rectangle paramRect = new Rectangle(
                titleRect.X,
                titleRect.Y + TitleTextHeight,
                titleRect.Width,
                MinTextAreaHeight);

            Brush brush = new SolidBrush(TextColor);
            Font font = new Font(TextFont.Name, TextFont.Size - 1);
            Font fontBold = new Font(TextFont.Name, TextFont.Size - 1, FontStyle.Bold);

            int displayParameterCount = 0;
            if (parameterInfos != null)
            {
                foreach (ParameterDisplayInfo parameterInfo in parameterInfos)
                {
                    displayParameterCount++;
                    string displayName = null;

                    displayName = parameterInfo.Name +
                        LocalizedStrings.GetString("WorkflowTitleDelimiter");

                    // Each row may use 216 px, wider than the 200 px title column, so values can
                    // run into the validate glyph column.
                    textRect.Width = MaxTextWidth + ValidateGlyphImageSize;
                    SizeF nameSize = graphics.MeasureString(
                        displayName, font);
                    // The name is measured and given one extra pixel. The value rectangle takes
                    // the remaining row width after it.
                    Rectangle nameRect = new Rectangle(
                        textRect.X, textRect.Y, (int)(nameSize.Width + 1), TextHeight);

                    graphics.DrawString(displayName, font, brush, nameRect);
                    Rectangle valueRect = new Rectangle(nameRect.X + nameRect.Width,
                        nameRect.Y, textRect.Width - nameRect.Width, TextHeight);

                    SizeF valueSize = graphics.MeasureString(
                        parameterInfo.Value, fontBold);

                    // Without a binding the icon rectangle has zero width, so the fit test below
                    // compares only the value's measured width.
                    Rectangle iconRect = Rectangle.Empty;
                    if (parameterInfo.IsBindingSet)
                    {
                        iconRect = new Rectangle(valueRect.X, valueRect.Y,
                            16, TextHeight);
                    }

                    // When the value plus the icon fits, it is drawn whole and the icon is placed
                    // just after the measured text.
                    if ((int)valueSize.Width + iconRect.Width <= valueRect.Width)
                    {
                        graphics.DrawString(parameterInfo.Value,
                            fontBold, brush, valueRect);
                        iconRect.X = valueRect.X + (int)valueSize.Width;
                    }
                    else
                    {
                        // Otherwise the icon's width is reserved and characters are dropped from
                        // the end one at a time, each candidate ending in the localized Omit text.
                        // For "ABCDEFG" it tries "ABCDEF", then "ABCDE", and so on down to "A".
                        // The first candidate that fits is drawn. If none fits, no value is drawn
                        // and the icon stays at the value's left edge.
                        valueRect.Width -= iconRect.Width;
                        for (int i = 0; i < parameterInfo.Value.Length - 1; i++)
                        {
                            string text = parameterInfo.Value.Substring(0,
                                parameterInfo.Value.Length - i - 1) +
                                LocalizedStrings.GetString("Omit");
                            valueSize = graphics.MeasureString(
                                text, fontBold);
                            if (
                                (int)valueSize.Width <= valueRect.Width)
                            {
                                graphics.DrawString(text, fontBold, brush, valueRect);
                                iconRect.X = valueRect.X + (int)valueSize.Width;
                                break;
                            }
                        }
                    }

                    // The binding icon is read from an embedded resource on each row. A missing
                    // resource draws nothing, and any exception is swallowed, so the row is still
                    // advanced.
                    try
                    {
                        if (iconRect != Rectangle.Empty)
                        {
                            Assembly thisAssembly =
                                Assembly.GetAssembly(typeof(DefaultMapActivityDesigner));

                            string iconName =
                               "Autodesk.Gis.Map.Workflow.Services.Resources.Designer_bind_parameter_14x14.png";

                            Stream stream = thisAssembly.GetManifestResourceStream(iconName);
                            if (stream != null)
                            {
                                Image image = new Bitmap(stream);
                                graphics.DrawImage(image, iconRect.X, iconRect.Y,
                                    iconRect.Width, iconRect.Height);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    textRect.Y += TextHeight;
                    paramRect.Y += TextHeight;
                }

                // Because paramRect.Y was advanced once per row, the rectangle now begins below
                // the last parameter. A null list skips this and returns the rectangle directly
                // under the title, 26 px tall.
                paramRect.Height = Math.Max(parameterInfos.Count * TextHeight,
                    MinTextAreaHeight);
            }

            return paramRect;
        }

        /// <summary>
        /// Draw entire busness logic title icon
        /// </summary>
        /// <param name="image"></param>
        /// <param name="graphics"></param>
        /// <param name="imageRect"></param>
        /// <returns></returns>
        private Rectangle DrawTitleImage(Image image, Graphics graphics, 
            Rectangle imageRect)
        {
            // A null image draws nothing. The same rectangle is returned either way.
            if (image == null)
            {
                return imageRect;
            }

            // With three destination points (upper-left, upper-right, lower-left), GDI+ maps the
            // image onto that parallelogram, which here scales it to fill the 16x16 rectangle.
            Point origPoint = new Point(imageRect.Left, imageRect.Top);
            Point destPoint = new Point(imageRect.Right, imageRect.Top);
            Point destPoint2 = new Point(imageRect.Left, imageRect.Bottom);
            Point[] destPara = { origPoint, destPoint, destPoint2 };

            graphics.DrawImage(image, destPara);

            return imageRect;
        }

        /// <summary>
        /// External Frame
        /// </summary>
        /// <param name="frameRect"></param>
        /// <param name="outputGraphics"></param>
        /// <param name="startColor"></param>
        /// <param name="endColor"></param>
        /// <returns></returns>
        private Rectangle DrawFrameRectangle(Rectangle frameRect,
            Graphics outputGraphics, Color startColor, Color endColor)
        {
            GraphicsPath rectPath = new GraphicsPath();
            rectPath.AddRectangle(frameRect);
            // The gradient runs vertically, from startColor at the top edge to endColor at the
            // bottom, and the filled path gets a gray outline.
            Brush brush = new LinearGradientBrush(
                new Point(frameRect.Left, frameRect.Top),
                new Point(frameRect.Left, frameRect.Bottom),
                startColor,
                endColor);
            outputGraphics.FillPath(brush, rectPath);
            outputGraphics.DrawPath(Pens.Gray, rectPath);
            return frameRect;
        }

        private Rectangle DrawGlyphRect(Rectangle shadowRect,
            Graphics outputGraphics, int sIntensity, ExcludeDrawSide side)
        {
            int lightness = 1;

            Pen pen = new Pen(Color.FromArgb(lightness, 
                (int)GlyphBackgroundColor.R, (int)GlyphBackgroundColor.G, (int)GlyphBackgroundColor.B));
            Brush drawTheBrush = new SolidBrush(pen.Color);
            pen.Width = 12;
            // The bound shrinks as the width drops by 2 each pass: i=0<6, i=1<5, i=2<4, then 3<3
            // stops. The loop runs three times, and each pass draws the same gray outline of the
            // strip.
            for (int i = 0; i < pen.Width / 2; i++)
            {
                DrawRectanglePath(shadowRect, outputGraphics, Color.Gray);
                pen.Color = Color.FromArgb(lightness - 1,
                    (int)GlyphBackgroundColor.R, (int)GlyphBackgroundColor.G, (int)GlyphBackgroundColor.B);
                lightness += sIntensity;
                pen.Width = pen.Width - 2;
            }

            drawTheBrush = new SolidBrush(GlyphBackgroundColor);

            // Draw NodeShadow
            DrawRectanglePath(shadowRect, outputGraphics, Color.Gray);
            // The strip then gets one more gray border and is filled with GlyphBackgroundColor. It
            // is always returned unchanged.
            FillRectanglePath(shadowRect, outputGraphics, GlyphBackgroundColor);

            return shadowRect;
        }

        /// <summary>
        /// Draw Rectangle Frame
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="outputGraphics"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        private Rectangle DrawRectanglePath(Rectangle rect,
            Graphics outputGraphics, Color color)
        {
            // Draws a one-pixel outline of the rectangle in the given color.
            GraphicsPath rectPath = new GraphicsPath();
            rectPath.AddRectangle(rect);
            Pen rectPen = new Pen(color);
            outputGraphics.DrawPath(rectPen, rectPath);
            return rect;
        }

        /// <summary>
        /// Internal Rectangle
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="outputGraphics"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        private Rectangle FillRectanglePath(Rectangle rect,
            Graphics outputGraphics, Color color)
        {
            // Fills the rectangle's interior with the given solid color.
            GraphicsPath rectPath = new GraphicsPath();
            rectPath.AddRectangle(rect);
            Brush rectBrush = new SolidBrush(color);
            outputGraphics.FillPath(rectBrush, rectPath);
            return rect;
        }

    }
}
