namespace Autodesk.Gis.Map.UI
{
    /// <summary>The host's native functions that this assembly calls.</summary>
    internal static unsafe class Functions
    {
        internal static AcDbHostApplicationServices* acdbHostApplicationServices()
        {
            return AcDbHostApplicationServices.Get();
        }
    }
}
