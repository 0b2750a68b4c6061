// Stand-in for the MapGuide coordinate-system API (OSGeo.MapGuide): the abstract types that
// coordinate conversion goes through.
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

    public abstract class MgCoordinateSystem
    {
        public abstract string Code { get; }
        public abstract int GetProjectionCode();
        public abstract double GetUnitScale();
    }

    public abstract class MgCoordinateSystemTransform
    {
        public abstract MgCoordinateSystem GetSource();
        public abstract MgCoordinateSystem GetTarget();
        public abstract MgCoordinate Transform(double x, double y);
    }

    public abstract class MgCoordinateSystemFactory
    {
    }
}
