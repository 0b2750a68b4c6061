// Stand-in for the host GIS platform's plug-in loader (Autodesk.Gis.Plugins): the public types of
// the assemblies in the trust path (a folder, relative to the host's folder) that derive from a
// given type, created by their constructors; and the host's data connection plug-in contract.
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

        public static object CreateInstance(Type type)
        {
            return Activator.CreateInstance(type);
        }

        public static object CreateInstance(Type type, object[] arguments)
        {
            return Activator.CreateInstance(type, arguments);
        }
    }
}

namespace Autodesk.Gis.Map.DataConnect.Plugins
{
    /// <summary>A data connection plug-in of the host's data connect dialog.</summary>
    public interface IDataConnectConnectionPlugin
    {
    }

    /// <summary>The provider names a data connection plug-in serves.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DataConnectPluginAttribute : Attribute
    {
        public DataConnectPluginAttribute(params string[] providerNames)
        {
            ProviderNames = providerNames;
        }

        public string[] ProviderNames { get; }
    }
}
