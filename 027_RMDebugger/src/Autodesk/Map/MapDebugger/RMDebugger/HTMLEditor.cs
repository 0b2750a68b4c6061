/*
 * Lets a property grid edit a string value in a modal dialog. EditValue gets the Windows Forms
 * editor service from the provider, loads the current value into an HTMLEditorForm and shows it.
 * It returns the form's text when the user confirms, or the untouched original value otherwise.
 */
using System;

namespace Autodesk.Map.MapDebugger.RMDebugger
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Xml.XPath;
    using System.Xml.Xsl;
    using System.Drawing.Design;
    using System.Security.Permissions;
    using System.Windows.Forms.Design;
    using System.ComponentModel.Design;

    public class HTMLEditor : UITypeEditor
    {
        [PermissionSet(SecurityAction.Demand)]
        public override UITypeEditorEditStyle GetEditStyle(
            ITypeDescriptorContext context)
        {
            // Modal makes the property grid show an ellipsis button, and clicking it calls
            // EditValue.
            return UITypeEditorEditStyle.Modal;
        }

        [PermissionSet(SecurityAction.Demand)]
        public override object EditValue(ITypeDescriptorContext context,
            IServiceProvider provider, object value)
        {
            HTMLEditorForm form = null;
            object returnValue;
            IWindowsFormsEditorService editorService = null;

            form = null;
            
            editorService =
                (IWindowsFormsEditorService)provider.GetService(
                    typeof(IWindowsFormsEditorService)); 
   
            form = new HTMLEditorForm();
            // The cast requires value to be a string or null; any other type throws
            // InvalidCastException before the dialog opens.
            form.SetDocument((string)value);
            // show the form as a modal dialog
            DialogResult result = editorService.ShowDialog(form);
            if (result == DialogResult.OK)
            {
                returnValue = form.GetDocument();
            }
            else
            {
                // On Cancel or when the dialog is closed, the same object comes back, so the
                // property keeps its old value.
                returnValue = value;
            }
            return returnValue;

        }

    }
}
