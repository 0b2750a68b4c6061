/*
 * Designer for the Overlay activity that hooks image refreshing into the designer lifecycle:
 * RefreshImage runs on Initialize and on every RefreshDesigner call, switching on the activity's
 * OverlayType. CreateImage loads a bitmap from the embedded resources of the assembly that defines
 * the designed activity.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Workflow.Activities;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;


using Autodesk.Gis.Map.Platform.Utils;

using Autodesk.Gis.Map.Workflow.ComponentModel;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    /// <summary>
    /// Map activity designer for Overlay
    /// </summary>
    [ActivityDesignerTheme(typeof(DefaultMapActivityDesignerTheme))]
    public class OverlayActivityDesigner : DefaultMapActivityDesigner, IMapActivityDesigner
    {
        /// <summary>
        /// Constructs a new <see cref ="OverlayActivityDesigner"/> object.
        /// </summary>
        public OverlayActivityDesigner()
            : base() 
        {
        }

        public override void RefreshDesigner()
        {
            // The image refresh runs before the base refresh.
            RefreshImage(this.mapSequence as Overlay); ;
            base.RefreshDesigner();
        }

        private void RefreshImage(Overlay overlayActivity)
        {
            string sResName = string.Empty;
            switch (overlayActivity.OverlayType)
            {
                case OverlayType.Intersect:
                    break;
                case OverlayType.Union:
                    break;
                case OverlayType.Erase:
                    break;
                case OverlayType.Identity:
                    break;
                case OverlayType.Clip:
                    break;
                case OverlayType.Paste:
                    break;
                case OverlayType.SymmetricDifference:
                    break;
            }
        }

        private Image CreateImage(string resName)
        {
            // Resources are looked up in the activity's own assembly, so resName must be the full
            // manifest resource name there; a missing resource returns null.
            Type objType = this.mapSequence.GetType();
            System.Reflection.Assembly thisExe;
            thisExe = System.Reflection.Assembly.GetAssembly(objType);
            Image image = null;
            System.IO.Stream strm = thisExe.GetManifestResourceStream(resName);
            if (strm != null)
            {
                image = new Bitmap(strm);
            }
            if (strm != null)
            { strm.Close(); }
            return image;
      }

        protected override void Initialize(Activity activity)
        {
            // base.Initialize runs first, so the base setup for the activity is complete before
            // mapSequence is read as an Overlay.
            base.Initialize(activity);
            RefreshImage(this.mapSequence as Overlay);
        }
    }
}
