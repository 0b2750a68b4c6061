/*
 * An ICSharpCode TextEditorControl set up for XML: the constructor installs XML highlighting,
 * folding and formatting strategies, applies a fixed set of editor properties, and recomputes
 * folds after every document change. The Can* methods report from selection, clipboard, undo-stack
 * or content state whether each command applies, so a host can enable its menu items. The matching
 * command methods run the library's edit actions against TextArea. FormatXml reparses the whole
 * text and replaces it with an indented form, and SelectText selects a range, clamping its end to
 * the document length.
 */
using System;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Document;
using System.Drawing;
using ICSharpCode.TextEditor.Actions;
using ICSharpCode.TextEditor.Addons;
using System.Xml;
using System.IO;
using ICSharpCode.TextEditor;

namespace Autodesk.Map.MapDebugger.Common
{
    public class XmlEditor : TextEditorControl
    {

        public XmlEditor()
        {
            Document.HighlightingStrategy = HighlightingStrategyFactory.CreateHighlightingStrategy("XML");
            Document.FoldingManager.FoldingStrategy = new XmlFoldingStrategy();
            Document.FormattingStrategy = new XmlFormattingStrategy();
            TextEditorProperties = InitializeProperties();
            // Every edit therefore reruns UpdateFoldings, which keeps the fold markers in step
            // with the text as it is typed.
            Document.DocumentChanged += new DocumentEventHandler(Document_DocumentChanged);
        }

        public bool CanCopy()
        {
            return (TextArea.SelectionManager.HasSomethingSelected);
        }

        public bool CanCut()
        {
            return (TextArea.SelectionManager.HasSomethingSelected);
        }

        public bool CanDelete()
        {
            // Delete is enabled under the same rule as Copy, which is only when a selection
            // exists.
            return (CanCopy());
        }

        public bool CanFormatXaml()
        {
            // Formatting is offered whenever the text contains anything other than whitespace. The
            // text is not checked for well-formed XML here, so FormatXml can still throw.
            return (CanSelectAll());
        }

        public bool CanPaste()
        {
            return (TextArea.ClipboardHandler.EnablePaste);
        }

        public bool CanRedo()
        {
            return (Document.UndoStack.CanRedo);
        }

        public bool CanSelectAll()
        {
            if (Document.TextContent == null)
            {
                return false;
            }

            // Text that holds only whitespace counts as empty, so both SelectAll and FormatXml
            // report false for it.
            if (Document.TextContent.Trim().Equals(String.Empty))
            {
                return false;
            }

            return true;
        }

        public bool CanUndo()
        {
            return (Document.UndoStack.CanUndo);
        }

        public void Copy()
        {
            AbstractEditAction copyAction = new ICSharpCode.TextEditor.Actions.Copy();
            copyAction.Execute(TextArea);
            // Focus is returned to TextArea so that typing continues in the editor after the
            // command; Cut, Delete, Paste and SelectAll do the same.
            TextArea.Focus();
        }

        public void Cut()
        {
            AbstractEditAction cutAction = new ICSharpCode.TextEditor.Actions.Cut();
            cutAction.Execute(TextArea);
            TextArea.Focus();
        }

        public void Delete()
        {
            AbstractEditAction deleteAction = new ICSharpCode.TextEditor.Actions.Delete();
            deleteAction.Execute(TextArea);
            TextArea.Focus();
        }

        private void Document_DocumentChanged(object sender, DocumentEventArgs e)
        {
            UpdateFoldings();
        }

        public void FormatXml()
        {
            XmlDocument xDoc = new XmlDocument();
            // With a null resolver, LoadXml does not fetch external DTDs or entities. If the text
            // is malformed, LoadXml throws XmlException before the editor text is changed.
            xDoc.XmlResolver = null;
            xDoc.LoadXml(this.Text);

            MemoryStream memoryStream = new MemoryStream();
            // UTF8Encoding(false) writes no byte-order mark, so the decoded string does not begin
            // with a BOM character.
            XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, new System.Text.UTF8Encoding(false));
            xmlTextWriter.Formatting = Formatting.Indented;

            xDoc.WriteTo(xmlTextWriter);
            xmlTextWriter.Flush();

            // GetBuffer returns the whole internal array, which can be longer than the data
            // written. Decoding only memoryStream.Length bytes drops the unused tail.
            string prettyXml = System.Text.Encoding.UTF8.GetString(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
            this.Text = prettyXml;
        }

        private ITextEditorProperties InitializeProperties()
        {
            ITextEditorProperties textEditorProperties = new DefaultTextEditorProperties();
            textEditorProperties.Font = new Font("Consolas", 10.0f);
            textEditorProperties.IndentStyle = IndentStyle.Auto;
            textEditorProperties.ShowSpaces = false;
            textEditorProperties.LineTerminator = "\n";
            textEditorProperties.ShowTabs = false;
            textEditorProperties.ShowInvalidLines = false;
            textEditorProperties.ShowEOLMarker = false;
            textEditorProperties.UseAntiAliasedFont = true;
            textEditorProperties.TabIndent = 3;
            textEditorProperties.CutCopyWholeLine = true;
            textEditorProperties.LineViewerStyle = LineViewerStyle.None;
            textEditorProperties.MouseWheelScrollDown = true;
            textEditorProperties.MouseWheelTextZoom = true;
            textEditorProperties.AllowCaretBeyondEOL = false;
            textEditorProperties.AutoInsertCurlyBracket = true;
            textEditorProperties.BracketMatchingStyle = BracketMatchingStyle.After;
            textEditorProperties.ConvertTabsToSpaces = false;
            textEditorProperties.ShowMatchingBracket = true;
            textEditorProperties.EnableFolding = true;
            textEditorProperties.ShowVerticalRuler = false;
            textEditorProperties.IsIconBarVisible = false;
            textEditorProperties.Encoding = System.Text.Encoding.Unicode;
            return textEditorProperties;
        }

        public void Paste()
        {
            AbstractEditAction pasteAction = new ICSharpCode.TextEditor.Actions.Paste();
            pasteAction.Execute(TextArea);
            TextArea.Focus();
        }

        public void SelectAll()
        {
            AbstractEditAction selectAllAction = new ICSharpCode.TextEditor.Actions.SelectWholeDocument();
            selectAllAction.Execute(TextArea);
            TextArea.Focus();
        }

        public void SelectText(int start, int length)
        {
            int textLength = Document.TextLength;

            // The end is clamped to the text length. For example, with 10 characters, start 8 and
            // length 5, the end of 13 exceeds 10, so length becomes 2 and the selection covers
            // offsets 8 to 10.
            if (textLength < (start + length))
            {
                length = textLength - start;
            }

            // The caret moves to the selection end first, so it sits after the selected text once
            // the old selection is cleared and the new one is set.
            TextArea.Caret.Position = Document.OffsetToPosition(start + length);
            TextArea.SelectionManager.ClearSelection();
            TextArea.SelectionManager.SetSelection(new DefaultSelection(Document, Document.OffsetToPosition(start), Document.OffsetToPosition(start + length)));
            Refresh();
        }

        public void UpdateFoldings()
        {
            // Folds are recomputed with an empty file name and no parse information. Only the fold
            // margin is then repainted, not the whole text area.
            Document.FoldingManager.UpdateFoldings(string.Empty, null);
            TextArea.Refresh(TextArea.FoldMargin);
        }
    }
}
