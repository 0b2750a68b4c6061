// Stand-in for the text editor's XML add-ons (ICSharpCode.TextEditor.Addons): XML folding (one
// region per element that spans lines) and automatic indentation of a new line.
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor.Addons
{
    public class XmlFoldingStrategy : IFoldingStrategy
    {
        public List<FoldMarker> GenerateFoldMarkers(IDocument document, string fileName, object parseInformation)
        {
            List<FoldMarker> markers = new List<FoldMarker>();
            Stack<int> starts = new Stack<int>();
            try
            {
                using (XmlTextReader reader = new XmlTextReader(new StringReader(document.TextContent)))
                {
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        int offset = document.PositionToOffset(new TextLocation(reader.LinePosition - 1, reader.LineNumber - 1));
                        if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                            starts.Push(offset);
                        else if (reader.NodeType == XmlNodeType.EndElement && starts.Count > 0)
                        {
                            int start = starts.Pop();
                            if (document.OffsetToPosition(start).Line != document.OffsetToPosition(offset).Line)
                                markers.Add(new FoldMarker(start, offset));
                        }
                    }
                }
            }
            catch (XmlException)
            {
                // Text that is not (yet) well-formed keeps the folds found so far.
            }
            return markers;
        }
    }

    public class XmlFormattingStrategy : IFormattingStrategy
    {
        /// <summary>A new line gets the indentation of the line above it.</summary>
        public void FormatLine(TextArea textArea, int line, int caretOffset, char charTyped)
        {
            if (charTyped != '\n' || line == 0)
                return;
            IDocument document = textArea.Editor.Document;
            string text = document.TextContent;
            int previous = document.PositionToOffset(new TextLocation(0, line - 1));
            int indent = previous;
            while (indent < text.Length && (text[indent] == ' ' || text[indent] == '\t'))
                indent++;
            if (indent > previous)
                textArea.SelectedText = text.Substring(previous, indent - previous);
        }
    }
}
