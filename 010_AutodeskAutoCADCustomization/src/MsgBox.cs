/*
 * A modal dialog that asks how to resolve a name conflict: rename, rename all, replace, replace
 * all or cancel. Two static helpers each create a dialog, fill its title and message from resource
 * strings formatted with a name, show it, and return the user's choice. Each button's Click
 * handler stores its own DialogResults value in mResult, and DlgResult reads it back after the
 * dialog closes. Because every button also carries a WinForms DialogResult, a click closes the
 * form as well.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Customization
{
    public class MsgBox : Form
    {
        private Button rename;
        private Button replace;
        private Button replaceall;
        private Button renameAll;
        private Label msg;
        private Button cancelButton;
        private PictureBox pictureBox1;
        
        /// <summary>
        /// Starts at 0, which is Cancel, so closing the window without pressing a button reports
        /// Cancel.
        /// </summary>
        private DialogResults mResult;
        public DialogResults DlgResult
        {
            get
            {
                return this.mResult;
            }
        }

        public MsgBox()
        {
            this.InitializeComponent();

            // Set after InitializeComponent, so it replaces any image the resources put on the
            // picture box.
            this.pictureBox1.Image = SystemIcons.Exclamation.ToBitmap();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, sizes and positions come from the form's resource file through ApplyResources.
        /// Only the DialogResult values, names and Click handlers are set here in code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(MsgBox));
            this.rename = new Button();
            this.replace = new Button();
            this.replaceall = new Button();
            this.renameAll = new Button();
            this.msg = new System.Windows.Forms.Label();
            this.cancelButton = new Button();
            this.pictureBox1 = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // rename
            // 
            this.rename.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.rename, "rename");
            this.rename.Name = "rename";
            this.rename.Click += new EventHandler(this.rename_Click);
            // 
            // replace
            // 
            this.replace.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.replace, "replace");
            this.replace.Name = "replace";
            this.replace.Click += new EventHandler(this.replace_Click);
            // 
            // replaceall
            // 
            this.replaceall.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.replaceall, "replaceall");
            this.replaceall.Name = "replaceall";
            this.replaceall.Click += new EventHandler(this.replaceall_Click);
            // 
            // renameAll
            // 
            this.renameAll.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.renameAll, "renameAll");
            this.renameAll.Name = "renameAll";
            this.renameAll.Click += new EventHandler(this.renameAll_Click);
            // 
            // msg
            // 
            resources.ApplyResources(this.msg, "msg");
            this.msg.Name = "msg";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // MsgBox
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.msg);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.renameAll);
            this.Controls.Add(this.replaceall);
            this.Controls.Add(this.replace);
            this.Controls.Add(this.rename);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MsgBox";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #region Public methods
       
        static public DialogResults ShowMacroConflictDialog(MenuMacro mac)
        {
            MsgBox dlg = new MsgBox();

            dlg.Text = LocalResources.GetString("DLG_MacroConflictTitle");

            string strMsgEN = LocalResources.GetString("DLG_MacroConflictBody");
            // The resource body is a format string, and its {0} placeholder receives the macro's
            // name.
            dlg.msg.Text = String.Format(strMsgEN, mac.macro.Name);
           
            // With no current host services the dialog uses a plain ShowDialog; otherwise AutoCAD
            // shows it modal to its main window.
            if (HostApplicationServices.Current == null)
                dlg.ShowDialog();
            else
                Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(
                    Autodesk.AutoCAD.ApplicationServices.Application.MainWindow.Handle,
                    dlg);

            // Read only after the modal call returns, so it holds the value of the last button
            // clicked.
            return dlg.DlgResult;
        }

        
        /// <summary>
        /// msgBody must be a valid format string, because {0} is replaced by the container name.
        /// </summary>
        static public DialogResults ShowContainerConflictDialog(string name /* container name */, string msgBody /* format string for message body */)
        {
            MsgBox dlg = new MsgBox();
            dlg.Text = LocalResources.GetString("DLG_ContConflictTitle");

            dlg.msg.Text = String.Format(msgBody, name);
           
            if (HostApplicationServices.Current == null)
                dlg.ShowDialog();
            else
                Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(
                    Autodesk.AutoCAD.ApplicationServices.Application.MainWindow.Handle,
                    dlg);

            return dlg.DlgResult;
        }

        #endregion

        #region Dialog event handlers
        
        private void rename_Click(Object sender, EventArgs e)
        {
            this.mResult = DialogResults.Rename;
        }

       
        private void replace_Click(Object sender, EventArgs e)
        {
            this.mResult = DialogResults.Replace;
        }

        
        private void replaceall_Click(Object sender, EventArgs e)
        {
            this.mResult = DialogResults.ReplaceAll;
        }

        
        private void renameAll_Click(Object sender, EventArgs e)
        {
            this.mResult = DialogResults.RenameAll;
        }

       
        private void cancelButton_Click(Object sender, EventArgs e)
        {
            this.mResult = DialogResults.Cancel;
        }
        #endregion

        /// <summary>
        /// Cancel is fixed at 0 so that it is the default value of an unset field.
        /// </summary>
        public enum DialogResults : int
        {
            Cancel = 0,
            Rename,
            RenameAll,
            Replace,
            ReplaceAll,
        }
    }
}
