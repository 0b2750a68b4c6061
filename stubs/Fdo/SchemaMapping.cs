// Stand-in for FDO schema mappings (OSGeo.FDO.Commands.Schema) and the RDBMS/ODBC physical schema
// overrides (OSGeo.FDO.Providers.Rdbms.Override, .ODBC): plain objects naming the table and columns
// that hold a class and its properties.
using OSGeo.FDO.Schema;

namespace OSGeo.FDO.Commands.Schema
{
    /// <summary>
    /// Unlike FDO's physical schema mapping, this one names no provider, and its name and
    /// description are empty.
    /// </summary>
    public abstract class PhysicalSchemaMapping : SchemaElement
    {
        protected PhysicalSchemaMapping()
            : base("", "")
        {
        }
    }

    public class PhysicalSchemaMappingCollection : SchemaElementCollection<PhysicalSchemaMapping>
    {
    }
}

namespace OSGeo.FDO.Providers.Rdbms.Override
{
    public enum OvGeometricContentType
    {
        OvGeometricContentType_Default,
        OvGeometricContentType_XYZ,
    }
}

namespace OSGeo.FDO.Providers.Rdbms.Override.ODBC
{
    using OSGeo.FDO.Commands.Schema;

    public abstract class OvSchemaElement : SchemaElement
    {
        protected OvSchemaElement(string name)
            : base(name, "")
        {
        }
    }

    public class OvPhysicalSchemaMapping : PhysicalSchemaMapping
    {
        public OvClassCollection Classes { get; } = new OvClassCollection();
    }

    public class OvClassCollection : SchemaElementCollection<OvClassDefinition>
    {
    }

    public class OvClassDefinition : OvSchemaElement
    {
        public OvClassDefinition(string name)
            : base(name)
        {
        }

        public OvPropertyDefinitionCollection Properties { get; } = new OvPropertyDefinitionCollection();
        public OvTable Table { get; set; }
    }

    public class OvTable : OvSchemaElement
    {
        public OvTable(string name)
            : base(name)
        {
        }
    }

    public class OvColumn : OvSchemaElement
    {
        public OvColumn(string name)
            : base(name)
        {
        }
    }

    public abstract class OvPropertyDefinition : OvSchemaElement
    {
        protected OvPropertyDefinition(string name)
            : base(name)
        {
        }
    }

    public class OvPropertyDefinitionCollection : SchemaElementCollection<OvPropertyDefinition>
    {
    }

    public class OvDataPropertyDefinition : OvPropertyDefinition
    {
        public OvDataPropertyDefinition(string name)
            : base(name)
        {
        }

        public OvColumn Column { get; set; }
    }

    public class OvGeometricPropertyDefinition : OvPropertyDefinition
    {
        public OvGeometricPropertyDefinition(string name)
            : base(name)
        {
        }

        public OvGeometricContentType GeometricContentType { get; set; }
        public string XColumnName { get; set; }
        public string YColumnName { get; set; }
        public string ZColumnName { get; set; }
    }
}
