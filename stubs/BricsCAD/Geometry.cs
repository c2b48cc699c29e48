// Plain stand-in for the BricsCAD host program's .NET API (Teigha), written from this project's calls
// (022): a point, as the point prompt answers it and a block reference is placed at it.
namespace Teigha.Geometry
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
    }
}
