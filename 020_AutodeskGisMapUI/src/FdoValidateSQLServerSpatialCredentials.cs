using System;
using System.Collections;
using System.Windows.Forms;
using OSGeo.FDO;
using OSGeo.FDO.Common;
using OSGeo.FDO.Connections;
using OSGeo.FDO.ClientServices;

namespace Autodesk.Gis.Map.UI
{
    /// <summary>
    /// Provides credentials and returns a connection to a feature database.
    /// An example would be validating a username and password.
    /// </summary>
    public class FdoValidateSQLServerSpatialCredentials : System.IDisposable
    {
        //-------------------------------------------------------------------------
        /// <summary>
        /// The ValidateCredentialsEventHandler() triggers the actual database validation
        /// </summary>
        /// <param name="Connection">Existing connection</param>
        /// <param name="UserNamePropertyName">Property name for username</param>
        /// <param name="PasswordPropertyName">Property name for password</param>
        /// <param name="ConnectionProperties">Connection properties</param>
        public FdoValidateSQLServerSpatialCredentials(
            IConnection Connection, string UserNamePropertyName, string PasswordPropertyName, IDictionary ConnectionProperties)
        {
            // A connection passed in by the caller is never adopted as owned here, but Dispose
            // still closes it because it sits in _Connection.
            _ProviderName = string.Empty;
            _UserNamePropertyName = UserNamePropertyName;
            _PasswordPropertyName = PasswordPropertyName;
            _Connection = Connection;
            _ConnectionProperties = ConnectionProperties;
            return;
        }
        //-------------------------------------------------------------------------
        /// <summary>
        /// The ValidateCredentialsEventHandler() triggers the actual database validation
        /// </summary>
        /// <param name="ProviderName">Feature database name</param>
        /// <param name="UserNamePropertyName">Property name for username</param>
        /// <param name="PasswordPropertyName">Property name for password</param>
        /// <param name="ConnectionProperties">Connection properties</param>
        public FdoValidateSQLServerSpatialCredentials(
            string ProviderName, string UserNamePropertyName, string PasswordPropertyName, IDictionary ConnectionProperties)
        {
            _Connection = null;
            _ProviderName = ProviderName;
            _UserNamePropertyName = UserNamePropertyName;
            _PasswordPropertyName = PasswordPropertyName;
            _ConnectionProperties = ConnectionProperties;
            return;
        }
        //-------------------------------------------------------------------------
        /// <summary>
        /// The ValidateCredentialsEventHandler() triggers the actual database validation
        /// </summary>
        public FdoValidateSQLServerSpatialCredentials()
        {
            _Connection = null;
            _ProviderName = string.Empty;
            _UserNamePropertyName = string.Empty;
            _PasswordPropertyName = string.Empty;
            // The default constructor leaves the property names empty, so the handler returns at
            // once and accepts any credentials.
            _ConnectionProperties = new Hashtable();
            return;
        }
        //------------------------------------------------------------------------
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        private void DisposeManaged()
        {
            // Setting the field to null after closing makes repeated calls close the connection
            // only once.
            if (null != _Connection)
            {
                // Close the connection(i.e. datasource) - this is safe
                // to perform as many times as we desire
                _Connection.Close();
                _Connection = null;
            }
            return;
        }
        //------------------------------------------------------------------------
        /// <summary>
        /// This handler attempts to login to the database
        /// </summary>
        public void FdoValidateCredentialsEventHandler(object sender, SQLServerSpatialConnectionLoginForm.ValidateCredentialsEventArgs e)
        {
            SQLServerSpatialConnectionLoginForm slf;
            IConnection localFdoConnection;

            try
            {
                // A sender that is not this login form trips a debug assert and leaves the login
                // accepted.
                slf = (SQLServerSpatialConnectionLoginForm)sender;
            }
            catch (InvalidCastException)
            {
                System.Diagnostics.Debug.Assert(false);
                return;
            }

            // With neither a provider name nor a connection there is nothing to test, so the
            // dialog is allowed to close.
            if (true == string.IsNullOrEmpty(_ProviderName) && null == _Connection)
            {
                return;
            }
            // Without both property names the credentials cannot be set, so validation is skipped
            // and the login is accepted.
            if (true == string.IsNullOrEmpty(_UserNamePropertyName) ||
                true == string.IsNullOrEmpty(_PasswordPropertyName))
            {
                return;
            }

            OSGeo.FDO.Common.Exception exceptionReference = null;

            // Reuses the caller's connection when one was given; otherwise a fresh one is created
            // from the provider name below.
            localFdoConnection = _Connection; // Can be a null reference.
            try
            {
                IConnectionManager fdoConnectionManager;
                IConnectionPropertyDictionary connectionPropertyDictionary;
                string passwordString;
                string userNameString;

                fdoConnectionManager = FeatureAccessManager.GetConnectionManager();

                if (null == localFdoConnection)
                {
                    string providerName = _ProviderName;
                    localFdoConnection = fdoConnectionManager.CreateConnection(providerName);
                }

                if (null != localFdoConnection)
                {
                    // Set the local connection's properties before calling Open.
                    connectionPropertyDictionary = localFdoConnection.ConnectionInfo.ConnectionProperties;
                    // Every entry is cast to string, so a non-string value throws an
                    // InvalidCastException that is not caught here.
                    foreach (string key in ConnectionProperties.Keys)
                    {
                        // Make the property dictionary class locally scoped and SET all connection properties.
                        // Keys are FDO connection property names.
                        connectionPropertyDictionary.SetProperty(key, (string)ConnectionProperties[key]);
                    }

                    // SET the username property and value
                    if (true == slf.WindowsAuthentication)
                    {
                        // Empty user name and password are sent for Windows sign-in so that no SQL
                        // credentials are used.
                        userNameString = string.Empty;
                    }
                    else
                    {
                        userNameString = slf.UserName;
                    }
                    connectionPropertyDictionary.SetProperty(this.UserNamePropertyName, userNameString);

                    // SET the password property and value
                    if (true == slf.WindowsAuthentication)
                    {
                        passwordString = string.Empty;
                    }
                    else
                    {
                        passwordString = slf.Password;
                    }
                    connectionPropertyDictionary.SetProperty(this.PasswordPropertyName, passwordString);
                }
            }
            catch (OSGeo.FDO.Common.Exception ee)
            {
                exceptionReference = ee;
            }

            // A null connection here means creation failed, so the user is told and the dialog
            // stays open.
            if (null == localFdoConnection)
            {
                // Display an error message to the user.
                ShowLoginFailedForm(slf.GetStringResource("ConnectionLoginForm.Login.Failed.Caption"),
                   slf.GetStringResource("FdoValidateCredentials.CreateProviderConnection.Failed"),
                   exceptionReference);
                e.Cancel = true; // Dismiss login process.
            }

            if (null != localFdoConnection)
            {
                // A connection to the database has been established. But now
                // try to login to the database with the database with the SET credentials.
                bool blnStatus = false;

                try
                {
                    using (new WaitCursor())
                    {
                        ConnectionState connectionState;

                        // An FDO exception from Open is caught below and reported as invalid
                        // credentials.
                        connectionState = localFdoConnection.Open();

                        // Login fails by definition of being unable to either open or have the datasource
                        // in the pending state.
                        if ((ConnectionState.ConnectionState_Open == connectionState) ||
                            (ConnectionState.ConnectionState_Pending == connectionState))
                        {
                            // Only a connection that was created here is stored; a caller-supplied
                            // one is already held in _Connection.
                            if (null == _Connection)
                            {
                                _Connection = localFdoConnection; // Keep the connection open. Stay logged in.
                            }

                            blnStatus = true;
                        }
                    }
                }
                catch (OSGeo.FDO.Common.Exception ee)
                {
                    exceptionReference = ee;
                }

                // A connection created here that fails to open is not closed or stored.
                if (false == blnStatus)
                {
                    // Display an error message to the user.
                    ShowLoginFailedForm(slf.GetStringResource("ConnectionLoginForm.Login.Failed.Caption"),
                       slf.GetStringResource("FdoValidateCredentials.CredentialsInvalid"),
                       exceptionReference);
                    // Cancelling keeps the login form open so the user can correct the
                    // credentials.
                    e.Cancel = true; // Dismiss login process.
                }
            }

            return;
        }
        //---------------------------------------------------------------------------
        /// <summary>
        /// Accessor
        /// </summary>
        public IConnection Connection
        {
            get { return _Connection; }
        }
        //---------------------------------------------------------------------------
        /// <summary>
        /// Accessor - releases ownership of the database connection. 
        /// When _Connection is set to null it will not attempt to call close on
        /// the database connection.
        /// </summary>
        public IConnection ReleaseConnection
        {
            get
            {
                IConnection localFdoConnection;

                localFdoConnection = _Connection;
                // After this the caller owns the connection, and Dispose will no longer close it.
                _Connection = null;

                return localFdoConnection;
            }
        }
        //------------------------------------------------------------------------
        /// <summary>
        /// Accessor
        /// </summary>
        public string ProviderName
        {
            get { return _ProviderName; }
        }
        //---------------------------------------------------------------------------
        /// <summary>
        /// Accessor
        /// </summary>
        public string UserNamePropertyName
        {
            get { return _UserNamePropertyName; }
        }
        //---------------------------------------------------------------------------
        /// <summary>
        /// Accessor
        /// </summary>
        public string PasswordPropertyName
        {
            get { return _PasswordPropertyName; }
        }
        //---------------------------------------------------------------------------
        /// <summary>
        /// Accessor
        /// </summary>
        public IDictionary ConnectionProperties
        {
            get { return _ConnectionProperties; }
        }
        //---------------------------------------------------------------------------
        /// <summary>
        /// free for user to override with their own usage case.
        /// </summary>
        public virtual void ShowLoginFailedForm(string caption, string errorMessage, System.Exception errorException)
        {
            // A message box is shown only when both strings are present; a missing resource means
            // no message at all.
            if (!string.IsNullOrEmpty(caption) && !string.IsNullOrEmpty(errorMessage))
            {
                System.Windows.Forms.MessageBox.Show(errorMessage, caption);
            }

            return;
        }
        //---------------------------------------------------------------------------
        #region IDisposable Members
        //------------------------------------------------------------------------
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose managed objects owned by this object
                if (null != _Connection)
                {
                    // Close the connection(i.e. datasource) - this is safe
                    // to perform as many times as we desire
                    _Connection.Close();
                    _Connection = null;
                }
            }

            return;
        }
        //------------------------------------------------------------------------
        /// <summary>
        /// Implementation of IDisposable
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) disposes all managed object owned by this object
            // by calling their Dispose method.
            Dispose(true);

            // Ensure that the GC does not attempt to finalize us since we have
            // already disposed ourselves.
            GC.SuppressFinalize(this);
        }
        //------------------------------------------------------------------------
        #endregion
        //------------------------------------------------------------------------
        #region Protected Member Variables & Helper Functions(!= Properties)
        /// <summary>
        /// Connection
        /// </summary>
        protected OSGeo.FDO.Connections.IConnection _Connection;
        //---------------------------------------------------------------------------
        /// <summary>
        /// Database provider name
        /// </summary>
        protected string _ProviderName;
        //---------------------------------------------------------------------------
        /// <summary>
        /// FDO property name for the username
        /// </summary>
        protected string _UserNamePropertyName;
        //---------------------------------------------------------------------------
        /// <summary>
        /// FDO property name for the password
        /// </summary>
        protected string _PasswordPropertyName;
        //---------------------------------------------------------------------------
        /// <summary>
        /// FDO connection properties name-value pairs expressed as a IDictionary
        /// </summary>
        protected System.Collections.IDictionary _ConnectionProperties;
        //---------------------------------------------------------------------------
        #endregion
    }
}
