// Stand-in for the host GIS platform's geospatial workspace (Autodesk.Gis.Map.GeospatialManager):
// named feature sources over FDO connections, their sessions (class definitions and features read
// through FDO) and the workspace's sinks.
using System;
using System.Collections.Generic;
using OSGeo.FDO.Connections;

namespace Autodesk.Gis.Map.GeospatialManager
{
    public class IGWS
    {
        public IGWS()
        {
            FeatureSourceCollection = new IGWSFeatureSourceCollection { gws = this };
        }

        public IGWSFeatureSourceCollection FeatureSourceCollection { get; }

        /// <summary>Raised to the workspace's sinks where an operation changes one of its sources or layers.</summary>
        public event EventHandler<GwsEventArgs> Changed;

        public void RaiseChanged(GwsEventArgs e)
        {
            if (Changed != null)
                Changed(this, e);
        }
    }

    public class IGWSFeatureSourceCollection
    {
        internal IGWS gws;

        private readonly Dictionary<string, IGWSFeatureSource> sources = new Dictionary<string, IGWSFeatureSource>();
        private readonly List<string> names = new List<string>();

        /// <summary>The source names in the order they were added.</summary>
        public IEnumerable<string> Names
        {
            get { return names; }
        }

        public void Add(string name, IGWSFeatureSource source)
        {
            if (!sources.ContainsKey(name))
                names.Add(name);
            sources[name] = source;
            source.gws = gws;
            source.name = name;
            if (gws != null)
                gws.RaiseChanged(new GwsEventArgs("FeatureSourceAdded", name, 0));
        }

        /// <summary>The source of that name, or null.</summary>
        public IGWSFeatureSource Find(string name)
        {
            IGWSFeatureSource source;
            return sources.TryGetValue(name, out source) ? source : null;
        }
    }

    public class IGWSFeatureSource
    {
        private readonly IConnection connection;
        private IGWSFeatureSourceSession session;
        internal IGWS gws;
        internal string name;

        private IGWSFeatureSource(IConnection connection)
        {
            this.connection = connection;
        }

        public static IGWSFeatureSource Create(IConnection connection)
        {
            return new IGWSFeatureSource(connection);
        }

        /// <summary>Opens the connection (once); throws the provider's exception when it cannot.</summary>
        public void Connect()
        {
            if (session != null)
                return;
            connection.Open();
            session = new IGWSFeatureSourceSession(connection);
            if (gws != null)
                gws.RaiseChanged(new GwsEventArgs("FeatureSourceConnected", name, 0));
        }

        /// <summary>Closes the connection; the next session opens it again.</summary>
        public void Disconnect()
        {
            if (session == null)
                return;
            connection.Close();
            session = null;
        }

        /// <summary>The source's session (one, opened by the first call).</summary>
        public IGWSFeatureSourceSession StartSession()
        {
            Connect();
            return session;
        }

        /// <summary>The open sessions: none until connected.</summary>
        public IEnumerable<IGWSFeatureSourceSession> Sessions
        {
            get { return session != null ? new[] { session } : new IGWSFeatureSourceSession[0]; }
        }
    }

    public partial class IGWSFeatureSourceSession
    {
        internal IGWSFeatureSourceSession(IConnection connection)
        {
            Connection = connection;
        }

        public IConnection Connection { get; }
    }
}

namespace Autodesk.Gis.Map.GeospatialManager
{
    using System;
    using System.Globalization;
    using System.Linq;
    using OSGeo.FDO.Commands;
    using OSGeo.FDO.Commands.Feature;
    using OSGeo.FDO.Commands.Schema;
    using OSGeo.FDO.Schema;

    /// <summary>A feature read from a source: its id, its property values (typed) and its geometry (WKT).</summary>
    public class IGWSFeature
    {
        internal IGWSFeature(long id, Dictionary<string, object> values, string geometry)
        {
            Id = id;
            Values = values;
            Geometry = geometry;
        }

        /// <summary>The value of a single integer identity property, else the feature's position from 1.</summary>
        public long Id { get; }
        /// <summary>Values by property name; a null value is absent.</summary>
        public Dictionary<string, object> Values { get; }
        public string Geometry { get; }
    }

    /// <summary>What happened to a source or layer of a workspace, for its sinks.</summary>
    public class GwsEventArgs : EventArgs
    {
        public GwsEventArgs(string eventName, string name, int attributes, params string[] more)
        {
            EventName = eventName;
            Name = name;
            Attributes = attributes;
            More = more;
        }

        /// <summary>Further names of the event (an extension's names).</summary>
        public string[] More { get; }

        /// <summary>The sink method's name, such as "LayerSourceToBeRemoved".</summary>
        public string EventName { get; }
        public string Name { get; }
        public int Attributes { get; }
    }

    public partial class IGWSFeatureSourceSession
    {
        /// <summary>The schemas of the source's store.</summary>
        public FeatureSchemaCollection DescribeSchema()
        {
            return ((IDescribeSchema)Connection.CreateCommand(CommandType.CommandType_DescribeSchema)).Execute();
        }

        /// <summary>The class definition of "schema:class" (or a class name), or null.</summary>
        public ClassDefinition GetClass(string featureClass)
        {
            int colon = featureClass.IndexOf(':');
            return DescribeSchema().Where(s => colon < 0 || s.Name == featureClass.Substring(0, colon))
                .SelectMany(s => s.Classes).FirstOrDefault(c => c.Name == featureClass.Substring(colon + 1));
        }

        /// <summary>The features of "schema:class" (or a class name), in store order.</summary>
        public List<IGWSFeature> Select(string featureClass)
        {
            ClassDefinition definition = GetClass(featureClass);
            if (definition == null)
                throw new OSGeo.FDO.Common.Exception("The class '" + featureClass + "' does not exist.");
            DataPropertyDefinition identity = definition.IdentityProperties.Count == 1 ? definition.IdentityProperties.First() : null;
            bool integerId = identity != null && (identity.DataType == DataType.DataType_Int16 || identity.DataType == DataType.DataType_Int32 || identity.DataType == DataType.DataType_Int64 || identity.DataType == DataType.DataType_Byte);
            ISelect select = (ISelect)Connection.CreateCommand(CommandType.CommandType_Select);
            select.FeatureClassName = featureClass;
            IFeatureReader reader = select.Execute();
            List<IGWSFeature> features = new List<IGWSFeature>();
            while (reader.ReadNext())
            {
                Dictionary<string, object> values = new Dictionary<string, object>();
                foreach (DataPropertyDefinition property in definition.Properties.OfType<DataPropertyDefinition>())
                {
                    if (!reader.IsNull(property.Name))
                        values[property.Name] = Parse(reader.GetString(property.Name), property.DataType);
                }
                string geometry = definition is FeatureClass && !reader.IsNull("Geometry") ? reader.GetString("Geometry") : null;
                long id = integerId && values.ContainsKey(identity.Name) ? Convert.ToInt64(values[identity.Name]) : features.Count + 1;
                features.Add(new IGWSFeature(id, values, geometry));
            }
            reader.Close();
            return features;
        }

        private static object Parse(string text, DataType type)
        {
            switch (type)
            {
                case DataType.DataType_Boolean: return bool.Parse(text);
                case DataType.DataType_Byte: return byte.Parse(text, CultureInfo.InvariantCulture);
                case DataType.DataType_Int16: return short.Parse(text, CultureInfo.InvariantCulture);
                case DataType.DataType_Int32: return int.Parse(text, CultureInfo.InvariantCulture);
                case DataType.DataType_Int64: return long.Parse(text, CultureInfo.InvariantCulture);
                case DataType.DataType_Single: return float.Parse(text, CultureInfo.InvariantCulture);
                case DataType.DataType_Double: return double.Parse(text, CultureInfo.InvariantCulture);
                case DataType.DataType_Decimal: return decimal.Parse(text, CultureInfo.InvariantCulture);
                case DataType.DataType_DateTime: return DateTime.Parse(text, CultureInfo.InvariantCulture);
                default: return text;
            }
        }
    }
}
