/*
 * A modal type editor that MapFilteredPropertyGrid attaches to dependency properties. When it is
 * invoked on a wrapped activity, it defers to a declared non-bind editor if the property has one
 * and leaves output parameters unchanged. Otherwise it opens MapActivityPropertyGridBindUI for the
 * first selected activity and returns the value from that dialog. Properties that are not
 * dependency properties go to their declared editor, and every remaining path falls back to the
 * base editor. Paths that hand off to another editor or to the base editor call OnComponentChanged
 * first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using Autodesk.Gis.Map.Workflow.ComponentModel;

namespace Autodesk.Gis.Map.Workflow.Services
{
    internal sealed class MapPropertyBindTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // This must be modal style so we handle it in EditValue.
            if (context != null && context.Instance != null)
            {
                // Modal is returned only when there is an instance, which the grid supplies;
                // without one, the base style applies, and EditValue falls back in the same way.
                return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // With no context or no instance there is nothing to inspect, so the base editor
            // handles the edit.
            if (context == null || context.Instance == null)
            {
                if (context != null)
                    context.OnComponentChanged();
                return base.EditValue(context, provider, value);
            }

            MapFilteredPropertyGridObjectWrapper wrapper = context.Instance as MapFilteredPropertyGridObjectWrapper;
            // Only the grid's wrapper is handled, because the activity type is read from its
            // InternalObject.
            if (wrapper == null || wrapper.InternalObject == null)
            {
                context.OnComponentChanged();
                return base.EditValue(context, provider, value);
            }

            // Dependency properties go through the bind checks; other properties use only their
            // declared editor.
            System.Workflow.ComponentModel.DependencyProperty dp = System.Workflow.ComponentModel.DependencyProperty.FromName(context.PropertyDescriptor.Name, wrapper.InternalObject.GetType());
            if (dp != null)
            {
                AttributeCollection attributes = context.PropertyDescriptor.Attributes;
                // Scan order matters: a non-bind editor met before an OutputParameters category
                // wins, and an OutputParameters category met first stops the scan.
                foreach (System.Attribute attribute in attributes)
                {
                    if (attribute is EditorAttribute)
                    {
                        EditorAttribute editor = attribute as EditorAttribute;
                        string editorTypeName = editor.EditorTypeName;
                        Type editorType = Type.GetType(editorTypeName);
                        UITypeEditor uiEditor = (UITypeEditor)Activator.CreateInstance(editorType);
                        // The editor is created first, and a BindUITypeEditor is then skipped so
                        // that this editor's own dialog is used instead.
                        if (uiEditor != null && editorType != typeof(BindUITypeEditor))
                        {
                            context.OnComponentChanged();
                            return uiEditor.EditValue(context, provider, value);
                        }
                    }
                    if (attribute is CategoryAttribute)
                    {
                        CategoryAttribute categoryAttribute = attribute as CategoryAttribute;
                        if (categoryAttribute.Category == "OutputParameters")
                        {
                            // Output parameters are returned as they are, with no dialog and no
                            // change notice.
                            return value;
                        }
                    }
                }

                // The activity given to the dialog is the first selected component from the
                // designer's selection service, not the wrapped object.
                ISelectionService selectionService = provider.GetService(typeof(ISelectionService)) as ISelectionService;
                System.Collections.ICollection objects = selectionService.GetSelectedComponents();
                object[] selectedObjects = new System.Collections.ArrayList(objects).ToArray();
                object returnValue = value;
                // With nothing selected, execution falls through to the base editor at the end.
                if (objects.Count > 0)
                {
                    MapActivityPropertyGridBindUI bindUI = new MapActivityPropertyGridBindUI(selectedObjects[0] as Activity, context.PropertyDescriptor.PropertyType);
                    
                    // ShowDialog returns a nullable bool, so only true takes the dialog value;
                    // false or null keeps the old value.
                    if (bindUI.ShowDialog() == true)
                        returnValue = bindUI.PropertyValue;
                    else
                        returnValue = value;

                    // A null from the dialog also keeps the old value, so this path never clears
                    // the property.
                    if (returnValue != null)
                        return returnValue;
                    else
                        return value;
                }
            }
            else
            {
                // For properties that are not dependency properties, the first declared editor is
                // used, and here a bind editor is not skipped.
                AttributeCollection attributes = context.PropertyDescriptor.Attributes;
                foreach (System.Attribute attribute in attributes)
                {
                    if (attribute is EditorAttribute)
                    {
                        EditorAttribute editor = attribute as EditorAttribute;
                        string editorTypeName = editor.EditorTypeName;
                        Type editorType = Type.GetType(editorTypeName);
                        UITypeEditor uiEditor = (UITypeEditor)Activator.CreateInstance(editorType);
                        if (uiEditor != null)
                        {
                            context.OnComponentChanged();
                            return uiEditor.EditValue(context, provider, value);
                        }
                    }
                }
            }
            // Reached when no declared editor applied, or when a dependency property had nothing
            // selected.
            context.OnComponentChanged();
            return base.EditValue(context, provider, value);
        }
    }
}
