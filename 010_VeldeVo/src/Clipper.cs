using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;

namespace VeldeVo
{
    /// <summary>
    /// The polygon clipper that ShapeCutter and Point2D call, handing the clipping on to Clipper2.
    /// </summary>
    public struct IntPoint
    {
        public long X;
        public long Y;

        public IntPoint(double dX, double dY)
        {
            X = (long)System.Math.Round(dX);
            Y = (long)System.Math.Round(dY);
        }
    }

    /// <summary>
    /// Result of Clipper.Execute: the closed paths and, apart, the open paths.
    /// </summary>
    public class PolyTree
    {
        internal PolyTree64 Closed = new PolyTree64();
        internal Paths64 Open = new Paths64();
    }

    public class Clipper
    {
        private readonly Clipper64 m_oClipper = new Clipper64();

        public void AddPath(List<IntPoint> colPath, PolyType ePolyType, bool bClosed)
        {
            AddPaths(new List<List<IntPoint>> { colPath }, ePolyType, bClosed);
        }

        public void AddPaths(List<List<IntPoint>> colPaths, PolyType ePolyType, bool bClosed)
        {
            Paths64 oPaths = new Paths64(colPaths.Select(p => new Path64(p.Select(o => new Point64(o.X, o.Y)))));
            if (ePolyType == PolyType.ptClip) m_oClipper.AddClip(oPaths);
            else if (bClosed) m_oClipper.AddSubject(oPaths);
            else m_oClipper.AddOpenSubject(oPaths);
        }

        /// <summary>
        /// Clipper2 takes one fill rule for subject and clip alike: the subject's is used.
        /// </summary>
        public bool Execute(ClipType eClipType, PolyTree oSolution, PolyFillType eSubjectFillType, PolyFillType eClipFillType)
        {
            return m_oClipper.Execute((Clipper2Lib.ClipType)((int)eClipType + 1), (FillRule)(int)eSubjectFillType, oSolution.Closed, oSolution.Open);
        }

        public static List<List<IntPoint>> OpenPathsFromPolyTree(PolyTree oTree)
        {
            return ToIntPaths(oTree.Open);
        }

        public static List<List<IntPoint>> ClosedPathsFromPolyTree(PolyTree oTree)
        {
            return ToIntPaths(Clipper2Lib.Clipper.PolyTreeToPaths64(oTree.Closed));
        }

        private static List<List<IntPoint>> ToIntPaths(Paths64 oPaths)
        {
            return oPaths.Select(p => p.Select(o => new IntPoint(o.X, o.Y)).ToList()).ToList();
        }
    }
}
