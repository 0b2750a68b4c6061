using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

namespace Autodesk.Gis.Map.UI
{
    /// <summary>
    /// Summary description for SQLServerSpatialConnectionLoginForm.
    /// </summary>
    public class SQLServerSpatialConnectionLoginForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Event data for ValidateCredentialsEvent
        /// </summary>
        public class ValidateCredentialsEventArgs : System.EventArgs
        {
            private bool _Cancel;

            /// <summary>
            /// Event data for ValidateCredentialsEvent
            /// </summary>
            public ValidateCredentialsEventArgs()
            {
                _Cancel = false;
            }
            /// <summary>
            /// Should the login dialog be dismissed?
            /// </summary>
            public bool Cancel
            {
                get { return _Cancel; }
                set { _Cancel = value; }
            }
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Validate Credentials delegate
        /// </summary>
        public delegate void ValidateCredentialsEventHandler(object sender, ValidateCredentialsEventArgs e);
        /// <summary>
        /// Validate Credentials Event
        /// </summary>
        public event ValidateCredentialsEventHandler ValidateCredentials;
        //-----------------------------------------------------------------------------
        #region Windows Form Designer generated code

        private System.Windows.Forms.Label labelEnterCredentials;
        private System.Windows.Forms.Label labelUserName;
        private System.Windows.Forms.TextBox textBoxUserName;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Label labelConnectionName;
        private System.Windows.Forms.CheckBox checkBoxRememberPassword;
        private System.Windows.Forms.ErrorProvider errorProviderUserName;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.ErrorProvider errorProviderPassword;
        private System.Windows.Forms.RadioButton radioButtonWindowsAuth;
        private System.Windows.Forms.RadioButton radioButtonSQLServerLogin;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Overloaded ctor.
        /// </summary>
        /// <param name="strConnectionName">Name of connection being authenticated</param>
        /// <param name="strUserName">Username</param>
        /// <param name="strPassword">Password</param>
        /// <param name="bRememberPassword">Remember username/password for future use?</param>
        /// <param name="bWindowsAuthentication">Should windows authentication be used instead of SQL Server authentication?</param>
        public SQLServerSpatialConnectionLoginForm(string strConnectionName,
            string strUserName, string strPassword, bool bRememberPassword, bool bWindowsAuthentication)
        {
            // If any step below throws, the finally block disposes the partly built form before
            // the exception leaves the constructor.
            bool bSuccess = false;
            try
            {
                // Initialize must follow InitializeComponent, because it registers handlers on the
                // controls created there.
                InitializeComponent();
                Initialize();

                labelConnectionName.Text = strConnectionName;
                textBoxUserName.Text = strUserName;
                textBoxPassword.Text = strPassword;
                checkBoxRememberPassword.Checked = bRememberPassword;
                // Checking one radio button unchecks the other, and each change calls
                // EnableControls through CheckedChanged.
                if (true == bWindowsAuthentication)
                {
                    radioButtonWindowsAuth.Checked = true;
                }
                else
                {
                    radioButtonSQLServerLogin.Checked = true;
                }
                // Called again explicitly, because the text and check values set above may not
                // raise the events that would otherwise recompute the states.
                EnableControls(); // Calculate enable/disable states

                bSuccess = true;
            }
            finally
            {
                if (false == bSuccess)
                {
                    // The base Dispose is called directly, so DisposeManaged and the component
                    // container are skipped on this path.
                    base.Dispose(true);
                }
            }
            return;
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Default ctor.
        /// </summary>
        public SQLServerSpatialConnectionLoginForm()
        {
            bool bSuccess = false;
            try
            {
                InitializeComponent();
                Initialize();
                EnableControls(); // Calculate enable/disable states
                bSuccess = true;
            }
            finally
            {
                if (false == bSuccess)
                {
                    base.Dispose(true);
                }
            }
            return;
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        private void DisposeManaged()
        {
            if (null != components)
            {
                components.Dispose();
            }
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SQLServerSpatialConnectionLoginForm));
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
            this.radioButtonSQLServerLogin = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderUserName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderPassword)).BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.labelEnterCredentials, "labelEnterCredentials");
            this.labelEnterCredentials.Name = "labelEnterCredentials";
            resources.ApplyResources(this.labelUserName, "labelUserName");
            this.labelUserName.Name = "labelUserName";
            resources.ApplyResources(this.textBoxUserName, "textBoxUserName");
            this.textBoxUserName.Name = "textBoxUserName";
            resources.ApplyResources(this.labelPassword, "labelPassword");
            this.labelPassword.Name = "labelPassword";
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.UseSystemPasswordChar = true;
            resources.ApplyResources(this.labelConnectionName, "labelConnectionName");
            this.labelConnectionName.Name = "labelConnectionName";
            resources.ApplyResources(this.checkBoxRememberPassword, "checkBoxRememberPassword");
            this.checkBoxRememberPassword.Name = "checkBoxRememberPassword";
            this.checkBoxRememberPassword.UseVisualStyleBackColor = true;
            this.errorProviderUserName.ContainerControl = this;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.CausesValidation = false;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            this.errorProviderPassword.ContainerControl = this;
            resources.ApplyResources(this.radioButtonWindowsAuth, "radioButtonWindowsAuth");
            this.radioButtonWindowsAuth.Name = "radioButtonWindowsAuth";
            this.radioButtonWindowsAuth.TabStop = true;
            this.radioButtonWindowsAuth.UseVisualStyleBackColor = true;
            this.radioButtonWindowsAuth.CheckedChanged += new System.EventHandler(this.radioButtonWindowsAuth_CheckedChanged);
            resources.ApplyResources(this.radioButtonSQLServerLogin, "radioButtonSQLServerLogin");
            this.radioButtonSQLServerLogin.Name = "radioButtonSQLServerLogin";
            this.radioButtonSQLServerLogin.TabStop = true;
            this.radioButtonSQLServerLogin.UseVisualStyleBackColor = true;
            this.radioButtonSQLServerLogin.CheckedChanged += new System.EventHandler(this.radioButtonSQLServer_CheckedChanged);
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.radioButtonSQLServerLogin);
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
            this.Name = "SQLServerSpatialConnectionLoginForm";
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderUserName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderPassword)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Connection name.
        /// </summary>
        public string ConnectionName
        {
            set { labelConnectionName.Text = value; }
            get { return labelConnectionName.Text; }
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Username for SQL Server credentials authentication
        /// </summary>
        public string UserName
        {
            set { textBoxUserName.Text = value; }
            // The value is trimmed, so a name of only spaces reads as empty and keeps OK disabled
            // when a name is required.
            get { return textBoxUserName.Text.Trim(); }
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Password for SQL Server credentials authentication
        /// </summary>
        public string Password
        {
            set { textBoxPassword.Text = value; }
            // A password is trimmed as well, so leading or trailing spaces are never passed on to
            // the connection.
            get { return textBoxPassword.Text.Trim(); }
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Store the password for future reference by setting this to true
        /// </summary>
        public bool RememberPassword
        {
            set { checkBoxRememberPassword.Checked = value; }
            get { return checkBoxRememberPassword.Checked; }
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// True forces a nonblank username
        /// </summary>
        public bool RequireUserName
        {
            get { return _bRequireUserName; }
            set
            {
                _bRequireUserName = value;
                // The OK button state depends on this flag, so it is recomputed at once.
                EnableControls();
            }
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// True forces a nonblank password
        /// </summary>
        public bool RequirePassword
        {
            get { return _bRequirePassword; }
            set
            {
                _bRequirePassword = value;
                if (true == value)
                {
                    // In order to require the user to enter a password, 
                    // the username must be required first
                    _bRequireUserName = value;
                }
                EnableControls();
            }
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// True allows the user to see the "remember password checkbox"
        /// </summary>
        public bool RememberPasswordEnabled
        {
            get { return _bRememberPasswordEnabled; }
            set
            {
                _bRememberPasswordEnabled = value;
                // EnableControls reads this flag to set the enabled state of the checkbox.
                EnableControls();
            }
        }
        //-----------------------------------------------------------------------------
        public bool WindowsAuthentication
        {
            // Reads the radio button directly, so it always agrees with what the user sees.
            get { return radioButtonWindowsAuth.Checked; }
            set
            {
                if (true == value)
                {
                    radioButtonWindowsAuth.Checked = true;
                }
                else
                {
                    radioButtonSQLServerLogin.Checked = true;
                }
                EnableControls();
            }
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Protected function to initialize controls and variables
        /// </summary>
        protected void Initialize()
        {
            // All three requirements default to on, and the constructors can apply them only after
            // this method has run.
            _bRequireUserName = true;
            _bRequirePassword = true;
            _bRememberPasswordEnabled = true;

            // Error icons sit to the right of the labels, 2 pixels out, rather than next to the
            // text boxes.
            errorProviderUserName.SetIconAlignment(labelUserName, ErrorIconAlignment.MiddleRight);
            errorProviderUserName.SetIconPadding(labelUserName, 2);

            errorProviderPassword.SetIconAlignment(labelPassword, ErrorIconAlignment.MiddleRight);
            errorProviderPassword.SetIconPadding(labelPassword, 2);

            // Recomputing on every keystroke enables OK as soon as both required fields are
            // non-empty.
            textBoxUserName.TextChanged += new System.EventHandler(Controls_TextChanged);
            textBoxPassword.TextChanged += new System.EventHandler(Controls_TextChanged);

            textBoxUserName.Validating += new CancelEventHandler(textBoxUserName_Validating);
            textBoxUserName.Validated += new System.EventHandler(textBoxUserName_Validated);
            textBoxPassword.Validating += new CancelEventHandler(textBoxPassword_Validating);
            textBoxPassword.Validated += new System.EventHandler(textBoxPassword_Validated);

            return;
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Protected function to enable all appropriate controls.
        /// </summary>
        protected void EnableControls()
        {
            // With Windows sign-in selected neither check below applies, so OK is always enabled.
            bool bEnableOK = true;

            // Uses the trimmed UserName, so a name of only spaces counts as missing.
            if (true == radioButtonSQLServerLogin.Checked &&
                true == RequireUserName &&
                true == string.IsNullOrEmpty(UserName))
            {
                bEnableOK = false;
            }

            if (true == radioButtonSQLServerLogin.Checked &&
                true == RequirePassword &&
                true == string.IsNullOrEmpty(Password))
            {
                bEnableOK = false;
            }

            // Only enable the OK button if all the validations pass.
            buttonOK.Enabled = bEnableOK;

            // Only enable the username/password if 
            // a.) Window authentication is not used.
            // AND
            // b.) only when validations require them
            textBoxPassword.Enabled = radioButtonSQLServerLogin.Checked;
            // The text keeps its values while disabled, so switching back to SQL Server login
            // restores what was typed.
            textBoxUserName.Enabled = radioButtonSQLServerLogin.Checked;

            // Only enable Remember Password feature when required.
            checkBoxRememberPassword.Enabled = radioButtonSQLServerLogin.Checked && _bRememberPasswordEnabled;

            return;
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Called when the OK button has been pressed.
        /// </summary>
        protected virtual void OnOk(EventArgs e)
        {
            ValidateCredentialsEventArgs vce;
            // Stays true if no handler is attached, so OK closes the dialog without any check.
            bool bContinueLogon = true;

            try
            {
                vce = new ValidateCredentialsEventArgs();
                // A NullReferenceException from a handler is swallowed below and the login
                // continues as if nothing was cancelled.
                raise_ValidateCredentials(this, vce);

                if (true == vce.Cancel)
                {
                    // User has terminated the login in the ValidateCredentials event.
                    bContinueLogon = false;
                }
            }
            catch (NullReferenceException)
            {
            }

            // Setting DialogResult to None keeps the modal form open (the OK button carries no
            // DialogResult of its own).
            if (true == bContinueLogon)
            {
                // No one has terminated the login process. Also, the events have 
                // passed all the specified credentials requirements.
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                // Prevent the user from using the OK button and cancel the login process.
                // The lack of any value for DialogResult (including 0) will tell this
                // modal loop the user did not click on the OK button.
                this.DialogResult = DialogResult.None;
            }

            return;
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Called when the CANCEL button has been pressed.
        /// </summary>
        protected virtual void OnCancel(EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            return;
        }
        //-----------------------------------------------------------------------------

        //-----------------------------------------------------------------------------
        #region Protected functions
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Protected function to enable appropriate controls when the text is changed.
        /// </summary>
        protected void Controls_TextChanged(object sender, System.EventArgs e)
        {
            // Either text box changing can switch the OK button on or off.
            EnableControls();

            return;
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Protected function to validate the username
        /// </summary>
        protected void textBoxUserName_Validating(object sender, CancelEventArgs e)
        {
            string strUserName = textBoxUserName.Text.Trim();

            // Only sets the error icon; the CancelEventArgs is never cancelled, so focus can still
            // leave an empty field.
            if (true == _bRequireUserName && 1 > strUserName.Length)
            {
                errorProviderUserName.SetError(textBoxUserName,
                    GetStringResource("SQLServerSpatialConnectionLoginForm.UserName.Required"));
            }
            else
            {
                errorProviderUserName.SetError(textBoxUserName, string.Empty);
            }

            return;
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Protected function called just after the username validation has taken place.
        /// </summary>
        protected void textBoxUserName_Validated(object sender, System.EventArgs e)
        {
            EnableControls();

            return;
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Protected function to validate the password
        /// </summary>
        protected void textBoxPassword_Validating(object sender, CancelEventArgs e)
        {
            string strPassword = textBoxPassword.Text.Trim();

            // Same rule as for the user name: the error icon is shown, but focus is not kept in
            // the field.
            if (true == _bRequirePassword && 1 > strPassword.Length)
            {
                errorProviderPassword.SetError(textBoxPassword,
                    GetStringResource("SQLServerSpatialConnectionLoginForm.Password.Required"));
            }
            else
            {
                errorProviderPassword.SetError(textBoxPassword, string.Empty);
            }

            return;
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Protected function called just after the password validation has taken place.
        /// </summary>
        protected void textBoxPassword_Validated(object sender, System.EventArgs e)
        {
            EnableControls();

            return;
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Called when the OK button has been pressed.
        /// </summary>
        protected void buttonOK_Click(object sender, System.EventArgs e)
        {
            OnOk(e);

            return;
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Called when the CANCEL button has been pressed.
        /// </summary>
        protected void buttonCancel_Click(object sender, System.EventArgs e)
        {
            OnCancel(e);

            return;
        }
        //-----------------------------------------------------------------------------
        private void radioButtonWindowsAuth_CheckedChanged(object sender, EventArgs e)
        {
            EnableControls();
            return;
        }

        private void radioButtonSQLServer_CheckedChanged(object sender, EventArgs e)
        {
            EnableControls();
            return;
        }
        //-----------------------------------------------------------------------------
        #endregion
        //-----------------------------------------------------------------------------
        #region IDisposable Members
        //-----------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Dispose managed objects owned by this object
                    DisposeManaged();
                }
                finally // ensure that the base class gets the opportunity to dispose itself
                {
                    // Runs in a finally block so the base form is disposed even when disposing the
                    // container throws.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false); // ensure that the base class gets the opportunity to dispose itself
            }
            return;
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Raise the event ValidateCredentials
        /// </summary>
        protected void raise_ValidateCredentials(object value0, ValidateCredentialsEventArgs value1)
        {
            // Without a subscriber nothing happens and the caller treats the login as accepted.
            if (ValidateCredentials != null)
            {
                ValidateCredentials(value0, value1);
            }
        }
        //-----------------------------------------------------------------------------
        #endregion
        //-----------------------------------------------------------------------------
        #region Protected Member Variables & Helper Functions(!= Properties)
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Username required
        /// </summary>
        protected bool _bRequireUserName;
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Password required
        /// </summary>
        protected bool _bRequirePassword;
        //-----------------------------------------------------------------------------
        /// <summary>
        /// Is "remember password" functionality enabled?
        /// </summary>
        protected bool _bRememberPasswordEnabled;
        //-----------------------------------------------------------------------------
        /// <summary>
        /// The resource manager to access the strings resources.
        /// </summary>
        protected ResourceManager _ResourceMgr;
        //-----------------------------------------------------------------------------
        public string GetStringResource(string key)
        {
            if (null == _ResourceMgr)
            {
                // Created on first use from the assembly of the runtime type, so a subclass in
                // another assembly looks up its own resources.
                _ResourceMgr = new ResourceManager(@"Autodesk.Gis.Map.UI.AcMapManagedUIFormsControl",
                    this.GetType().Assembly);
            }
            return _ResourceMgr.GetString(key);
        }
        //-----------------------------------------------------------------------------
        #endregion
        //-----------------------------------------------------------------------------
    }
}
