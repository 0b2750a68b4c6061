// Stand-in for the FDO schema object model (OSGeo.FDO.Schema): feature schemas, classes, property
// definitions and their list-backed collections.
using System.Collections;
using System.Collections.Generic;

namespace OSGeo.FDO.Schema
{
    public enum PropertyType
    {
        PropertyType_DataProperty,
        PropertyType_ObjectProperty,
        PropertyType_GeometricProperty,
        PropertyType_AssociationProperty,
        PropertyType_RasterProperty,
    }

    public enum DataType
    {
        DataType_Boolean,
        DataType_Byte,
        DataType_DateTime,
        DataType_Decimal,
        DataType_Double,
        DataType_Int16,
        DataType_Int32,
        DataType_Int64,
        DataType_Single,
        DataType_String,
        DataType_BLOB,
        DataType_CLOB,
    }

    public enum GeometricType
    {
        GeometricType_Point = 1,
        GeometricType_Curve = 2,
        GeometricType_Surface = 4,
        GeometricType_Solid = 8,
    }

    public abstract class SchemaElement
    {
        protected SchemaElement(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; set; }
        public string Description { get; set; }
    }

    /// <summary>A read-only list of schema elements, indexed from 0.</summary>
    public abstract class SchemaElementList<T> : IEnumerable<T> where T : SchemaElement
    {
        protected readonly List<T> items = new List<T>();

        public int Count
        {
            get { return items.Count; }
        }

        public T get_RealTypeItem(int index)
        {
            return items[index];
        }

        public T this[int index]
        {
            get { return items[index]; }
        }

        public bool Contains(string name)
        {
            return items.Exists(item => item.Name == name);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A list of schema elements that can be added to.</summary>
    public abstract class SchemaElementCollection<T> : SchemaElementList<T> where T : SchemaElement
    {
        /// <summary>
        /// Add appends without checking names, so two elements with the same name can sit in one
        /// list; FDO's named collections reject a duplicate name.
        /// </summary>
        public int Add(T value)
        {
            items.Add(value);
            return items.Count - 1;
        }
    }

    public partial class FeatureSchemaCollection : SchemaElementCollection<FeatureSchema>
    {
        /// <summary>
        /// The parent is ignored here, so an added schema gets no link back to its owner; an FDO
        /// collection sets each added element's parent.
        /// </summary>
        public FeatureSchemaCollection(SchemaElement parent)
        {
        }
    }

    public class ClassCollection : SchemaElementCollection<ClassDefinition>
    {
        private readonly SchemaElement parent;

        public ClassCollection(SchemaElement parent)
        {
            this.parent = parent;
        }

        /// <summary>Adds a class; a schema's class knows its schema.</summary>
        public new int Add(ClassDefinition value)
        {
            value.Schema = parent as FeatureSchema;
            return base.Add(value);
        }
    }

    public class PropertyDefinitionCollection : SchemaElementCollection<PropertyDefinition>
    {
        /// <summary>
        /// The parent is ignored, so an added property does not learn its class; in FDO a
        /// property's parent is the class whose collection holds it.
        /// </summary>
        public PropertyDefinitionCollection(SchemaElement parent)
        {
        }
    }

    public class DataPropertyDefinitionCollection : SchemaElementCollection<DataPropertyDefinition>
    {
        public DataPropertyDefinitionCollection(SchemaElement parent)
        {
        }
    }

    public class ReadOnlyPropertyDefinitionCollection : SchemaElementList<PropertyDefinition>
    {
        public ReadOnlyPropertyDefinitionCollection(PropertyDefinitionCollection source)
        {
            items.AddRange(source);
        }
    }

    public class ReadOnlyDataPropertyDefinitionCollection : SchemaElementList<DataPropertyDefinition>
    {
        public ReadOnlyDataPropertyDefinitionCollection(DataPropertyDefinitionCollection source)
        {
            items.AddRange(source);
        }
    }

    public class FeatureSchema : SchemaElement
    {
        public FeatureSchema(string name, string description)
            : base(name, description)
        {
            Classes = new ClassCollection(this);
        }

        public ClassCollection Classes { get; }
    }

    public abstract class ClassDefinition : SchemaElement
    {
        protected ClassDefinition(string name, string description)
            : base(name, description)
        {
            Properties = new PropertyDefinitionCollection(this);
            IdentityProperties = new DataPropertyDefinitionCollection(this);
        }

        public PropertyDefinitionCollection Properties { get; }
        public DataPropertyDefinitionCollection IdentityProperties { get; }
        public ClassDefinition BaseClass { get; set; }
        public bool IsAbstract { get; set; }
        internal FeatureSchema Schema { get; set; }

        /// <summary>"schema:class" for a class of a schema, else the class name.</summary>
        public string QualifiedName
        {
            get { return Schema != null ? Schema.Name + ":" + Name : Name; }
        }

        /// <summary>The properties of the base classes, the farthest base first.</summary>
        public ReadOnlyPropertyDefinitionCollection GetBaseProperties()
        {
            PropertyDefinitionCollection all = new PropertyDefinitionCollection(null);
            if (BaseClass != null)
            {
                foreach (PropertyDefinition property in BaseClass.GetBaseProperties())
                    all.Add(property);
                foreach (PropertyDefinition property in BaseClass.Properties)
                    all.Add(property);
            }
            return new ReadOnlyPropertyDefinitionCollection(all);
        }

        /// <summary>The identity properties of the topmost base class (the one that defines them).</summary>
        public ReadOnlyDataPropertyDefinitionCollection BaseIdentityProperties
        {
            get
            {
                ClassDefinition top = BaseClass;
                while (top != null && top.BaseClass != null)
                    top = top.BaseClass;
                return new ReadOnlyDataPropertyDefinitionCollection(top != null ? top.IdentityProperties : new DataPropertyDefinitionCollection(null));
            }
        }
    }

    public class Class : ClassDefinition
    {
        public Class(string name, string description)
            : base(name, description)
        {
        }
    }

    public class FeatureClass : ClassDefinition
    {
        public FeatureClass(string name, string description)
            : base(name, description)
        {
        }

        public GeometricPropertyDefinition GeometryProperty { get; set; }
    }

    public abstract class PropertyDefinition : SchemaElement
    {
        protected PropertyDefinition(string name, string description)
            : base(name, description)
        {
        }

        public abstract PropertyType PropertyType { get; }
    }

    public class DataPropertyDefinition : PropertyDefinition
    {
        public DataPropertyDefinition(string name, string description)
            : base(name, description)
        {
            DataType = DataType.DataType_String;
            Nullable = true;
            DefaultValue = "";
        }

        public override PropertyType PropertyType
        {
            get { return PropertyType.PropertyType_DataProperty; }
        }

        public DataType DataType { get; set; }
        public bool Nullable { get; set; }
        public string DefaultValue { get; set; }
        public bool IsAutoGenerated { get; set; }
        public int Length { get; set; }
        public int Precision { get; set; }
        public bool ReadOnly { get; set; }
        public int Scale { get; set; }
    }

    public class GeometricPropertyDefinition : PropertyDefinition
    {
        public GeometricPropertyDefinition(string name, string description)
            : base(name, description)
        {
        }

        public override PropertyType PropertyType
        {
            get { return PropertyType.PropertyType_GeometricProperty; }
        }

        public string SpatialContextAssociation { get; set; }
        public int GeometryTypes { get; set; }
        public bool HasElevation { get; set; }
    }
}
