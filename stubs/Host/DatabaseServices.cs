// Stand-in for the CAD host's database services (Autodesk.AutoCAD.DatabaseServices): the host
// application services object.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public class HostApplicationServices
    {
        internal HostApplicationServices()
        {
        }

        public static HostApplicationServices Current { get; } = new HostApplicationServices();
    }
}
