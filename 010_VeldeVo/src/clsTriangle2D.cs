/*
 * Plane triangle holding three Point2D references, with its centroid, area and bounding box, and
 * conversions to a point list or a clsPolygon2D.
 */
using System.Collections.Generic;

namespace VeldeVo
{
    public class clsTriangle2D
    {
        public clsTriangle2D()
        {
        }

        public clsTriangle2D(Point2D oP1, Point2D oP2, Point2D oP3)
        {
            P1 = oP1;
            P2 = oP2;
            P3 = oP3;
        }

        public Point2D P1 { get; set; }
        public Point2D P2 { get; set; }
        public Point2D P3 { get; set; }

        public Point2D CenterOfGravity()
        {
            // Centroid as the mean of the three vertices, e.g. (0,0),(3,0),(0,3) gives (1,1).
            return new Point2D() { x = (P1.x + P2.x + P3.x) / 3.0d, y = (P1.y + P2.y + P3.y) / 3.0d };
        }

        public double Area()
        {
            double x1 = P1.x;
            double x2 = P2.x;
            double x3 = P3.x;
            double y1 = P1.y;
            double y2 = P2.y;
            double y3 = P3.y;
            // Shoelace formula made positive, so vertex order does not matter. Example:
            // (0,0),(4,0),(0,3) sums to -12, giving an area of 6.
            return System.Math.Abs((x2 * y1 - x1 * y2 + (x3 * y2 - x2 * y3) + (x1 * y3 - x3 * y1)) / 2.0d);
        }

        public List<Point2D> AsPointList()
        {
            // The list holds the triangle's own point objects, not copies, so editing them moves
            // the triangle.
            return new List<Point2D> { P1, P2, P3 };
        }

        public clsPolygon2D AsPolygon()
        {
            return new clsPolygon2D() { Points = AsPointList() };
        }

        public clsBoundingBox2D GetBounds()
        {
            var output = new clsBoundingBox2D();
            // The minima and maxima start at ±1e8 and are narrowed by each vertex in turn.
            double dMinX = 100000000.0d;
            double dMinY = 100000000.0d;
            double dMaxX = -100000000.0d;
            double dMaxY = -100000000.0d;
            dMinX = System.Math.Min(dMinX, P1.x);
            dMinY = System.Math.Min(dMinY, P1.y);
            dMaxX = System.Math.Max(dMaxX, P1.x);
            dMaxY = System.Math.Max(dMaxY, P1.y);
            dMinX = System.Math.Min(dMinX, P2.x);
            dMinY = System.Math.Min(dMinY, P2.y);
            dMaxX = System.Math.Max(dMaxX, P2.x);
            dMaxY = System.Math.Max(dMaxY, P2.y);
            dMinX = System.Math.Min(dMinX, P3.x);
            dMinY = System.Math.Min(dMinY, P3.y);
            dMaxX = System.Math.Max(dMaxX, P3.x);
            dMaxY = System.Math.Max(dMaxY, P3.y);
            output.MinCorner.x = dMinX;
            output.MinCorner.y = dMinY;
            output.MaxCorner.x = dMaxX;
            output.MaxCorner.y = dMaxY;
            return output;
        }
    }
}
