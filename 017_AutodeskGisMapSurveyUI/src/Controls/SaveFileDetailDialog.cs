/*
 * Specializes CommonFileDetailDialog for saving. Reset turns the overwrite prompt on, turns the
 * file-must-exist check and the preview panel off, and hides and unchecks the read-only box. Each
 * overridden setter ignores the value it is given and writes back the same setting that Reset
 * chose, so these properties stay fixed after construction.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using Autodesk.Gis.Map.Survey.UI.NativeMethods;
using System.ComponentModel;


namespace Autodesk.Gis.Map.Survey.UI.Controls
{
    public sealed class SaveFileDetailDialog : CommonFileDetailDialog
    {
        public SaveFileDetailDialog()
        {
            Reset();
        }

        public override void Reset()
        {
            base.Reset();

            //this must not manually changeable
            EnablePreviewPanel = false;

            // The OverwritePrompt setter below writes true again whatever it is given, so the
            // prompt stays on.
            SetOption(OpenFileNameFlags.OverWritePrompt, true);

            //go against the default, it's *much*more* likely that the app
            //wants a save as dialog not create a new file dialog
            SetOption(OpenFileNameFlags.FileMustExist, false);

            // The two flags together keep the read-only box hidden and unchecked; ShowReadOnly and
            // ReadOnlyChecked below apply the same values again.
            SetOption(OpenFileNameFlags.HideReadOnly, true);
            SetOption(OpenFileNameFlags.ReadOnly, false);
        }

        /// <summary>
        /// The getter reports false whatever the base holds, and the setter passes false down, so
        /// the preview panel never turns on.
        /// </summary>
        public override bool EnablePreviewPanel
        {
            get
            {
                return false;
            }
            set
            {
                base.EnablePreviewPanel = false;
            }
        }        

        public override bool CheckFileExists
        {
            get
            {
                return GetOption(OpenFileNameFlags.FileMustExist);
            }
            set
            {
                // Assigning true is ignored, so the dialog accepts names of files that do not
                // exist yet.
                SetOption(OpenFileNameFlags.FileMustExist, false);
            }
        }

        public override bool ReadOnlyChecked
        {
            get
            {
                return GetOption(OpenFileNameFlags.ReadOnly);
            }
            set
            {
                // Any assignment clears the flag, so ReadOnlyChecked stays false.
                SetOption(OpenFileNameFlags.ReadOnly, false);
            }
        }

        public override bool ShowReadOnly
        {
            get
            {
                return !GetOption(OpenFileNameFlags.HideReadOnly);
            }
            set
            {
                // HideReadOnly is the inverse of ShowReadOnly; any assignment sets it, so
                // ShowReadOnly keeps reading false.
                SetOption(OpenFileNameFlags.HideReadOnly, true);
            }
        }

        public override bool OverwritePrompt
        {
            get
            {
                return GetOption(OpenFileNameFlags.OverWritePrompt);
            }
            set
            {
                SetOption(OpenFileNameFlags.OverWritePrompt, true);
            }
        }        
    }
}
