// Stand-in for the CAD host's database services (Autodesk.AutoCAD.DatabaseServices): the host
// application services object and the drawing database. A drawing is the stand-in's own plain XML:
//   <Drawing>
//     <FeatureSource Name="Parcels" Provider="OSGeo.SDF" Connection="File=/data/parcels.xml">
//       <SurveyProject Name="..."> <PointGroup Name="..."/> <Survey Name="..."> <PointGroup .../> </Survey> </SurveyProject>
//     </FeatureSource>
//     <Layer Name="Parcels" Handle="2F" FeatureSource="Parcels" FeatureClass="schema:class"/>   (Handle optional)
//   </Drawing>
// The survey records under a source are kept as read (Element) for the GIS platform stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class HostApplicationServices
    {
        internal HostApplicationServices()
        {
        }

        public static HostApplicationServices Current { get; } = new HostApplicationServices();

        /// <summary>The host's registry key; its last ':' part is the language id in hex (409: English).</summary>
        public string RegistryProductRootKey
        {
            get { return @"Software\Host\R1.0\ACAD-1:409"; }
        }

        /// <summary>The database of the open drawing.</summary>
        public static Database WorkingDatabase { get; set; } = new Database(null);
    }

    /// <summary>The id of an entity of the drawing.</summary>
    public struct ObjectId
    {
        public ObjectId(long handle)
        {
            Handle = handle;
        }

        public long Handle { get; }
    }

    public class Database
    {
        public Database(string fileName)
        {
            Filename = fileName ?? "";
        }

        public string Filename { get; }
        public List<DrawingFeatureSource> FeatureSources { get; } = new List<DrawingFeatureSource>();
        public List<DrawingLayer> Layers { get; } = new List<DrawingLayer>();

        /// <summary>Reads a drawing file; throws with the reason when the file cannot be read.</summary>
        public static Database Read(string fileName)
        {
            XElement root = XDocument.Load(fileName).Root;
            if (root.Name != "Drawing")
                throw new InvalidDataException(fileName + ": the root element is <" + root.Name + ">, not <Drawing>.");
            Database database = new Database(Path.GetFullPath(fileName));
            foreach (XElement source in root.Elements("FeatureSource"))
                database.FeatureSources.Add(new DrawingFeatureSource(Required(source, "Name"), Required(source, "Provider"), (string)source.Attribute("Connection") ?? "", source));
            foreach (XElement layer in root.Elements("Layer"))
                database.Layers.Add(new DrawingLayer(Required(layer, "Name"), Required(layer, "FeatureSource"), Required(layer, "FeatureClass")) { Handle = (string)layer.Attribute("Handle") ?? "", Group = (string)layer.Attribute("Group") ?? "" });
            return database;
        }

        private static string Required(XElement element, string name)
        {
            string value = (string)element.Attribute(name);
            if (string.IsNullOrEmpty(value))
                throw new InvalidDataException("<" + element.Name + "> has no " + name + ".");
            return value;
        }
    }

    public class DrawingFeatureSource
    {
        public DrawingFeatureSource(string name, string provider, string connection, XElement element)
        {
            Name = name;
            Provider = provider;
            Connection = connection;
            Element = element ?? new XElement("FeatureSource");
        }

        public string Name { get; }
        public string Provider { get; }
        public string Connection { get; }
        public XElement Element { get; }
    }

    public class DrawingLayer
    {
        public DrawingLayer(string name, string featureSource, string featureClass)
        {
            Name = name;
            FeatureSource = featureSource;
            FeatureClass = featureClass;
        }

        public string Name { get; set; }
        public string FeatureSource { get; }
        /// <summary>The layer's class as "schema:class" (or the name of an extension of its source).</summary>
        public string FeatureClass { get; set; }
        /// <summary>The handle of the layer's object in the drawing, "" if none.</summary>
        public string Handle { get; set; } = "";
        /// <summary>The layer group the layer is in, "" if none.</summary>
        public string Group { get; set; } = "";
    }
}
