// Plain stand-in for Tekla Structures' geometry types, written from this project's calls (021): a point
// keeps its coordinates, a line segment its two points.
namespace Tekla.Structures.Geometry3d
{
    public class Point
    {
        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        // 0 for the same point; otherwise ordered by X, then Y, then Z.
        public int CompareTo(Point other)
        {
            if (other == null)
                return 1;
            int c = X.CompareTo(other.X);
            if (c == 0)
                c = Y.CompareTo(other.Y);
            if (c == 0)
                c = Z.CompareTo(other.Z);
            return c;
        }
    }

    public class LineSegment
    {
        public LineSegment(Point point1, Point point2)
        {
            Point1 = point1;
            Point2 = point2;
        }

        public Point Point1 { get; }
        public Point Point2 { get; }
    }
}
