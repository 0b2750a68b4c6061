// Stand-in for the FDO client API (OSGeo.FDO.ClientServices, .Connections, .Common): the connection
// manager serves every provider name the product uses with one file-backed connection (FileConnection).
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace OSGeo.FDO.Common
{
    public class Exception : System.Exception
    {
        public Exception(string message)
            : base(message)
        {
        }
    }
}

namespace OSGeo.FDO.Connections
{
    public enum ConnectionState
    {
        ConnectionState_Busy,
        ConnectionState_Closed,
        ConnectionState_Open,
        ConnectionState_Pending,
    }

    public interface IConnectionPropertyDictionary
    {
        void SetProperty(string name, string value);
    }

    public interface IConnectionInfo
    {
        IConnectionPropertyDictionary ConnectionProperties { get; }
        string ProviderName { get; }
    }

    public interface ITransaction
    {
        void Commit();
        void Rollback();
    }

    public interface IConnection
    {
        IConnectionInfo ConnectionInfo { get; }
        /// <summary>The connection properties as "name=value;name=value".</summary>
        string ConnectionString { get; set; }
        OSGeo.FDO.Commands.ICommand CreateCommand(OSGeo.FDO.Commands.CommandType commandType);
        OSGeo.FDO.Connections.Capabilities.IConnectionCapabilities ConnectionCapabilities { get; }
        OSGeo.FDO.Connections.Capabilities.ISchemaCapabilities SchemaCapabilities { get; }
        OSGeo.FDO.Connections.Capabilities.ICommandCapabilities CommandCapabilities { get; }
        ITransaction BeginTransaction();
        ConnectionState Open();
        void Close();
    }
}

namespace OSGeo.FDO.Connections.Capabilities
{
    public interface IConnectionCapabilities
    {
        bool SupportsLongTransactions();
    }

    public interface ISchemaCapabilities
    {
        bool SupportsMultipleSchemas { get; }
        string ReservedCharactersForName { get; }
    }

    public interface ICommandCapabilities
    {
        /// <summary>The supported commands, as CommandType values.</summary>
        int[] Commands { get; }
    }
}

namespace OSGeo.FDO
{
    public interface IConnectionManager
    {
        OSGeo.FDO.Connections.IConnection CreateConnection(string providerName);
    }
}

namespace OSGeo.FDO.ClientServices
{
    using OSGeo.FDO.Connections;

    public static class FeatureAccessManager
    {
        private static readonly ConnectionManager manager = new ConnectionManager();

        public static IConnectionManager GetConnectionManager()
        {
            return manager;
        }

        private sealed class ConnectionManager : IConnectionManager
        {
            // Provider names with or without a version suffix, such as OSGeo.SDF or OSGeo.SDF.3.4.
            private static readonly HashSet<string> providers = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "OSGeo.SDF", "OSGeo.SHP", "OSGeo.ODBC", "OSGeo.MySQL", "OSGeo.ArcSDE", "OSGeo.SQLServerSpatial",
            };

            public IConnection CreateConnection(string providerName)
            {
                // This stub strips any version suffix and gives every listed provider the same
                // file-backed connection, so nothing here differs by provider; FDO instead loads
                // the registered provider's own implementation.
                string name = Regex.Replace(providerName ?? "", @"(\.[0-9]+)+$", "");
                if (!providers.Contains(name))
                    throw new OSGeo.FDO.Common.Exception("The FDO provider '" + providerName + "' is not registered.");
                return new FileConnection(name);
            }
        }
    }
}
