/*
 * Looks up resource strings by name, returning an empty string for an empty name, a missing entry,
 * or any exception the resource manager throws.
 */
using System.Text;
using Autodesk.Gis.Map.Shared.Properties;

namespace Autodesk.Gis.Map.Shared
{
    abstract class LocalizedStrings
    {
        public static string GetString(string name)
        {
            string str = "";
            if (name.Length == 0)
                return str;
            try
            {
                str = Resources.ResourceManager.GetString(name);
            }
            catch
            {
            }
            if (str != null)
                return str;
            else
                return "";
        }
    }
}
