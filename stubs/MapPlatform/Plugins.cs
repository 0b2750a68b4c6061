// Stand-in for the host GIS platform's plug-in loader (Autodesk.Gis.Plugins): the public types of
// the assemblies in the trust path (a folder, relative to the host's folder) that derive from a
// given type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Autodesk.Gis.Plugins
{
    public enum PluginTrustLevel
    {
        FullTrust,
    }

    public enum PluginCriteria
    {
        /// <summary>Types deriving from the given type.</summary>
        Inherit,
    }

    public static class PluginManager
    {
        public static string TrustPath { get; set; } = "";

        public static Type[] LoadPlugins(PluginTrustLevel trustLevel, PluginCriteria criteria, Type baseType)
        {
            string folder = Path.Combine(Path.GetDirectoryName(typeof(PluginManager).Assembly.Location), TrustPath.Replace('\\', Path.DirectorySeparatorChar));
            List<Type> types = new List<Type>();
            if (!Directory.Exists(folder))
                return types.ToArray();
            foreach (string file in Directory.GetFiles(folder, "*.dll"))
                types.AddRange(Assembly.LoadFrom(file).GetExportedTypes().Where(t => !t.IsAbstract && baseType.IsAssignableFrom(t)));
            return types.ToArray();
        }
    }
}
