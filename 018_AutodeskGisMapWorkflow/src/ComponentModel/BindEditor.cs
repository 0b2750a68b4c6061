/*
 * Builds one parameter field of the parameter dialog as a DockPanel: a text box, with the step's
 * own editor when one is given, beside a "..." button. The starting value is read from the
 * activity by reflection. Text edits, the custom editor's changes and popup picks all go through
 * Changed, which stores the value and raises OnPropertyValueChanged. The button opens a
 * MapActivityBindUIEditor whose tree starts at the current binding's name and path, and its Close
 * hands the pick back. ShowExpression switches between the binding text and the editor, depending
 * on whether the value is an ActivityBind.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.ComponentModel.UITypeEditors;
using Autodesk.Gis.Map.Workflow.Services;

namespace Autodesk.Gis.Map.Workflow.ComponentModel
{
    /// <summary>
    /// A bindable parameter's field in the parameter dialog: its editor (or a text box) and a
    /// button that opens the list of earlier steps' outputs to bind it to; a bound value shows as
    /// its binding.
    /// </summary>
    public class BindEditor : DockPanel
    {
        private readonly PropertyInfo propertyInfo;
        private readonly Activity activity;
        private readonly UITypeEditor uiEditor;
        private readonly Button bindButton = new Button { Content = "...", Width = 22, Margin = new Thickness(2, 0, 0, 0) };
        private MapActivityBindUIEditor bindPicker;
        private object propertyValue;

        public BindEditor(PropertyInfo propertyInfo, Activity activity, UITypeEditor uiEditor, double width, Panel parent, Label nameField)
        {
            this.propertyInfo = propertyInfo;
            this.activity = activity;
            this.uiEditor = uiEditor;
            propertyValue = ReflectionUtils.GetPropertyValue(activity, propertyInfo);
            // The minimum width is half the given width, and never below 0: a width of 300 gives
            // 150, and -10 gives 0.
            BindTextBox = new TextBox { MinWidth = Math.Max(0, width / 2), Text = ReflectionUtils.GetPropertyValue(propertyValue) };
            BindTextBox.TextChanged += delegate
            {
                // While the box is read-only it is showing a binding, so text written into it
                // there is display only and is not passed on as a value.
                if (!BindTextBox.IsReadOnly)
                    Changed(BindTextBox.Text);
            };
            // The button is docked right and added first, so the text box, added last, fills the
            // rest of the panel (DockPanel's last child fills by default).
            SetDock(bindButton, Dock.Right);
            Children.Add(bindButton);
            if (uiEditor != null)
            {
                // The custom editor's value changes take the same path as text edits, so there is
                // a single place that stores the value and raises the event.
                uiEditor.OnPropertyValueChanged += delegate(object sender, PropertyEventArgs e) { Changed(e.Value); };
                Children.Add(BindTextBox);
            }
            else
            {
                Children.Add(BindTextBox);
            }
            bindButton.Click += OnBindClick;
            if (parent != null)
                parent.Children.Add(this);
            // The label's access key goes to the custom editor's shortcut target if it has one,
            // and to the text box otherwise.
            if (nameField != null)
                nameField.Target = KeyboardShortcutTarget;
            // A value that is already bound opens showing its binding, and nothing is cleared.
            ShowExpression(propertyValue is ActivityBind, false);
        }

        public event PropertyValueChangeHandler OnPropertyValueChanged;

        public TextBox BindTextBox { get; }

        /// <summary>The parameter's own editor, if it has one.</summary>
        public UITypeEditor CustomEditor
        {
            get { return uiEditor; }
        }

        public object PropertyValue
        {
            get { return propertyValue; }
        }

        public UIElement KeyboardShortcutTarget
        {
            get { return uiEditor != null && uiEditor.KeyboardShortcutTarget != null ? uiEditor.KeyboardShortcutTarget : BindTextBox; }
        }

        /// <summary>Shows the binding text (read-only) instead of the editor, or the editor again (optionally cleared).</summary>
        public void ShowExpression(bool show, bool clearValue)
        {
            // Read-only only when a binding is shown and there is no custom editor; with a custom
            // editor the two controls swap visibility instead.
            BindTextBox.IsReadOnly = show && uiEditor == null;
            if (uiEditor != null && uiEditor.Editor != null)
            {
                uiEditor.Visibility = show ? Visibility.Collapsed : Visibility.Visible;
                BindTextBox.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            }
            if (clearValue)
            {
                // Emptying the text can raise Changed("") through TextChanged; the Changed(null)
                // after it makes null the final value.
                BindTextBox.Text = string.Empty;
                Changed(null);
            }
        }

        private void OnBindClick(object sender, RoutedEventArgs e)
        {
            // An existing binding seeds the tree with its name and path; anything else seeds empty
            // strings.
            ActivityBind bind = propertyValue as ActivityBind;
            bindPicker = new MapActivityBindUIEditor(activity, propertyInfo.PropertyType, false, bind != null ? bind.Name : string.Empty, bind != null ? bind.Path : string.Empty)
            {
                PlacementTarget = bindButton,
                StaysOpen = false,
            };
            bindPicker.OnValueChanged += delegate
            {
                // A close with no pick keeps the previous value.
                if (bindPicker.PropertyValue == null)
                    return;
                BindTextBox.Text = ReflectionUtils.GetPropertyValue(bindPicker.PropertyValue);
                // This runs after the text is set, so the picked object, not its text, is the
                // value left stored.
                Changed(bindPicker.PropertyValue);
                ShowExpression(bindPicker.PropertyValue is ActivityBind, false);
            };
            // Each click builds a new popup; StaysOpen false lets a click outside hide it, but
            // only Close raises OnValueChanged.
            bindPicker.IsOpen = true;
        }

        private void Changed(object value)
        {
            // The value is stored before the event is raised, so handlers that read PropertyValue
            // see the new value.
            propertyValue = value;
            if (OnPropertyValueChanged != null)
                OnPropertyValueChanged(this, new PropertyEventArgs(propertyInfo, value));
        }
    }

    /// <summary>A drop-down of the earlier steps' outputs to bind a parameter to; closing it after a pick raises OnValueChanged.</summary>
    public class MapActivityBindUIEditor : Popup
    {
        private readonly MapActivityBindTreeControl tree = new MapActivityBindTreeControl { Width = 300, Height = 320 };

        public MapActivityBindUIEditor(Activity activity, Type propertyType, bool expandEnumerables, string bindName, string bindPath)
        {
            tree.ExpandEnumerables = expandEnumerables;
            tree.CurrentActivityName = bindName;
            tree.CurrentProperty = bindPath;
            // The expansion flag, current name and current path are all set on the tree before
            // Initialize is called.
            tree.Initialize(activity, propertyType, this);
            Child = new Border { BorderThickness = new Thickness(1), BorderBrush = System.Windows.Media.Brushes.Gray, Child = tree };
        }

        public event EventHandler OnValueChanged;

        public object PropertyValue
        {
            get { return tree.PropertyValue; }
        }

        public void Close()
        {
            // Hides the popup first, then tells listeners, who read the pick from PropertyValue.
            IsOpen = false;
            if (OnValueChanged != null)
                OnValueChanged(this, EventArgs.Empty);
        }
    }
}
