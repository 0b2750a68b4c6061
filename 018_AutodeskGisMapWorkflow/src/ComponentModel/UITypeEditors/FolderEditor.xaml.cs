/*
 * Provides a property-grid editor for a folder path. FolderUIEditor builds a FolderEditor control
 * and routes keyboard shortcuts to its text box. BindableFolderUIEditor differs only in reporting
 * Bindable. FolderEditor keeps the last accepted path in propValue and raises
 * OnPropertyValueChanged whenever a path is accepted, whether from the text box or from the folder
 * browser. A typed path that replaces a different non-empty path must name an existing directory;
 * otherwise the user is warned and the text reverts. The text box tooltip is enabled only while
 * the box holds text.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Forms;

using Autodesk.Gis.Map.Workflow.Resource;
using Autodesk.Gis.Map.Workflow.Services;

namespace Autodesk.Gis.Map.Workflow.ComponentModel.UITypeEditors
{
    public class FolderUIEditor : UITypeEditor
    {
        public FolderUIEditor() : base()
        { }
        protected override void CreateControl(System.Reflection.PropertyInfo propInfo, object value)
        {
            // The base class's PropertyInfo and PropertyValue are passed, not the method
            // parameters. The control is kept in editor so KeyboardShortcutTarget can cast it
            // back.
            editor = new FolderEditor(PropertyInfo, PropertyValue);
        }
        public override UIElement KeyboardShortcutTarget
        {
            get
            {
                // This returns the text box of the control built in CreateControl, so shortcuts
                // land on the path field.
                return (editor as FolderEditor).KeyboardShortcutTarget;
            }
        }
    }

    public class BindableFolderUIEditor : FolderUIEditor
    {
        public BindableFolderUIEditor() : base()
        { }
        public override bool Bindable
        {
            get
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Interaction logic for FolderEditor.xaml
    /// </summary>
    public partial class FolderEditor : System.Windows.Controls.UserControl, IUITypeEditorControl
    {
        public event PropertyValueChangeHandler OnPropertyValueChanged;
        public UIElement KeyboardShortcutTarget
        {
            get
            {
                return txtFolderName;
            }
        }
        /// <summary>
        /// This holds the last accepted value. Comparison and restore read it only through as
        /// string, so a starting value that is not a string counts as empty there.
        /// </summary>
        private object propValue;
        private System.Reflection.PropertyInfo propInfo;

        public object PropertyValue
        {
            get
            {
                return propValue;
            }
        }
        public FolderEditor(System.Reflection.PropertyInfo propInfo, object propValue)
        {
            InitializeComponent();
            this.propValue = propValue;
            this.propInfo = propInfo;
            if (propValue != null)
            {
                // The box shows text obtained through ReflectionUtils, while propValue keeps the
                // raw incoming object.
                txtFolderName.Text = ReflectionUtils.GetPropertyValue(propValue);
            }
            // The tooltip starts enabled only when there is text, the same rule OnTextChanged
            // applies afterwards.
            ToolTipService.SetIsEnabled(txtFolderName, !String.IsNullOrEmpty(txtFolderName.Text));
        }
        private void restorePreviousFolderName()
        {
            // The box reverts to propValue when that is a non-empty string; otherwise it is
            // cleared.
            string prevName = propValue as string;
            if (!string.IsNullOrEmpty(prevName))
            {
                txtFolderName.Text = prevName;
            }
            else
            {
                txtFolderName.Text = string.Empty;
            }
        }
        private void OnFolderNameChanged(object sender, RoutedEventArgs e)
        {
            bool updateRequired = true;
            string prevName = propValue as string;

            // Existence is checked only when the old and new paths are both non-empty and differ.
            // A first entry, a cleared box or an unchanged path is accepted without touching the
            // disk. For example, with a previous value of C:\Data and a typed path C:\Missing that
            // does not exist, a message appears and the box reverts to C:\Data.
            if ((!string.IsNullOrEmpty(prevName)) && !string.IsNullOrEmpty(txtFolderName.Text) && (prevName != txtFolderName.Text))
            {
                if ((!string.IsNullOrEmpty(txtFolderName.Text))
                     && (!string.IsNullOrEmpty(txtFolderName.Text))
                     && (!System.IO.Directory.Exists(txtFolderName.Text)))
                {
                    //alert user that the folder doesn't exist..
                    System.Windows.Forms.MessageBox.Show(string.Format(LocalizedStrings.GetString("FolderDoesntExistText"), txtFolderName.Text), LocalizedStrings.GetString("FolderDoesntExistCaption"));
                    updateRequired = false;
                }
            }

            if (updateRequired)
            {
                // Acceptance stores the typed text, including an empty string. Listeners are
                // notified even when the text did not change.
                propValue = txtFolderName.Text;
                if (OnPropertyValueChanged != null)
                {
                    OnPropertyValueChanged(this, new PropertyEventArgs(propInfo, propValue));
                }
            }
            else
            {
                restorePreviousFolderName();
            }
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            ToolTipService.SetIsEnabled(txtFolderName, !String.IsNullOrEmpty(txtFolderName.Text));
        }

        public void OnBrowseButtonClicked(object sender, RoutedEventArgs e)
        {
            // The dialog opens at the current value when there is one. A chosen path is accepted
            // without the existence check used for typed paths.
            FolderBrowserDialog fileDlg = new FolderBrowserDialog();
            if (this.propValue != null)
            {
                fileDlg.SelectedPath = this.propValue.ToString();
            }
            fileDlg.ShowNewFolderButton = true;
            fileDlg.Description = LocalizedStrings.GetString("FolderDescription");

            if (DialogResult.OK == fileDlg.ShowDialog())
            {
                propValue = fileDlg.SelectedPath;
                // propValue is set before the text, so the stored value and the box already agree
                // when listeners are notified.
                txtFolderName.Text = fileDlg.SelectedPath;
                if (OnPropertyValueChanged != null)
                {
                    OnPropertyValueChanged(this, new PropertyEventArgs(this.propInfo, this.propValue));
                }
            }
        }
    }
}
