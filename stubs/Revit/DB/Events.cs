// Plain stand-in for the Revit API, written from the calls of this project's Revit plug-in (002):
// the arguments of the application events the plug-in listens to.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentChangedEventArgs : EventArgs
    {
        private readonly ICollection<ElementId> _addedIds;

        internal DocumentChangedEventArgs(ICollection<ElementId> addedIds) { _addedIds = addedIds; }

        public ICollection<ElementId> GetAddedElementIds() { return new List<ElementId>(_addedIds); }
    }

    public class FailuresProcessingEventArgs : EventArgs
    {
        private readonly FailuresAccessor _accessor;

        internal FailuresProcessingEventArgs(FailuresAccessor accessor) { _accessor = accessor; }

        public FailuresAccessor GetFailuresAccessor() { return _accessor; }
    }

    public class ApplicationInitializedEventArgs : EventArgs { }
}
