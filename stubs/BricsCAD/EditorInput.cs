// Plain stand-in for the BricsCAD host program's .NET API, written from this project's calls (022): the
// command-line editor. Prompts take their answers, in order, from Editor.Input, which the host example
// fills from its own command line; a prompt with no answer left is cancelled.
using System.Collections.Generic;

namespace Bricscad.EditorInput
{
    public enum PromptStatus { OK, Cancel }

    public class Editor
    {
        /// <summary>Host side: the answers to the coming prompts, in order.</summary>
        public Queue<string> Input { get; } = new Queue<string>();

        public PromptResult GetString(PromptStringOptions options)
        {
            if (Input.Count == 0)
                return new PromptResult(PromptStatus.Cancel, "");
            return new PromptResult(PromptStatus.OK, Input.Dequeue());
        }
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

    public class PromptStringOptions
    {
        public PromptStringOptions(string message)
        {
            Message = message;
        }

        public string Message { get; set; }
        public bool AllowSpaces { get; set; }
    }
}
