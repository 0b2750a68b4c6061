using System.Windows.Forms;

namespace Autodesk.Map.MapDebugger.Common
{
    /// <summary>
    /// Tree holding the event nodes of the debugger
    /// </summary>
    public class EventTree : DebuggerTree
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EventTree()
        {
        }
    }
}
