using Autodesk.Gis.Map.Platform.Utils.Globalization;
using Autodesk.Gis.Map.Workflow.Resource;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    /// <summary>
    /// OverlayType enum type converter.
    /// </summary>
    public class OverlayEnumConverter :EnumTypeConverter
    {
        /// <summary>
        /// Constructs a new Overlay type converter object.
        /// </summary>
        public OverlayEnumConverter(System.Type type)
            : base(type, LocalizedStrings.ResourceManager)
        {
        }
    }
}
