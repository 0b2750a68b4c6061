// Stand-in for the host GIS platform's map of a drawing (Autodesk.Gis.Map.Platform.AcMapMap): built
// from the host's drawing database: its feature sources (a GWS over FDO connections) and their
// extensions (the drawing's <Extension> elements in the map server's feature-source form), its
// layers, one drawing entity per layer feature, feature highlight (printed) and its survey sources.
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.Map.GeospatialManager;
using Autodesk.Gis.Map.Survey;
using OSGeo.FDO.ClientServices;
using OSGeo.FDO.Connections;
using OSGeo.MapGuide;

namespace Autodesk.Gis.Map.Platform
{
    public class AcMapMap : MgMapBase
    {
        private static readonly ConditionalWeakTable<Database, AcMapMap> maps = new ConditionalWeakTable<Database, AcMapMap>();
        private readonly Database database;
        private readonly IGWS gws = new IGWS();
        private readonly List<SurveyEngine> surveyEngines = new List<SurveyEngine>();

        private AcMapMap(Database database)
        {
            this.database = database;
            foreach (DrawingFeatureSource source in database.FeatureSources)
                AddSource(source);
        }

        private void AddSource(DrawingFeatureSource source)
        {
            try
            {
                IConnection connection = FeatureAccessManager.GetConnectionManager().CreateConnection(source.Provider);
                connection.ConnectionString = source.Connection;
                gws.FeatureSourceCollection.Add(source.Name, IGWSFeatureSource.Create(connection));
            }
            catch (OSGeo.FDO.Common.Exception)
            {
                // A source of an unknown provider is not part of the map.
            }
            if (source.Element.Elements("SurveyProject").Any())
                surveyEngines.Add(new SurveyEngine(source));
        }

        /// <summary>Adds a feature source to the drawing (replacing one of the same name) and to the map's workspace.</summary>
        internal void AddFeatureSource(DrawingFeatureSource source)
        {
            database.FeatureSources.RemoveAll(s => s.Name == source.Name);
            database.FeatureSources.Add(source);
            AddSource(source);
        }

        /// <summary>Adds a layer to the drawing and returns it as a map layer.</summary>
        internal MgLayerBase AddLayer(Autodesk.AutoCAD.DatabaseServices.DrawingLayer layer)
        {
            database.Layers.Add(layer);
            return GetLayers().GetItem(layer.Name);
        }

        /// <summary>The map of the working drawing.</summary>
        public static AcMapMap GetCurrentMap()
        {
            return GetMap(HostApplicationServices.WorkingDatabase);
        }

        public static AcMapMap GetMap(Database database)
        {
            return maps.GetValue(database, d => new AcMapMap(d));
        }

        /// <summary>The map's coordinate system as WKT; empty while the drawing has none.</summary>
        public string GetMapSRS()
        {
            return mapSrs;
        }

        internal string mapSrs = "";

        /// <summary>The feature sources of the drawing.</summary>
        public IGWS GetGws()
        {
            return gws;
        }

        public override MgLayerCollection GetLayers()
        {
            return new MgLayerCollection(database.Layers.Select(l => new DrawingLayer(l)));
        }

        /// <summary>The groups the drawing's layers are in.</summary>
        public List<MgLayerGroup> GetLayerGroups()
        {
            return database.Layers.Select(l => l.Group).Where(g => g.Length > 0).Distinct().Select(g => new MgLayerGroup(g)).ToList();
        }

        /// <summary>The extension of that name on a feature source, or null.</summary>
        public XElement GetExtension(string featureSource, string extension)
        {
            return GetExtensions(featureSource).FirstOrDefault(e => (string)e.Element("Name") == extension);
        }

        public IEnumerable<XElement> GetExtensions(string featureSource)
        {
            DrawingFeatureSource source = database.FeatureSources.FirstOrDefault(s => s.Name == featureSource);
            return source != null ? source.Element.Elements("Extension") : Enumerable.Empty<XElement>();
        }

        /// <summary>Writes an extension (a copy) into its feature source, replacing the one of the same name; the workspace's sinks hear it.</summary>
        public void CommitExtension(string featureSource, XElement extension)
        {
            DrawingFeatureSource source = database.FeatureSources.First(s => s.Name == featureSource);
            XElement old = GetExtension(featureSource, (string)extension.Element("Name"));
            if (old == null)
                source.Element.Add(extension);
            else if (old != extension)
                old.ReplaceWith(extension);
            gws.RaiseChanged(new GwsEventArgs(old == null ? "ExtensionAdded" : "ExtensionModified", featureSource, 0, (string)extension.Element("Name")));
            gws.RaiseChanged(new GwsEventArgs("FeatureSourceSchemaModified", featureSource, 0));
        }

        /// <summary>Tells the workspace's sinks that the feature source's schema changed.</summary>
        public void SchemaModified(string featureSource)
        {
            gws.RaiseChanged(new GwsEventArgs("FeatureSourceSchemaModified", featureSource, 0));
        }

        private static long lastEntity;
        private readonly Dictionary<string, ObjectId> entities = new Dictionary<string, ObjectId>();
        private readonly Dictionary<long, KeyValuePair<string, long>> features = new Dictionary<long, KeyValuePair<string, long>>();

        /// <summary>The drawing entity that shows a feature of a layer.</summary>
        public ObjectId GetEntity(string layer, long featureId)
        {
            ObjectId entity;
            if (!entities.TryGetValue(layer + "\n" + featureId, out entity))
            {
                entities[layer + "\n" + featureId] = entity = new ObjectId(System.Threading.Interlocked.Increment(ref lastEntity));
                features[entity.Handle] = new KeyValuePair<string, long>(layer, featureId);
            }
            return entity;
        }

        /// <summary>The layer and feature an entity shows; false for an entity of no layer feature.</summary>
        public bool GetFeature(ObjectId entity, out string layer, out long featureId)
        {
            KeyValuePair<string, long> feature;
            bool found = features.TryGetValue(entity.Handle, out feature);
            layer = feature.Key;
            featureId = feature.Value;
            return found;
        }

        /// <summary>Highlights features of a layer in the drawing (printed here).</summary>
        public void Highlight(string layer, IEnumerable<long> featureIds, string highlight)
        {
            Host.HostStart.Output.WriteLine("Highlight " + layer + " [" + string.Join(" ", featureIds) + "]: " + highlight);
        }

        public List<SurveyEngine> GetSurveyEngines()
        {
            return surveyEngines;
        }
    }
}
