/*
 * Immutable record pairing a provider name with its plugin type and two flags the plugin factory
 * reads. One flag says whether the plugin constructor takes the provider name, the other whether
 * the plugin is external, which the factory does not instantiate.
 */
using System;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    internal class ProviderPluginInfo
    {
        private string providerName;

        public string ProviderName
        {
            get { return providerName; }
        }
        private Type pluginType;

        public Type PluginType
        {
            get { return pluginType; }
        }
        private bool hasParamProviderName;

        public bool HasParamProviderName
        {
            get { return hasParamProviderName; }
        }

        private bool isExternalPlugin;

        public bool IsExternalPlugin
        {
            get { return isExternalPlugin; }
        }

        /// <summary>
        /// Both flags default to false, so the factory builds the plugin without arguments.
        /// </summary>
        public ProviderPluginInfo(string name, Type type)
        {
            providerName = name;
            pluginType = type;
            hasParamProviderName = false;
            isExternalPlugin = false;
        }

        public ProviderPluginInfo(string name, Type type, bool bParamProviderName)
        {
            providerName = name;
            pluginType = type;
            hasParamProviderName = bParamProviderName;
            isExternalPlugin = false;
        }

        /// <summary>
        /// Only this overload can mark an entry external.
        /// </summary>
        public ProviderPluginInfo(string name, Type type, bool bParamProviderName, bool bExternalPlugin)
        {
            providerName = name;
            pluginType = type;
            hasParamProviderName = bParamProviderName;
            isExternalPlugin = bExternalPlugin;
        }
    }
}
