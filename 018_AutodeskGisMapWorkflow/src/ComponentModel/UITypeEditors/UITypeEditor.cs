/*
 * Base for property editors shown in the workflow designer. Initialize must be called first: it
 * records the target activity and property, reads the current value, lets the subclass build its
 * WPF control in CreateControl, and then forwards that control's change events through this
 * object's OnPropertyValueChanged. Editor and Visibility act on that control, so they need
 * Initialize to have run.
 */
using System.Windows.Controls;
using System.Reflection;
using System.Windows;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel;
using Autodesk.Gis.Map.Workflow.Services;
using System.Workflow.ComponentModel.Serialization;
using Autodesk.Windows;

namespace Autodesk.Gis.Map.Workflow.ComponentModel.UITypeEditors
{
    public abstract class UITypeEditor
    {
        protected PropertyInfo propInfo;
        protected object propValue;
        protected Activity targetActivity;

        protected bool bindable;

        public abstract UIElement KeyboardShortcutTarget
        {
            get;
        }

        protected abstract void CreateControl(PropertyInfo propInfo, object value);

        public UITypeEditor()
        {
            this.bindable = false;
        }

        /// <summary>
        /// The order matters: the value must be set before CreateControl reads it, and the control
        /// must exist before its event can be hooked.
        /// </summary>
        public virtual void Initialize(Activity targetActivity, PropertyInfo propertyInfo)
        {
            this.targetActivity = targetActivity;
            this.propInfo = propertyInfo;
            // Goes through the virtual setter, so a subclass override of PropertyValue sees the
            // initial value.
            this.PropertyValue = ReflectionUtils.GetPropertyValue(targetActivity, propertyInfo);

            CreateControl(this.propInfo, this.propValue);
            if (this.editor != null)
            {
                // A control that does not implement IUITypeEditorControl still shows, but its
                // changes never reach this editor's listeners.
                if (typeof(IUITypeEditorControl).IsAssignableFrom(this.editor.GetType()))
                {
                    (this.editor as IUITypeEditorControl).OnPropertyValueChanged += this.FireOnPropertyValueChanged;
                }
            }
        }

        protected UserControl editor;
        public FrameworkElement Editor
        {
            get
            {
                return this.editor;
            }
        }

        /// <summary>
        /// Reads and writes the control's visibility directly, so it needs a control built by
        /// Initialize.
        /// </summary>
        public Visibility Visibility
        {
            get
            {
                return this.editor.Visibility;
            }
            set
            {
                this.editor.Visibility = value;
            }
        }

        public virtual bool Bindable
        {
            get
            {
                return this.bindable;
            }
            set
            {
                bindable = value;
            }
        }

        public virtual object PropertyValue
        {
            get
            {
                return propValue;
            }

            set
            {
                this.propValue = value;
            }
        }

        public event PropertyValueChangeHandler OnPropertyValueChanged;

        public PropertyInfo PropertyInfo
        {
            get
            {
                return propInfo;
            }
        }

        /// <summary>
        /// Forwards the control's original sender, so listeners get the control rather than this
        /// editor.
        /// </summary>
        protected void FireOnPropertyValueChanged(object sender, PropertyEventArgs e)
        {
            if (this.OnPropertyValueChanged != null)
            {
                this.OnPropertyValueChanged(sender, e);
            }
        }
    }
}
