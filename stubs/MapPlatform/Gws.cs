// Stand-in for the host GIS platform's geospatial workspace (Autodesk.Gis.Map.GeospatialManager):
// named feature sources over FDO connections, and their sessions.
using System.Collections.Generic;
using OSGeo.FDO.Connections;

namespace Autodesk.Gis.Map.GeospatialManager
{
    public class IGWS
    {
        public IGWSFeatureSourceCollection FeatureSourceCollection { get; } = new IGWSFeatureSourceCollection();
    }

    public class IGWSFeatureSourceCollection
    {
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
        private bool connected;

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
            if (!connected)
                connection.Open();
            connected = true;
        }

        public IGWSFeatureSourceSession StartSession()
        {
            Connect();
            return new IGWSFeatureSourceSession(connection);
        }
    }

    public class IGWSFeatureSourceSession
    {
        internal IGWSFeatureSourceSession(IConnection connection)
        {
            Connection = connection;
        }

        public IConnection Connection { get; }
    }
}
