// Stand-in for the MapGuide coordinate-system API (OSGeo.MapGuide): a small catalog of coordinate
// systems by code with their WKT; transforms and unit scales are computed with ProjNET.
using System;
using System.Collections.Generic;
using System.Linq;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using ProjNet.IO.CoordinateSystems;

namespace OSGeo.MapGuide
{
    public class MgCoordinate
    {
        public MgCoordinate(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }

    public class MgCoordinateSystem
    {
        /// <summary>Projection code of geographic (latitude/longitude) systems.</summary>
        public const int ProjectionCodeUnity = 1;
        public const int ProjectionCodeNonEarth = 2;
        public const int ProjectionCodeProjected = 3;

        internal MgCoordinateSystem(string code, string description, string wkt)
        {
            Code = code;
            Description = description;
            Wkt = wkt;
            if (wkt != null)
                Definition = (CoordinateSystem)CoordinateSystemWktReader.Parse(wkt);
        }

        public string Code { get; }
        public string Description { get; }

        /// <summary>The WKT; null for a system that has none (non-earth systems).</summary>
        public string Wkt { get; }

        internal CoordinateSystem Definition { get; }

        public int GetProjectionCode()
        {
            if (Definition is GeographicCoordinateSystem)
                return ProjectionCodeUnity;
            return Definition is ProjectedCoordinateSystem ? ProjectionCodeProjected : ProjectionCodeNonEarth;
        }

        /// <summary>Metres per unit of the system (per degree at the equator for geographic systems).</summary>
        public double GetUnitScale()
        {
            ProjectedCoordinateSystem projected = Definition as ProjectedCoordinateSystem;
            if (projected != null)
                return projected.LinearUnit.MetersPerUnit;
            GeographicCoordinateSystem geographic = Definition as GeographicCoordinateSystem;
            if (geographic != null)
                return geographic.AngularUnit.RadiansPerUnit * geographic.HorizontalDatum.Ellipsoid.SemiMajorAxis;
            // Every system without WKT, XY-FT included, gives 1 in this stub, whereas MapGuide
            // gives the metres per unit of the system's unit, 0.3048 for the international foot.
            return 1;
        }
    }

    public class MgCoordinateSystemTransform
    {
        private readonly MgCoordinateSystem source;
        private readonly MgCoordinateSystem target;
        private readonly ICoordinateTransformation transformation;

        internal MgCoordinateSystemTransform(MgCoordinateSystem source, MgCoordinateSystem target)
        {
            this.source = source;
            this.target = target;
            if (source.Definition == null || target.Definition == null)
                throw new InvalidOperationException("No transform between " + source.Code + " and " + target.Code + ".");
            transformation = new CoordinateTransformationFactory().CreateFromCoordinateSystems(source.Definition, target.Definition);
        }

        public MgCoordinateSystem GetSource()
        {
            return source;
        }

        public MgCoordinateSystem GetTarget()
        {
            return target;
        }

        public MgCoordinate Transform(double x, double y)
        {
            double[] result = transformation.MathTransform.Transform(new[] { x, y });
            return new MgCoordinate(result[0], result[1]);
        }
    }

    public class MgCoordinateSystemFactory
    {
        private const string Wgs84 = "GEOGCS[\"WGS 84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433],AUTHORITY[\"EPSG\",\"4326\"]]";
        private const string Nad83 = "GEOGCS[\"NAD83\",DATUM[\"North_American_Datum_1983\",SPHEROID[\"GRS 1980\",6378137,298.257222101],TOWGS84[0,0,0,0,0,0,0]],PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433],AUTHORITY[\"EPSG\",\"4269\"]]";

        private static string Utm(int zone, string epsg)
        {
            return "PROJCS[\"WGS 84 / UTM zone " + zone + "N\"," + Wgs84 + ",PROJECTION[\"Transverse_Mercator\"],PARAMETER[\"latitude_of_origin\",0],PARAMETER[\"central_meridian\"," + (zone * 6 - 183) +
                "],PARAMETER[\"scale_factor\",0.9996],PARAMETER[\"false_easting\",500000],PARAMETER[\"false_northing\",0],UNIT[\"metre\",1],AUTHORITY[\"EPSG\",\"" + epsg + "\"]]";
        }

        /// <summary>
        /// The catalog holds only these six systems, where MapGuide's dictionary holds thousands,
        /// so most real codes find nothing here.
        /// </summary>
        private static readonly MgCoordinateSystem[] catalog =
        {
            new MgCoordinateSystem("LL84", "WGS84 datum, Latitude-Longitude; Degrees", Wgs84),
            new MgCoordinateSystem("UTM84-10N", "UTM with WGS84, Zone 10, Northern Hemisphere", Utm(10, "32610")),
            new MgCoordinateSystem("UTM84-32N", "UTM with WGS84, Zone 32, Northern Hemisphere", Utm(32, "32632")),
            new MgCoordinateSystem("CA83-IF", "NAD83 California State Planes, Zone I, US Foot",
                "PROJCS[\"NAD83 / California zone 1 (ftUS)\"," + Nad83 + ",PROJECTION[\"Lambert_Conformal_Conic_2SP\"],PARAMETER[\"standard_parallel_1\",41.66666666666666]," +
                "PARAMETER[\"standard_parallel_2\",40],PARAMETER[\"latitude_of_origin\",39.33333333333334],PARAMETER[\"central_meridian\",-122]," +
                "PARAMETER[\"false_easting\",6561666.667],PARAMETER[\"false_northing\",1640416.667],UNIT[\"US survey foot\",0.3048006096012192],AUTHORITY[\"EPSG\",\"2225\"]]"),
            new MgCoordinateSystem("XY-M", "Arbitrary X-Y Coordinates; Meter", null),
            new MgCoordinateSystem("XY-FT", "Arbitrary X-Y Coordinates; International Foot", null),
        };

        /// <summary>The coordinate systems of the catalog; the category is not used.</summary>
        public MgCoordinateSystem[] EnumerateCoordinateSystems(string category)
        {
            return (MgCoordinateSystem[])catalog.Clone();
        }

        /// <summary>The catalog's system for the code, or null.</summary>
        public MgCoordinateSystem CreateFromCode(string code)
        {
            return catalog.FirstOrDefault(cs => string.Equals(cs.Code, code, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>A system for the WKT; its code is the catalog's code for the same WKT, else "".</summary>
        public MgCoordinateSystem Create(string wkt)
        {
            MgCoordinateSystem known = catalog.FirstOrDefault(cs => cs.Wkt == wkt);
            return known ?? new MgCoordinateSystem("", "", wkt);
        }

        public MgCoordinateSystemTransform GetTransform(MgCoordinateSystem source, MgCoordinateSystem target)
        {
            return new MgCoordinateSystemTransform(source, target);
        }
    }
}
