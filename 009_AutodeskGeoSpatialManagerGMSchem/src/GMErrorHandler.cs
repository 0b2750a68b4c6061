using System;
using System.Text;
using System.Windows.Forms;
using Autodesk.Fdo.Fdo.Utilities.Schema;

namespace Autodesk.GeoSpatialManager.GMSchemaEditor
{
    /// <summary>
    /// This class is a singleton instance that centralizes the exception handling for the application. 
    /// </summary>

    internal class GMErrorHandler
    {
        /// <summary>
        /// The title is loaded once, when the class is first used, and shared by all dialogs.
        /// </summary>
        static string _title = LocalizedStrings.GetString("ErrorHandler.ErrorTitle");

        static GMErrorHandler gmErrorHandler = null;


        private GMErrorHandler()
        {
            // nothing to do
        }


        // retrieve the current instance of the singleton
        public static GMErrorHandler Instance()
        {
            // The lazy creation has no lock, so it assumes calls come only from the UI thread.
            if (gmErrorHandler == null)
                gmErrorHandler = new GMErrorHandler();

            return gmErrorHandler;
        }

        /// <summary>
        /// Shows the exception message and stack trace in an error message box.
        /// </summary>
        /// <param name="sender">The caller.</param>
        /// <param name="e">the exception instance</param>
        public void HandleException(object sender, Exception e)
        {
            // The stack trace is shown to the user together with the message.
            HandleErrorMessage(sender, e.Message + "\n" + e.StackTrace);
        }

        /// <summary>
        /// Give out a error message box.
        /// </summary>
        /// <param name="sender">The caller</param>
        /// <param name="message">The error message</param>
        public void HandleError(object sender, string message)
        {
            HandleErrorMessage(sender, message);
        }

        /// <summary>
        /// Give out a warning message box.
        /// </summary>
        /// <param name="sender">The caller</param>
        /// <param name="message">The warning message</param>
        public void HandleWarning(object sender, string message)
        {
            HanldeWarningMessage(sender, message);
        }

        /// <summary>
        /// Give out a yes or no dialog box.
        /// </summary>
        /// <param name="sender">The caller</param>
        /// <param name="message">The massage to be display</param>
        public DialogResult HanldeYesNo(object sender, string message)
        {
            return HanldeYesNoMessage(sender, message);
        }
        /// <summary>
        ///Give out a error message box.
        /// </summary>
        /// <param name="sender">The caller</param>
        /// <param name="message">The error message</param>
        public void HandleErrorMessage(object sender, string message)
        {
            // The sender argument is ignored by every dialog method.
            MessageBox.Show(message, _title,  MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        ///Give out a warning message box.
        /// </summary>
        /// <param name="sender">The caller</param>
        /// <param name="message">The warning message</param>
        public void HanldeWarningMessage(object sender, string message)
        {
            MessageBox.Show(message, _title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Give out a yes or no dialog box.
        /// </summary>
        /// <param name="sender">The caller</param>
        /// <param name="message">The massage to be display</param>
         public DialogResult HanldeYesNoMessage(object sender, string message)
        {
            // Returns DialogResult.Yes or DialogResult.No.
            return MessageBox.Show(message, _title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// This does nothing; messages passed to it are dropped.
        /// </summary>
        public void ConsoleWriteLine(string message)
        {
        }
    }
}
