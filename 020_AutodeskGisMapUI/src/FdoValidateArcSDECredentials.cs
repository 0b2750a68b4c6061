/*
 * Checks the credentials entered in ArcSDEConnectionLoginForm by opening an FDO connection with
 * them. FdoValidateArcSDECredentialsEventHandler matches the form's ValidateCredentials event. It
 * copies the stored properties onto the supplied connection, or onto one created from the provider
 * name, then sets the user-name and password properties from the form and opens the connection. On
 * failure it shows a message and sets Cancel; on success it keeps the connection for Connection,
 * ReleaseConnection and Dispose.
 */
using System;
using System.Collections;
using OSGeo.FDO;
using OSGeo.FDO.ClientServices;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Connections.Capabilities;
using OSGeo.FDO.Common;
using System.Windows.Forms;
using System.Diagnostics;
using System.Resources;

namespace Autodesk.Gis.Map.UI
{
	public class FdoValidateArcSDECredentials : IDisposable
	{
		/// <summary>
		/// Either the supplied connection or one that opened successfully. This object owns it
		/// until ReleaseConnection hands it out, and Dispose closes it.
		/// </summary>
		protected IConnection _Connection;
		protected string _ProviderName;
		protected string _UserNamePropertyName;
		protected string _PasswordPropertyName;
		/// <summary>
		/// Written to the connection before the credentials; each value is cast to string, so a
		/// non-string value throws InvalidCastException out of the handler.
		/// </summary>
		protected IDictionary _ConnectionProperties;

		public FdoValidateArcSDECredentials(
			IConnection Connection,
			string UserNamePropertyName,
			string PasswordPropertyName,
			IDictionary ConnectionProperties)
		{
			this._ProviderName = "";
			this._UserNamePropertyName = UserNamePropertyName;
			this._PasswordPropertyName = PasswordPropertyName;
			this._Connection = Connection;
			this._ConnectionProperties = ConnectionProperties;
		}
		/// <summary>
		/// Defers creating the connection until the handler runs.
		/// </summary>
		public FdoValidateArcSDECredentials(
			string ProviderName,
			string UserNamePropertyName,
			string PasswordPropertyName,
			IDictionary ConnectionProperties)
		{
			this._Connection = null;
			this._ProviderName = ProviderName;
			this._UserNamePropertyName = UserNamePropertyName;
			this._PasswordPropertyName = PasswordPropertyName;
			this._ConnectionProperties = ConnectionProperties;
		}
		/// <summary>
		/// With empty names, the handler returns at its guard checks and never cancels the form.
		/// </summary>
		public FdoValidateArcSDECredentials()
		{
			this._Connection = null;
			this._ProviderName = "";
			this._UserNamePropertyName = "";
			this._PasswordPropertyName = "";
			this._ConnectionProperties = new Hashtable();
		}
		public void FdoValidateArcSDECredentialsEventHandler(object sender, ArcSDEConnectionLoginForm.ValidateCredentialsEventArgs e)
		{
			ArcSDEConnectionLoginForm oForm = null;
			// A sender of another type triggers a debug assertion and returns, leaving Cancel
			// false.
			try
			{
				oForm = (ArcSDEConnectionLoginForm)sender;
			}
			catch (System.InvalidCastException)
			{
				Debug.Assert(false);
				return;
			}

			// Each early return leaves e untouched, so the dialog closes with OK without any
			// connection attempt.
			if (String.IsNullOrEmpty(this._ProviderName) && null == this._Connection)
			{
				return;
			}
			if (String.IsNullOrEmpty(this._UserNamePropertyName) || String.IsNullOrEmpty(this._PasswordPropertyName))
			{
				return;
			}
			if (oForm.ValidateConnection == false)
			{
				return;
			}

			OSGeo.FDO.Common.Exception oFdoException = null;
			IConnection oFdoConnection = this._Connection;
			try
			{
				IConnectionManager oFdoConnectionManager = FeatureAccessManager.GetConnectionManager();
				if (null == oFdoConnection)
				{
					oFdoConnection = oFdoConnectionManager.CreateConnection(this._ProviderName);
				}
				if (null != oFdoConnection)
				{
					IConnectionPropertyDictionary oFdoConnectionProperties = oFdoConnection.ConnectionInfo.ConnectionProperties;
					// Stored properties go first, so the user-name and password settings below
					// override same-named entries.
					foreach (string key in this.ConnectionProperties.Keys)
					{
						oFdoConnectionProperties.SetProperty(key, (string)this.ConnectionProperties[key]);
					}
					string strUserName;
					// Windows authentication sends empty strings for both credentials, so whatever
					// is in the text boxes is ignored.
					if (oForm.WindowsAuthentication)
					{
						strUserName = "";
					}
					else
					{
						strUserName = oForm.UserName;
					}
					oFdoConnectionProperties.SetProperty(this.UserNamePropertyName, strUserName);
					string strPassword;
					if (oForm.WindowsAuthentication)
					{
						strPassword = "";
					}
					else
					{
						strPassword = oForm.Password;
					}
					oFdoConnectionProperties.SetProperty(this.PasswordPropertyName, strPassword);
				}
			}
			catch (OSGeo.FDO.Common.Exception oEx)
			{
				oFdoException = oEx;
			}
			// oFdoConnection is null only when CreateConnection returned null or threw. An FDO
			// exception while setting properties leaves a connection in place, so the open attempt
			// still runs.
			if (null == oFdoConnection)
			{
				this.ShowLoginFailedForm(
					oForm.GetStringResource("ConnectionLoginForm.Login.Failed.Caption"),
					oForm.GetStringResource("FdoValidateCredentials.CreateProviderConnection.Failed"),
					oFdoException);
				e.Cancel = true;
			}
			else
			{
				ConnectionState oConnectionState;
				bool bConnectionOpen = false;
				try
				{
					// Shows the wait cursor for the duration of Open, and restores the previous
					// cursor on leaving the block even if Open throws.
					using(WaitCursor wc = new WaitCursor())
					{
						oConnectionState = oFdoConnection.Open();
						// Pending counts as success along with Open; any other state, or an FDO
						// exception, leads to the credentials-invalid message.
						if (ConnectionState.ConnectionState_Pending == oConnectionState ||
							ConnectionState.ConnectionState_Open == oConnectionState)
						{
							// A supplied connection is already held; a newly created one is stored
							// only once it opens.
							if (null == this._Connection)
							{
								this._Connection = oFdoConnection;
							}
							bConnectionOpen = true;
						}
					}
				}
				catch (OSGeo.FDO.Common.Exception oEx)
				{
					oFdoException = oEx;
				}
				if (!bConnectionOpen)
				{
					this.ShowLoginFailedForm(
						oForm.GetStringResource("ConnectionLoginForm.Login.Failed.Caption"),
						oForm.GetStringResource("FdoValidateCredentials.CredentialsInvalid"),
						oFdoException);
					e.Cancel = true;
				}
			}
		}

		public IConnection Connection
		{
			get
			{
				return (this._Connection);
			}
		}
		/// <summary>
		/// Hands the connection to the caller and clears the field, so a later Dispose will not
		/// close it; a second read returns null.
		/// </summary>
		public IConnection ReleaseConnection
		{
			get
			{
				IConnection oFdoConnection = this._Connection;
				this._Connection = null;
				return (oFdoConnection);
			}
		}

		public string ProviderName
		{
			get
			{
				return (this._ProviderName);
			}
		}
		public string UserNamePropertyName
		{
			get
			{
				return (this._UserNamePropertyName);
			}
		}
		public string PasswordPropertyName
		{
			get
			{
				return (this._PasswordPropertyName);
			}
		}
		public IDictionary ConnectionProperties
		{
			get
			{
				return (this._ConnectionProperties);
			}
		}

		/// <summary>
		/// Shows nothing when either string is null or empty, for example when a resource key is
		/// missing. The exception argument is not displayed, and derived classes can override this.
		/// </summary>
		public virtual void ShowLoginFailedForm(string caption, string errorMessage, System.Exception errorException)
		{
			if (!String.IsNullOrEmpty(caption) && !String.IsNullOrEmpty(errorMessage))
			{
				MessageBox.Show(
					errorMessage,
					caption);
			}
		}

		#region Implement a Dispose method

		//Implement IDisposable.
		//Do not make this method virtual.		
		//A derived class should not be able to override this method.
		public void Dispose() 
		{
			//True: It is explicitly called.
			Dispose(true); 

			// Take this object off the finalization queue and prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this); 
		}       

		// If disposing equals true, the method has been called directly
		// or indirectly by a user's code and the connection is closed.
		protected virtual void Dispose(bool disposing)
		{
			// Closes and drops the held connection, so a second Dispose finds null and does
			// nothing.
			if(disposing)
			{
				// Dispose managed resources.
				if (null != this._Connection)
				{
					this._Connection.Close();
					this._Connection = null;
				}
			}
		}

		#endregion
	}
}
