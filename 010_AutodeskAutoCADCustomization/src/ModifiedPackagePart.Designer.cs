namespace Autodesk.AutoCAD.Customization
{
    partial class ModifiedPackagePart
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.header_checkbox = new System.Windows.Forms.CheckBox();
            this.worksapce_checkbox = new System.Windows.Forms.CheckBox();
            this.macro_checkbox = new System.Windows.Forms.CheckBox();
            this.accelerator_checkbox = new System.Windows.Forms.CheckBox();
            this.digitizer_checkbox = new System.Windows.Forms.CheckBox();
            this.doubleClick_checkbox = new System.Windows.Forms.CheckBox();
            this.imageMenu_checkbox = new System.Windows.Forms.CheckBox();
            this.mouseButton_checkbox = new System.Windows.Forms.CheckBox();
            this.override_checkbox = new System.Windows.Forms.CheckBox();
            this.panelSet_checkbox = new System.Windows.Forms.CheckBox();
            this.popMenu_checkbox = new System.Windows.Forms.CheckBox();
            this.qat_checkbox = new System.Windows.Forms.CheckBox();
            this.qp_checkbox = new System.Windows.Forms.CheckBox();
            this.ribbon_checkbox = new System.Windows.Forms.CheckBox();
            this.rt_checkbox = new System.Windows.Forms.CheckBox();
            this.screenMenu_checkbox = new System.Windows.Forms.CheckBox();
            this.tabletMenu_checkbox = new System.Windows.Forms.CheckBox();
            this.toobar_checkbox = new System.Windows.Forms.CheckBox();
            this.toolPanel_checkbox = new System.Windows.Forms.CheckBox();
            this.OKButton = new System.Windows.Forms.Button();
            this.lspFiles_checkbox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // header_checkbox
            // 
            this.header_checkbox.AutoSize = true;
            this.header_checkbox.Enabled = false;
            this.header_checkbox.Location = new System.Drawing.Point(30, 28);
            this.header_checkbox.Name = "header_checkbox";
            this.header_checkbox.Size = new System.Drawing.Size(61, 17);
            this.header_checkbox.TabIndex = 0;
            this.header_checkbox.Text = "Header";
            this.header_checkbox.UseVisualStyleBackColor = true;
            // 
            // worksapce_checkbox
            // 
            this.worksapce_checkbox.AutoSize = true;
            this.worksapce_checkbox.Enabled = false;
            this.worksapce_checkbox.Location = new System.Drawing.Point(30, 51);
            this.worksapce_checkbox.Name = "worksapce_checkbox";
            this.worksapce_checkbox.Size = new System.Drawing.Size(86, 17);
            this.worksapce_checkbox.TabIndex = 0;
            this.worksapce_checkbox.Text = "Workspaces";
            this.worksapce_checkbox.UseVisualStyleBackColor = true;
            // 
            // macro_checkbox
            // 
            this.macro_checkbox.AutoSize = true;
            this.macro_checkbox.Enabled = false;
            this.macro_checkbox.Location = new System.Drawing.Point(30, 74);
            this.macro_checkbox.Name = "macro_checkbox";
            this.macro_checkbox.Size = new System.Drawing.Size(61, 17);
            this.macro_checkbox.TabIndex = 0;
            this.macro_checkbox.Text = "Macros";
            this.macro_checkbox.UseVisualStyleBackColor = true;
            // 
            // accelerator_checkbox
            // 
            this.accelerator_checkbox.AutoSize = true;
            this.accelerator_checkbox.Enabled = false;
            this.accelerator_checkbox.Location = new System.Drawing.Point(30, 97);
            this.accelerator_checkbox.Name = "accelerator_checkbox";
            this.accelerator_checkbox.Size = new System.Drawing.Size(85, 17);
            this.accelerator_checkbox.TabIndex = 0;
            this.accelerator_checkbox.Text = "Accelerators";
            this.accelerator_checkbox.UseVisualStyleBackColor = true;
            // 
            // digitizer_checkbox
            // 
            this.digitizer_checkbox.AutoSize = true;
            this.digitizer_checkbox.Enabled = false;
            this.digitizer_checkbox.Location = new System.Drawing.Point(30, 120);
            this.digitizer_checkbox.Name = "digitizer_checkbox";
            this.digitizer_checkbox.Size = new System.Drawing.Size(102, 17);
            this.digitizer_checkbox.TabIndex = 0;
            this.digitizer_checkbox.Text = "Digitizer Buttons";
            this.digitizer_checkbox.UseVisualStyleBackColor = true;
            // 
            // doubleClick_checkbox
            // 
            this.doubleClick_checkbox.AutoSize = true;
            this.doubleClick_checkbox.Enabled = false;
            this.doubleClick_checkbox.Location = new System.Drawing.Point(30, 143);
            this.doubleClick_checkbox.Name = "doubleClick_checkbox";
            this.doubleClick_checkbox.Size = new System.Drawing.Size(86, 17);
            this.doubleClick_checkbox.TabIndex = 0;
            this.doubleClick_checkbox.Text = "Double Click";
            this.doubleClick_checkbox.UseVisualStyleBackColor = true;
            // 
            // imageMenu_checkbox
            // 
            this.imageMenu_checkbox.AutoSize = true;
            this.imageMenu_checkbox.Enabled = false;
            this.imageMenu_checkbox.Location = new System.Drawing.Point(30, 166);
            this.imageMenu_checkbox.Name = "imageMenu_checkbox";
            this.imageMenu_checkbox.Size = new System.Drawing.Size(90, 17);
            this.imageMenu_checkbox.TabIndex = 0;
            this.imageMenu_checkbox.Text = "Image Menus";
            this.imageMenu_checkbox.UseVisualStyleBackColor = true;
            // 
            // mouseButton_checkbox
            // 
            this.mouseButton_checkbox.AutoSize = true;
            this.mouseButton_checkbox.Enabled = false;
            this.mouseButton_checkbox.Location = new System.Drawing.Point(30, 189);
            this.mouseButton_checkbox.Name = "mouseButton_checkbox";
            this.mouseButton_checkbox.Size = new System.Drawing.Size(97, 17);
            this.mouseButton_checkbox.TabIndex = 0;
            this.mouseButton_checkbox.Text = "Mouse Buttons";
            this.mouseButton_checkbox.UseVisualStyleBackColor = true;
            // 
            // override_checkbox
            // 
            this.override_checkbox.AutoSize = true;
            this.override_checkbox.Enabled = false;
            this.override_checkbox.Location = new System.Drawing.Point(30, 212);
            this.override_checkbox.Name = "override_checkbox";
            this.override_checkbox.Size = new System.Drawing.Size(66, 17);
            this.override_checkbox.TabIndex = 0;
            this.override_checkbox.Text = "Override";
            this.override_checkbox.UseVisualStyleBackColor = true;
            // 
            // panelSet_checkbox
            // 
            this.panelSet_checkbox.AutoSize = true;
            this.panelSet_checkbox.Enabled = false;
            this.panelSet_checkbox.Location = new System.Drawing.Point(30, 235);
            this.panelSet_checkbox.Name = "panelSet_checkbox";
            this.panelSet_checkbox.Size = new System.Drawing.Size(77, 17);
            this.panelSet_checkbox.TabIndex = 0;
            this.panelSet_checkbox.Text = "Panel Sets";
            this.panelSet_checkbox.UseVisualStyleBackColor = true;
            // 
            // popMenu_checkbox
            // 
            this.popMenu_checkbox.AutoSize = true;
            this.popMenu_checkbox.Enabled = false;
            this.popMenu_checkbox.Location = new System.Drawing.Point(148, 28);
            this.popMenu_checkbox.Name = "popMenu_checkbox";
            this.popMenu_checkbox.Size = new System.Drawing.Size(80, 17);
            this.popMenu_checkbox.TabIndex = 0;
            this.popMenu_checkbox.Text = "Pop Menus";
            this.popMenu_checkbox.UseVisualStyleBackColor = true;
            // 
            // qat_checkbox
            // 
            this.qat_checkbox.AutoSize = true;
            this.qat_checkbox.Enabled = false;
            this.qat_checkbox.Location = new System.Drawing.Point(148, 51);
            this.qat_checkbox.Name = "qat_checkbox";
            this.qat_checkbox.Size = new System.Drawing.Size(136, 17);
            this.qat_checkbox.TabIndex = 0;
            this.qat_checkbox.Text = "Quick Access Toolbars";
            this.qat_checkbox.UseVisualStyleBackColor = true;
            // 
            // qp_checkbox
            // 
            this.qp_checkbox.AutoSize = true;
            this.qp_checkbox.Enabled = false;
            this.qp_checkbox.Location = new System.Drawing.Point(148, 74);
            this.qp_checkbox.Name = "qp_checkbox";
            this.qp_checkbox.Size = new System.Drawing.Size(104, 17);
            this.qp_checkbox.TabIndex = 0;
            this.qp_checkbox.Text = "Quick Properties";
            this.qp_checkbox.UseVisualStyleBackColor = true;
            // 
            // ribbon_checkbox
            // 
            this.ribbon_checkbox.AutoSize = true;
            this.ribbon_checkbox.Enabled = false;
            this.ribbon_checkbox.Location = new System.Drawing.Point(148, 97);
            this.ribbon_checkbox.Name = "ribbon_checkbox";
            this.ribbon_checkbox.Size = new System.Drawing.Size(60, 17);
            this.ribbon_checkbox.TabIndex = 0;
            this.ribbon_checkbox.Text = "Ribbon";
            this.ribbon_checkbox.UseVisualStyleBackColor = true;
            // 
            // rt_checkbox
            // 
            this.rt_checkbox.AutoSize = true;
            this.rt_checkbox.Enabled = false;
            this.rt_checkbox.Location = new System.Drawing.Point(148, 120);
            this.rt_checkbox.Name = "rt_checkbox";
            this.rt_checkbox.Size = new System.Drawing.Size(105, 17);
            this.rt_checkbox.TabIndex = 0;
            this.rt_checkbox.Text = "Rollover Tooltips";
            this.rt_checkbox.UseVisualStyleBackColor = true;
            // 
            // screenMenu_checkbox
            // 
            this.screenMenu_checkbox.AutoSize = true;
            this.screenMenu_checkbox.Enabled = false;
            this.screenMenu_checkbox.Location = new System.Drawing.Point(148, 143);
            this.screenMenu_checkbox.Name = "screenMenu_checkbox";
            this.screenMenu_checkbox.Size = new System.Drawing.Size(95, 17);
            this.screenMenu_checkbox.TabIndex = 0;
            this.screenMenu_checkbox.Text = "Screen Menus";
            this.screenMenu_checkbox.UseVisualStyleBackColor = true;
            // 
            // tabletMenu_checkbox
            // 
            this.tabletMenu_checkbox.AutoSize = true;
            this.tabletMenu_checkbox.Enabled = false;
            this.tabletMenu_checkbox.Location = new System.Drawing.Point(148, 166);
            this.tabletMenu_checkbox.Name = "tabletMenu_checkbox";
            this.tabletMenu_checkbox.Size = new System.Drawing.Size(91, 17);
            this.tabletMenu_checkbox.TabIndex = 0;
            this.tabletMenu_checkbox.Text = "Tablet Menus";
            this.tabletMenu_checkbox.UseVisualStyleBackColor = true;
            // 
            // toobar_checkbox
            // 
            this.toobar_checkbox.AutoSize = true;
            this.toobar_checkbox.Enabled = false;
            this.toobar_checkbox.Location = new System.Drawing.Point(148, 189);
            this.toobar_checkbox.Name = "toobar_checkbox";
            this.toobar_checkbox.Size = new System.Drawing.Size(67, 17);
            this.toobar_checkbox.TabIndex = 0;
            this.toobar_checkbox.Text = "Toolbars";
            this.toobar_checkbox.UseVisualStyleBackColor = true;
            // 
            // toolPanel_checkbox
            // 
            this.toolPanel_checkbox.AutoSize = true;
            this.toolPanel_checkbox.Enabled = false;
            this.toolPanel_checkbox.Location = new System.Drawing.Point(148, 212);
            this.toolPanel_checkbox.Name = "toolPanel_checkbox";
            this.toolPanel_checkbox.Size = new System.Drawing.Size(82, 17);
            this.toolPanel_checkbox.TabIndex = 0;
            this.toolPanel_checkbox.Text = "Tool Panels";
            this.toolPanel_checkbox.UseVisualStyleBackColor = true;
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(100, 276);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 1;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // lspFiles_checkbox
            // 
            this.lspFiles_checkbox.AutoSize = true;
            this.lspFiles_checkbox.Enabled = false;
            this.lspFiles_checkbox.Location = new System.Drawing.Point(148, 235);
            this.lspFiles_checkbox.Name = "lspFiles_checkbox";
            this.lspFiles_checkbox.Size = new System.Drawing.Size(69, 17);
            this.lspFiles_checkbox.TabIndex = 0;
            this.lspFiles_checkbox.Text = "Lisp Files";
            this.lspFiles_checkbox.UseVisualStyleBackColor = true;
            // 
            // ModifiedPackagePart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 325);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.lspFiles_checkbox);
            this.Controls.Add(this.toolPanel_checkbox);
            this.Controls.Add(this.toobar_checkbox);
            this.Controls.Add(this.tabletMenu_checkbox);
            this.Controls.Add(this.screenMenu_checkbox);
            this.Controls.Add(this.rt_checkbox);
            this.Controls.Add(this.ribbon_checkbox);
            this.Controls.Add(this.qp_checkbox);
            this.Controls.Add(this.qat_checkbox);
            this.Controls.Add(this.popMenu_checkbox);
            this.Controls.Add(this.panelSet_checkbox);
            this.Controls.Add(this.override_checkbox);
            this.Controls.Add(this.mouseButton_checkbox);
            this.Controls.Add(this.imageMenu_checkbox);
            this.Controls.Add(this.doubleClick_checkbox);
            this.Controls.Add(this.digitizer_checkbox);
            this.Controls.Add(this.accelerator_checkbox);
            this.Controls.Add(this.macro_checkbox);
            this.Controls.Add(this.worksapce_checkbox);
            this.Controls.Add(this.header_checkbox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModifiedPackagePart";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ModifiedPackagePart";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox header_checkbox;
        private System.Windows.Forms.CheckBox worksapce_checkbox;
        private System.Windows.Forms.CheckBox macro_checkbox;
        private System.Windows.Forms.CheckBox accelerator_checkbox;
        private System.Windows.Forms.CheckBox digitizer_checkbox;
        private System.Windows.Forms.CheckBox doubleClick_checkbox;
        private System.Windows.Forms.CheckBox imageMenu_checkbox;
        private System.Windows.Forms.CheckBox mouseButton_checkbox;
        private System.Windows.Forms.CheckBox override_checkbox;
        private System.Windows.Forms.CheckBox panelSet_checkbox;
        private System.Windows.Forms.CheckBox popMenu_checkbox;
        private System.Windows.Forms.CheckBox qat_checkbox;
        private System.Windows.Forms.CheckBox qp_checkbox;
        private System.Windows.Forms.CheckBox ribbon_checkbox;
        private System.Windows.Forms.CheckBox rt_checkbox;
        private System.Windows.Forms.CheckBox screenMenu_checkbox;
        private System.Windows.Forms.CheckBox tabletMenu_checkbox;
        private System.Windows.Forms.CheckBox toobar_checkbox;
        private System.Windows.Forms.CheckBox toolPanel_checkbox;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.CheckBox lspFiles_checkbox;
    }
}
