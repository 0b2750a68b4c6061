/*
 * A modal window that hosts the bind tree, passes itself as the tree's host, and exposes the
 * tree's chosen value through PropertyValue.
 */
using System;
using System.Windows;
using System.Workflow.Runtime;
using System.Windows.Media.Animation;
using System.Workflow.ComponentModel;
using System.Windows.Controls;
using System.Workflow.ComponentModel.Design;

namespace Autodesk.Gis.Map.Workflow.ComponentModel
{
    /// <summary>
    /// Interaction logic for MapActivityPropertyGridBindUI.xaml
    /// </summary>
    public partial class MapActivityPropertyGridBindUI : Window
    {
        public MapActivityPropertyGridBindUI(Activity selectedActivity, System.Type propertyType)
        {
            InitializeComponent();
            bindTreeControl.Initialize(selectedActivity, propertyType, this);
        }
        public object PropertyValue
        {
            get { return this.bindTreeControl.PropertyValue; }
            set { this.bindTreeControl.PropertyValue = value; }
        }

        // Handles the OK button click event.
        private void OnOk(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and makes ShowDialog
            // return true; PropertyValue then holds the last bindable pick.
            this.DialogResult = true;
        }

        // Handles the Cancel button click event.
        private void OnCancel(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
