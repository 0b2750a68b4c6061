/*
 * Lets the user edit a file path, either by typing it in a text box or by picking it from a
 * Windows Forms open or save dialog. A FileUIEditorParametersAttribute on the edited property
 * picks the dialog kind, filter, title and whether the path is checked. A typed path is checked
 * when the box's file-name handler runs: the code may ask before overwriting a file, or report a
 * missing file, and then revert to the last accepted value. propValue holds that last accepted
 * path. Every accepted change, typed or browsed, raises OnPropertyValueChanged with the property
 * and the new path.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Gis.Map.Workflow.Services;
using Autodesk.Gis.Map.Workflow.Resource;
using System.IO;
using WinForm = System.Windows.Forms;

namespace Autodesk.Gis.Map.Workflow.ComponentModel.UITypeEditors
{
    public partial class FileEditor : UserControl, IUITypeEditorControl
    {
        private object propValue;
        private PropertyInfo propInfo;
        /// <summary>
        /// Fallback filter, title and open mode for the browse dialog, used while the property
        /// carries no FileUIEditorParametersAttribute; once a browse finds the attribute, it
        /// replaces these for good.
        /// </summary>
        private FileUIEditorParametersAttribute settings = new FileUIEditorParametersAttribute(LocalizedStrings.GetString("AllFile"), LocalizedStrings.GetString("Open"), false);

        #region IUITypeEditorControl Members

        public event PropertyValueChangeHandler OnPropertyValueChanged;

        public System.Windows.UIElement KeyboardShortcutTarget
        {
            get
            {
                return txtFileName;
            }
        }

        public object PropertyValue
        {
            get
            {
                return propValue;
            }
        }

        #endregion

        public FileEditor(PropertyInfo propInfo, object propValue)
        {
            InitializeComponent();
            this.propValue = propValue;
            this.propInfo = propInfo;

            if (propValue != null)
            {
                // Only a non-null starting value fills the box, so a null value leaves it empty.
                this.txtFileName.Text = ReflectionUtils.GetPropertyValue(propValue);
            }
            // The tooltip is shown only while the box holds text; OnTextChanged keeps this true
            // after each edit.
            System.Windows.Controls.ToolTipService.SetIsEnabled(txtFileName, !string.IsNullOrEmpty(txtFileName.Text));
        }
        /// <summary>
        /// Undoes a rejected entry: puts back the last accepted path when it is a non-empty string,
        /// and otherwise clears the box.
        /// </summary>
        private void restorePreviousFileName()
        {
            string savedFileName = propValue as string;
            if (!string.IsNullOrEmpty(savedFileName))
            {
                this.txtFileName.Text = savedFileName;
            }
            else
            {
                this.txtFileName.Text = string.Empty;
            }
        }
   
        private void OnFileNameChanged(object sender, RoutedEventArgs e)
        {
            // Without the attribute, or with CheckFileExists off, any text, even empty, is
            // accepted as is.
            FileUIEditorParametersAttribute fuitpa = ReflectionUtils.GetAttribute<FileUIEditorParametersAttribute>(this.propInfo);
            bool bFileExists = true;
            if (fuitpa != null && fuitpa.CheckFileExists)
            {
                // Save mode asks only when all four hold: there is a previous path, the new text
                // is non-empty, the two differ and the new file already exists. Answering No
                // reverts; in every other case the text is accepted.
                if (fuitpa.IsSave)
                {
                    string savedFileName = this.propValue as string;
                    if (!string.IsNullOrEmpty(savedFileName) && !string.IsNullOrEmpty(this.txtFileName.Text) && savedFileName != this.txtFileName.Text)
                    {
                        if (System.IO.File.Exists(this.txtFileName.Text) == true)
                        {
                            WinForm.DialogResult res = WinForm.MessageBox.Show(String.Concat(this.txtFileName.Text, LocalizedStrings.GetString("FileExistingWarning")),
                                                                              LocalizedStrings.GetString("FileExistsCaption"),
                                                                              WinForm.MessageBoxButtons.YesNo);
                            if (WinForm.DialogResult.No == res)
                            {
                                //err dialogue and restore previous filename
                                bFileExists = false;
                            }

                        }
                    }
                }
                else
                {
                    // Open mode rejects a non-empty path that names no existing file, shows an
                    // error, then reverts. An empty path passes.
                    if (!string.IsNullOrEmpty(this.txtFileName.Text) && !System.IO.File.Exists(this.txtFileName.Text))
                    {
                        WinForm.MessageBox.Show(string.Format(LocalizedStrings.GetString("FileDoesntExistText"), this.txtFileName.Text),
                                                LocalizedStrings.GetString("FileDoesntExistCaption"));
                        bFileExists = false;
                    }
                }
            }

            // bFileExists really means "accept the entry". When true, the text becomes the new
            // value and listeners hear of it; when false, the box goes back to the old value and
            // no event fires.
            if (bFileExists == true)
            {
                this.propValue = this.txtFileName.Text;
                if (this.OnPropertyValueChanged != null)
                {
                    this.OnPropertyValueChanged(this, new PropertyEventArgs(this.propInfo, this.propValue));
                }
            }
            else
            {
                restorePreviousFileName();
            }
        }

        private void OnTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            System.Windows.Controls.ToolTipService.SetIsEnabled(txtFileName, !string.IsNullOrEmpty(txtFileName.Text));
        }

        public void OnBrowseButtonClicked(object sender, RoutedEventArgs e)
        {
            // The attribute is read again on each click, so the dialog always follows the
            // property's current metadata.
            FileUIEditorParametersAttribute fuitpa = ReflectionUtils.GetAttribute<FileUIEditorParametersAttribute>(this.propInfo);
            if (fuitpa != null)
            {
                this.settings = fuitpa;
            }

            WinForm.FileDialog fileDialog = null;
            if (fuitpa != null && fuitpa.IsSave)
            {
                fileDialog = new WinForm.SaveFileDialog();
            }
            else
            {
                // The open dialog refuses names of files that do not exist, matching the check
                // OnFileNameChanged makes on typed paths.
                fileDialog = new WinForm.OpenFileDialog();
                (fileDialog as WinForm.OpenFileDialog).CheckFileExists = true;
            }

            // Pre-selects the current value only when it names an existing file. Exceptions from
            // FileInfo, such as a path with invalid characters, are swallowed, so the dialog
            // simply opens with no name.
            if (this.propValue != null)
            {
                try
                {
                    FileInfo fInfo = new FileInfo(this.propValue.ToString());
                    if (fInfo.Exists)
                    {
                        fileDialog.FileName = this.propValue.ToString();
                    }
                }
                catch (System.Exception)
                {
                }
            }

            fileDialog.Filter = this.settings.Filter;
            fileDialog.Title = this.settings.Title;

            // Cancelling changes nothing. On OK the value and the text are both set before the
            // event fires, so listeners and the box agree.
            if (WinForm.DialogResult.OK == fileDialog.ShowDialog())
            {
                this.propValue = fileDialog.FileName;
                this.txtFileName.Text = fileDialog.FileName;

                if (OnPropertyValueChanged != null)
                {
                    OnPropertyValueChanged(this, new PropertyEventArgs(this.propInfo, this.propValue));
                }
            }
        }
    }
}
