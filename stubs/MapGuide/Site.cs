// Stand-in for the publishing site API (Autodesk.MapGuide.Studio.Site): a resource of the site.
namespace Autodesk.MapGuide.Studio.Site
{
    public class ResourceInfo
    {
    }
}
