using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.Gis.Map.UI.DataExtension
{
    public partial class JoinsForm
    {
        /// <summary>The layer the join was defined for shows the new extension.</summary>
        private void PostProcessNewExtension(string extensionName)
        {
            DrawingLayer layer = HostApplicationServices.WorkingDatabase.Layers.FirstOrDefault(l => l.Handle.Length > 0 && l.Handle == this.LayerHandler);
            if (layer != null && Autodesk.Gis.Map.Platform.AcMapMap.GetCurrentMap().GetExtension(layer.FeatureSource, extensionName) != null)
            {
                layer.FeatureClass = extensionName;
            }
        }
    }
}
