using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

using Autodesk.Gis.Map.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.Resource;
using Autodesk.Gis.Map.Workflow.Services;
using Autodesk.Gis.Map.Workflow.Services.Runtime;
using System.Workflow.ComponentModel;


namespace Autodesk.Gis.Map.Workflow.Activities
{
    internal partial class SHPConnectionParametersControl : System.Windows.Controls.UserControl, IInputEditor
    {

        /// <summary>
        /// Supplies the connect activity whose FileName property this panel edits.
        /// </summary>
        private IConnectionParametersPlugin plugin;

        /// <summary>
        /// When set, the file name comes from a workflow binding and the text box only shows its
        /// current value.
        /// </summary>
        private System.Workflow.ComponentModel.ActivityBind fileNameBind = null;

        private MapActivityBindUIEditor bindEditor;

        /// <summary>
        /// Host editor that receives property changes; it stays null until SetHost is called, and
        /// changes are not reported before then.
        /// </summary>
        private MapInputEditor parentWindow;
        public SHPConnectionParametersControl(SHPConnectionParametersPlugin plugin)
		{
            this.InitializeComponent();

            this.plugin = plugin;

            // if a running workflow instance exists disable the bind button
            if (MapWorkflowRuntimeService.GetInstance().RunningWorkflowCount > 0)
            {
                bindButton.IsEnabled = false;
            }

            // decide whether tooltips are enabled for the source file text box
            ToolTipService.SetIsEnabled(shpFileNameTextBox, !string.IsNullOrEmpty(shpFileNameTextBox.Text));
		}
        
        #region Public Properties

        public string SourceFileName
        {
            get 
            {
                return shpFileNameTextBox.Text;
            }
            set 
            {
                shpFileNameTextBox.Text = value;
            }
        }

        /// <summary>
        /// Setting a bind also refreshes the text box with the value the bind currently resolves
        /// to.
        /// </summary>
        public ActivityBind FileNameBind
        {
            get { return fileNameBind; }
            set
            {
                fileNameBind = value;
                shpFileNameTextBox.Text = ReflectionUtils.GetPropertyValue(fileNameBind);
            }
        }

        #endregion

        #region Public Methods


        /// <summary>
        /// Opens a file selection dialog for selecting new shape file target
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void shpFileNameClicked(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openDlg = new System.Windows.Forms.OpenFileDialog();
            openDlg.CheckFileExists = true;
            openDlg.Filter = LocalizedStrings.GetString("SHPFileFilter");
            openDlg.Title = LocalizedStrings.GetString("SelectSHPFile");

            if (System.Windows.Forms.DialogResult.OK == openDlg.ShowDialog())
            {
                shpFileNameTextBox.Text = openDlg.FileName;
               
                // The host is told about the new FileName so it can record the change.
                if (parentWindow != null)
                {
                    // FileName is looked up by name on the connect activity, so renaming that
                    // property would break every report from this panel.
                    PropertyInfo propInfo = ActivityHelper.GetPropertyInfo(plugin.ConnectActivity.GetType().GetProperties(), "FileName");
                    parentWindow.RecordPropertyValueChange(new PropertyEventArgs(propInfo, openDlg.FileName));
                }

                // reset the bind on the file name since the control has been edited by the user
                fileNameBind = null;
            }
           
        }

        /// <summary>
        /// Opens a folder selection dialog for selecting new shape file target
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void shpFolderClicked(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderDlg = new System.Windows.Forms.FolderBrowserDialog();
            folderDlg.Description = LocalizedStrings.GetString("SelectSHPDirectory");

            if (System.Windows.Forms.DialogResult.OK == folderDlg.ShowDialog())
            {
                shpFileNameTextBox.Text = folderDlg.SelectedPath;
                
                if (parentWindow != null)
                {
                    PropertyInfo propInfo = ActivityHelper.GetPropertyInfo(plugin.ConnectActivity.GetType().GetProperties(), "FileName");
                    parentWindow.RecordPropertyValueChange(new PropertyEventArgs(propInfo,folderDlg.SelectedPath));
                }

                // reset the bind on the file name since the control has been edited by the user
                fileNameBind = null;
            }
        }

        /// <summary>
        /// Opens the bind editor popup, seeded with the current bind name and path if there is one.
        /// </summary>
        void shpBindFileNameClicked(object sender, RoutedEventArgs e)
        {
            string bindName = string.Empty;
            string bindPath = string.Empty;
            if (fileNameBind != null)
            {
                bindName = fileNameBind.Name;
                bindPath = fileNameBind.Path;
            }

            // The editor is created once; later clicks reopen the same popup with the bind name
            // and path from its first use.
            if (bindEditor == null)
            {
                bindEditor = new MapActivityBindUIEditor(plugin.ConnectActivity, typeof(string), true, bindName, bindPath);
                bindEditor.OnValueChanged += OnBindValueChanged;
                bindEditor.StaysOpen = false;
                bindEditor.PlacementTarget = e.Source as UIElement;
            }
            bindEditor.IsOpen = true;
        }

        /// <summary>
        /// If the value that the user entered for "File Name"/"Folder" is incorrect the previously correct value is reused
        /// </summary>
        private void restorePreviousFileName()
        {
            object value = null;
            PropertyInfo propInfo = ActivityHelper.GetPropertyInfo(plugin.ConnectActivity.GetType().GetProperties(), "FileName");
            if (propInfo != null)
            {
                value = ReflectionUtils.GetPropertyValue(plugin.ConnectActivity, propInfo);
            }

            // check if the string is not null or empty and not equal to the right value
            string right_value = value as string;
            if (!string.IsNullOrEmpty(right_value) &&
                    right_value.CompareTo(shpFileNameTextBox.Text) != 0)
            {
                // restore the right value to the tool
                shpFileNameTextBox.Text = right_value;
            }
            else
            {
                shpFileNameTextBox.Text = String.Empty;
            }
        }

        #endregion

        #region Events

        // when the file name loses focus verify if the file exists, and if it doesn't, restore the previous value.
        private void OnFileNameTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            // A bound file name is not checked against the file system.
            if (fileNameBind == null)
            {
                object file_name = null;
                if (!string.IsNullOrEmpty(shpFileNameTextBox.Text))
                {
                    FileInfo fInfo = new FileInfo(shpFileNameTextBox.Text);
                    // Check if this is a directory...
                    if ((int)fInfo.Attributes != -1 && (fInfo.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                    {
                        // If this is the directory then we verify that the path exists.
                        if (!Directory.Exists(shpFileNameTextBox.Text))
                        {
                            System.Windows.Forms.MessageBox.Show(shpFileNameTextBox.Text + " " +LocalizedStrings.GetString("DirectoryDoesntExistText"), LocalizedStrings.GetString("DirectoryDoesntExistCaption"));
                            restorePreviousFileName();
                        }
                        else
                        {
                            //If the directory exists the path will be used.
                            file_name = shpFileNameTextBox.Text;
                        }
                    }
                    else if (!System.IO.File.Exists(shpFileNameTextBox.Text))
                    {
                        System.Windows.Forms.MessageBox.Show(
                            string.Format(LocalizedStrings.GetString("FileDoesntExistText"), shpFileNameTextBox.Text),
                            LocalizedStrings.GetString("FileDoesntExistCaption"));
                        restorePreviousFileName();
                    }
                    else
                    {
                        file_name = shpFileNameTextBox.Text;
                    }
                }

                // The host is told of a valid name, or of null when the text box is left empty.
                if (parentWindow != null && (file_name != null || string.IsNullOrEmpty(shpFileNameTextBox.Text)))
                {
                    PropertyInfo propInfo = ActivityHelper.GetPropertyInfo(plugin.ConnectActivity.GetType().GetProperties(), "FileName");
                    parentWindow.RecordPropertyValueChange(new PropertyEventArgs(propInfo, file_name));
                }

            }
        }


        // tooltips become disabled when we delete this text in order to see the error tooltips
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            ToolTipService.SetIsEnabled(shpFileNameTextBox, !string.IsNullOrEmpty(shpFileNameTextBox.Text));
        }

        private void OnBindValueChanged(object sender, EventArgs e)
        {
            // A new binding replaces the text with its resolved value; a plain non-empty value
            // clears any binding.
            ActivityBind temp = bindEditor.PropertyValue as ActivityBind;
            if (temp != null)
            {
                fileNameBind = temp;
                shpFileNameTextBox.Text = ReflectionUtils.GetPropertyValue(temp);
            }
            else
            {
                string file_name = ReflectionUtils.GetPropertyValue(bindEditor.PropertyValue);
                if (!string.IsNullOrEmpty(file_name))
                {
                    shpFileNameTextBox.Text = file_name;
                    fileNameBind = null;
                }
            }

            if (parentWindow != null)
            {
                PropertyInfo propInfo = ActivityHelper.GetPropertyInfo(plugin.ConnectActivity.GetType().GetProperties(), "FileName");
                // The raw editor value is passed on, which may be an ActivityBind and not a
                // string.
                parentWindow.RecordPropertyValueChange(new PropertyEventArgs(propInfo, bindEditor.PropertyValue));
            }

        }
        #endregion


        #region IInputEditor Implementation

        /// <summary>
        /// Returns the top-level control for input
        /// </summary>
        /// <returns>the top-level control for input</returns>
        public FrameworkElement GetInputControl()
        {
            return this;
        }

        /// <summary>
        /// Disables the properties in this panel from being processed
        /// </summary>
        public StringCollection ExcludeProperties
        {
            get { return new StringCollection(); }
        }

        public void SetHost(MapInputEditor inputEditor)
        {
            parentWindow = inputEditor;
        }

        #endregion
    }
}
