/*
 * Maps an FDO provider name to the plugin that edits its connection parameters and creates that
 * plugin on demand. The lookup table is built on first use with SDF and SHP entries.
 * GetConnectionPlugin returns null rather than throwing for any name or entry it cannot turn into
 * a plugin.
 */
using System;
using System.Collections.Generic;
using Autodesk.Gis.Plugins;
using Autodesk.Gis.Map.DataConnect.Plugins;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    internal class ConnectionPluginFactory_GlobalStrings
    {
        public const string k_sPluginManagerTrustedPath = "Plugins\\\\DataConnect";
    }

    class ConnectionPluginFactory
    {
        static IDictionary<string, ProviderPluginInfo> connectionPluginInfo;

        /// <summary>
        /// Returns null for an empty or unknown name, an entry without a plugin type, an external
        /// entry (no instance is created for it), or a creation that throws, which is written to
        /// the console.
        /// </summary>
        public static IConnectionParametersPlugin GetConnectionPlugin(string providerName)
        {
            if (String.IsNullOrEmpty(providerName))
                return null;
            
            if (!ConnectionPluginInfo.ContainsKey(providerName) )
               return null;

           ProviderPluginInfo info = ConnectionPluginInfo[providerName];
           if (null == info || null == info.PluginType)
               return null;

           IConnectionParametersPlugin plugin = null;
           try
           {
               object obj = null;

               if (!info.IsExternalPlugin)
               {
                   // Entries flagged with a provider-name parameter pass the name to the plugin
                   // constructor. Both built-in entries use the two-argument ProviderPluginInfo
                   // constructor, so they are created without arguments.
                   if (info.HasParamProviderName)
                   {
                       obj = PluginManager.CreateInstance(info.PluginType, new string[] { providerName });
                   }
                   else
                   {
                       obj = PluginManager.CreateInstance(info.PluginType);
                   }
               }
               // An object that does not implement IConnectionParametersPlugin becomes null here
               // instead of failing.
               plugin = obj as IConnectionParametersPlugin;
           }
           catch (Exception ex)
           {
               System.Console.WriteLine(ex.ToString());
           }
           return plugin;
        }

        static IDictionary<string, ProviderPluginInfo> ConnectionPluginInfo
        {
            get 
            {
                if (null == connectionPluginInfo)
                {
                    connectionPluginInfo = new Dictionary<string, ProviderPluginInfo>();
                    connectionPluginInfo.Add("OSGeo.SDF.3.4",
                        new ProviderPluginInfo("OSGeo.SDF.3.4", typeof(SDFConnectionParametersPlugin)));
                    connectionPluginInfo.Add("OSGeo.SHP.3.4",
                        new ProviderPluginInfo("OSGeo.SHP.3.4", typeof(SHPConnectionParametersPlugin)));
                 }
                return connectionPluginInfo; 
            }
        }
        /// <summary>
        /// Each type with exactly one matching custom attribute that casts to
        /// DataConnectPluginAttribute is registered as an external entry under every provider name
        /// it lists. A name already present is overwritten.
        /// </summary>
        private static void AddProviderPluginInfoForPluginTypes(Type[] provPluginsTypes, IDictionary<string, ProviderPluginInfo> htProvPluginInfo)
        {
            foreach (Type type in provPluginsTypes)
            {
                object[] customAttribs = type.GetCustomAttributes(typeof(IDataConnectConnectionPlugin), false);
                if (1 == customAttribs.Length )
                {
                    DataConnectPluginAttribute custAttrib = customAttribs[0] as DataConnectPluginAttribute;
                    if (null != custAttrib)
                    {
                        string[] sProviderNames = custAttrib.ProviderNames;
                        foreach (string sProviderName in sProviderNames)
                        {
                            htProvPluginInfo[sProviderName] = new ProviderPluginInfo(sProviderName, type, false, true);
                        }
                    }
                }
            }
        }
    }
}
