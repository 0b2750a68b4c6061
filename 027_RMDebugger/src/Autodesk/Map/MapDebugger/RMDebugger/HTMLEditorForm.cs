/*
 * A dialog with an XmlEditor filling the window above a bottom panel that holds OK and Cancel.
 * Callers use SetDocument before showing it and GetDocument after it closes. OK sets the dialog
 * result in its click handler, while Cancel ends the dialog through its DialogResult property.
 */
using System;

namespace Autodesk.Map.MapDebugger.RMDebugger
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml.XPath;
    using System.Xml.Xsl;
    using Autodesk.Map.MapDebugger.Common;

    public class HTMLEditorForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private XmlEditor xmlEditor1;
        private System.Windows.Forms.Panel panel1;
        private System.ComponentModel.Container components;

        public HTMLEditorForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.xmlEditor1 = new XmlEditor();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(378, 14);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(469, 14);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // xmlEditor1
            // 
            this.xmlEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xmlEditor1.IndentStyle = ICSharpCode.TextEditor.Document.IndentStyle.Auto;
            this.xmlEditor1.IsIconBarVisible = false;
            this.xmlEditor1.Location = new System.Drawing.Point(0, 0);
            this.xmlEditor1.Name = "xmlEditor1";
            this.xmlEditor1.ShowInvalidLines = false;
            this.xmlEditor1.Size = new System.Drawing.Size(556, 473);
            this.xmlEditor1.TabIndent = 3;
            this.xmlEditor1.TabIndex = 3;
            this.xmlEditor1.UseAntiAliasFont = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 473);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(556, 49);
            this.panel1.TabIndex = 4;
            // 
            // HTMLEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(556, 522);
            this.Controls.Add(this.xmlEditor1);
            this.Controls.Add(this.panel1);
            this.Name = "HTMLEditorForm";
            this.Text = "HTMLEditorForm";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The text is assigned before FormatXml is called, so FormatXml works on the new content;
        /// GetDocument later returns the editor's text after that call, not the string passed in.
        /// </summary>
        public void SetDocument(string strXML)
        {
            xmlEditor1.Text = strXML;
            xmlEditor1.FormatXml();
        }

        public string GetDocument()
        {
            string strData = xmlEditor1.Text;
            return strData;
        }

        /// <summary>
        /// Setting DialogResult ends a modal dialog, and Close also closes the form when it is
        /// shown modelessly.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }

}
