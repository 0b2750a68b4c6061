// Stand-in for the CAD host's command-line editor (Autodesk.AutoCAD.EditorInput): prompts print
// their text and read the next input line of the host; a line "*Cancel*" or the end of input
// answers Cancel. The editor also keeps the document's pickfirst (implied) selection, and a zoom
// prints the view's new extents.
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Host;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus
    {
        OK = 5100,
        Cancel = -5002,
        Error = -5001,
        None = 5000,
    }

    public class SelectionSet
    {
        private readonly ObjectId[] ids;

        internal SelectionSet(ObjectId[] ids)
        {
            this.ids = ids;
        }

        public ObjectId[] GetObjectIds()
        {
            return (ObjectId[])ids.Clone();
        }
    }

    public class PromptSelectionResult
    {
        internal PromptSelectionResult(PromptStatus status, SelectionSet value)
        {
            Status = status;
            Value = value;
        }

        public PromptStatus Status { get; }
        public SelectionSet Value { get; }
    }

    public class PromptResult
    {
        internal PromptResult(PromptStatus status, string stringResult)
        {
            Status = status;
            StringResult = stringResult;
        }

        public PromptStatus Status { get; }
        public string StringResult { get; }
    }

    public sealed class Editor
    {
        private ObjectId[] pickfirst = new ObjectId[0];

        internal Editor()
        {
        }

        /// <summary>
        /// Asks for one of the keywords: a keyword or the unambiguous start of one (any case) answers
        /// it as listed; an empty answer is None when allowed; anything else asks again.
        /// </summary>
        public PromptResult GetKeywords(string message, string[] keywords, bool allowNone)
        {
            while (true)
            {
                PromptResult answer = GetString(message);
                if (answer.Status != PromptStatus.OK)
                    return answer;
                string text = answer.StringResult.Trim();
                if (text.Length == 0)
                {
                    if (allowNone)
                        return new PromptResult(PromptStatus.None, "");
                    continue;
                }
                string[] matches = Array.FindAll(keywords, k => k.StartsWith(text, StringComparison.OrdinalIgnoreCase));
                string exact = Array.Find(keywords, k => string.Equals(k, text, StringComparison.OrdinalIgnoreCase));
                if (exact != null || matches.Length == 1)
                    return new PromptResult(PromptStatus.OK, exact ?? matches[0]);
            }
        }

        /// <summary>The pickfirst selection; Error when it is empty.</summary>
        public PromptSelectionResult SelectImplied()
        {
            return pickfirst.Length == 0 ? new PromptSelectionResult(PromptStatus.Error, null) : new PromptSelectionResult(PromptStatus.OK, new SelectionSet(pickfirst));
        }

        public void SetImpliedSelection(ObjectId[] selectedObjects)
        {
            pickfirst = (ObjectId[])(selectedObjects ?? new ObjectId[0]).Clone();
        }

        /// <summary>Shows the given extents of the drawing (printed here).</summary>
        public void Zoom(double minX, double minY, double maxX, double maxY)
        {
            HostStart.Output.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Zoom: {0} {1} - {2} {3}", minX, minY, maxX, maxY));
        }

        /// <summary>Whether a prompt was cancelled since the running command started.</summary>
        internal bool PromptCancelled { get; set; }

        public PromptResult GetString(string message)
        {
            HostStart.Output.Write(message);
            string line = HostStart.ReadEntry();
            if (line == null || line == "*Cancel*")
            {
                PromptCancelled = true;
                return new PromptResult(PromptStatus.Cancel, "");
            }
            return new PromptResult(PromptStatus.OK, line);
        }

        public void WriteMessage(string message, params object[] parameter)
        {
            HostStart.Output.Write(parameter.Length == 0 ? message : string.Format(message, parameter));
        }
    }
}
