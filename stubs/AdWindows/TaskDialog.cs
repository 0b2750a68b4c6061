// Stand-in for the host's task dialogs (Autodesk.Windows.TaskDialog). The dialog definitions live
// in XAML files that are not available here, so a dialog shows as a plain WinForms message box
// naming the dialog and its parameters.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Autodesk.Windows
{
    public class TaskDialog
    {
        private readonly string id;
        private readonly Dictionary<string, string> parameters;

        private TaskDialog(string id, Dictionary<string, string> parameters)
        {
            this.id = id;
            this.parameters = parameters ?? new Dictionary<string, string>();
        }

        /// <summary>The dialog with the given id from a dialog definition file.</summary>
        public static TaskDialog CreateFromFile(Uri file, string id, Dictionary<string, string> parameters)
        {
            return new TaskDialog(id, parameters);
        }

        public DialogResult Show()
        {
            string text = parameters.Count == 0 ? id : string.Join(Environment.NewLine, parameters.Select(p => p.Key + ": " + p.Value));
            return MessageBox.Show(text, id);
        }
    }
}

namespace Autodesk.Internal.Windows
{
    /// <summary>Tooltips of the host's controls, over a WinForms tooltip.</summary>
    public class ControlToolTip
    {
        private readonly ToolTip toolTip = new ToolTip();

        public void SetToolTip(Control control, string text)
        {
            toolTip.SetToolTip(control, text);
        }
    }
}
