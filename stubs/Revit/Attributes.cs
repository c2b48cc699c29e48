// Plain stand-in for the Revit API, written from the calls of this project's Revit plug-in (002):
// the command attributes, the exceptions it catches, and the namespaces it only imports.
using System;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual, ReadOnly }

    public enum RegenerationOption { Manual }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }
        public TransactionMode Mode { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option) { Option = option; }
        public RegenerationOption Option { get; }
    }
}

namespace Autodesk.Revit.Exceptions
{
    public class OperationCanceledException : Exception
    {
        public OperationCanceledException(string message) : base(message) { }
    }

    public class InternalException : Exception
    {
        public InternalException(string message) : base(message) { }
    }
}

// Imported by the plug-in but unused: an internal type makes each namespace exist for `using`.
namespace Autodesk.Revit.DB.Analysis { internal static class NamespacePlaceholder { } }
namespace Autodesk.Revit.DB.Electrical { internal static class NamespacePlaceholder { } }
namespace Autodesk.Revit.DB.Structure { internal static class NamespacePlaceholder { } }
namespace Autodesk.Revit.DB.Visual { internal static class NamespacePlaceholder { } }
