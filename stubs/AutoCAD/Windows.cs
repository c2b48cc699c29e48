// Plain stand-in for the AutoCAD host program's .NET API, written from this project's calls (015): a
// palette set, which keeps whether it is visible, and the main window's handle. It shows nothing.
using System;

namespace Autodesk.AutoCAD.Windows
{
    public class PaletteSet
    {
        public PaletteSet(string name, string cmd, Guid toolID)
        {
        }

        public bool Visible { get; set; }
    }

    public class Window
    {
        /// <summary>Host side: the host's main window handle (none by default).</summary>
        public IntPtr Handle { get; set; }
    }
}
