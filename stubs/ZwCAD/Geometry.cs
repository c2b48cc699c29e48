// Plain stand-in for the ZwCAD host program's .NET API, written from this project's calls (018 ObteNor):
// points and the transforms (insertion point, rotation about Z, the user coordinate system) applied to them.
using System;

namespace ZwSoft.ZwCAD.Geometry
{
    public struct Point3d
    {
        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public double DistanceTo(Point3d point)
        {
            double dx = point.X - X, dy = point.Y - Y, dz = point.Z - Z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        public Point3d TransformBy(Matrix3d transform)
        {
            return transform.Apply(this);
        }
    }

    /// <summary>An affine transform: a 3x3 linear part (row-major) and a translation.</summary>
    public struct Matrix3d
    {
        private readonly double[] _m;

        private Matrix3d(double[] m)
        {
            _m = m;
        }

        public static Matrix3d Identity
        {
            get { return new Matrix3d(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0 }); }
        }

        /// <summary>Rotation by angle (radians) about the Z axis, then displacement to origin.</summary>
        internal static Matrix3d RotationAndDisplacement(double angle, Point3d origin)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return new Matrix3d(new double[] { c, -s, 0, origin.X, s, c, 0, origin.Y, 0, 0, 1, origin.Z });
        }

        /// <summary>The angle of the transformed X axis in the XY plane.</summary>
        internal double RotationAboutZ
        {
            get { return _m == null ? 0 : Math.Atan2(_m[4], _m[0]); }
        }

        internal Point3d Apply(Point3d p)
        {
            double[] m = _m ?? Identity._m;
            return new Point3d(m[0] * p.X + m[1] * p.Y + m[2] * p.Z + m[3],
                               m[4] * p.X + m[5] * p.Y + m[6] * p.Z + m[7],
                               m[8] * p.X + m[9] * p.Y + m[10] * p.Z + m[11]);
        }
    }

    public class Tolerance
    {
        public static Tolerance Global { get; } = new Tolerance();

        /// <summary>Two points closer than this are the same point.</summary>
        public double EqualPoint { get; } = 1e-10;
    }
}
