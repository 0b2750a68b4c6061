/*
 * Toolbox item for the activity type passed in, captioned with the localized "AddGisLayer" string,
 * and restorable from serialized state.
 */
using System;
using System.Text;
using Autodesk.Gis.Map.Workflow.ComponentModel;
using System.ComponentModel;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Runtime.Serialization;
using Autodesk.Gis.Map.Workflow.Resource;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    [Serializable]
    public class AddGisLayerToolboxItem : ActivityToolboxItem
    {
        public AddGisLayerToolboxItem(Type type) : base(type)
        {
            DisplayName = LocalizedStrings.GetString("AddGisLayer");
        }
        /// <summary>
        /// Deserialization path: passes the stored state to the base class and skips the caption
        /// lookup.
        /// </summary>
        public AddGisLayerToolboxItem(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
