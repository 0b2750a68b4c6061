// Stand-in for the text editor control (ICSharpCode.TextEditor): the control, its text area (a
// multi-line WinForms text box), selection, caret and clipboard handling.
using System;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor
{
    public class TextEditorControl : UserControl
    {
        private ITextEditorProperties properties = new DefaultTextEditorProperties();

        public TextEditorControl()
        {
            TextArea = new TextArea(this);
            // Document is made here and has no setter, whereas the library's control lets a
            // document be assigned.
            Document = new DefaultDocument(TextArea);
            Controls.Add(TextArea);
        }

        public IDocument Document { get; }
        public TextArea TextArea { get; }

        public ITextEditorProperties TextEditorProperties
        {
            get { return properties; }
            set
            {
                properties = value;
                if (value.Font != null)
                    TextArea.Font = value.Font;
            }
        }

        public override string Text
        {
            get { return Document.TextContent; }
            set { Document.TextContent = value; }
        }

        public IndentStyle IndentStyle
        {
            get { return properties.IndentStyle; }
            set { properties.IndentStyle = value; }
        }

        public bool IsIconBarVisible
        {
            get { return properties.IsIconBarVisible; }
            set { properties.IsIconBarVisible = value; }
        }

        public bool ShowInvalidLines
        {
            get { return properties.ShowInvalidLines; }
            set { properties.ShowInvalidLines = value; }
        }

        public int TabIndent
        {
            get { return properties.TabIndent; }
            set { properties.TabIndent = value; }
        }

        public bool UseAntiAliasFont
        {
            get { return properties.UseAntiAliasedFont; }
            set { properties.UseAntiAliasedFont = value; }
        }
    }

    /// <summary>A position in the text: zero-based column and line.</summary>
    public struct TextLocation
    {
        public TextLocation(int column, int line)
        {
            X = column;
            Y = line;
        }

        public int X { get; }
        public int Y { get; }
        public int Column { get { return X; } }
        public int Line { get { return Y; } }
    }

    /// <summary>
    /// The library's text area is a control that draws the text itself; here it is a multi-line
    /// WinForms text box, so selection, caret, scrolling and typing are the text box's own.
    /// </summary>
    public class TextArea : TextBox
    {
        internal TextArea(TextEditorControl editor)
        {
            Editor = editor;
            Multiline = true;
            AcceptsReturn = true;
            AcceptsTab = true;
            WordWrap = false;
            ScrollBars = ScrollBars.Both;
            Dock = DockStyle.Fill;
            SelectionManager = new SelectionManager(this);
            ClipboardHandler = new TextAreaClipboardHandler();
            Caret = new Caret(this);
        }

        internal TextEditorControl Editor { get; }
        public SelectionManager SelectionManager { get; }
        public TextAreaClipboardHandler ClipboardHandler { get; }
        public Caret Caret { get; }

        /// <summary>The folding margin; folds are not drawn by this stand-in, so it stays empty.</summary>
        public Control FoldMargin { get; } = new Control();

        public void Refresh(Control margin)
        {
            margin.Invalidate();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Control && (e.KeyCode == Keys.Z || e.KeyCode == Keys.Y))
            {
                if (e.KeyCode == Keys.Z)
                    Editor.Document.UndoStack.Undo();
                else
                    Editor.Document.UndoStack.Redo();
                e.Handled = e.SuppressKeyPress = true;
                return;
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.KeyChar == '\r' && Editor.IndentStyle != IndentStyle.None && Editor.Document.FormattingStrategy != null)
                BeginInvoke((Action)(() => Editor.Document.FormattingStrategy.FormatLine(this, Editor.Document.OffsetToPosition(SelectionStart).Line, SelectionStart, '\n')));
        }
    }

    public class SelectionManager
    {
        private readonly TextArea textArea;

        internal SelectionManager(TextArea textArea)
        {
            this.textArea = textArea;
        }

        public bool HasSomethingSelected
        {
            get { return textArea.SelectionLength > 0; }
        }

        public void ClearSelection()
        {
            textArea.SelectionLength = 0;
        }

        public void SetSelection(ISelection selection)
        {
            textArea.Select(selection.Offset, selection.Length);
        }
    }

    public class TextAreaClipboardHandler
    {
        internal TextAreaClipboardHandler()
        {
        }

        public bool EnablePaste
        {
            get { return Clipboard.ContainsText(); }
        }
    }

    public class Caret
    {
        private readonly TextArea textArea;

        internal Caret(TextArea textArea)
        {
            this.textArea = textArea;
        }

        public TextLocation Position
        {
            get { return textArea.Editor.Document.OffsetToPosition(textArea.SelectionStart); }
            set
            {
                textArea.SelectionStart = textArea.Editor.Document.PositionToOffset(value);
                textArea.SelectionLength = 0;
            }
        }
    }
}
