/*
 * Builds a tree-shaped model of FDO schemas in which each item keeps its parent and hands itself
 * to an IVisitor method chosen by its kind. Constructing a Schema fills its whole subtree: it
 * creates a FeatureClass for each class of the FeatureSchema, each FeatureClass creates a Property
 * for each of its properties, and the Schema then adds itself to its store's Schemas list.
 * SchemaFileHome, the two provider kinds and DegeneratedItem pass no parent, so they are roots;
 * the other kinds take a parent, and InternalName joins the names up that chain. Accept passes the
 * item, an OperatorMode and any extra arguments to the visitor and returns the visitor's result.
 */
using System.Collections.Generic;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Schema;

namespace Autodesk.GeoSpatialManager.GMSchemaEditor
{
    /// <summary>What a feature class item is: a class with a geometry, a feature class without one, or a plain class.</summary>
    public enum FeatureClassType
    {
        /// <summary>
        /// Set for an FDO FeatureClass whose GeometryProperty is not null.
        /// </summary>
        GEOSpatialFeature,
        /// <summary>
        /// Set for an FDO FeatureClass whose GeometryProperty is null.
        /// </summary>
        Feature,
        /// <summary>
        /// Set for any ClassDefinition that is not an FDO FeatureClass.
        /// </summary>
        NonFeature,
    }

    /// <summary>
    /// An item of the schema editor's model; its internal name is its path in the model (the
    /// parent's internal name, '/', its name).
    /// </summary>
    public abstract class Item
    {
        /// <summary>
        /// Null for a root item, which is where InternalName stops climbing.
        /// </summary>
        private readonly Item _parent;

        protected Item(string name, Item parent)
        {
            Name = name;
            _parent = parent;
        }

        public string Name { get; }

        public string InternalName
        {
            // Rebuilt on every read by climbing the parent chain. For example, Property "Id" in
            // class "Parcels" of schema "Default", under store "D", service "S" and provider "P",
            // gives "P/S/D/Default/Parcels/Id".
            get { return _parent == null ? Name : _parent.InternalName + "/" + Name; }
        }

        /// <summary>Hands the item to the visitor's method for its kind.</summary>
        public abstract bool Accept(IVisitor visitor, OperatorMode mode, params object[] args);
    }

    public class SchemaFileHome : Item
    {
        public SchemaFileHome(string name) : base(name, null) { }

        /// <summary>
        /// Returns whatever the visitor's method returns; the other item kinds dispatch the same
        /// way to their own method.
        /// </summary>
        public override bool Accept(IVisitor visitor, OperatorMode mode, params object[] args)
        {
            return visitor.VisitSchemaFileHome(this, mode, args);
        }
    }

    public class SchemaFile : Item
    {
        /// <summary>
        /// The home's name becomes the first segment of the file's internal name.
        /// </summary>
        public SchemaFile(string name, SchemaFileHome home) : base(name, home) { }

        public override bool Accept(IVisitor visitor, OperatorMode mode, params object[] args)
        {
            return visitor.VisitSchemaFile(this, mode, args);
        }
    }

    public class RDBMSProvider : Item
    {
        public RDBMSProvider(string name) : base(name, null) { }

        public override bool Accept(IVisitor visitor, OperatorMode mode, params object[] args)
        {
            return visitor.VisitRDBMSProvider(this, mode, args);
        }
    }

    public class FileBasedProvider : Item
    {
        public FileBasedProvider(string name) : base(name, null) { }

        public override bool Accept(IVisitor visitor, OperatorMode mode, params object[] args)
        {
            return visitor.VisitFileBasedProvider(this, mode, args);
        }
    }

    public class Service : Item
    {
        /// <summary>
        /// Any item can be the parent, so a service's internal name starts with that item's path.
        /// </summary>
        public Service(string name, Item provider) : base(name, provider) { }

        public override bool Accept(IVisitor visitor, OperatorMode mode, params object[] args)
        {
            return visitor.VisitService(this, mode, args);
        }
    }

    /// <summary>A data store open in the editor: its FDO connection and the schemas the editor holds for it.</summary>
    public class DataStore : Item
    {
        public DataStore(string name, IConnection connection, Item parent)
            : base(name, parent)
        {
            Connection = connection;
        }

        public IConnection Connection { get; }

        /// <summary>
        /// Filled only by the Schema constructor, which adds itself here; building two Schema items
        /// from one FeatureSchema leaves two entries.
        /// </summary>
        public List<Schema> Schemas { get; } = new List<Schema>();

        public override bool Accept(IVisitor visitor, OperatorMode mode, params object[] args)
        {
            return visitor.VisitDataStore(this, mode, args);
        }
    }

    /// <summary>A schema of a data store, with a feature class item per class; it adds itself to the store.</summary>
    public class Schema : Item
    {
        /// <summary>
        /// A null schema throws when its Name is read for the base call, before anything is built.
        /// </summary>
        public Schema(DataStore store, FeatureSchema schema)
            : base(schema.Name, store)
        {
            Definition = schema;
            foreach (ClassDefinition definition in schema.Classes)
                Classes.Add(new FeatureClass(this, definition));
            // Runs after the classes are built, so if a FeatureClass constructor throws, the
            // store's list stays unchanged.
            store.Schemas.Add(this);
        }

        public FeatureSchema Definition { get; }

        public List<FeatureClass> Classes { get; } = new List<FeatureClass>();

        public override bool Accept(IVisitor visitor, OperatorMode mode, params object[] args)
        {
            return visitor.VisitSchema(this, mode, args);
        }
    }

    /// <summary>A class of a schema, with a property item per property.</summary>
    public class FeatureClass : Item
    {
        public FeatureClass(Schema schema, ClassDefinition definition)
            : base(definition.Name, schema)
        {
            Definition = definition;
            OSGeo.FDO.Schema.FeatureClass featureClass = definition as OSGeo.FDO.Schema.FeatureClass;
            // Fixed at construction: a FeatureClass with a geometry property gives
            // GEOSpatialFeature, one without gives Feature, and any other ClassDefinition gives
            // NonFeature. Later changes to the definition don't update it.
            Type = featureClass == null ? FeatureClassType.NonFeature
                : featureClass.GeometryProperty != null ? FeatureClassType.GEOSpatialFeature : FeatureClassType.Feature;
            foreach (PropertyDefinition property in definition.Properties)
                Properties.Add(new Property(this, property));
        }

        public ClassDefinition Definition { get; }

        public FeatureClassType Type { get; }

        public bool IsAbstract
        {
            // Read from the definition on each access, unlike Type.
            get { return Definition.IsAbstract; }
        }

        public List<Property> Properties { get; } = new List<Property>();

        public override bool Accept(IVisitor visitor, OperatorMode mode, params object[] args)
        {
            return visitor.VisitFeatureClass(this, mode, args);
        }
    }

    public class Property : Item
    {
        public Property(FeatureClass owner, PropertyDefinition definition)
            : base(definition.Name, owner)
        {
            Definition = definition;
        }

        public PropertyDefinition Definition { get; }

        public PropertyType Type
        {
            // Read from the definition on each access, so it follows changes to the definition.
            get { return Definition.PropertyType; }
        }

        public override bool Accept(IVisitor visitor, OperatorMode mode, params object[] args)
        {
            return visitor.VisitProperty(this, mode, args);
        }
    }

    /// <summary>A placeholder item; no visitor handles it.</summary>
    public class DegeneratedItem : Item
    {
        public DegeneratedItem(string name) : base(name, null) { }

        public override bool Accept(IVisitor visitor, OperatorMode mode, params object[] args)
        {
            // Returns false without calling the visitor, so visiting this item never reaches any
            // visitor code.
            return false;
        }
    }
}
