/*
 * Toolbox entry for describing existing connections; it sets a localized display name, and its
 * SerializationInfo constructor lets the designer restore a serialized item.
 */
using System;
using System.Runtime.Serialization;
using System.Workflow.ComponentModel.Design;

using Autodesk.Gis.Map.Workflow.Resource;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    /// <summary>
    /// DescribeExistingConnectionToolboxItem
    /// </summary>
    [Serializable]
    public class DescribeExistingConnectionToolboxItem : ActivityToolboxItem
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DescribeExistingConnectionToolboxItem(Type type)
            : base(type)
        {
            // The label comes from the localized "DescribeExistingConnections" string rather than
            // from the type name.
            DisplayName = LocalizedStrings.GetString("DescribeExistingConnections");
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DescribeExistingConnectionToolboxItem(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
