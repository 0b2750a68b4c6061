// Stand-in for the host's task dialogs (Autodesk.Windows.TaskDialog). The dialog definitions live
// in XAML files that are not available here, so a dialog shows as a plain WinForms message box
// naming the dialog and its parameters; a dialog whose buttons a caller reads shows them (by the
// table below) and hands the pressed button's id to the caller's callback.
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

        // The buttons (id, text) of the dialogs whose callers read the pressed button's id.
        private static readonly Dictionary<string, KeyValuePair<int, string>[]> buttons = new Dictionary<string, KeyValuePair<int, string>[]>
        {
            { "DataExtensionUI.ConfirmDelete", new[] { new KeyValuePair<int, string>(1001, "Delete"), new KeyValuePair<int, string>(1002, "Cancel") } },
        };

        public string ExpandedText { get; set; }
        public TaskDialogCallback Callback { get; set; }
        public object CallbackData { get; set; }

        /// <summary>
        /// Shows the dialog; for a dialog with known buttons, the pressed button's id goes to the
        /// callback, which keeps the dialog open by returning true.
        /// </summary>
        public DialogResult Show()
        {
            string text = parameters.Count == 0 ? id : string.Join(Environment.NewLine, parameters.Select(p => p.Key + ": " + p.Value));
            if (!string.IsNullOrEmpty(ExpandedText))
                text += Environment.NewLine + Environment.NewLine + ExpandedText;
            KeyValuePair<int, string>[] known;
            if (Callback == null || !buttons.TryGetValue(id, out known))
                return MessageBox.Show(text, id);
            using (Form form = new Form { Text = id, Width = 420, Height = 240, FormBorderStyle = FormBorderStyle.FixedDialog })
            {
                FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
                foreach (KeyValuePair<int, string> button in known.AsEnumerable().Reverse())
                {
                    Button control = new Button { Text = button.Value };
                    int buttonId = button.Key;
                    control.Click += delegate
                    {
                        if (!Callback(new ActiveTaskDialog(), new TaskDialogCallbackArgs { ButtonId = buttonId }, CallbackData))
                            form.Close();
                    };
                    panel.Controls.Add(control);
                }
                form.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill });
                form.Controls.Add(panel);
                return form.ShowDialog();
            }
        }
    }

    public class ActiveTaskDialog
    {
    }

    public class TaskDialogCallbackArgs
    {
        public int ButtonId { get; set; }
    }

    public delegate bool TaskDialogCallback(ActiveTaskDialog taskDialog, TaskDialogCallbackArgs args, object callbackData);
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
