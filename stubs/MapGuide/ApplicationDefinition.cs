// Stand-in for the host's web-layout object model (Autodesk.Gis.ObjectModels.ApplicationDefinition):
// an application definition with map groups and widgets, and its XmlSerializer form.
using System;
using System.Collections;
using System.Linq;
using Autodesk.MapGuide.Studio.Site;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    public class ApplicationDefinitionResourceManager
    {
        private static readonly ApplicationDefinitionResourceManager instance = new ApplicationDefinitionResourceManager();

        public static ApplicationDefinitionResourceManager GetInstance()
        {
            return instance;
        }

        public Func<SiteConnection> SiteConnectionDelegate { get; set; }
    }

    public class ApplicationDefinition
    {
        private static readonly string[] defaultWidgets = { "Map", "Navigator", "Legend", "SelectionPanel", "ZoomIn", "ZoomOut", "Pan", "Select" };

        public string Title { get; set; } = "";
        public ArrayList MapGroups { get; } = new ArrayList();
        public ArrayList Widgets { get; } = new ArrayList();

        /// <summary>A map group with one map (custom content) and the default widgets.</summary>
        public void AddDefaultControls()
        {
            ApplicationDefinitionMapGroup group = new ApplicationDefinitionMapGroup();
            group.Maps.Add(new ApplicationDefinitionMap { CustomContent = new ApplicationDefinitionMapCustomContent() });
            MapGroups.Add(group);
            Widgets.AddRange(defaultWidgets);
        }

        public object GetAsXmlObject()
        {
            return new ApplicationDefinitionXml
            {
                Title = Title,
                MapSet = MapGroups.Cast<ApplicationDefinitionMapGroup>().Select(g => new MapGroupXml
                {
                    Map = g.Maps.Cast<ApplicationDefinitionMap>().Select(m => ((ApplicationDefinitionMapCustomContent)m.CustomContent).ResourceId).ToArray(),
                }).ToArray(),
                Widget = Widgets.Cast<string>().ToArray(),
            };
        }
    }

    public class ApplicationDefinitionMapGroup
    {
        public ArrayList Maps { get; } = new ArrayList();
    }

    public class ApplicationDefinitionMap
    {
        public object CustomContent { get; set; }
    }

    public class ApplicationDefinitionMapCustomContent
    {
        public string ResourceId { get; set; }
    }

    [System.Xml.Serialization.XmlRoot("ApplicationDefinition")]
    public class ApplicationDefinitionXml
    {
        public string Title;
        public MapGroupXml[] MapSet;
        public string[] Widget;
    }

    public class MapGroupXml
    {
        public string[] Map;
    }
}
