/*
 * Hosts the run-time editor for a ConnectToFdoDataStore activity. It lists the SDF and SHP
 * providers, shows the parameter control of the chosen provider's plugin, and copies the plugin's
 * parameters back into the activity when the dialog is accepted. Without SetHost, provider changes
 * are not recorded and no closing handler is attached. A firstLoad flag, raised on load, makes the
 * next provider switch fill the plugin from the activity instead of recording a change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Workflow.ComponentModel.Design;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Autodesk.Gis.Map.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.Resource;
using System.Collections.Specialized;
using Autodesk.Gis.Map.Workflow.Services;
using System.Reflection;
using System.Workflow.ComponentModel;

namespace Autodesk.Gis.Map.Workflow.Activities
{
    /// <summary>
    /// Interaction logic for ConnectionParametersEditor.xaml
    /// </summary>
    public partial class ConnectionParametersEditor : UserControl, IInputEditor
    {
        /// <summary>
        /// Caches one plugin per provider name, null results included, so the factory is asked at
        /// most once per provider for this editor.
        /// </summary>
        private Dictionary<string, IConnectionParametersPlugin> providerToPlugins = new Dictionary<string, IConnectionParametersPlugin>();
        private ConnectToFdoDataStore activity;
        private IConnectionParametersPlugin attachedPlugin;
        /// <summary>
        /// True from load until a plugin has been filled from the activity; while it is set, a
        /// provider selection is not recorded as a user change.
        /// </summary>
        private bool firstLoad;

        #region properties

        private MapInputEditor parentWindow;
        private string focusedProperty;
       
        public string FocusedProperty
        {
            get { return focusedProperty; }
            set { focusedProperty = value; }
        }
        /// <summary>
        /// Returns a new empty collection on every call, so this editor excludes no properties.
        /// </summary>
        public StringCollection ExcludeProperties
        {
            get
            {
                StringCollection excludedProperties = new StringCollection();
                return excludedProperties;
            }
        }
       
       

        #endregion

        public ConnectionParametersEditor(ConnectToFdoDataStore activity)
        {
            this.InitializeComponent();
            this.activity = activity;
            this.Loaded +=new RoutedEventHandler(ConnectionParametersEditor_Loaded);
        }

        public void SetHost(MapInputEditor inputEditor)
        {
            this.parentWindow = inputEditor;
            inputEditor.Closing +=new System.ComponentModel.CancelEventHandler(window_Closing);
        }

        public FrameworkElement GetInputControl()
        {
            return this;
        }

        void window_Closing(object sender, CancelEventArgs e)
        {
            Window parentWindow = sender as Window;
            // Only an accepted dialog (DialogResult true) writes back; cancelling leaves the
            // activity's parameters untouched.
            if (parentWindow.DialogResult == null || !parentWindow.DialogResult.Value)
                return;
            // Entries are copied out first because on first load the plugin is given the
            // activity's own Hashtable, and clearing that table before copying would erase the
            // source. With no plugin attached, the activity ends up with no parameters.
            List<DictionaryEntry> entries = new List<DictionaryEntry>();
            if (null != this.attachedPlugin && null != this.attachedPlugin.ConnectionParameters)
                foreach (DictionaryEntry element in this.attachedPlugin.ConnectionParameters)
                {
                    entries.Add(element);
                }
            this.activity.ConnectionParameters.Clear();
            foreach (DictionaryEntry element in entries)
            {
                this.activity.ConnectionParameters.Add(element.Key, element.Value);
            }
        }
        
        void ConnectionParametersEditor_Loaded(object sender, RoutedEventArgs e)
        {
            providerCombo.Items.Clear();
            ComboBoxItem sdfComboBoxItem = new ComboBoxItem();
            sdfComboBoxItem.Content = "OSGeo.SDF.3.4";
            providerCombo.Items.Add(sdfComboBoxItem);

            ComboBoxItem shpComboBoxItem = new ComboBoxItem();
            shpComboBoxItem.Content = "OSGeo.SHP.3.4";
            providerCombo.Items.Add(shpComboBoxItem);

            // When the activity already names a provider, firstLoad is raised and the combo shows
            // that provider, so the plugin chosen next is filled from the activity.
            if(!String.IsNullOrEmpty(activity.ProviderName))
            {
                firstLoad = true;
                ComboBoxItem item = new ComboBoxItem();
                item.Content = @activity.ProviderName;
                providerCombo.SelectedItem = item;
                providerCombo.Text = activity.ProviderName;

            }
        }

        private void OnDataStoreChanged(object sender, SelectionChangedEventArgs e)
        {
            string providerName = (providerCombo.SelectedItem as ComboBoxItem).Content as string;
            // A selection during first load only reflects the stored value, so only later
            // selections are recorded as a ProviderName change with the host.
            if (null != parentWindow && !firstLoad)
            {
                PropertyInfo pi = Autodesk.Gis.Map.Workflow.Services.ActivityHelper.GetPropertyInfo(this.activity.GetType().GetProperties(), "ProviderName");
                parentWindow.RecordPropertyValueChange(new PropertyEventArgs(pi, providerName));
            }
            
            IConnectionParametersPlugin plugin = null;
            if(providerToPlugins.ContainsKey(providerName))
            {
                plugin = providerToPlugins[providerName];
            }
            else
            {
                plugin = ConnectionPluginFactory.GetConnectionPlugin(providerName);
                providerToPlugins.Add(providerName, plugin);
            }

            // Returning here keeps firstLoad set, so the next provider that has a plugin and a
            // control is still filled from the activity.
            if (null == plugin)
                return;

            attachedPlugin = plugin;
            plugin.ConnectActivity = this.activity;

            Control pluginControl = plugin.PluginControl;

            if (null == pluginControl)
                return;

            if (typeof(IInputEditor).IsAssignableFrom(pluginControl.GetType()))
            {
                IInputEditor editor = (IInputEditor)pluginControl;
                editor.SetHost(parentWindow);
            }
            panelMain.Children.Clear();
            panelMain.Children.Add(pluginControl);
            if (firstLoad)
            {
                // The plugin receives the activity's Hashtable itself, not a copy, and a bound
                // FileName is passed as its binding rather than as its current value.
                plugin.ConnectionParameters = this.activity.ConnectionParameters;
                if (activity.IsBindingSet(ConnectToFdoDataStore.FileNameProperty))
                {
                    plugin.FileNameBind = activity.GetBinding(ConnectToFdoDataStore.FileNameProperty);
                }
                else
                {
                    plugin.FileName = activity.FileName;
                }
                if (!String.IsNullOrEmpty(this.FocusedProperty))
                {
                    plugin.SetFocus(FocusedProperty);
                }
                firstLoad = false;
            }
        }
    }
}
