/*
 * Sets the default look of the map activity designers: a horizontal gradient background, with
 * rounded drawing switched on in the ambient theme of the workflow theme passed in.
 */
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel;

namespace Autodesk.Gis.Map.Workflow.ComponentModel
{
    /// <summary>
    /// Default theme for the activity designers. 
    /// </summary>
    public class DefaultMapActivityDesignerTheme : ActivityDesignerTheme
    {
        public DefaultMapActivityDesignerTheme(WorkflowTheme theme) : base(theme)
        {
            //
            // Defaults.
            //
            BackColorStart = Color.FromArgb(17,0,0,51);
            BackgroundStyle = LinearGradientMode.Horizontal;
            // This writes to the ambient theme of the whole workflow theme passed in, so it
            // affects more than this designer theme's own settings.
            theme.AmbientTheme.DrawRounded = true;
        }
    }
}
