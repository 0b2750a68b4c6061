/*
 * Looks up the catalog's localized strings through one shared ResourceManager over this assembly's
 * Strings resources. It also writes error text to the active document's command line, ending each
 * message with a newline.
 */
using System;
using System.Resources;
using Autodesk.AutoCAD.ApplicationServices;

namespace Autodesk.Map.Catalog.Resource
{
    /// <summary>The catalog's string table.</summary>
    public class ResourceMgr
    {
        /// <summary>
        /// The base name must match the embedded resource's full name, and
        /// ResourceManager.GetString returns null for a key it does not find.
        /// </summary>
        private readonly ResourceManager manager = new ResourceManager("Autodesk.Map.Catalog.Resource.Strings", typeof(ResourceMgr).Assembly);

        /// <summary>
        /// The constructor is private, so Instance is the only object and is created once, when the
        /// type is first used.
        /// </summary>
        private ResourceMgr()
        {
        }

        public static ResourceMgr Instance { get; } = new ResourceMgr();

        public string GetString(string key)
        {
            return manager.GetString(key);
        }
    }
}

namespace Autodesk.Map.Catalog.Resource.Utility
{
    /// <summary>Reports the catalog's errors on the host's command line.</summary>
    public static class MetadataViewerUtils
    {
        public static void PushError(string message)
        {
            // This needs an active document, because the text goes to that document's editor.
            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(message + Environment.NewLine);
        }

        public static void ReportManagedException(Exception exception)
        {
            PushError(exception.Message);
        }
    }
}
