// Stand-in for the FDO command API (OSGeo.FDO.Commands): command creation, DescribeSchema, which
// reads the schemas of a file data store (see FileConnection), and Select, which reads a class's
// features (each property's value as text; the geometry property "Geometry" as WKT):
//   <Schema Name="...">
//     <FeatureClass Name="..." Geometry="Point Curve Surface">
//       <Property Name="ID" Type="Int32" Identity="true"/> <Property Name="NAME"/>   (Type: a DataType name, String if none)
//       <Feature ID="1" NAME="Oak" Geometry="POINT (1 2)"/>
//     </FeatureClass>
//     <Class Name="..."> (the same, without geometry) </Class>
//   </Schema>
using System;
using System.Linq;
using System.Xml.Linq;
using OSGeo.FDO.Schema;

namespace OSGeo.FDO.Commands
{
    public enum CommandType
    {
        CommandType_Select,
        CommandType_DescribeSchema,
        CommandType_Insert,
        CommandType_ApplySchema,
        CommandType_GetSpatialContexts,
        CommandType_GetLongTransactions,
        CommandType_ActivateLongTransaction,
    }

    public interface ICommand
    {
    }
}

namespace OSGeo.FDO.Commands.Schema
{
    public interface IDescribeSchema : ICommand
    {
        FeatureSchemaCollection Execute();
    }

    internal sealed class DescribeSchema : IDescribeSchema
    {
        private readonly Func<XElement> store;

        internal DescribeSchema(Func<XElement> store)
        {
            this.store = store;
        }

        public FeatureSchemaCollection Execute()
        {
            FeatureSchemaCollection schemas = new FeatureSchemaCollection(null);
            foreach (XElement element in store().Elements("Schema"))
            {
                FeatureSchema schema = new FeatureSchema((string)element.Attribute("Name"), "");
                foreach (XElement classElement in element.Elements())
                {
                    string name = (string)classElement.Attribute("Name");
                    ClassDefinition definition;
                    if (classElement.Name == "Class")
                    {
                        definition = new Class(name, "");
                    }
                    else if (classElement.Name == "FeatureClass")
                    {
                        GeometricPropertyDefinition geometry = new GeometricPropertyDefinition("Geometry", "");
                        foreach (string type in ((string)classElement.Attribute("Geometry") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                            geometry.GeometryTypes |= (int)(GeometricType)Enum.Parse(typeof(GeometricType), "GeometricType_" + type);
                        FeatureClass featureClass = new FeatureClass(name, "") { GeometryProperty = geometry };
                        featureClass.Properties.Add(geometry);
                        definition = featureClass;
                    }
                    else
                    {
                        continue;
                    }
                    foreach (XElement propertyElement in classElement.Elements("Property"))
                    {
                        DataPropertyDefinition property = new DataPropertyDefinition((string)propertyElement.Attribute("Name"), "");
                        property.DataType = (DataType)Enum.Parse(typeof(DataType), "DataType_" + ((string)propertyElement.Attribute("Type") ?? "String"));
                        definition.Properties.Add(property);
                        if ((bool?)propertyElement.Attribute("Identity") == true)
                            definition.IdentityProperties.Add(property);
                    }
                    schema.Classes.Add(definition);
                }
                schemas.Add(schema);
            }
            return schemas;
        }
    }
}

namespace OSGeo.FDO.Commands.Feature
{
    public interface IFeatureReader
    {
        bool ReadNext();
        bool IsNull(string name);
        /// <summary>The value as the store holds it (numbers in invariant culture, geometry as WKT).</summary>
        string GetString(string name);
        /// <summary>The class of the features read.</summary>
        ClassDefinition GetClassDefinition();
        void Close();
    }

    public interface ISelect : ICommand
    {
        /// <summary>"schema:class", or a class name searched in every schema.</summary>
        string FeatureClassName { get; set; }
        /// <summary>Null for every feature, or "property IN (value, ...)" as InCondition writes it.</summary>
        string Filter { get; set; }
        IFeatureReader Execute();
    }

    internal sealed class Select : ISelect
    {
        private readonly Func<XElement> store;

        internal Select(Func<XElement> store)
        {
            this.store = store;
        }

        public string FeatureClassName { get; set; }
        public string Filter { get; set; }

        public IFeatureReader Execute()
        {
            XElement definition = FindClass(store(), FeatureClassName);
            System.Collections.Generic.IEnumerable<XElement> features = definition.Elements("Feature");
            if (!string.IsNullOrEmpty(Filter))
            {
                // Only a filter of the form "property IN (value, ...)" is understood here and any
                // other text throws, whereas FDO accepts comparison, spatial and combined filters.
                System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(Filter, @"^\s*(\w+)\s+IN\s*\((.*)\)\s*$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (!match.Success)
                    throw new OSGeo.FDO.Common.Exception("The filter '" + Filter + "' is not supported.");
                string[] values = match.Groups[2].Value.Split(',').Select(v => v.Trim().Trim('\'')).ToArray();
                features = features.Where(f => values.Contains((string)f.Attribute(match.Groups[1].Value)));
            }
            string schema = (string)definition.Parent.Attribute("Name"), name = (string)definition.Attribute("Name");
            return new FeatureReader(features.ToList(), () => new Schema.DescribeSchema(store).Execute().First(s => s.Name == schema).Classes.First(c => c.Name == name));
        }

        /// <summary>The element of "schema:class" (or a class name) in a store; throws when there is none.</summary>
        internal static XElement FindClass(XElement store, string name)
        {
            name = name ?? "";
            int colon = name.IndexOf(':');
            XElement definition = store.Elements("Schema")
                .Where(s => colon < 0 || (string)s.Attribute("Name") == name.Substring(0, colon))
                .SelectMany(s => s.Elements()).FirstOrDefault(c => (string)c.Attribute("Name") == name.Substring(colon + 1));
            if (definition == null)
                throw new OSGeo.FDO.Common.Exception("The class '" + name + "' does not exist.");
            return definition;
        }
    }

    internal sealed class FeatureReader : IFeatureReader
    {
        private readonly System.Collections.Generic.List<XElement> features;
        private readonly Func<ClassDefinition> classDefinition;
        private int index = -1;

        internal FeatureReader(System.Collections.Generic.List<XElement> features, Func<ClassDefinition> classDefinition)
        {
            this.features = features;
            this.classDefinition = classDefinition;
        }

        public bool ReadNext()
        {
            return ++index < features.Count;
        }

        public bool IsNull(string name)
        {
            return features[index].Attribute(name) == null;
        }

        public string GetString(string name)
        {
            XAttribute value = features[index].Attribute(name);
            if (value == null)
                throw new OSGeo.FDO.Common.Exception("The property '" + name + "' is null.");
            return value.Value;
        }

        public ClassDefinition GetClassDefinition()
        {
            return classDefinition();
        }

        /// <summary>
        /// Close does nothing in this stub, since the reader holds only an in-memory list of
        /// elements; in FDO, Close releases the reader's resources.
        /// </summary>
        public void Close()
        {
        }
    }
}

namespace OSGeo.FDO.Filter
{
    public enum SpatialOperations
    {
        SpatialOperations_Contains,
        SpatialOperations_Crosses,
        SpatialOperations_Disjoint,
        SpatialOperations_Equals,
        SpatialOperations_Intersects,
        SpatialOperations_Overlaps,
        SpatialOperations_Touches,
        SpatialOperations_Within,
        SpatialOperations_CoveredBy,
        SpatialOperations_Inside,
        SpatialOperations_EnvelopeIntersects,
    }
}
