// Stand-in for the host GIS platform's utility functions (Autodesk.Gis.Map.AcMapUtil).
using System.IO;

namespace Autodesk.Gis.Map
{
    public static class AcMapUtil
    {
        /// <summary>The host's context help file, beside the host program.</summary>
        public static string GetContextHelpFile()
        {
            return Path.Combine(Path.GetDirectoryName(typeof(Autodesk.AutoCAD.Runtime.IExtensionApplication).Assembly.Location), "acmap.chm");
        }
    }
}
