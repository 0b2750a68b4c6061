/*
 * A modal dialog that shows a connection name and collects either a user name and password or a
 * Windows-authentication choice, exposing them through properties. The requirement setters,
 * WindowsAuthentication, and each text, validation and radio-button event call EnableControls.
 * EnableControls keeps OK disabled while a required field is blank under radioButtonArcSDELogin,
 * and disables the text boxes otherwise. Clicking OK raises ValidateCredentials: a handler that
 * sets Cancel keeps the dialog open, and otherwise DialogResult becomes OK. Error providers flag
 * blank required fields when a text box loses focus.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
namespace Autodesk.Gis.Map.UI
{
	public class ArcSDEConnectionLoginForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelEnterCredentials;
		private System.Windows.Forms.Label labelUserName;
		private System.Windows.Forms.TextBox textBoxUserName;
		private System.Windows.Forms.Label labelPassword;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Label labelConnectionName;
		private System.Windows.Forms.CheckBox checkBoxRememberPassword;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ErrorProvider errorProviderUserName;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.ErrorProvider errorProviderPassword;
		private System.Windows.Forms.RadioButton radioButtonWindowsAuth;
		private System.Windows.Forms.RadioButton radioButtonArcSDELogin;

		/// <summary>
		/// Carries a handler's verdict back to OnOk; Cancel starts false, so with no handler, or a
		/// handler that leaves it alone, the dialog closes with OK.
		/// </summary>
		public class ValidateCredentialsEventArgs : System.EventArgs
		{
			private bool _Cancel;

			/// <summary>
			///	Initialize a new instance of the ValidateCredentialsEventArgs class.
			///	</summary>
			public ValidateCredentialsEventArgs()
			{
				_Cancel = false;
			}

			/// <summary>
			///	Gets or sets a value indicating whether the dialog box rejected its 
			/// validation event. 
			///	</summary>
			public bool Cancel
			{
				get
				{
					return(_Cancel);
				}
				set
				{
					_Cancel = value;
				}
			}
		}
		public delegate void ValidateCredentialsEventHandler(
			object sender, ValidateCredentialsEventArgs e);
		/// <summary>
		/// Raised by OnOk. A subscriber such as
		/// FdoValidateArcSDECredentials.FdoValidateArcSDECredentialsEventHandler reads the form's
		/// properties and sets Cancel to keep the dialog open.
		/// </summary>
		public event ValidateCredentialsEventHandler ValidateCredentials;

		/// <summary>
		/// These requirement flags are read by EnableControls and the Validating handlers;
		/// Initialize sets all four to true before any constructor argument or property setter
		/// changes them.
		/// </summary>
		protected bool _bRequireUserName;
		protected bool _bRequirePassword;
		protected bool _bRememberPasswordEnabled;
		protected bool _bValidateConnection;
		/// <summary>
		/// Created on first use by GetStringResource.
		/// </summary>
		protected ResourceManager _ResourceMgr;

		/// <summary>
		/// Initialize must follow InitializeComponent, because it wires handlers onto controls that
		/// method creates. If any step throws, bFinished stays false and the finally block disposes
		/// the half-built form before the exception propagates.
		/// </summary>
		public ArcSDEConnectionLoginForm(
			string strConnectionName,
			string strUserName,
			string strPassword,
			bool bRememberPassword,
			bool bWindowsAuthentication,
			bool bValidateConnection)
		{
			bool bFinished = false;

			try
			{
				this.InitializeComponent();
				this.Initialize();

				this.labelConnectionName.Text = strConnectionName;
				this.textBoxUserName.Text = strUserName;
				this.textBoxPassword.Text = strPassword;
				this.checkBoxRememberPassword.Checked = bRememberPassword;
				// Both radio buttons sit in the form's own control collection, so checking one
				// unchecks the other and fires CheckedChanged, which calls EnableControls.
				if (bWindowsAuthentication)
				{
					this.radioButtonWindowsAuth.Checked = true;
				}
				else
				{
					this.radioButtonArcSDELogin.Checked = true;
				}
				this._bValidateConnection = bValidateConnection;

                // The final call makes the states reflect all arguments together; for example,
                // Windows authentication with empty credentials leaves OK enabled and both text
                // boxes disabled.
                this.EnableControls(); 

				bFinished = true;
			}
			finally
			{
				if (!bFinished)
				{
					base.Dispose(true);
				}
			}
		}

		/// <summary>
		/// Keeps Initialize's defaults and the designer's control state; callers supply the
		/// connection name, credentials and WindowsAuthentication through properties afterwards.
		/// </summary>
		public ArcSDEConnectionLoginForm()
		{
			bool bFinished = false;

			try
			{
				this.InitializeComponent();
				this.Initialize();

                this.EnableControls();

				bFinished = true;
			}
			finally
			{
				if (!bFinished)
				{
					base.Dispose(true);
				}
			}
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposing the components container releases both error providers, which were created
			// inside it; base.Dispose sits in finally so the form is still torn down if that
			// throws.
			if( disposing )
			{
				try
				{
					if(components != null)
						components.Dispose();
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
			else
			{
				base.Dispose(disposing);
			}
		}



		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArcSDEConnectionLoginForm));
			this.labelEnterCredentials = new System.Windows.Forms.Label();
			this.labelUserName = new System.Windows.Forms.Label();
			this.textBoxUserName = new System.Windows.Forms.TextBox();
			this.labelPassword = new System.Windows.Forms.Label();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.labelConnectionName = new System.Windows.Forms.Label();
			this.checkBoxRememberPassword = new System.Windows.Forms.CheckBox();
			this.errorProviderUserName = new System.Windows.Forms.ErrorProvider(this.components);
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.errorProviderPassword = new System.Windows.Forms.ErrorProvider(this.components);
			this.radioButtonWindowsAuth = new System.Windows.Forms.RadioButton();
			this.radioButtonArcSDELogin = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this.errorProviderUserName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProviderPassword)).BeginInit();
			this.SuspendLayout();
			// 
			// labelEnterCredentials
			// 
			resources.ApplyResources(this.labelEnterCredentials, "labelEnterCredentials");
			this.labelEnterCredentials.Name = "labelEnterCredentials";
			// 
			// labelUserName
			// 
			resources.ApplyResources(this.labelUserName, "labelUserName");
			this.labelUserName.Name = "labelUserName";
			// 
			// textBoxUserName
			// 
			resources.ApplyResources(this.textBoxUserName, "textBoxUserName");
			this.textBoxUserName.Name = "textBoxUserName";
			// 
			// labelPassword
			// 
			resources.ApplyResources(this.labelPassword, "labelPassword");
			this.labelPassword.Name = "labelPassword";
			// 
			// textBoxPassword
			// 
			resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.UseSystemPasswordChar = true;
			// 
			// labelConnectionName
			// 
			resources.ApplyResources(this.labelConnectionName, "labelConnectionName");
			this.labelConnectionName.Name = "labelConnectionName";
			// 
			// checkBoxRememberPassword
			// 
			resources.ApplyResources(this.checkBoxRememberPassword, "checkBoxRememberPassword");
			this.checkBoxRememberPassword.Name = "checkBoxRememberPassword";
			this.checkBoxRememberPassword.UseVisualStyleBackColor = true;
			// 
			// errorProviderUserName
			// 
			this.errorProviderUserName.ContainerControl = this;
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.CausesValidation = false;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// errorProviderPassword
			// 
			this.errorProviderPassword.ContainerControl = this;
			// 
			// radioButtonWindowsAuth
			// 
			resources.ApplyResources(this.radioButtonWindowsAuth, "radioButtonWindowsAuth");
			this.radioButtonWindowsAuth.Name = "radioButtonWindowsAuth";
			this.radioButtonWindowsAuth.TabStop = true;
			this.radioButtonWindowsAuth.UseVisualStyleBackColor = true;
			this.radioButtonWindowsAuth.CheckedChanged += new System.EventHandler(this.radioButtonWindowsAuth_CheckedChanged);
			// 
			// radioButtonArcSDELogin
			// 
			resources.ApplyResources(this.radioButtonArcSDELogin, "radioButtonArcSDELogin");
			this.radioButtonArcSDELogin.Name = "radioButtonArcSDELogin";
			this.radioButtonArcSDELogin.TabStop = true;
			this.radioButtonArcSDELogin.UseVisualStyleBackColor = true;
			this.radioButtonArcSDELogin.CheckedChanged += new System.EventHandler(this.radioButtonArcSDE_CheckedChanged);
			// 
			// ArcSDEConnectionLoginForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.radioButtonArcSDELogin);
			this.Controls.Add(this.radioButtonWindowsAuth);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.checkBoxRememberPassword);
			this.Controls.Add(this.labelConnectionName);
			this.Controls.Add(this.textBoxPassword);
			this.Controls.Add(this.labelPassword);
			this.Controls.Add(this.textBoxUserName);
			this.Controls.Add(this.labelUserName);
			this.Controls.Add(this.labelEnterCredentials);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ArcSDEConnectionLoginForm";
			((System.ComponentModel.ISupportInitialize)(this.errorProviderUserName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProviderPassword)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Held only as the label's text; there is no separate field.
		/// </summary>
		public string ConnectionName
		{
			set
			{
				this.labelConnectionName.Text = value;
			}
			get
			{
				return (this.labelConnectionName.Text);
			}
		}
		/// <summary>
		/// The getter trims, so a whitespace-only entry reads as empty and counts as missing in
		/// EnableControls; the setter stores the text untrimmed.
		/// </summary>
		public string UserName
		{
			set
			{
				this.textBoxUserName.Text = value;
			}
			get
			{
				return (this.textBoxUserName.Text.Trim());
			}
		}
		/// <summary>
		/// Leading and trailing spaces are stripped on read, so a typed " abc " is returned as
		/// "abc".
		/// </summary>
		public string Password
		{
			set
			{
				this.textBoxPassword.Text = value;
			}
			get
			{
				return (this.textBoxPassword.Text.Trim());
			}
		}
		public bool RememberPassword
		{
			set
			{
				this.checkBoxRememberPassword.Checked = value;
			}
			get
			{
				return (this.checkBoxRememberPassword.Checked);
			}
		}
		public bool RequireUserName
		{
			get
			{
				return (this._bRequireUserName);
			}
			set
			{
				this._bRequireUserName = value;
                this.EnableControls(); 
			}
		}
		public bool RequirePassword
		{
			get
			{
				return (this._bRequirePassword);
			}
			set
			{
				this._bRequirePassword = value;
				// Requiring a password forces the user name to be required too, but setting this
				// to false leaves RequireUserName unchanged.
				if (value)
				{
					this._bRequireUserName = value;
				}
                this.EnableControls(); 
			}
		}
		public bool RememberPasswordEnabled
		{
			get
			{
				return (this._bRememberPasswordEnabled);
			}
			set
			{
				this._bRememberPasswordEnabled = value;
                this.EnableControls(); 
			}
		}
		/// <summary>
		/// Because checking either button unchecks the other, the getter reads only
		/// radioButtonWindowsAuth.Checked.
		/// </summary>
		public bool WindowsAuthentication
		{
			set
			{
				if (value)
				{
					this.radioButtonWindowsAuth.Checked = true;
				}
				else
				{
					this.radioButtonArcSDELogin.Checked = true;
				}
                this.EnableControls(); 
			}
			get
			{
				return (this.radioButtonWindowsAuth.Checked);
			}
		}

		/// <summary>
		/// Not read within the form; FdoValidateArcSDECredentialsEventHandler returns without
		/// connecting when it is false.
		/// </summary>
		public bool ValidateConnection
		{	
			get
			{
				return this._bValidateConnection;
			}
			set 
			{
				this._bValidateConnection = value;
			}
		}

		/// <summary>
		/// GetType() gives the runtime type, so a subclass loads these resources from its own
		/// assembly. ResourceManager.GetString returns null for a missing key, which
		/// ShowLoginFailedForm treats as nothing to show.
		/// </summary>
		public string GetStringResource(string key)
		{
			if (null == this._ResourceMgr)
			{
				this._ResourceMgr = new ResourceManager("Autodesk.Gis.Map.UI.AcMapManagedUIFormsControl", this.GetType().Assembly);
			}
			return (this._ResourceMgr.GetString(key));
		}
		/// <summary>
		/// Sets the defaults, then wires the text-change and validation handlers that
		/// InitializeComponent leaves out.
		/// </summary>
		protected void Initialize()
		{
			this._bRequireUserName = true;
			this._bRequirePassword = true;
			this._bRememberPasswordEnabled = true;
			this._bValidateConnection = true;

			this.errorProviderUserName.SetIconAlignment(this.labelUserName, System.Windows.Forms.ErrorIconAlignment.MiddleRight);
			this.errorProviderUserName.SetIconPadding(this.labelUserName, 2); 

			this.errorProviderPassword.SetIconAlignment(this.labelPassword, System.Windows.Forms.ErrorIconAlignment.MiddleRight);
			this.errorProviderPassword.SetIconPadding(this.labelPassword, 2); 

			this.textBoxUserName.TextChanged += new System.EventHandler(Controls_TextChanged);
			this.textBoxPassword.TextChanged += new System.EventHandler(Controls_TextChanged);
			this.textBoxUserName.Validating += new System.ComponentModel.CancelEventHandler(textBoxUserName_Validating);
			this.textBoxUserName.Validated += new System.EventHandler(textBoxUserName_Validated);
			this.textBoxPassword.Validating += new System.ComponentModel.CancelEventHandler(textBoxPassword_Validating);
			this.textBoxPassword.Validated += new System.EventHandler(textBoxPassword_Validated);
		}
		/// <summary>
		/// Under radioButtonArcSDELogin, OK is disabled when any required field is empty after
		/// trimming; for example, with RequirePassword false, user name "bob" and a blank password
		/// enables OK. Otherwise OK is always enabled and both text boxes are disabled. The
		/// remember checkbox additionally needs _bRememberPasswordEnabled.
		/// </summary>
		protected void EnableControls()
		{
			bool bEnabled = true;
			if (this.radioButtonArcSDELogin.Checked)
			{
				if (this.RequireUserName)
				{
					if (String.IsNullOrEmpty(this.UserName))
					{
						bEnabled = false;
					}
				}
				if (this.RequirePassword)
				{
					if (String.IsNullOrEmpty(this.Password))
					{
						bEnabled = false;
					}
				}
			}
			this.buttonOK.Enabled = bEnabled;
			this.textBoxPassword.Enabled = this.radioButtonArcSDELogin.Checked;
			this.textBoxUserName.Enabled = this.radioButtonArcSDELogin.Checked;
			this.checkBoxRememberPassword.Enabled = this.radioButtonArcSDELogin.Checked && this._bRememberPasswordEnabled;
		}
		/// <summary>
		/// Sets DialogResult.OK to close the dialog, or None (the OK button carries no
		/// DialogResult) so the dialog stays open when a handler sets Cancel.
		/// </summary>
		protected virtual void OnOk(System.EventArgs e)
		{
			// The event is copied to a local so the null check and the call see the same delegate
			// list. All subscribers share one args object, and the Cancel value left after the
			// last one runs decides the result.
			ValidateCredentialsEventHandler oValidateCredentialsEvents = ValidateCredentials;
			ValidateCredentialsEventArgs oValidateCredetialsArgs;
			bool bAccepted = true;
			try
			{
				oValidateCredetialsArgs = new ValidateCredentialsEventArgs();
				if (null != oValidateCredentialsEvents)
				{
					oValidateCredentialsEvents(this, oValidateCredetialsArgs);
				}
				if (oValidateCredetialsArgs.Cancel)
				{
					bAccepted = false;
				}
			}
			catch (System.NullReferenceException)
			{
			}
			if (bAccepted)
			{
				this.DialogResult = DialogResult.OK;
			}
			else
			{
				this.DialogResult = DialogResult.None;
			}
		}

		/// <summary>
		/// Closes without raising ValidateCredentials; buttonCancel has CausesValidation false, so
		/// the Validating handlers do not run on the way out.
		/// </summary>
		protected virtual void OnCancel(System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		protected void Controls_TextChanged(object sender, System.EventArgs e)
		{
            this.EnableControls(); 
		}
		/// <summary>
		/// Runs when the user-name box loses focus. It only sets or clears the error icon and never
		/// sets e.Cancel, so focus can still leave a blank field.
		/// </summary>
		protected void textBoxUserName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			string strUserName = this.textBoxUserName.Text.Trim();
			if (this.RequireUserName && strUserName.Length < 1)
            {
                this.errorProviderUserName.SetError(this.textBoxUserName, this.GetStringResource("ArcSDEConnectionLoginForm.UserName.Required"));
			}
			else
			{
				this.errorProviderUserName.SetError(this.textBoxUserName, String.Empty);
			}
		}
		protected void textBoxUserName_Validated(object sender, System.EventArgs e)
		{
            this.EnableControls(); 
		}
		/// <summary>
		/// Same rule as the user-name check, keyed to RequirePassword, with its message taken from
		/// resources.
		/// </summary>
		protected void textBoxPassword_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			string strPassword = this.textBoxPassword.Text.Trim();
			if (this.RequirePassword && strPassword.Length < 1)
            {
                this.errorProviderPassword.SetError(this.textBoxPassword, this.GetStringResource("ArcSDEConnectionLoginForm.Password.Required"));
			}
			else
			{
				this.errorProviderPassword.SetError(this.textBoxPassword, String.Empty);
			}
		}
		protected void textBoxPassword_Validated(object sender, System.EventArgs e)
		{
			this.EnableControls(); 
		}
		protected void buttonOK_Click(object sender, System.EventArgs e)
		{
			this.OnOk(e);
		}
		protected void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.OnCancel(e);
		}

		private void radioButtonWindowsAuth_CheckedChanged(object sender, System.EventArgs e)
		{
			this.EnableControls();
		}
		private void radioButtonArcSDE_CheckedChanged(object sender, System.EventArgs e)
		{
			this.EnableControls();
		}
	}
}
