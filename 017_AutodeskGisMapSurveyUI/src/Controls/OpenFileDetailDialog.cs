/*
 * Specializes CommonFileDetailDialog for opening files with the overwrite prompt held off: Reset
 * clears the flag, and the OverwritePrompt setter ignores the value it is given and always writes
 * false.
 */
using Autodesk.Gis.Map.Survey.UI.NativeMethods;

namespace Autodesk.Gis.Map.Survey.UI.Controls
{
    public sealed class OpenFileDetailDialog : CommonFileDetailDialog
    {
        public OpenFileDetailDialog()
        {
            Reset();
        }

        public override void Reset()
        {
            base.Reset();
            SetOption(OpenFileNameFlags.OverWritePrompt, false);
        }

        public override bool OverwritePrompt
        {
            get
            {
                return GetOption(OpenFileNameFlags.OverWritePrompt);
            }
            set
            {
                SetOption(OpenFileNameFlags.OverWritePrompt, false);
            }
        }
    }
}
