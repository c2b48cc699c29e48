// Plain stand-in for the Revit API, written from the calls of this project's Revit plug-in (002):
// points, vectors and transforms with their plain arithmetic, and curves that keep their points.
// It is no geometry engine: curve intersection is not available.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static XYZ BasisX { get { return new XYZ(1, 0, 0); } }
        public static XYZ BasisY { get { return new XYZ(0, 1, 0); } }
        public static XYZ BasisZ { get { return new XYZ(0, 0, 1); } }

        public XYZ Add(XYZ v) { return new XYZ(X + v.X, Y + v.Y, Z + v.Z); }
        public XYZ Multiply(double f) { return new XYZ(X * f, Y * f, Z * f); }
        public XYZ Negate() { return Multiply(-1); }
        public double DotProduct(XYZ v) { return X * v.X + Y * v.Y + Z * v.Z; }
        public XYZ CrossProduct(XYZ v) { return new XYZ(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X); }

        public XYZ Normalize()
        {
            double length = Math.Sqrt(DotProduct(this));
            return length == 0 ? this : Multiply(1 / length);
        }

        public bool IsAlmostEqualTo(XYZ v)
        {
            const double tolerance = 1e-9;
            return Math.Abs(X - v.X) < tolerance && Math.Abs(Y - v.Y) < tolerance && Math.Abs(Z - v.Z) < tolerance;
        }

        public override string ToString() { return "(" + X + ", " + Y + ", " + Z + ")"; }
    }

    public class UV
    {
        public UV(double u, double v)
        {
            U = u;
            V = v;
        }

        public double U { get; }
        public double V { get; }

        public static UV Zero { get { return new UV(0, 0); } }

        public static UV operator +(UV a, UV b) { return new UV(a.U + b.U, a.V + b.V); }
        public static UV operator -(UV a, UV b) { return new UV(a.U - b.U, a.V - b.V); }
        public static UV operator *(UV a, double f) { return new UV(a.U * f, a.V * f); }

        public double DistanceTo(UV p) { return Math.Sqrt((U - p.U) * (U - p.U) + (V - p.V) * (V - p.V)); }

        public UV Normalize()
        {
            double length = Math.Sqrt(U * U + V * V);
            return length == 0 ? this : this * (1 / length);
        }

        /// <summary>The angle between the two vectors, from 0 to pi.</summary>
        public double AngleTo(UV v)
        {
            double cos = (U * v.U + V * v.V) / (Math.Sqrt(U * U + V * V) * Math.Sqrt(v.U * v.U + v.V * v.V));
            return Math.Acos(Math.Max(-1, Math.Min(1, cos)));
        }
    }

    public class Transform
    {
        public static Transform Identity
        {
            get { return new Transform { BasisX = XYZ.BasisX, BasisY = XYZ.BasisY, BasisZ = XYZ.BasisZ, Origin = new XYZ(0, 0, 0) }; }
        }

        public static Transform CreateTranslation(XYZ vector)
        {
            Transform t = Identity;
            t.Origin = vector;
            return t;
        }

        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }
        public XYZ Origin { get; set; }

        public XYZ OfPoint(XYZ p) { return Origin.Add(OfVector(p)); }

        internal XYZ OfVector(XYZ v) { return BasisX.Multiply(v.X).Add(BasisY.Multiply(v.Y)).Add(BasisZ.Multiply(v.Z)); }
    }

    /// <summary>
    /// Curve has no members in this stub; Revit's Curve carries queries such as GetEndPoint, Length
    /// and Evaluate, which Line and Arc lack here.
    /// </summary>
    public abstract class Curve { }

    public class Line : Curve
    {
        private Line(XYZ origin, XYZ direction, XYZ end)
        {
            Origin = origin;
            Direction = direction.Normalize();
            End = end;
        }

        public XYZ Origin { get; }
        public XYZ Direction { get; }
        internal XYZ End { get; }

        public static Line CreateUnbound(XYZ origin, XYZ direction) { return new Line(origin, direction, null); }

        /// <summary>
        /// Any two points are accepted, even equal ones, which leave Direction as the zero vector;
        /// Revit throws when the endpoints are closer than its short curve tolerance.
        /// </summary>
        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            return new Line(endpoint1, endpoint2.Add(endpoint1.Negate()), endpoint2);
        }

        public Curve CreateTransformed(Transform transform)
        {
            return new Line(transform.OfPoint(Origin), transform.OfVector(Direction), End == null ? null : transform.OfPoint(End));
        }

        /// <summary>
        /// Every call throws here; Revit computes the intersection points and returns a
        /// SetComparisonResult rather than nothing.
        /// </summary>
        public void Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            throw new NotSupportedException("The Revit stand-in has no geometry engine: curves cannot be intersected.");
        }
    }

    public class Arc : Curve
    {
        private Arc(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            End0 = end0;
            End1 = end1;
            PointOnArc = pointOnArc;
        }

        internal XYZ End0 { get; }
        internal XYZ End1 { get; }
        internal XYZ PointOnArc { get; }

        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc) { return new Arc(end0, end1, pointOnArc); }
    }

    public class CurveArray : IEnumerable<Curve>
    {
        private readonly List<Curve> _curves = new List<Curve>();

        public void Append(Curve curve) { _curves.Add(curve); }

        public IEnumerator<Curve> GetEnumerator() { return _curves.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class IntersectionResult
    {
        internal IntersectionResult(XYZ point) { XYZPoint = point; }
        public XYZ XYZPoint { get; }
    }

    public class IntersectionResultArray
    {
        private readonly List<IntersectionResult> _results = new List<IntersectionResult>();

        internal IntersectionResultArray() { }

        public int Size { get { return _results.Count; } }
        public IntersectionResult this[int index] { get { return _results[index]; } }
    }

    public class Reference { }
}
