// Stand-in for the host's style-preview contract (Autodesk.Gis.StylePreview): the marker interface
// of a preview context.
namespace Autodesk.Gis.StylePreview
{
    public interface IStylePreviewContext
    {
    }
}
