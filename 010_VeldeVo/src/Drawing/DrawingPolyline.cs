/*
 * Represents an open chain of drawing segments (lines and arcs) and builds derived geometry from
 * it. A point list becomes consecutive lines. ConvertToRoundedPolyline then shortens neighbouring
 * lines and appends one tangent arc per corner. GetOffsettedPolyline shifts every segment sideways
 * by a signed distance. The static GetThickenedRoundedPolyline chains these steps to produce both
 * edges of a thick stroke plus optional end caps. TrimWithVerticalLine cuts the chain at an x
 * coordinate and replaces the segment list, while bounds, translation and rotation are delegated
 * to each segment in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VeldeVo.Drawing
{
    public class DrawingPolyline : DrawingPrimitiveBase
    {

        #region Members

        /// <summary>
        /// Ordered chain of lines and arcs; every geometric method reads or replaces this list, and
        /// some methods also mutate the segment objects held in it.
        /// </summary>
        private List<DrawingPrimitiveBase> _segments = new List<DrawingPrimitiveBase>();

        #endregion




        #region ctor

        public DrawingPolyline() : base()
        {
            IsClosed = false;
        }

        /// <summary>
        /// n points give n-1 lines, each joining point i to point i+1; a list with zero or one
        /// point gives no segments.
        /// </summary>
        public DrawingPolyline(List<VeldeVo.Point2D> points) : this() {
            for (int i = 0; i < points.Count-1; i++) {
                var startpoint = points[i];
                var endpoint = points[i + 1];
                var line = new DrawingLine(startpoint, endpoint);
                _segments.Add(line);
            }
        }

        #endregion

        #region Properties

        public bool IsClosed { get; set; }


        /// <summary>
        /// Stores the caller's list itself, so later changes through either reference are seen by
        /// both. It chains to base() rather than this(), so IsClosed keeps the bool default of
        /// false.
        /// </summary>
        public DrawingPolyline(List<DrawingPrimitiveBase> primitives) : base()
        {
            _segments = primitives;
        }


        /// <summary>
        /// Exposes the live list without copying, so adding or removing here changes the polyline
        /// directly.
        /// </summary>
        public List<DrawingPrimitiveBase> Segments
        {
            get { return _segments; }
            set { _segments = value; }
        }


        /// <summary>
        /// Uses the same radius at every corner, one entry per pair of neighbouring segments
        /// (Count-1 entries). With no segments the list stays empty, and the list overload then
        /// reports the count mismatch.
        /// </summary>
        public string ConvertToRoundedPolyline(double radius) {
            List<double> radiuslist = new List<double>();
            for (int i = 0; i < _segments.Count-1; i++) {
                radiuslist.Add(radius);
            }
            return ConvertToRoundedPolyline(radiuslist);
        }




        /// <summary>
        /// Returns the crossing points found while trimming. Segments lying wholly on the cutside
        /// of xposition are dropped, segments crossing it are shortened to end on the vertical
        /// line, and the rest are kept. Lines are replaced by new objects, but arcs are changed in
        /// place, so any other list sharing those arc objects sees the new angles.
        /// </summary>
        public List<VeldeVo.Point2D> TrimWithVerticalLine(double xposition, OffsetDirection cutside)
        {
            List<DrawingPrimitiveBase> trimmedsegments = new List<DrawingPrimitiveBase>();
            List<VeldeVo.Point2D> otherendpoints = new List<VeldeVo.Point2D>();

            foreach (var segment in _segments)
            {
                VeldeVo.Point2D otherendpoint = null;
                if (segment is DrawingLine)
                {
                    DrawingLine line = trimLineWithVerticalLine((DrawingLine)segment, xposition, cutside, out otherendpoint);
                    if (line != null) trimmedsegments.Add(line);
                }
                else if (segment is DrawingArc)
                {
                    DrawingArc arc = trimArcWithVerticalLine((DrawingArc)segment, xposition, cutside, out otherendpoint);
                    if (arc != null) trimmedsegments.Add(arc);
                }
                // Only segments that actually cross report a point, so the result can hold fewer
                // entries than the segments kept.
                if (otherendpoint != null) otherendpoints.Add(otherendpoint);
            }
            _segments = trimmedsegments;
            return otherendpoints;
        }



        /// <summary>
        /// Returns null to drop a line whose ends are both strictly on cutside. Otherwise it
        /// returns a new line from the kept endpoint to the crossing, or the original line when no
        /// crossing is found. Example: line (0,0)-(4,2), x=2, cutside Left gives a line (4,2)-(2,1)
        /// and intersectionpoint (2,1).
        /// </summary>
        private DrawingLine trimLineWithVerticalLine(DrawingLine line, double xposition, OffsetDirection cutside, out VeldeVo.Point2D intersectionpoint)
        {
            intersectionpoint = null;

            //is both points in the side not to be cut off? no trimming needed
            if (cutside == OffsetDirection.Left)
            {
                if (line.StartPoint.x < xposition && line.EndPoint.x < xposition) return null;
            }
            else
            {
                if (line.StartPoint.x > xposition && line.EndPoint.x > xposition) return null;
            }

            // The vertical cut is modelled as a segment from y=-1e6 to y=1e6, so crossings outside
            // that range are not found.
            VeldeVo.clsLine2D verticalline = new VeldeVo.clsLine2D(new VeldeVo.Point2D(xposition, -1000000.0), new VeldeVo.Point2D(xposition, 1000000.0));
            VeldeVo.clsLine2D mylinetemp = new VeldeVo.clsLine2D(line.StartPoint, line.EndPoint);

            VeldeVo.Point2D pInt = verticalline.getIntersectionWith(mylinetemp, false, false);  // Check if the contours intersect
            if (pInt==null)
            {
                //no intersection. Should not happen
                return line;
            }

            intersectionpoint = pInt;
            VeldeVo.Point2D anotherEndPoint = null;

            // Picks the endpoint on the kept side. The new line always starts there and ends at
            // the crossing, which can reverse the original direction.
            if (cutside == OffsetDirection.Left)
            {
                if (line.StartPoint.x > xposition) anotherEndPoint = line.StartPoint;
                if (line.EndPoint.x > xposition) anotherEndPoint = line.EndPoint;
            }
            else
            {
                if (line.StartPoint.x < xposition) anotherEndPoint = line.StartPoint;
                if (line.EndPoint.x < xposition) anotherEndPoint = line.EndPoint;
            }
            DrawingLine trimmed = new DrawingLine(anotherEndPoint, pInt);
            return trimmed;

        }


        /// <summary>
        /// Endpoints are recomputed from the centre, radius and angles. An arc is trimmed only when
        /// its endpoints lie strictly on opposite sides of xposition; the angle of the endpoint on
        /// cutside is then moved to the crossing. Arcs with both ends on cutside return null and
        /// are dropped, and all other arcs come back unchanged.
        /// </summary>
        private DrawingArc trimArcWithVerticalLine(DrawingArc arc, double xposition, OffsetDirection cutside, out VeldeVo.Point2D intersectionpoint)
        {
            intersectionpoint = null;
            Vector2D v1 = new Vector2D(Math.Cos(arc.StartAngle), Math.Sin(arc.StartAngle));
            VeldeVo.Point2D arcstartpoint = arc.CenterPoint + v1 * arc.Radius;
            Vector2D v2 = new Vector2D(Math.Cos(arc.EndAngle), Math.Sin(arc.EndAngle));
            VeldeVo.Point2D arcendpoint = arc.CenterPoint + v2 * arc.Radius;

            //is both points in the side not to be cut off? no trimming needed
            if (cutside == OffsetDirection.Left)
            {
                if (arcstartpoint.x < xposition && arcendpoint.x < xposition) return null;
            }
            else
            {
                if (arcstartpoint.x > xposition && arcendpoint.x > xposition) return null;
            }

            // True when the two endpoints lie on opposite sides of the vertical line.
            bool bone_3_four = (arcstartpoint.x < xposition && arcendpoint.x > xposition) || (arcstartpoint.x > xposition && arcendpoint.x < xposition);
            if (bone_3_four)
            {
                bool isstartpointtoberemoved = false;
                if (cutside == OffsetDirection.Left && arcstartpoint.x < xposition) isstartpointtoberemoved = true;
                if (cutside == OffsetDirection.Right && arcstartpoint.x > xposition) isstartpointtoberemoved = true;
                // Acos gives a crossing angle in [0, π], on the upper half of the circle. Example:
                // centre (0,0), radius 2, x=1 gives π/3.
                double inRadAngle = Math.Acos((xposition - arc.CenterPoint.x) / arc.Radius);

                // A start angle within (-π/2, π/2) lies on the right half of the circle, and then
                // the upper crossing is used. Otherwise the mirrored angle on the lower half is
                // used, and it is also kept for the intersection point.
                if (arc.StartAngle < Math.PI / 2.0 && arc.StartAngle > -Math.PI / 2.0)
                {
                    if (isstartpointtoberemoved)
                        arc.StartAngle = inRadAngle; else arc.EndAngle = inRadAngle;
                }
                else
                {
                    if (isstartpointtoberemoved)
                        arc.StartAngle = -inRadAngle; else arc.EndAngle = -inRadAngle;
                    inRadAngle = -inRadAngle;
                }

                // The crossing point is rebuilt from the final angle, so it matches the arc's new
                // endpoint.
                intersectionpoint = arc.CenterPoint + new VeldeVo.Point2D(Math.Cos(inRadAngle) * arc.Radius, Math.Sin(inRadAngle) * arc.Radius);
            }
            return arc;
        }



        /// <summary>
        /// Returns an empty string on success, or a message otherwise. It needs only line segments
        /// and one radius per corner (segments minus one). At each corner both lines are offset by
        /// the radius towards the inside of the turn; their intersection is the arc centre, and
        /// stepping back from it gives the tangent points where the lines are cut. Arcs are
        /// appended after all lines rather than placed between them. A failure at a later corner
        /// returns with earlier lines already shortened and no arcs added.
        /// </summary>
        public string ConvertToRoundedPolyline(List<double> radiuslist)
        {
            foreach (var segment in _segments)
            {
                if (!(segment is DrawingLine)) return "All segments must be lines";
            }
            if (radiuslist.Count != _segments.Count-1) return "Radiuslist contains wrong amount of items";

            var newsegments = new List<DrawingPrimitiveBase>();

            for (int i = 0; i < radiuslist.Count; i++)
            {
                var radiustouse = radiuslist[i];
                var thisline = (DrawingLine)_segments[i];
                var nextline = (DrawingLine)_segments[i+1];
                bool islefthandside = true;
                var v1 = new Vector2D(thisline.StartPoint, thisline.EndPoint, true);
                var v2 = new Vector2D(nextline.StartPoint, nextline.EndPoint, true);
                // The sign of the product of the two direction vectors decides the turn side; zero
                // is treated as parallel lines and rejected.
                double z = v1 * v2;
                if (z == 0.0) return "line segments are parallel";
                if (z < 0) islefthandside = false; 

                Vector2D offsetforthisline = null;
                // Both offsets point to the side the path turns towards, so the translated lines
                // meet inside the corner.
                if (islefthandside) offsetforthisline = v1.GetLeftSidePerpendicularVector(); else offsetforthisline = v1.GetRightSidePerpendicularVector();
                Vector2D offsetfornextline = null;
                if (islefthandside) offsetfornextline = v2.GetLeftSidePerpendicularVector(); else offsetfornextline = v2.GetRightSidePerpendicularVector();

                VeldeVo.clsLine2D l1translated = new VeldeVo.clsLine2D(thisline.StartPoint + offsetforthisline * radiustouse, thisline.EndPoint + offsetforthisline * radiustouse);
                VeldeVo.clsLine2D l2translated = new VeldeVo.clsLine2D(nextline.StartPoint + offsetfornextline * radiustouse, nextline.EndPoint + offsetfornextline * radiustouse);
                VeldeVo.Point2D centerpointfornewarc = l1translated.getIntersectionPointOnRay(l2translated);
                if (centerpointfornewarc == null) return "Line geometry is not valid";

                // Going back from the centre by the same offset lands on each original line at its
                // tangent point.
                Vector2D voffset1 = offsetforthisline * -radiustouse;
                VeldeVo.Point2D newpoint1 = centerpointfornewarc + voffset1;
                Vector2D voffset2 = offsetfornextline * -radiustouse;
                VeldeVo.Point2D newpoint2 = centerpointfornewarc + voffset2;
                // Only the shared corner ends move. Moving nextline's start along its own line
                // keeps its direction, so the next corner computes from the same vector.
                thisline.EndPoint = newpoint1;
                nextline.StartPoint = newpoint2;

                // The arc's sweep equals the turning angle between the two directions.
                double inRadAngle = v1.AngleTo(v2);
                DrawingArc arctoadd = new DrawingArc();
                arctoadd.CenterPoint = centerpointfornewarc;

                // A left turn starts the arc at the first tangent point, and a right turn starts
                // at the second. Both arcs then run from StartAngle to StartAngle plus the sweep.
                if (islefthandside)
                {
                    arctoadd.IsLeftTurn = true;
                    double startangle = voffset1.GetAbsoluteAngle();
                    double endangle = startangle + inRadAngle;
                    arctoadd.StartAngle = startangle;
                    arctoadd.EndAngle = endangle;
                }
                else
                {
                    arctoadd.IsLeftTurn = false;
                    double startangle = voffset2.GetAbsoluteAngle();
                    double endangle = startangle + inRadAngle;
                    arctoadd.StartAngle = startangle;
                    arctoadd.EndAngle = endangle;
                }
                arctoadd.Radius = radiustouse;
                newsegments.Add(arctoadd);

            }

            foreach (var segment in newsegments)
            {
                _segments.Add(segment);
            }

            return "";
        }

        /// <summary>
        /// Builds new segments and leaves this polyline untouched. The enum value (-1 or 1) signs
        /// the distance, and lines move along their right-hand perpendicular by that signed amount.
        /// Arcs keep their centre and angles but change radius: a left-turn arc grows by the signed
        /// distance and a right-turn arc shrinks by it. Example: a left-turn arc of radius 5 with
        /// distance 1 gives 6 for Right and 4 for Left.
        /// </summary>
        public List<DrawingPrimitiveBase> GetOffsettedPolyline(OffsetDirection offsetdirection, double offsetdistance)
        {
            List<DrawingPrimitiveBase> newsegments = new List<DrawingPrimitiveBase>();
            foreach (var segment in _segments)
            {
                if (segment is DrawingLine)
                {
                    DrawingLine olds = (DrawingLine)segment;
                    var v = new Vector2D(olds.StartPoint, olds.EndPoint, true);
                    Vector2D offsetvector = v.GetRightSidePerpendicularVector() * (((int)offsetdirection) * offsetdistance);
                    DrawingLine l = new DrawingLine(olds.StartPoint + offsetvector, olds.EndPoint + offsetvector);
                    newsegments.Add(l);
                }
                else if (segment is DrawingArc)
                {

                    DrawingArc olds = (DrawingArc)segment;
                    DrawingArc a = new DrawingArc();
                    a.CenterPoint = olds.CenterPoint;
                    a.StartAngle = olds.StartAngle;
                    a.EndAngle = olds.EndAngle;
                    a.IsLeftTurn = olds.IsLeftTurn;
                    if (olds.IsLeftTurn) a.Radius = olds.Radius + ((int)offsetdirection) * offsetdistance;
                    else a.Radius = olds.Radius - ((int)offsetdirection) * offsetdistance;
                    newsegments.Add(a);
                }
            }
            return newsegments;
        }



        /// <summary>
        /// Returns the segments needed to describe the polyline as a thickened line with rounded corners
        /// </summary>
        /// <param name="startcloseshape">startclose</param>
        /// <param name="endcloseshape">endclose</param>
        public static List<DrawingPrimitiveBase> GetThickenedRoundedPolyline(List<VeldeVo.Point2D> points, double radius, double thickness, EndCloseShapes startcloseshape, EndCloseShapes endcloseshape)
        {
            // Gives each interior point (points minus two) the same radius; fewer than two points
            // returns null.
            if (points.Count < 2) return null;

            var listofradiuses = new List<double>();
            for (int i = 0; i < points.Count - 2; i++)
            {
                listofradiuses.Add(radius);
            }

            return GetThickenedRoundedPolyline(points, listofradiuses, thickness, startcloseshape, endcloseshape);
        }

        /// <summary>
        /// Returns the segments needed to describe the polyline as a thickened line with rounded corners
        /// </summary>
        /// <param name="startcloseshape">startclose</param>
        /// <param name="endcloseshape">endclose</param>
        public static List<DrawingPrimitiveBase> GetThickenedRoundedPolyline(List<VeldeVo.Point2D> points, List<double> radiuses, double thickness, EndCloseShapes startcloseshape, EndCloseShapes endcloseshape)
        {
            // Rounding runs only with more than two points, and any error message from it makes
            // the result null. With exactly two points the radiuses are ignored. The result lists
            // the left edge, then the right edge, then the caps, not one ordered loop.
            var mypolyline = new DrawingPolyline(points);
            if (points.Count > 2 &&  mypolyline.ConvertToRoundedPolyline(radiuses) != "") return null;
            var leftsegments = mypolyline.GetOffsettedPolyline(OffsetDirection.Left, thickness/2.0);
            var rightsegments = mypolyline.GetOffsettedPolyline(OffsetDirection.Right, thickness / 2.0);

            List<DrawingPrimitiveBase> allsegments = new List<DrawingPrimitiveBase>();
            allsegments.AddRange(leftsegments);
            allsegments.AddRange(rightsegments);

            // Caps are built at the original end points, ±thickness/2 along the right-hand
            // perpendicular of the first or last direction, so they meet the edge ends. Straight
            // joins the two edge ends; Round adds a half circle of radius thickness/2 centred on
            // the end point.
            if (startcloseshape != EndCloseShapes.None)
            {
                var v = new Vector2D(points[0], points[1],true);
                var offset = v.GetRightSidePerpendicularVector();
                Point2D onpoint1 = points[0] + offset * (thickness/2.0);
                Point2D onpoint2 = points[0] + offset * (-thickness / 2.0);

                if (startcloseshape == EndCloseShapes.Straight)
                {
                    //straight lines
                    allsegments.Add(new DrawingLine(onpoint1, onpoint2));
                }
                else if (startcloseshape == EndCloseShapes.Round)
                {
                    DrawingArc arc = new DrawingArc();
                    arc.CenterPoint = points[0];
                    // The start cap begins on the side opposite the right-hand perpendicular and
                    // sweeps π.
                    double startangle = offset.OppositeVector().GetAbsoluteAngle();
                    arc.StartAngle = startangle;
                    arc.EndAngle = startangle + Math.PI;
                    arc.Radius = thickness/2.0;
                    allsegments.Add(arc);
                }
            }
            if (endcloseshape != EndCloseShapes.None)
            {
                var v = new Vector2D(points[points.Count-2], points[points.Count-1], true);
                var offset = v.GetRightSidePerpendicularVector();
                Point2D onpoint1 = points[points.Count - 1] + offset * (thickness / 2.0);
                Point2D onpoint2 = points[points.Count - 1] + offset * (-thickness / 2.0);

                if (endcloseshape == EndCloseShapes.Straight)
                {
                    //straight lines
                    allsegments.Add(new DrawingLine(onpoint1, onpoint2));
                }
                else if (endcloseshape == EndCloseShapes.Round)
                {
                    DrawingArc arc = new DrawingArc();
                    arc.CenterPoint = points[points.Count - 1];
                    // The end cap begins on the right-hand perpendicular instead, so for the same
                    // direction it covers the other half of the circle from the start cap.
                    double startangle = offset.GetAbsoluteAngle();
                    arc.StartAngle = startangle;
                    arc.EndAngle = startangle + Math.PI;
                    arc.Radius = thickness / 2.0;
                    allsegments.Add(arc);
                }
            }
            return allsegments;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each bound is the extreme of the segments' own bounds at the given scale; an empty
        /// polyline reports 0.0.
        /// </summary>
        public override double GetMaxX(double dScaleFactor)
        {
            if (_segments.Count > 0)
            return _segments.Max((DrawingPrimitiveBase x) => { return x.GetMaxX(dScaleFactor); });
            return 0.0;
        }

        public override double GetMaxY(double dScaleFactor)
        {
            if (_segments.Count > 0)
                return _segments.Max((DrawingPrimitiveBase x) => { return x.GetMaxY(dScaleFactor); });
            return 0.0;
        }

        public override double GetMinX(double dScaleFactor)
        {
            if (_segments.Count > 0)
            return _segments.Min((DrawingPrimitiveBase x) => { return x.GetMinX(dScaleFactor); });
            return 0.0;
        }

        public override double GetMinY(double dScaleFactor)
        {
            if (_segments.Count > 0)
            return _segments.Min((DrawingPrimitiveBase x) => { return x.GetMinY(dScaleFactor); });
            return 0.0;
        }


        #endregion

        #region Overrides


        /// <summary>
        /// Each segment is moved in place by its own Translate, so segment objects shared with
        /// other lists move too.
        /// </summary>
        public override void Translate(Vector2D translation)
        {
            foreach (DrawingPrimitiveBase seg in _segments)
            {
                seg.Translate(translation);
            }
        }

        /// <summary>
        /// Each segment rotates in place about the same point, which keeps the chain connected.
        /// </summary>
        public override void Rotate(double angle, Point2D bypoint)
        {
            foreach (DrawingPrimitiveBase seg in _segments)
            {
                seg.Rotate(angle, bypoint);
            }
        }

        #endregion


        /// <summary>
        /// The values -1 and 1 are used as sign multipliers in GetOffsettedPolyline.
        /// </summary>
        public enum OffsetDirection { Left = -1, Right = 1 };
        public enum EndCloseShapes { None=0, Straight = 1, Round = 2 };

    }
}
