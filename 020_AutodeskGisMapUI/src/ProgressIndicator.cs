using System;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Gis.Map;

namespace Autodesk.Gis.Map.UI
{
    /// <summary>
    /// ProgressIndicator is useful when performing or viewing long operations during which
    /// you want to show a progress dialog to indicate this progress. This class allows you to show
    /// an accurate progress dialog indicating any kind of progress. This progress dialog also
    /// gives you the feedback whether the user has cancelled the operation or not.  
    /// You can activate managed ProgressIndicator dialog by calling the Start method.
    /// The optional method to set the Title and Message are Title and Message.By default managed ProgressIndicator has 
    /// Cancel button disabled.
    /// To make Cancel button active use the ShowCancel ManagedProperty.
    /// To Check if user has cancelled the operation/progress dialog use IsCanceled method
    /// </summary>
    public class ProgressIndicator : IDisposable
    {
        /// <summary>
        /// Progress thread
        /// </summary>
        private System.Threading.Thread m_thread = null;

        /// <summary>
        /// Progress Control
        /// </summary>
        private ProgressControl m_progressDialog = null;

        /// <summary>
        /// flag to show or hide cancel button
        /// </summary>
        private bool m_bShowCancel = false;
  
        /// <summary>
        /// This constructor returns a progress indicator.
        /// </summary>
        public ProgressIndicator()
        {
            // The cancel flag is captured by every later Start call, so set ShowCancel before
            // Start for it to apply to the next dialog.
            m_bShowCancel = false; // default value
        }

        /// <summary>
        /// Dispose the progress dialog and close the progress thread.
        /// </summary>
        private void DisposeManaged()
        {
            // If progress dialog in progress
            if (null != m_progressDialog)
            {
                // End the progress dialog.
                m_progressDialog.End();
                // Clearing the field makes a second Dispose or End a no-op instead of ending the
                // same dialog twice.
                m_progressDialog = null;
            }

            // If thread in progress
            if (null != m_thread)
            {
                // Only the reference is dropped; the thread is not joined, so it may still be
                // running when this method returns.
                m_thread = null;
            }
        }

        /// <summary>
        /// If the Garbage Collector is allowed to clean up our managed objects, we need to perform
        /// exactly the same cleanup by calling DisposeManaged
        /// </summary>
        private void FinalizeManaged()
        {
            // Runs the same steps as DisposeManaged, so disposing and finalizing leave the object
            // in the same state.
            if (null != m_progressDialog)
            {
                // End the progress dialog.
                m_progressDialog.End();
                m_progressDialog = null;
            }

            // If thread in progress
            if (null != m_thread)
            {
                // The thread is not waited for here either; dropping the reference only makes
                // IsInProgress report false.
                m_thread = null;
            }
        }

        /// <summary>
        /// Start the progress dialog
        /// </summary>
        /// <param name="title">Title name for the progress dialog</param>
        /// <param name="message">Message to be show in the progress dialog</param>
        /// <param name="delaySeconds">Time to wait before showing the dialog. This delay can help in cases where the 
        /// time to complete an operation might not require user a progress indicator,
        /// in such avery quick operations getting into a progress dialog might only distract the user.
        /// Set this property so that the progress dialog appears only after the specified number of seconds.</param>
        /// <param name="parent">Parent window, the progress dialog would appear as a child window centered 
        /// over the given parent.</param>
        public void Start(string title, string message, int delaySeconds, Control parent)
        {
            // The point over which the progress dialog will be shown.
            Point progressControlLocation;

            int halfHeight, halfWidth;

            // The parent's Location is in the coordinates of its own parent, or in screen
            // coordinates when the parent is a top-level form, so it is converted through the
            // containing control only when there is one.
            Point desktopPoint = parent.Location;
            Point screenPoint = (null != parent.Parent) ? parent.Parent.PointToScreen(desktopPoint) : desktopPoint;

            Point parentLocation = parent.Location;
            Point parentPoint = (null != parent.Parent) ? parent.Parent.PointToScreen(parentLocation) : parentLocation;

            // Integer halves, so an odd size rounds down; a 301 by 201 parent gives 150 and 100.
            halfHeight = parent.Height / 2;
            halfWidth = parent.Width / 2;

            // This is the centre point of the parent; the other Start overload subtracts half the
            // dialog size so the dialog is centred on it.
            progressControlLocation = new Point(parentPoint.X + halfWidth, screenPoint.Y + halfHeight);

            // Start the progress dialog with the above specified parameters.
            Start(title, message, delaySeconds, progressControlLocation);
        }

        /// <summary>
        /// Start the progress dialog centred on the primary screen
        /// </summary>
        public void Start(string title, string message, int delaySeconds)
        {
            Rectangle screen = Screen.PrimaryScreen.WorkingArea;
            Start(title, message, delaySeconds, new Point(screen.Left + screen.Width / 2, screen.Top + screen.Height / 2));
        }

        /// <summary>
        /// Start the progress dialog
        /// </summary>
        /// <param name="title">Title name for the progress dialog</param>
        /// <param name="message">Message to be show in the progress dialog</param>
        /// <param name="delaySeconds">Time to wait before showing the dialog. This delay can help in cases where the 
        /// time to complete an operation might not require user a progress indicator,
        /// in such avery quick operations getting into a progress dialog might only distract the user.
        /// Set this property so that the progress dialog appears only after the specified number of seconds.</param>
        /// <param name="location">The progress dialog location</param>
        public void Start(string title, string message, int delaySeconds, System.Drawing.Point location)
        {
            // Check if there exists another progress thread,
            // if yes then end this progress thread.
            End();

            // The dialog takes the current cancel flag, so ShowCancel set before Start is honoured
            // from the first frame.
            m_progressDialog = new ProgressControl(title, message, delaySeconds, m_bShowCancel);

            int mid_heigth, mid_width;

            mid_heigth = m_progressDialog.Height / 2;
            mid_width = m_progressDialog.Width / 2;

            // Offsetting by half the dialog size centres it on the given point; a 200 by 100
            // dialog at (500, 400) is placed at (400, 350).
            m_progressDialog.SetDesktopLocation(location.X - mid_width, location.Y - mid_heigth);

            // Create and start a thread to show the progress dialog.
            System.Threading.Thread thread = new System.Threading.Thread(
                new System.Threading.ThreadStart(m_progressDialog.ProgressThreadFunction));
            // The field is set before the thread starts, so IsInProgress is already true once
            // Start returns.
            m_thread = thread;
            thread.Start();
        }

        /// <summary>
        /// End the progress dialog
        /// </summary>
        public void End()
        {
            // If progress dialog in progress
            if (null != m_progressDialog)
            {
                // End the progress dialog.
                m_progressDialog.End();
                // Setting the field to null first would leave the dialog running, because End is
                // only called through this reference.
                m_progressDialog = null;
            }

            // If thread in progress
            if (null != m_thread)
            {
                // The thread is not joined, so the dialog thread may finish after End has
                // returned.
                m_thread = null;
            }
        }

        /// <summary>
        /// This method checks if the Cancel button has been pressed or not.
        /// True means the Cancel button has been pressed(the Cancel button could
        /// only have been pressed while showing the progress dialog).
        /// </summary>
        /// <returns>True for Cancel button being pressed, False for vice-versa</returns>
        public bool IsCanceled()
        {
            // A local copy is read because End can clear the field on another thread between the
            // null test and the IsAlive call.
            System.Threading.Thread thread = m_thread;
            if (null != thread)
                return (!(thread.IsAlive));
            return false;
        }

        /// <summary>
        /// This method can be used to check if the progress is in operation.
        /// If during any operation that needs a progress, the progress thread
        /// is not started this method would return False, else it would
        /// return True.
        /// </summary>
        /// <returns>True if progress active else False </returns>
        public bool IsInProgress()
        {
            // True from Start until End or Dispose, whether or not the delayed dialog is visible
            // yet.
            return (null != m_thread);
        }

        /// <summary>
        /// Sets the title name for the progress dialog if the progress dialog exists.
        /// </summary>
        public string Title
        {
            set
            {
                // A local copy is used so a concurrent End cannot null the field between the test
                // and the assignment.
                ProgressControl progressControl = m_progressDialog;
                if (null != progressControl)
                {
                    progressControl.Title = value;
                }
            }
        }

        /// <summary>
        /// Sets the message to be shown in the progress dialog if the progress dialog exits.
        /// </summary>
        public string Message
        {
            set
            {
                ProgressControl progressControl = m_progressDialog;
                if (null != progressControl)
                {
                    progressControl.Message = value;
                }
            }
        }

        /// <summary>
        /// Sets whether the cancel button in the progress dialog should be shown.
        /// </summary>
        public bool ShowCancel
        {
            set
            {
                // The flag is stored even with no dialog open, so it applies to the next Start.
                m_bShowCancel = value;

                ProgressControl progressControl = m_progressDialog;
                if (null != progressControl)
                {
                    progressControl.ShowCancel = value;
                }
            }
        }


        #region - IDisposable Members -

        /// <summary>
        /// Protected function to be used for Disposing
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose managed objects owned by this object
                DisposeManaged();
            }
            else
            {
                // We are being disposed by the Garbage Collector, clean up our managed objects
                // by CALLING FinalizeManaged().
                FinalizeManaged();
            }
        }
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

        #endregion
    }
}
