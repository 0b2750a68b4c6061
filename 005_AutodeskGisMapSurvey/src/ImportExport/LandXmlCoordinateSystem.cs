using Autodesk.Gis.Map.Shared.AsciiImport;

namespace Autodesk.Gis.Map.Survey.ImportExport
{
    /// <summary>
    /// The coordinate system a LandXML file declares.
    /// </summary>
    public class SvCoordinateSystem
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string EpsgCode { get; set; }
        public string WktCode { get; set; }
        public string GeographicCoordinateSystemName { get; set; }
        public string ProjectedCoordinateSystemName { get; set; }
    }

    /// <summary>
    /// The units a LandXML file declares; LinearSpecified tells whether a linear unit is given.
    /// </summary>
    public class SvUnits
    {
        public LinearType LinearType { get; set; }
        public bool LinearSpecified { get; set; }
    }
}
