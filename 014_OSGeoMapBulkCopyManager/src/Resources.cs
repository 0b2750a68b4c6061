/*
 * Looks up the dialogs' localized strings and the title icon in the assembly's embedded resources,
 * each through its own static ResourceManager.
 */
using System.Drawing;
using System.Resources;

namespace OSGeo.Map.BulkCopyManager
{
    /// <summary>The bulk copy dialog's strings.</summary>
    public static class LocalizedStrings
    {
        private static readonly ResourceManager resources = new ResourceManager("OSGeo.Map.BulkCopyManager.LocalizedStrings", typeof(LocalizedStrings).Assembly);

        public static string GetString(string name)
        {
            // ResourceManager.GetString returns null for a name it does not find, so a caller then
            // gets a null text.
            return resources.GetString(name);
        }
    }
}

namespace Autodesk.Gis.Map.BulkCopyManager.Properties
{
    internal static class Resources
    {
        private static readonly ResourceManager resources = new ResourceManager("Autodesk.Gis.Map.BulkCopyManager.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>The dialog's icon.</summary>
        internal static Icon Title
        {
            get { return (Icon)resources.GetObject("Title"); }
        }
    }
}
