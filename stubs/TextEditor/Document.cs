// Stand-in for the text editor's document model (ICSharpCode.TextEditor.Document): the text of the
// text area with offsets and positions, change events, undo history, selections, the editor's
// properties, and the highlighting, folding and formatting strategy hooks.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace ICSharpCode.TextEditor.Document
{
    public enum IndentStyle { None, Auto, Smart }
    public enum LineViewerStyle { None, FullRow }
    public enum BracketMatchingStyle { Before, After }

    /// <summary>
    /// Unlike the library's event arguments, which also give the offset, length and text of a
    /// change, these carry only the document.
    /// </summary>
    public class DocumentEventArgs : EventArgs
    {
        public DocumentEventArgs(IDocument document)
        {
            Document = document;
        }

        public IDocument Document { get; }
    }

    public delegate void DocumentEventHandler(object sender, DocumentEventArgs e);

    public interface IDocument
    {
        string TextContent { get; set; }
        int TextLength { get; }
        IHighlightingStrategy HighlightingStrategy { get; set; }
        IFormattingStrategy FormattingStrategy { get; set; }
        FoldingManager FoldingManager { get; }
        UndoStack UndoStack { get; }
        event DocumentEventHandler DocumentChanged;
        TextLocation OffsetToPosition(int offset);
        int PositionToOffset(TextLocation position);
    }

    /// <summary>
    /// The library's document keeps its own text buffer and line list; this stub keeps no text of
    /// its own but reads and writes the text box, so each offset or position lookup scans the whole
    /// text again.
    /// </summary>
    internal sealed class DefaultDocument : IDocument
    {
        private readonly TextArea textArea;
        private string lastText = "";

        internal DefaultDocument(TextArea textArea)
        {
            this.textArea = textArea;
            FoldingManager = new FoldingManager(this);
            UndoStack = new UndoStack(this);
            // Every text box change counts as one edit, and the whole previous text is pushed for
            // undo, where the library records each insert or remove as its own undoable operation.
            textArea.TextChanged += (sender, e) =>
            {
                UndoStack.Record(lastText);
                lastText = textArea.Text;
                DocumentChanged?.Invoke(this, new DocumentEventArgs(this));
            };
        }

        public string TextContent
        {
            get { return textArea.Text; }
            set { textArea.Text = value ?? ""; }
        }

        public int TextLength
        {
            get { return textArea.TextLength; }
        }

        public IHighlightingStrategy HighlightingStrategy { get; set; }
        public IFormattingStrategy FormattingStrategy { get; set; }
        public FoldingManager FoldingManager { get; }
        public UndoStack UndoStack { get; }
        public event DocumentEventHandler DocumentChanged;

        public TextLocation OffsetToPosition(int offset)
        {
            string text = TextContent;
            offset = Math.Max(0, Math.Min(offset, text.Length));
            int line = 0, lineStart = 0;
            for (int i = 0; i < offset; i++)
            {
                if (text[i] == '\n')
                {
                    line++;
                    lineStart = i + 1;
                }
            }
            return new TextLocation(offset - lineStart, line);
        }

        public int PositionToOffset(TextLocation position)
        {
            string text = TextContent;
            int offset = 0;
            for (int line = 0; line < position.Line; line++)
            {
                int end = text.IndexOf('\n', offset);
                if (end < 0)
                    return text.Length;
                offset = end + 1;
            }
            int lineEnd = text.IndexOf('\n', offset);
            return Math.Min(offset + position.Column, lineEnd < 0 ? text.Length : lineEnd);
        }
    }

    /// <summary>The texts before each edit (undo) and after each undone edit (redo).</summary>
    public class UndoStack
    {
        private readonly IDocument document;
        private readonly Stack<string> undo = new Stack<string>();
        private readonly Stack<string> redo = new Stack<string>();
        private bool restoring;

        internal UndoStack(IDocument document)
        {
            this.document = document;
        }

        public bool CanUndo
        {
            get { return undo.Count > 0; }
        }

        public bool CanRedo
        {
            get { return redo.Count > 0; }
        }

        internal void Record(string previousText)
        {
            if (restoring)
                return;
            undo.Push(previousText);
            redo.Clear();
        }

        public void Undo()
        {
            if (CanUndo)
                Restore(undo.Pop(), redo);
        }

        public void Redo()
        {
            if (CanRedo)
                Restore(redo.Pop(), undo);
        }

        private void Restore(string text, Stack<string> other)
        {
            other.Push(document.TextContent);
            restoring = true;
            try
            {
                document.TextContent = text;
            }
            finally
            {
                restoring = false;
            }
        }
    }

    public interface ISelection
    {
        int Offset { get; }
        int Length { get; }
    }

    public class DefaultSelection : ISelection
    {
        public DefaultSelection(IDocument document, TextLocation startPosition, TextLocation endPosition)
        {
            Offset = document.PositionToOffset(startPosition);
            Length = Math.Max(0, document.PositionToOffset(endPosition) - Offset);
        }

        public int Offset { get; }
        public int Length { get; }
    }

    /// <summary>Names the highlighting of a document; this stand-in draws no colours.</summary>
    public interface IHighlightingStrategy
    {
        string Name { get; }
    }

    public static class HighlightingStrategyFactory
    {
        private sealed class NamedHighlighting : IHighlightingStrategy
        {
            public string Name { get; set; }
        }

        public static IHighlightingStrategy CreateHighlightingStrategy(string name)
        {
            return new NamedHighlighting { Name = name };
        }
    }

    /// <summary>A foldable region, from the start to the end offset of the text.</summary>
    public class FoldMarker
    {
        public FoldMarker(int startOffset, int endOffset)
        {
            StartOffset = startOffset;
            EndOffset = endOffset;
        }

        public int StartOffset { get; }
        public int EndOffset { get; }
    }

    public interface IFoldingStrategy
    {
        List<FoldMarker> GenerateFoldMarkers(IDocument document, string fileName, object parseInformation);
    }

    public interface IFormattingStrategy
    {
        /// <summary>Called after a character was typed at the caret offset on the given line.</summary>
        void FormatLine(TextArea textArea, int line, int caretOffset, char charTyped);
    }

    public class FoldingManager
    {
        private readonly IDocument document;

        internal FoldingManager(IDocument document)
        {
            this.document = document;
        }

        public IFoldingStrategy FoldingStrategy { get; set; }
        public List<FoldMarker> FoldMarker { get; private set; } = new List<FoldMarker>();

        public void UpdateFoldings(string fileName, object parseInfo)
        {
            if (FoldingStrategy != null)
                FoldMarker = FoldingStrategy.GenerateFoldMarkers(document, fileName, parseInfo);
        }
    }

    public interface ITextEditorProperties
    {
        Font Font { get; set; }
        IndentStyle IndentStyle { get; set; }
        bool ShowSpaces { get; set; }
        string LineTerminator { get; set; }
        bool ShowTabs { get; set; }
        bool ShowInvalidLines { get; set; }
        bool ShowEOLMarker { get; set; }
        bool UseAntiAliasedFont { get; set; }
        int TabIndent { get; set; }
        bool CutCopyWholeLine { get; set; }
        LineViewerStyle LineViewerStyle { get; set; }
        bool MouseWheelScrollDown { get; set; }
        bool MouseWheelTextZoom { get; set; }
        bool AllowCaretBeyondEOL { get; set; }
        bool AutoInsertCurlyBracket { get; set; }
        BracketMatchingStyle BracketMatchingStyle { get; set; }
        bool ConvertTabsToSpaces { get; set; }
        bool ShowMatchingBracket { get; set; }
        bool EnableFolding { get; set; }
        bool ShowVerticalRuler { get; set; }
        bool IsIconBarVisible { get; set; }
        Encoding Encoding { get; set; }
    }

    public class DefaultTextEditorProperties : ITextEditorProperties
    {
        public Font Font { get; set; }
        public IndentStyle IndentStyle { get; set; } = IndentStyle.Smart;
        public bool ShowSpaces { get; set; }
        public string LineTerminator { get; set; } = "\r\n";
        public bool ShowTabs { get; set; }
        public bool ShowInvalidLines { get; set; }
        public bool ShowEOLMarker { get; set; }
        public bool UseAntiAliasedFont { get; set; }
        public int TabIndent { get; set; } = 4;
        public bool CutCopyWholeLine { get; set; } = true;
        public LineViewerStyle LineViewerStyle { get; set; }
        public bool MouseWheelScrollDown { get; set; } = true;
        public bool MouseWheelTextZoom { get; set; } = true;
        public bool AllowCaretBeyondEOL { get; set; }
        public bool AutoInsertCurlyBracket { get; set; } = true;
        public BracketMatchingStyle BracketMatchingStyle { get; set; } = BracketMatchingStyle.After;
        public bool ConvertTabsToSpaces { get; set; }
        public bool ShowMatchingBracket { get; set; } = true;
        public bool EnableFolding { get; set; } = true;
        public bool ShowVerticalRuler { get; set; } = true;
        public bool IsIconBarVisible { get; set; } = true;
        public Encoding Encoding { get; set; } = Encoding.UTF8;
    }
}
