/*
 * Cuts drawing primitives against a region outlined by other primitives and returns the pieces
 * that remain. Two approaches sit side by side. lineSplit finds the crossings itself, using the
 * even-odd test IsPointInPolygon, FindLineCircleIntersections for arcs and IsWithinSegmentBounds,
 * and then decides which pieces to keep. Cut, Intersection and Union instead turn lines, arcs and
 * circles into integer point paths, run a Clipper Boolean operation and turn the result back into
 * DrawingLine segments. No state is shared between calls, because each method builds its own lists
 * and Clipper instance. Apart from the single-line lineSplit, which casts every region item to
 * DrawingLine, items are matched by exact runtime type and other types are skipped.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;


namespace VeldeVo
{
    /// <summary>
    /// Keeps no fields, so each method works only on its arguments and the methods can be called in
    /// any order.
    /// </summary>
    public class ShapeCutter
    {
        //Get out if it point is in Polygon
        public bool IsPointInPolygon(clsPolygon2D polygon, Point2D testPoint)
        {
            // Even-odd ray test: every polygon edge that a horizontal line through testPoint
            // crosses to the left of the point flips the result, so an odd count means inside.
            // Example: for the square (0,0),(10,0),(10,10),(0,10) and the point (5,5), only the
            // left edge is counted, crossing at x=0 < 5, which gives one flip and true. A polygon
            // with no points gives false.
            bool result = false;
            // j trails i by one vertex and starts at the last one, so the pair (j, i) walks every
            // edge, including the closing edge from the last point back to the first.
            int j = polygon.Points.Count() - 1;
            for (int i = 0; i < polygon.Points.Count(); i++)
            {
                // An edge counts only when one end is strictly below testPoint.y and the other is
                // at or above it; this half-open rule counts a vertex lying exactly on the ray
                // once, not twice, and keeps horizontal edges out.
                if (polygon.Points[i].y < testPoint.y && polygon.Points[j].y >= testPoint.y || polygon.Points[j].y < testPoint.y && polygon.Points[i].y >= testPoint.y)
                {
                    // This is the x of the edge at height testPoint.y, found by linear
                    // interpolation; the divisor can't be zero because the test above needs the
                    // two ends at different heights.
                    if (polygon.Points[i].x + (testPoint.y - polygon.Points[i].y) / (polygon.Points[j].y - polygon.Points[i].y) * (polygon.Points[j].x - polygon.Points[i].x) < testPoint.x)
                    {
                        result = !result;
                    }
                }
                j = i;
            }
            return result;
        }

        /// <summary>
        /// Cuts one line against a region given as line segments and returns the parts of the line
        /// chosen by the crossing count and by which ends lie inside. Every item in cutArea must be
        /// a DrawingLine, because the foreach casts each element.
        /// </summary>
        public List<DrawingPrimitiveBase> lineSplit(List<DrawingPrimitiveBase> cutArea, DrawingLine lineToCut)
        {
            //List for cutted line
            List<DrawingPrimitiveBase> cuttedLine = new List<DrawingPrimitiveBase>();
            // lines holds the region's segments for the crossing search; points collects their
            // ends for the inside tests.
            List<clsLine2D> lines = new List<clsLine2D>();
            List<Point2D> points = new List<Point2D>();
            clsLine2D lineToCut2D = new clsLine2D(lineToCut.StartPoint, lineToCut.EndPoint);

            List<Point2D> cuttedPoints = new List<Point2D>();
            clsPolygon2D cutPolygon = new clsPolygon2D(points);
            //Convert Drawing Lines to lines to find intersections
            foreach (DrawingLine item in cutArea)
            {
                lines.Add(new clsLine2D(item.StartPoint, item.EndPoint));
                // Both ends of each segment go into points, so chained segments put each shared
                // corner in twice; the resulting zero-length edges have equal heights and never
                // pass the straddle test in IsPointInPolygon.
                points.Add(item.StartPoint);
                points.Add(item.EndPoint);
            }

            for (int i = 0; i < lines.Count; i++)
            {
                // Each region segment is intersected with the line; a null result means that pair
                // has no crossing, and the gathered points are where the line meets the region's
                // outline.
                Point2D tempPoint = lines[i].getIntersectionWith(lineToCut2D, true, true);
                if (tempPoint != null)
                {
                    cuttedPoints.Add(tempPoint);
                }
            }
                if (cuttedPoints.Count > 1)
                {
                    // Sorting by distance from the start point puts the crossings in the order
                    // they occur along the line, which the alternating piece choice below relies
                    // on.
                    cuttedPoints = cuttedPoints.OrderBy(x => new Vector2D(lineToCut.StartPoint, new Point2D(x.x, x.y)).Length()).ToList();
                    //Find order of points
                    for (int i = 0; i < cuttedPoints.Count - 1; i++)
                    {
                        // The condition does not depend on i, so for two or more crossings pieces
                        // are added only when both ends of the line lie outside; if either end is
                        // inside, nothing is added.
                        if (!IsPointInPolygon(cutPolygon, lineToCut.StartPoint) && !IsPointInPolygon(cutPolygon, lineToCut.EndPoint))
                        {
                            // The crossings are ordered by distance from the start point, so the
                            // kept pieces run start to first crossing, between alternate inner
                            // crossings, and last crossing to end. Example: a line from (0,0) to
                            // (10,0) with crossings at x=7 and x=3 keeps (0,0)-(3,0) and (7,0)-(10,0).
                            if (i == 0)
                                cuttedLine.Add(new DrawingLine(lineToCut.StartPoint, cuttedPoints[i]));
                            // With four crossings c0..c3 this adds c1-c2 at i=1 only, while i=0
                            // and i=2 give the start and end pieces, so the stretches c0-c1 and
                            // c2-c3 are skipped.
                            if (i % 2 == 1)
                                cuttedLine.Add(new DrawingLine(cuttedPoints[i], cuttedPoints[i + 1]));
                            // With exactly two crossings i=0 is also the last pass, so that single
                            // pass adds both the start piece and the end piece.
                            if (i == cuttedPoints.Count - 2)
                                cuttedLine.Add(new DrawingLine(cuttedPoints[i + 1], lineToCut.EndPoint));
                        }
                    }
                }
                else if (cuttedPoints.Count == 1)
                {
                    // With a single crossing, the kept piece runs from the start to the crossing
                    // when only the end point is inside; in every other case, both ends outside
                    // included, it runs from the end point back to the crossing.
                    if (!IsPointInPolygon(cutPolygon, lineToCut.StartPoint) && IsPointInPolygon(cutPolygon, lineToCut.EndPoint))
                    {
                        cuttedLine.Add(new DrawingLine(lineToCut.StartPoint, cuttedPoints[0]));
                    }
                    else
                    {
                        cuttedLine.Add(new DrawingLine(lineToCut.EndPoint, cuttedPoints[0]));
                    }
                }
                else if (!IsPointInPolygon(cutPolygon, lineToCut.StartPoint))
                {
                    // With no crossing the line is kept whole, as the same object, when its start
                    // point is outside; otherwise nothing is returned for it.
                    cuttedLine.Add(lineToCut);
                }
            return cuttedLine;
        }
        /// <summary>
        /// Cuts many primitives against a region made of the DrawingLine items in cutArea, ignoring
        /// other item types there. Lines are split at their crossings and arcs are shortened at a
        /// crossing, and pieces outside the region are returned; items that are neither DrawingLine
        /// nor DrawingArc produce no output.
        /// </summary>
        public List<DrawingPrimitiveBase> lineSplit(List<DrawingPrimitiveBase> cutArea, List<DrawingPrimitiveBase> linesToCut)
        {
            List<DrawingPrimitiveBase> cuttedLine = new List<DrawingPrimitiveBase>();

            List<clsLine2D> lines = new List<clsLine2D>();
            List<Point2D> points = new List<Point2D>();
            foreach (var item in cutArea)
            {
                // IsEquivalentTo on GetType matches the exact runtime type, so an item of a class
                // derived from DrawingLine is skipped here.
                if (item.GetType().IsEquivalentTo(new DrawingLine().GetType()))
                {
                    var nItem = (DrawingLine)item;
                    lines.Add(new clsLine2D(nItem.StartPoint, nItem.EndPoint));
                    points.Add(nItem.StartPoint);
                    points.Add(nItem.EndPoint);
                }
            }
            // Built after points is filled, from the region's segment ends in list order.
            clsPolygon2D cutPolygon = new clsPolygon2D(points);



            foreach (var item in linesToCut)
            {
                if (item.GetType().IsEquivalentTo(new DrawingLine().GetType()))
                {

                    var linesToCut2 = (DrawingLine)item;
                    // Crossings are gathered fresh for each line, so no result carries over
                    // between items.
                    List<Point2D> cuttedPoints = new List<Point2D>();


                    clsLine2D lineToCut2D = new clsLine2D(linesToCut2.StartPoint, linesToCut2.EndPoint);
                    for (int i = 0; i < lines.Count; i++)
                    {

                        Point2D tempPoint = lines[i].getIntersectionWith(lineToCut2D, true, true);
                        if (tempPoint != null)
                        {
                            cuttedPoints.Add(tempPoint);
                        }
                    }
                    // As in the single-line overload, the crossings are put in order along the
                    // line by their distance from its start point.
                    cuttedPoints = cuttedPoints.OrderBy(x => new Vector2D(linesToCut2.StartPoint, new Point2D(x.x, x.y)).Length()).ToList();
                    if (cuttedPoints.Count > 1)
                    {

                        Point2D startsP = linesToCut2.StartPoint;
                        Point2D endP = new Point2D();
                        // Walks count + 1 pieces: start to c0, c(i-1) to c(i), and on the extra
                        // final pass the last crossing to the end. Example: a line (0,0)-(10,0)
                        // crossing a square that spans x 3..7 gives crossings 3 and 7 and pieces
                        // 0-3, 3-7 and 7-10; their midpoints 1.5, 5 and 8.5 are tested, and the
                        // middle one, being inside, is dropped.
                        for (int i = 0; i < cuttedPoints.Count + 1; i++)
                        {
                            if (i >= cuttedPoints.Count)
                                endP = linesToCut2.EndPoint;
                            else
                                endP = cuttedPoints[i];

                            if (i > 0)
                                startsP = cuttedPoints[i - 1];
                          
                            // Each piece is judged by its own midpoint, so this does not rely on
                            // the crossings alternating in and out, unlike the single-line
                            // overload.
                            if (!IsPointInPolygon(cutPolygon, new DrawingLine(startsP, endP).middlePoint()))
                                cuttedLine.Add(new DrawingLine(startsP, endP));
                        }
                    }
                    else
                    {
                        //Make exception if line is on Edge of polygon
                        if (cuttedPoints.Count == 1)
                        {
                            // Start outside and end inside keeps start to crossing; start inside
                            // and end outside keeps end to crossing, which reverses the piece's
                            // direction.
                            if (!IsPointInPolygon(cutPolygon, linesToCut2.StartPoint) && IsPointInPolygon(cutPolygon, linesToCut2.EndPoint))
                            {
                                cuttedLine.Add(new DrawingLine(linesToCut2.StartPoint, cuttedPoints[0]));
                            }
                            else if (IsPointInPolygon(cutPolygon, linesToCut2.StartPoint) && !IsPointInPolygon(cutPolygon, linesToCut2.EndPoint))
                            {
                                cuttedLine.Add(new DrawingLine(linesToCut2.EndPoint, cuttedPoints[0]));
                            }
                            else
                            {
                                // When both ends test the same, the crossing is compared with the
                                // start point by exact double equality. If they match, the piece
                                // from the end point to the crossing is kept, which is the whole
                                // line reversed; otherwise the piece from the start point to the
                                // crossing is kept.
                                if (cuttedPoints[0].x == linesToCut2.StartPoint.x && cuttedPoints[0].y == linesToCut2.StartPoint.y)
                                {
                                    cuttedLine.Add(new DrawingLine(linesToCut2.EndPoint, cuttedPoints[0]));
                                }
                                else
                                {
                                    cuttedLine.Add(new DrawingLine(linesToCut2.StartPoint, cuttedPoints[0]));
                                }
                            }
                        }
                        else if (!IsPointInPolygon(cutPolygon, linesToCut2.StartPoint) && !IsPointInPolygon(cutPolygon, linesToCut2.EndPoint))
                        {
                            // With no crossing, the line is kept as a new DrawingLine only when
                            // both of its ends are outside.
                            cuttedLine.Add(new DrawingLine(linesToCut2.StartPoint, linesToCut2.EndPoint));
                        }
                    }
                }
                //ANFANG circle and arc
                if (item.GetType().IsEquivalentTo(new DrawingArc().GetType()))
                {

                    // The arc's end points are found from its centre, radius and angles. Each cut
                    // segment that meets the circle yields one crossing chosen to lie on the arc,
                    // and the part of the arc outside the region is emitted depending on which end
                    // lies inside.
                    var linesToCut2 = (DrawingArc)item;

                    Point2D center = linesToCut2.CenterPoint;
                    double radius = linesToCut2.Radius;
                    // The angles go straight into Math.Cos and Math.Sin, so they are taken as
                    // radians from the positive x axis; for centre (0,0), radius 5 and StartAngle
                    // 0 the first end point is (5,0).
                    double sTA = linesToCut2.StartAngle;
                    double eTA = linesToCut2.EndAngle;
                    //End points
                    double endX1 = center.x + radius * Math.Cos(sTA);
                    double endY1 = center.y + radius * Math.Sin(sTA);
                    double endX2 = center.x + radius * Math.Cos(eTA);
                    double endY2 = center.y + radius * Math.Sin(eTA);

                    Point2D p1, p2;
                    DrawingCircle end1 = new DrawingCircle();
                    // Only the CenterPoint of these two circles is read below, where it serves as
                    // the arc's start and end point.
                    end1.CenterPoint = new Point2D(endX1, endY1);
                    end1.Radius = 2;

                    DrawingCircle end2 = new DrawingCircle();
                    end2.CenterPoint = new Point2D(endX2, endY2);
                    end2.Radius = 2;

                    // Every DrawingLine of the region is tried, and each one that passes the
                    // checks below adds its own arc piece, so several crossing segments yield
                    // several pieces.
                    foreach (var item2 in cutArea)
                    {
                        if (item2.GetType().IsEquivalentTo(new DrawingLine().GetType()))
                        {
                            var lineP = (DrawingLine)item2;
                            // The intersection uses the infinite line through the segment, so both
                            // hits can lie beyond it; that is checked after one of them is chosen.
                            // Tangent lines (one hit) and lines that miss the circle are passed
                            // over.
                            if (FindLineCircleIntersections(center.x, center.y, radius, lineP.StartPoint, lineP.EndPoint, out p1, out p2) == 2)
                            {
                                Point2D goodPoint = new Point2D();
                                Vector2D point2 = new Vector2D(center, p2);
                                // Atan2 gives p1's angle about the centre in the range -π to π.
                                double nP1 = Math.Atan2(p1.y - center.y, p1.x - center.x);
                                // Negative angles are moved into 0..2π, so the three angles can be
                                // compared directly.
                                nP1 = nP1 < 0 ? nP1 + 2 * Math.PI : nP1;
                                double nSta = sTA < 0 ? sTA + 2 * Math.PI : sTA;
                                double nEta = eTA < 0 ? eTA + 2 * Math.PI : eTA;
                                // When the normalised start is above the end, the arc runs through
                                // angle 0, so p1 lies on it if it is below the end or above the
                                // start. Example: start 5.24 (300°), end 1.05 (60°) and p1 at 0.17
                                // (10°) give 0.17 < 1.05, so p1 is chosen.
                                if (nSta > nEta)
                                {
                                    if (nP1 < nEta || nP1 > nSta)
                                        goodPoint = p1;
                                    else
                                        goodPoint = p2;
                                }
                                else
                                {
                                    // Otherwise p1 must lie strictly between start and end;
                                    // whenever p1 fails either test, p2 is taken without a check
                                    // of its own.
                                    if (nP1 > nSta && nP1 < nEta)
                                        goodPoint = p1;
                                    else
                                        goodPoint = p2;
                                }



                                // goodPoint already lies on the segment's line, so being inside
                                // the segment's bounding box places it on the segment; a crossing
                                // off the segment skips this cut line.
                                if (!IsWithinSegmentBounds(goodPoint, lineP.StartPoint, lineP.EndPoint))
                                    continue;
                                // First end inside and second outside: the kept arc runs from the
                                // crossing to the arc's second end. Its start angle stays in the
                                // Atan2 range while its end angle is moved into 0..2π.
                                if (IsPointInPolygon(cutPolygon, end1.CenterPoint) && !IsPointInPolygon(cutPolygon, end2.CenterPoint))
                                {
                                    //Start cuttet end
                                    double eAngle = Math.Atan2(end2.CenterPoint.y - center.y, end2.CenterPoint.x - center.x);
                                    double sAngle = Math.Atan2(goodPoint.y - center.y, goodPoint.x - center.x);
                                    if (eAngle < 0) eAngle = 2 * Math.PI + eAngle;
                                    DrawingArc tempArc = new DrawingArc();
                                    tempArc.CenterPoint = center;
                                    tempArc.Radius = radius;
                                    tempArc.StartAngle = sAngle;
                                    tempArc.EndAngle = eAngle;
                                    cuttedLine.Add(tempArc);
                                }
                                // First end outside and second inside: the kept arc runs from the
                                // arc's first end to the crossing, with both angles moved into
                                // 0..2π.
                                if (!IsPointInPolygon(cutPolygon, end1.CenterPoint) && IsPointInPolygon(cutPolygon, end2.CenterPoint))
                                {
                                    //End cuttet end
                                    double sAngle = Math.Atan2(end1.CenterPoint.y - center.y, end1.CenterPoint.x - center.x);
                                    double eAngle = Math.Atan2(goodPoint.y - center.y, goodPoint.x - center.x);
                                    if (sAngle < 0) sAngle = 2 * Math.PI + sAngle;
                                    if (eAngle < 0) eAngle = 2 * Math.PI + eAngle;
                                    DrawingArc tempArc = new DrawingArc();
                                    tempArc.CenterPoint = center;
                                    tempArc.Radius = radius;
                                    tempArc.StartAngle = sAngle;
                                    tempArc.EndAngle = eAngle;
                                    cuttedLine.Add(tempArc);
                                }
                            }
                        }
                    }
                    // An arc with both ends outside is returned as the original object, whether or
                    // not region segments cross its middle; an arc with both ends inside adds
                    // nothing here.
                    if (!IsPointInPolygon(cutPolygon, end1.CenterPoint) && !IsPointInPolygon(cutPolygon, end2.CenterPoint))
                    {
                        cuttedLine.Add(linesToCut2);
                    }

                }
            }
            return cuttedLine;
        }
        /// <summary>
        /// Axis-aligned box test with inclusive bounds; for a point already on the line through a
        /// and b, this is the same as lying on the segment a-b.
        /// </summary>
        private static bool IsWithinSegmentBounds(Point2D p, Point2D a, Point2D b)
        {
            return p.x >= Math.Min(a.x, b.x) && p.x <= Math.Max(a.x, b.x) && p.y >= Math.Min(a.y, b.y) && p.y <= Math.Max(a.y, b.y);
        }
        //helper for Circe-Line Intersection
        int FindLineCircleIntersections(double cx, double cy, double radius,
            Point2D point1, Point2D point2, out Point2D intersection1, out Point2D intersection2)
        {
            // Solves for the points point1 + t·(point2 − point1) on the circle: substituting into
            // (x−cx)² + (y−cy)² = r² gives A·t² + B·t + C = 0 with the coefficients below. t is
            // not limited to 0..1. Example: centre (0,0), r 5 and the line (−10,0)-(10,0) give
            // A=400, B=−400, C=75 and det=40000, so t=0.75 and 0.25, with hits at (5,0) and
            // (−5,0).
            double dx, dy, A, B, C, det, t;

            dx = point2.x - point1.x;
            dy = point2.y - point1.y;

            A = dx * dx + dy * dy;
            B = 2 * (dx * (point1.x - cx) + dy * (point1.y - cy));
            C = (point1.x - cx) * (point1.x - cx) + (point1.y - cy) * (point1.y - cy) - radius * radius;

            det = B * B - 4 * A * C;
            // An A near zero means point1 and point2 nearly coincide, so there is no direction to
            // solve along; a negative det means the line misses the circle. Both cases return 0
            // with NaN points.
            if ((A <= 0.0000001) || (det < 0))
            {
                // No real solutions.
                intersection1 = new Point2D(Double.NaN, Double.NaN);
                intersection2 = new Point2D(Double.NaN, Double.NaN);
                return 0;

            }
            else if (det == 0)
            {
                // One solution.

                t = -B / (2 * A);
                // Only an exact zero reaches this tangent case; a discriminant that is merely
                // close to zero goes to the two-solution branch and gives two close points.
                intersection1 = new Point2D(point1.x + t * dx, point1.y + t * dy);
                intersection2 = new Point2D(Double.NaN, Double.NaN);
                return 1;
            }
            else
            {
                // Two solutions.
                t = (double)((-B + Math.Sqrt(det)) / (2 * A));
                // intersection1 takes the + root, so with A positive it is the hit with the larger
                // t, the one further toward point2.
                intersection1 = new Point2D(point1.x + t * dx, point1.y + t * dy);
                t = (double)((-B - Math.Sqrt(det)) / (2 * A));
                intersection2 = new Point2D(point1.x + t * dx, point1.y + t * dy);
                return 2;
            }
        }





        /// <summary>
        /// Returns the parts of the subject primitives that lie outside the region outlined by the
        /// clip primitives, using Clipper's difference. Each subject item stays its own path, while
        /// all clip items are joined into one closed polygon. Results come back only as DrawingLine
        /// segments, so arcs and circles return as polylines.
        /// </summary>
        public List<DrawingPrimitiveBase> Cut(List<DrawingPrimitiveBase> clip, List<DrawingPrimitiveBase> subject, bool isclosed)
        {
            Clipper clipper = new Clipper();
            PolyTree solution = new PolyTree();
            List<List<IntPoint>> lineSource = new List<List<IntPoint>>();
            List<List<IntPoint>> subject_Clipped = new List<List<IntPoint>>();

            List<IntPoint> clipCuter = new List<IntPoint>();

            List<List<IntPoint>> combine = new List<List<IntPoint>>();
            // Instances are created only to get the exact types to compare against, so derived
            // types are not matched.
            var lineclip = new DrawingLine().GetType();
            var arcclip = new DrawingArc().GetType();
            var circleCLip = new DrawingCircle().GetType();
            foreach (var item in clip)
            {
                if (item.GetType().IsEquivalentTo(lineclip))
                {
                    var cutToLine = (DrawingLine)item;
                    List<IntPoint> temp = new List<IntPoint>();
                    temp.Add(cutToLine.StartPoint.ToIntPoint());
                    temp.Add(cutToLine.EndPoint.ToIntPoint());
                    subject_Clipped.Add(temp);

                }
                if (item.GetType().IsEquivalentTo(arcclip))
                {
                    var cutToLine = (DrawingArc)item;
                    List<IntPoint> temp = new List<IntPoint>();
                    // The arc's points from ToPoints become one integer path, in the order they
                    // are returned.
                    foreach (var a in cutToLine.ToPoints(-1))
                    {
                        temp.Add(a.ToIntPoint());
                    }
                    subject_Clipped.Add(temp);
                }
                if (item.GetType().IsEquivalentTo(circleCLip))
                {
                    var cutToLine = (DrawingCircle)item;
                    List<IntPoint> temp = new List<IntPoint>();
                    foreach (var a in cutToLine.ToPoints(-1))
                    {
                        temp.Add(a.ToIntPoint());
                    }
                    subject_Clipped.Add(temp);
                }
            }
            foreach (var item in subject)
            {
                if (item.GetType().IsEquivalentTo(lineclip))
                {
                    var cutToLine = (DrawingLine)item;
                    List<IntPoint> temp = new List<IntPoint>();
                    temp.Add(cutToLine.StartPoint.ToIntPoint());
                    temp.Add(cutToLine.EndPoint.ToIntPoint());
                    lineSource.Add(temp);

                }
                if (item.GetType().IsEquivalentTo(arcclip))
                {
                    var cutToLine = (DrawingArc)item;
                    List<IntPoint> temp = new List<IntPoint>();
                    foreach (var a in cutToLine.ToPoints(-1))
                    {
                        temp.Add(a.ToIntPoint());
                    }
                    lineSource.Add(temp);
                }
                if (item.GetType().IsEquivalentTo(circleCLip))
                {
                    var cutToLine = (DrawingCircle)item;
                    List<IntPoint> temp = new List<IntPoint>();
                    foreach (var a in cutToLine.ToPoints(-1))
                    {
                        temp.Add(a.ToIntPoint());
                    }
                    lineSource.Add(temp);
                }
            }
            // Every point of each clip path except its last is appended to one polygon. For
            // chained lines A-B, B-C, C-A this gives A, B, C, so an outline drawn as segments
            // becomes a single triangle without repeated corners.
            foreach (var item in subject_Clipped)
            {
                for (int i = 0; i < item.Count - 1; i++)
                {
                    clipCuter.Add(item[i]);
                }
            }

            // Clipper accepts open paths only as subjects, so the subjects take isclosed while the
            // clip polygon is always closed.
            clipper.AddPaths(lineSource, PolyType.ptSubject, isclosed);
            clipper.AddPath(clipCuter, PolyType.ptClip, true);
            // Difference with even-odd filling keeps the subject parts outside the clip polygon;
            // where the clip outline overlaps itself, even-odd decides which areas count as
            // inside.
            clipper.Execute(ClipType.ctDifference, solution, PolyFillType.pftEvenOdd, PolyFillType.pftEvenOdd);
            List<List<IntPoint>> subject_Clipped_results = new List<List<IntPoint>>();
            // Open subjects are returned in the tree as open paths and closed subjects as closed
            // paths, so the matching extractor is chosen by isclosed.
            subject_Clipped_results = isclosed == false ? Clipper.OpenPathsFromPolyTree(solution) : Clipper.ClosedPathsFromPolyTree(solution);
            List<DrawingPrimitiveBase> result = new List<DrawingPrimitiveBase>();
            foreach (var item in subject_Clipped_results)
            {
                // Each result path becomes consecutive segments; no segment joins the last point
                // back to the first, even for closed results.
                for (int i = 0; i < item.Count - 1; i++)
                {
                    DrawingLine temp = new DrawingLine(new Point2D().FromIntPoint(item[i]), new Point2D().FromIntPoint(item[i + 1]));
                    result.Add(temp);
                }
            }
            return result;
        }
        /// <summary>
        /// Variant of Cut that merges all subject items into one subject path and can also return
        /// the clip outline. Lines and circles always join that path; arcs join it only when
        /// isclosed is false.
        /// </summary>
        public List<DrawingPrimitiveBase> Cut(List<DrawingPrimitiveBase> clip, List<DrawingPrimitiveBase> subject, bool isclosed, bool returnsubject)
        {
            Clipper clipper = new Clipper();
            PolyTree solution = new PolyTree();
            List<List<IntPoint>> subject_Clipped = new List<List<IntPoint>>();
            List<List<IntPoint>> source = new List<List<IntPoint>>();
            List<IntPoint> clipCuter = new List<IntPoint>();
            List<IntPoint> source_subject = new List<IntPoint>();

            List<List<IntPoint>> combine = new List<List<IntPoint>>();
            var lineclip = new DrawingLine().GetType();
            var arcclip = new DrawingArc().GetType();
            var circleCLip = new DrawingCircle().GetType();
            foreach (var item in clip)
            {
                if (item.GetType().IsEquivalentTo(lineclip))
                {
                    var cutToLine = (DrawingLine)item;
                    List<IntPoint> temp = new List<IntPoint>();
                    temp.Add(cutToLine.StartPoint.ToIntPoint());
                    temp.Add(cutToLine.EndPoint.ToIntPoint());
                    source.Add(temp);

                }
                if (item.GetType().IsEquivalentTo(arcclip))
                {
                    var cutToLine = (DrawingArc)item;
                    List<IntPoint> temp = new List<IntPoint>();
                    foreach (var a in cutToLine.ToPoints(-1))
                    {
                        temp.Add(a.ToIntPoint());
                    }
                    source.Add(temp);
                }
                if (item.GetType().IsEquivalentTo(circleCLip))
                {
                    var cutToLine = (DrawingCircle)item;
                    List<IntPoint> temp = new List<IntPoint>();
                    foreach (var a in cutToLine.ToPoints(-1))
                    {
                        temp.Add(a.ToIntPoint());
                    }
                    source.Add(temp);
                }
            }
            foreach (var item in subject)
            {
                if (item.GetType().IsEquivalentTo(lineclip))
                {
                    var cutToLine = (DrawingLine)item;
                    List<IntPoint> temp = new List<IntPoint>();
                    temp.Add(cutToLine.StartPoint.ToIntPoint());
                    temp.Add(cutToLine.EndPoint.ToIntPoint());
                    combine.Add(temp);
                }
                if (item.GetType().IsEquivalentTo(arcclip))
                {
                    var cutToLine = (DrawingArc)item;
                    List<IntPoint> temp = new List<IntPoint>();
                    foreach (var a in cutToLine.ToPoints(-1))
                    {
                        temp.Add(a.ToIntPoint());
                    }

                    // With isclosed true an arc is left out of the subject entirely.
                    if (isclosed == false)
                        combine.Add(temp);
                }
                if (item.GetType().IsEquivalentTo(circleCLip))
                {
                    var cutToLine = (DrawingCircle)item;
                    List<IntPoint> temp = new List<IntPoint>();
                    foreach (var a in cutToLine.ToPoints(-1))
                    {
                        temp.Add(a.ToIntPoint());
                    }
                    combine.Add(temp);
                }
            }
            // Dropping each path's last point means every subject line adds only its start point,
            // so the single subject path is the chain of line start points in list order, with
            // circle and arc points spliced in where those items appear.
            foreach (var item in combine)
            {
                for (int i = 0; i < item.Count - 1; i++)
                {
                    source_subject.Add(item[i]);
                }
            }
            foreach (var item in source)
            {
                for (int i = 0; i < item.Count - 1; i++)
                {
                    clipCuter.Add(item[i]);
                }
            }
            // All subject items form one path here, unlike the first overload, which adds one path
            // per item.
            clipper.AddPath(source_subject, PolyType.ptSubject, isclosed);
            clipper.AddPath(clipCuter, PolyType.ptClip, true);
            clipper.Execute(ClipType.ctDifference, solution, PolyFillType.pftEvenOdd, PolyFillType.pftEvenOdd);
            subject_Clipped = isclosed == false ? Clipper.OpenPathsFromPolyTree(solution)
                                                : Clipper.ClosedPathsFromPolyTree(solution);
            // With returnsubject true, the clip polygon itself is appended to the output paths, so
            // its outline comes back alongside the cut subject.
            if (returnsubject == true) subject_Clipped.Add(clipCuter);

            List<DrawingPrimitiveBase> result = new List<DrawingPrimitiveBase>();
            foreach (var item in subject_Clipped)
            {
                for (int i = 0; i < item.Count - 1; i++)
                {
                    DrawingLine temp = new DrawingLine(new Point2D().FromIntPoint(item[i]), new Point2D().FromIntPoint(item[i + 1]));
                    result.Add(temp);
                }
                // For closed results a segment from the first point to the last closes each path.
                // Example: a result path (0,0),(10,0),(10,10) gives two segments from the loop
                // plus (0,0)-(10,10) here.
                DrawingLine closed = new DrawingLine(new Point2D().FromIntPoint(item[0]), new Point2D().FromIntPoint(item[item.Count - 1]));
                if (isclosed == true)
                {
                    result.Add(closed);
                }
            }
            return result;
        }
        /// <summary>
        /// Group-based difference. Each inner clip list becomes one closed clip polygon built from
        /// its lines' start and end points, plus a separate polygon for each circle, while clip
        /// arcs add nothing. Subject lines, arcs and circles become open paths, and whatever lies
        /// outside the clip polygons is returned as line segments.
        /// </summary>
        public List<DrawingPrimitiveBase> Cut(List<List<DrawingPrimitiveBase>> clip, List<List<DrawingPrimitiveBase>> subject, bool isclosed)
        {
            Clipper clipper = new Clipper();
            PolyTree solution = new PolyTree();
            List<List<IntPoint>> subject_converted = new List<List<IntPoint>>();
            List<List<IntPoint>> clip_converted = new List<List<IntPoint>>();
            List<List<IntPoint>> combine = new List<List<IntPoint>>();
            var lineclip = new DrawingLine().GetType();
            var arcclip = new DrawingArc().GetType();
            var circleCLip = new DrawingCircle().GetType();
            foreach (var itemnext in clip)
            {
              
                // Both ends of every line go in, so chained lines put each shared corner in twice.
                // The group's path is added after its items even when it is empty, as it is for a
                // group holding only circles.
                List<IntPoint> temp = new List<IntPoint>();
                foreach (var item in (List<DrawingPrimitiveBase>)itemnext)
                {
                    if (item.GetType().IsEquivalentTo(lineclip))
                    {
                        var cutToLine = (DrawingLine)item;
                        
                        temp.Add(cutToLine.StartPoint.ToIntPoint());
                        temp.Add(cutToLine.EndPoint.ToIntPoint());
                        

                    }
                    if (item.GetType().IsEquivalentTo(circleCLip))
                    {
                        var cutToCircle = (DrawingCircle)item;
                        List<IntPoint> tempp = new List<IntPoint>();
                        foreach (var a in cutToCircle.ToPoints(-1))
                        {
                            tempp.Add(a.ToIntPoint());
                        }

                        // A circle becomes its own clip polygon instead of joining the group's
                        // path.
                        clip_converted.Add(tempp);
                    }
                    
                }
                clip_converted.Add(temp);
            }
            foreach (var itemnext in subject)
            {
                
                List<IntPoint> tempp = new List<IntPoint>();
                foreach (var item in (List<DrawingPrimitiveBase>)itemnext)
                {
                    if (item.GetType().IsEquivalentTo(lineclip))
                    {
                        var cutToLine = (DrawingLine)item;
                        List<IntPoint> temp = new List<IntPoint>();
                        // With isclosed true a group's lines are joined into one path, tempp,
                        // which is added after the group; otherwise each line is its own two-point
                        // path.
                        if (isclosed == true)
                        {
                            tempp.Add(cutToLine.StartPoint.ToIntPoint());
                            tempp.Add(cutToLine.EndPoint.ToIntPoint());
                        }
                        else
                        {
                            temp.Add(cutToLine.StartPoint.ToIntPoint());
                            temp.Add(cutToLine.EndPoint.ToIntPoint());
                            subject_converted.Add(temp);
                        }

                    }

                    if (item.GetType().IsEquivalentTo(arcclip))
                    {
                        var cutToArc = (DrawingArc)item;
                        List<IntPoint> temp = new List<IntPoint>();
                        foreach (var a in cutToArc.ToPoints(-1))
                        {
                            temp.Add(a.ToIntPoint());
                        }

                        subject_converted.Add(temp);
                    }
                    if (item.GetType().IsEquivalentTo(circleCLip))
                    {
                        var cutToCircle = (DrawingCircle)item;
                        List<IntPoint> temp = new List<IntPoint>();
                        foreach (var a in cutToCircle.ToPoints(-1))
                        {

                            temp.Add(a.ToIntPoint());
                        }
                        subject_converted.Add(temp);
                    }
                }
                if (isclosed == true)
                    subject_converted.Add(tempp);
            }

            // Every subject path is added as open, even with isclosed true, so a joined group is
            // treated as a polyline without an edge back to its first point. For that reason the
            // result is read with OpenPathsFromPolyTree in both modes.
            clipper.AddPaths(subject_converted, PolyType.ptSubject, false);
            clipper.AddPaths(clip_converted, PolyType.ptClip, true);
            // Even-odd filling on the clip side means an area covered by two clip polygons, such
            // as a circle lying inside a group's outline, counts as outside, so subject parts
            // there are kept.
            clipper.Execute(ClipType.ctDifference, solution, PolyFillType.pftEvenOdd, PolyFillType.pftEvenOdd);

          
            List<List<IntPoint>> subject_Clipped_converted = Clipper.OpenPathsFromPolyTree(solution);
            List<DrawingPrimitiveBase> result = new List<DrawingPrimitiveBase>();
            foreach (var item in subject_Clipped_converted)
            {
                for (int i = 0; i < item.Count - 1; i++)
                {
                    DrawingLine temp = new DrawingLine(new Point2D().FromIntPoint(item[i]), new Point2D().FromIntPoint(item[i + 1]));
                    result.Add(temp);
                }
            }
            return result;
        }
        /// <summary>
        /// Same conversion as the grouped Cut, but Clipper's intersection keeps the subject parts
        /// lying inside the clip polygons rather than outside them.
        /// </summary>
        public List<DrawingPrimitiveBase> Intersection(List<List<DrawingPrimitiveBase>> clip, List<List<DrawingPrimitiveBase>> subject, bool isclosed)
        {
            Clipper clipper = new Clipper();
            PolyTree solution = new PolyTree();
            List<List<IntPoint>> subject_converted = new List<List<IntPoint>>();
            List<List<IntPoint>> clip_converted = new List<List<IntPoint>>();
            List<List<IntPoint>> combine = new List<List<IntPoint>>();
            var lineclip = new DrawingLine().GetType();
            var arcclip = new DrawingArc().GetType();
            var circleCLip = new DrawingCircle().GetType();
            foreach (var itemnext in clip)
            {

                List<IntPoint> temp = new List<IntPoint>();
                foreach (var item in (List<DrawingPrimitiveBase>)itemnext)
                {
                    if (item.GetType().IsEquivalentTo(lineclip))
                    {
                        var cutToLine = (DrawingLine)item;

                        temp.Add(cutToLine.StartPoint.ToIntPoint());
                        temp.Add(cutToLine.EndPoint.ToIntPoint());


                    }
                    if (item.GetType().IsEquivalentTo(circleCLip))
                    {
                        var cutToCircle = (DrawingCircle)item;
                        List<IntPoint> tempp = new List<IntPoint>();
                        foreach (var a in cutToCircle.ToPoints(-1))
                        {
                            tempp.Add(a.ToIntPoint());
                        }
                        clip_converted.Add(tempp);
                    }

                }
                clip_converted.Add(temp);
            }
            foreach (var itemnext in subject)
            {

                List<IntPoint> tempp = new List<IntPoint>();
                foreach (var item in (List<DrawingPrimitiveBase>)itemnext)
                {
                    if (item.GetType().IsEquivalentTo(lineclip))
                    {
                        var cutToLine = (DrawingLine)item;
                        List<IntPoint> temp = new List<IntPoint>();
                        if (isclosed == true)
                        {
                            tempp.Add(cutToLine.StartPoint.ToIntPoint());
                            tempp.Add(cutToLine.EndPoint.ToIntPoint());
                        }
                        else
                        {
                            temp.Add(cutToLine.StartPoint.ToIntPoint());
                            temp.Add(cutToLine.EndPoint.ToIntPoint());
                            subject_converted.Add(temp);
                        }

                    }

                    if (item.GetType().IsEquivalentTo(arcclip))
                    {
                        var cutToArc = (DrawingArc)item;
                        List<IntPoint> temp = new List<IntPoint>();
                        foreach (var a in cutToArc.ToPoints(-1))
                        {
                            temp.Add(a.ToIntPoint());
                        }

                        subject_converted.Add(temp);
                    }
                    if (item.GetType().IsEquivalentTo(circleCLip))
                    {
                        var cutToCircle = (DrawingCircle)item;
                        List<IntPoint> temp = new List<IntPoint>();
                        foreach (var a in cutToCircle.ToPoints(-1))
                        {

                            temp.Add(a.ToIntPoint());
                        }
                        subject_converted.Add(temp);
                    }
                }
                if (isclosed == true)
                    subject_converted.Add(tempp);
            }

            clipper.AddPaths(subject_converted, PolyType.ptSubject, false);
            clipper.AddPaths(clip_converted, PolyType.ptClip, true);
            // With even-odd filling, an area inside two clip polygons counts as outside, so
            // subject parts there are dropped.
            clipper.Execute(ClipType.ctIntersection, solution, PolyFillType.pftEvenOdd, PolyFillType.pftEvenOdd);


            List<List<IntPoint>> subject_Clipped_converted = Clipper.OpenPathsFromPolyTree(solution);
            List<DrawingPrimitiveBase> result = new List<DrawingPrimitiveBase>();
            foreach (var item in subject_Clipped_converted)
            {
                for (int i = 0; i < item.Count - 1; i++)
                {
                    DrawingLine temp = new DrawingLine(new Point2D().FromIntPoint(item[i]), new Point2D().FromIntPoint(item[i + 1]));
                    result.Add(temp);
                }
            }
            return result;
        }
        /// <summary>
        /// Merges outlines. Clip lines together with all subject lines and arcs form one closed
        /// path, and clip arcs form a second; Clipper's union of the two returns the outline of the
        /// combined area as line segments. Circles are not converted and add nothing.
        /// </summary>
        public List<DrawingPrimitiveBase> Union(List<DrawingPrimitiveBase> clip, List<DrawingPrimitiveBase> subject)
        {
            Clipper clipper = new Clipper();
            PolyTree solution = new PolyTree();
            List<List<IntPoint>> subject_converted = new List<List<IntPoint>>();
            List<IntPoint> first = new List<IntPoint>();
            List<IntPoint> next = new List<IntPoint>();
            var lineclip = new DrawingLine().GetType();
            var arcclip = new DrawingArc().GetType();
            foreach (var item in clip)
            {
                if (item.GetType().IsEquivalentTo(lineclip))
                {
                    var cutToLine = (DrawingLine)item;
                    first.Add(cutToLine.StartPoint.ToIntPoint());
                    first.Add(cutToLine.EndPoint.ToIntPoint());
                }
                if (item.GetType().IsEquivalentTo(arcclip))
                {                    
                    var cutToLine = (DrawingArc)item;
                    foreach (var a in cutToLine.ToPoints(-1))
                    {
                        next.Add(a.ToIntPoint());
                    }                   
                }
            }
            foreach (var item in subject)
            {
                if (item.GetType().IsEquivalentTo(lineclip))
                {
                    var cutToLine = (DrawingLine)item;
                    first.Add(cutToLine.StartPoint.ToIntPoint());
                    first.Add(cutToLine.EndPoint.ToIntPoint());
                }
                if (item.GetType().IsEquivalentTo(arcclip))
                {
                    var cutToLine = (DrawingArc)item;
                    foreach (var a in cutToLine.ToPoints(-1))
                    {
                        first.Add(a.ToIntPoint());
                    }
                }
            }

            // Both paths are added as subjects, since a union can be formed from subject paths
            // alone.
            clipper.AddPath(first, PolyType.ptSubject, true);
            clipper.AddPath(next, PolyType.ptSubject, true);
            // Non-zero filling counts an area as filled when its winding number is not zero, so
            // overlapping parts of paths wound the same way merge into one area.
            clipper.Execute(ClipType.ctUnion, solution, PolyFillType.pftNonZero, PolyFillType.pftNonZero);

            List<List<IntPoint>> subject_Clipped_converted = Clipper.ClosedPathsFromPolyTree(solution);
            List<DrawingPrimitiveBase> result = new List<DrawingPrimitiveBase>();
            foreach (var item in subject_Clipped_converted)
            {
                for (int i = 0; i < item.Count - 1; i++)
                {
                    DrawingLine temp = new DrawingLine(new Point2D().FromIntPoint(item[i]), new Point2D().FromIntPoint(item[i + 1]));
                    result.Add(temp);
                }
                // Each closed result path also gets a segment between its first and last points,
                // so the returned segments form closed outlines.
                DrawingLine closed = new DrawingLine(new Point2D().FromIntPoint(item[0]), new Point2D().FromIntPoint(item[item.Count - 1]));
                
                  result.Add(closed);                
            }
            return result;
        }
    }
}
