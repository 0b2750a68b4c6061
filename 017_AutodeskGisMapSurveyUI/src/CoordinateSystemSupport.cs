using OSGeo.MapGuide;
using Autodesk.Gis.Map.Shared.AsciiImport;

namespace Autodesk.Gis.Map.Survey.UI
{
    /// <summary>
    /// Where a coordinate system offered in the LandXML dialog comes from.
    /// </summary>
    internal enum CoordinateSystemType
    {
        LastUsed,
        DWG,
        DataStore
    }

    /// <summary>
    /// A coordinate system code in the dialog's combo box, with its source.
    /// </summary>
    internal class CoordinateSystemComboboxItem
    {
        public CoordinateSystemComboboxItem(string name, CoordinateSystemType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }

        public CoordinateSystemType Type { get; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Coordinate-system helpers of the survey import.
    /// </summary>
    public static class SvCoordSysUtils
    {
        private static readonly MgCoordinateSystemFactory factory = new MgCoordinateSystemFactory();

        public static MgCoordinateSystemFactory CoordinateSystemFactory
        {
            get { return factory; }
        }

        /// <summary>
        /// The library's coordinate system for a name and its WKT: the one with that code when the
        /// library has it, else the one built from the WKT.
        /// </summary>
        public static MgCoordinateSystem CsCodeToMentorCode(string name, string wkt)
        {
            return factory.CreateFromCode(name) ?? factory.Create(wkt);
        }
    }

    /// <summary>
    /// Converts LandXML coordinates and elevations into the data store's coordinate system.
    /// </summary>
    public class CoordUnitsConverter : CoordUnitsConverterBase
    {
        public CoordUnitsConverter(MgCoordinateSystemTransform transform)
            : base(transform)
        {
        }

        protected override MgCoordinateSystemFactory CoordinateSystemFactory
        {
            get { return SvCoordSysUtils.CoordinateSystemFactory; }
        }
    }
}
