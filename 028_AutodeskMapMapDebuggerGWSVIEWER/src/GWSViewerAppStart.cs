using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Gis.Map.Platform;
using Autodesk.Map.MapDebugger.Common;

namespace Autodesk.Map.MapDebugger.GWSVIEWER
{
    /// <summary>
    /// Starts and ends the viewer: the "GWS" panel of the map debugger over the working drawing's
    /// workspace and the listener that logs the workspace's events.
    /// </summary>
    public partial class GWSViewerApp
    {
        public static unsafe void Initialize()
        {
            mapDbgForm = MapDebuggerForm.GetForm();
            IGWS* gws = IGWS.FromManaged(AcMapMap.GetCurrentMap().GetGws());
            GWSViewTreeNode.SetGWS(gws);
            DebuggerTree tree = new DebuggerTree();
            tree.Root = GWSViewTreeNode.UpDateTreeView();
            mapDbgForm.RegisterPanel(tree);
            _listener = (GWSEventListener*)Marshal.AllocHGlobal(sizeof(GWSEventListener));
            Module1.InitializeListener(_listener, gws);
        }

        public static unsafe void Terminate()
        {
            if (_listener != null)
            {
                Module1.TerminateListener(_listener);
                Marshal.FreeHGlobal((System.IntPtr)_listener);
                _listener = null;
            }
        }

        /// <summary>Rebuilds the panel's tree from the workspace.</summary>
        public static void UpdateTreeView()
        {
            GWSViewTreeNode.UpDateTreeView();
        }
    }

    /// <summary>The viewer as the host loads it.</summary>
    public class GWSViewerExtension : IExtensionApplication
    {
        public void Initialize()
        {
            GWSViewerApp.Initialize();
        }

        public void Terminate()
        {
            GWSViewerApp.Terminate();
        }
    }
}
