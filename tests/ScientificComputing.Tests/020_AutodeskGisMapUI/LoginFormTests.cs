/*
 * Tests the connection login dialogs (generic, ArcSDE and SQL Server spatial) against credential
 * validators that check what the dialog sends against a temporary XML data store. Each test builds
 * a validator subclass that records the failure message instead of showing a form, subscribes its
 * handler to the dialog's ValidateCredentials event, and presses the dialog's accept button. The
 * outcome is read from the DialogResult the click leaves behind, from the recorded failure, and
 * from the validator's Connection and ReleaseConnection. The constructor writes the store before
 * every test and Dispose deletes it, so a test that rewrites the store cannot affect another.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Gis.Map.UI;
using OSGeo.FDO.Connections;
using Xunit;

namespace ScientificComputing.Tests.MapUI
{
    public class LoginFormTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own file, because xUnit creates a new instance of the class for every
        /// test.
        /// </summary>
        private readonly string store = Path.GetTempFileName();

        public LoginFormTests()
        {
            // These attributes hold the credentials the validators accept: user name admin
            // together with the password that the successful steps type. A different password
            // makes the validation fail.
            File.WriteAllText(store, "<DataStore Username=\"admin\" Password=\"secret\"/>");
        }

        public void Dispose()
        {
            File.Delete(store);
        }

        /// <summary>
        /// The validators receive a property map with only a "File" key pointing at the store.
        /// Passing a path that does not exist is how the missing-store case is produced.
        /// </summary>
        private IDictionary Properties(string file)
        {
            return new Hashtable { { "File", file } };
        }

        /// <summary>Records the failure message instead of showing a message box.</summary>
        private class RecordingValidator : FdoValidateCredentials
        {
            /// <summary>
            /// Holds the last message given to ShowLoginFailedForm. It stays null until a failure
            /// is reported, so a null value means no failure has been seen yet.
            /// </summary>
            public string Failure;

            public RecordingValidator(string provider, IDictionary properties)
                : base(provider, "Username", "Password", properties)
            {
            }

            /// <summary>
            /// The override replaces the base class's failure form, so a rejected login never
            /// blocks the test with a window.
            /// </summary>
            public override void ShowLoginFailedForm(string caption, string errorMessage, Exception errorException)
            {
                Failure = errorMessage;
            }
        }

        /// <summary>
        /// Same recording behaviour as RecordingValidator, but on the ArcSDE validator with a fixed
        /// provider name.
        /// </summary>
        private class RecordingArcSDEValidator : FdoValidateArcSDECredentials
        {
            public string Failure;

            public RecordingArcSDEValidator(IDictionary properties)
                : base("OSGeo.ArcSDE", "Username", "Password", properties)
            {
            }

            public override void ShowLoginFailedForm(string caption, string errorMessage, Exception errorException)
            {
                Failure = errorMessage;
            }
        }

        /// <summary>
        /// Same recording behaviour, on the SQL Server spatial validator with a fixed provider
        /// name.
        /// </summary>
        private class RecordingSqlValidator : FdoValidateSQLServerSpatialCredentials
        {
            public string Failure;

            public RecordingSqlValidator(IDictionary properties)
                : base("OSGeo.SQLServerSpatial", "Username", "Password", properties)
            {
            }

            public override void ShowLoginFailedForm(string caption, string errorMessage, Exception errorException)
            {
                Failure = errorMessage;
            }
        }

        /// <summary>
        /// Relies on each dialog setting its OK button as AcceptButton. The cast throws if the
        /// accept button is some other kind of control.
        /// </summary>
        private static Button Ok(Form form)
        {
            return (Button)form.AcceptButton;
        }

        private static DialogResult ClickOk(Form form)
        {
            // Resetting to None first keeps a value left by an earlier click from being read as
            // this click's result. A rejected login leaves the value at None, so None means the
            // dialog stayed open.
            form.DialogResult = DialogResult.None;
            Ok(form).PerformClick();
            return form.DialogResult;
        }

        [Fact]
        public void GenericLoginKeepsDialogOpenOnWrongCredentialsAndHandsOverConnectionOnRightOnes()
        {
            using (RecordingValidator validator = new RecordingValidator("OSGeo.SDF", Properties(store)))
            using (ConnectionLoginForm form = new ConnectionLoginForm("store", "admin", "wrong", false, true))
            {
                // The handler is subscribed before ShowDialog, which blocks this thread until the
                // dialog closes.
                form.ValidateCredentials += validator.FdoValidateCredentialsEventHandler;
                bool stayedOpen = false;
                string failure = null;
                IConnection afterFailure = null;
                // Modal, as the product shows it: OK with the wrong password, then with the right one.
                Timer timer = new Timer { Interval = 100 };
                // Counts timer ticks. The first tick clicks OK with the wrong password. The second
                // tick reads the state left by the rejected click, then retries with the right
                // password.
                int ticks = 0;
                timer.Tick += delegate
                {
                    // The first tick returns without stopping the timer, so the second tick runs
                    // only after the modal loop has handled the rejected click.
                    if (ticks++ == 0) { Ok(form).PerformClick(); return; }
                    // The timer is stopped before the second click, so no third tick can fire once
                    // the dialog has closed.
                    timer.Stop();
                    // If Visible is still true here, the rejected click did not close the modal
                    // dialog.
                    stayedOpen = form.Visible;
                    failure = validator.Failure;
                    // After a failed validation the validator must hold no connection, as asserted
                    // below.
                    afterFailure = validator.Connection;
                    form.Password = "secret";
                    Ok(form).PerformClick();
                };
                // The timer starts only once the dialog is shown. Its ticks run on the dialog's
                // modal message loop, while the test thread waits inside ShowDialog.
                form.Shown += delegate { timer.Start(); };
                DialogResult result = form.ShowDialog();
                timer.Dispose();
                Assert.True(stayedOpen);
                Assert.Equal("The user name or password is not valid.", failure);
                Assert.Null(afterFailure);
                Assert.Equal(DialogResult.OK, result);
                // ReleaseConnection hands over the connection once: the second read returns null,
                // so from then on the caller owns the connection.
                IConnection connection = validator.ReleaseConnection;
                Assert.NotNull(connection);
                Assert.Null(validator.ReleaseConnection);
            }
        }

        [Fact]
        public void ValidatorReportsMissingStoreAndUnknownProvider()
        {
            // The ".missing" suffix names a file that does not exist, and "Nobody.Provider" is a
            // provider that cannot be created. The same form is run against each case in turn.
            using (RecordingValidator missing = new RecordingValidator("OSGeo.SDF", Properties(store + ".missing")))
            using (RecordingValidator unknown = new RecordingValidator("Nobody.Provider", Properties(store)))
            using (ConnectionLoginForm form = new ConnectionLoginForm("store", "admin", "secret", false, true))
            {
                // The form is shown non-modally, so ClickOk can press OK and read the DialogResult
                // on this thread.
                form.Show();
                form.ValidateCredentials += missing.FdoValidateCredentialsEventHandler;
                // A missing store is reported with the same message as wrong credentials.
                Assert.Equal(DialogResult.None, ClickOk(form));
                Assert.Equal("The user name or password is not valid.", missing.Failure);

                // The first handler is removed before the second is added, so only the
                // unknown-provider validator handles the next click.
                form.ValidateCredentials -= missing.FdoValidateCredentialsEventHandler;
                form.ValidateCredentials += unknown.FdoValidateCredentialsEventHandler;
                Assert.Equal(DialogResult.None, ClickOk(form));
                Assert.Equal("A connection to the provider could not be created.", unknown.Failure);
            }
        }

        [Fact]
        public void ValidationCanBeSwitchedOff()
        {
            // This differs from the first test only in the last constructor argument, false. With
            // it, OK closes the form even with the wrong password, and the validator never opens a
            // connection.
            using (RecordingValidator validator = new RecordingValidator("OSGeo.SDF", Properties(store)))
            using (ConnectionLoginForm form = new ConnectionLoginForm("store", "admin", "wrong", false, false))
            {
                form.ValidateCredentials += validator.FdoValidateCredentialsEventHandler;
                form.Show();
                Assert.Equal(DialogResult.OK, ClickOk(form));
                Assert.Null(validator.Connection);
            }
        }

        [Fact]
        public void EmptyRequiredFieldsDisableOkAndShowTheErrorIcon()
        {
            using (ConnectionLoginForm form = new ConnectionLoginForm())
            {
                form.Show();
                // OK stays disabled until every required field has a value.
                Assert.False(Ok(form).Enabled);
                form.UserName = "admin";
                Assert.False(Ok(form).Enabled);
                // A password made only of spaces counts as empty.
                form.Password = "  ";
                Assert.False(Ok(form).Enabled);
                form.Password = "secret";
                Assert.True(Ok(form).Enabled);
                // With RequirePassword off, an empty password is accepted, as long as the user
                // name is filled in.
                form.RequirePassword = false;
                form.Password = "";
                Assert.True(Ok(form).Enabled);

                form.UserName = "";
                // ValidateChildren runs the controls' validation, which sets the error on the
                // emptied user name box.
                form.ValidateChildren();
                // The error provider and text box are private fields read by reflection, so
                // renaming either one breaks this test.
                ErrorProvider provider = (ErrorProvider)typeof(ConnectionLoginForm).GetField("errorProviderUserName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                TextBox userName = (TextBox)typeof(ConnectionLoginForm).GetField("textBoxUserName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Assert.Equal("A user name is required.", provider.GetError(userName));
            }
        }

        [Fact]
        public void ArcSDEWindowsAuthenticationSendsEmptyCredentialsAndEnablesOk()
        {
            // This store has no credentials, to match the empty ones sent under Windows
            // authentication.
            File.WriteAllText(store, "<DataStore/>");
            using (RecordingArcSDEValidator validator = new RecordingArcSDEValidator(Properties(store)))
            using (ArcSDEConnectionLoginForm form = new ArcSDEConnectionLoginForm("sde", "", "", false, false, true))
            {
                form.ValidateCredentials += validator.FdoValidateArcSDECredentialsEventHandler;
                form.Show();
                Assert.False(Ok(form).Enabled);
                // Turning on Windows authentication enables OK even though both fields are empty.
                form.WindowsAuthentication = true;
                Assert.True(Ok(form).Enabled);
                Assert.Equal(DialogResult.OK, ClickOk(form));
                Assert.NotNull(validator.Connection);
            }
            File.WriteAllText(store, "<DataStore Username=\"admin\" Password=\"secret\"/>");
            using (RecordingArcSDEValidator validator = new RecordingArcSDEValidator(Properties(store)))
            using (ArcSDEConnectionLoginForm form = new ArcSDEConnectionLoginForm("sde", "admin", "secret", false, true, true))
            {
                form.ValidateCredentials += validator.FdoValidateArcSDECredentialsEventHandler;
                form.Show();
                // The first click fails although the right user name and password are typed, and
                // succeeds once Windows authentication is turned off. So the first attempt sent
                // empty credentials against a store that requires them.
                Assert.Equal(DialogResult.None, ClickOk(form));
                Assert.NotNull(validator.Failure);
                form.WindowsAuthentication = false;
                Assert.Equal(DialogResult.OK, ClickOk(form));
                Assert.NotNull(validator.Connection);
            }
        }

        [Fact]
        public void TurningRememberPasswordOffDisablesItsBoxInTheDatabaseLogins()
        {
            using (SQLServerSpatialConnectionLoginForm sql = new SQLServerSpatialConnectionLoginForm("sql", "admin", "", false, false))
            using (ArcSDEConnectionLoginForm sde = new ArcSDEConnectionLoginForm("sde", "admin", "", false, false, true))
            {
                // Turning RememberPasswordEnabled off must disable the private
                // checkBoxRememberPassword in both forms. The box is looked up on each form's
                // runtime type, so both classes must keep that field name.
                sql.RememberPasswordEnabled = false;
                sde.RememberPasswordEnabled = false;
                foreach (Form form in new Form[] { sql, sde })
                {
                    CheckBox remember = (CheckBox)form.GetType().GetField("checkBoxRememberPassword", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    Assert.False(remember.Enabled);
                }
            }
        }

        [Fact]
        public void SqlServerLoginValidatesDatabaseAndWindowsCredentials()
        {
            using (RecordingSqlValidator validator = new RecordingSqlValidator(Properties(store)))
            using (SQLServerSpatialConnectionLoginForm form = new SQLServerSpatialConnectionLoginForm("sql", "admin", "wrong", false, false))
            {
                form.ValidateCredentials += validator.FdoValidateCredentialsEventHandler;
                form.Show();
                // A wrong database password is rejected and reported with the standard message.
                Assert.Equal(DialogResult.None, ClickOk(form));
                Assert.Equal("The user name or password is not valid.", validator.Failure);
                // Windows authentication sends no user name or password, so it also fails against
                // this store, which requires them.
                form.WindowsAuthentication = true;
                Assert.Equal(DialogResult.None, ClickOk(form));
                form.WindowsAuthentication = false;
                form.Password = "secret";
                Assert.Equal(DialogResult.OK, ClickOk(form));
                // After a successful login the connection can be taken from the validator.
                Assert.NotNull(validator.ReleaseConnection);
            }
        }
    }
}
