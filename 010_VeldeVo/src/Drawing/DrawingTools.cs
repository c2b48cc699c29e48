/*
 * Computes 2D intersections between lines, polylines, arcs and circles, and adds point-on-curve,
 * cropping and extent helpers. CalcIntersection dispatches on the runtime types of both curves.
 * When it swaps the arguments it swaps the parameter lists back, so results stay in A-then-B
 * order, and polylines recurse into it once per segment. A FINITE result pairs each point with a
 * distance along each curve: from a line's start point, from angle zero on a circle, or from the
 * start angle on an arc. CropCurve turns a pair of such parameters back into a shorter curve.
 * FindInsideArea combines GetExtents with ray intersections to find the nearest boundaries around
 * the bounding-box centre.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VeldeVo.Drawing
{
    public class DrawingTools
    {
        /// <summary>
        /// For FINITE results the three lists run in parallel: Points[i] lies at
        /// ParametersCurveA[i] along the first curve and ParametersCurveB[i] along the second.
        /// Results from the type-only constructor leave all three lists null, so check Type before
        /// reading them.
        /// </summary>
        public class IntersectionResult
        {
            /// <summary>
            /// INFINITE marks overlapping curves, meaning collinear overlapping lines or identical
            /// circles, and has no point list. CURVES_NOT_SUPPORTED marks a type pairing or extend
            /// request with no implementation here. NOT_INTERSECTING also covers crossings that
            /// fall outside the curves' spans.
            /// </summary>
            public enum IntersectionType
            {
                NOT_INTERSECTING,
                FINITE,
                INFINITE,
                CURVES_NOT_SUPPORTED
            }

            public IntersectionType Type { get; private set; }
            public IList<Point2D> Points { get; }
            public IList<double> ParametersCurveA { get; }
            public IList<double> ParametersCurveB { get; }

            public IntersectionResult(
                IntersectionType type,
                IList<Point2D> points,
                IList<double> paramsA,
                IList<double> paramsB)
            {
                Type = type;
                Points = points;
                ParametersCurveA = paramsA;
                ParametersCurveB = paramsB;
            }

            /// <summary>
            /// Wraps the values in List instances; CalcIntersectionPolylineAndCurve relies on this
            /// when it appends later points to the first FINITE result it keeps.
            /// </summary>
            public IntersectionResult(Point2D point, double paramA, double paramB)
            {
                Type = IntersectionType.FINITE;
                Points = new List<Point2D>(new Point2D[] { point });
                ParametersCurveA = new List<double>(new double[] { paramA });
                ParametersCurveB = new List<double>(new double[] { paramB });
            }

            public IntersectionResult(IntersectionType type = IntersectionType.NOT_INTERSECTING)
            {
                Type = type;
            }
        }

        /// <summary>
        /// Absolute tolerance used alike for lengths, parameters, angles and discriminants, so it
        /// does not scale with the size of the geometry.
        /// </summary>
        public const double Epsilon = 1E-9;

        public static IntersectionResult CalcIntersection(DrawingPrimitiveBase curveA, DrawingPrimitiveBase curveB)
        {
            return CalcIntersection(curveA, curveB, false);
        }

        /// <summary>
        /// The order of the tests matters: line–line first, then a polyline in either slot, then
        /// line with arc or circle in either order, then arc–arc. Two polylines therefore go
        /// through curveA's segments. Circle–circle, arc–circle and other pairings become
        /// CURVES_NOT_SUPPORTED, and the line–line and polyline paths also return it when extend is
        /// set.
        /// </summary>
        public static IntersectionResult CalcIntersection(DrawingPrimitiveBase curveA, DrawingPrimitiveBase curveB, bool extend)
        {
            IntersectionResult result = null;

            if (curveA is DrawingLine && curveB is DrawingLine)
            {
                result = CalcIntersectionLines(curveA as DrawingLine, curveB as DrawingLine, extend);
            }
            else if (curveA is DrawingPolyline)
            {
                result = CalcIntersectionPolylineAndCurve(curveA as DrawingPolyline, curveB, extend);
            }
            else if (curveB is DrawingPolyline)
            {
                var intRes = CalcIntersectionPolylineAndCurve(curveB as DrawingPolyline, curveA, extend);
                // The call ran with the curves swapped, so its parameter lists are swapped back
                // and curveA's values stay in ParametersCurveA.
                result = new IntersectionResult(intRes.Type, intRes.Points, intRes.ParametersCurveB, intRes.ParametersCurveA);
            }
            else if (curveA is DrawingLine && (curveB is DrawingArc || curveB is DrawingCircle))
            {
                result = CalcIntersectionLineAndArcOrCircle(curveA as DrawingLine, curveB, extend);
            }
            else if ((curveA is DrawingArc || curveA is DrawingCircle) && curveB is DrawingLine)
            {
                var intRes = CalcIntersectionLineAndArcOrCircle(curveB as DrawingLine, curveA, extend);
                result = new IntersectionResult(intRes.Type, intRes.Points, intRes.ParametersCurveB, intRes.ParametersCurveA);
            }
            else if (curveA is DrawingArc && curveB is DrawingArc)
            {
                result = CalcIntersectionArcAndArc(curveA as DrawingArc, curveB as DrawingArc, extend);
            }

            else
            {
                result = new IntersectionResult(IntersectionResult.IntersectionType.CURVES_NOT_SUPPORTED);
            }

            return result;
        }

        /// <summary>
        /// Solves lineA.Start + r*(X1,Y1) = lineB.Start + s*(X2,Y2) and accepts fractions r and s
        /// within 0..1, give or take Epsilon. They are reported as lengths r*lenA and s*lenB.
        /// Near-parallel pairs go to endpoint containment tests instead.
        /// </summary>
        private static IntersectionResult CalcIntersectionLines(DrawingLine lineA, DrawingLine lineB, bool extend = false)
        {
            if (extend)
            {
                return new IntersectionResult(IntersectionResult.IntersectionType.CURVES_NOT_SUPPORTED);
            }

            IntersectionResult result = null;

            double X1 = lineA.EndPoint.x - lineA.StartPoint.x; //X Length fo line 1
            double Y1 = lineA.EndPoint.y - lineA.StartPoint.y; // Y length of line 1
            double X2 = lineB.EndPoint.x - lineB.StartPoint.x; // X length of line 2
            double Y2 = lineB.EndPoint.y - lineB.StartPoint.y; // Y length of line 2
            //Formuale that can tell if the line will instersect
            double Bot = (Y2 * X1) - (X2 * Y1);
            // Top is exactly the negation of Bot, so both Epsilon tests below accept and reject
            // the same cases.
            double Top = (X2 * Y1) - (Y2 * X1);

            double lenA = Math.Sqrt(X1 * X1 + Y1 * Y1);
            double lenB = Math.Sqrt(X2 * X2 + Y2 * Y2);
            if (Math.Abs(Bot) > Epsilon && Math.Abs(Top) > Epsilon) // lines are not parallel
            {
                // Example: A (0,0)-(2,0) and B (1,-1)-(1,1) give X1=2, Y1=0, X2=0, Y2=2, Bot=4 and
                // Top=-4. So r=(0+2*1)/4=0.5 and s=(2*(-1)+0)/(-4)=0.5, and the result is point
                // (1,0) with parameter 1 on both lines.
                double r = ((X2 * (lineA.StartPoint.y - lineB.StartPoint.y)) + (Y2 * (lineB.StartPoint.x - lineA.StartPoint.x))) / Bot;
                double s = ((X1 * (lineB.StartPoint.y - lineA.StartPoint.y)) + (Y1 * (lineA.StartPoint.x - lineB.StartPoint.x))) / Top;
                if (r > -Epsilon && r < 1.0 + Epsilon && s > -Epsilon && s < 1.0 + Epsilon) // To condition ang check if the ratios are between 0-1
                {
                    result = new IntersectionResult(
                        new Point2D(lineA.StartPoint.x + r * X1, lineA.StartPoint.y + r * Y1),
                        r * lenA,
                        s * lenB);
                }

                else
                {
                    result = new IntersectionResult(IntersectionResult.IntersectionType.NOT_INTERSECTING);
                }
            }

            else //lines are parallel
            {
                //now check for coincident
                double[] t = new double[4];
                // t[k] gets the endpoint's distance from the other line's start: entries 0 and 1
                // test A's endpoints on B, entries 2 and 3 test B's endpoints on A.
                bool[] isOnLine = new bool[4];

                isOnLine[0] = IsPointOnLine(lineA.StartPoint, lineB, out t[0]);
                isOnLine[1] = IsPointOnLine(lineA.EndPoint, lineB, out t[1]);
                isOnLine[2] = IsPointOnLine(lineB.StartPoint, lineA, out t[2]);
                isOnLine[3] = IsPointOnLine(lineB.EndPoint, lineA, out t[3]);

                // Both endpoints of one segment on the other means one segment contains the other,
                // so there is no single point to report.
                if ((isOnLine[0] && isOnLine[1]) || (isOnLine[2] && isOnLine[3]))
                {
                    //all points are on line
                    result = new IntersectionResult(IntersectionResult.IntersectionType.INFINITE);
                }
                else if (isOnLine[0])
                {
                    //point 1 of line A is on line B
                    //now check if extension of line A meets line B
                    if (Math.Abs(t[0]) < Epsilon || Math.Abs(t[0] - lenB) < Epsilon || (!isOnLine[2] && !isOnLine[3]))
                    {
                        // A single point is reported when the contained endpoint sits at an end of
                        // the other line, or when no endpoint of the other line lies on this one.
                        // Example: A (2,0)-(3,0) and B (0,0)-(2,0) give t[0]=2=lenB, so the point
                        // is (2,0) with parameters 0 and 2.
                        result = new IntersectionResult(lineA.StartPoint, 0.0, t[0]);
                    }
                    else
                    {
                        // Example: A (1,0)-(3,0) and B (0,0)-(2,0) give t[0]=1, and B's end (2,0)
                        // lies on A, so the pair overlaps.
                        result = new IntersectionResult(IntersectionResult.IntersectionType.INFINITE);
                    }
                }
                else if (isOnLine[1])
                {
                    //point2 of line A is on line B
                    if (Math.Abs(t[1]) < Epsilon || Math.Abs(t[1] - lenB) < Epsilon || (!isOnLine[2] && !isOnLine[3]))
                    {
                        // A's end point lies at distance lenA along A, which becomes its curve-A
                        // parameter.
                        result = new IntersectionResult(lineA.EndPoint, lenA, t[1]);
                    }
                    else
                    {
                        result = new IntersectionResult(IntersectionResult.IntersectionType.INFINITE);
                    }
                }
                else if (isOnLine[2])
                {
                    //point1 of line B is on line A
                    //now check if extension of line A meets line B
                    if (Math.Abs(t[2]) < Epsilon || Math.Abs(t[2] - lenA) < Epsilon || (!isOnLine[0] && !isOnLine[1]))
                    {
                        // These branches mirror the ones above with the roles swapped: B's start
                        // lies on A and has parameter 0 on B.
                        result = new IntersectionResult(lineB.StartPoint, t[2], 0.0);
                    }
                    else
                    {
                        result = new IntersectionResult(IntersectionResult.IntersectionType.INFINITE);
                    }
                }
                else if (isOnLine[3])
                {
                    //point2 of line B is on line A
                    if (Math.Abs(t[3]) < Epsilon || Math.Abs(t[3] - lenA) < Epsilon || (!isOnLine[0] && !isOnLine[1]))
                    {
                        result = new IntersectionResult(lineB.EndPoint, t[3], lenB);
                    }
                    else
                    {
                        result = new IntersectionResult(IntersectionResult.IntersectionType.INFINITE);
                    }
                }
                else
                {
                    // Parallel segments with no endpoint on the other end here, whether they are
                    // offset or collinear and disjoint.
                    result = new IntersectionResult(IntersectionResult.IntersectionType.NOT_INTERSECTING);
                }
            }
            return result;
        }

        /// <summary>
        /// Shifts each segment-local parameter by the summed length of the earlier segments, so
        /// ParametersCurveA measures along the whole polyline. Example: segments of length 3 and 4
        /// with a hit 1 unit into the second give 3+1=4. The first INFINITE or unsupported segment
        /// result is returned as is. A segment that GetLength cannot measure ends the scan as
        /// CURVES_NOT_SUPPORTED after its own intersection test.
        /// </summary>
        private static IntersectionResult CalcIntersectionPolylineAndCurve(DrawingPolyline polyline, DrawingPrimitiveBase curve, bool extend = false)
        {
            if (extend)
            {
                return new IntersectionResult(IntersectionResult.IntersectionType.CURVES_NOT_SUPPORTED);
            }

            var intRes = new IntersectionResult(IntersectionResult.IntersectionType.NOT_INTERSECTING);
            double length = 0;

            foreach (var segment in polyline.Segments)
            {
                var res = CalcIntersection(segment, curve);

                if (res.Type != IntersectionResult.IntersectionType.FINITE
                &&  res.Type != IntersectionResult.IntersectionType.NOT_INTERSECTING)
                {
                    return res;
                }

                if (res.Type == IntersectionResult.IntersectionType.FINITE)
                {
                    // The first FINITE result is adopted and its own lists are offset in place;
                    // later hits are appended to them. A point at a vertex shared by two segments
                    // can be reported once for each segment.
                    if (intRes.Type == IntersectionResult.IntersectionType.NOT_INTERSECTING)
                    {
                        intRes = res;

                        for (int i = 0, count = intRes.ParametersCurveA.Count; i < count; i++)
                        {
                            intRes.ParametersCurveA[i] += length;
                        }
                    }
                    else
                    {
                        for (int i = 0, count = res.Points.Count; i < count; i++)
                        {
                            intRes.Points.Add(res.Points[i]);
                            intRes.ParametersCurveA.Add(res.ParametersCurveA[i] + length);
                            intRes.ParametersCurveB.Add(res.ParametersCurveB[i]);
                        }
                    }
                }
                
                if (!GetLength(segment, out double line_length))
                {
                    return new IntersectionResult(IntersectionResult.IntersectionType.CURVES_NOT_SUPPORTED);
                }

                length += line_length;
            }

            return intRes;
        }

        /// <summary>
        /// Lines give their Euclidean length and polylines the sum over their segments. Any other
        /// type returns false with length 0, and so does a polyline containing one, with the
        /// partial sum left in length.
        /// </summary>
        private static bool GetLength(DrawingPrimitiveBase curve, out double length)
        {
            if (curve is DrawingLine)
            {
                var line = (DrawingLine) curve;

                var X1 = line.EndPoint.x - line.StartPoint.x; //X Length fo line 1
                var Y1 = line.EndPoint.y - line.StartPoint.y; // Y length of line 1

                length = Math.Sqrt(X1 * X1 + Y1 * Y1);
                return true;
            }
            else if (curve is DrawingPolyline)
            {
                var polyline = (DrawingPolyline) curve;

                length = 0;

                foreach (var segment in polyline.Segments)
                {
                    if (!GetLength(segment, out double segmentLength))
                    {
                        return false;
                    }

                    length += segmentLength;
                }

                return true;
            }

            length = 0;
            return false;
        }

        /// <summary>
        /// Without extend, arc–arc is CURVES_NOT_SUPPORTED, and null input returns null. With
        /// extend both arcs become full circles, so points may lie outside either arc's span, and
        /// the parameters are angle-times-radius circle values. With two points, the one whose
        /// larger distance to each arc's nearer endpoint is smaller moves to index 0.
        /// </summary>
        private static IntersectionResult CalcIntersectionArcAndArc(DrawingArc arcA, DrawingArc arcB, bool extend)
        {
            if ((arcA == null) || (arcB == null))
            {
                return null;
            }

            if (extend)
            {
                DrawingCircle circleA = new DrawingCircle();
                circleA.CenterPoint = arcA.CenterPoint;
                circleA.Radius = arcA.Radius;

                DrawingCircle circleB = new DrawingCircle();
                circleB.CenterPoint = arcB.CenterPoint;
                circleB.Radius = arcB.Radius;

                var intRes = CalcIntersectionCircleAndCircle(circleA, circleB);

                // A tangent result has one point and a non-FINITE result has null lists; both are
                // returned as is.
                if (intRes.Points != null && intRes.Points.Count == 2)
                {
                    var p0 = intRes.Points[0];
                    var p1 = intRes.Points[1];

                    double distMin0 = Math.Min(p0.distanceTo(arcA.GetEndPoint(0)), p0.distanceTo(arcA.GetEndPoint(1)));
                    double distMin1 = Math.Min(p0.distanceTo(arcB.GetEndPoint(0)), p0.distanceTo(arcB.GetEndPoint(1)));

                    double distMin2 = Math.Min(p1.distanceTo(arcA.GetEndPoint(0)), p1.distanceTo(arcA.GetEndPoint(1)));
                    double distMin3 = Math.Min(p1.distanceTo(arcB.GetEndPoint(0)), p1.distanceTo(arcB.GetEndPoint(1)));

                    // Use the second intersection point as this is near to arc
                    if (Math.Max(distMin2, distMin3) < Math.Max(distMin0, distMin1))
                    {
                        intRes = new IntersectionResult(
                            IntersectionResult.IntersectionType.FINITE,
                            intRes.Points.Reverse().ToList<Point2D>(),
                            intRes.ParametersCurveA.Reverse().ToList<double>(),
                            intRes.ParametersCurveB.Reverse().ToList<double>());
                    }
                }

                return intRes;
            }

            return new IntersectionResult(IntersectionResult.IntersectionType.CURVES_NOT_SUPPORTED);
        }

        /// <summary>
        /// Rejects centres farther apart than the radius sum, and treats equal centres as identical
        /// (INFINITE) or nested (NOT_INTERSECTING) circles. It then computes one tangent point or
        /// two crossing points and keeps those IsPointOnCircle confirms on both circles, with
        /// angle-times-radius parameters.
        /// </summary>
        private static IntersectionResult CalcIntersectionCircleAndCircle(DrawingCircle circleA, DrawingCircle circleB)
        {
            // Calculate distance between circle centers
            double distCenters = circleA.CenterPoint.distanceTo(circleB.CenterPoint);

            // Check for not intersections
            if (distCenters > circleA.Radius + circleB.Radius + Epsilon)
            {
                return new IntersectionResult(IntersectionResult.IntersectionType.NOT_INTERSECTING);
            }

            // Check for concentric circles
            if ((circleA.CenterPoint - circleB.CenterPoint).Length() < Epsilon)
            {
                // seems to be identical circles
                if (Math.Abs(circleA.Radius - circleB.Radius) < Epsilon)
                {
                    return new IntersectionResult(IntersectionResult.IntersectionType.INFINITE);
                }

                return new IntersectionResult(IntersectionResult.IntersectionType.NOT_INTERSECTING);
            }

            var intPoints = new List<Point2D>();

            // Single intersection point - circles are tangent to each other
            if (distCenters > circleA.Radius + circleB.Radius - Epsilon)
            {
                // With the centres at the radius sum within Epsilon, the touching point lies on
                // A's circle, in the direction from A's centre toward B's.
                Vector2D normDirAB = (circleB.CenterPoint - circleA.CenterPoint).Normal();

                intPoints.Add(circleA.CenterPoint + normDirAB * circleA.Radius);
            }
            // Two intersection points 
            else
            {
                double dist_sq = Math.Pow(distCenters, 2);
                double rA_sq = Math.Pow(circleA.Radius, 2);
                double rB_sq = Math.Pow(circleB.Radius, 2);
                double aX = circleA.CenterPoint.x, aY = circleA.CenterPoint.y;
                double bX = circleB.CenterPoint.x, bY = circleB.CenterPoint.y;

                // p0 is the foot of the common chord on the line of centres, and p1 is half the
                // chord, turned a quarter from the centre vector. Example: centres (0,0) and
                // (6,0), both radius 5: d^2=36 and p0=(3,0). The root is sqrt(100/36-0-1)=4/3, so
                // p1=(0,-6)*(4/3)/2=(0,-4), giving (3,-4) and (3,4).
                var p0 = new Point2D(aX + bX, aY + bY) / 2.0 + new Point2D(bX - aX, bY - aY) * (rA_sq - rB_sq) / (2.0 * dist_sq);
                var p1 = new Vector2D(bY - aY, aX - bX) * Math.Sqrt(
                            2 * (rA_sq + rB_sq) / dist_sq -
                            Math.Pow(rA_sq - rB_sq, 2) / Math.Pow(distCenters, 4) - 1) / 2.0;

                intPoints.Add(p0 + p1);

                // A zero-length p1 means both roots coincide, so the second copy is not added.
                if (p1.Length() > Epsilon)
                {
                    intPoints.Add(p0 - p1);
                }
            }

            if (intPoints.Count > 0)
            {
                var result = new IntersectionResult(
                    IntersectionResult.IntersectionType.FINITE,
                    new List<Point2D>(),
                    new List<double>(),
                    new List<double>());

                foreach (var ip in intPoints)
                {
                    // Each candidate is checked against both circles. A point that falls outside
                    // Epsilon, for example from a NaN square root, is dropped. With no point left,
                    // the result is NOT_INTERSECTING.
                    if (IsPointOnCircle(ip, circleA, out double paramA) &&
                        IsPointOnCircle(ip, circleB, out double paramB))
                    {
                        result.Points.Add(ip);
                        result.ParametersCurveA.Add(paramA);
                        result.ParametersCurveB.Add(paramB);
                    }
                }

                if (result.Points.Count > 0)
                {
                    return result;
                }
            }

            return new IntersectionResult(IntersectionResult.IntersectionType.NOT_INTERSECTING);
        }

        /// <summary>
        /// Substitutes start + t*(dx,dy) into the circle equation to get a*t^2+b*t+c=0, keeps roots
        /// with t in 0..1 give or take Epsilon, and reports t*dl as the line parameter. Arc points
        /// must pass IsPointOnArc, which gives their distance from the start angle, and circle
        /// points must pass IsPointOnCircle. Returns null when arcOrCircle is neither type.
        /// </summary>
        private static IntersectionResult CalcIntersectionLineAndArcOrCircle(
            DrawingLine line,
            DrawingPrimitiveBase arcOrCircle,
            bool extend = false)
        {
            DrawingCircle circle = arcOrCircle as DrawingCircle;
            DrawingArc arc = arcOrCircle as DrawingArc;

            if (circle == null && arc == null)
            {
                return null;
            }

            DrawingLine extendedLine = null;

            // An arc becomes its full circle, and the segment is pushed out at both ends by
            // Normal() of its direction times the largest centre-to-endpoint distance plus 1.3
            // radii. Line parameters are then measured from the lengthened segment's start, and
            // the original segment is kept in extendedLine for the ordering at the end.
            if (extend)
            {
                // Extend the line to the length which is far away to the circle
                if (circle == null)
                {
                    circle = new DrawingCircle();
                    circle.CenterPoint = arc.CenterPoint;
                    circle.Radius = arc.Radius;
                    arc = null;
                }

                double dist = Math.Max(
                                circle.CenterPoint.distanceTo(line.StartPoint),
                                circle.CenterPoint.distanceTo(line.EndPoint))
                            + 1.3 * circle.Radius;

                var normDir = (line.EndPoint - line.StartPoint).Normal() * dist;

                extendedLine = line;
                line = new DrawingLine(
                        line.StartPoint - normDir,
                        line.EndPoint + normDir);
            }

            // http://keisan.casio.com/exec/system/1223596129
            double cx = circle != null ? circle.CenterPoint.x : arc.CenterPoint.x;
            double cy = circle != null ? circle.CenterPoint.y : arc.CenterPoint.y;
            double cr = circle != null ? circle.Radius : arc.Radius;

            Point2D lineStart = line.StartPoint;
            Point2D lineEnd = line.EndPoint;
            double dx = lineEnd.x - lineStart.x;
            double dy = lineEnd.y - lineStart.y;
            double dl = Math.Sqrt(dx * dx + dy * dy);

            double a = dx * dx + dy * dy;
            double b = 2.0 * (
                dx * (lineStart.x - cx) +
                dy * (lineStart.y - cy));
            double c = (lineStart.x - cx) * (lineStart.x - cx) + (lineStart.y - cy) * (lineStart.y - cy) - cr * cr;

            // Example: line (0,0)-(10,0) and circle centre (5,0), radius 2, give a=100, b=-100,
            // c=21 and d=1600. Then sqrt(d)=40, t0=0.7 and t1=0.3, so the points are (7,0) and
            // (3,0) with line parameters 7 and 3.
            double d = b * b - 4 * a * c;

            // a below Epsilon is a near-zero-length segment; d below -Epsilon means the infinite
            // line misses the circle.
            if (a < Epsilon || d < -Epsilon)
            {
                return new IntersectionResult(IntersectionResult.IntersectionType.NOT_INTERSECTING);
            }

            var intPoints = new List<Point2D>();
            var intParams = new List<double>();

            // Single point (tangent)
            if (Math.Abs(d) < Epsilon)
            {
                // A discriminant within Epsilon of zero counts as tangency, with the single root
                // -b/2a.
                double t = -b / (2.0 * a);
                if (t > -Epsilon && t < 1.0 + Epsilon)
                {
                    intPoints.Add(new Point2D(lineStart.x + t * dx, lineStart.y + t * dy));
                    intParams.Add(t * dl);
                }
            }

            // Two points
            else
            {
                double t0 = (-b + Math.Sqrt(d)) / (2.0 * a);
                double t1 = (-b - Math.Sqrt(d)) / (2.0 * a);
                // Each root is tested on its own, so a segment ending inside the circle yields one
                // point.
                if (t0 > -Epsilon && t0 < 1.0 + Epsilon)
                {
                    intPoints.Add(new Point2D(lineStart.x + t0 * dx, lineStart.y + t0 * dy));
                    intParams.Add(t0 * dl);
                }
                if (t1 > -Epsilon && t1 < 1.0 + Epsilon)
                {
                    intPoints.Add(new Point2D(lineStart.x + t1 * dx, lineStart.y + t1 * dy));
                    intParams.Add(t1 * dl);
                }
            }

            // Not intersecting
            if (intPoints.Count < 1)
            {
                return new IntersectionResult(IntersectionResult.IntersectionType.NOT_INTERSECTING);
            }

            IntersectionResult result = new IntersectionResult(
                IntersectionResult.IntersectionType.FINITE,
                new List<Point2D>(),
                new List<double>(),
                new List<double>());
            // Check if two line points are wrapped within arc span
            for (int k = 0; k < intPoints.Count; k++)
            {
                var p = intPoints[k];
                var q = intParams[k];

                if (arc != null)
                {
                    if (IsPointOnArc(p, arc, out double q1))
                    {
                        result.Points.Add(p);
                        result.ParametersCurveA.Add(q);
                        result.ParametersCurveB.Add(q1);
                    }
                }
                else
                {
                    if (IsPointOnCircle(p, circle, out double q1))
                    {
                        result.Points.Add(p);
                        result.ParametersCurveA.Add(q);
                        result.ParametersCurveB.Add(q1);
                    }
                }
            }

            // Line yields no intersection with the arc/circle
            if (result.Points.Count == 0)
            {
                return new IntersectionResult(IntersectionResult.IntersectionType.NOT_INTERSECTING);
            }

            // Restores the original segment and, for two points, puts first the one nearer the
            // original segment's endpoints. For an arc, the point's distance to the nearer arc
            // endpoint is added; for a circle those terms stay 0, and ties keep the order.
            if (extend)
            {
                line = extendedLine;

                // Use single intersection point - closest to the finite start point
                if (result.Points.Count == 2)
                {
                    var p0 = result.Points[0];
                    var p1 = result.Points[1];

                    double distMin0 = Math.Min(p0.distanceTo(line.StartPoint), p0.distanceTo(line.EndPoint));
                    double distMin1 = Math.Min(p1.distanceTo(line.StartPoint), p1.distanceTo(line.EndPoint));

                    double distMin2 = 0,
                           distMin3 = 0;

                    if (arcOrCircle is DrawingArc)
                    {
                        var arcInArc = (DrawingArc) arcOrCircle;
                        distMin2 = Math.Min(p0.distanceTo(arcInArc.GetEndPoint(0)), p0.distanceTo(arcInArc.GetEndPoint(1)));
                        distMin3 = Math.Min(p1.distanceTo(arcInArc.GetEndPoint(0)), p1.distanceTo(arcInArc.GetEndPoint(1)));
                    }

                    if (distMin1 + distMin3 < distMin0 + distMin2)
                    {
                        result = new IntersectionResult(
                            IntersectionResult.IntersectionType.FINITE,
                            result.Points.Reverse().ToList<Point2D>(),
                            result.ParametersCurveA.Reverse().ToList<double>(),
                            result.ParametersCurveB.Reverse().ToList<double>());
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Handles lines and arcs only; any other type returns null. The parameters are distances
        /// along the curve, as the intersection routines produce them.
        /// </summary>
        public static DrawingPrimitiveBase CropCurve(DrawingPrimitiveBase curve, double paramStart, double paramEnd)
        {
            DrawingPrimitiveBase result = null;

            if (curve is DrawingLine)
            {
                result = CropLine(curve as DrawingLine, paramStart, paramEnd);
            }
            else if (curve is DrawingArc)
            {
                result = CropArc(curve as DrawingArc, paramStart, paramEnd);
            }

            return result;
        }

        /// <summary>
        /// Builds a new line from the start point moved along (end-start).Normal() by paramStart
        /// and by paramEnd; the input line is not changed.
        /// </summary>
        public static DrawingLine CropLine(DrawingLine line, double paramStart, double paramEnd)
        {
            var normDir = (line.EndPoint - line.StartPoint).Normal();

            return new DrawingLine(
                        line.StartPoint + normDir * paramStart,
                        line.StartPoint + normDir * paramEnd);
        }

        /// <summary>
        /// Converts distances to angles by dividing by the radius, applied from the current start
        /// angle in the turn direction. Example: radius 2, start 0, left turn, parameters 1 and 3
        /// give 0.5 and 1.5 radians. The passed arc is changed in place and returned; a span of a
        /// full turn returns a new circle, with the arc already changed.
        /// </summary>
        public static DrawingPrimitiveBase CropArc(DrawingArc arc, double paramStart, double paramEnd)
        {
            // Circle arc of R = 0
            var radius = arc.Radius;

            // A near-zero radius would make the divisions below blow up, so the arc is returned
            // unchanged.
            if (radius < Epsilon)
            {
                return arc;
            }

            // Keep the original start angle and turn direction
            var arcStart = arc.StartAngle;
            var turn = arc.IsLeftTurn ? 1.0 : -1.0;

            // Update both start and endposition in radians
            arc.StartAngle = arcStart + turn * paramStart / radius;
            arc.EndAngle = arcStart + turn * paramEnd / radius;

            // The arc would reach on full circle - make it a circle
            if (Math.Abs(arc.EndAngle - arc.StartAngle) > 2.0 * Math.PI - Epsilon)
            {
                return new DrawingCircle { CenterPoint = arc.CenterPoint, Radius = radius };
            }

            // Normal the angles to 0...2PI
            arc.StartAngle = Normalize_0_2PI(arc.StartAngle);
            arc.EndAngle = Normalize_0_2PI(arc.EndAngle);

            return arc;
        }

        /// <summary>
        /// Returns null with parameter 0 for types other than line, circle and arc, so callers can
        /// tell an unsupported curve from a miss. Circles are tested before arcs.
        /// </summary>
        public static bool? IsPointOnCurve(Point2D point, DrawingPrimitiveBase curve, out double parameter)
        {
            bool? result = null;
            parameter = 0;

            if (curve is DrawingLine)
            {
                result = IsPointOnLine(point, curve as DrawingLine, out parameter);
            }
            else if (curve is DrawingCircle)
            {
                result = IsPointOnCircle(point, curve as DrawingCircle, out parameter);
            }
            else if (curve is DrawingArc)
            {
                result = IsPointOnArc(point, curve as DrawingArc, out parameter);
            }

            return result;
        }

        /// <summary>
        /// Accepts the point when its distances to both ends add up to the length within Epsilon,
        /// and returns the distance from the start. Example: (0,0)-(4,0) with point (1,0) gives
        /// 1+3=4, so true with parameter 1. A sideways offset adds only a second-order excess:
        /// (2,1e-5) adds about 5e-11 and still passes.
        /// </summary>
        public static bool IsPointOnLine(Point2D point, DrawingLine line, out double parameter)
        {
            double X1 = line.EndPoint.x - line.StartPoint.x; //X Length fo line 1
            double Y1 = line.EndPoint.y - line.StartPoint.y; // Y length of line 1

            double parX1 = point.x - line.StartPoint.x;
            double parY1 = point.y - line.StartPoint.y;

            double parX2 = point.x - line.EndPoint.x;
            double parY2 = point.y - line.EndPoint.y;

            double len = Math.Sqrt(X1 * X1 + Y1 * Y1);
            double lenS = Math.Sqrt(parX1 * parX1 + parY1 * parY1);
            double lenE = Math.Sqrt(parX2 * parX2 + parY2 * parY2);

            if (Math.Abs(lenS + lenE - len) < Epsilon)
            {
                parameter = lenS;
                return true;
            }

            parameter = 0.0;
            return false;
        }

        /// <summary>
        /// Accepts points within Epsilon of the radius; the parameter is the point's angle,
        /// normalised to 0..2π, times the radius.
        /// </summary>
        public static bool IsPointOnCircle(Point2D point, DrawingCircle circle, out double parameter)
        {
            var dir = point - circle.CenterPoint;

            if (Math.Abs(dir.Length() - circle.Radius) < Epsilon)
            {
                double ang = Normalize_0_2PI(dir.GetAbsoluteAngle());
                parameter = ang * circle.Radius;
                return true;
            }

            parameter = 0.0;
            return false;
        }

        /// <summary>
        /// For a left turn, the end and point angles below the start are raised by 2π; for a right
        /// turn, those above it are lowered by 2π. Span and parameter are then arc lengths from the
        /// start. Example in degrees: a left turn from 350 to 10 with the point at 5 gives 370 and
        /// 365, so 20 and 15 degrees of arc.
        /// </summary>
        public static bool IsPointOnArc(Point2D point, DrawingArc arc, out double parameter)
        {
            var dir = point - arc.CenterPoint;

            if (Math.Abs(dir.Length() - arc.Radius) < Epsilon)
            {
                double angPoint = Normalize_0_2PI(dir.GetAbsoluteAngle());
                double angStart = Normalize_0_2PI(arc.StartAngle);
                double angEnd = Normalize_0_2PI(arc.EndAngle);
                double arcSpan = 0.0;

                if (arc.IsLeftTurn)
                {
                    if (angEnd < angStart) angEnd += 2.0 * Math.PI;
                    if (angPoint < angStart) angPoint += 2.0 * Math.PI;

                    arcSpan = (angEnd - angStart) * arc.Radius;
                    parameter = (angPoint - angStart) * arc.Radius;
                }
                else
                {
                    if (angEnd > angStart) angEnd -= 2.0 * Math.PI;
                    if (angPoint > angStart) angPoint -= 2.0 * Math.PI;

                    arcSpan = (angStart - angEnd) * arc.Radius;
                    parameter = (angStart - angPoint) * arc.Radius;
                }

                // Maps a parameter close to a full turn back near zero, so a point at the start
                // angle that normalised to just under 2π still counts. Example: radius 1, start 0,
                // point angle 2π-1e-12: the result is about -1e-12, which passes the -Epsilon
                // test.
                if (parameter > arcSpan + Epsilon && parameter > 2.0 * Math.PI * arc.Radius - Epsilon)
                {
                    parameter -= 2.0 * Math.PI * arc.Radius;
                }

                if (parameter > -Epsilon && parameter < arcSpan + Epsilon)
                {
                    return true;
                }

                return false;
            }

            parameter = 0.0;
            return false;
        }

        /// <summary>
        /// The magnitude is the distance to the infinite line through lineOrigin and
        /// lineOrigin+lineDir. The sign is positive only when dir has a positive dot product with
        /// the vector from point to lineOrigin+lineDir. Example: origin (0,0), lineDir (1,0), point
        /// (0,2) and dir (0,-1) give dot 2, so +2.
        /// </summary>
        public static double SignedDistanceOfPointToLine(
            Point2D point,
            Vector2D dir,
            Point2D lineOrigin,
            Vector2D lineDir)
        {
            Point2D point2 = lineOrigin + lineDir;

            double dist =
                Math.Abs((point2.x - lineOrigin.x) * (lineOrigin.y - point.y) -
                (lineOrigin.x - point.x) * (point2.y - lineOrigin.y)) /
                Math.Sqrt(Math.Pow(point2.x - lineOrigin.x, 2) +
                          Math.Pow(point2.y - lineOrigin.y, 2));

            if ((dir.Dot(point2 - point) > 0))
            {
                return dist;
            }

            return -dist;
        }

        /// <summary>
        /// Merges each primitive's own extents into one box. The outputs start at the float range
        /// limits and keep them, returning false, when primitives is null or no primitive reports
        /// extents.
        /// </summary>
        public static bool GetExtents(
            IList<DrawingPrimitiveBase> primitives,
            out double minX,
            out double minY,
            out double maxX,
            out double maxY)
        {
            minX = minY = float.MaxValue;
            maxX = maxY = float.MinValue;

            if (primitives == null)
            {
                return false;
            }

            bool pointsFound = false;

            foreach (var primitive in primitives)
            {
                if (primitive.GetExtents(out double _minX, out double _minY, out double _maxX, out double _maxY))
                {
                    if (_minX < minX) minX = _minX;
                    if (_minY < minY) minY = _minY;
                    if (_maxX > maxX) maxX = _maxX;
                    if (_maxY > maxY) maxY = _maxY;

                    pointsFound = true;
                }
            }

            return pointsFound;
        }

        /// <summary>
        /// Normalizes an angle to the range 0...2PI.
        /// </summary>
        /// <param name="angle">The angle in radians.</param>
        public static double Normalize_0_2PI(double angle)
        {
            // C#'s % keeps the dividend's sign, so negative angles get 2π added: -π/2 becomes
            // 3π/2. An exact negative multiple of 2π yields 2π rather than 0.
            return angle % (2.0 * Math.PI) + (angle < 0 ? 2.0 * Math.PI : 0);
        }

        /// <summary>
        /// Casts four segments from the bounding-box centre, each ending one unit beyond the box.
        /// For each direction, the nearest hit sets one side of the returned box around the centre.
        /// When any direction hits nothing it returns false, and the outputs keep the full extents.
        /// </summary>
        public static bool FindInsideArea(
            IList<DrawingPrimitiveBase> primitives,
            out double minX,
            out double minY,
            out double maxX,
            out double maxY)
        {
            if (!GetExtents(primitives, out minX, out minY, out maxX, out maxY))
            {
                return false;
            }

            Point2D center = new Point2D((minX + maxX) / 2.0, (minY + maxY) / 2.0);

            // Determine maximum search range based on the boundaries
            DrawingLine[] searchLines = new DrawingLine[]
            {
                new DrawingLine(center, new Point2D(center.x, maxY + 1)),
                new DrawingLine(center, new Point2D(maxX + 1, center.y)),
                new DrawingLine(center, new Point2D(center.x, minY - 1)),
                new DrawingLine(center, new Point2D(minX - 1, center.y))
            };

            // Find the closest intersections in all four directions
            Point2D[] pointsExtents = new Point2D[4];

            // Index i follows searchLines (0 up, 1 right, 2 down, 3 left), which is how
            // pointsExtents is mapped to the four sides afterwards.
            for (int i = 0; i < 4; i++)
            {
                IntersectionResult closestInt = null;

                foreach (var primitive in primitives)
                {
                    // The search segment is curve A, so ParametersCurveA holds distances from the
                    // centre; non-FINITE results are ignored.
                    var intRes = CalcIntersection(searchLines[i], primitive);
                    if (intRes.Type == IntersectionResult.IntersectionType.FINITE)
                    {
                        if (closestInt == null || intRes.ParametersCurveA.Min() < closestInt.ParametersCurveA.Min())
                        {
                            closestInt = intRes;
                        }
                    }
                }

                // No boundaries found - leave
                if (closestInt == null)
                {
                    return false;
                }

                // One result can hold two points, as with a circle, so the point with the smallest
                // distance is taken.
                pointsExtents[i] = closestInt.Points[closestInt.ParametersCurveA.IndexOf(closestInt.ParametersCurveA.Min())];
            }

            // Return the coordinates of the areas found
            minX = pointsExtents[3].x;
            minY = pointsExtents[2].y;
            maxX = pointsExtents[1].x;
            maxY = pointsExtents[0].y;

            return true;
        }
    }
}
