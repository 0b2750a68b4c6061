using System.Resources;

namespace Autodesk.Gis.Map.Workflow.Resource
{
    /// <summary>The workflow parts' strings (018 and the activities, designer host and commands built on it).</summary>
    public static class LocalizedStrings
    {
        // Names are read in either case ("For" and "for"); a string table cannot hold both.
        public static ResourceManager ResourceManager { get; } = new ResourceManager("Autodesk.Gis.Map.Workflow.Resource.LocalizedStrings", typeof(LocalizedStrings).Assembly) { IgnoreCase = true };

        public static string GetString(string name)
        {
            return ResourceManager.GetString(name);
        }
    }
}
