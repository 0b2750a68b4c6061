// Stand-in for an FDO provider's connection. Whatever the provider, the data store is one plain
// XML file named by the connection property "File" (or, as SHP names it, "DefaultFileLocation"):
//   <DataStore Username="..." Password="...">   (both attributes optional)
// with its schemas (see DescribeSchema). Open() succeeds when the file exists and, if the store
// names a user, the connection properties "Username" and "Password" match it; otherwise it throws
// an FDO exception. The store may also hold its spatial contexts and its versions (long transactions):
//   <SpatialContext Name="Default" CoordinateSystem="LL84" Wkt="GEOGCS[...]"/>  <Version Name="..."/>
// Insert and ApplySchema write the file back (at the commit of a transaction, if one runs). What a provider allows (several schemas in a store, the
// characters a name may not hold) comes from the small table below.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace OSGeo.FDO.Connections
{
    internal sealed class FileConnection : IConnection, IConnectionInfo, IConnectionPropertyDictionary,
        Capabilities.IConnectionCapabilities, Capabilities.ISchemaCapabilities, Capabilities.ICommandCapabilities
    {
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        // Provider: several schemas in one store, reserved name characters.
        private static readonly Dictionary<string, Tuple<bool, string>> providerFacts = new Dictionary<string, Tuple<bool, string>>(StringComparer.OrdinalIgnoreCase)
        {
            { "OSGeo.SDF", Tuple.Create(false, ":.") },
            { "OSGeo.SHP", Tuple.Create(false, ":.") },
        };

        internal FileConnection(string providerName)
        {
            ProviderName = providerName;
        }

        public string ProviderName { get; }

        /// <summary>The long transaction that Activate made the active one, or null.</summary>
        internal string ActiveLongTransaction { get; set; }

        public Capabilities.IConnectionCapabilities ConnectionCapabilities
        {
            get { return this; }
        }

        public Capabilities.ISchemaCapabilities SchemaCapabilities
        {
            get { return this; }
        }

        public Capabilities.ICommandCapabilities CommandCapabilities
        {
            get { return this; }
        }

        public bool SupportsLongTransactions()
        {
            return Store().Elements("Version").Any();
        }

        private Tuple<bool, string> Facts
        {
            get
            {
                Tuple<bool, string> facts;
                return providerFacts.TryGetValue(ProviderName, out facts) ? facts : Tuple.Create(true, ":");
            }
        }

        public bool SupportsMultipleSchemas
        {
            get { return Facts.Item1; }
        }

        public string ReservedCharactersForName
        {
            get { return Facts.Item2; }
        }

        public int[] Commands
        {
            get { return Enum.GetValues(typeof(OSGeo.FDO.Commands.CommandType)).Cast<int>().ToArray(); }
        }

        public IConnectionInfo ConnectionInfo
        {
            get { return this; }
        }

        public IConnectionPropertyDictionary ConnectionProperties
        {
            get { return this; }
        }

        public void SetProperty(string name, string value)
        {
            properties[name] = value;
        }

        /// <summary>The store file: the property "File", else "DefaultFileLocation" (SHP's name for it).</summary>
        private string FileName()
        {
            string file = GetProperty("File");
            return file.Length > 0 ? file : GetProperty("DefaultFileLocation");
        }

        private string GetProperty(string name)
        {
            string value;
            return properties.TryGetValue(name, out value) ? value ?? "" : "";
        }

        public string ConnectionString
        {
            get { return string.Join(";", properties.Select(p => p.Key + "=" + p.Value)); }
            set
            {
                properties.Clear();
                foreach (string pair in (value ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int equals = pair.IndexOf('=');
                    if (equals > 0)
                        properties[pair.Substring(0, equals).Trim()] = pair.Substring(equals + 1).Trim();
                }
            }
        }

        public OSGeo.FDO.Commands.ICommand CreateCommand(OSGeo.FDO.Commands.CommandType commandType)
        {
            switch (commandType)
            {
                case OSGeo.FDO.Commands.CommandType.CommandType_Select:
                    return new OSGeo.FDO.Commands.Feature.Select(Store);
                case OSGeo.FDO.Commands.CommandType.CommandType_Insert:
                    return new OSGeo.FDO.Commands.Feature.Insert(this);
                case OSGeo.FDO.Commands.CommandType.CommandType_ApplySchema:
                    return new OSGeo.FDO.Commands.Schema.ApplySchema(this);
                case OSGeo.FDO.Commands.CommandType.CommandType_GetSpatialContexts:
                    return new OSGeo.FDO.Commands.SpatialContext.GetSpatialContexts(Store);
                case OSGeo.FDO.Commands.CommandType.CommandType_GetLongTransactions:
                    return new OSGeo.FDO.Commands.LongTransaction.GetLongTransactions(Store);
                case OSGeo.FDO.Commands.CommandType.CommandType_ActivateLongTransaction:
                    return new OSGeo.FDO.Commands.LongTransaction.ActivateLongTransaction(this);
            }
            return new OSGeo.FDO.Commands.Schema.DescribeSchema(Store);
        }

        public ConnectionState Open()
        {
            XElement store = Store();
            string user = (string)store.Attribute("Username");
            if (user != null && (user != GetProperty("Username") || ((string)store.Attribute("Password") ?? "") != GetProperty("Password")))
                throw new OSGeo.FDO.Common.Exception("The user name or password is not valid for '" + FileName() + "'.");
            return ConnectionState.ConnectionState_Open;
        }

        // The store as the running transaction changes it; written by its Commit.
        private XElement transactionStore;

        /// <summary>Starts a transaction: the commands' changes are written to the file on Commit, dropped on Rollback.</summary>
        public ITransaction BeginTransaction()
        {
            if (transactionStore != null)
                throw new OSGeo.FDO.Common.Exception("A transaction is already running.");
            transactionStore = Store();
            return new Transaction(this);
        }

        private sealed class Transaction : ITransaction
        {
            private readonly FileConnection connection;

            internal Transaction(FileConnection connection)
            {
                this.connection = connection;
            }

            public void Commit()
            {
                XElement store = connection.transactionStore;
                connection.transactionStore = null;
                if (store != null)
                    connection.Save(store);
            }

            public void Rollback()
            {
                connection.transactionStore = null;
            }
        }

        /// <summary>The data store's root element; throws an FDO exception when it cannot be read.</summary>
        internal XElement Store()
        {
            if (transactionStore != null)
                return transactionStore;
            string file = FileName();
            if (file.Length == 0 || !File.Exists(file))
                throw new OSGeo.FDO.Common.Exception("The data store '" + file + "' does not exist.");
            XElement store;
            try
            {
                store = XDocument.Load(file).Root;
            }
            catch (System.Exception e)
            {
                throw new OSGeo.FDO.Common.Exception("The data store '" + file + "' cannot be read: " + e.Message);
            }
            return store;
        }

        internal void Save(XElement store)
        {
            if (store != transactionStore)
                store.Save(FileName());
        }

        public void Close()
        {
        }
    }
}
