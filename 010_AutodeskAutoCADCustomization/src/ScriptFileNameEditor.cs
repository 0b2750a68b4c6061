using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Autodesk.AutoCAD;

namespace Autodesk.AutoCAD.Customization
{
    public class ScriptFileNameEditor:System.Windows.Forms.Design.FileNameEditor
    {
        /// <summary>
        /// Static, so shared by every editor instance: only the first dialog in the process gets
        /// the menu file's folder as its start directory.
        /// </summary>
        static private bool initDialog = true;

        private OpenFileDialog openFileDialog;

        /// <summary>
        /// Opens the script file dialog on the value (set up by InitializeDialog when first opened)
        /// and gives the chosen file, or the value on Cancel. Mono's base editor opens no dialog.
        /// </summary>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (openFileDialog == null)
            {
                openFileDialog = new OpenFileDialog();
                InitializeDialog(openFileDialog);
            }
            if (value is string)
            {
                openFileDialog.FileName = (string)value;
            }
            return openFileDialog.ShowDialog() == DialogResult.OK ? openFileDialog.FileName : value;
        }

        protected override void InitializeDialog(OpenFileDialog openFileDialog)
        {
            openFileDialog.Filter = "SCR(*.scr)|*.SCR";
            openFileDialog.Title = LocalResources.GetString("DLG_Get_Script_File_Title"); 

            if (initDialog)
            {
                Interop.AcadPreferences acPref = (Interop.AcadPreferences)Autodesk.AutoCAD.ApplicationServices.Application.Preferences;
                string strCfgFile = acPref.Files.MenuFile;

                if (!Util.IsEmpty(strCfgFile) && strCfgFile != ".")
                {
                    string strCfgDir = strCfgFile;

                    // For "C:\\cfg\\acad.cuix" the directory becomes "C:\\cfg"; with no backslash,
                    // or one only at index 0, the whole string is used as the directory. The separator is
                    // the platform's, so the same split works where paths use "/".
                    int lastIndex = strCfgFile.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                    if (lastIndex > 0)
                    {
                        strCfgDir = strCfgFile.Remove(lastIndex);
                    }
                    openFileDialog.InitialDirectory = strCfgDir;
                }

                // Cleared even when no directory was set, so later dialogs keep whatever folder
                // the dialog itself remembers.
                initDialog = false;
            }

        }
    }
}
