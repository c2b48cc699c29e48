// Plain stand-in for Tekla Structures' model picker, written from this project's calls (021): the user's
// next pick is the next of the points the host holds (TeklaStructuresHost.Picks). When none is left the
// user has ended picking, and the pick fails.
using System;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model.UI
{
    public class Picker
    {
        public Point PickPoint()
        {
            return PickPoint("");
        }

        public Point PickPoint(string prompt)
        {
            if (TeklaStructuresHost.Picks.Count == 0)
                throw new InvalidOperationException("The pick was interrupted: " + prompt);
            return TeklaStructuresHost.Picks.Dequeue();
        }
    }
}
