using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.Map;
using Autodesk.Gis.Map.Platform;
using OSGeo.FDO.ClientServices;
using OSGeo.FDO.Connections;
using OSGeo.Map.BulkCopyManager;

namespace Examples
{
    /// <summary>
    /// bulk-copy &lt;drawing.xml&gt;: the bulk copy dialog (014) as the host opens it: the drawing
    /// loaded as Host.exe loads it, the dialog given its feature sources' names and open
    /// connections (a source whose store does not open is left out) and the host's help file.
    /// </summary>
    public static class BulkCopyExample
    {
        public static int Run(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Examples.exe bulk-copy <drawing.xml>");
                return 2;
            }
            HostApplicationServices.WorkingDatabase = Database.Read(args[0]);
            List<string> names = new List<string>();
            List<IConnection> connections = new List<IConnection>();
            foreach (DrawingFeatureSource source in HostApplicationServices.WorkingDatabase.FeatureSources)
            {
                IConnection connection = FeatureAccessManager.GetConnectionManager().CreateConnection(source.Provider);
                connection.ConnectionString = source.Connection;
                try
                {
                    connection.Open();
                }
                catch (OSGeo.FDO.Common.Exception)
                {
                    continue;
                }
                names.Add(source.Name);
                connections.Add(connection);
            }
            using (BulkCopyForm form = new BulkCopyForm())
            {
                form.IntializeConnection(names, connections);
                form.GetHelpPath += AcMapUtil.GetContextHelpFile;
                form.ShowDialog();
            }
            return 0;
        }
    }
}
