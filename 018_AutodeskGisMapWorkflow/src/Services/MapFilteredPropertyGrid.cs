/*
 * A Windows Forms property grid that shows a workflow activity through a wrapper whose property
 * list the grid builds itself, so that some properties can be hidden and others given a chosen
 * editor. Setting SelectedObject wraps the object, rebuilds the descriptor list in
 * RefreshProperties, hands that list to the wrapper and gives the wrapper to the base grid.
 * RefreshProperties wraps each dependency property in a MapForcedEditorPropertyDescriptor that
 * carries either its declared editor or a MapPropertyBindTypeEditor. It then removes properties by
 * hidden attribute and by hidden name, and finally adds back the browsable names. The
 * propertyDescriptors list is the same object the current wrapper reads, and filter changes take
 * effect only when a refresh runs, which happens when a null or different object is selected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using AcAp = Autodesk.AutoCAD.ApplicationServices;
using AcWindows = Autodesk.AutoCAD.Windows;
using System.Drawing.Design;

using System.Reflection;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using Autodesk.Gis.Map.Workflow.ComponentModel;


namespace Autodesk.Gis.Map.Workflow.Services
{
    /// <summary>
    /// Filtered PropertyGrid
    /// </summary>
    public class MapFilteredPropertyGrid : PropertyGrid
    {
        #region Private members
        /// <summary>
        /// Properties carrying any of these attributes are removed during a refresh; a null
        /// collection skips that step.
        /// </summary>
        private AttributeCollection hiddenAttributes = null;

        /// <summary>
        /// Names removed from the list during a refresh; the constructor fills in four defaults.
        /// </summary>
        private string[] hiddenProperties;

        /// <summary>
        /// Names added back after hiding, so a name here wins over the same name in
        /// hiddenProperties.
        /// </summary>
        string[] browsableProperties = null;
        /// <summary>
        /// Wrapper around the current selection; it is null when nothing has been selected through
        /// SelectedObject.
        /// </summary>
        private MapFilteredPropertyGridObjectWrapper wrapper;
        #endregion

        #region Public Members
        /// <summary>
        /// AttributeCollection to hide from users.
        /// </summary>
        [Browsable(false)]
        public AttributeCollection HiddenAttributes
        {
            get
            {
                return hiddenAttributes;
            }
            set
            {
                // Only stores the value; the list is rebuilt on the next refresh.
                if (value != hiddenAttributes)
                {
                    hiddenAttributes = value;
                }
            }
        }

        /// <summary>
        /// Browsable property names.
        /// </summary>
        public string[] BrowsableProperties
        {
            get { return browsableProperties; }
            set
            {
                if (value != browsableProperties)
                {
                    browsableProperties = value;
                }
            }
        }

        /// <summary>
        /// Hidde property names.
        /// </summary>
        public string[] HiddenProperties
        {
            get { return hiddenProperties; }
            set
            {
                if (value != hiddenProperties)
                {
                    hiddenProperties = value;
                    // Setting hidden names also clears the browsable names, so any properties that
                    // should be shown again must be assigned after this.
                    browsableProperties = null;
                }
            }
        }

        /// <summary>
        /// PropertyDescriptor collection set to get hidden properties.
        /// </summary>
        List<PropertyDescriptor> propertyDescriptors =
            new List<PropertyDescriptor>();

        /// <summary>
        /// Initialization.
        /// </summary>
        public MapFilteredPropertyGrid()
        {
            // wrapper is still null at this point, so the base grid starts with nothing selected.
            base.SelectedObject = wrapper;

            // hide "Name" & "BaseActivityType" between into the propertyGrid
            hiddenProperties = new string[]
            {
                "Name",
                "BaseActivityType",
                "DynamicUpdateCondition",
                "Description"
            };
        }

        /// <summary>
        /// Get and Set selected object.
        /// </summary>
        public new object SelectedObject
        {
            get
            {
                // When nothing has been selected through this property, null is returned without
                // reading the base grid.
                if (wrapper != null)
                {
                    return ((MapFilteredPropertyGridObjectWrapper)base.SelectedObject).InternalObject;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // For null, the wrapper is dropped and the shared list emptied; the base grid is
                // not assigned in this branch.
                if (value == null)
                {
                    wrapper = null;
                    this.RefreshProperties();
                }
                else
                {
                    // The first selection creates a wrapper and builds the list; the check that
                    // follows then matches, so the list is built only once.
                    if (wrapper == null)
                    {
                        wrapper = new MapFilteredPropertyGridObjectWrapper(value);
                        this.RefreshProperties();
                    }
                    // Comparison is by reference. A different object gets a new wrapper and a
                    // rebuilt list, while selecting the same object again skips the rebuild, so
                    // filter changes made in the meantime are not applied.
                    if (wrapper.InternalObject != value)
                    {
                        wrapper = new MapFilteredPropertyGridObjectWrapper(value);
                        this.RefreshProperties();
                    }
                    // The wrapper reads this same list object, so later edits to
                    // propertyDescriptors show through it.
                    wrapper.PropertyDescriptors = propertyDescriptors;
                    // Once assigned the wrapper, the base grid asks it for the properties to show.
                    base.SelectedObject = wrapper;
                }
            }
        }
       

        /// <summary>
        /// Get and set selected object array.
        /// </summary>
        public new object[] SelectedObjects
        {
            get
            {
                // Always returns a one-element array, which holds null when nothing is selected.
                object[] objs = new object[1];
                objs[0] = this.SelectedObject;
                return objs;
            }
            set
            {
                // Only the first element is used; an empty array changes nothing, and a null array
                // throws when Length is read.
                if (value.Length > 0)
                {
                    this.SelectedObject = value[0];
                }
            }
        }
        #endregion

        #region Private functions
        /// <summary>
        /// Refresh properties.
        /// </summary>
        private void RefreshProperties()
        {
            // Rebuilds the shared list in three passes: add every property, remove the hidden ones
            // by attribute and by name, then add the browsable names back. Clearing first means
            // that when there is no wrapper, the list is left empty.
            propertyDescriptors.Clear();
            if (wrapper != null && wrapper.InternalObject != null)
            {
                // One bind editor instance is shared by every property that has no other editor.
                MapPropertyBindTypeEditor mapPropertyBindTypeEditor = new MapPropertyBindTypeEditor();

                PropertyDescriptorCollection allproperties =
                    TypeDescriptor.GetProperties(wrapper.InternalObject);

                foreach (PropertyDescriptor property in allproperties)
                {
                    // Get only the properties for which BrowsableAttribute value is true.
                    // Basically hide only output parameters from the properties.
                    bool handle = true;
                    object uiEditor = mapPropertyBindTypeEditor;

                    // Only properties backed by a workflow DependencyProperty get a forced editor;
                    // all other properties keep their plain descriptor.
                    System.Workflow.ComponentModel.DependencyProperty dp = System.Workflow.ComponentModel.DependencyProperty.FromName(property.Name, wrapper.InternalObject.GetType());
                    if (dp == null)
                        handle = false;
                    else
                    {
                        // The scan stops at the first non-bind EditorAttribute, which replaces the
                        // bind editor, or at an "OutputParameters" CategoryAttribute, which leaves
                        // the property plain. Whichever of the two comes first in the attribute
                        // order decides.
                        foreach (System.Attribute attribute in property.Attributes)
                        {
                            if (attribute is EditorAttribute)
                            {
                                EditorAttribute editor = attribute as EditorAttribute;
                                string editorTypeName = editor.EditorTypeName;
                                Type editorType = Type.GetType(editorTypeName);
                                // A BindUITypeEditor is passed over so the shared bind editor
                                // stays in place.
                                if (editorType == typeof(BindUITypeEditor))
                                    continue;
                                // The as cast yields null for an editor that is not a
                                // UITypeEditor, and the wrapping descriptor then returns null from
                                // GetEditor.
                                uiEditor = Activator.CreateInstance(editorType) as System.Drawing.Design.UITypeEditor;
                                break;
                            }
                            if (attribute is CategoryAttribute)
                            {
                                CategoryAttribute categoryAttribute = attribute as CategoryAttribute;
                                // Output parameters are listed with their plain descriptor and get
                                // no bind editor.
                                if (categoryAttribute.Category == "OutputParameters")
                                {
                                    handle = false;
                                    break;
                                }
                            }
                        }
                    }

                    // Both branches add a descriptor, so after this loop the list holds every
                    // property of the object.
                    if (handle)
                    {
                        propertyDescriptors.Add(new MapForcedEditorPropertyDescriptor(property, uiEditor));
                    }
                    else
                    {
                        propertyDescriptors.Add(property);
                    }
                }

                // Hide attriutes we don't want to show.
                // Basically category with output parameter is the target.
                if (hiddenAttributes != null)
                {
                    // HideAttribute removes every property that TypeDescriptor finds carrying this
                    // attribute.
                    foreach (System.Attribute attribute in hiddenAttributes)
                    {
                        this.HideAttribute(attribute);
                    }
                }
                // hide "Name" & "BaseActivityType" between into the propertyGrid
                // allow others through BrowsableAttribute
                PropertyDescriptorCollection properties =
                    TypeDescriptor.GetProperties(wrapper.InternalObject);
                // Names are looked up in a fresh collection from TypeDescriptor; an unknown name
                // gives null, which HideProperty treats as not listed.
                if (hiddenProperties != null)
                {
                    foreach (string hiddenProperty in hiddenProperties)
                    {
                        try
                        {
                            PropertyDescriptor property = properties[hiddenProperty];
                            HideProperty(property);
                        }
                        catch (Exception) { }
                    }
                }
                // A property shown again by name is added as its plain descriptor at the end of
                // the list, so it loses the forced editor and its original position.
                if (browsableProperties != null)
                {
                    foreach (string browsableProperty in browsableProperties)
                    {
                        try
                        {
                            PropertyDescriptor property = properties[browsableProperty];
                            ShowProperty(property);
                        }
                        catch (Exception) { }
                    }
                }
            }
        }

        /// <summary>
        /// Hide the property with the given attribute.
        /// </summary>
        /// <param name="attribute">Attrubite to hide the property.</param>
        private void HideAttribute(System.Attribute attribute)
        {
            // TypeDescriptor returns only the properties that carry a matching attribute, and each
            // of them is then removed from the list.
            PropertyDescriptorCollection properties =
                TypeDescriptor.GetProperties(wrapper.InternalObject, new System.Attribute[] { attribute });
            if (properties == null || properties.Count == 0)
                return;

            foreach (PropertyDescriptor property in properties)
            {
                HideProperty(property);
            }
        }

        /// <summary>
        /// Show the property decorated with the given attribute.
        /// </summary>
        /// <param name="attribute">Attribute to show the property.</param>
        private void ShowAttribute(System.Attribute attribute)
        {
            // The counterpart of HideAttribute: every property with a matching attribute that is
            // not already in the list is added.
            PropertyDescriptorCollection properties =
                TypeDescriptor.GetProperties(wrapper.InternalObject, new System.Attribute[] { attribute });
            if (properties == null || properties.Count == 0)
                return;

            foreach (PropertyDescriptor property in properties)
            {
                ShowProperty(property);
            }
        }

        /// <summary>
        /// Show the property.
        /// </summary>
        /// <param name="property">PropertyDescriptor.</param>
        private void ShowProperty(PropertyDescriptor property)
        {
            // The Contains check keeps a property from appearing in the list twice.
            if (!propertyDescriptors.Contains(property))
                propertyDescriptors.Add(property);
        }

        /// <summary>
        /// Hide the property.
        /// Remove the PropertyDescriptor specified by property from th
        /// propertyDescriptors ArrayList.
        /// </summary>
        /// <param name="property">PropertyDescriptor.</param>
        private void HideProperty(PropertyDescriptor property)
        {
            // A property that is not in the list, including null, is ignored.
            if (propertyDescriptors.Contains(property))
                propertyDescriptors.Remove(property);
        }
        #endregion
    }
}
