// Plain stand-in for Tekla Structures' drawing API, written from this project's calls (021). The open
// drawing and the user's picks in it are the host's (TeklaStructuresHost); an embedded DWG/DXF object
// inserted while the host runs joins TeklaStructuresHost.DrawingObjects and keeps what it was given.
using System;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Drawing
{
    public class DrawingHandler
    {
        public bool GetConnectionStatus()
        {
            return TeklaStructuresHost.Running;
        }

        public Drawing GetActiveDrawing()
        {
            return TeklaStructuresHost.Running ? TeklaStructuresHost.ActiveDrawing : null;
        }

        public UI.Picker GetPicker()
        {
            return new UI.Picker();
        }
    }

    public class Drawing
    {
        // Inserted objects are in the host's drawing at once, so there is nothing left to send.
        public bool CommitChanges()
        {
            return TeklaStructuresHost.Running;
        }
    }

    public class ViewBase
    {
    }

    public class EmbeddedObjectAttributes
    {
        public double XScale { get; set; }
        public double YScale { get; set; }
    }

    public class DwgObject
    {
        public DwgObject(ViewBase view, Point insertionPoint, string fileName, EmbeddedObjectAttributes attributes)
        {
            View = view;
            InsertionPoint = insertionPoint;
            FileName = fileName;
            Attributes = attributes;
        }

        public ViewBase View { get; }
        public Point InsertionPoint { get; }
        public string FileName { get; }
        public EmbeddedObjectAttributes Attributes { get; }

        public bool Insert()
        {
            if (!TeklaStructuresHost.Running)
                return false;
            if (!TeklaStructuresHost.DrawingObjects.Contains(this))
                TeklaStructuresHost.DrawingObjects.Add(this);
            return true;
        }
    }
}

namespace Tekla.Structures.Drawing.UI
{
    // The user's next pick in a drawing is the next point and view the host holds
    // (TeklaStructuresHost.DrawingPicks); when none is left the pick is cancelled and gives neither.
    public class Picker
    {
        public void PickPoint(string prompt, out Point pickedPoint, out ViewBase pickedView)
        {
            pickedPoint = null;
            pickedView = null;
            if (TeklaStructuresHost.DrawingPicks.Count == 0)
                return;
            Tuple<Point, ViewBase> pick = TeklaStructuresHost.DrawingPicks.Dequeue();
            pickedPoint = pick.Item1;
            pickedView = pick.Item2;
        }
    }
}
