/*
 * Singleton that exposes the native task pane to WPF bindings. IsVisible is a dependency property:
 * setting it shows or hides the pane through TaskPaneManager, and the manager's visibility events
 * write back into it. The six DisplayManagerSelectionIs… properties are read live from the
 * manager. When the manager reports a selection change, the singleton raises PropertyChanged for
 * all six so bound controls read them again.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using AcMapRibbonWrapper;

namespace Autodesk.Map.Ribbon.BindingLayer
{
    public class TaskPane : DependencyObject, INotifyPropertyChanged
    {

        public static DependencyProperty VisibilityProperty;
        /// <summary>
        /// A static field initializer runs before the static constructor body, so _panel already
        /// exists when its handlers are attached below.
        /// </summary>
        public static TaskPane _panel = new TaskPane();

        static TaskPane()
        {
            TaskPaneManager tpm = TaskPaneManager.Instance();
            tpm.OnVisibilityChange += new TaskPaneManager.VisibilityChangedHandler(_panel.OnTaskPaneVisibilityChanged);

            // Registration happens after _panel is built; this works because the TaskPane
            // constructor does not read VisibilityProperty. The default of true means the property
            // starts out as visible before any manager event arrives.
            VisibilityProperty = DependencyProperty.Register("IsVisible", typeof(Boolean), typeof(TaskPane), new PropertyMetadata(true, OnVisibilityChanged));

            tpm.OnDisplayManagerSelectionChanged += new TaskPaneManager.DisplayManagerSelectionChangedDelegate(_panel.OnDisplayManagerSelectionChange);
        }

        public static TaskPane Instance
        {
            get { return _panel; }
        }

        public bool IsVisible
        {
            get { return (bool)GetValue(VisibilityProperty); }
            set { SetValue(VisibilityProperty, value); }
        }

        /// <summary>
        /// No backing field: each read asks TaskPaneManager, so the value is only as fresh as the
        /// last PropertyChanged that made a binding read it again.
        /// </summary>
        public bool DisplayManagerSelectionIsPointLayer
        {
            get { return TaskPaneManager.Instance().DisplayManagerSelectionIsPointLayer; }
        }

        public bool DisplayManagerSelectionIsMultipointLayer
        {
            get { return TaskPaneManager.Instance().DisplayManagerSelectionIsMultipointLayer; }
        }

        public bool DisplayManagerSelectionIsLineLayer
        {
            get { return TaskPaneManager.Instance().DisplayManagerSelectionIsLineLayer; }
        }

        public bool DisplayManagerSelectionIsMultilineLayer
        {
            get { return TaskPaneManager.Instance().DisplayManagerSelectionIsMultilineLayer; }
        }

        public bool DisplayManagerSelectionIsPolygonLayer
        {
            get { return TaskPaneManager.Instance().DisplayManagerSelectionIsPolygonLayer; }
        }

        public bool DisplayManagerSelectionIsMultipolygonLayer
        {
            get { return TaskPaneManager.Instance().DisplayManagerSelectionIsMultipolygonLayer; }
        }

        public void OnDisplayManagerSelectionChange()
        {
            // Copying the event to a local means a handler removed between the null check and the
            // calls cannot leave a null delegate to invoke.
            PropertyChangedEventHandler eh = PropertyChanged;
            if (eh != null)
            {
                // All six names are raised together because one selection change can flip any of
                // the layer-type flags.
                eh(this, new PropertyChangedEventArgs("DisplayManagerSelectionIsPointLayer"));
                eh(this, new PropertyChangedEventArgs("DisplayManagerSelectionIsMultipointLayer"));
                eh(this, new PropertyChangedEventArgs("DisplayManagerSelectionIsLineLayer"));
                eh(this, new PropertyChangedEventArgs("DisplayManagerSelectionIsMultilineLayer"));
                eh(this, new PropertyChangedEventArgs("DisplayManagerSelectionIsPolygonLayer"));
                eh(this, new PropertyChangedEventArgs("DisplayManagerSelectionIsMultipolygonLayer"));
            }
        }

        private static void OnVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            bool visible = (bool)e.NewValue;
            // Runs only when the stored value changes, so a manager event that reports the current
            // visibility does not call Show or Hide again.
            if (visible)
            {
                TaskPaneManager.Instance().Show();
            }
            else
            {
                TaskPaneManager.Instance().Hide();
            }
        }

        private void OnTaskPaneVisibilityChanged(bool visibility)
        {
            // Echoes the manager's state into the property; the change callback then calls Show or
            // Hide to match the state the manager just reported.
            IsVisible = visibility;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
