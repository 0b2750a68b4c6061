using Autodesk.AutoCAD.Runtime;

namespace Autodesk.Map.MapDebugger.Common
{
    /// <summary>
    /// The host command that opens the debugger window.
    /// </summary>
    public static class MapDebuggerCommands
    {
        /// <summary>
        /// Shows the window modeless; closing it only hides it, so the command shows it again.
        /// </summary>
        [CommandMethod("MAPDEBUGGER")]
        public static void ShowMapDebugger()
        {
            MapDebuggerForm form = MapDebuggerForm.GetForm();
            form.Show();
            form.Activate();
        }
    }
}
