// Stand-in for the host GIS platform's overlay engine (OverlayMgd.FeatureEditor): overlays the
// polygons, lines or points of one feature class with another (each given by feature source,
// schema and class, or by a layer of the map) with NetTopologySuite and writes the result as a new
// data store file (the file-backed FDO store): one class named as the source class, with the
// properties asked for (all, the source's, the overlay's; an overlay property whose name the source
// has gets the suffix "_1"). Operations (the names OverlayUtils gives):
//   INTERSECT, CLIP (source properties only): source ∩ overlay; ERASE: source − overlay;
//   IDENTITY, SPLIT (source properties only): source ∩ overlay and source − overlay;
//   UNION: source ∩ overlay, source − overlay, overlay − source; SYMMETRICDIFFERENCE: the last two;
//   PASTE: source − overlay and the overlay features.
// ELIMINATE and CREATENEW are not supported here. With a length tolerance the coordinates are
// rounded to it; with a floor (≥ 0) polygon pieces smaller than the floor are dropped (slivers).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Gis.Map.GeospatialManager;
using Autodesk.Gis.Map.Platform;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using NetTopologySuite.Precision;
using OSGeo.FDO.Schema;
using OSGeo.MapGuide;

namespace OverlayMgd
{
    public static class FeatureEditor
    {
        private sealed class Input
        {
            internal string Source;
            internal string Schema;
            internal string Class;
            internal ClassDefinition Definition;
            internal List<IGWSFeature> Features;
            internal List<Geometry> Geometries;
        }

        /// <summary>Overlays the classes of two layers of the map.</summary>
        public static bool Overlay(string sourceLayer, string overlayLayer, string overlayType, string outputFile, string outputClass, int outputProperties, double lengthTolerance, double floor, double ceiling)
        {
            string[] source = LayerClass(sourceLayer), overlay = LayerClass(overlayLayer);
            return Overlay(source[0], source[1], source[2], overlayType, overlay[0], overlay[1], overlay[2], outputFile, outputClass, outputProperties, lengthTolerance, floor, ceiling);
        }

        /// <summary>Overlays two feature classes (feature source, schema, class) into a new store file; false when a class cannot be read.</summary>
        public static bool Overlay(string sourceFeatureSource, string sourceSchema, string sourceClass, string overlayType, string overlayFeatureSource, string overlaySchema, string overlayClass,
            string outputFile, string outputClass, int outputProperties, double lengthTolerance, double floor, double ceiling)
        {
            Input source = Read(sourceFeatureSource, sourceSchema, sourceClass, lengthTolerance);
            Input overlay = Read(overlayFeatureSource, overlaySchema, overlayClass, lengthTolerance);
            if (source == null || overlay == null)
                return false;
            string type = (overlayType ?? "").ToUpperInvariant();
            bool sourceOnly = outputProperties == 1 || type == "CLIP" || type == "SPLIT" || type == "ERASE";
            bool overlayOnly = outputProperties == 2;
            Geometry overlayAll = Union(overlay.Geometries), sourceAll = Union(source.Geometries);
            List<KeyValuePair<Geometry, Dictionary<string, object>>> pieces = new List<KeyValuePair<Geometry, Dictionary<string, object>>>();
            Action<Geometry, IGWSFeature, IGWSFeature> add = (geometry, s, o) =>
            {
                if (geometry.IsEmpty)
                    return;
                Dictionary<string, object> values = new Dictionary<string, object>();
                if (s != null && !overlayOnly)
                    foreach (KeyValuePair<string, object> value in s.Values)
                        values[value.Key] = value.Value;
                if (o != null && !sourceOnly)
                    foreach (KeyValuePair<string, object> value in o.Values)
                        values[OverlayName(source, value.Key, overlayOnly)] = value.Value;
                pieces.Add(new KeyValuePair<Geometry, Dictionary<string, object>>(geometry, values));
            };
            bool intersections = type == "INTERSECT" || type == "CLIP" || type == "IDENTITY" || type == "SPLIT" || type == "UNION";
            bool sourceRest = type == "ERASE" || type == "IDENTITY" || type == "SPLIT" || type == "UNION" || type == "SYMMETRICDIFFERENCE" || type == "PASTE";
            bool overlayRest = type == "UNION" || type == "SYMMETRICDIFFERENCE";
            if (!intersections && !sourceRest && type != "PASTE")
                throw new ArgumentException("The overlay operation '" + overlayType + "' is not supported.");
            for (int i = 0; i < source.Features.Count; i++)
            {
                if (intersections)
                    for (int j = 0; j < overlay.Features.Count; j++)
                        if (source.Geometries[i].Intersects(overlay.Geometries[j]))
                            add(source.Geometries[i].Intersection(overlay.Geometries[j]), source.Features[i], overlay.Features[j]);
                if (sourceRest)
                    add(source.Geometries[i].Difference(overlayAll), source.Features[i], null);
            }
            for (int j = 0; j < overlay.Features.Count; j++)
            {
                if (overlayRest)
                    add(overlay.Geometries[j].Difference(sourceAll), null, overlay.Features[j]);
                else if (type == "PASTE")
                    add(overlay.Geometries[j], null, overlay.Features[j]);
            }
            if (floor >= 0)
                pieces.RemoveAll(p => p.Key.Dimension == Dimension.Surface && p.Key.Area < floor);
            Write(outputFile, source, overlay, string.IsNullOrEmpty(outputClass) ? source.Class : outputClass, sourceOnly, overlayOnly, pieces);
            return true;
        }

        /// <summary>Tolerances from the extent of both classes: a length a millionth of its larger side, a floor of its square, a ceiling a hundred floors.</summary>
        public static bool SuggestOverlayTolerances(string sourceFeatureSource, string sourceSchema, string sourceClass, string overlayFeatureSource, string overlaySchema, string overlayClass,
            ref double minimumLength, ref double floor, ref double ceiling)
        {
            Input source = Read(sourceFeatureSource, sourceSchema, sourceClass, 0), overlay = Read(overlayFeatureSource, overlaySchema, overlayClass, 0);
            if (source == null || overlay == null || source.Geometries.Count + overlay.Geometries.Count == 0)
                return false;
            Envelope extent = new Envelope();
            foreach (Geometry geometry in source.Geometries.Concat(overlay.Geometries))
                extent.ExpandToInclude(geometry.EnvelopeInternal);
            minimumLength = Math.Max(extent.Width, extent.Height) / 1e6;
            floor = minimumLength * minimumLength;
            ceiling = floor * 100;
            return true;
        }

        private static string[] LayerClass(string layerName)
        {
            MgLayerBase layer = AcMapMap.GetCurrentMap().GetLayers().GetItem(layerName);
            if (layer == null)
                throw new ArgumentException("The map has no layer '" + layerName + "'.");
            string name = layer.FeatureClassName;
            int colon = name.IndexOf(':');
            return new[] { layer.FeatureSourceId, colon < 0 ? "" : name.Substring(0, colon), name.Substring(colon + 1) };
        }

        private static Input Read(string featureSource, string schema, string className, double lengthTolerance)
        {
            string name = featureSource != null && featureSource.StartsWith("Library://") ? new MgResourceIdentifier(featureSource).Name : featureSource;
            IGWSFeatureSource gwsSource = AcMapMap.GetCurrentMap().GetGws().FeatureSourceCollection.Find(name ?? "");
            if (gwsSource == null)
                return null;
            IGWSFeatureSourceSession session = gwsSource.StartSession();
            string qualified = string.IsNullOrEmpty(schema) ? className : schema + ":" + className;
            ClassDefinition definition = session.GetClass(qualified);
            if (definition == null)
                return null;
            List<IGWSFeature> features = session.Select(qualified).Where(f => !string.IsNullOrEmpty(f.Geometry)).ToList();
            WKTReader reader = new WKTReader();
            GeometryPrecisionReducer reducer = lengthTolerance > 0 ? new GeometryPrecisionReducer(new PrecisionModel(1 / lengthTolerance)) : null;
            List<Geometry> geometries = features.Select(f =>
            {
                Geometry geometry = reader.Read(f.Geometry);
                return reducer != null ? reducer.Reduce(geometry) : geometry;
            }).ToList();
            return new Input { Source = name, Schema = schema, Class = className, Definition = definition, Features = features, Geometries = geometries };
        }

        private static Geometry Union(List<Geometry> geometries)
        {
            return geometries.Count == 0 ? GeometryCollection.Empty : NetTopologySuite.Operation.Union.UnaryUnionOp.Union(geometries);
        }

        private static string OverlayName(Input source, string name, bool overlayOnly)
        {
            return !overlayOnly && source.Definition.Properties.Contains(name) ? name + "_1" : name;
        }

        private static void Write(string file, Input source, Input overlay, string outputClass, bool sourceOnly, bool overlayOnly,
            List<KeyValuePair<Geometry, Dictionary<string, object>>> pieces)
        {
            List<XElement> properties = new List<XElement>();
            if (!overlayOnly)
                properties.AddRange(Properties(source.Definition, n => n));
            if (!sourceOnly)
                properties.AddRange(Properties(overlay.Definition, n => OverlayName(source, n, overlayOnly)));
            int types = 0;
            foreach (KeyValuePair<Geometry, Dictionary<string, object>> piece in pieces)
                types |= piece.Key.Dimension == Dimension.Point ? 1 : piece.Key.Dimension == Dimension.Curve ? 2 : 4;
            XElement store = new XElement("DataStore",
                new XElement("Schema", new XAttribute("Name", string.IsNullOrEmpty(source.Schema) ? "Default" : source.Schema),
                    new XElement("FeatureClass", new XAttribute("Name", outputClass),
                        new XAttribute("Geometry", string.Join(" ", new[] { "Point", "Curve", "Surface" }.Where((t, i) => (types & (1 << i)) != 0))),
                        properties,
                        pieces.Select(p => new XElement("Feature", p.Value.Where(v => v.Value != null).Select(v => new XAttribute(v.Key, Convert.ToString(v.Value, CultureInfo.InvariantCulture))),
                            new XAttribute("Geometry", p.Key.AsText()))))));
            XElement context = ContextOf(source.Source);
            if (context != null)
                store.AddFirst(context);
            store.Save(file);
        }

        private static IEnumerable<XElement> Properties(ClassDefinition definition, Func<string, string> name)
        {
            return definition.Properties.OfType<DataPropertyDefinition>().Select(p => new XElement("Property", new XAttribute("Name", name(p.Name)), new XAttribute("Type", p.DataType.ToString().Substring("DataType_".Length))));
        }

        /// <summary>The source's first spatial context, for the output store.</summary>
        private static XElement ContextOf(string featureSource)
        {
            MgSpatialContextReader contexts = ((MgFeatureService)AcMapServiceFactory.GetService(MgServiceType.FeatureService)).GetSpatialContexts(new MgResourceIdentifier("Library://" + featureSource + ".FeatureSource"), false);
            return contexts.ReadNext() ? new XElement("SpatialContext", new XAttribute("Name", contexts.GetName()), new XAttribute("CoordinateSystem", contexts.GetCoordinateSystem()), new XAttribute("Wkt", contexts.GetCoordinateSystemWkt())) : null;
        }
    }
}
