/*
 * Provides a modal dialog that shows XML in an embedded web browser, plus a property-grid editor
 * that declares a modal editing style. SetXMLDocument passes its string to WebBrowser.Navigate, so
 * the string is loaded as an address, not shown as literal XML text. OK sets the dialog result and
 * closes the form; Cancel returns Cancel through its DialogResult setting.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;

namespace Autodesk.Map.MapDebugger.GWSVIEWER 
{
	public class XMLViewerForm : System.Windows.Forms.Form
	{
        private Button btnCancel;
        private Button btnOK;
        private WebBrowser xmlBrowser;
        /// <summary>
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.Container components = null;

		public XMLViewerForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        void LocalDispose()
        {
            // InitializeComponent never assigns components, so this guard skips disposal while it
            // is still null.
            if (components != null) 
            {
                components.Dispose();
            }
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
		{
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.xmlBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(570, 644);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(489, 644);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // xmlBrowser
            // 
            this.xmlBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.xmlBrowser.Location = new System.Drawing.Point(-1, 2);
            this.xmlBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.xmlBrowser.Name = "xmlBrowser";
            this.xmlBrowser.Size = new System.Drawing.Size(646, 631);
            this.xmlBrowser.TabIndex = 5;
            // 
            // XMLViewerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(649, 674);
            this.Controls.Add(this.xmlBrowser);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Name = "XMLViewerForm";
            this.Text = "XMLViewerForm";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        public void SetXMLDocument(string strXML)
        {
            xmlBrowser.Navigate(strXML);
        }

		#region Event Handlers
     
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult before closing lets a ShowDialog caller read OK.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void textXML_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void HTMLEditorForm_Load(object sender, System.EventArgs e)
		{
		
		}
		#endregion

        protected override void Dispose(bool disposing)
        {

            if (disposing)
            {
                 // The finally block makes the base Form dispose its controls even if freeing
                 // components throws.
                 try
                 {
                    LocalDispose();
                 }
                 finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                // Use this code to free per instance unmanaged
                // resources when the Dispose() method has not 
                // been called.
                base.Dispose(false);
            }

        }
    }

    /*
     * The class used to wrap the XML viewer for the property instead
     * of the serial list.
     */
    public class XMLViewer : System.Drawing.Design.UITypeEditor
    {
   
        // Allow this demanded permission only
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {

          // Modal makes the property grid show an ellipsis button that opens a dialog, instead of
          // a drop-down list.
          UITypeEditorEditStyle NewStyle =  UITypeEditorEditStyle.Modal;
          return NewStyle ;

        }
    }
}
