/*
 * Holds static shared state: the debugger form and an unmanaged event listener pointer, both
 * starting null.
 */
using System.Windows.Forms;
using Autodesk.Map.MapDebugger.Common;

namespace Autodesk.Map.MapDebugger.GWSVIEWER
{
    public partial class GWSViewerApp
    {
        protected static MapDebuggerForm mapDbgForm = null;
        protected unsafe static GWSEventListener* _listener = null;
        public GWSViewerApp()
        {
            
        }
    } 
}
