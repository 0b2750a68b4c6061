// Stand-in for MapGuide's feature data classes (OSGeo.MapGuide): class definitions with their
// (identity) property definitions, and batches of features, each a collection of typed property
// values; plain data.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace OSGeo.MapGuide
{
    public static class MgPropertyType
    {
        public const int Null = 0, Boolean = 1, Byte = 2, DateTime = 3, Single = 4, Double = 5, Int16 = 6, Int32 = 7, Int64 = 8, String = 9, Blob = 10, Clob = 11;
    }

    public static class MgFeaturePropertyType
    {
        public const int DataProperty = 100, ObjectProperty = 101, GeometricProperty = 102, AssociationProperty = 103, RasterProperty = 104;
    }

    public class MgPropertyDefinition
    {
        public MgPropertyDefinition(string name, short propertyType)
        {
            Name = name;
            PropertyType = propertyType;
        }

        public string Name { get; }
        /// <summary>An MgFeaturePropertyType value.</summary>
        public short PropertyType { get; }
    }

    public class MgDataPropertyDefinition : MgPropertyDefinition
    {
        /// <summary>
        /// In this stub the data type is fixed when the definition is built, while MapGuide's data
        /// and geometric property definitions are built from a name alone and take their type
        /// through SetDataType or SetGeometryTypes.
        /// </summary>
        public MgDataPropertyDefinition(string name, int dataType)
            : base(name, MgFeaturePropertyType.DataProperty)
        {
            DataType = dataType;
        }

        /// <summary>An MgPropertyType value.</summary>
        public int DataType { get; }

        public int GetDataType()
        {
            return DataType;
        }
    }

    public class MgGeometricPropertyDefinition : MgPropertyDefinition
    {
        private readonly int geometryTypes;

        public MgGeometricPropertyDefinition(string name, int geometryTypes)
            : base(name, MgFeaturePropertyType.GeometricProperty)
        {
            this.geometryTypes = geometryTypes;
        }

        /// <summary>Point 1, curve 2, surface 4, or'ed.</summary>
        public int GetGeometryTypes()
        {
            return geometryTypes;
        }
    }

    public class MgPropertyDefinitionCollection : IEnumerable<MgPropertyDefinition>
    {
        private readonly List<MgPropertyDefinition> items = new List<MgPropertyDefinition>();

        public int Count
        {
            get { return items.Count; }
        }

        public MgPropertyDefinition this[int index]
        {
            get { return items[index]; }
        }

        public void Add(MgPropertyDefinition item)
        {
            items.Add(item);
        }

        public IEnumerator<MgPropertyDefinition> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// This stub's class definition carries no name or schema, unlike MapGuide's, whose GetName
    /// gives the class name.
    /// </summary>
    public class MgClassDefinition
    {
        private readonly MgPropertyDefinitionCollection properties = new MgPropertyDefinitionCollection();
        private readonly MgPropertyDefinitionCollection identity = new MgPropertyDefinitionCollection();

        public MgPropertyDefinitionCollection GetProperties()
        {
            return properties;
        }

        public MgPropertyDefinitionCollection GetIdentityProperties()
        {
            return identity;
        }
    }

    public class MgProperty
    {
        protected MgProperty(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        protected object Value { get; }
    }

    public class MgBooleanProperty : MgProperty { public MgBooleanProperty(string name, bool value) : base(name, value) { } public bool GetValue() { return (bool)Value; } }
    public class MgByteProperty : MgProperty { public MgByteProperty(string name, byte value) : base(name, value) { } public byte GetValue() { return (byte)Value; } }
    public class MgDateTimeProperty : MgProperty { public MgDateTimeProperty(string name, System.DateTime value) : base(name, value) { } public System.DateTime GetValue() { return (System.DateTime)Value; } }
    public class MgDoubleProperty : MgProperty { public MgDoubleProperty(string name, double value) : base(name, value) { } public double GetValue() { return (double)Value; } }
    public class MgInt16Property : MgProperty { public MgInt16Property(string name, short value) : base(name, value) { } public short GetValue() { return (short)Value; } }
    public class MgInt32Property : MgProperty { public MgInt32Property(string name, int value) : base(name, value) { } public int GetValue() { return (int)Value; } }
    public class MgInt64Property : MgProperty { public MgInt64Property(string name, long value) : base(name, value) { } public long GetValue() { return (long)Value; } }
    public class MgSingleProperty : MgProperty { public MgSingleProperty(string name, float value) : base(name, value) { } public float GetValue() { return (float)Value; } }
    public class MgStringProperty : MgProperty { public MgStringProperty(string name, string value) : base(name, value) { } public string GetValue() { return (string)Value; } }

    /// <summary>One feature's property values.</summary>
    public class MgPropertyCollection : IEnumerable<MgProperty>
    {
        private readonly List<MgProperty> items = new List<MgProperty>();

        public void Add(MgProperty item)
        {
            items.Add(item);
        }

        /// <summary>The value of that property, or null when the feature has none.</summary>
        public MgProperty GetItem(string name)
        {
            return items.FirstOrDefault(p => p.Name == name);
        }

        public IEnumerator<MgProperty> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>Features, each a property collection.</summary>
    public class MgBatchPropertyCollection : IEnumerable<MgPropertyCollection>
    {
        private readonly List<MgPropertyCollection> items = new List<MgPropertyCollection>();

        public void Add(MgPropertyCollection item)
        {
            items.Add(item);
        }

        public IEnumerator<MgPropertyCollection> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
