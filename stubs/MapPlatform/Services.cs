// Stand-in for the host GIS platform's map-server services over the drawing
// (Autodesk.Gis.Map.Platform.AcMapServiceFactory): a feature source's resource content is its
// element in the drawing, its spatial contexts are its store's, and a layer's features are read
// from its feature source's store (only the chosen properties; an IN filter as Select takes it).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.Map.GeospatialManager;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Commands.Feature;
using OSGeo.FDO.Commands.SpatialContext;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Schema;
using OSGeo.MapGuide;

namespace Autodesk.Gis.Map.Platform
{
    public enum AcMapServiceType
    {
        ResourceService,
        FeatureService,
    }

    public static class AcMapServiceFactory
    {
        public static MgService GetService(MgServiceType type)
        {
            if (type == MgServiceType.ResourceService)
                return new DrawingResourceService();
            return new AcMapFeatureService();
        }

        public static MgService GetService(AcMapServiceType type)
        {
            return GetService(type == AcMapServiceType.ResourceService ? MgServiceType.ResourceService : MgServiceType.FeatureService);
        }

        /// <summary>The open connection of a feature source (Library://Name.FeatureSource) of the working drawing.</summary>
        internal static IConnection Connection(MgResourceIdentifier resource)
        {
            IGWSFeatureSource source = AcMapMap.GetCurrentMap().GetGws().FeatureSourceCollection.Find(resource.Name);
            if (source == null)
                throw new OSGeo.FDO.Common.Exception("The feature source " + resource.Resource + " does not exist.");
            return source.StartSession().Connection;
        }

        private sealed class DrawingResourceService : MgResourceService
        {
            /// <summary>
            /// This stub looks up only the drawing's feature sources, by name, whatever the
            /// resource type. It returns the drawing's own element for that source rather than a
            /// stored resource document. A name with no feature source throws an FDO exception,
            /// where MapGuide throws MgResourceNotFoundException.
            /// </summary>
            public override MgByteReader GetResourceContent(MgResourceIdentifier resource)
            {
                DrawingFeatureSource source = HostApplicationServices.WorkingDatabase.FeatureSources.FirstOrDefault(s => s.Name == resource.Name);
                if (source == null)
                    throw new OSGeo.FDO.Common.Exception("The resource " + resource.Resource + " does not exist.");
                return new MgByteReader(source.Element.ToString());
            }

            /// <summary>
            /// A feature source's document (&lt;FeatureSource&gt;&lt;Provider/&gt;&lt;Parameter&gt;&lt;Name/&gt;&lt;Value/&gt;…)
            /// becomes a feature source of the drawing, named as the resource.
            /// </summary>
            public override void SetResource(MgResourceIdentifier resource, MgByteReader content, MgByteReader header)
            {
                // The header is ignored, and any content, whatever the resource type, becomes a
                // new feature source of the drawing. MapGuide's resource service instead stores
                // the content as the resource of that identifier.
                XElement document = XElement.Parse(content.ToString());
                string connection = string.Join(";", document.Elements("Parameter").Select(p => (string)p.Element("Name") + "=" + (string)p.Element("Value")));
                XElement element = new XElement("FeatureSource", new XAttribute("Name", resource.Name), new XAttribute("Provider", (string)document.Element("Provider") ?? ""), new XAttribute("Connection", connection));
                AcMapMap.GetCurrentMap().AddFeatureSource(new DrawingFeatureSource(resource.Name, (string)element.Attribute("Provider"), connection, element));
            }

            /// <summary>
            /// The folder and depth are ignored, and only feature sources are listed; any other
            /// type gives an empty list. MapGuide's resource service lists the folder's resources
            /// of that type down to the given depth.
            /// </summary>
            public override MgByteReader EnumerateResources(MgResourceIdentifier folder, int depth, string type)
            {
                return new MgByteReader(new XElement("ResourceList", type != "FeatureSource" ? null : HostApplicationServices.WorkingDatabase.FeatureSources
                    .Select(s => new XElement("ResourceDocument", new XElement("ResourceId", "Library://" + s.Name + ".FeatureSource")))).ToString());
            }
        }

    }

    /// <summary>The feature service over the drawing's feature sources.</summary>
    public class AcMapFeatureService : MgFeatureService
    {
        internal AcMapFeatureService()
        {
        }

        /// <summary>
        /// The activeOnly flag is ignored here, so every spatial context of the store is returned.
        /// MapGuide returns only the active one when the flag is true.
        /// </summary>
        public override MgSpatialContextReader GetSpatialContexts(MgResourceIdentifier resource, bool activeOnly)
        {
            ISpatialContextReader reader = ((IGetSpatialContexts)AcMapServiceFactory.Connection(resource).CreateCommand(CommandType.CommandType_GetSpatialContexts)).Execute();
            List<string[]> contexts = new List<string[]>();
            while (reader.ReadNext())
                contexts.Add(new[] { reader.GetName(), reader.GetCoordinateSystem(), reader.GetCoordinateSystemWkt() });
            return new MgSpatialContextReader(contexts);
        }

        public override MgStringCollection GetSchemas(MgResourceIdentifier resource)
        {
            return new MgStringCollection(Schemas(resource).Select(s => s.Name));
        }

        public override MgStringCollection GetClasses(MgResourceIdentifier resource, string schemaName)
        {
            return new MgStringCollection(Schemas(resource).Where(s => s.Name == schemaName).SelectMany(s => s.Classes).Select(c => c.Name));
        }

        private static OSGeo.FDO.Schema.FeatureSchemaCollection Schemas(MgResourceIdentifier resource)
        {
            return ((OSGeo.FDO.Commands.Schema.IDescribeSchema)AcMapServiceFactory.Connection(resource).CreateCommand(CommandType.CommandType_DescribeSchema)).Execute();
        }

        public override MgFeatureReader SelectFeatures(MgResourceIdentifier resource, string className, MgFeatureQueryOptions options)
        {
            ISelect select = (ISelect)AcMapServiceFactory.Connection(resource).CreateCommand(CommandType.CommandType_Select);
            select.FeatureClassName = className;
            select.Filter = options.Filter;
            return new Reader(select.Execute(), options.Properties);
        }

        /// <summary>An FDO reader with only the chosen properties (all when none is chosen).</summary>
        private sealed class Reader : MgFeatureReader
        {
            private readonly IFeatureReader reader;
            private readonly List<string> properties;

            internal Reader(IFeatureReader reader, List<string> properties)
            {
                this.reader = reader;
                this.properties = properties;
            }

            public override bool ReadNext()
            {
                return reader.ReadNext();
            }

            /// <summary>A property that was not chosen is null.</summary>
            public override bool IsNull(string name)
            {
                return (properties.Count > 0 && !properties.Contains(name)) || reader.IsNull(name);
            }

            public override string GetString(string name)
            {
                if (properties.Count > 0 && !properties.Contains(name))
                    throw new OSGeo.FDO.Common.Exception("The property '" + name + "' was not selected.");
                return reader.GetString(name);
            }

            /// <summary>The FDO class's data and geometric properties (an FDO Decimal is a Double here).</summary>
            public override MgClassDefinition GetClassDefinition()
            {
                ClassDefinition source = reader.GetClassDefinition();
                MgClassDefinition definition = new MgClassDefinition();
                foreach (PropertyDefinition property in source.Properties)
                {
                    DataPropertyDefinition data = property as DataPropertyDefinition;
                    if (data == null)
                    {
                        definition.GetProperties().Add(new MgGeometricPropertyDefinition(property.Name, ((GeometricPropertyDefinition)property).GeometryTypes));
                        continue;
                    }
                    FieldInfo type = typeof(MgPropertyType).GetField(data.DataType.ToString().Substring("DataType_".Length), BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
                    MgDataPropertyDefinition converted = new MgDataPropertyDefinition(data.Name, type != null ? (int)type.GetValue(null) : MgPropertyType.Double);
                    definition.GetProperties().Add(converted);
                    if (source.IdentityProperties.Contains(data.Name))
                        definition.GetIdentityProperties().Add(converted);
                }
                return definition;
            }

            public override void Close()
            {
                reader.Close();
            }
        }

        /// <summary>Whether the feature source's store opens.</summary>
        public bool TestConnection(MgResourceIdentifier resource)
        {
            try
            {
                AcMapServiceFactory.Connection(resource);
                return true;
            }
            catch (OSGeo.FDO.Common.Exception)
            {
                return false;
            }
        }
    }

    /// <summary>A layer of the drawing's map.</summary>
    internal sealed class DrawingLayer : MgLayerBase
    {
        private readonly Autodesk.AutoCAD.DatabaseServices.DrawingLayer layer;

        internal DrawingLayer(Autodesk.AutoCAD.DatabaseServices.DrawingLayer layer)
            : base(layer.Name, "Library://" + layer.FeatureSource + ".FeatureSource", layer.FeatureClass)
        {
            this.layer = layer;
            Group = layer.Group.Length > 0 ? new MgLayerGroup(layer.Group) : null;
        }

        /// <summary>Renaming the map layer renames the drawing's layer.</summary>
        public override string Name
        {
            get { return layer.Name; }
            set { layer.Name = value; }
        }

        public override MgFeatureReader SelectFeatures(MgFeatureQueryOptions options)
        {
            MgResourceIdentifier source = new MgResourceIdentifier(FeatureSourceId);
            // A layer on an extension shows its feature class's features (joined and calculated values are not computed here).
            System.Xml.Linq.XElement extension = AcMapMap.GetCurrentMap().GetExtension(source.Name, FeatureClassName);
            return new AcMapFeatureService().SelectFeatures(source, extension != null ? (string)extension.Element("FeatureClass") : FeatureClassName, options);
        }
    }
}
