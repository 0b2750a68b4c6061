using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.Map.Platform;
using OSGeo.MapGuide;

namespace Autodesk.Gis.Map.Platform.Utils
{
    /// <summary>The map-server helpers of the platform: services, feature-source documents and ids, layers added to the current map.</summary>
    public static class Util
    {
        public static MgResourceService ResourceService
        {
            get { return (MgResourceService)AcMapServiceFactory.GetService(MgServiceType.ResourceService); }
        }

        public static MgFeatureService FeatureService
        {
            get { return (MgFeatureService)AcMapServiceFactory.GetService(MgServiceType.FeatureService); }
        }

        /// <summary>A feature-source document of a provider with its connection parameters (name, value, name, value …).</summary>
        public static string CreateFeatureSourceDefinition(string providerName, string[] keyValuePairs)
        {
            XElement document = new XElement("FeatureSource", new XElement("Provider", providerName));
            for (int i = 0; i + 1 < keyValuePairs.Length; i += 2)
                document.Add(new XElement("Parameter", new XElement("Name", keyValuePairs[i]), new XElement("Value", keyValuePairs[i + 1] ?? "")));
            return document.ToString();
        }

        public static byte[] StringToBytes(string text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        /// <summary>The feature-source id of a file: its full path in the library ('\' as '/', ':' as '$').</summary>
        public static string ToUniqueResourceId(FileInfo file)
        {
            return PathToResourceId(file.FullName);
        }

        /// <summary>The id the feature service opens a file by (as ToUniqueResourceId).</summary>
        public static string ToResourceId(this FileInfo file)
        {
            return ToUniqueResourceId(file);
        }

        public static string ToUniqueResourceId(DirectoryInfo folder)
        {
            return PathToResourceId(folder.FullName);
        }

        private static string PathToResourceId(string path)
        {
            return "Library://" + path.Replace("\\", "/").Replace(":", "$") + ".FeatureSource";
        }

        /// <summary>Adds a layer of a feature class (in a group, if named) to the current map; named as the class (with a number when taken).</summary>
        public static MgLayerBase AddToMap(MgResourceIdentifier featureSource, string schemaName, string className, string group)
        {
            AcMapMap map = AcMapMap.GetCurrentMap();
            MgLayerCollection layers = map.GetLayers();
            string name = className;
            for (int i = 1; layers.Contains(name); i++)
                name = className + i;
            DrawingLayer layer = new DrawingLayer(name, featureSource.Name, schemaName + ":" + className) { Group = group ?? "" };
            HostApplicationServices.WorkingDatabase.Layers.Add(layer);
            return map.GetLayers().GetItem(name);
        }

        /// <summary>Adds a layer of the feature source's first class; null when it has none.</summary>
        public static MgLayerBase AddFirstFeatureClassToMap(MgResourceIdentifier featureSource, string group)
        {
            MgStringCollection schemas = FeatureService.GetSchemas(featureSource);
            for (int i = 0; i < schemas.GetCount(); i++)
            {
                MgStringCollection classes = FeatureService.GetClasses(featureSource, schemas.GetItem(i));
                if (classes.GetCount() > 0)
                    return AddToMap(featureSource, schemas.GetItem(i), classes.GetItem(0), group);
            }
            return null;
        }

        /// <summary>The current feature's values of those properties (as text; null ones left out).</summary>
        public static MgPropertyCollection ReadFeature(MgFeatureReader reader, StringCollection propertyNames)
        {
            MgPropertyCollection feature = new MgPropertyCollection();
            foreach (string name in propertyNames.Cast<string>().Where(n => !reader.IsNull(n)))
                feature.Add(new MgStringProperty(name, reader.GetString(name)));
            return feature;
        }
    }
}
