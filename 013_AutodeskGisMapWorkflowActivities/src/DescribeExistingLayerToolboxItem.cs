/*
 * Toolbox item that labels the activity type it wraps with the localized "DescribeExistingLayer"
 * caption, and can be rebuilt from serialized data.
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
    public class DescribeExistingLayerToolboxItem : ActivityToolboxItem
    {
        public DescribeExistingLayerToolboxItem(Type type)
            : base(type)
        {
            DisplayName = LocalizedStrings.GetString("DescribeExistingLayer");
        }
        /// <summary>
        /// Called on deserialization; it hands the saved state to the base class and does not fetch
        /// the caption again.
        /// </summary>
        public DescribeExistingLayerToolboxItem(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
