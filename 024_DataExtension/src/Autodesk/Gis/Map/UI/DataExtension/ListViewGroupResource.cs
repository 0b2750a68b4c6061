using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace Autodesk.Gis.Map.UI.DataExtension
{
    /// <summary>
    /// How ManageExtendedProperties.resx stores its list view groups: deserializing one gives a new
    /// ListViewGroup (Mono cannot deserialize a serialized ListViewGroup into a usable one).
    /// </summary>
    [Serializable]
    internal sealed class ListViewGroupResource : IObjectReference
    {
        private string header;
        private string name;

        internal ListViewGroupResource(string header, string name)
        {
            this.header = header;
            this.name = name;
        }

        public object GetRealObject(StreamingContext context)
        {
            return new ListViewGroup(header, HorizontalAlignment.Left) { Name = name };
        }
    }
}
