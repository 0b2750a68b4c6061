/*
 * Toolbox entry for the FDO data-store connection activity. The type constructor gives it a
 * localized display name, and the serialization constructor lets the toolbox restore it.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using System.Workflow.ComponentModel.Design;
using Autodesk.Gis.Map.Workflow.Resource;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    [Serializable]
    public class ConnectToFDODataStoreToolboxItem : ActivityToolboxItem
    {
        public ConnectToFDODataStoreToolboxItem(Type type) : base(type)
        {
            this.DisplayName = LocalizedStrings.GetString("ConnectToFDODataStore");
        }

        public ConnectToFDODataStoreToolboxItem(SerializationInfo info, StreamingContext context) :
            base(info, context)
        { }
    }
}
