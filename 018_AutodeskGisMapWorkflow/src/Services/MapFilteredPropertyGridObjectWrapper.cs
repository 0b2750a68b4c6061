/*
 * Stands in for the selected object in the property grid. It reports the property list built by
 * the grid instead of the object's own properties, while the class name, attributes, converter,
 * events and default members all come from the wrapped object. Property values are still read and
 * written on the real object because GetPropertyOwner returns that object. The list is assigned by
 * the grid after construction and is the grid's own list object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;

namespace Autodesk.Gis.Map.Workflow.Services
{
    internal sealed class MapFilteredPropertyGridObjectWrapper : ICustomTypeDescriptor
    {
        object internalObject = null;
        /// <summary>
        /// Starts empty, so a wrapper that is never given a list shows no properties.
        /// </summary>
        List<PropertyDescriptor> propertyDescriptors =
            new List<PropertyDescriptor>();

        internal MapFilteredPropertyGridObjectWrapper(object obj)
        {
            internalObject = obj;
        }

        public object InternalObject
        {
            get { return internalObject; }
            set { internalObject = value; }
        }

        /// <summary>
        /// Write-only. The grid assigns its own list, so later changes to that list appear on the
        /// next GetProperties call.
        /// </summary>
        public List<PropertyDescriptor> PropertyDescriptors
        {
            set { propertyDescriptors = value; }
        }

        /// <summary>
        /// The attribute filter is ignored because the grid has already filtered the list.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }

        public PropertyDescriptorCollection GetProperties()
        {
            // The true argument makes the returned collection read-only; it is built over a copied
            // array of the current list.
            return new PropertyDescriptorCollection(
                propertyDescriptors.ToArray(), true);
        }

        /// <summary>
        /// Hands the wrapped object to the grid so that values are read and written there, not on
        /// the wrapper.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return internalObject;
        }

        public AttributeCollection GetAttributes()
        {
            return System.ComponentModel.TypeDescriptor.GetAttributes(internalObject, true);
        }

        public string GetClassName()
        {
            return System.ComponentModel.TypeDescriptor.GetClassName(internalObject, true);
        }

        public string GetComponentName()
        {
            return System.ComponentModel.TypeDescriptor.GetComponentName(internalObject, true);
        }

        public TypeConverter GetConverter()
        {
            return System.ComponentModel.TypeDescriptor.GetConverter(internalObject, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return System.ComponentModel.TypeDescriptor.GetDefaultEvent(internalObject, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return System.ComponentModel.TypeDescriptor.GetDefaultProperty(internalObject, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            // Unlike the other lookups, the editor is looked up for the wrapper itself rather than
            // for the wrapped object.
            return System.ComponentModel.TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return System.ComponentModel.TypeDescriptor.GetEvents(internalObject, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return System.ComponentModel.TypeDescriptor.GetEvents(internalObject, true);
        }
    }
}
