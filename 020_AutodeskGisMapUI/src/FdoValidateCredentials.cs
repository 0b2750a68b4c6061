using System;
using OSGeo.FDO;
using OSGeo.FDO.ClientServices;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Common;
using System.Windows.Forms;
using System.Collections;

namespace Autodesk.Gis.Map.UI
{
    /// <summary>
    /// Implements the default login validation for a 
    /// connection.
    /// 
    /// You are encouraged to derive from this class
    /// to provide a custom event handler when a login
    /// is required.  By doing so, you can alter how
    /// the validation process works.
    /// </summary>
    public class FdoValidateCredentials : IDisposable
    {
        #region Constructors/Destructor
        
        /// <summary>
        /// Construct an instance of this object using the
        /// specified parameters
        /// </summary>
        /// <param name="Connection">
        /// An instance of the FDO connection object.  The ReleaseConnection
        /// Property will return a pointer to this object after a
        /// successful login attempt.
        /// </param>
        /// <param name="UserNamePropertyName">
        /// The connection property name that maps to the user name property
        /// value for the connection.
        /// </param>
        /// <param name="PasswordPropertyName">
        /// The connection property name that maps to the password property
        /// value for the connection.
        /// </param>
        /// <param name="ConnectionProperties">
        /// A collection of connection properties used when the connection
        /// is validated.
        /// </param>
        public FdoValidateCredentials(
            IConnection Connection,
            string UserNamePropertyName, 
            string PasswordPropertyName, 
            IDictionary ConnectionProperties)
        {
            _ProviderName = string.Empty;
            _UserNamePropertyName = UserNamePropertyName;
            _PasswordPropertyName = PasswordPropertyName;
            _Connection = Connection;
            _ConnectionProperties = ConnectionProperties;
        }

        /// <summary>
        /// Construct an instance of this object using the
        /// specified parameters
        /// </summary>
        /// <param name="ProviderName">
        /// The string identifier for the FDO provider that connection is
        /// using.
        /// </param>
        /// <param name="UserNamePropertyName">
        /// The connection property name that maps to the user name property
        /// value for the connection.
        /// </param>
        /// <param name="PasswordPropertyName">
        /// The connection property name that maps to the password property
        /// value for the connection.
        /// </param>
        /// <param name="ConnectionProperties">
        /// A collection of connection properties used when the connectio
        /// is created or validated.
        /// </param>
        public FdoValidateCredentials(
            string ProviderName,
            string UserNamePropertyName,
            string PasswordPropertyName,
            IDictionary ConnectionProperties)
        {
            _Connection = null;
            _ProviderName = ProviderName;
            _UserNamePropertyName = UserNamePropertyName;
            _PasswordPropertyName = PasswordPropertyName;
            _ConnectionProperties = ConnectionProperties;
        }

        /// <summary>
        /// Construct an instance of this object
        /// </summary>
        public FdoValidateCredentials()
        {
            _Connection = null;
            _ProviderName = string.Empty;
            _UserNamePropertyName = string.Empty;
            _PasswordPropertyName = string.Empty;
            _ConnectionProperties = new Hashtable();
        }

        /// <summary>
        /// Clean up the resources used
        /// </summary>
        private void CleanUpResources()
        {
            if (null!=_Connection)
            {
                _Connection.Close();
                _Connection = null;
            }
        }
        #endregion

        #region Event handlers
        //
        // This function is called by the ConnectionLoginForm object's
        // ValidateCredentials event when the user attempts to login
        // to the connection.
        //

        /// <summary>
        /// This event handler is invoked each time the user attempts
        /// to login to the connection.
        /// </summary>
        /// <param name="sender">The object that originated the event</param>
        /// <param name="e">The event arguments</param>
        public void FdoValidateCredentialsEventHandler(object sender, ConnectionLoginForm.ValidateCredentialsEventArgs e)
        {
            // The handler must be attached only to a ConnectionLoginForm's ValidateCredentials
            // event; any other sender asserts in debug builds and leaves the login unvalidated.
            ConnectionLoginForm dlgLogin = null;
            
            try
            {
                //
                // Ensure the sender of the event is the expected type
                //
                dlgLogin = (ConnectionLoginForm)sender;
            }
            catch (InvalidCastException)
            {
                System.Diagnostics.Debug.Assert(false);
                return;
            }

            //
            // CAll the actual validation function
            //
            if ((string.IsNullOrEmpty(_ProviderName) && null == _Connection)
                || (string.IsNullOrEmpty(_UserNamePropertyName))
                || (string.IsNullOrEmpty(_PasswordPropertyName))
                || (!dlgLogin.ValidateConnection))
            {
                return;
            }

            OSGeo.FDO.Common.Exception FdoError = null;
            
            //
            // Create the connection object to validate the credentials.
            //

            IConnection pConnection = _Connection;

            try
            {
                IConnectionManager pMgr = FeatureAccessManager.GetConnectionManager();

                //
                // Create a connection if we were not provided one.
                //
                if (null == pConnection)
                {
                    // A new connection is created on each attempt while none has opened yet; a
                    // created connection that fails to open is not stored, so CleanUpResources
                    // never closes it.
                    pConnection = (IConnection)pMgr.CreateConnection(_ProviderName);
                }

                //
                // Set the properties only when a connection is available.
                //
                if (null != pConnection)
                {
                    //
                    // Fetch the connection properties so we can set the username
                    // and password.
                    //
                    IConnectionPropertyDictionary pDict = pConnection.ConnectionInfo.ConnectionProperties;

                    //
                    // Set the connection properties supplied by the caller.
                    //
                    IEnumerator Keys = ConnectionProperties.Keys.GetEnumerator();
                    try
                    {
                        // Every supplied property is applied before the credentials, so a user
                        // name or password key in the dictionary is overwritten by the dialog's
                        // values. Keys and values must be strings, or the casts throw
                        // InvalidCastException, which this method does not catch.
                        while (Keys.MoveNext())
                        {
                            string sPropertyName = (string)Keys.Current;
                            pDict.SetProperty(sPropertyName, (string)ConnectionProperties[sPropertyName]);
                        }
                    }
                    finally
                    {
                        IDisposable disposableKeys = Keys as IDisposable;
                        if (null != disposableKeys)
                            disposableKeys.Dispose();
                    }

                    //
                    // Use the dialog's properties to specify the specific connection target.
                    //
                    pDict.SetProperty(this.UserNamePropertyName, dlgLogin.UserName);
                    // The property names are read through the public properties, which return the
                    // same fields checked at the top of the handler.
                    pDict.SetProperty(this.PasswordPropertyName, dlgLogin.Password);
                }
            }
            catch (OSGeo.FDO.Common.Exception fdoEx)
            {
                // Only FDO exceptions are caught. The error is kept for the failure message, and
                // pConnection stays null when creation failed, which leads to the branch below.
                FdoError = fdoEx;
            }

            //
            // Was a connection found or created?
            //

            if (null == pConnection)
            {
                ShowLoginFailedForm(
                    dlgLogin.GetStringResource("ConnectionLoginForm.Login.Failed.Caption"),
                    dlgLogin.GetStringResource("FdoValidateCredentials.CreateProviderConnection.Failed"),
                    FdoError);

                //
                // Do not close the dialog, let the user try again.
                //
                e.Cancel = true;
            }
            else
            {
                //
                // The object instance is still valid.
                //
                Boolean bConnected = false;

                try
                {

                    //
                    // Attempt to open the connection (we are ignoring the open state.)
                    //

                    using (WaitCursor pCursor = new WaitCursor())
                    {
                        // Both Pending and Open count as success; any other state is treated as
                        // rejected credentials.
                        ConnectionState pState = pConnection.Open();

                        if ((ConnectionState.ConnectionState_Pending == pState)
                            || (ConnectionState.ConnectionState_Open == pState))
                        {
                            //
                            // Save the connection object pointer
                            //
                            if (null == _Connection)
                                _Connection = pConnection;

                            bConnected = true;
                        }
                    }
                }
                catch (OSGeo.FDO.Common.Exception fdoEx)
                {
                    FdoError = fdoEx;
                }

                //
                // Notify the user of an open error.
                //

                if (!bConnected)
                {
                    this.ShowLoginFailedForm(
                        dlgLogin.GetStringResource("ConnectionLoginForm.Login.Failed.Caption"),
                        dlgLogin.GetStringResource("FdoValidateCredentials.CredentialsInvalid"),
                        FdoError);

                    //
                    // Do not close the dialog, let the user try again.
                    //
                    e.Cancel = true;

                }
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Retrieve a pointer to the default connection object.
        /// </summary>
        public IConnection Connection
        {
            // Ownership stays with this object, which closes the connection on Dispose.
            get { return _Connection; }
        }

        /// <summary>
        /// Release the ownership of the Connection object and return
        /// a pointer to the caller.  After releasing, the validate
        /// credentials object will no longer close the connection.
        /// </summary>
        public IConnection ReleaseConnection
        {
            get
            {
                // Handing the connection out clears the field, so a later Dispose does not close a
                // connection the caller now owns. A second read returns null.
                IConnection p = _Connection;
                _Connection = null;
                return p;
            }
        }

        /// <summary>
        /// The string name string for the FDO provider.  If a connectin
        /// is not specified this value is used to create a connection
        /// for validation.
        /// </summary>
        public string ProviderName
        {
            get { return _ProviderName; }
        }

        /// <summary>
        /// The connection property name that contains the login
        /// username
        /// </summary>
        public string UserNamePropertyName
        {
            get { return _UserNamePropertyName; }
        }

        /// <summary>
        /// The connection property name that contains the login
        /// user password.
        /// </summary>
        public string PasswordPropertyName
        {
            get { return _PasswordPropertyName; }
        }
        
        /// <summary>
        /// A collection of connection properties used when creating or
        /// validating the connection.
        /// </summary>
        public IDictionary ConnectionProperties
        {
            get { return _ConnectionProperties; }
        }

        #endregion

        #region Public implementation
        //
        // By default this simplistic error routine just pops up a message box
        // with the error message.
        //
        public virtual void ShowLoginFailedForm(
            string caption,
            string errorMessage,
            System.Exception errorException)
        {
            // No message box appears when the caption or text is missing, for example when a
            // resource key is not found. The exception is not shown by default.
            if (!string.IsNullOrEmpty(caption) && !string.IsNullOrEmpty(errorMessage))
                MessageBox.Show(errorMessage, caption);
        }
        #endregion

        #region Destructor

        protected virtual void Dispose(Boolean bDisposeAll)
        {
            // Only explicit disposal closes the connection; no finalizer is declared, so an
            // undisposed instance leaves it open.
            if (bDisposeAll)
            {
                if (null != _Connection)
                {
                    _Connection.Close();
                    _Connection = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #region Member variables
        protected IConnection _Connection = null;
        protected string _ProviderName;
        protected string _UserNamePropertyName;
        protected string _PasswordPropertyName;
        protected IDictionary _ConnectionProperties;
        #endregion
    }
}
