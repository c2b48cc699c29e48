// Plain stand-in for the BricsCAD host program's .NET API, written from this project's calls (022): the
// command-line editor. Prompts take their answers, in order, from Editor.Input, which the host example
// fills from its own command line; a prompt with no answer left is cancelled.
using System;
using System.Collections.Generic;
using System.Globalization;
using Teigha.Geometry;

namespace Bricscad.EditorInput
{
    public enum PromptStatus { OK, Cancel }

    public class Editor
    {
        /// <summary>Host side: the answers to the coming prompts, in order (a string for a string, a
        /// Point3d for a point).</summary>
        public Queue<object> Input { get; } = new Queue<object>();

        public PromptResult GetString(PromptStringOptions options)
        {
            if (Input.Count == 0)
                return new PromptResult(PromptStatus.Cancel, "");
            return new PromptResult(PromptStatus.OK, Convert.ToString(Input.Dequeue(), CultureInfo.InvariantCulture));
        }

        public PromptPointResult GetPoint(PromptPointOptions options)
        {
            if (Input.Count == 0)
                return new PromptPointResult(PromptStatus.Cancel, new Point3d());
            return new PromptPointResult(PromptStatus.OK, (Point3d)Input.Dequeue());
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

    public class PromptPointResult : PromptResult
    {
        internal PromptPointResult(PromptStatus status, Point3d value) : base(status, "")
        {
            Value = value;
        }

        public Point3d Value { get; }
    }

    public class PromptOptions
    {
        public PromptOptions(string message)
        {
            Message = message;
        }

        public string Message { get; set; }
    }

    public class PromptStringOptions : PromptOptions
    {
        public PromptStringOptions(string message) : base(message) { }

        public bool AllowSpaces { get; set; }
    }

    public class PromptPointOptions : PromptOptions
    {
        public PromptPointOptions(string message) : base(message) { }
    }
}
