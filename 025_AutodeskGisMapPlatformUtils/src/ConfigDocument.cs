using OSGeo.FDO.Schema;
using OSGeo.FDO.Commands.Schema;

namespace Autodesk.Gis.Map.Platform.Utils
{
    /// <summary>
    /// An in-memory FDO configuration document: the feature schemas of a connection and the
    /// physical schema mappings that tie their classes to the provider's storage.
    /// </summary>
    public class ConfigDocument
    {
        /// <summary>
        /// Name of the schema created for classes added without a schema name.
        /// </summary>
        protected string defaultSchemaNameField = "Default";

        private readonly FeatureSchemaCollection schemas = new FeatureSchemaCollection(null);
        private readonly PhysicalSchemaMappingCollection schemaMappings = new PhysicalSchemaMappingCollection();

        public FeatureSchemaCollection Schemas
        {
            get { return schemas; }
        }

        public PhysicalSchemaMappingCollection SchemaMappings
        {
            get { return schemaMappings; }
        }

        /// <summary>
        /// True when every schema has a name that no other schema of the document uses.
        /// </summary>
        public bool IsValid
        {
            get
            {
                for (int i = 0; i < schemas.Count; i++)
                {
                    string name = schemas.get_RealTypeItem(i).Name;
                    if (string.IsNullOrEmpty(name) || IndexOfSchemaCollection(name) != i)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Index of the schema with the given name, or -1.
        /// </summary>
        public int IndexOfSchemaCollection(string schemaName)
        {
            for (int i = 0; i < schemas.Count; i++)
            {
                if (schemas.get_RealTypeItem(i).Name == schemaName)
                    return i;
            }
            return -1;
        }
    }
}
