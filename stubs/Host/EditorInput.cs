// Stand-in for the CAD host's command-line editor (Autodesk.AutoCAD.EditorInput): prompts print
// their text and read the next input line of the host; a line "*Cancel*" or the end of input
// answers Cancel.
using System;
using Host;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus
    {
        OK = 5100,
        Cancel = -5002,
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
        internal Editor()
        {
        }

        public PromptResult GetString(string message)
        {
            HostStart.Output.Write(message);
            string line = HostStart.Input.ReadLine();
            if (line == null || line == "*Cancel*")
                return new PromptResult(PromptStatus.Cancel, "");
            return new PromptResult(PromptStatus.OK, line);
        }

        public void WriteMessage(string message, params object[] parameter)
        {
            HostStart.Output.Write(parameter.Length == 0 ? message : string.Format(message, parameter));
        }
    }
}
