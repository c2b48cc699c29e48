// Plain stand-in for the ZwCAD host program's .NET API, written from this project's calls (018 ObteNor):
// the plug-in entry point, the command attribute the host reads to find commands, and the host's exception.
using System;

namespace ZwSoft.ZwCAD.Runtime
{
    /// <summary>Implemented by a plug-in; the host calls Initialize after loading it and Terminate on exit.</summary>
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    [Flags]
    public enum CommandFlags
    {
        Interruptible = 1,
        Transparent = 2,
        Session = 4
    }

    /// <summary>Marks a method as the command GlobalName; the host keeps the values and runs the method by that name.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string groupName, string globalName, CommandFlags flags)
        {
            GroupName = groupName;
            GlobalName = globalName;
            Flags = flags;
        }

        public string GroupName { get; }
        public string GlobalName { get; }
        public CommandFlags Flags { get; }
    }

    /// <summary>Thrown by the host's own calls when they cannot do what was asked.</summary>
    public class Exception : System.Exception
    {
        public Exception(string message) : base(message) { }
    }
}
