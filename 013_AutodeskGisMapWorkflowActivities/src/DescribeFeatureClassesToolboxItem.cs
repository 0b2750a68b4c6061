/*
 * Toolbox item that labels the activity type it wraps with the localized "DescribeFeatureClasses"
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
    public class DescribeFeatureClassesToolboxItem : ActivityToolboxItem
    {
        public DescribeFeatureClassesToolboxItem(Type type)
            : base(type)
        {
            DisplayName = LocalizedStrings.GetString("DescribeFeatureClasses");
        }
        /// <summary>
        /// Called on deserialization; it forwards the saved state to the base class without
        /// repeating the caption lookup.
        /// </summary>
        public DescribeFeatureClassesToolboxItem(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
