/*
 * A property descriptor whose overridden members all pass through to another descriptor, except
 * GetEditor, which returns an editor fixed at construction. MapFilteredPropertyGrid uses it to
 * attach either its bind editor or an attribute-given editor to dependency properties. Values,
 * attributes, categories, change notifications and equality all keep following the original
 * descriptor, so the grid can compare, read and write the property as if it were unwrapped.
 */
using System;
using System.ComponentModel;

namespace Autodesk.Gis.Map.Workflow.Services
{
    internal sealed class MapForcedEditorPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// The descriptor that every forwarded member delegates to; it is never replaced after
        /// construction.
        /// </summary>
        private PropertyDescriptor wrapped;
        /// <summary>
        /// Returned for every editor request; it may be null, in which case GetEditor returns null.
        /// </summary>
        private object editor;

        /// <summary>
        /// base(wrapped) copies the name and attributes into the base descriptor, but the overrides
        /// below still read from wrapped directly.
        /// </summary>
        public MapForcedEditorPropertyDescriptor(PropertyDescriptor wrapped, object editor)
            : base(wrapped)
        {
            this.wrapped = wrapped;
            this.editor = editor;
        }

        /// <summary>
        /// editorBaseType is ignored, so even a request for a different kind of editor receives
        /// this one.
        /// </summary>
        public override object GetEditor(Type editorBaseType)
        {
            return editor;
        }

        public override bool CanResetValue(object component)
        {
            return wrapped.CanResetValue(component);
        }

        /// <summary>
        /// The attributes still include the original EditorAttribute, although GetEditor no longer
        /// consults it.
        /// </summary>
        public override AttributeCollection Attributes
        {
            get
            {
                return wrapped.Attributes;
            }
        }

        public override string Category
        {
            get
            {
                return wrapped.Category;
            }
        }

        public override Type ComponentType
        {
            get { return wrapped.ComponentType; }
        }

        public override TypeConverter Converter
        {
            get
            {
                return wrapped.Converter;
            }
        }

        public override string Description
        {
            get
            {
                return wrapped.Description;
            }
        }

        public override object GetValue(object component)
        {
            return wrapped.GetValue(component);
        }

        public override bool IsReadOnly
        {
            get
            {
                return wrapped.IsReadOnly;
            }
        }

        public override Type PropertyType
        {
            get { return wrapped.PropertyType; }
        }

        public override void ResetValue(object component)
        {
            wrapped.ResetValue(component);
        }

        /// <summary>
        /// Writes straight through, so any side effects of the wrapped setter, such as change
        /// events, still happen.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            wrapped.SetValue(component, value);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return wrapped.ShouldSerializeValue(component);
        }

        public override bool IsLocalizable
        {
            get
            {
                return wrapped.IsLocalizable;
            }
        }

        public override bool SupportsChangeEvents
        {
            get
            {
                return wrapped.SupportsChangeEvents;
            }
        }

        /// <summary>
        /// Handlers are registered on the wrapped descriptor, so they are raised by it, and it also
        /// performs every SetValue made through this wrapper.
        /// </summary>
        public override void AddValueChanged(object component, EventHandler handler)
        {
            wrapped.AddValueChanged(component, handler);
        }

        public override bool DesignTimeOnly
        {
            get
            {
                return wrapped.DesignTimeOnly;
            }
        }

        public override string DisplayName
        {
            get
            {
                return wrapped.DisplayName;
            }
        }

        /// <summary>
        /// Equality follows the wrapped descriptor, so comparing this wrapper with a descriptor
        /// fetched from TypeDescriptor behaves like comparing the wrapped one; the grid's list
        /// Contains and Remove calls rely on this when hiding by name or attribute.
        /// </summary>
        public override bool Equals(object obj)
        {
            return wrapped.Equals(obj);
        }

        public override PropertyDescriptorCollection GetChildProperties(object instance, Attribute[] filter)
        {
            return wrapped.GetChildProperties(instance, filter);
        }

        public override int GetHashCode()
        {
            // The hash code follows the wrapped descriptor to stay consistent with Equals.
            return wrapped.GetHashCode();
        }

        public override bool IsBrowsable
        {
            get
            {
                return wrapped.IsBrowsable;
            }
        }

        public override string Name
        {
            get
            {
                return wrapped.Name;
            }
        }

        public override void RemoveValueChanged(object component, EventHandler handler)
        {
            wrapped.RemoveValueChanged(component, handler);
        }

        public override string ToString()
        {
            return wrapped.ToString();
        }
    }
}
