// Plain stand-in for the ZwCAD host program's .NET API, written from this project's calls (018 ObteNor):
// the command-line editor. Prompts and jigs take their answers, in order, from Editor.Input, which the
// host example fills from its own command line; a prompt with no answer left is cancelled.
using System;
using System.Collections.Generic;
using System.Globalization;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZwSoft.ZwCAD.EditorInput
{
    public enum PromptStatus { OK, Cancel }

    public enum SamplerStatus { OK, NoChange }

    public enum CursorType { RubberBand }

    [Flags]
    public enum UserInputControls
    {
        Accept3dCoordinates = 1,
        NullResponseAccepted = 2,
        UseBasePointElevation = 4
    }

    public class Editor
    {
        /// <summary>Host side: the answers to the coming prompts, in order (a string for a string, a
        /// Point3d for a point, a number for an angle).</summary>
        public Queue<object> Input { get; } = new Queue<object>();

        public Matrix3d CurrentUserCoordinateSystem { get; set; } = Matrix3d.Identity;

        public PromptResult GetString(PromptStringOptions options)
        {
            if (Input.Count == 0)
                return new PromptResult(PromptStatus.Cancel, "");
            return new PromptResult(PromptStatus.OK, Convert.ToString(Input.Dequeue(), CultureInfo.InvariantCulture));
        }

        /// <summary>Samples the jig once with the next answer and updates it when the sample changed it.</summary>
        public PromptResult Drag(EntityJig jig)
        {
            var prompts = new JigPrompts(this);
            if (jig.Sampler(prompts) == SamplerStatus.OK && prompts.status == PromptStatus.OK)
                jig.Update();
            return new PromptResult(prompts.status, "");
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

    public class PromptDoubleResult : PromptResult
    {
        internal PromptDoubleResult(PromptStatus status, double value) : base(status, "")
        {
            Value = value;
        }

        public double Value { get; }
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

    public class JigPromptOptions : PromptOptions
    {
        public JigPromptOptions(string message) : base(message) { }

        public UserInputControls UserInputControls { get; set; }
    }

    public class JigPromptPointOptions : JigPromptOptions
    {
        public JigPromptPointOptions(string message) : base(message) { }
    }

    public class JigPromptAngleOptions : JigPromptOptions
    {
        public JigPromptAngleOptions(string message) : base(message) { }

        public double DefaultValue { get; set; }
        public bool UseBasePoint { get; set; }
        public Point3d BasePoint { get; set; }
        public CursorType Cursor { get; set; }
    }

    public class JigPrompts
    {
        private readonly Editor _editor;
        internal PromptStatus status = PromptStatus.Cancel;

        internal JigPrompts(Editor editor)
        {
            _editor = editor;
        }

        public PromptPointResult AcquirePoint(JigPromptPointOptions options)
        {
            if (_editor.Input.Count == 0)
                return new PromptPointResult(status = PromptStatus.Cancel, new Point3d());
            return new PromptPointResult(status = PromptStatus.OK, (Point3d)_editor.Input.Dequeue());
        }

        /// <summary>The answer is the angle itself, in radians.</summary>
        public PromptDoubleResult AcquireAngle(JigPromptAngleOptions options)
        {
            if (_editor.Input.Count == 0)
                return new PromptDoubleResult(status = PromptStatus.Cancel, 0);
            return new PromptDoubleResult(status = PromptStatus.OK, Convert.ToDouble(_editor.Input.Dequeue(), CultureInfo.InvariantCulture));
        }
    }

    /// <summary>A jig the host drags: it asks Sampler for input and calls Update when the input changed.</summary>
    public abstract class EntityJig
    {
        protected EntityJig(Entity entity)
        {
        }

        protected internal abstract SamplerStatus Sampler(JigPrompts prompts);

        protected internal abstract bool Update();
    }
}
