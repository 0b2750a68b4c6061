/*
 * Property-grid editor that opens a window previewing the workflow file named by the value instead
 * of changing the value. The value is always returned unchanged.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using Autodesk.Gis.Map.Workflow.HostService;
using Autodesk.Gis.Map.Workflow.Resource;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using Autodesk.Gis.Map.Workflow.Services;
using Autodesk.Gis.Map.Workflow.ComponentModel;
namespace Autodesk.Gis.Map.Workflow.Activities
{
    /// <summary>
    /// This class serves as the UITypeEditor for displaying the preview window of the invoked workflow
    /// </summary>
    public class InvokeWorkflowPreviewEditor : UITypeEditor
    {
        /// <summary>
        /// Returns the UI editor style
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal style makes the grid show a button for this property that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }


        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // With no file set, only a message is shown and no window is built.
            if (value == null)
            {
                System.Windows.Forms.MessageBox.Show(LocalizedStrings.GetString("WorkflowNotSpecified"));
                return value;
            }

            Window previewWindow = new Window();
            previewWindow.Width = 500;
            previewWindow.Height = 600;
            // A value that is not a string becomes null here, so the title and the preview both
            // receive null.
            string file = value as string;
            previewWindow.Title = file;

            Uri iconUri = new Uri("pack://application:,,,/013_AutodeskGisMapWorkflowActivities;component/Resources/adskmap.ico", UriKind.RelativeOrAbsolute);
            previewWindow.Icon = BitmapFrame.Create(iconUri);
            
            // The host service gets the prepared window and the file path and runs the preview
            // itself.
            WorkflowHostService.GetInstance().PreviewWorkflow(previewWindow, file);            
            
            return value;
        }
    }
}
