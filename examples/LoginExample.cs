/*
 * Chooses one of three pairs of login form and credential validator by a case-insensitive match on
 * the provider name: ArcSDE first, then SQLServerSpatial, otherwise the generic pair. In each
 * branch the validator subscribes to the form's ValidateCredentials event, the form is shown
 * modally, and ReleaseConnection is read before both are disposed. A connection that is handed
 * over is reported and then closed. The exit code is 0 only when a connection was handed over.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Autodesk.Gis.Map.UI;
using OSGeo.FDO.Connections;

namespace Examples
{
    /// <summary>
    /// login &lt;provider&gt; &lt;store-file&gt;: the login dialog of the provider's kind with its
    /// credential validator on that data store.
    /// </summary>
    public static class LoginExample
    {
        public static int Run(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Examples.exe login <provider, e.g. OSGeo.ArcSDE> <store-file>");
                return 2;
            }
            string provider = args[0];
            // The store file goes in under the key "File"; it is the only entry each validator
            // receives here.
            IDictionary properties = new Hashtable { { "File", args[1] } };
            IConnection connection;
            DialogResult result;
            // ArcSDE is tested first, so a name that contains both markers takes this branch.
            if (provider.IndexOf("ArcSDE", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                using (FdoValidateArcSDECredentials validator = new FdoValidateArcSDECredentials(provider, "Username", "Password", properties))
                using (ArcSDEConnectionLoginForm form = new ArcSDEConnectionLoginForm(args[1], "", "", false, false, true))
                {
                    form.ValidateCredentials += validator.FdoValidateArcSDECredentialsEventHandler;
                    result = form.ShowDialog();
                    // Read inside the using block, before the validator is disposed.
                    connection = validator.ReleaseConnection;
                }
            }
            else if (provider.IndexOf("SQLServerSpatial", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                using (FdoValidateSQLServerSpatialCredentials validator = new FdoValidateSQLServerSpatialCredentials(provider, "Username", "Password", properties))
                using (SQLServerSpatialConnectionLoginForm form = new SQLServerSpatialConnectionLoginForm(args[1], "", "", false, false))
                {
                    form.ValidateCredentials += validator.FdoValidateCredentialsEventHandler;
                    result = form.ShowDialog();
                    connection = validator.ReleaseConnection;
                }
            }
            else
            {
                using (FdoValidateCredentials validator = new FdoValidateCredentials(provider, "Username", "Password", properties))
                using (ConnectionLoginForm form = new ConnectionLoginForm(args[1], "", "", false, true))
                {
                    form.ValidateCredentials += validator.FdoValidateCredentialsEventHandler;
                    result = form.ShowDialog();
                    connection = validator.ReleaseConnection;
                }
            }
            Console.WriteLine("Dialog: " + result);
            Console.WriteLine(connection != null ? "Connection handed over (open)." : "No connection handed over.");
            // Closes the handed-over connection, which belongs to this code from here on.
            if (connection != null)
                connection.Close();
            // Returns 1 when the dialog ended without a connection being handed over.
            return connection != null ? 0 : 1;
        }
    }
}
