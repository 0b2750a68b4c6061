// Stand-in for the host's task dialogs (Autodesk.Windows.TaskDialog). The dialog definitions live
// in XAML files that are not available here, so a dialog shows as a plain WinForms message box
// naming the dialog and its parameters; a dialog whose buttons a caller reads shows them (by the
// table below), hands the pressed button's id to the caller's callback and gives it. A dialog built in code
// (title, instruction, content, common buttons, icon) shows as a message box with those buttons;
// Show gives the pressed button's id (1 OK, 2 Cancel, 4 Retry, 6 Yes, 7 No).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Autodesk.Windows
{
    [Flags]
    public enum TaskDialogCommonButtons
    {
        None = 0,
        Ok = 1,
        OK = Ok,
        Yes = 2,
        No = 4,
        Cancel = 8,
        Retry = 16,
        Close = 32,
    }

    public enum TaskDialogIcon
    {
        None,
        Warning,
        Error,
        Information,
        Shield,
        TaskDialogIconWarning = Warning,
    }

    /// <summary>A button of a task dialog: the id Show gives when it is pressed, its text.</summary>
    public class TaskDialogButton
    {
        public TaskDialogButton(int id, string text)
        {
            Id = id;
            Text = text;
        }

        public int Id { get; }
        public string Text { get; }
    }

    public class TaskDialog
    {
        private readonly string id;
        private readonly Dictionary<string, string> parameters;

        public TaskDialog()
            : this(null, null)
        {
        }

        public string WindowTitle { get; set; }
        public string MainInstruction { get; set; }
        public string ContentText { get; set; }
        public TaskDialogCommonButtons CommonButtons { get; set; }
        public TaskDialogIcon MainIcon { get; set; }
        public bool AllowDialogCancellation { get; set; }
        /// <summary>Whether the buttons show as command links (here they are plain buttons).</summary>
        public bool UseCommandLinks { get; set; }
        public bool ShowProgressBar { get; set; }
        public List<TaskDialogButton> Buttons { get; } = new List<TaskDialogButton>();
        public int DefaultButton { get; set; }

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

        // The read-only workflow file dialogs: clear the flag, save under another name, or cancel.
        private static readonly KeyValuePair<int, string>[] readOnlyFile = { new KeyValuePair<int, string>(1001, "Overwrite"), new KeyValuePair<int, string>(1002, "Save As"), new KeyValuePair<int, string>(2, "Cancel") };

        // The buttons (id, text) of the dialogs whose callers read the pressed button's id.
        private static readonly Dictionary<string, KeyValuePair<int, string>[]> buttons = new Dictionary<string, KeyValuePair<int, string>[]>
        {
            { "DataExtensionUI.ConfirmDelete", new[] { new KeyValuePair<int, string>(1001, "Delete"), new KeyValuePair<int, string>(1002, "Cancel") } },
            { "Workflow.OverWriteReadOnlyFileSave", readOnlyFile },
            { "Workflow.OverWriteReadOnlyFileRun", readOnlyFile },
        };

        public string ExpandedText { get; set; }
        public TaskDialogCallback Callback { get; set; }
        public object CallbackData { get; set; }

        /// <summary>
        /// Shows the dialog; for a dialog with known buttons, the pressed button's id goes to the
        /// callback, if any, which keeps the dialog open by returning true, and Show gives it
        /// (2 when the dialog is closed otherwise).
        /// </summary>
        public int Show()
        {
            if (id == null && Buttons.Count > 0)
                return ShowButtons();
            if (id == null)
                return (int)MessageBox.Show(string.Join(Environment.NewLine + Environment.NewLine, new[] { MainInstruction, ContentText }.Where(t => !string.IsNullOrEmpty(t))),
                    WindowTitle ?? "", CommonButtonsOf(CommonButtons), (MessageBoxIcon)Enum.Parse(typeof(MessageBoxIcon), MainIcon == TaskDialogIcon.Shield ? "Warning" : MainIcon.ToString()));
            string text = parameters.Count == 0 ? id : string.Join(Environment.NewLine, parameters.Select(p => p.Key + ": " + p.Value));
            if (!string.IsNullOrEmpty(ExpandedText))
                text += Environment.NewLine + Environment.NewLine + ExpandedText;
            KeyValuePair<int, string>[] known;
            if (!buttons.TryGetValue(id, out known))
                return (int)MessageBox.Show(text, id);
            int pressed = 2;
            using (Form form = new Form { Text = id, Width = 420, Height = 240, FormBorderStyle = FormBorderStyle.FixedDialog })
            {
                FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
                foreach (KeyValuePair<int, string> button in known.AsEnumerable().Reverse())
                {
                    Button control = new Button { Text = button.Value };
                    int buttonId = button.Key;
                    control.Click += delegate
                    {
                        pressed = buttonId;
                        if (Callback == null || !Callback(new ActiveTaskDialog(), new TaskDialogCallbackArgs { ButtonId = buttonId }, CallbackData))
                            form.Close();
                    };
                    panel.Controls.Add(control);
                }
                form.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill });
                form.Controls.Add(panel);
                form.ShowDialog();
            }
            return pressed;
        }

        /// <summary>The dialog's own buttons; closing it otherwise gives 2 (Cancel).</summary>
        private int ShowButtons()
        {
            int pressed = 2;
            using (Form form = new Form { Text = WindowTitle ?? "", Width = 420, Height = 240, FormBorderStyle = FormBorderStyle.FixedDialog, ControlBox = AllowDialogCancellation })
            {
                FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
                foreach (TaskDialogButton button in Enumerable.Reverse(Buttons))
                {
                    Button control = new Button { Text = button.Text, AutoSize = true };
                    int buttonId = button.Id;
                    control.Click += delegate { pressed = buttonId; form.Close(); };
                    panel.Controls.Add(control);
                    if (buttonId == DefaultButton)
                        form.AcceptButton = control;
                }
                form.Controls.Add(new Label { Text = string.Join(Environment.NewLine + Environment.NewLine, new[] { MainInstruction, ContentText }.Where(t => !string.IsNullOrEmpty(t))), Dock = DockStyle.Fill });
                form.Controls.Add(panel);
                form.ShowDialog();
            }
            return pressed;
        }

        private static MessageBoxButtons CommonButtonsOf(TaskDialogCommonButtons buttons)
        {
            bool yes = (buttons & TaskDialogCommonButtons.Yes) != 0, cancel = (buttons & TaskDialogCommonButtons.Cancel) != 0;
            if (yes)
                return cancel ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo;
            if ((buttons & TaskDialogCommonButtons.Retry) != 0)
                return MessageBoxButtons.RetryCancel;
            return cancel ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK;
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
