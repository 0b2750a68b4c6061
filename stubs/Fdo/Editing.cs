// Stand-in for the FDO commands that write a file data store (see FileConnection) or read its
// spatial contexts and versions: ApplySchema adds the schema's missing classes and properties,
// Insert adds one feature (to the active version, if any); and the filter and value expressions
// that a Select's IN filter is built from, the typed values and the date and time literals.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Schema;

namespace OSGeo.FDO.Commands.Schema
{
    public interface IApplySchema : ICommand
    {
        FeatureSchema FeatureSchema { get; set; }
        void Execute();
    }

    internal sealed class ApplySchema : IApplySchema
    {
        private readonly FileConnection connection;

        internal ApplySchema(FileConnection connection)
        {
            this.connection = connection;
        }

        public FeatureSchema FeatureSchema { get; set; }

        public void Execute()
        {
            XElement store = connection.Store();
            XElement schema = store.Elements("Schema").FirstOrDefault(s => (string)s.Attribute("Name") == FeatureSchema.Name);
            if (schema == null)
            {
                if (store.Elements("Schema").Any() && !connection.SupportsMultipleSchemas)
                    throw new OSGeo.FDO.Common.Exception("The data store holds one schema only.");
                store.Add(schema = new XElement("Schema", new XAttribute("Name", FeatureSchema.Name)));
            }
            // This stub only adds classes and properties that are missing. Existing ones are never
            // changed or removed, whereas FDO's ApplySchema also applies elements marked as
            // modified or deleted.
            foreach (ClassDefinition definition in FeatureSchema.Classes)
            {
                XElement element = schema.Elements().FirstOrDefault(c => (string)c.Attribute("Name") == definition.Name);
                if (element == null)
                {
                    FeatureClass featureClass = definition as FeatureClass;
                    element = new XElement(featureClass != null ? "FeatureClass" : "Class", new XAttribute("Name", definition.Name));
                    if (featureClass != null)
                    {
                        int types = featureClass.GeometryProperty != null ? featureClass.GeometryProperty.GeometryTypes : 0;
                        element.SetAttributeValue("Geometry", string.Join(" ", Enum.GetValues(typeof(GeometricType)).Cast<GeometricType>()
                            .Where(t => (types & (int)t) != 0).Select(t => t.ToString().Substring("GeometricType_".Length))));
                    }
                    schema.Add(element);
                }
                foreach (DataPropertyDefinition property in definition.Properties.OfType<DataPropertyDefinition>())
                {
                    if (!element.Elements("Property").Any(p => (string)p.Attribute("Name") == property.Name))
                    {
                        XElement propertyElement = new XElement("Property", new XAttribute("Name", property.Name), new XAttribute("Type", property.DataType.ToString().Substring("DataType_".Length)));
                        if (definition.IdentityProperties.Contains(property.Name))
                            propertyElement.SetAttributeValue("Identity", "true");
                        XElement last = element.Elements("Property").LastOrDefault();
                        if (last != null)
                            last.AddAfterSelf(propertyElement);
                        else
                            element.AddFirst(propertyElement);
                    }
                }
            }
            connection.Save(store);
        }
    }
}

namespace OSGeo.FDO.Commands.Feature
{
    public interface IInsert : ICommand
    {
        /// <summary>"schema:class", or a class name searched in every schema.</summary>
        string FeatureClassName { get; set; }
        /// <summary>The feature's values as text (numbers in invariant culture, geometry as WKT).</summary>
        IDictionary<string, string> PropertyValues { get; }
        /// <summary>
        /// Execute returns nothing in this stub; in FDO, an insert's Execute gives a feature reader
        /// over the inserted features.
        /// </summary>
        void Execute();
    }

    internal sealed class Insert : IInsert
    {
        private readonly FileConnection connection;

        internal Insert(FileConnection connection)
        {
            this.connection = connection;
        }

        public string FeatureClassName { get; set; }

        public IDictionary<string, string> PropertyValues { get; } = new Dictionary<string, string>();

        /// <summary>Refuses a value of no property of the class and one that is not of the property's type.</summary>
        public void Execute()
        {
            XElement store = connection.Store();
            string name = FeatureClassName ?? "";
            XElement definition = Select.FindClass(store, name);
            XElement feature = new XElement("Feature");
            foreach (KeyValuePair<string, string> value in PropertyValues)
            {
                XElement property = definition.Elements("Property").FirstOrDefault(p => (string)p.Attribute("Name") == value.Key);
                if (property == null && !(value.Key == "Geometry" && definition.Name == "FeatureClass"))
                    throw new OSGeo.FDO.Common.Exception("The class '" + name + "' has no property '" + value.Key + "'.");
                string type = property != null ? (string)property.Attribute("Type") ?? "String" : "String";
                if (!Fits(type, value.Value))
                    throw new OSGeo.FDO.Common.Exception("The value '" + value.Value + "' is not of the type " + type + " of '" + value.Key + "'.");
                feature.SetAttributeValue(value.Key, value.Value);
            }
            if (connection.ActiveLongTransaction != null)
                feature.SetAttributeValue("LongTransaction", connection.ActiveLongTransaction);
            definition.Add(feature);
            connection.Save(store);
        }

        private static bool Fits(string type, string value)
        {
            double number;
            DateTime date;
            bool flag;
            switch (type)
            {
                case "Boolean":
                    return bool.TryParse(value, out flag);
                case "DateTime":
                    return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
                case "String":
                case "BLOB":
                case "CLOB":
                    return true;
                default:
                    return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
            }
        }
    }
}

namespace OSGeo.FDO.Commands.SpatialContext
{
    public interface ISpatialContextReader
    {
        bool ReadNext();
        string GetName();
        string GetCoordinateSystem();
        string GetCoordinateSystemWkt();
    }

    public interface IGetSpatialContexts : ICommand
    {
        ISpatialContextReader Execute();
    }

    internal sealed class GetSpatialContexts : IGetSpatialContexts
    {
        private readonly Func<XElement> store;

        internal GetSpatialContexts(Func<XElement> store)
        {
            this.store = store;
        }

        public ISpatialContextReader Execute()
        {
            return new Reader(store().Elements("SpatialContext").ToList());
        }

        private sealed class Reader : ISpatialContextReader
        {
            private readonly List<XElement> contexts;
            private int index = -1;

            internal Reader(List<XElement> contexts)
            {
                this.contexts = contexts;
            }

            public bool ReadNext()
            {
                return ++index < contexts.Count;
            }

            public string GetName()
            {
                return (string)contexts[index].Attribute("Name") ?? "";
            }

            public string GetCoordinateSystem()
            {
                return (string)contexts[index].Attribute("CoordinateSystem") ?? "";
            }

            public string GetCoordinateSystemWkt()
            {
                return (string)contexts[index].Attribute("Wkt") ?? "";
            }
        }
    }
}

namespace OSGeo.FDO.Commands.LongTransaction
{
    public interface ILongTransactionReader
    {
        bool ReadNext();
        string GetName();
    }

    public interface IGetLongTransactions : ICommand
    {
        ILongTransactionReader Execute();
    }

    public interface IActivateLongTransaction : ICommand
    {
        string Name { get; set; }
        void Execute();
    }

    internal sealed class GetLongTransactions : IGetLongTransactions
    {
        private readonly Func<XElement> store;

        internal GetLongTransactions(Func<XElement> store)
        {
            this.store = store;
        }

        public ILongTransactionReader Execute()
        {
            return new Reader(store().Elements("Version").Select(v => (string)v.Attribute("Name")).ToList());
        }

        private sealed class Reader : ILongTransactionReader
        {
            private readonly List<string> names;
            private int index = -1;

            internal Reader(List<string> names)
            {
                this.names = names;
            }

            public bool ReadNext()
            {
                return ++index < names.Count;
            }

            public string GetName()
            {
                return names[index];
            }
        }
    }

    internal sealed class ActivateLongTransaction : IActivateLongTransaction
    {
        private readonly FileConnection connection;

        internal ActivateLongTransaction(FileConnection connection)
        {
            this.connection = connection;
        }

        public string Name { get; set; }

        public void Execute()
        {
            if (!connection.Store().Elements("Version").Any(v => (string)v.Attribute("Name") == Name))
                throw new OSGeo.FDO.Common.Exception("The long transaction '" + Name + "' does not exist.");
            connection.ActiveLongTransaction = Name;
        }
    }
}

namespace OSGeo.FDO.Expression
{
    public abstract class Expression
    {
        private static readonly Dictionary<string, string> formats = new Dictionary<string, string>
        {
            { "DATE", "yyyy-MM-dd" }, { "TIME", "HH:mm:ss" }, { "TIMESTAMP", "yyyy-MM-dd HH:mm:ss" },
        };

        /// <summary>Parses a date or time literal (DATE 'yyyy-MM-dd', TIME 'HH:mm:ss', TIMESTAMP 'yyyy-MM-dd HH:mm:ss').</summary>
        public static Expression Parse(string text)
        {
            // Only DATE, TIME and TIMESTAMP literals parse here and any other text throws, whereas
            // FDO's Expression.Parse reads general expression text such as identifiers, arithmetic
            // and function calls.
            System.Text.RegularExpressions.Match literal = System.Text.RegularExpressions.Regex.Match(text ?? "", @"^\s*(DATE|TIME|TIMESTAMP)\s*'([^']*)'\s*$");
            DateTime value;
            if (!literal.Success || !DateTime.TryParseExact(literal.Groups[2].Value, formats[literal.Groups[1].Value], CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
                throw new OSGeo.FDO.Common.Exception("'" + text + "' is not a DATE, TIME or TIMESTAMP literal.");
            return new DateTimeValue(value);
        }
    }

    public abstract class ValueExpression : Expression
    {
    }

    public class Identifier : Expression
    {
        public Identifier(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>A value (null when no value is given).</summary>
    public class DataValue : ValueExpression
    {
        public DataValue(long value)
            : this((object)value)
        {
        }

        protected DataValue(object value)
        {
            Value = value;
        }

        public object Value { get; }

        public override string ToString()
        {
            if (Value is string)
                return "'" + ((string)Value).Replace("'", "''") + "'";
            if (Value is DateTime)
                return "TIMESTAMP '" + ((DateTime)Value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
            return Value == null ? "NULL" : Convert.ToString(Value, CultureInfo.InvariantCulture);
        }
    }

    public class BooleanValue : DataValue { public BooleanValue(bool value) : base((object)value) { } }
    public class ByteValue : DataValue { public ByteValue(byte value) : base((object)value) { } }
    public class DateTimeValue : DataValue { public DateTimeValue(DateTime value) : base((object)value) { } }
    public class DecimalValue : DataValue { public DecimalValue(double value) : base((object)value) { } }
    public class DoubleValue : DataValue { public DoubleValue(double value) : base((object)value) { } }
    public class Int16Value : DataValue { public Int16Value(short value) : base((object)value) { } }
    public class Int32Value : DataValue { public Int32Value(int value) : base((object)value) { } }
    public class Int64Value : DataValue { public Int64Value(long value) : base((object)value) { } }
    public class SingleValue : DataValue { public SingleValue(float value) : base((object)value) { } }

    public class StringValue : DataValue
    {
        public StringValue() : base((object)null) { }
        public StringValue(string value) : base(value) { }
    }

    public class ValueExpressionCollection : List<ValueExpression>
    {
    }
}

namespace OSGeo.FDO.Filter
{
    using OSGeo.FDO.Expression;

    /// <summary>"property IN (value, ...)": the features whose property holds one of the values.</summary>
    public class InCondition
    {
        public Identifier PropertyName { get; set; }

        public ValueExpressionCollection Values { get; } = new ValueExpressionCollection();

        public override string ToString()
        {
            return PropertyName + " IN (" + string.Join(", ", Values) + ")";
        }
    }
}
