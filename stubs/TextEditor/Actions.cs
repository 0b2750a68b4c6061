// Stand-in for the text editor's edit actions (ICSharpCode.TextEditor.Actions): clipboard and
// selection commands on the text area.
using System.Windows.Forms;

namespace ICSharpCode.TextEditor.Actions
{
    public abstract class AbstractEditAction
    {
        /// <summary>
        /// Unlike the library, whose edit actions also carry the keys they are bound to, these have
        /// only Execute and act only when they are called.
        /// </summary>
        public abstract void Execute(TextArea textArea);

        /// <summary>With nothing selected and CutCopyWholeLine set, the caret's whole line is selected.</summary>
        protected static void SelectLineIfNothingSelected(TextArea textArea)
        {
            if (textArea.SelectionLength > 0 || !textArea.Editor.TextEditorProperties.CutCopyWholeLine)
                return;
            int line = textArea.Editor.Document.OffsetToPosition(textArea.SelectionStart).Line;
            int start = textArea.Editor.Document.PositionToOffset(new TextLocation(0, line));
            int next = textArea.Text.IndexOf('\n', start);
            textArea.Select(start, (next < 0 ? textArea.TextLength : next + 1) - start);
        }
    }

    public class Copy : AbstractEditAction
    {
        public override void Execute(TextArea textArea)
        {
            SelectLineIfNothingSelected(textArea);
            if (textArea.SelectionLength > 0)
                Clipboard.SetText(textArea.SelectedText);
        }
    }

    public class Cut : AbstractEditAction
    {
        public override void Execute(TextArea textArea)
        {
            SelectLineIfNothingSelected(textArea);
            if (textArea.SelectionLength > 0)
            {
                Clipboard.SetText(textArea.SelectedText);
                textArea.SelectedText = "";
            }
        }
    }

    public class Delete : AbstractEditAction
    {
        public override void Execute(TextArea textArea)
        {
            if (textArea.SelectionLength == 0 && textArea.SelectionStart < textArea.TextLength)
                textArea.SelectionLength = 1;
            textArea.SelectedText = "";
        }
    }

    public class Paste : AbstractEditAction
    {
        public override void Execute(TextArea textArea)
        {
            if (Clipboard.ContainsText())
                textArea.SelectedText = Clipboard.GetText();
        }
    }

    public class SelectWholeDocument : AbstractEditAction
    {
        public override void Execute(TextArea textArea)
        {
            textArea.SelectAll();
        }
    }
}
