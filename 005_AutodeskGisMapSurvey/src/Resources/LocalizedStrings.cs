using System.Resources;

namespace Autodesk.Gis.Map.Survey.Resources
{
    /// <summary>
    /// The strings of the survey parts.
    /// </summary>
    public static class LocalizedStrings
    {
        private static readonly ResourceManager resources = new ResourceManager("Autodesk.Gis.Map.Survey.Resources.LocalizedStrings", typeof(LocalizedStrings).Assembly);

        public static string GetString(string name)
        {
            return resources.GetString(name);
        }
    }
}

namespace Autodesk.Gis.Map.Survey.UI.Resources
{
    /// <summary>
    /// The names of the survey UI's project-level sheets.
    /// </summary>
    public static class LocalizedStrings
    {
        private static readonly ResourceManager resources = new ResourceManager("Autodesk.Gis.Map.Survey.UI.Resources.LocalizedStrings", typeof(LocalizedStrings).Assembly);

        public static string GetString(string name)
        {
            return resources.GetString(name);
        }
    }
}
