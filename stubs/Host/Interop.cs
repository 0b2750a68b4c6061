// Stand-in for the CAD host's automation interface (Autodesk.AutoCAD.Interop): the preferences and
// their file settings.
using System.IO;

namespace Autodesk.AutoCAD.Interop
{
    public class AcadPreferences
    {
        internal AcadPreferences()
        {
        }

        public AcadPreferencesFiles Files { get; } = new AcadPreferencesFiles();
    }

    public class AcadPreferencesFiles
    {
        internal AcadPreferencesFiles()
        {
        }

        /// <summary>The host's main customization (menu) file, beside the host program.</summary>
        public string MenuFile { get; set; } = Path.Combine(Path.GetDirectoryName(typeof(AcadPreferences).Assembly.Location), "acmap.cuix");
    }
}
