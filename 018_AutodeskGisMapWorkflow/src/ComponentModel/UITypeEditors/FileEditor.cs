/*
 * Hosts a file-path editor in a workflow property grid. FileUIEditor builds a FileEditor control
 * over the property and value that the base class stored, and hands keyboard focus to its text
 * box. BindableFileUIEditor differs only in reporting itself as bindable.
 */
using System.Windows;
using Microsoft.Win32;
using Autodesk.Gis.Map.Workflow.Services;
using System.Windows.Controls;
using System.Reflection;
using Autodesk.Gis.Map.Workflow.Resource;

namespace Autodesk.Gis.Map.Workflow.ComponentModel.UITypeEditors
{
    public class FileUIEditor : UITypeEditor
    {
        public FileUIEditor()
        {
        }

        protected override void CreateControl(PropertyInfo propInfo, object value)
        {
            // Ignores its parameters and reads the property and value that Initialize stored just
            // before calling this; Initialize then hooks the new control's change event.
            this.editor = new FileEditor(this.PropertyInfo, this.PropertyValue);
        }

        public override System.Windows.UIElement KeyboardShortcutTarget
        {
            get
            {
                // The cast holds because CreateControl always assigns a FileEditor.
                return (editor as FileEditor).KeyboardShortcutTarget;
            }
        }
    }

    public class BindableFileUIEditor : FileUIEditor
    {
        public BindableFileUIEditor()
        {
        }

        public override bool Bindable
        {
            get
            {
                return true;
            }
        }
    }
}
