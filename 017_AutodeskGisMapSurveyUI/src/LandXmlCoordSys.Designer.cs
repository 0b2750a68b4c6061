namespace Autodesk.Gis.Map.Survey.UI
{
    partial class LandXmlCoordSys
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.gbCoordSys = new System.Windows.Forms.GroupBox();
            this.cboCoordSys = new System.Windows.Forms.ComboBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblCode = new System.Windows.Forms.Label();
            this.btnEditCoordSys = new System.Windows.Forms.Button();
            this.lblInfoLandXmlCS = new System.Windows.Forms.Label();
            this.gbLandXmlCs = new System.Windows.Forms.GroupBox();
            this.pgLandXmlCoordSys = new System.Windows.Forms.PropertyGrid();
            this.imgWarning = new System.Windows.Forms.PictureBox();
            this.gbCoordSys.SuspendLayout();
            this.gbLandXmlCs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgWarning)).BeginInit();
            this.SuspendLayout();
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHelp.Location = new System.Drawing.Point(399, 356);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(75, 23);
            this.btnHelp.TabIndex = 14;
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(318, 356);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Enabled = false;
            this.btnOk.Location = new System.Drawing.Point(237, 356);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 12;
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // gbCoordSys
            // 
            this.gbCoordSys.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbCoordSys.Controls.Add(this.cboCoordSys);
            this.gbCoordSys.Controls.Add(this.lblDescription);
            this.gbCoordSys.Controls.Add(this.lblCode);
            this.gbCoordSys.Controls.Add(this.btnEditCoordSys);
            this.gbCoordSys.Location = new System.Drawing.Point(41, 262);
            this.gbCoordSys.Name = "gbCoordSys";
            this.gbCoordSys.Size = new System.Drawing.Size(433, 85);
            this.gbCoordSys.TabIndex = 11;
            this.gbCoordSys.TabStop = false;
            // 
            // cboCoordSys
            // 
            this.cboCoordSys.FormattingEnabled = true;
            this.cboCoordSys.Location = new System.Drawing.Point(15, 39);
            this.cboCoordSys.Name = "cboCoordSys";
            this.cboCoordSys.Size = new System.Drawing.Size(135, 21);
            this.cboCoordSys.TabIndex = 4;
            this.cboCoordSys.SelectedIndexChanged += new System.EventHandler(this.cboCoordSys_SelectedIndexChanged);
            this.cboCoordSys.Leave += new System.EventHandler(this.cboCoordSys_Leave);
            this.cboCoordSys.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cboCoordSys_KeyPress);
            this.cboCoordSys.TextUpdate += new System.EventHandler(this.cboCoordSys_TextUpdate);
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDescription.Location = new System.Drawing.Point(189, 15);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(231, 61);
            this.lblDescription.TabIndex = 3;
            this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCode
            // 
            this.lblCode.AutoSize = true;
            this.lblCode.Location = new System.Drawing.Point(12, 20);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(0, 13);
            this.lblCode.TabIndex = 2;
            // 
            // btnEditCoordSys
            // 
            this.btnEditCoordSys.Image = global::AcMapSurvey.Properties.Resources.CoordSys;
            this.btnEditCoordSys.Location = new System.Drawing.Point(153, 39);
            this.btnEditCoordSys.Name = "btnEditCoordSys";
            this.btnEditCoordSys.Size = new System.Drawing.Size(30, 23);
            this.btnEditCoordSys.TabIndex = 0;
            this.btnEditCoordSys.UseVisualStyleBackColor = true;
            this.btnEditCoordSys.Click += new System.EventHandler(this.btnEditCoordSys_Click);
            // 
            // lblInfoLandXmlCS
            // 
            this.lblInfoLandXmlCS.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfoLandXmlCS.Location = new System.Drawing.Point(56, 9);
            this.lblInfoLandXmlCS.Name = "lblInfoLandXmlCS";
            this.lblInfoLandXmlCS.Size = new System.Drawing.Size(418, 64);
            this.lblInfoLandXmlCS.TabIndex = 15;
            this.lblInfoLandXmlCS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gbLandXmlCs
            // 
            this.gbLandXmlCs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbLandXmlCs.Controls.Add(this.pgLandXmlCoordSys);
            this.gbLandXmlCs.Location = new System.Drawing.Point(44, 76);
            this.gbLandXmlCs.Name = "gbLandXmlCs";
            this.gbLandXmlCs.Size = new System.Drawing.Size(430, 180);
            this.gbLandXmlCs.TabIndex = 16;
            this.gbLandXmlCs.TabStop = false;
            // 
            // pgLandXmlCoordSys
            // 
            this.pgLandXmlCoordSys.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pgLandXmlCoordSys.CommandsVisibleIfAvailable = false;
            this.pgLandXmlCoordSys.HelpVisible = false;
            this.pgLandXmlCoordSys.Location = new System.Drawing.Point(12, 19);
            this.pgLandXmlCoordSys.Name = "pgLandXmlCoordSys";
            this.pgLandXmlCoordSys.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.pgLandXmlCoordSys.Size = new System.Drawing.Size(405, 149);
            this.pgLandXmlCoordSys.TabIndex = 0;
            this.pgLandXmlCoordSys.ToolbarVisible = false;
            // 
            // imgWarning
            // 
            this.imgWarning.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.imgWarning.Image = global::AcMapSurvey.Properties.Resources.warning.ToBitmap();
            this.imgWarning.Location = new System.Drawing.Point(10, 18);
            this.imgWarning.Name = "imgWarning";
            this.imgWarning.Size = new System.Drawing.Size(40, 39);
            this.imgWarning.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.imgWarning.TabIndex = 17;
            this.imgWarning.TabStop = false;
            // 
            // LandXmlCoordSys
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(486, 386);
            this.Controls.Add(this.imgWarning);
            this.Controls.Add(this.gbLandXmlCs);
            this.Controls.Add(this.lblInfoLandXmlCS);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.gbCoordSys);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(494, 420);
            this.Name = "LandXmlCoordSys";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LandXML Coordinate System";
            this.Load += new System.EventHandler(this.LandXmlCoordSys_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LandXmlCoordSys_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.LandXmlCoordSys_HelpRequested);
            this.gbCoordSys.ResumeLayout(false);
            this.gbCoordSys.PerformLayout();
            this.gbLandXmlCs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imgWarning)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.GroupBox gbCoordSys;
        private System.Windows.Forms.Button btnEditCoordSys;
        private System.Windows.Forms.Label lblInfoLandXmlCS;
        private System.Windows.Forms.GroupBox gbLandXmlCs;
        private System.Windows.Forms.PictureBox imgWarning;
        private System.Windows.Forms.PropertyGrid pgLandXmlCoordSys;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblCode;
        private System.Windows.Forms.ComboBox cboCoordSys;
    }
}
