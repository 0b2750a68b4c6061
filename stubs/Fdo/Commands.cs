// Stand-in for the FDO command API (OSGeo.FDO.Commands): command creation and DescribeSchema, which
// reads the schemas of a file data store (see FileConnection):
//   <Schema Name="..."> <FeatureClass Name="..." Geometry="Point Curve Surface"/> <Class Name="..."/> </Schema>
using System;
using System.Linq;
using System.Xml.Linq;
using OSGeo.FDO.Schema;

namespace OSGeo.FDO.Commands
{
    public enum CommandType
    {
        CommandType_DescribeSchema,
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
                    if (classElement.Name == "Class")
                    {
                        schema.Classes.Add(new Class(name, ""));
                    }
                    else if (classElement.Name == "FeatureClass")
                    {
                        GeometricPropertyDefinition geometry = new GeometricPropertyDefinition("Geometry", "");
                        foreach (string type in ((string)classElement.Attribute("Geometry") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                            geometry.GeometryTypes |= (int)(GeometricType)Enum.Parse(typeof(GeometricType), "GeometricType_" + type);
                        FeatureClass featureClass = new FeatureClass(name, "") { GeometryProperty = geometry };
                        featureClass.Properties.Add(geometry);
                        schema.Classes.Add(featureClass);
                    }
                }
                schemas.Add(schema);
            }
            return schemas;
        }
    }
}
