using System;
using System.ComponentModel;
using System.Drawing;
using OSGeo.FDO.Connections;
using System.Windows.Forms;
using System.Resources;
using System.Threading;

namespace Autodesk.Gis.Map.UI
{
    /// <summary>
    /// A progress control to display a delay.
    /// </summary>
    class ProgressControl : Form
    {
        private delegate void SetTitleDelegate(string value);
        private delegate void SetMessageDelegate(string value);
        private delegate void SetShowCancelDelegate(Boolean value);
        private delegate void EndDelegate();
        private delegate void ProgressThreadDelegate();
        private SetTitleDelegate m_SetTitleDelegate = null;
        private SetMessageDelegate m_SetMessageDelegate = null;
        private SetShowCancelDelegate m_SetShowCancelDelegate = null;
        private Boolean currentlyAnimating = false;

        public ProgressControl(string title, string message, int delaySeconds, Boolean showCancel)
        {
            InitializeComponent();
            // Repaints come from the animation's frame changes, and the paint handler is what
            // closes the window after End, so the image must be animated.
            animatedImage = (Bitmap)new ComponentResourceManager(typeof(ProgressControl)).GetObject("animatedImage");
            this.Text = title;
            this.progressMessage.Text = message;
            this.btnCancel.Visible = showCancel;
            m_delaySeconds = delaySeconds;
        }

        public void ProgressThreadFunction()
        {
            //Progress Thread
            if (this.InvokeRequired)
            {
                // When no delegate has been assigned, the call falls through and runs the body on
                // the calling thread instead of marshalling.
                if (null != m_ProgressThreadDelegate)
                {
                    this.Invoke(m_ProgressThreadDelegate);
                    return;
                }
            }
            ProgressThreadInternal();
        }

        public void End()
        {
            //Interface Thread
            if (this.InvokeRequired)
            {
                if (null != m_EndDelegate)
                {
                    this.Invoke(m_EndDelegate);
                    return;
                }
            }

            EndInternal();
        }
        public string Title
        {
            set
            {
                // Without a delegate the value is set directly on the calling thread, under the
                // same lock as the paint handler.
                if (this.InvokeRequired && null != m_SetTitleDelegate)
                {
                    this.Invoke(m_SetTitleDelegate, value);
                    return;
                }

                SetTitleInternal(value);
            }
        }

        public string Message
        {
            set
            {
                if (this.InvokeRequired && null != m_SetMessageDelegate)
                {
                    this.Invoke(m_SetMessageDelegate, value);
                    return;
                }

                SetMessageInternal(value);
            }
        }

        public Boolean ShowCancel
        {
            set
            {
                if (this.InvokeRequired && null != m_SetShowCancelDelegate)
                {
                    this.Invoke(m_SetShowCancelDelegate, value);
                    return;
                }

                SetShowCancelInternal(value);
            }
        }

        //we use this flag to determine if the thread is ended.
        //this prevent the thread from blocking ourself from showing the dialog.
        private Boolean m_ended = false;
        public Boolean Ended
        {
            get
            {
                return m_ended;
            }
            set
            {
                // Locking on the form serialises this write with the paint handler, which checks
                // Ended under the same lock before closing the window.
                Monitor.Enter(this);
                try
                {
                    m_ended = value;
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressControl));
            this.progressMessage = new System.Windows.Forms.Label();
            this.picBoxProgress = new System.Windows.Forms.PictureBox();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxProgress)).BeginInit();
            this.SuspendLayout();
            // 
            // progressMessage
            // 
            resources.ApplyResources(this.progressMessage, "progressMessage");
            this.progressMessage.Name = "progressMessage";
            // 
            // picBoxProgress
            // 
            resources.ApplyResources(this.picBoxProgress, "picBoxProgress");
            this.picBoxProgress.Name = "picBoxProgress";
            this.picBoxProgress.TabStop = false;
            this.picBoxProgress.Paint += new System.Windows.Forms.PaintEventHandler(this.picBoxProgress_Paint);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ProgressControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.picBoxProgress);
            this.Controls.Add(this.progressMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressControl";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.picBoxProgress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        void ProgressThreadInternal()
        {
            // The window is shown only after the delay, so a short operation that calls End before
            // then never shows it.
            if (m_delaySeconds > 0)
            {
                DateTime startTime = DateTime.Now;
                DateTime now = new DateTime();
                do
                {
                    // Polls about once a millisecond so that End during the delay is noticed
                    // quickly.
                    Thread.Sleep(1);
                    now = DateTime.Now;
                    if (Ended == true)
                        break;
                    
                    TimeSpan pastTime = now.Subtract(startTime);
                    if (pastTime.TotalSeconds >= m_delaySeconds)
                        break;

                } while (true);
            }

            //if we have not ended when sleep ended, show the window
            if (Ended == false)
            {
                this.TopMost = true;
                // ShowDialog blocks this thread until the paint handler sees Ended and closes the
                // form.
                this.ShowDialog();
            }

            //make sure we are disposed, otherwise the memory will leak.
            if (this != null)
                this.Dispose();
        }

        void OnFrameChanged(object o, EventArgs e)
        {
            picBoxProgress.Invalidate();
        }

        void picBoxProgress_Paint(object sender, PaintEventArgs e)
        {
            //Make sure we don't conflict with other threads (End or SetMessage)
            Monitor.Enter(this);
            try
            {
                //If the thread is already end, end the animation and 
                //close the window.  Note: we can't simply end here, even though the thread
                //has already been ended, if we just end, the window will never retract
                //from the screen.
                if (this.Ended)
                {
                    //Stop the animation
                    if (currentlyAnimating)
                    {
                        System.Drawing.ImageAnimator.StopAnimate(animatedImage, new EventHandler(this.OnFrameChanged));
                        currentlyAnimating = false;
                    }

                    //end the dialog (must be on the main window)
                    //Using this.Close may not work, because user may shut it off
                    //before the last drawing.
                    this.Close();
                }
                else
                {
                    //They are currently running, so keep running.
                    this.AnimateImage();
                    // UpdateFrames moves the bitmap to its current frame before drawing;
                    // OnFrameChanged invalidates the box, which causes the next paint.
                    System.Drawing.ImageAnimator.UpdateFrames();

                    //Draw the image
                    Point point = new Point(0, 0);
                    e.Graphics.DrawImage(animatedImage, point);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        private void AnimateImage()
        {
            // Animate is registered only once; the flag is reset when the animation stops so it is
            // not stopped twice.
            if (!currentlyAnimating)
            {
                //Begin the animation
                System.Drawing.ImageAnimator.Animate(this.animatedImage, this.OnFrameChanged);
                currentlyAnimating = true;
            }
        }

        private System.Windows.Forms.Label progressMessage;
        private System.Windows.Forms.PictureBox picBoxProgress;
        private System.Drawing.Bitmap animatedImage;
        private System.Windows.Forms.Button btnCancel;
        private ProgressThreadDelegate m_ProgressThreadDelegate = null;
        private EndDelegate m_EndDelegate = null;

        void EndInternal()
        {
            this.Ended = true;
        }

        void SetTitleInternal(string value)
        {
            //We don't want to have collision.
            Monitor.Enter(this);
            try
            {
                this.Text = value;
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        void SetMessageInternal(string value)
        {
            //We don't want to have collision.
            Monitor.Enter(this);
            try
            {
                this.progressMessage.Text = value;
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        void SetShowCancelInternal(Boolean value)
        {
            //We don't want to have collision.
            Monitor.Enter(this);
            try
            {
                this.btnCancel.Visible = value;
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel only sets Ended. The window closes on the next paint, and the work being
            // shown must poll Ended itself to stop.
            this.EndInternal();
        }

        private int m_delaySeconds = 0;
    }
}
