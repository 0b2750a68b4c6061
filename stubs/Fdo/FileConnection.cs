// Stand-in for an FDO provider's connection. Whatever the provider, the data store is one plain
// XML file named by the connection property "File":
//   <DataStore Username="..." Password="...">   (both attributes optional)
// with its schemas (see DescribeSchema). Open() succeeds when the file exists and, if the store
// names a user, the connection properties "Username" and "Password" match it; otherwise it throws
// an FDO exception.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace OSGeo.FDO.Connections
{
    internal sealed class FileConnection : IConnection, IConnectionInfo, IConnectionPropertyDictionary
    {
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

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
            if (commandType == OSGeo.FDO.Commands.CommandType.CommandType_Select)
                return new OSGeo.FDO.Commands.Feature.Select(Store);
            return new OSGeo.FDO.Commands.Schema.DescribeSchema(Store);
        }

        public ConnectionState Open()
        {
            XElement store = Store();
            string user = (string)store.Attribute("Username");
            if (user != null && (user != GetProperty("Username") || ((string)store.Attribute("Password") ?? "") != GetProperty("Password")))
                throw new OSGeo.FDO.Common.Exception("The user name or password is not valid for '" + GetProperty("File") + "'.");
            return ConnectionState.ConnectionState_Open;
        }

        /// <summary>The data store's root element; throws an FDO exception when it cannot be read.</summary>
        private XElement Store()
        {
            string file = GetProperty("File");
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

        public void Close()
        {
        }
    }
}
