/*
 * Looks up the editor's strings by key in the assembly's LocalResources resources for the current
 * UI culture; a missing key gives null.
 */
using System.Resources;

namespace Autodesk.AutoCAD.Customization
{
    /// <summary>
    /// The strings of the customization editor.
    /// </summary>
    public static class LocalResources
    {
        private static readonly ResourceManager resources = new ResourceManager("Autodesk.AutoCAD.Customization.LocalResources", typeof(LocalResources).Assembly);

        public static string GetString(string name)
        {
            return resources.GetString(name);
        }
    }
}
