/*
 * Implements IStylePreviewContext with no fields, members or constructor work of its own.
 */
using Autodesk.Gis.StylePreview;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
	public class MapStylePreviewContext : IStylePreviewContext
	{
		public MapStylePreviewContext()
		{
		}
	}
}
