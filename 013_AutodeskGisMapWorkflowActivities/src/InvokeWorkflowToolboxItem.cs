/*
 * Toolbox entry for the activity that runs another workflow file. It is labelled with the
 * localized "InvokeAnotherWorkflow" caption, the same key that activity uses for its own display
 * name.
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
    public class InvokeWorkflowToolboxItem : ActivityToolboxItem
    {
        public InvokeWorkflowToolboxItem(Type type) : base(type)
        {
            DisplayName = LocalizedStrings.GetString("InvokeAnotherWorkflow");
        }
        /// <summary>
        /// Restores the item from serialized state with no caption lookup.
        /// </summary>
        public InvokeWorkflowToolboxItem(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
