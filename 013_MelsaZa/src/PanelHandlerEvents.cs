/*
 * Event argument types for CAD command, search and clear-search events, each carrying a single
 * CommandArgs string.
 */
using System;

namespace MelsaZa
{
    public class CADCommandCalledEventArgs : EventArgs
    {
        public string CommandArgs { get; set; }
    }

    public class SearchCommandCalledEventArgs : EventArgs
    {
        public string CommandArgs { get; set; }
    }

    public class ClearSearchCommandCalledEventArgs : EventArgs
    {
        public string CommandArgs { get; set; }
    }
}
