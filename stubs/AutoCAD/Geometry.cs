// Plain stand-in for the AutoCAD host program's .NET API, written from this project's calls (015):
// points and the transforms (the user coordinate system) applied to them.
using System;

namespace Autodesk.AutoCAD.Geometry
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
}
