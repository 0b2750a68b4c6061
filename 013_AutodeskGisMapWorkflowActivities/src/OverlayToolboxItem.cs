/*
 * Serializable toolbox item for the Overlay activity; it shows the localized "PerformAnOverlay"
 * label, and the SerializationInfo constructor restores a serialized item.
 */
using System;
using System.Runtime.Serialization;
using System.Workflow.ComponentModel.Design;
using Autodesk.Gis.Map.Workflow.Resource;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    [Serializable]
    public class OverlayToolboxItem : ActivityToolboxItem
    {
        public OverlayToolboxItem(Type type)
            : base(type)
        {
            DisplayName = LocalizedStrings.GetString("PerformAnOverlay");
        }

        public OverlayToolboxItem(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
