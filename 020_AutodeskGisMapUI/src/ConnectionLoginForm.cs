using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Resources;

namespace Autodesk.Gis.Map.UI
{
    /// <summary>
    /// This form prompts the user for login credentials to a connection.
    /// The credentials can be validated by the handlers of the
    /// ValidateCredentials event when the user presses OK.
    /// </summary>
    public class ConnectionLoginForm : Form
    {
        #region Properties

        /// <summary>
        /// Set/Get the text that identifies the connection
        /// </summary>
        public string ConnectionName
        {
            get { return labelConnectionName.Text; }
            set { labelConnectionName.Text = value; }
        }

        /// <summary>
        /// Set/Get the user's name
        /// </summary>
        public string UserName
        {
            // The getter returns trimmed text while the setter stores it unchanged, so a value
            // read back can be shorter than the value assigned, and a name of only spaces counts
            // as empty.
            get { return textBoxUserName.Text.Trim(); }
            set { textBoxUserName.Text = value; }
        }

        /// <summary>
        /// Set/Get the user's password
        /// </summary>
        public string Password
        {
            // The password is trimmed like the user name, so leading or trailing spaces the user
            // types are never handed to the validator and an all-space password counts as empty.
            get { return textBoxPassword.Text.Trim(); }
            set { textBoxPassword.Text = value; }
        }

        /// <summary>
        /// Set/Get the flag that indicates the users password
        /// should be remembered
        /// </summary>
        public Boolean RememberPassword
        {
            get { return checkBoxRememberPassword.Checked; }
            set { checkBoxRememberPassword.Checked = value; }
        }

        /// <summary>
        /// Set/Get the flag that indicates a user name is required
        /// for authentication
        /// </summary>
        public Boolean RequireUserName
        {
            get { return _bRequireUserName; }
            set
            {
                _bRequireUserName = value;
                // Recomputes the OK button state at once, so changing the requirement after
                // construction takes effect without waiting for a text change.
                EnableControls();
            }
        }

        /// <summary>
        /// Set/get the flag that indicates a password is required for
        /// authentication.
        /// </summary>
        /// <remarks>
        /// If it is known that a password will be required for authenication,
        /// it seems obvious that a username will be required also.
        /// If RequirePassword is enabled, then RequireUserName will 
        /// also be enabled.
        /// </remarks>
        public Boolean RequirePassword
        {
            get { return _bRequirePassword; }
            set
            {
                _bRequirePassword = value;
                // Turning RequirePassword on also forces the user name to be required, but turning
                // it off leaves RequireUserName as it was. The backing field is set directly, so
                // the setter of RequireUserName is not run and EnableControls is called only once
                // below.
                if (value == true)
                    _bRequireUserName = value;
                EnableControls();
            }
        }


        /// <summary>
        /// Set/Get the flag that indicates the RememberPassword feature
        /// is enabled.
        /// </summary>
        /// <remarks>
        /// If the controls are locked down by group policy, RememberPassword
        /// feature may need to be disabled.
        /// </remarks>
        public Boolean RememberPasswordEnabled
        {
            get { return _bRememberPasswordEnabled; }
            set
            {
                _bRememberPasswordEnabled = value;
                EnableControls();
            }
        }

        /// <summary>
        /// Set/Get the flag the indicates if the login credentials
        /// should be validated when the OK event is performed.
        /// </summary>
        /// <remarks>
        /// The default validation method does not validate the
        /// credentials itself.  It checks to see if it is capable
        /// of doing the validation and if so,  does the default 
        /// validation.  If not, it trusts the client.
        /// 
        /// If the client chooses to disable the validation, the
        /// client must listen for the ValidateCredential event
        /// and proceed from there.
        /// </remarks>
        public Boolean ValidateConnection
        {
            get { return _bValidateConnection; }
            // Unlike the other flags this one does not call EnableControls, because it affects
            // only what the validator does on OK and not which controls are enabled.
            set { _bValidateConnection = value; }
        }
        #endregion

        #region Constructors/destructor

        /// <summary>
        /// Constructs a ConnectionLoginForm using the specified
        /// connection name, user name, password and remember password states.
        /// </summary>
        public ConnectionLoginForm(
            string strConnectionName, 
            string strUserName, 
            string strPassword, 
            Boolean bRememberPassword,
            Boolean bValidateConnection)
            : base()
        {
            // The flag becomes true only after every step succeeds, so any exception during setup
            // disposes the half-built form before the exception leaves the constructor.
            bool bDisposeControlsOnError = false;

            try
            {
                InitializeComponent();
                // Initialize must run after InitializeComponent, because it attaches handlers to
                // controls that InitializeComponent creates, and before the fields are assigned,
                // so the TextChanged handlers are already in place when the text boxes are filled.
                Initialize();

                labelConnectionName.Text = strConnectionName;
                textBoxUserName.Text = strUserName;
                textBoxPassword.Text = strPassword;
                checkBoxRememberPassword.Checked = bRememberPassword;
                // Assigned after Initialize, which resets this flag to true, so the caller's value
                // is not overwritten.
                _bValidateConnection = bValidateConnection;

                // Called explicitly because TextChanged does not fire when the assigned text
                // equals the current text, such as an empty user name, which would leave OK in its
                // designer state.
                EnableControls();

                bDisposeControlsOnError = true;
            }
            finally
            {
                if (!bDisposeControlsOnError)
                    base.Dispose(true);
            }
        }

        /// <summary>
        /// Constructs a ConnectionLoginForm using the specified
        /// connection name, user name, password and remember password states
        /// it sets validateconnection flag to be true
        /// </summary>
        public ConnectionLoginForm(
            string strConnectionName,
            string strUserName,
            string strPassword,
            Boolean bRememberPassword)
            : base()
        {
            bool bDisposeControlsOnError = false;

            try
            {
                InitializeComponent();
                Initialize();

                labelConnectionName.Text = strConnectionName;
                textBoxUserName.Text = strUserName;
                textBoxPassword.Text = strPassword;
                checkBoxRememberPassword.Checked = bRememberPassword;
                // This overload always turns on the validation done by the credential validator.
                _bValidateConnection = true;

                EnableControls();

                bDisposeControlsOnError = true;
            }
            finally
            {
                if (!bDisposeControlsOnError)
                    base.Dispose(true);
            }
        }

        /// <summary>
        /// Constructs a ConnectionLoginForm using 
        /// default values for the connection name, user name,
        /// and password.
        /// </summary>
        public ConnectionLoginForm()
            : base()
        {
            bool bDisposeControlsOnError = false;

            try
            {
                InitializeComponent();
                Initialize();
                // With the default empty fields and both requirements on, this leaves OK disabled
                // until a user name and password are typed.
                EnableControls();

                bDisposeControlsOnError = true;
            }
            finally
            {
                if (!bDisposeControlsOnError)
                    base.Dispose(true);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        private void CleanUpResources()
        {
            // components owns the two error providers, so they are released here together with the
            // form.
            if (components != null)
                components.Dispose();
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionLoginForm));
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
            // ConnectionLoginForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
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
            this.Name = "ConnectionLoginForm";
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderUserName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderPassword)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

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
        private System.ComponentModel.IContainer components;

        #endregion

        #region Events
        /// <summary>
        /// Arguments of the event that is fired when the user clicks
        /// the Ok button to dismiss the dialog.
        /// </summary>
        public class ValidateCredentialsEventArgs : EventArgs
        {
            private Boolean _Cancel;

            public ValidateCredentialsEventArgs()
            {
                _Cancel = false;
            }

            public Boolean Cancel
            {
                get { return _Cancel; }
                set { _Cancel = value; }
            }
        }
        public delegate void ValidateCredentialsEventHandler(object sender, ValidateCredentialsEventArgs e);
        public event ValidateCredentialsEventHandler ValidateCredentials = null;
        #endregion

        /// <summary>
        /// Locate the specified string with the assembly's
        /// manifest resources.
        /// </summary>
        /// <param name="key">The string resouce to locate</param>
        /// <returns>
        /// The specified string if it exists.  Otherwise, the invalid
        /// string identifier.
        /// </returns>
        public string GetStringResource(string key)
        {
            // The resource manager is created on first use and then reused for every lookup.
            if (null == _ResourceMgr)
            {
                _ResourceMgr = new ResourceManager(
                "Autodesk.Gis.Map.UI.AcMapManagedUIFormsControl",
                this.GetType().Assembly
                );
            }

            // ResourceManager.GetString returns null when the key is absent; callers pass the
            // result straight to the error provider or the message box.
            return _ResourceMgr.GetString(key);
        }

        #region Protected implementation

        /// <summary>
        /// Initialize the dialog controls here.
        /// </summary>
        protected void Initialize()
        {
            // Defaults are that both credentials are required, remembering the password is allowed
            // and validation is on; the constructors that take arguments override only the
            // validation flag.
            _bRequireUserName = true;
            _bRequirePassword = true;
            _bRememberPasswordEnabled = true;
            _bValidateConnection = true;

            //
            // Attach a red error indicator to the control
            // labels that require a login credential to
            // authenticate the connection.
            //

            errorProviderUserName.SetIconAlignment(
                labelUserName,
                ErrorIconAlignment.MiddleRight);
            errorProviderUserName.SetIconPadding(labelUserName, 2);

            errorProviderPassword.SetIconAlignment(
                labelPassword,
                ErrorIconAlignment.MiddleRight);
            errorProviderPassword.SetIconPadding(labelPassword, 2);

            // Both text boxes recompute the OK state on every keystroke, so OK is disabled as soon
            // as a required field becomes empty.
            textBoxUserName.TextChanged += new EventHandler(Controls_TextChanged);
            textBoxPassword.TextChanged += new EventHandler(Controls_TextChanged);

            textBoxUserName.Validating += new CancelEventHandler(textBoxUserName_Validating);
            textBoxUserName.Validated += new EventHandler(textBoxUserName_Validated);
            textBoxPassword.Validating += new CancelEventHandler(textBoxPassword_Validating);
            textBoxPassword.Validated += new EventHandler(textBoxPassword_Validated);
        }

        /// <summary>
        /// Enable/disable dialog controls based on the current
        /// connection state.
        /// </summary>
        protected void EnableControls()
        {
            //
            // All errors must be resolved before the OK button is
            // enabled.
            //
            Boolean bEnableOk = true;

            // The trimmed value is tested, so a field that holds only spaces keeps OK disabled.
            if (RequireUserName && string.IsNullOrEmpty(this.UserName))
                bEnableOk = false;

            if (RequirePassword && string.IsNullOrEmpty(this.Password))
                bEnableOk = false;

            // The buttonOk will be disabled if the user's input names 
            // or passwords are required but not specified.
            buttonOK.Enabled = bEnableOk;
            // The check box is disabled but its Checked value is left unchanged, so
            // RememberPassword can still report true while the feature is disabled.
            checkBoxRememberPassword.Enabled = _bRememberPasswordEnabled;
        }

        /// <summary>
        /// Signal the ValidateCredentials event
        /// </summary>
        /// <param name="e">The event arguments</param>
        protected virtual void OnOk(EventArgs e)
        {
            try
            {
                Boolean bCancel = false;

                // With no subscribers the dialog is accepted without any credential check.
                if (null!=this.ValidateCredentials)
                {
                    //Create new event arguments for the event
                    ValidateCredentialsEventArgs e2 = new ValidateCredentialsEventArgs();

                    // Raise the event
                    this.ValidateCredentials(this, e2);
                    // Any handler that sets Cancel keeps the dialog open; with several handlers
                    // the same arguments object is shared, so the last value written wins.
                    bCancel = e2.Cancel;
                }

                if (!bCancel)
                {
                    // buttonOK carries no DialogResult, so this assignment and the None below
                    // decide whether the dialog closes after the click.
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                else
                {
                    // Setting None keeps the modal dialog open and the user can retry.
                    DialogResult = System.Windows.Forms.DialogResult.None;
                }
            }
            catch (NullReferenceException)
            {
                //
                // The handler failed, accept the dialog.
                //
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        /// <summary>
        /// Raise the Cancel event
        /// </summary>
        /// <param name="e">event arguments</param>
        protected virtual void OnCancel(EventArgs e)
        {
            // Cancel closes the dialog without raising ValidateCredentials.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        #region Helper methods and event handlers
        
        /// <summary>
        /// Text change event handler for the individual
        /// edit controls
        /// </summary>
        protected void Controls_TextChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        /// <summary>
        /// User name edit control is validating
        /// </summary>
        /// <param name="sender">eventing object</param>
        /// <param name="e">event arguments</param>
        protected void textBoxUserName_Validating(object sender, CancelEventArgs e)
        {
            string strUserName = this.textBoxUserName.Text.Trim();
            // Only a missing required name shows the error icon. e.Cancel is never set, so focus
            // can still leave the box, and the OK button state, not this check, blocks acceptance.
            if (RequireUserName && strUserName.Length < 1)
            {
                this.errorProviderUserName.SetError(this.textBoxUserName, 
                    this.GetStringResource("ConnectionLoginForm.UserName.Required"));
            }
            else
            {
                // Clearing the error with an empty string removes the icon once the field is
                // filled or no longer required.
                this.errorProviderUserName.SetError(this.textBoxUserName, string.Empty);
            }

        }

        /// <summary>
        /// User name edit control has been validated
        /// </summary>
        /// <param name="sender">eventing object</param>
        /// <param name="e">event arguments</param>
        protected void textBoxUserName_Validated(object sender, EventArgs e)
        {
            EnableControls();
        }

        /// <summary>
        /// Password edit control is validating
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">event arguments</param>
        protected void textBoxPassword_Validating(Object sender, CancelEventArgs e)
        {
            string strPassword = this.textBoxPassword.Text.Trim();
            // Same rule as the user name: show the error only when the password is required and
            // empty after trimming, without holding focus.
            if (RequirePassword && strPassword.Length < 1)
            {
                this.errorProviderPassword.SetError(this.textBoxPassword,
                   GetStringResource("ConnectionLoginForm.Password.Required"));
            }
            else
            {
                this.errorProviderPassword.SetError(this.textBoxPassword, string.Empty);
            }
        }

        /// <summary>
        /// Password edit control has been validated
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">event arguments</param>
        protected void textBoxPassword_Validated(Object sender, EventArgs e)
        {
            EnableControls();
        }


        /// <summary>
        /// OK Button has been selected
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">event arguments</param>
        protected void buttonOK_Click(object sender, EventArgs e)
        {
            OnOk(e);
        }

        /// <summary>
        /// Cancel Button has been selected
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">event arguments</param>
        protected void buttonCancel_Click(object sender, EventArgs e)
        {
            OnCancel(e);
        }
        #endregion
        #endregion

        #region Private implementation
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">if true, dispose all resources</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    CleanUpResources();
                }
                finally
                {
                    // Runs in finally so the base form is disposed even when releasing components
                    // throws.
                    base.Dispose(true);
                }
            }
            else
            {
                //
                // We do not have access to any resources that
                // need to be disposed when the calling environment
                // has not called Dispose explicitly.
                //
                base.Dispose(false);
            }
        }

        #endregion
        
        #region Member variables
        //
        // Refer to the property descriptions for meaning of the
        // Boolean member variables below
        //
        protected Boolean _bRequireUserName;
        protected Boolean _bRequirePassword;
        protected Boolean _bRememberPasswordEnabled;
        protected Boolean _bValidateConnection;

        protected System.Resources.ResourceManager _ResourceMgr;
        #endregion
    }
}
