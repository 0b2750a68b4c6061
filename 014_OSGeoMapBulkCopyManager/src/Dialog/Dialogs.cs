/*
 * Builds the copy tool's modal dialogs on one base form. Each has a message label over a
 * right-to-left strip of buttons, and each button closes the dialog by setting DialogResult.
 * Subclasses fill the label with localized text and add one control of their own: a marquee
 * progress bar, a show-again check box or a read-only log box. The progress dialog's Cancel keeps
 * the dialog open and only raises CopyCancelled, and StartCopyData swaps the label once copying
 * begins.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OSGeo.Map.BulkCopyManager.Dialog
{
    /// <summary>A small fixed dialog: a message above a row of buttons.</summary>
    public class MessageDialog : Form
    {
        protected readonly Label message = new Label { Dock = DockStyle.Fill, Padding = new Padding(10) };
        /// <summary>
        /// With FlowDirection.RightToLeft, the first button added sits at the right edge, and each
        /// later button lands to the left of the earlier ones.
        /// </summary>
        protected readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };

        public MessageDialog(string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // This makes a fixed, centered box with no minimize or maximize buttons and no taskbar
            // entry; LogFileWindow later makes its own window resizable.
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 130);
            Controls.Add(message);
            Controls.Add(buttons);
        }

        /// <summary>A button that closes the dialog with its result (set in the click, so Mono runs other handlers first).</summary>
        protected Button AddButton(string text, DialogResult result)
        {
            Button button = new Button { Text = text, Width = 90 };
            // On a modal form, setting DialogResult closes it unless the value is
            // DialogResult.None, which leaves it open; the progress dialog's Cancel relies on
            // that.
            button.Click += delegate { DialogResult = result; };
            buttons.Controls.Add(button);
            return button;
        }
    }

    /// <summary>Shown while a copy runs; Cancel asks the copy to stop.</summary>
    public class BulkCopyProgressDialog : MessageDialog
    {
        private readonly ProgressBar bar = new ProgressBar { Dock = DockStyle.Bottom, Style = ProgressBarStyle.Marquee, Height = 18 };

        public BulkCopyProgressDialog()
            : base(LocalizedStrings.GetString("BulkCopyProgressDialog.Title"))
        {
            message.Text = LocalizedStrings.GetString("BulkCopyProgressDialog.Preparing");
            Controls.Add(bar);
            bar.BringToFront();
            // Cancel passes DialogResult.None, so clicking it keeps the dialog open; this second
            // Click handler runs after the one AddButton attached and only raises CopyCancelled.
            AddButton(LocalizedStrings.GetString("Dialog.Cancel"), DialogResult.None).Click += delegate
            {
                // With no subscriber the event field is null, and the click does nothing more.
                if (CopyCancelled != null)
                    CopyCancelled(this, EventArgs.Empty);
            };
        }

        public event EventHandler CopyCancelled;

        /// <summary>The first feature was copied: the copy is past its preparation.</summary>
        public void StartCopyData()
        {
            message.Text = LocalizedStrings.GetString("BulkCopyProgressDialog.Copying");
        }
    }

    /// <summary>Asks before a copy starts; the user may turn the question off.</summary>
    public class BulkCopyStartWarningDialog : MessageDialog
    {
        /// <summary>
        /// The box starts checked, so ShowAgain is true unless the user clears it.
        /// </summary>
        private readonly CheckBox showAgain = new CheckBox { Dock = DockStyle.Bottom, Checked = true, Padding = new Padding(10, 0, 0, 0) };

        public BulkCopyStartWarningDialog()
            : base(LocalizedStrings.GetString("MessageBox.WarningTitle"))
        {
            message.Text = LocalizedStrings.GetString("BulkCopyStartWarningDialog.Message");
            showAgain.Text = LocalizedStrings.GetString("BulkCopyStartWarningDialog.ShowAgain");
            Controls.Add(showAgain);
            showAgain.BringToFront();
            // Cancel is added first, so on the right-to-left strip it sits at the right, with OK
            // to its left.
            AddButton(LocalizedStrings.GetString("Dialog.Cancel"), DialogResult.Cancel);
            AddButton(LocalizedStrings.GetString("Dialog.OK"), DialogResult.OK);
        }

        public bool ShowAgain
        {
            get { return showAgain.Checked; }
        }
    }

    /// <summary>Tells how many features were copied.</summary>
    public class BulkCopyResultInfoDialog : MessageDialog
    {
        private int copiedNum;

        public BulkCopyResultInfoDialog()
            : base(LocalizedStrings.GetString("MessageBox.WarningTitle"))
        {
            AddButton(LocalizedStrings.GetString("Dialog.OK"), DialogResult.OK);
        }

        public int CopiedNum
        {
            get { return copiedNum; }
            set
            {
                copiedNum = value;
                // The message stays empty until CopiedNum is set; the value is passed as the
                // localized format's first argument.
                message.Text = string.Format(LocalizedStrings.GetString("BulkCopyResultInfoDialog.Message"), value);
            }
        }
    }

    /// <summary>Shows a copy's log.</summary>
    public class LogFileWindow : MessageDialog
    {
        private readonly TextBox text = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both };

        public LogFileWindow()
            : base(LocalizedStrings.GetString("LogFileWindow.Title"))
        {
            // Unlike its base, the log window can be resized and starts larger, at 520 by 360.
            FormBorderStyle = FormBorderStyle.Sizable;
            ClientSize = new Size(520, 360);
            Controls.Add(text);
            text.BringToFront();
            AddButton(LocalizedStrings.GetString("Dialog.Close"), DialogResult.OK);
        }

        public string Log
        {
            get { return text.Text; }
            set { text.Text = value; }
        }
    }
}
