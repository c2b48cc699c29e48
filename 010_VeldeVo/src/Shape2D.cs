/*
 * Models a closed 2D outline built from an ordered list of line, arc and full-circle segments, and
 * derives from it the area, centroid and second moments of area, display variants and transformed
 * copies. The section properties walk consecutive line segments as a polygon using shoelace-style
 * sums, so they need contiguous lines in boundary order and give up when an arc appears. A circle
 * as the first segment instead takes closed-form formulas. Display code either splits arcs into
 * chords (GetDiscretizedShape, AsPolygon2D, AsVertexShape2D) or, through GetSimplifiedShape, swaps
 * in a cached coarser outline. Area and CenterOfGravity cache their results lazily, mirror, rotate
 * and offset return new Shape2D objects while Translate edits this one in place, and static
 * factories build rectangles, circles, arcs and optionally filleted regular polygons, recording
 * key sizes in Parameters.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace VeldeVo
{
    public class Shape2D
    {

        public Shape2D()
        {
            // Parameters starts empty. The static factories fill it with keys such as
            // FlatToFlatDiameter, and Dictionary.Add throws on a repeated key, so each factory
            // adds each key on one path only.
            this.Parameters = new Dictionary<string, double>();
        }

        public string Name { get; set; }

        public Dictionary<string, double> Parameters { get; set; }

        private FaceNormalDirections p_enumFaceNormalDirection;
        /// <summary>
        /// Chooses which side of the outline counts as the face. AsVertexShape2D flips every normal
        /// for Inside, and GetOffsettedShape uses it to pick the sign of the offset. A new shape
        /// gets Outside, the enum's zero value.
        /// </summary>
        public FaceNormalDirections FaceNormalDirection
        {
            get { return p_enumFaceNormalDirection; }
            set { p_enumFaceNormalDirection = value; }
        }

        /// <summary>
        /// Segments are expected in boundary order, with each line starting where the previous one
        /// ended. The area, centroid and stiffness sums rely on that to close the polygon. The
        /// setter replaces the list object itself.
        /// </summary>
        private List<clsShapeSegment> p_colSegments = new List<clsShapeSegment>();
        public List<clsShapeSegment> Segments
        {
            get { return p_colSegments; }
            set { p_colSegments = value; }
        }

        /// <summary>
        /// AllowSimplify gates GetSimplifiedShape, and the shapes that CreateSimplifiedShape builds
        /// get false, so they are never simplified again.
        /// </summary>
        public bool AllowSimplify { get; set; }
        /// <summary>
        /// Used here only by being copied onto the vertex shape in AsVertexShape2D.
        /// </summary>
        public bool IgnoreConcaveCheck { get; set; }

        /// <summary>
        /// Stays Fine for an ordinary shape. CreateSimplifiedShape writes Coarse or Medium into the
        /// shape it builds, and GetSimplifiedShape compares that value to decide whether its cached
        /// shape matches the requested accuracy.
        /// </summary>
        private DisplayGeometryAccuracys p_nSimplifiedAccuracy = DisplayGeometryAccuracys.Fine;
        public DisplayGeometryAccuracys SimplifiedAccuracy
        {
            get
            {
                return p_nSimplifiedAccuracy;
            }
        }

        /// <summary>
        /// Single-slot cache for GetSimplifiedShape. It holds one simplified shape, so alternating
        /// between Coarse and Medium rebuilds it on every change of accuracy. It is not cleared
        /// when Segments change.
        /// </summary>
        private Shape2D p_oSimplifiedShape;

        /// <summary>
        /// Moves the outline in place by (dx, dy) by editing the coordinates of the existing point
        /// objects rather than replacing them. Circles and arcs only need their centres moved.
        /// </summary>
        public void Translate(double dx, double dy)
        {
            foreach (clsShapeSegment oSegment in this.Segments)
            {
                if (oSegment is clsShapeSegmentCircle)
                {
                    clsShapeSegmentCircle oCircle = (clsShapeSegmentCircle)oSegment;
                    oCircle.CenterPoint.x += dx;
                    oCircle.CenterPoint.y += dy;
                }
                else if (oSegment is clsShapeSegmentLine)
                {
                    clsShapeSegmentLine oLine = (clsShapeSegmentLine)oSegment;
                    oLine.StartPoint.x += dx;
                    oLine.StartPoint.y += dy;
                    oLine.EndPoint.x += dx;
                    oLine.EndPoint.y += dy;
                }
                else if (oSegment is clsShapeSegmentArc)
                {
                    clsShapeSegmentArc oArc = (clsShapeSegmentArc)oSegment;
                    oArc.CenterPoint.x += dx;
                    oArc.CenterPoint.y += dy;
                }
            }
            // Only a cached centroid is shifted here; an uncached one is computed later from the
            // moved segments. Arc angles and radii are unaffected by a pure translation.
            if (p_oCenterOfGravity != null)
            {
                p_oCenterOfGravity.x += dx;
                p_oCenterOfGravity.y += dy;
            }
        }

        /// <summary>
        /// Lazy cache keyed on zero: a shape whose computed area is 0 (empty, a lone arc, or lines
        /// mixed with arcs) is recomputed on every read. Once non-zero, the value is kept until the
        /// setter replaces it, and editing Segments does not reset it. The value is signed,
        /// positive for counterclockwise lines.
        /// </summary>
        private double p_dArea = 0;
        public double Area
        {
            get
            {
                if (p_dArea == 0)
                {
                    p_dArea = this.GetArea();
                }
                return p_dArea;
            }
            set { p_dArea = value; }
        }

        private Point2D p_oCenterOfGravity = null;
        /// <summary>
        /// The setter lets callers override the cached centroid, and Translate shifts a cached one
        /// along with the segments.
        /// </summary>
        public Point2D CenterOfGravity
        {
            get
            {
                // The cached centroid can stay null because GetCenterOfGravity returns null for
                // outlines with arcs.
                if (p_oCenterOfGravity == null)
                {
                    p_oCenterOfGravity = this.GetCenterOfGravity();
                }
                return p_oCenterOfGravity;
            }
            set
            {
                p_oCenterOfGravity = value;
            }
        }

        /// <summary>
        /// Second moments of area written by SolveStiffnessProperties about the point it was given.
        /// They keep their previous values when that method returns early.
        /// </summary>
        public double Ix { get; set; }
        public double Iy { get; set; }
        public double Ixy { get; set; }

        /// <summary>
        /// Uses the polygon centroid formula Cx = Σ(xi + xi+1)·ci / (6A) and Cy = Σ(yi + yi+1)·ci /
        /// (6A), with ci = xi·yi+1 − xi+1·yi, walking vertices exactly as GetArea does and dividing
        /// by the cached Area. For the 2 by 1 rectangle from CreateRectangularShape(2, 1, false),
        /// the sums are 12 and 6 and A = 2, giving (1, 0.5). An empty shape yields the origin, and
        /// a leading circle yields a clone of its centre.
        /// </summary>
        public Point2D GetCenterOfGravity()
        {
            if (this.Segments.Count == 0)
            {
                return new Point2D(0, 0);
            }
            else if (this.Segments[0] is clsShapeSegmentCircle)
            {
                return ((clsShapeSegmentCircle)this.Segments[0]).CenterPoint.Clone();
            }
            else
            {
                double dNum = 0;
                double dDen = 0;

                for (int n = 0; n <= this.Segments.Count - 2; n++)
                {
                    clsShapeSegment oSegment1 = this.Segments[n];
                    clsShapeSegment oSegment2 = this.Segments[n + 1];
                    if (!(oSegment1 is clsShapeSegmentLine))
                    {
                        return null;
                    }
                    if (!(oSegment2 is clsShapeSegmentLine))
                    {
                        return null;
                    }
                    clsShapeSegmentLine oLine1 = (clsShapeSegmentLine)oSegment1;
                    clsShapeSegmentLine oLine2 = (clsShapeSegmentLine)oSegment2;

                    double dx1 = 0, dx2 = 0, dy1 = 0, dy2 = 0;
                    // The first pass adds the edge from the first line's start to the second
                    // line's start (v0 to v1). Every pass then adds the edge between the two
                    // lines' end points, so with contiguous lines the edges v1→v2 through
                    // v(k−1)→v0 follow, and the last one closes the polygon.
                    if (n == 0)
                    {
                        dx1 = oLine1.StartPoint.x;
                        dx2 = oLine2.StartPoint.x;
                        dy1 = oLine1.StartPoint.y;
                        dy2 = oLine2.StartPoint.y;
                        dNum = (dx1 + dx2) * (dx1 * dy2 - dx2 * dy1);
                        dDen = (dy1 + dy2) * (dx1 * dy2 - dx2 * dy1);
                    }
                    dx1 = oLine1.EndPoint.x;
                    dx2 = oLine2.EndPoint.x;
                    dy1 = oLine1.EndPoint.y;
                    dy2 = oLine2.EndPoint.y;
                    dNum += (dx1 + dx2) * (dx1 * dy2 - dx2 * dy1);
                    dDen += (dy1 + dy2) * (dx1 * dy2 - dx2 * dy1);
                }
                
                // A degenerate outline with zero area divides by zero here and gives infinite or
                // NaN coordinates.
                return new Point2D(dNum / (6 * this.Area), dDen / (6 * this.Area));
            }
        }

        /// <summary>
        /// Shoelace area: half the sum of the cross products of successive vertices, using the same
        /// edge walk as GetCenterOfGravity. For the 2 by 1 rectangle, the cross products are 0, 2,
        /// 2 and 0, so the sum 4 halves to 2. A single non-circle segment skips the loop and gives
        /// 0, as does any arc met in the walk.
        /// </summary>
        public double GetArea()
        {
            if (this.Segments.Count == 0)
            {
                return 0;
            }
            else if (this.Segments[0] is clsShapeSegmentCircle)
            {
                // A circle as the first segment decides the whole result, and any later segments
                // are ignored.
                clsShapeSegmentCircle oCircle = (clsShapeSegmentCircle)this.Segments[0];
                return Math.PI * Math.Pow(oCircle.Radius, 2);
            }
            else
            {
                double dSum = 0;
                
                for (int n = 0; n <= this.Segments.Count - 2; n++)
                {
                    clsShapeSegment oSegment1 = this.Segments[n];
                    clsShapeSegment oSegment2 = this.Segments[n + 1];
                    if (!(oSegment1 is clsShapeSegmentLine))
                    {
                        return 0;
                    }
                    if (!(oSegment2 is clsShapeSegmentLine))
                    {
                        return 0;
                    }
                    clsShapeSegmentLine oLine1 = (clsShapeSegmentLine)oSegment1;
                    clsShapeSegmentLine oLine2 = (clsShapeSegmentLine)oSegment2;
                
                    // The first pair seeds the sum with the v0→v1 cross product, and every pair
                    // then adds the cross product of the two end points.
                    if (n == 0)
                    {
                        dSum = oLine1.StartPoint.x * oLine2.StartPoint.y - oLine2.StartPoint.x * oLine1.StartPoint.y;
                    }
                    dSum += oLine1.EndPoint.x * oLine2.EndPoint.y - oLine2.EndPoint.x * oLine1.EndPoint.y;
               }

                return dSum / 2;
            }
        }

        /// <summary>
        /// Takes the moments about the origin.
        /// </summary>
        public void SolveStiffnessProperties()
        {
            this.SolveStiffnessProperties(new Point2D(0, 0));
        }

        /// <summary>
        /// Computes second moments of area about oByPoint by shifting every vertex by it and
        /// applying the polygon formulas Ix = Σ(ya² + ya·yb + yb²)·t / 12, Iy likewise in x, and
        /// Ixy = Σ(xa·yb + 2xa·ya + 2xb·yb + xb·ya)·t / 24, where t is each edge's cross product.
        /// For the 2 by 1 rectangle about the origin this gives Ix = 8/12 ≈ 0.667, Iy = 32/12 ≈
        /// 2.667 and Ixy = 24/24 = 1. Clockwise lines give negated values.
        /// </summary>
        public void SolveStiffnessProperties(Point2D oByPoint)
        {
            // An empty shape, or any non-line segment met in the walk, returns without touching
            // Ix, Iy or Ixy.
            if(this.Segments.Count == 0)
            {
                return;
            }
            else if (this.Segments[0] is clsShapeSegmentCircle)
            {
                // The own moment πr⁴/4 about the centre plus the parallel-axis term A·d². Ixy has
                // no own term because a circle is symmetric about both axes. For r = 1 centred at
                // (0, 2) about the origin, Ix = π/4 + 4π ≈ 13.35 and Iy = π/4 ≈ 0.785.
                clsShapeSegmentCircle oCircle = (clsShapeSegmentCircle)this.Segments[0];
                double dArea = Math.PI * Math.Pow(oCircle.Radius,2);
                double dOwn = Math.PI * Math.Pow(oCircle.Radius, 4) / 4;

                this.Ix = dOwn + dArea * Math.Pow(oCircle.CenterPoint.y - oByPoint.y, 2);
                this.Iy = dOwn + dArea * Math.Pow(oCircle.CenterPoint.x - oByPoint.x, 2);
                this.Ixy = dArea * (oCircle.CenterPoint.x - oByPoint.x) * (oCircle.CenterPoint.y - oByPoint.y);
            }
            else
            {
                double dIx_Sum = 0, dIy_Sum = 0, dIxy_Sum = 0;
                
                for (int n = 0; n <= this.Segments.Count - 2; n++)
                {
                    clsShapeSegment oSegment1 = this.Segments[n];
                    clsShapeSegment oSegment2 = this.Segments[n + 1];
                    if (!(oSegment1 is clsShapeSegmentLine))
                    {
                        return;
                    }
                    if (!(oSegment2 is clsShapeSegmentLine))
                    {
                        return;
                    }
                    clsShapeSegmentLine oLine1 = (clsShapeSegmentLine)oSegment1;
                    clsShapeSegmentLine oLine2 = (clsShapeSegmentLine)oSegment2;

                    double dxa = 0, dxb = 0, dya = 0, dyb = 0, dT = 0;
                    // Same edge walk as GetArea: the first pair also contributes the v0→v1 edge,
                    // and later pairs use end points only.
                    if (n == 0)
                    {
                        dxa = oLine1.StartPoint.x - oByPoint.x;
                        dxb = oLine2.StartPoint.x - oByPoint.x;
                        dya = oLine1.StartPoint.y - oByPoint.y;
                        dyb = oLine2.StartPoint.y - oByPoint.y;
                        dT = dxa * dyb - dxb * dya;
                        dIx_Sum = (Math.Pow(dya, 2) + dya * dyb + Math.Pow(dyb, 2)) * dT;
                        dIy_Sum = (Math.Pow(dxa, 2) + dxa * dxb + Math.Pow(dxb, 2)) * dT;
                        dIxy_Sum = (dxa * dyb + 2 * dxa * dya + 2 * dxb * dyb + dxb * dya) * dT;
                    }
                    dxa = oLine1.EndPoint.x - oByPoint.x;
                    dxb = oLine2.EndPoint.x - oByPoint.x;
                    dya = oLine1.EndPoint.y - oByPoint.y;
                    dyb = oLine2.EndPoint.y - oByPoint.y;
                    dT = dxa * dyb - dxb * dya;
                    dIx_Sum += (Math.Pow(dya, 2) + dya * dyb + Math.Pow(dyb, 2)) * dT;
                    dIy_Sum += (Math.Pow(dxa, 2) + dxa * dxb + Math.Pow(dxb, 2)) * dT;
                    dIxy_Sum += (dxa * dyb + 2 * dxa * dya + 2 * dxb * dyb + dxb * dya) * dT;
                }

                this.Ix = dIx_Sum / 12;
                this.Iy = dIy_Sum / 12;
                this.Ixy = dIxy_Sum / 24;
            }
        }

        public bool ShowIn3D { get; set; }
        public bool ShowInDrawings { get; set; }
                         
        /// <summary>
        /// Returns the outline as a point list. Arcs are first split into 2° chords (π/90) unless
        /// the shape is already discretized. Each line then contributes its start point, so
        /// contiguous lines give each vertex once and the closing point is not repeated. Circle
        /// segments add no points.
        /// </summary>
        public clsPolygon2D AsPolygon2D()
        {
            Shape2D oDiscretizedShape = this;
            if (!oDiscretizedShape.IsDiscretized)
            {
                oDiscretizedShape = this.GetDiscretizedShape(Math.PI / 90);
            }
            clsPolygon2D oPolygon = new clsPolygon2D();
            foreach (clsShapeSegment oSegment in oDiscretizedShape.Segments)
            {
                if (oSegment is clsShapeSegmentLine)
		        {
                    clsShapeSegmentLine oLine = (clsShapeSegmentLine)oSegment;
			        oPolygon.Points.Add(oLine.StartPoint);
                }
            }
            return oPolygon;
        }

        /// <summary>
        /// Builds a render-ready outline of vertex line segments whose vertices carry normals.
        /// Circles and arcs are faceted with per-vertex radial normals, so shading varies around
        /// them, while a line gets one normal for both ends. nFacesPerCircle sets the facet count
        /// for a full turn, and each segment's SmoothnessFactor scales it.
        /// </summary>
        public clsVertexShape2D AsVertexShape2D(int nFacesPerCircle)
        {
            clsVertexShape2D oVertexShape2D = new clsVertexShape2D();
            oVertexShape2D.FaceNormalDirection = this.FaceNormalDirection;
            oVertexShape2D.IgnoreConcaveCheck = this.IgnoreConcaveCheck;

            foreach (clsShapeSegment oSegment in this.Segments)
            {
                if (oSegment is clsShapeSegmentCircle)
                {
                    clsShapeSegmentCircle oCircle = (clsShapeSegmentCircle)oSegment;
                    // Convert.ToInt32 rounds to nearest with ties to even. For example, 24 faces
                    // per circle with a factor of 0.5 gives 12 faces, so dA = π/6 and each facet
                    // spans 30°.
                    int nFaces = Convert.ToInt32(nFacesPerCircle * oCircle.SmoothnessFactor);
                    double dA = 2 * Math.PI / nFaces;
                    for (int i = 0; i <= nFaces - 1; i++)
                    {
                        double dAngle1 = i * dA;
                        double dAngle2 = dAngle1 + dA;
                        clsVertexLineSegment oLine = new clsVertexLineSegment();
                        double cos1 = Math.Cos(dAngle1);
                        double sin1 = Math.Sin(dAngle1);
                        double cos2 = Math.Cos(dAngle2);
                        double sin2 = Math.Sin(dAngle2);
                        Vector2D oNormal1 = new Vector2D(cos1, sin1);
                        Vector2D oNormal2 = new Vector2D(cos2, sin2);
                        if (dA < 0)
                        {
                            oNormal1 = oNormal1.OppositeVector();
                            oNormal2 = oNormal2.OppositeVector();
                        }
                        // For Inside shapes, the radial normals are turned to point toward the
                        // centre.
                        if(this.FaceNormalDirection == Shape2D.FaceNormalDirections.Inside)
                        {
                            oNormal1 = oNormal1.OppositeVector();
                            oNormal2 = oNormal2.OppositeVector();
                        }
                        oLine.StartVertex = new clsVertex2D(new Point2D(oCircle.CenterPoint.x + oCircle.Radius * Math.Cos(dAngle1),
                                                                        oCircle.CenterPoint.y + oCircle.Radius * Math.Sin(dAngle1)),
                                                                        oNormal1);
                        oLine.EndVertex = new clsVertex2D(new Point2D(oCircle.CenterPoint.x + oCircle.Radius * Math.Cos(dAngle2),
                                                                        oCircle.CenterPoint.y + oCircle.Radius * Math.Sin(dAngle2)),
                                                                        oNormal2);
                        oVertexShape2D.Segments.Add(oLine);
                    }
                }
                else if (oSegment is clsShapeSegmentLine)
                {
                    clsShapeSegmentLine oLine = (clsShapeSegmentLine)oSegment;
                    // The right-side perpendicular of the start-to-end direction is used for both
                    // vertices, and Inside shapes use its opposite.
                    Vector2D oNormal = oLine.AsVector().GetRightSidePerpendicularVector();
                    Vector2D oNormal1 = oNormal;
                    if (this.FaceNormalDirection == Shape2D.FaceNormalDirections.Inside)
                    {
                        oNormal = oNormal.OppositeVector();
                        oNormal1 = oNormal;
                    }
                    oVertexShape2D.Segments.Add(
                        new clsVertexLineSegment(new clsVertex2D(oLine.StartPoint, oNormal),
                                                    new clsVertex2D(oLine.EndPoint, oNormal1)));
                }
                else if (oSegment is clsShapeSegmentArc)
                {
                    clsShapeSegmentArc oArc = (clsShapeSegmentArc)oSegment;
                    double dAngleDiff = (oArc.EndAngle - oArc.StartAngle);
                    int nFaces = Convert.ToInt32(nFacesPerCircle * oArc.SmoothnessFactor);
                    // The facet count is the share of a full turn that the arc covers. An arc from
                    // 0 to π/2 with 24 faces per circle and factor 1 gets round(0.25 × 24) = 6
                    // facets of π/12. A clockwise arc (EndAngle below StartAngle) makes dA
                    // negative, which flips the radial normals before the Inside check. A count
                    // that rounds to 0 adds no facets.
                    int nFacesArc = Convert.ToInt32((Math.Abs(dAngleDiff) / (2 * Math.PI)) * nFaces);
                    double dA = dAngleDiff / nFacesArc;
                    for (int i = 0; i <= nFacesArc - 1; i++)
                    {
                        double dAngle1 = oArc.StartAngle + i * dA;
                        double dAngle2 = dAngle1 + dA;
                        clsVertexLineSegment oLine = new clsVertexLineSegment();
                        double cos1 = Math.Cos(dAngle1);
                        double sin1 = Math.Sin(dAngle1);
                        double cos2 = Math.Cos(dAngle2);
                        double sin2 = Math.Sin(dAngle2);
                        Vector2D oNormal1 = new Vector2D(cos1, sin1);
                        Vector2D oNormal2 = new Vector2D(cos2, sin2);
                        if (dA < 0)
                        {
                            oNormal1 = oNormal1.OppositeVector();
                            oNormal2 = oNormal2.OppositeVector();
                        }
                        if (this.FaceNormalDirection == FaceNormalDirections.Inside)
                        {
                            oNormal1 = oNormal1.OppositeVector();
                            oNormal2 = oNormal2.OppositeVector();
                        }
                        oLine.StartVertex = new clsVertex2D(new Point2D(oArc.CenterPoint.x + oArc.Radius * Math.Cos(dAngle1),
                                                                        oArc.CenterPoint.y + oArc.Radius * Math.Sin(dAngle1)),
                                                                        oNormal1);
                        oLine.EndVertex = new clsVertex2D(new Point2D(oArc.CenterPoint.x + oArc.Radius * Math.Cos(dAngle2),
                                                                        oArc.CenterPoint.y + oArc.Radius * Math.Sin(dAngle2)),
                                                                        oNormal2);
                        oVertexShape2D.Segments.Add(oLine);
                    }
                }
            }
            return oVertexShape2D;
        }

        /// <summary>
        /// Per-segment plan built by the first pass of CreateCoarseSimplifiedShape. Lines get None,
        /// arcs turned into chords get ReplaceWithLine, and arcs removed so that the surrounding
        /// lines meet get ExtendNeighbours. IntersectionPoint is set only for ExtendNeighbours.
        /// </summary>
        private class SimplifyDescription
        {
            public enum SimplifyActions
            {
                None,
                ReplaceWithLine,
                ExtendNeighbours
            }

            public SimplifyDescription(SimplifyActions nSimplifyAction)
            {
                this.SimplifyAction = nSimplifyAction;
            }

            public SimplifyActions SimplifyAction { get; set; }
            public Point2D IntersectionPoint { get; set; }
        }

        public clsBoundingBox2D BoundingBox { get; set; }

        /// <summary>
        /// Set by GetDiscretizedShape. AsPolygon2D reads it to avoid discretizing again.
        /// </summary>
        public bool IsDiscretized { get; set; }

        /// <summary>
        /// Copies the outline with arcs replaced by chains of chords of about dDiscretizationAngle
        /// radians each, while circles and lines are cloned unchanged. Only FaceNormalDirection and
        /// IsDiscretized are carried onto the copy, so flags such as AllowSimplify and ShowIn3D
        /// start at their defaults.
        /// </summary>
        public Shape2D GetDiscretizedShape(double dDiscretizationAngle)
        {
            Shape2D oShape = new Shape2D();
            oShape.FaceNormalDirection = this.FaceNormalDirection;

            oShape.IsDiscretized = true;

            foreach (clsShapeSegment oSegment in this.Segments)
            {
                if (oSegment is clsShapeSegmentCircle)
                {
                    clsShapeSegmentCircle oCircle = (clsShapeSegmentCircle)oSegment;
                    oShape.Segments.Add((clsShapeSegment)oCircle.Clone());
                }
                else if (oSegment is clsShapeSegmentLine)
                {
                    clsShapeSegmentLine oLine = (clsShapeSegmentLine)oSegment;
                    oShape.Segments.Add((clsShapeSegment)oLine.Clone());
                }
                else if (oSegment is clsShapeSegmentArc)
                {
                    clsShapeSegmentArc oArc = (clsShapeSegmentArc)oSegment;
                    double dAngleDiff = (oArc.EndAngle - oArc.StartAngle);
                    // The step count is rounded and the step is then recomputed from it, so the
                    // chords split the arc evenly. A π/2 arc at π/90 takes 45 steps of exactly 2°,
                    // and a 0.05 rad arc at π/90 (about 0.035) rounds to 1 step covering the whole
                    // arc. An arc no longer than half the angle rounds to 0 steps and produces no
                    // lines.
                    int nSteps = Convert.ToInt32(Math.Abs(dAngleDiff) / dDiscretizationAngle);
                    double dAngleStep = dAngleDiff / nSteps;
                    for (int i = 0; i <= nSteps - 1; i++)
                    {
                        double dAngle1 = (double)(oArc.StartAngle + i * dAngleStep);
                        double dAngle2 = dAngle1 + dAngleStep;
                        clsShapeSegmentLine oLine = new clsShapeSegmentLine();
                        oLine.Name = oSegment.Name;
                        oLine.StartPoint = new Point2D(oArc.CenterPoint.x + oArc.Radius * Math.Cos(dAngle1),
                                                        oArc.CenterPoint.y + oArc.Radius * Math.Sin(dAngle1));
                        oLine.EndPoint = new Point2D(oArc.CenterPoint.x + oArc.Radius * Math.Cos(dAngle2),
                                                        oArc.CenterPoint.y + oArc.Radius * Math.Sin(dAngle2));
                        oShape.Segments.Add((clsShapeSegment)oLine);
                    }
                }
            }
            return oShape;
        }

        /// <summary>
        /// Returns this shape for Fine accuracy or when AllowSimplify is false. For Coarse or
        /// Medium, it returns the cached simplified shape and rebuilds it only when none exists or
        /// it was built for the other accuracy. Callers receive the cached instance itself, so
        /// changes they make to it stay in the cache.
        /// </summary>
        public Shape2D GetSimplifiedShape(Shape2D.DisplayGeometryAccuracys nAccuracy)
        {
            if (this.AllowSimplify)
            {
                if (nAccuracy == DisplayGeometryAccuracys.Coarse || nAccuracy == DisplayGeometryAccuracys.Medium)
                {
                    bool bCreateNewShape = false;
                    if (p_oSimplifiedShape == null)
                    {
                        bCreateNewShape = true;
                    }
                    else
                    {
                        if (nAccuracy != p_oSimplifiedShape.SimplifiedAccuracy)
                        {
                            bCreateNewShape = true;
                        }
                    }

                    if (bCreateNewShape)
                    {
                        p_oSimplifiedShape = this.CreateSimplifiedShape(nAccuracy);
                    }
                    return p_oSimplifiedShape;
                }
                return this;
            }
            return this;
        }

        /// <summary>
        /// Builds the variant for one accuracy and stamps it. AllowSimplify false keeps the result
        /// from being simplified again, and p_nSimplifiedAccuracy records which accuracy it was
        /// made for, so that GetSimplifiedShape can test its cache. Only Coarse and Medium have
        /// builders, and GetSimplifiedShape calls this for those two only.
        /// </summary>
        private Shape2D CreateSimplifiedShape(Shape2D.DisplayGeometryAccuracys nAccuracy)
        {
            Shape2D oShape=null;
            switch (nAccuracy)
            {
                case DisplayGeometryAccuracys.Coarse:
                    oShape = this.CreateCoarseSimplifiedShape();
                    break;
                case DisplayGeometryAccuracys.Medium:
                    oShape = this.CreateMediumSimplifiedShape();
                    break;
            }
            oShape.ShowIn3D = this.ShowIn3D;
            oShape.ShowInDrawings = this.ShowInDrawings;
            oShape.AllowSimplify = false;
            oShape.FaceNormalDirection = this.FaceNormalDirection;
            oShape.p_nSimplifiedAccuracy = nAccuracy;
            return oShape;
        }

        /// <summary>
        /// Only circles and arcs contribute. Circles are added as the same segment objects rather
        /// than copies, and each arc becomes its chord from CreateLineSegmentFromArc.
        /// </summary>
        private Shape2D CreateMediumSimplifiedShape()
        {
            Shape2D oShape = new Shape2D();
            for (int nIndex = 0; nIndex <= this.Segments.Count - 1; nIndex++)
            {
                clsShapeSegment oSegment = this.Segments[nIndex];
                if (!(oSegment is clsShapeSegmentLine))
                {
                    if (oSegment is clsShapeSegmentCircle)
                    {
                        oShape.Segments.Add(oSegment);
                    }
                    else if (oSegment is clsShapeSegmentArc)
                    {
                        clsShapeSegmentArc oArc = (clsShapeSegmentArc)oSegment;
                        oShape.Segments.Add(CreateLineSegmentFromArc(oArc));
                    }
                }
            }
            return oShape;
        }

        /// <summary>
        /// Chord between the arc's start and end points, keeping the arc's name. For example,
        /// centre (0, 0), radius 1 and angles 0 to π/2 give a line from (1, 0) to (0, 1).
        /// </summary>
        private clsShapeSegmentLine CreateLineSegmentFromArc(clsShapeSegmentArc oArc)
        {
            Point2D oStartPoint = new Point2D();
            oStartPoint.x = oArc.CenterPoint.x + oArc.Radius * Math.Cos(oArc.StartAngle);
            oStartPoint.y = oArc.CenterPoint.y + oArc.Radius * Math.Sin(oArc.StartAngle);
            Point2D oEndPoint = new Point2D();
            oEndPoint.x = oArc.CenterPoint.x + oArc.Radius * Math.Cos(oArc.EndAngle);
            oEndPoint.y = oArc.CenterPoint.y + oArc.Radius * Math.Sin(oArc.EndAngle);
            return new clsShapeSegmentLine(oArc.Name, oStartPoint,  oEndPoint);
        }

        /// <summary>
        /// Makes two passes around the closed outline. The first classifies each segment by looking
        /// at its neighbours with wrap-around. The second rebuilds the lines, moving any line end
        /// next to an arc marked ExtendNeighbours to that arc's intersection point, and emits
        /// chords for arcs marked ReplaceWithLine. Arcs marked ExtendNeighbours are dropped, so a
        /// rounded corner between two lines becomes a sharp corner.
        /// </summary>
        private Shape2D CreateCoarseSimplifiedShape()
        {
            if (this.Segments.Count == 0)
            {
                return null;
            }
            else if (this.Segments[0] is clsShapeSegmentCircle)
            {
                clsShapeSegmentCircle oCircle = (clsShapeSegmentCircle)this.Segments[0];
                Shape2D oShape = new Shape2D();
                oShape.Segments.Add((clsShapeSegment)oCircle.Clone());
                return oShape;
            }
            else
            {
                Shape2D oShape = new Shape2D();

                List<SimplifyDescription> colSegments = new List<SimplifyDescription>();
                // Seeding with the last segment makes the first segment's predecessor wrap around
                // to the end of the list.
                clsShapeSegment oPreviousSegment = this.Segments[this.Segments.Count - 1];
            
                SimplifyDescription oPreviousSegmentDesc;

                for (int n = 0; n <= this.Segments.Count - 1; n++)
                {
                    clsShapeSegment oCurrentSegment = this.Segments[n];
                    clsShapeSegment oNextSegment = null;
                    if(n == (this.Segments.Count - 1))
                    {
                        oNextSegment = this.Segments[0];
                    }
                    else
                    {
                        oNextSegment = this.Segments[n + 1];
                    }
                    if (oCurrentSegment is clsShapeSegmentLine)
                    {
                        colSegments.Add(new SimplifyDescription(SimplifyDescription.SimplifyActions.None));
                    }
                    else if (oCurrentSegment is clsShapeSegmentArc)
                    {
                        clsShapeSegmentArc oArc = (clsShapeSegmentArc)oCurrentSegment;

                        if (oPreviousSegment is clsShapeSegmentArc || oNextSegment is clsShapeSegmentArc)
                        {
                            // replace arcs next to other arcs with line
                            colSegments.Add(new SimplifyDescription(SimplifyDescription.SimplifyActions.ReplaceWithLine));  
                        }
                        else if (Math.Abs(oArc.EndAngle - oArc.StartAngle) > Math.PI)
                        {
                            // replace arcs greater than 180° with line
                            colSegments.Add(new SimplifyDescription(SimplifyDescription.SimplifyActions.ReplaceWithLine));
                        }
                        else
                        {
                            // A lone arc of at most 180° is removed. Its neighbours are cast to
                            // lines, and the lines through their end points are intersected to
                            // find the corner they should meet at. For a square filleted by
                            // CreateRegularPolygon, each corner arc spans π/2, so the neighbouring
                            // sides are extended back to the original vertex.
                            SimplifyDescription oSimplifyDescription = new SimplifyDescription(SimplifyDescription.SimplifyActions.ExtendNeighbours);
                                
                            clsShapeSegmentLine oLine1 = (clsShapeSegmentLine)oPreviousSegment;
                            clsShapeSegmentLine oLine2 = (clsShapeSegmentLine)oNextSegment;

                            clsLine2D oInfiniteLine1 = new clsLine2D(oLine1.StartPoint, oLine1.EndPoint);
                            clsLine2D oInfiniteLine2 = new clsLine2D(oLine2.StartPoint, oLine2.EndPoint);
                            Point2D oIntersectionPoint = oInfiniteLine1.getIntersectionPointOnRay(oInfiniteLine2);
                            oSimplifyDescription.IntersectionPoint = oIntersectionPoint;
                            colSegments.Add(oSimplifyDescription);
                        }
                    }
                    oPreviousSegment = oCurrentSegment;
                }

                // Seeding with the last description gives the first line its wrap-around
                // predecessor.
                oPreviousSegmentDesc = colSegments[colSegments.Count - 1];

                for (int n = 0; n <= this.Segments.Count - 1; n++)
                {
                    clsShapeSegment oCurrentSegment = this.Segments[n];
                    SimplifyDescription oCurrentSegmentDesc = colSegments[n];
                    SimplifyDescription oNextSegmentDesc = null;

                    if (n == colSegments.Count - 1)
                    {
                        oNextSegmentDesc = colSegments[0];
                    }
                    else
                    {
                        oNextSegmentDesc = colSegments[n + 1];
                    }

                    if (oCurrentSegment is clsShapeSegmentLine)
                    {
                        clsShapeSegmentLine oLine = (clsShapeSegmentLine)oCurrentSegment;
                        Point2D oStartPoint = null;
                        // A line that follows an extended corner starts at that corner's
                        // intersection point, and a line that precedes one ends there. Otherwise,
                        // the original end point is reused.
                        if (oPreviousSegmentDesc.SimplifyAction == SimplifyDescription.SimplifyActions.ExtendNeighbours)
                        {
                            oStartPoint = oPreviousSegmentDesc.IntersectionPoint;
                        }
                        else
                        {
                            oStartPoint = oLine.StartPoint;
                        }
                        Point2D oEndPoint = null;
                        if (oNextSegmentDesc.SimplifyAction == SimplifyDescription.SimplifyActions.ExtendNeighbours)
                        {
                            oEndPoint = oNextSegmentDesc.IntersectionPoint;
                        }
                        else
                        {
                            oEndPoint = oLine.EndPoint;
                        }
                        oShape.Segments.Add(new clsShapeSegmentLine(oLine.Name, oStartPoint, oEndPoint));
                    }
                    else if (oCurrentSegment is clsShapeSegmentArc)
                    {
                        // Arcs marked ExtendNeighbours add nothing, because the extended lines
                        // already close that gap.
                        if (oCurrentSegmentDesc.SimplifyAction == SimplifyDescription.SimplifyActions.ReplaceWithLine)
                        {
                            oShape.Segments.Add(this.CreateLineSegmentFromArc((clsShapeSegmentArc)oCurrentSegment));
                        }
                    }

                    oPreviousSegmentDesc = oCurrentSegmentDesc;
                }
                return oShape;
            }
        }

        /// <summary>
        /// Returns a copy reflected across the y axis: every x coordinate is negated and y is kept.
        /// Arc angles become π − angle, which maps the point at angle θ to its mirror, so an arc
        /// from 0 to π/2 becomes π to π/2. Lines keep their start and end order, so the outline
        /// runs in the opposite rotational sense and GetArea's sign flips. FaceNormalDirection is
        /// copied unchanged, and ShowInDrawings is not copied.
        /// </summary>
        public Shape2D GetMirroredShapeByXaxis()
        {
	        Shape2D oShape = new Shape2D();
	        oShape.AllowSimplify = this.AllowSimplify;
	        oShape.FaceNormalDirection = this.FaceNormalDirection;
	        oShape.ShowIn3D = this.ShowIn3D;
	        foreach (clsShapeSegment oSegment in this.Segments)
            {
                if (oSegment is clsShapeSegmentCircle)
		        {
                    clsShapeSegmentCircle oCircle = ((clsShapeSegmentCircle)oSegment).Clone();
			        oCircle.CenterPoint = new Point2D(-oCircle.CenterPoint.x, oCircle.CenterPoint.y);
			        oShape.Segments.Add((clsShapeSegment)oCircle);
		        }
                else if (oSegment is clsShapeSegmentLine)
		        {
                    clsShapeSegmentLine oLine = ((clsShapeSegmentLine)oSegment).Clone();
			        oLine.StartPoint = new Point2D(-oLine.StartPoint.x, oLine.StartPoint.y);
			        oLine.EndPoint = new Point2D(-oLine.EndPoint.x, oLine.EndPoint.y);
			        oShape.Segments.Add((clsShapeSegment)oLine);
		        }
                else if (oSegment is clsShapeSegmentArc)
                {
			        clsShapeSegmentArc oArc = (clsShapeSegmentArc)((clsShapeSegmentArc)oSegment).Clone();
			        oArc.CenterPoint = new Point2D(-oArc.CenterPoint.x, oArc.CenterPoint.y);
			        oArc.StartAngle = Math.PI - oArc.StartAngle;
			        oArc.EndAngle = Math.PI - oArc.EndAngle;
			        oShape.Segments.Add((clsShapeSegment)oArc);
		        }
	        }
	        return oShape;
        }

        /// <summary>
        /// Sums each segment's own GetLength, and segments of any other type add nothing. An empty
        /// shape gives 0.
        /// </summary>
        public double GetBoundaryLength()
        {
	        double dLength = 0;
            foreach (clsShapeSegment oSegment in this.Segments)
            {
                if (oSegment is clsShapeSegmentCircle)
		        {
                    dLength += ((clsShapeSegmentCircle)oSegment).GetLength();
		        }
                else if (oSegment is clsShapeSegmentLine)
		        {
                    dLength += ((clsShapeSegmentLine)oSegment).GetLength();
		        }
                else if (oSegment is clsShapeSegmentArc)
		        {
                    dLength += ((clsShapeSegmentArc)oSegment).GetLength();
		        }
	        }
	        return dLength;
        }

        /// <summary>
        /// Builds a parallel outline at distance dOffset. For an Outside shape the sign is flipped
        /// first, so with dOffset = 1 a circle of radius 5 becomes radius 4 and the copy is marked
        /// Inside, while an Inside shape gets radius 6 and is marked Outside. Each line moves
        /// sideways along its right-side perpendicular on its own, without trimming to meet its
        /// neighbours, and gets no Name. Counterclockwise arcs (StartAngle below EndAngle) add the
        /// offset to the radius, and clockwise arcs subtract it.
        /// </summary>
        public Shape2D GetOffsettedShape(double dOffset)
        {
	        List<clsShapeSegment> colSegments = new List<clsShapeSegment>();
            if (this.FaceNormalDirection == FaceNormalDirections.Outside)
            {
                dOffset = -dOffset;
            }
            for (int n = 0; n <= this.p_colSegments.Count - 1; n++)
            {
                clsShapeSegment oSegment = this.p_colSegments[n];
                if (oSegment is clsShapeSegmentCircle)
                {
                    clsShapeSegmentCircle oCircle = (clsShapeSegmentCircle)oSegment;
                    clsShapeSegmentCircle oNewCircle = new clsShapeSegmentCircle();
                    oNewCircle.CenterPoint = new Point2D(oCircle.CenterPoint.x, oCircle.CenterPoint.y);
                    oNewCircle.Radius = oCircle.Radius + dOffset;
                    oNewCircle.Name = oCircle.Name;
                    colSegments.Add((clsShapeSegment)oNewCircle);
                }
                else if (oSegment is clsShapeSegmentLine)
                {
                    clsShapeSegmentLine oLine = (clsShapeSegmentLine)oSegment;
                    Vector2D oVector = new Vector2D(oLine.EndPoint.x - oLine.StartPoint.x, oLine.EndPoint.y - oLine.StartPoint.y, true);
                    Vector2D oRightPerpendicular = oVector.GetRightSidePerpendicularVector();
                    clsShapeSegmentLine oNewLine = new clsShapeSegmentLine();
                    oNewLine.StartPoint = oLine.StartPoint + oRightPerpendicular * dOffset;
                    oNewLine.EndPoint = oLine.EndPoint + oRightPerpendicular * dOffset;
                    colSegments.Add((clsShapeSegment)oNewLine);
                }
                else if (oSegment is clsShapeSegmentArc)
                {
                    clsShapeSegmentArc oArc = (clsShapeSegmentArc)oSegment;
                    clsShapeSegmentArc oNewArc = new clsShapeSegmentArc();
                    oNewArc.CenterPoint = oArc.CenterPoint;
                    oNewArc.EndAngle = oArc.EndAngle;
                    oNewArc.Name = oArc.Name;
                    oNewArc.SmoothnessFactor = oArc.SmoothnessFactor;
                    oNewArc.StartAngle = oArc.StartAngle;
                    if(oArc.StartAngle < oArc.EndAngle)
                    {
                        oNewArc.Radius = oArc.Radius + dOffset;
                    }
                    else
                    {
                        oNewArc.Radius = oArc.Radius - dOffset;
                    }
                    colSegments.Add((clsShapeSegment)oNewArc);
                }
            }
            Shape2D oShape = new Shape2D();
            oShape.AllowSimplify = this.AllowSimplify;
            oShape.ShowIn3D = this.ShowIn3D;
            oShape.ShowInDrawings = this.ShowInDrawings;
            oShape.Segments = colSegments;

            if(this.FaceNormalDirection == FaceNormalDirections.Outside)
            {
                oShape.FaceNormalDirection = FaceNormalDirections.Inside;
            }
            else
            {
                oShape.FaceNormalDirection = FaceNormalDirections.Outside;
            }
            return oShape;
        }

        /// <summary>
        /// Fine is the full outline. GetSimplifiedShape builds reduced variants only for Coarse and
        /// Medium.
        /// </summary>
        public enum DisplayGeometryAccuracys
        {
            Coarse,
            Medium,
            Fine,
        }

        public enum FaceNormalDirections
        {
            Outside,
            Inside,
        }

        /// <summary>
        /// Four lines in counterclockwise order (Bottom, Right, Top, Left), each starting where the
        /// previous one ended, so GetArea returns +width·height. With bOriginAtCenter the corners
        /// are shifted by half the size, so width 4 and height 2 span (−2, −1) to (2, 1). Otherwise
        /// the lower-left corner sits at the origin. No Parameters are recorded.
        /// </summary>
        public static Shape2D CreateRectangularShape(double dWidth, double dHeight, bool bOriginAtCenter)
        {
            Shape2D oShape = new Shape2D();
            double dMiddleTranslationX = 0;
            double dMiddleTranslationY = 0;

            if (bOriginAtCenter)
            {
                dMiddleTranslationX = -dWidth / 2;
                dMiddleTranslationY = -dHeight / 2;
            }

            oShape.Segments.Add((clsShapeSegment)new clsShapeSegmentLine("Bottom", new Point2D(dMiddleTranslationX, dMiddleTranslationY), new Point2D(dWidth + dMiddleTranslationX, dMiddleTranslationY)));
            oShape.Segments.Add((clsShapeSegment)new clsShapeSegmentLine("Right", new Point2D(dWidth + dMiddleTranslationX, dMiddleTranslationY), new Point2D(dWidth + dMiddleTranslationX, dHeight + dMiddleTranslationY)));
            oShape.Segments.Add((clsShapeSegment)new clsShapeSegmentLine("Top", new Point2D(dWidth + dMiddleTranslationX, dHeight + dMiddleTranslationY), new Point2D(dMiddleTranslationX, dHeight + dMiddleTranslationY)));
            oShape.Segments.Add((clsShapeSegment)new clsShapeSegmentLine("Left", new Point2D(dMiddleTranslationX, dHeight + dMiddleTranslationY), new Point2D(dMiddleTranslationX, dMiddleTranslationY)));

            return oShape;
        }

        /// <summary>
        /// Builds a shape from a single arc and records twice the radius under both diameter keys.
        /// Because the segment is an arc rather than a circle, GetArea returns 0 for this shape.
        /// AllowSimplify is false.
        /// </summary>
        public static Shape2D CreateCircularShape(string sName, Point2D oCenterPoint, double dRadius, double dStartAngle, double dEndAngle, double dSmoothnessFactor, FaceNormalDirections oFaceNormalDirection)
        {
	        Shape2D oShape = new Shape2D();
	        oShape.Parameters.Add("FlatToFlatDiameter", 2 * dRadius);
	        oShape.Parameters.Add("PointToPointDiameter", 2 * dRadius);
	        clsShapeSegmentArc oArc = new clsShapeSegmentArc(sName, oCenterPoint, dRadius, dStartAngle, dEndAngle);
	        oArc.SmoothnessFactor = dSmoothnessFactor;
	        oShape.FaceNormalDirection = oFaceNormalDirection;
	        oShape.AllowSimplify = false;
	        oShape.Segments.Add((clsShapeSegment)oArc);
	        return oShape;
        }

        /// <summary>
        /// A full circle as a single circle segment, so Area, CenterOfGravity and
        /// SolveStiffnessProperties take their closed-form circle branches.
        /// </summary>
        public static Shape2D CreateCircleShape(string sName, Point2D oCenterPoint, double dRadius, double dSmoothnessFactor, FaceNormalDirections oFaceNormalDirection)
        {
	        Shape2D oShape = new Shape2D();
	        oShape.Parameters.Add("FlatToFlatDiameter", 2 * dRadius);
	        oShape.Parameters.Add("PointToPointDiameter", 2 * dRadius);
	        clsShapeSegmentCircle oCircle = new clsShapeSegmentCircle(sName, oCenterPoint, dRadius);
	        oCircle.SmoothnessFactor = dSmoothnessFactor;
	        oShape.FaceNormalDirection = oFaceNormalDirection;
	        oShape.AllowSimplify = false;
	        oShape.Segments.Add((clsShapeSegment)oCircle);
	        return oShape;
        }

        /// <summary>
        /// For Inscribed, dRadius is the centre-to-vertex distance. For Circumscribed, dRadius is
        /// the centre-to-side distance, which CreateRegularPolygon converts to the vertex distance.
        /// </summary>
        public enum PolygonRadiusDescription
        {
            Inscribed,
            Circumscribed
        }

        /// <summary>
        /// Builds an nSides polygon around oCenterPoint with one line per side. When dCornerRadius
        /// &gt; 0, each side is followed by a fillet arc at its end vertex. Vertices step
        /// counterclockwise by θ = 2π/nSides, and the last corner arc sits at the first vertex,
        /// closing the loop. The result allows simplification, so the coarse display variant
        /// replaces the fillets with sharp corners.
        /// </summary>
        public static Shape2D CreateRegularPolygon(string sName, Point2D oCenterPoint, int nSides, PolygonRadiusDescription oRadiusDescription, double dRadius, double dCornerRadius, bool bHasFlatSideCoincidentWithXAxis)
        {
	        Shape2D oShape = new Shape2D();
	        double dTheta = 2 * Math.PI / nSides;

	        if (oRadiusDescription == PolygonRadiusDescription.Circumscribed)
	        {
		        oShape.Parameters.Add("FlatToFlatDiameter", 2 * dRadius);
		        // From here on, dRadius is the vertex distance. A hexagon (θ = π/3) given 10
		        // records FlatToFlatDiameter 20 and continues with 10 / cos(π/6) ≈ 11.547.
		        dRadius = dRadius / Math.Cos(dTheta / 2);
            }

            double dThetaCorner = 0; 
            double dThetaHalfCorner = 0;

            double dCornerTangentCircleRadius = 0;

            double dFlattenCorrection = 0;

	        if (dCornerRadius > 0)
	        {
		        // dThetaCorner is half the interior angle, and dThetaHalfCorner is its complement,
		        // half the exterior angle; for a hexagon these are π/3 and π/6. With dCornerRadius
		        // 1, the fillet centre lies 1 / cos(π/6) ≈ 1.155 inside the vertex, and each side
		        // is shortened at both ends by the tangent length √(1.155² − 1) ≈ 0.577.
		        dThetaCorner = (nSides - 2) * Math.PI / nSides / 2;
		        dThetaHalfCorner = Math.PI / 2 - dThetaCorner;
		        dCornerTangentCircleRadius = dCornerRadius / Math.Cos(dThetaHalfCorner);
		        dFlattenCorrection = Math.Sqrt(Math.Pow(dCornerTangentCircleRadius,2) - Math.Pow((double)dCornerRadius,2));
	        }

            // The point-to-point value measures across the fillets' outermost points, which lie
            // dCornerRadius beyond centres placed dCornerTangentCircleRadius inside the vertices.
            // For the hexagon this is 2·(11.547 − 1.155 + 1) ≈ 22.78. Without fillets, both terms
            // are 0 and the value is twice the vertex distance.
            if (oRadiusDescription == PolygonRadiusDescription.Inscribed)
            {
                oShape.Parameters.Add("FlatToFlatDiameter", 2 * (dRadius * Math.Cos(dTheta / 2)));
                oShape.Parameters.Add("PointToPointDiameter", 2 * (dRadius - dCornerTangentCircleRadius + dCornerRadius));
            }
            else if (oRadiusDescription == PolygonRadiusDescription.Circumscribed)
            {
                oShape.Parameters.Add("PointToPointDiameter", 2 * (dRadius - dCornerTangentCircleRadius + dCornerRadius));
            }

            double dStartAngle = 0;

            // Shifting every vertex by half a step puts vertices at ±θ/2, so the positive x axis
            // meets the middle of a side instead of a vertex. For a square, the vertices land at
            // 45°, 135°, 225° and 315°, and every side is parallel to an axis.
            if (bHasFlatSideCoincidentWithXAxis)
            {
                dStartAngle = dTheta / 2;
            }

            // Side n runs from vertex n−1 to vertex n. Vertex nSides repeats vertex 0 one turn
            // later, so the last side closes the outline.
            for (int n = 1; n <= nSides; n++)
            {
                Point2D oPoint1 = new Point2D();
                oPoint1.x = oCenterPoint.x + Math.Cos(dStartAngle + dTheta * (n - 1)) * dRadius;
                oPoint1.y = oCenterPoint.y + Math.Sin(dStartAngle + dTheta * (n - 1)) * dRadius;
                Point2D oPoint2 = new Point2D();
                oPoint2.x = oCenterPoint.x + Math.Cos(dStartAngle + dTheta * n) * dRadius;
                oPoint2.y = oCenterPoint.y + Math.Sin(dStartAngle + dTheta * n) * dRadius;

                clsShapeSegmentArc oCornerArc = null;
		        if(dCornerRadius > 0)
		        {
			        // The fillet centre lies on the ray from oCenterPoint to the vertex, scaled from
			        // a unit vector and offset by oCenterPoint.
			        Point2D oCornerCircleCenter = oCenterPoint + new Vector2D(oCenterPoint, oPoint2, true) * (dRadius - dCornerTangentCircleRadius);
			        // The fillet is centred on the vertex direction and spans ±dThetaHalfCorner, a
			        // total of θ, which is the turn the outline makes at that corner.
			        double dCornerStartAngle = dStartAngle + dTheta * n - dThetaHalfCorner;
			        double dCornerEndAngle = dStartAngle + dTheta * n + dThetaHalfCorner;
			        oCornerArc = new clsShapeSegmentArc("Corner", oCornerCircleCenter, dCornerRadius, dCornerStartAngle, dCornerEndAngle);
		        }
                clsShapeSegmentLine oLine = new clsShapeSegmentLine();
		        if(dCornerRadius > 0)
		        {
			        // Both ends of the side move toward each other along its direction by the
			        // tangent length, so the side ends where the neighbouring fillets begin.
			        Vector2D oPointsVector = new Vector2D(oPoint1,oPoint2,true);
			        oPoint1.x = oPoint1.x + oPointsVector.i * dFlattenCorrection; 
			        oPoint1.y = oPoint1.y + oPointsVector.j * dFlattenCorrection;
			        oPoint2.x = oPoint2.x - oPointsVector.i * dFlattenCorrection; 
			        oPoint2.y = oPoint2.y - oPointsVector.j * dFlattenCorrection;
		        }
		        oLine.StartPoint = oPoint1;
		        oLine.EndPoint = oPoint2;
		        oShape.Segments.Add((clsShapeSegment)oLine);
		        // FlatSideWidth is the first side's length after shortening, which is the straight
		        // part between two fillets.
		        if(n == 1)
		        {
			        oShape.Parameters.Add("FlatSideWidth", oLine.GetLength());
		        }
		        if(oCornerArc != null)
		        {
			        oShape.Segments.Add((clsShapeSegment)oCornerArc);
		        }
	        }
            oShape.AllowSimplify = true;
            return oShape;
        }

        /// <summary>
        /// Rotates the outline with GetRotationMatrix(dAngle): points go through the matrix, and
        /// each arc keeps its span while its start angle moves by dAngle. Segments are rebuilt
        /// field by field, so only the fields set here survive. SmoothnessFactor is not copied,
        /// circles get no Name, and Parameters stays empty.
        /// </summary>
        public Shape2D GetRotatedShape(double dAngle)
        {
	        Shape2D oShape = new Shape2D();
	        oShape.AllowSimplify = this.AllowSimplify;
	        oShape.ShowIn3D = this.ShowIn3D;
	        oShape.ShowInDrawings = this.ShowInDrawings;
	        oShape.FaceNormalDirection = this.FaceNormalDirection;

	        clsMatrix2D oMatrix = clsMatrix2D.GetRotationMatrix(dAngle);
	        
            foreach (clsShapeSegment oSegment in this.Segments)
            {
                if(oSegment is clsShapeSegmentCircle)
		        {
			        clsShapeSegmentCircle oOldCircle = (clsShapeSegmentCircle)oSegment;
			        clsShapeSegmentCircle oNewCircle = new clsShapeSegmentCircle();
			        oNewCircle.CenterPoint = oMatrix * oOldCircle.CenterPoint;
			        oNewCircle.Radius = oOldCircle.Radius;
			        oShape.Segments.Add((clsShapeSegment)oNewCircle);
		        }
                else if(oSegment is clsShapeSegmentLine)
		        {
			        clsShapeSegmentLine oOldLine = (clsShapeSegmentLine)oSegment;
			        clsShapeSegmentLine oNewLine = new clsShapeSegmentLine();
			        oNewLine.Name = oSegment.Name;
			        oNewLine.StartPoint = oMatrix * oOldLine.StartPoint;
			        oNewLine.EndPoint = oMatrix * oOldLine.EndPoint;
			        oShape.Segments.Add((clsShapeSegment)oNewLine);
		        }
                else if(oSegment is clsShapeSegmentArc)
		        {
			        clsShapeSegmentArc oOldArc = (clsShapeSegmentArc)oSegment;
			        double dDeltaAngle = oOldArc.EndAngle - oOldArc.StartAngle;
			        clsShapeSegmentArc oNewArc = new clsShapeSegmentArc();
			        oNewArc.Name = oSegment.Name;
			        oNewArc.CenterPoint = oMatrix * oOldArc.CenterPoint;
			        oNewArc.StartAngle = oOldArc.StartAngle + dAngle;
			        oNewArc.EndAngle = oNewArc.StartAngle + dDeltaAngle;
			        oNewArc.Radius = oOldArc.Radius;
			        oShape.Segments.Add((clsShapeSegment)oNewArc);
		        }
	        }
	        return oShape;
        }

        /// <summary>
        /// Converts each segment into a drawing object moved by oTranslation, with a fixed line
        /// width (ScaleWidth false). Arcs that span a full turn within 0.00001 rad become circles.
        /// Other arcs get their angles ordered so that the start is the smaller, so a clockwise arc
        /// from π/2 to 0 is drawn as the sweep from 0 to π/2.
        /// </summary>
        public DrawingObjectDictionary AsDrawingPrimitives(Point2D oTranslation, double dLineWidth)
        {
            DrawingObjectDictionary oColDrawingPrimitives = new DrawingObjectDictionary();
            foreach (clsShapeSegment oSegment in this.Segments)
            {
                if (oSegment is clsShapeSegmentCircle)
                {
                    clsShapeSegmentCircle oCircle = (clsShapeSegmentCircle)oSegment;
                    DrawingCircle oPrimitiveCircle = new DrawingCircle();
                    oPrimitiveCircle.CenterPoint = oCircle.CenterPoint + oTranslation;
                    oPrimitiveCircle.Radius = oCircle.Radius;
                    oPrimitiveCircle.ScaleWidth = false;
                    oPrimitiveCircle.LineWidth = dLineWidth;
                    oColDrawingPrimitives.Add(oPrimitiveCircle);
                }
                else if (oSegment is clsShapeSegmentLine)
                {
                    clsShapeSegmentLine oLine = (clsShapeSegmentLine)oSegment;
                    DrawingLine oPrimitiveLine = new DrawingLine(oLine.StartPoint + oTranslation, oLine.EndPoint + oTranslation);
                    oPrimitiveLine.ScaleWidth = false;
                    oPrimitiveLine.LineWidth = dLineWidth;
                    oColDrawingPrimitives.Add(oPrimitiveLine);
                }
                else if (oSegment is clsShapeSegmentArc)
                {
                    clsShapeSegmentArc oArc = (clsShapeSegmentArc)oSegment;
                    if (clsAccuracy.IsEqual(Math.Abs(oArc.EndAngle - oArc.StartAngle), 2 * Math.PI, 0.00001))
                    {
                        DrawingCircle oCircle = new DrawingCircle();
                        oCircle.CenterPoint = oArc.CenterPoint + oTranslation;
                        oCircle.Radius = oArc.Radius;
                        oCircle.ScaleWidth = false;
                        oCircle.LineWidth = dLineWidth;
                        oColDrawingPrimitives.Add(oCircle);
                    }
                    else
                    {
                        DrawingArc oPrimitiveArc = new DrawingArc();
                        oPrimitiveArc.CenterPoint = oArc.CenterPoint + oTranslation;
                        if (oArc.StartAngle > oArc.EndAngle)
                        {
                            oPrimitiveArc.StartAngle = oArc.EndAngle;
                            oPrimitiveArc.EndAngle = oArc.StartAngle; ;
                        }
                        else
                        {
                            oPrimitiveArc.StartAngle = oArc.StartAngle;
                            oPrimitiveArc.EndAngle = oArc.EndAngle;
                        }
                        oPrimitiveArc.Radius = oArc.Radius;
                        oPrimitiveArc.ScaleWidth = false;
                        oPrimitiveArc.LineWidth = dLineWidth;
                        oColDrawingPrimitives.Add(oPrimitiveArc);
                    }
                }
            }
            return oColDrawingPrimitives;
        }

        /// <summary>
        /// No translation, and line width 1.
        /// </summary>
        public DrawingObjectDictionary AsDrawingPrimitives()
        {
	        return this.AsDrawingPrimitives(new Point2D(0,0),1);
        }

        /// <summary>
        /// Static, so one dictionary is shared by every Shape2D. It stays null until something
        /// assigns it, and XmlIgnore keeps XmlSerializer from writing it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public static Dictionary<string, Assembly> ShapeAssembliesCache { get; set; }
    }
}
