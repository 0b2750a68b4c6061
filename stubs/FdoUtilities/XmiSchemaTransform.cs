// Stand-in for the FDO schema utilities' XMI converter (Autodesk.Fdo.Fdo.Utilities.Schema): a UML
// model in XMI 1.x becomes FDO schemas: each package a schema, each class a class (abstract as
// marked, a generalization its base class), each attribute a data property by its type's name
// (Int32, String, ...) or, typed as a geometry (Geometry, Point, Curve, Surface ...), a geometric
// property that makes its class a feature class. Each element converted or skipped is logged; a
// document that cannot be read, or a package, class or attribute without a name, throws an FDO
// exception that names the cause.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using OSGeo.FDO.Common.Io;
using OSGeo.FDO.Common.Xml;
using OSGeo.FDO.Schema;

namespace Autodesk.Fdo.Fdo.Utilities.Schema
{
    public static class XmiSchemaTransform
    {
        private static readonly Dictionary<string, GeometricType> geometries = new Dictionary<string, GeometricType>(StringComparer.OrdinalIgnoreCase)
        {
            { "Geometry", GeometricType.GeometricType_Point | GeometricType.GeometricType_Curve | GeometricType.GeometricType_Surface },
            { "Point", GeometricType.GeometricType_Point }, { "MultiPoint", GeometricType.GeometricType_Point },
            { "Curve", GeometricType.GeometricType_Curve }, { "LineString", GeometricType.GeometricType_Curve }, { "MultiLineString", GeometricType.GeometricType_Curve },
            { "Surface", GeometricType.GeometricType_Surface }, { "Polygon", GeometricType.GeometricType_Surface }, { "MultiPolygon", GeometricType.GeometricType_Surface },
        };

        private static readonly Dictionary<string, DataType> types = new Dictionary<string, DataType>(StringComparer.OrdinalIgnoreCase)
        {
            { "Boolean", DataType.DataType_Boolean }, { "Byte", DataType.DataType_Byte }, { "DateTime", DataType.DataType_DateTime }, { "Date", DataType.DataType_DateTime },
            { "Decimal", DataType.DataType_Decimal }, { "Double", DataType.DataType_Double }, { "Int16", DataType.DataType_Int16 }, { "Short", DataType.DataType_Int16 },
            { "Int32", DataType.DataType_Int32 }, { "Int", DataType.DataType_Int32 }, { "Integer", DataType.DataType_Int32 }, { "Int64", DataType.DataType_Int64 },
            { "Long", DataType.DataType_Int64 }, { "Single", DataType.DataType_Single }, { "Float", DataType.DataType_Single }, { "String", DataType.DataType_String },
            { "BLOB", DataType.DataType_BLOB }, { "CLOB", DataType.DataType_CLOB },
        };

        public static void XmiToFdo(XmlReader xmi, XmlWriter fdo, IoTextWriter log)
        {
            XDocument document;
            using (System.IO.Stream stream = xmi.GetStream())
            {
                try
                {
                    document = XDocument.Load(stream);
                }
                catch (System.Xml.XmlException e)
                {
                    throw new OSGeo.FDO.Common.Exception("The XMI document cannot be read: " + e.Message);
                }
            }
            Dictionary<string, XElement> ids = document.Descendants().Where(e => e.Attribute("xmi.id") != null).GroupBy(e => (string)e.Attribute("xmi.id")).ToDictionary(g => g.Key, g => g.First());
            Dictionary<XElement, ClassDefinition> classes = new Dictionary<XElement, ClassDefinition>();
            FeatureSchemaCollection schemas = new FeatureSchemaCollection(null);
            foreach (XElement package in Named(document.Root, "Package"))
            {
                FeatureSchema schema = new FeatureSchema(Name(package), "");
                log.WriteLine("Package " + schema.Name + ": schema " + schema.Name);
                foreach (XElement umlClass in Named(package, "Class").Where(c => c.Parent != null && c.Parent.Parent == package))
                {
                    ClassDefinition definition = Convert(umlClass, ids, log);
                    classes[umlClass] = definition;
                    schema.Classes.Add(definition);
                }
                schemas.Add(schema);
            }
            foreach (XElement generalization in Named(document.Root, "Generalization"))
            {
                XElement child = Reference(generalization, "child", ids), parent = Reference(generalization, "parent", ids);
                if (child != null && parent != null && classes.ContainsKey(child) && classes.ContainsKey(parent))
                {
                    classes[child].BaseClass = classes[parent];
                    log.WriteLine("Generalization: " + classes[child].Name + " derives from " + classes[parent].Name);
                }
                else
                {
                    log.WriteLine("Generalization skipped: its classes are not converted");
                }
            }
            schemas.WriteXml(fdo);
        }

        private static IEnumerable<XElement> Named(XElement root, string name)
        {
            return root.Descendants().Where(e => e.Name.LocalName == name && e.Attribute("xmi.idref") == null);
        }

        /// <summary>The element's name; an element without one cannot be converted.</summary>
        private static string Name(XElement element)
        {
            string name = (string)element.Attribute("name");
            if (name == null)
            {
                throw new OSGeo.FDO.Common.Exception("The XMI " + element.Name.LocalName + " '" + (string)element.Attribute("xmi.id") + "' has no name and cannot be converted.");
            }
            return name;
        }

        /// <summary>The element an attribute or a child (UML:X.end/UML:Class xmi.idref) refers to.</summary>
        private static XElement Reference(XElement element, string end, Dictionary<string, XElement> ids)
        {
            string id = (string)element.Attribute(end) ?? element.Elements().Where(e => e.Name.LocalName.EndsWith("." + end) || e.Name.LocalName.EndsWith("." + end + "Type"))
                .Elements().Select(e => (string)e.Attribute("xmi.idref")).FirstOrDefault();
            XElement target;
            return id != null && ids.TryGetValue(id, out target) ? target : null;
        }

        private static ClassDefinition Convert(XElement umlClass, Dictionary<string, XElement> ids, IoTextWriter log)
        {
            string name = Name(umlClass);
            List<PropertyDefinition> properties = new List<PropertyDefinition>();
            foreach (XElement attribute in umlClass.Descendants().Where(e => e.Name.LocalName == "Attribute"))
            {
                XElement type = Reference(attribute, "type", ids);
                string typeName = type != null ? (string)type.Attribute("name") : null;
                GeometricType geometry;
                DataType dataType;
                if (typeName != null && geometries.TryGetValue(typeName, out geometry))
                {
                    properties.Add(new GeometricPropertyDefinition(Name(attribute), "") { GeometryTypes = (int)geometry });
                }
                else if (typeName != null && types.TryGetValue(typeName, out dataType))
                {
                    properties.Add(new DataPropertyDefinition(Name(attribute), "") { DataType = dataType });
                }
                else
                {
                    log.WriteLine("Attribute " + name + "." + (string)attribute.Attribute("name") + " skipped: no FDO type for '" + typeName + "'");
                    continue;
                }
                log.WriteLine("Attribute " + name + "." + properties.Last().Name + ": " + (properties.Last() is GeometricPropertyDefinition ? "geometric property" : "data property " + typeName));
            }
            GeometricPropertyDefinition geometryProperty = properties.OfType<GeometricPropertyDefinition>().FirstOrDefault();
            ClassDefinition definition = geometryProperty != null ? (ClassDefinition)new FeatureClass(name, "") { GeometryProperty = geometryProperty } : new Class(name, "");
            definition.IsAbstract = (string)umlClass.Attribute("isAbstract") == "true";
            foreach (PropertyDefinition property in properties)
                definition.Properties.Add(property);
            log.WriteLine("Class " + name + ": " + (geometryProperty != null ? "feature class" : "class") + (definition.IsAbstract ? ", abstract" : ""));
            return definition;
        }
    }
}
