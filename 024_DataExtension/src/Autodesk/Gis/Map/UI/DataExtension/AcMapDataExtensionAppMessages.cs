using Autodesk.AutoCAD.ApplicationServices;

namespace Autodesk.Gis.Map.UI.DataExtension
{
    public partial class AcMapDataExtensionApp
    {
        /// <summary>Writes to the command line.</summary>
        public static void WriteMessage(string message)
        {
            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(message);
        }
    }
}
