using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BriteRia
{
    /// <summary>
    /// Handed to a supplier's annotate extension: the ids of its items in the view, and the view.
    /// </summary>
    public class AnnotateEventArgs : EventArgs
    {
        public List<int> ElementsIds { get; set; }
        public View View { get; set; }
    }
}
