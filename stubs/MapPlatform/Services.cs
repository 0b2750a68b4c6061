// Stand-in for the host GIS platform's map-server services over the drawing
// (Autodesk.Gis.Map.Platform.AcMapServiceFactory): a feature source's resource content is its
// element in the drawing, its spatial contexts are its store's, and a layer's features are read
// from its feature source's store (only the chosen properties; an IN filter as Select takes it).
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.Map.GeospatialManager;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Commands.Feature;
using OSGeo.FDO.Commands.SpatialContext;
using OSGeo.FDO.Connections;
using OSGeo.MapGuide;

namespace Autodesk.Gis.Map.Platform
{
    public static class AcMapServiceFactory
    {
        public static MgService GetService(MgServiceType type)
        {
            if (type == MgServiceType.ResourceService)
                return new DrawingResourceService();
            return new DrawingFeatureService();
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
            public override MgByteReader GetResourceContent(MgResourceIdentifier resource)
            {
                DrawingFeatureSource source = HostApplicationServices.WorkingDatabase.FeatureSources.FirstOrDefault(s => s.Name == resource.Name);
                if (source == null)
                    throw new OSGeo.FDO.Common.Exception("The resource " + resource.Resource + " does not exist.");
                return new MgByteReader(source.Element.ToString());
            }
        }

        private sealed class DrawingFeatureService : MgFeatureService
        {
            public override MgSpatialContextReader GetSpatialContexts(MgResourceIdentifier resource, bool activeOnly)
            {
                ISpatialContextReader reader = ((IGetSpatialContexts)Connection(resource).CreateCommand(CommandType.CommandType_GetSpatialContexts)).Execute();
                List<string[]> contexts = new List<string[]>();
                while (reader.ReadNext())
                    contexts.Add(new[] { reader.GetName(), reader.GetCoordinateSystem(), reader.GetCoordinateSystemWkt() });
                return new MgSpatialContextReader(contexts);
            }
        }
    }

    /// <summary>A layer of the drawing's map.</summary>
    internal sealed class DrawingLayer : MgLayerBase
    {
        internal DrawingLayer(string name, string featureSourceId, string featureClassName)
            : base(name, featureSourceId, featureClassName)
        {
        }

        public override MgFeatureReader SelectFeatures(MgFeatureQueryOptions options)
        {
            MgResourceIdentifier source = new MgResourceIdentifier(FeatureSourceId);
            ISelect select = (ISelect)AcMapServiceFactory.Connection(source).CreateCommand(CommandType.CommandType_Select);
            // A layer on an extension shows its feature class's features (joined and calculated values are not computed here).
            System.Xml.Linq.XElement extension = AcMapMap.GetCurrentMap().GetExtension(source.Name, FeatureClassName);
            select.FeatureClassName = extension != null ? (string)extension.Element("FeatureClass") : FeatureClassName;
            select.Filter = options.Filter;
            return new Reader(select.Execute(), options.Properties);
        }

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

            public override void Close()
            {
                reader.Close();
            }
        }
    }
}
