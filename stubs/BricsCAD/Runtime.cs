// Plain stand-in for the BricsCAD host program's .NET API, written from this project's calls (022): the
// plug-in entry point and the command attribute the host reads to find commands.
using System;

namespace Teigha.Runtime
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
        Transparent = 2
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
}
