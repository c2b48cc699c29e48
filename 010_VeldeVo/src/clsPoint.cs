/*
 * Holds the planar and spatial point types used with Vector2D and Vector3D. Point2D compares
 * points within a tolerance, supports arithmetic that mixes points and vectors, projects a point
 * onto a clsLine2D and reports where the foot lies along it, measures a quadrant-aware angle, and
 * runs even-odd point-in-polygon tests for clsPolygon2D and clsVertexShape2D. Point3D extends
 * clsPoint3D with the same kind of comparison and arithmetic at a tighter tolerance. Coordinates
 * live in public fields that the properties and operators read and write directly, and every
 * operator returns a new object rather than changing an operand.
 */
using System;
using System.Drawing;

namespace VeldeVo
{
    /// <summary>
    /// Mutable point; the parameterless constructor leaves both coordinates at 0.
    /// </summary>
    public class Point2D
    {
        public double m_x;
        public double m_y;

        public Point2D()
        {
        }

        public Point2D(double x, double y)
        {
            m_x = x;
            m_y = y;
        }

        /// <summary>
        /// Copies the vector's two components, so later changes to the vector do not reach the
        /// point.
        /// </summary>
        public Point2D(Vector2D oVector)
        {
            m_x = oVector.m_i;
            m_y = oVector.m_j;
        }

        public double x
        {
            get
            {
                return m_x;
            }

            set
            {
                m_x = value;
            }
        }

        public double y
        {
            get
            {
                return m_y;
            }

            set
            {
                m_y = value;
            }
        }

        /// <summary>
        /// Convert.ToInt32 rounds to the nearest integer and sends halves to the even neighbour, so
        /// 2.5 becomes 2 and 3.5 becomes 4; a coordinate outside the Int32 range throws
        /// OverflowException.
        /// </summary>
        public Point getAsPoint()
        {
            return new Point(Convert.ToInt32(m_x), Convert.ToInt32(m_y));
        }

        public IntPoint ToIntPoint()
        {
            // Scales both coordinates by 10^8 before passing them to IntPoint, so (1.5, -0.25) is
            // passed as (150000000, -25000000); FromIntPoint divides by the same factor.
            return new IntPoint(m_x * Math.Pow(10.0d, 8.0d), m_y * Math.Pow(10.0d, 8.0d));
        }

        /// <summary>
        /// Uses only its argument and ignores this instance's coordinates: each component is
        /// divided by 10^8 and rounded to 10 decimals, so X = 150000000 gives 1.5.
        /// </summary>
        public Point2D FromIntPoint(IntPoint point)
        {
            return new Point2D(Math.Round(point.X / Math.Pow(10.0d, 8.0d), 10), Math.Round(point.Y / Math.Pow(10.0d, 8.0d), 10));
        }

        /// <summary>
        /// Copies the coordinates into a new object, so moving the clone leaves the original
        /// untouched.
        /// </summary>
        public Point2D Clone()
        {
            return new Point2D() { m_x = m_x, m_y = m_y };
        }

        /// <summary>
        /// Math.Round sends halves to the even neighbour by default, so with 1 decimal 0.25 gives
        /// 0.2.
        /// </summary>
        public Point2D GetRoundedPoint(int nDecimals)
        {
            return new Point2D() { x = Math.Round(m_x, nDecimals), y = Math.Round(m_y, nDecimals) };
        }

        public Vector2D AsVector2D()
        {
            return new Vector2D(m_x, m_y);
        }

        /// <summary>
        /// True when both references are the same object (including two nulls), or when both are
        /// non-null and each coordinate passes clsAccuracy.IsEqual with tolerance 1e-7.
        /// </summary>
        public static bool operator ==(Point2D oPoint1, Point2D oPoint2)
        {
            if(ReferenceEquals(oPoint1, oPoint2))
            {
                return true;
            }

            if((object)oPoint1 == null || (object)oPoint2 == null)
            {
                return false;
            }

            if(!clsAccuracy.IsEqual(oPoint1.m_x, oPoint2.m_x, 1e-07d))
            {
                return false;
            }

            if(!clsAccuracy.IsEqual(oPoint1.m_y, oPoint2.m_y, 1e-07d))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Mirrors ==: one null operand gives true, two nulls give false, and otherwise the result
        /// is true as soon as either coordinate fails the 1e-7 comparison.
        /// </summary>
        public static bool operator !=(Point2D oPoint1, Point2D oPoint2)
        {
            if((object)oPoint1 == null && (object)oPoint2 != null)
            {
                return true;
            }

            if((object)oPoint1 != null && (object)oPoint2 == null)
            {
                return true;
            }

            if((object)oPoint1 == null && (object)oPoint2 == null)
            {
                return false;
            }

            if(!clsAccuracy.IsEqual(oPoint1.m_x, oPoint2.m_x, 1e-07d))
            {
                return true;
            }

            if(!clsAccuracy.IsEqual(oPoint1.m_y, oPoint2.m_y, 1e-07d))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Subtracting two points gives the displacement vector from oPoint2 to oPoint1, e.g. (5,3)
        /// - (2,1) = (3,2).
        /// </summary>
        public static Vector2D operator -(Point2D oPoint1, Point2D oPoint2)
        {
            return new Vector2D(oPoint1.m_x - oPoint2.m_x, oPoint1.m_y - oPoint2.m_y);
        }

        public static Point2D operator +(Point2D oPoint1, Point2D oPoint2)
        {
            return new Point2D(oPoint1.m_x + oPoint2.m_x, oPoint1.m_y + oPoint2.m_y);
        }

        public static Point2D operator +(Point2D oPt, Vector2D oVect)
        {
            return new Point2D(oPt.m_x + oVect.m_i, oPt.m_y + oVect.m_j);
        }

        public static Point2D operator -(Point2D oPoint, Vector2D oVector)
        {
            return new Point2D(oPoint.m_x - oVector.m_i, oPoint.m_y - oVector.m_j);
        }

        /// <summary>
        /// Dividing by zero follows double rules and gives infinities or NaN rather than throwing.
        /// </summary>
        public static Point2D operator /(Point2D oPoint, double dNumber)
        {
            return new Point2D(oPoint.m_x / dNumber, oPoint.m_y / dNumber);
        }

        public static Point2D operator *(Point2D oPoint, double dNumber)
        {
            return new Point2D(oPoint.m_x * dNumber, oPoint.m_y * dNumber);
        }

        public double distanceTo(Point2D oPoint)
        {
            return Math.Sqrt(Math.Pow(oPoint.x - m_x, 2.0d) + Math.Pow(oPoint.y - m_y, 2.0d));
        }

        /// <summary>
        /// Returns the foot of the perpendicular from this point onto the infinite line through the
        /// line's start and end points. dU_out receives the foot's parameter along the line: 0 at
        /// the start, 1 at the end, and below 0 or above 1 outside the segment.
        /// </summary>
        public Point2D projectTo(clsLine2D oLine, ref double dU_out)
        {
            // First project the coordinates
            // 08-Jan-2015: Updated function to make projection.

            double A1 = oLine.getStartPoint().x;
            double B1 = oLine.getStartPoint().y;
            double A2 = oLine.getEndPoint().x;
            double B2 = oLine.getEndPoint().y;
            double C1 = m_x;
            double D1 = m_y;

            // Squared line length from getDx and getDy. A value of zero means the start and end
            // coincide, and the division below would then be by zero.
            double L2 = Math.Pow(oLine.getDx(), 2.0d) + Math.Pow(oLine.getDy(), 2.0d);
            if(L2 == 0.0d)
            {
                // Line is in fact a single point
                dU_out = 0.0d;
                return oLine.getStartPoint();
            }

            // Parameter of the foot: the dot product of (point - start) with (end - start),
            // divided by the squared length. Example: start (0,0), end (10,0) and point (4,3) give
            // U2 = 40/100 = 0.4 and foot (4,0).
            double U2 = (((C1 - A1) * (A2 - A1)) + ((D1 - B1) * (B2 - B1))) / L2;
            double E2 = (A1 + (U2 * (A2 - A1)));
            double F2 = (B1 + (U2 * (B2 - B1)));

            dU_out = U2;
            return new Point2D(E2, F2);
        }

        /// <summary>
        /// Measures only to the segment's interior and returns NaN whenever the foot lies at or
        /// beyond either end, i.e. when dU is not strictly between 0 and 1. With the line
        /// (0,0)-(10,0), the point (4,3) gives 3 but (12,3) gives NaN.
        /// </summary>
        public double distanceTo(clsLine2D oLine)
        {
            double dU = 0.0d;

            // 08-Jan-2015: Added u value check to avoid nonsense -distance from an infinite line.
            Point2D oProjected = projectTo(oLine, ref dU);
            if(dU > 0.0d & dU < 1.0d)
            {
                return distanceTo(oProjected);
            }
            else
            {
                return double.NaN;
            }
        }

        /// <summary>
        /// Unlike the overload above, applies no range check: it measures to the foot on the
        /// infinite line and leaves the caller to judge dU_out.
        /// </summary>
        public double distanceTo(clsLine2D oLine, ref double dU_out)
        {
            Point2D oProjected = projectTo(oLine, ref dU_out);
            return distanceTo(oProjected);
        }

        /// <summary>
        /// Without bMustBeOnSegment, any point within 1e-7 of the infinite line counts as on it.
        /// With it, the foot parameter must also lie strictly between 0 and 1, or be exactly 0 or 1
        /// when the matching include flag is set.
        /// </summary>
        public bool isOn(clsLine2D oLine, bool bMustBeOnSegment, bool bIncludeStartPoint, bool bIncludeEndpoint)
        {
            double dU = 0.0d;

            // Check projected distance to line (removes missed points) AND
            // check that point is on perpendicular projection (not on straight line).
            if(clsAccuracy.IsEqual(distanceTo(oLine, ref dU), 0.0d, 1e-07d))
            {
                if(bMustBeOnSegment)
                {
                    // dU is compared with 0 and 1 exactly, so a parameter a rounding step below 0
                    // or above 1 is rejected even when the include flag is set.
                    if(bIncludeStartPoint & dU == 0.0d)
                    {
                        return true;
                    }
                    else if(bIncludeEndpoint & dU == 1.0d)
                    {
                        return true;
                    }
                    else if(dU > 0.0d & dU < 1.0d)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Angle in radians, counted counter-clockwise from the positive x axis, of the direction
        /// from oPoint to this point, in the range [0, 2π); coinciding points give NaN.
        /// </summary>
        public double angleTo(Point2D oPoint)
        {
            double x_dif = m_x - oPoint.m_x;
            double y_dif = m_y - oPoint.m_y;
            // Special cases
            if(x_dif == 0.0d & y_dif == 0.0d)
            {
                return double.NaN;
            }

            // Axis-aligned differences are handled separately, which also keeps the Atan below
            // from dividing by zero.
            if(y_dif == 0.0d)
            {
                if(x_dif > 0.0d)
                {
                    return 0.0d;
                }
                else
                {
                    return Math.PI;
                }
            }

            if(x_dif == 0.0d)
            {
                if(y_dif > 0.0d)
                {
                    return Math.PI / 2.0d;
                }
                else
                {
                    return 3.0d * Math.PI / 2.0d;
                }
            }

            // General cases
            double dValue;
            // Atan covers only (-π/2, π/2), so the signs of the differences pick the quadrant.
            // Example: x_dif = -1 and y_dif = 1 give Atan = -π/4 and a result of 3π/4; x_dif = 1
            // and y_dif = -1 give 2π - π/4 = 7π/4.
            dValue = Math.Atan(y_dif / x_dif);
            if(x_dif > 0.0d)
            {
                if(y_dif > 0.0d)
                {
                    return dValue;
                }
                else
                {
                    return 2.0d * Math.PI + dValue;
                }
            }
            else
            {
                return Math.PI + dValue;
            }
        }

        /// <summary>
        /// Even-odd crossing test. Each edge runs from vertex j to vertex i, and j starts at the
        /// last vertex so the polygon closes. c flips for every edge that the horizontal line
        /// through the point meets at an x greater than the point's x. An empty point list returns
        /// false.
        /// </summary>
        public bool IsInside(clsPolygon2D oBounds)
        {
            // Using the Jordan curve theorem with ray-casting to an horizontal line to point to
            // the "left" (negative x-direction) to determine if a point is inside a polygon
            // Source: http://msdn.microsoft.com/en-us/library/windows/desktop/ms536400%28v=vs.85%29.aspx
            //   Source title: "Windows API / PtInPolygon"

            bool c = false;
            int j = oBounds.Points.Count - 1;

            for(int i = 0; i <= oBounds.Points.Count - 1; i++)
            {
                // The half-open bounds (<= at one end, < at the other) count a vertex lying on the
                // horizontal line for only one of its two edges. They also reject horizontal
                // edges, so the division below never has equal y values.
                if((oBounds.Points[i].m_y <= m_y && m_y < oBounds.Points[j].m_y) || (oBounds.Points[j].m_y <= m_y && m_y < oBounds.Points[i].m_y))
                {
                    // Finds the edge's x at height m_y by linear interpolation. Example: for the
                    // square (0,0),(2,0),(2,2),(0,2) and the point (1,1), the right edge crosses
                    // at x = 2 > 1 and flips c, while the left edge crosses at x = 0 and does not,
                    // so the result is true.
                    if(m_x < (oBounds.Points[j].m_x - oBounds.Points[i].m_x) * (m_y - oBounds.Points[i].m_y) / (oBounds.Points[j].m_y - oBounds.Points[i].m_y) + oBounds.Points[i].m_x)
                    {
                        c = !c;
                    }
                }

                j = i;
            }

            return c;
        }

        /// <summary>
        /// Runs the same crossing test, using each segment's start vertex as a polygon corner in
        /// segment order; the segments' end vertices are not read.
        /// </summary>
        public bool IsInside(clsVertexShape2D oBounds)
        {
            // Using the Jordan curve theorem with ray-casting to an horizontal line to point to
            // the "left" (negative x-direction) to determine if a point is inside a polygon
            // Source: http://msdn.microsoft.com/en-us/library/windows/desktop/ms536400%28v=vs.85%29.aspx
            //   Source title: "Windows API / PtInPolygon"

            bool c = false;
            int j = oBounds.Segments.Count - 1;

            for(int i = 0; i <= oBounds.Segments.Count - 1; i++)
            {
                if((oBounds.Segments[i].StartVertex.Point.m_y <= m_y && m_y < oBounds.Segments[j].StartVertex.Point.m_y) || (oBounds.Segments[j].StartVertex.Point.m_y <= m_y && m_y < oBounds.Segments[i].StartVertex.Point.m_y))
                {
                    if(m_x < (oBounds.Segments[j].StartVertex.Point.m_x - oBounds.Segments[i].StartVertex.Point.m_x) * (m_y - oBounds.Segments[i].StartVertex.Point.m_y) / (oBounds.Segments[j].StartVertex.Point.m_y - oBounds.Segments[i].StartVertex.Point.m_y) + oBounds.Segments[i].StartVertex.Point.m_x)
                    {
                        c = !c;
                    }
                }

                j = i;
            }

            return c;
        }

        /// <summary>
        /// Here base is object, so Equals and GetHashCode compare references, while == compares
        /// coordinates within 1e-7.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Adds value comparison and arithmetic to the coordinate fields inherited from clsPoint3D.
    /// </summary>
    public class Point3D : clsPoint3D
    {
        /// <summary>
        /// Tolerance for == and !=, a hundred times tighter than Point2D's 1e-7.
        /// </summary>
        private const double dIsEqualTolerance = 1e-09d;
        #region Constructors

        public Point3D()
        {
        }

        public Point3D(double dx, double dy, double dz)
        {
            m_x = dx;
            m_y = dy;
            m_z = dz;
        }

        #endregion

        #region "Operators"

        /// <summary>
        /// Null is handled as in Point2D: it equals only null. The tolerance is 1e-9.
        /// </summary>
        public static bool operator ==(Point3D oPoint1, Point3D oPoint2)
        {
            if(ReferenceEquals(oPoint1, oPoint2))
            {
                return true;
            }

            if((object)oPoint1 == null || (object)oPoint2 == null)
            {
                return false;
            }

            if(!clsAccuracy.IsEqual(oPoint1.m_x, oPoint2.m_x, dIsEqualTolerance))
            {
                return false;
            }

            if(!clsAccuracy.IsEqual(oPoint1.m_y, oPoint2.m_y, dIsEqualTolerance))
            {
                return false;
            }

            if(!clsAccuracy.IsEqual(oPoint1.m_z, oPoint2.m_z, dIsEqualTolerance))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike Point2D's !=, starts with a reference check, so two references to one object, or
        /// two nulls, compare as not different.
        /// </summary>
        public static bool operator !=(Point3D oPoint1, Point3D oPoint2)
        {
            if(ReferenceEquals(oPoint1, oPoint2))
            {
                return false;
            }

            if((object)oPoint1 == null || (object)oPoint2 == null)
            {
                return true;
            }

            if(!clsAccuracy.IsEqual(oPoint1.m_x, oPoint2.m_x, dIsEqualTolerance))
            {
                return true;
            }

            if(!clsAccuracy.IsEqual(oPoint1.m_y, oPoint2.m_y, dIsEqualTolerance))
            {
                return true;
            }

            if(!clsAccuracy.IsEqual(oPoint1.m_z, oPoint2.m_z, dIsEqualTolerance))
            {
                return true;
            }

            return false;
        }

        public static Point3D operator -(Point3D oPoint)
        {
            return new Point3D(-oPoint.m_x, -oPoint.m_y, -oPoint.m_z);
        }

        /// <summary>
        /// Displacement vector from oPoint2 to oPoint1.
        /// </summary>
        public static Vector3D operator -(Point3D oPoint1, Point3D oPoint2)
        {
            return new Vector3D(oPoint1.m_x - oPoint2.m_x, oPoint1.m_y - oPoint2.m_y, oPoint1.m_z - oPoint2.m_z);
        }

        public static Point3D operator +(Point3D oPoint1, Point3D oPoint2)
        {
            return new Point3D(oPoint1.m_x + oPoint2.m_x, oPoint1.m_y + oPoint2.m_y, oPoint1.m_z + oPoint2.m_z);
        }

        public static Point3D operator /(Point3D oPoint, double dDenominator)
        {
            return new Point3D(oPoint.m_x / dDenominator, oPoint.m_y / dDenominator, oPoint.m_z / dDenominator);
        }

        /// <summary>
        /// The int is converted to double for the division, so nothing is truncated.
        /// </summary>
        public static Point3D operator /(Point3D oPoint, int nDenominator)
        {
            return new Point3D(oPoint.m_x / nDenominator, oPoint.m_y / nDenominator, oPoint.m_z / nDenominator);
        }

        /// <summary>
        /// Lets a Vector3D be used wherever a Point3D is expected; the components are copied into a
        /// new point.
        /// </summary>
        public static implicit operator Point3D(Vector3D oVector)
        {
            return new Point3D(oVector.m_i, oVector.m_j, oVector.m_k);
        }

        #endregion

        /// <summary>
        /// Forwards to clsPoint3D's Equals and GetHashCode rather than to the tolerance comparison
        /// used by ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
