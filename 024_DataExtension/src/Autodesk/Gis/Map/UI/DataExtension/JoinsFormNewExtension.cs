/*
 * Makes the form's layer show an extension by name, after checking on the current map that the
 * layer's feature source has that extension.
 */
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.Gis.Map.UI.DataExtension
{
    public partial class JoinsForm
    {
        /// <summary>The layer the join was defined for shows the new extension.</summary>
        private void PostProcessNewExtension(string extensionName)
        {
            DrawingLayer layer = AcMapCalculationHelper.Layer(this.LayerHandler);
            // With no layer, or no such extension, the layer's feature class stays as it was and
            // no error is raised.
            if (layer != null && Autodesk.Gis.Map.Platform.AcMapMap.GetCurrentMap().GetExtension(layer.FeatureSource, extensionName) != null)
            {
                layer.FeatureClass = extensionName;
            }
        }
    }
}
