// Stand-in for the host GIS platform's map of the current drawing (Autodesk.Gis.Map.Platform.AcMapMap).
namespace Autodesk.Gis.Map.Platform
{
    public class AcMapMap
    {
        private static readonly AcMapMap current = new AcMapMap();

        private AcMapMap()
        {
        }

        public static AcMapMap GetCurrentMap()
        {
            return current;
        }

        /// <summary>The map's coordinate system as WKT; empty while the drawing has none.</summary>
        public string GetMapSRS()
        {
            return mapSrs;
        }

        internal string mapSrs = "";
    }
}
