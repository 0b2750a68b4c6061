/*
 * Edits the FileName of a ConnectToFdoDataStore activity for the SDF provider, either as a literal
 * path typed or browsed to, or as an activity binding chosen from a popup. Each accepted change is
 * reported to the host MapInputEditor given by SetHost; with no host, edits only update the text
 * box. The fileNameBind field decides the mode: browsing or a literal bind value clears it, and
 * while it is set, typed text is not recorded on focus loss.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Autodesk.Gis.Map.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.Resource;
using System.Collections.Specialized;
using Autodesk.Gis.Map.Workflow.Services;
using System.Workflow.ComponentModel;
using Res = Autodesk.Gis.Map.Workflow.Resource.LocalizedStrings;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    /// <summary>
    /// Interaction logic for SdfConnectionParametersControl.xaml
    /// </summary>
    internal partial class SDFConnectionParametersControl : System.Windows.Controls.UserControl, IInputEditor
    {
        private IConnectionParametersPlugin plugin;
        private ActivityBind fileNameBind;
        private MapActivityBindUIEditor bindEditor;
        private MapInputEditor parentWindow;

        public SDFConnectionParametersControl(SDFConnectionParametersPlugin plugin)
        {
            this.InitializeComponent();
            this.plugin = plugin;
            // Binding is disabled while any workflow is running, so the file name can then only be
            // set as a literal path.
            if (Autodesk.Gis.Map.Workflow.Services.Runtime.MapWorkflowRuntimeService.GetInstance().RunningWorkflowCount > 0)
            {
                this.bindButton.IsEnabled = false;
            }
            // The tooltip is enabled only when the box has text; OnTextChanged keeps this in step.
            ToolTipService.SetIsEnabled(this.sdfFileNameTextBox, !String.IsNullOrEmpty(this.sdfFileNameTextBox.Text));
        }

        public string SourceFileName
        {
            get { return sdfFileNameTextBox.Text; }
            set { sdfFileNameTextBox.Text = value; }
        }
      
        public ActivityBind FileNameBind
        {
            get { return fileNameBind; }
            // The box shows the value the binding currently resolves to, not the binding's name or
            // path.
            set { fileNameBind = value;
            this.sdfFileNameTextBox.Text =
                Autodesk.Gis.Map.Workflow.Services.
                ReflectionUtils.GetPropertyValue(fileNameBind);
            }
        }

        private void sdfFileNameClicked(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Filter = Res.GetString("SDFFileFilter");
            dialog.Title = Res.GetString("SelectASDFFile");
            dialog.CheckFileExists = true;

            // A cancelled dialog changes nothing; with CheckFileExists, any accepted path existed
            // when it was chosen.
            if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
            {
                sdfFileNameTextBox.Text = dialog.FileName;
                if (null != parentWindow)
                {
                    System.Reflection.PropertyInfo pi = Autodesk.Gis.Map.Workflow.Services.ActivityHelper.GetPropertyInfo(plugin.ConnectActivity.GetType().GetProperties(), "FileName");
                    parentWindow.RecordPropertyValueChange(new PropertyEventArgs(pi, dialog.FileName));
                }
                // A browsed path replaces any binding, so later focus loss records the typed text
                // again.
                fileNameBind = null;
            }
        }

        
        /// <summary>
        /// Reads the activity's stored FileName through reflection. If it is non-empty and differs
        /// from the box, it is put back: stored a.sdf, typed b.sdf, box shows a.sdf. If it is empty
        /// or equals the rejected text, the box is cleared.
        /// </summary>
        private void restorePreviousFileName()
        {
            object propVal = null;
            
            System.Reflection.PropertyInfo pi = Autodesk.Gis.Map.Workflow.Services.ActivityHelper.GetPropertyInfo(plugin.ConnectActivity.GetType().GetProperties(), "FileName");
            if (null != pi)
            {
                propVal = ReflectionUtils.GetPropertyValue(plugin.ConnectActivity, pi);
            }

            string sPreviousFileName = propVal as string;
            if( !String.IsNullOrEmpty( sPreviousFileName) && (sPreviousFileName.CompareTo(sdfFileNameTextBox.Text)!=0))
                {
                sdfFileNameTextBox.Text = sPreviousFileName;
            }
            else // either sPreviousFileName is null or same as sdfFileNameTextBox.Text
                {
                sdfFileNameTextBox.Text = String.Empty;
            }
        }

        /// <summary>
        /// Empty text records a null FileName. A path that does not exist records the restored
        /// previous name, or null when the box is left empty.
        /// </summary>
        private void OnFileNameTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            // While a binding is in place, the text only mirrors the bound value, so nothing is
            // validated or recorded.
            if (null == fileNameBind)
            {
                System.Object value = null;
                if (!String.IsNullOrEmpty(sdfFileNameTextBox.Text))
                {
                    if (!System.IO.File.Exists(sdfFileNameTextBox.Text))
                    {
                        System.Windows.Forms.MessageBox.Show(String.Format(Res.GetString("FileDoesntExistText"), 
                            sdfFileNameTextBox.Text), Res.GetString("FileDoesntExistCaption"));
                        restorePreviousFileName();
                        value = String.IsNullOrEmpty(sdfFileNameTextBox.Text) ? null : sdfFileNameTextBox.Text;
                    }
                    else
                        value = sdfFileNameTextBox.Text;
                }
                if (null != parentWindow)
                {
                    System.Reflection.PropertyInfo pi = Autodesk.Gis.Map.Workflow.Services.ActivityHelper.GetPropertyInfo(plugin.ConnectActivity.GetType().GetProperties(), "FileName");
                    parentWindow.RecordPropertyValueChange(new PropertyEventArgs(pi, value));
                }
            }
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {

            ToolTipService.SetIsEnabled(this.sdfFileNameTextBox, !String.IsNullOrEmpty(this.sdfFileNameTextBox.Text));
                
        }

        private void sdfBindFileNameClicked(object sender, RoutedEventArgs e)
        {
            string bindName = String.Empty;
            string bindPath = String.Empty;
            if (null != fileNameBind)
            {
                bindName = fileNameBind.Name;
                bindPath = fileNameBind.Path;
            }
            // The popup is built once, seeded with the binding's name and path at the first click;
            // later clicks reopen the same popup.
            if (null == this.bindEditor)
            {
                bindEditor = new MapActivityBindUIEditor(plugin.ConnectActivity, typeof(string), true, bindName, bindPath);
                bindEditor.OnValueChanged += new EventHandler(OnBindValueChanged);
                bindEditor.StaysOpen = false;
                bindEditor.PlacementTarget = e.Source as UIElement;
            }
            bindEditor.IsOpen = true;
        }

        private void OnBindValueChanged(object sender, EventArgs e)
        {
            System.Workflow.ComponentModel.ActivityBind actBind = bindEditor.PropertyValue as System.Workflow.ComponentModel.ActivityBind;

            // A binding is kept and its resolved value shown. A non-empty literal replaces the
            // text and drops any binding; an empty literal leaves text and binding as they were.
            if (null != actBind)
            {
                this.fileNameBind = actBind;
                this.sdfFileNameTextBox.Text =
                    Autodesk.Gis.Map.Workflow.Services.ReflectionUtils.GetPropertyValue(actBind);
            }
            else
            {
                string name = Autodesk.Gis.Map.Workflow.Services.ReflectionUtils.GetPropertyValue(bindEditor.PropertyValue);
                if (!String.IsNullOrEmpty(name))
                {
                    this.sdfFileNameTextBox.Text = name;
                    this.fileNameBind = null;
                }

            }

            // The raw popup value, binding or literal, is recorded even when it was empty and the
            // box was left unchanged.
            if (null != parentWindow)
            {
                System.Reflection.PropertyInfo pi = ActivityHelper.GetPropertyInfo(plugin.ConnectActivity.GetType().GetProperties(), "FileName");
                parentWindow.RecordPropertyValueChange(new PropertyEventArgs(pi, bindEditor.PropertyValue));
            }
        }
        #region IInputEditor Members

        public FrameworkElement GetInputControl()
        {
            return this;
        }

        public StringCollection ExcludeProperties
        {
            get
            {
                StringCollection excludedProperties = new StringCollection();
                return excludedProperties;
            }
        }

        /// <summary>
        /// Unlike ConnectionParametersEditor, only the host is stored here; no closing handler is
        /// attached.
        /// </summary>
        public void SetHost(MapInputEditor inputEditor)
        {
            this.parentWindow = inputEditor;
        }

        #endregion
    }
}
