using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace VeldeVo.Drawing {

    /// <summary>
    /// A filled region bounded by one or more boundary paths and drawn with a line pattern;
    /// ConvertToCurves turns the pattern into clipped line segments.
    /// </summary>
    public class DrawingHatch : DrawingPrimitiveBase {

        #region [Private Data Members]

        private System.Windows.Media.Color? _oBgColor = null;

        #endregion

        #region [Public Data Members]

        /// <summary>
        /// Shared tolerance for comparing line parameters, spacing and dash lengths throughout the
        /// clipping code.
        /// </summary>
        public double EpsilonLength = 0.001;

        #endregion

        #region [Constructors]

        public DrawingHatch() {
            Paths = new List<DrawingHatchBoundaryPath>();
        }

        public DrawingHatch(DrawingHatchBoundaryPath path, DrawingHatchPattern pattern) {
            Paths = new List<DrawingHatchBoundaryPath>() { path };
            Pattern = pattern;
        }

        public DrawingHatch(ICollection<DrawingHatchBoundaryPath> paths, DrawingHatchPattern pattern) {
            // The collection is stored by reference, so a null argument leaves Paths null and the
            // enumerating methods will throw.
            Paths = paths;
            Pattern = pattern;
        }

        #endregion

        #region [Public Properties]

        public ICollection<DrawingHatchBoundaryPath> Paths {
            get;
        } = new List<DrawingHatchBoundaryPath>();

        public DrawingHatchPattern Pattern {
            get;
            set;
        }

        public System.Windows.Media.Color? BgColor {
            get {
                return _oBgColor;
            }
            set {
                _oBgColor = value;
            }
        }

        #endregion

        #region [Public Methods]

        /// <summary>
        /// Checks if hatch is valid
        /// </summary>
        /// <returns>Hatch validity flag</returns>
        public bool IsValid() {
            // A hatch needs at least one boundary path and a pattern before it can be converted.
            if (this.Paths != null && this.Paths.Count > 0 && this.Pattern != null)
                return true;

            return false;
        }

        /// <summary>
        /// Extents always use scale 1.0; when outerPathsOnly is set, holes are ignored. Returns
        /// false when the box has zero width or height, including when there are no edges.
        /// </summary>
        public bool GetExtents(out Point2D min, out Point2D max, bool outerPathsOnly = false) {
            // Starts from float limits so that the first edge always replaces both corners.
            min = new Point2D(float.MaxValue, float.MaxValue);
            max = new Point2D(float.MinValue, float.MinValue);

            foreach (DrawingHatchBoundaryPath path in this.Paths) {
                if (outerPathsOnly && !path.Outer)
                    continue;

                foreach (DrawingPrimitiveBase primitive in path.Edges) {
                    double minX = primitive.GetMinX(1.0);
                    double minY = primitive.GetMinY(1.0);
                    double maxX = primitive.GetMaxX(1.0);
                    double maxY = primitive.GetMaxY(1.0);

                    if (minX < min.m_x) {
                        min.m_x = minX;
                    }
                    if (minY < min.m_y) {
                        min.m_y = minY;
                    }
                    if (maxX > max.m_x) {
                        max.m_x = maxX;
                    }
                    if (maxY > max.m_y) {
                        max.m_y = maxY;
                    }
                }
            }

            return min.x < max.x && min.y < max.y;
        }

        public override double GetMinX(double dScaleFactor) {
            double min = float.MaxValue;

            foreach (DrawingHatchBoundaryPath path in this.Paths) {
                foreach (DrawingPrimitiveBase primitive in path.Edges) {
                    double minX = primitive.GetMinX(dScaleFactor);

                    if (minX < min) {
                        min = minX;
                    }
                }
            }

            // When there are no edges the value stays at its start, so the base class extent is
            // used.
            if (min == float.MaxValue) {
                return base.GetMinX(dScaleFactor);
            }

            return min;
        }

        public override double GetMaxX(double dScaleFactor) {
            double max = float.MinValue;

            foreach (DrawingHatchBoundaryPath path in this.Paths) {
                foreach (DrawingPrimitiveBase primitive in path.Edges) {
                    double maxX = primitive.GetMaxX(dScaleFactor);

                    if (maxX > max) {
                        max = maxX;
                    }
                }
            }

            if (max == float.MinValue) {
                return base.GetMaxX(dScaleFactor);
            }

            return max;
        }

        public override double GetMinY(double dScaleFactor) {
            double min = float.MaxValue;

            foreach (DrawingHatchBoundaryPath path in this.Paths) {
                foreach (DrawingPrimitiveBase primitive in path.Edges) {
                    double minY = primitive.GetMinY(dScaleFactor);

                    if (minY < min) {
                        min = minY;
                    }
                }
            }

            if (min == float.MaxValue) {
                return base.GetMinY(dScaleFactor);
            }

            return min;
        }

        public override double GetMaxY(double dScaleFactor) {
            double max = float.MinValue;

            foreach (DrawingHatchBoundaryPath path in this.Paths) {
                foreach (DrawingPrimitiveBase primitive in path.Edges) {
                    double maxY = primitive.GetMaxY(dScaleFactor);

                    if (maxY > max) {
                        max = maxY;
                    }
                }
            }

            if (max == float.MinValue) {
                return base.GetMaxY(dScaleFactor);
            }

            return max;
        }

        public override void Translate(Vector2D translation) {

            foreach (DrawingHatchBoundaryPath path in Paths) {
                foreach (DrawingPrimitiveBase primitive in path.Edges) {
                    primitive.Translate(translation);
                }
            }
        }

        /// <summary>
        /// Converts the hatch pattern into line segments clipped by the boundary paths.
        /// </summary>
        /// <returns>Null in case of fail.</returns>
        public IList<DrawingPrimitiveBase> ConvertToCurves() {
            var result = new List<DrawingPrimitiveBase>();

            Point2D min, max;

            // Without a box of positive size there is nothing to hatch, so null is returned.
            if (!this.GetExtents(out min, out max))
                return null;

            Point2D center = new Point2D((min.x + max.x) / 2.0, (min.y + max.y) / 2.0);

            // Radius is the full diagonal of the extents, so a circle of this radius around the
            // center covers the whole box with room to spare.
            double radius = (max - min).Length();

            Point2D outerMin, outerMax;

            // Pattern origins are measured from the lower-left corner of the outer paths only, so
            // holes do not shift the pattern.
            if (!this.GetExtents(out outerMin, out outerMax, true))
                return null;

            // Iterate over basic pattern lines
            foreach (DrawingHatchPatternLineDefinition lineDefinition in Pattern.LineDefinitions) {
                Vector2D rotateOrigin = new Vector2D(1, 0);
                rotateOrigin.rotateBy(lineDefinition.Angle * Math.PI / 180.0);
                // Lines run along rotateOrigin; successive parallel lines are stepped along this
                // perpendicular by dy and shifted along the line by dx.
                Vector2D unitOrthoVector = rotateOrigin.GetLeftSidePerpendicularVector();

                double dy = lineDefinition.Delta.j;
                double dx = lineDefinition.Delta.i;

                // A near-zero perpendicular spacing would give unbounded line counts, so such
                // definitions are skipped.
                if (Math.Abs(dy) < EpsilonLength)
                    continue;

                // pattern period
                double period = lineDefinition.DashPatternLength();

                // Half-length of the sampled band, slightly above half the diagonal, so that lines
                // reaching past the center in both directions span the box.
                double patternLen = 0.55 * radius;

                // base point of pattern
                Point2D b = outerMin + lineDefinition.Origin.AsPoint2D();

                // Signed distance of the base point from the line through the center, used to move
                // the first sampled line outside the band.
                double leftHandOffset = DrawingTools.SignedDistanceOfPointToLine(b, unitOrthoVector * dy, center, rotateOrigin);

                // coefficient of skipping unused pattern lines
                int K0 = ((int)Math.Floor((patternLen - leftHandOffset) / Math.Abs(dy))) + 2;

                // move base point of parallel pattern lines to the lower-left part of expanded extent rectangle
                b -= rotateOrigin * K0 * dx;
                // Stepping back by K0 whole steps keeps the pattern phase, because each line is
                // offset by the same dx and dy.
                b -= unitOrthoVector * K0 * dy;

                // Count of lines for sampling
                int K1 = ((int)Math.Ceiling(2.0 * patternLen / Math.Abs(dy))) + 4;

                if (period > EpsilonLength) { // pattern is dash-dot
                    // Iterate over parallel pattern lines
                    for (int i = 0; i < K1; ++i) {
                        // Base point of the i-th pattern line
                        Point2D currBase = b + rotateOrigin * i * dx + unitOrthoVector * i * dy;

                        // offset along the i-th pattern line to the end of last dot/dash,
                        // located at the line before extent rectangle
                        double offset = Math.Floor((DrawingTools.SignedDistanceOfPointToLine(currBase, rotateOrigin, center, unitOrthoVector) - patternLen) / period) * period - period;

                        currBase += rotateOrigin * offset;

                        // The length covers the band on both sides plus two periods of slack, so
                        // the dashes reach past the boundary.
                        Point2D end = currBase + rotateOrigin * (4.0 * patternLen + 2.0 * period);

                        // store checked sub-lines corresponding to ON-pattern
                        IList<DrawingLine> lall = DivideIntoVisibleParts(new DrawingLine(currBase, end), lineDefinition.DashPattern);

                        if (lall != null && lall.Count > 0) {
                            result.AddRange(lall);
                        }
                    }
                }
                else {
                    // line pattern is a continuous line.
                    double offset = DrawingTools.SignedDistanceOfPointToLine(b, rotateOrigin, center, unitOrthoVector) - patternLen;

                    // Iterate over parallel pattern lines
                    for (int i = 0; i < 2 * K1; ++i) {
                        // Base point of the i-th pattern line
                        Point2D currBase = b + rotateOrigin * offset + unitOrthoVector * i * dy;

                        Point2D end = currBase + rotateOrigin * 4.0 * patternLen;

                        // store checked ON-pattern line itself
                        IList<DrawingLine> lall = DivideIntoVisibleParts(new DrawingLine(currBase, end), null);

                        if (lall != null && lall.Count > 0) {
                            result.AddRange(lall);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns sorted parameters along the line where it crosses the boundaries, with vertex
        /// hits and extra crossings removed, so that consecutive pairs bound the inside spans.
        /// </summary>
        public List<double> CheckIntersections(DrawingLine line) {
            List<Intersection> isecs = new List<Intersection>();

            foreach (DrawingHatchBoundaryPath path in this.Paths) {

                bool pathType = path.Outer;

                foreach (DrawingPrimitiveBase curve in path.Edges) {
                    DrawingTools.IntersectionResult result = DrawingTools.CalcIntersection((DrawingPrimitiveBase)line, curve);

                    // save intersections on infinite-lines
                    if (result.Type == DrawingTools.IntersectionResult.IntersectionType.FINITE) {
                        for (int i = 0; i < result.ParametersCurveA.Count; i++) {
                            Intersection t = new Intersection();
                            t.param = result.ParametersCurveA[i];
                            t.outerLoop = pathType;
                            t.point = result.Points[i];
                            t.curve = curve;
                            t.path = path;
                            isecs.Add(t);
                        }
                    }
                }
            }

            // Parameters within EpsilonLength count as equal, and then outer-loop hits sort first.
            // This comparer is not strictly transitive for chains of near values.
            isecs.Sort((x, y) => {
                if (x.param < y.param - EpsilonLength) {
                    return -1;
                }
                else if (x.param > y.param + EpsilonLength) {
                    return 1;
                }
                else {
                    if (x.outerLoop != y.outerLoop) {
                        return x.outerLoop ? -1 : 1;
                    }
                    else {
                        return 0;
                    }
                }
            });

            // remove diagonal intersections
            for (int i = 0; i < isecs.Count - 1; ++i) {
                Intersection cur = isecs[i];
                Intersection next = isecs[i + 1];

                if (cur == null || next == null)
                    continue;

                // Two hits at the same parameter on the same path usually mean the line passes
                // through a shared vertex of two edges.
                if (Math.Abs(cur.param - next.param) < EpsilonLength && cur.path == next.path) {

                    // Intersection here may be a vertex of polyline (e.g. LWPOLYLINE in DXF).
                    // If cur and next are different DrawingLines, we should remove both of them.

                    DrawingLine curLine = cur.curve as DrawingLine;
                    DrawingLine nextLine = next.curve as DrawingLine;

                    if (curLine != null && nextLine != null) {

                        Point2D ipoint = cur.point;

                        // Takes the far end of each edge, so each vector points away from the
                        // shared vertex.
                        Point2D curDelta = (curLine.StartPoint.distanceTo(ipoint) > curLine.EndPoint.distanceTo(ipoint)) ? curLine.StartPoint : curLine.EndPoint;
                        Point2D nextDelta = (nextLine.StartPoint.distanceTo(ipoint) > nextLine.EndPoint.distanceTo(ipoint)) ? nextLine.StartPoint : nextLine.EndPoint;

                        Vector2D normDir = new Vector2D(line.EndPoint, line.StartPoint).Normal();

                        Vector2D vA = new Vector2D(ipoint, curDelta);
                        Vector2D vB = new Vector2D(ipoint, nextDelta);

                        double vpA = normDir.CrossProduct(vA);
                        double vpB = normDir.CrossProduct(vB);

                        isecs[i] = null;

                        // When both edges lie on the same side of the line, it only touches the
                        // vertex and both hits are dropped. When they lie on opposite sides, one
                        // hit is kept as a real crossing.
                        if (vpA * vpB > 0) {// same sign of pseudoscalar product (counterclockwise vs clockwise)
                            isecs[i + 1] = null;
                        }
                    }
                }
            }

            bool parity = false; // current parity of intersections to get the boundary of hatching region
            bool state = false; // state of hatching boundary; initially beyond the region

            // clear weird intersections; mark excess intersections by negative parameter
            int tmp0 = -1; // used for restoring state of hatching boundary from outer loop
            int tmp1 = -1; // used for managing extra boundary intersections
            for (int i = 0; i < isecs.Count; ++i) {
                Intersection cur = isecs[i];

                if (cur == null)
                    continue;

                if (cur.outerLoop) { // intersected boundary of outer loop
                    // Reaching an outer boundary while parity is set but the line is outside means
                    // the earlier checkpoint can be moved to this parameter.
                    if (parity && !state) {
                        // checkpoint is generated here unconditionally!

                        if (isecs[tmp0] != null) {
                            // A) region is partially clipped

                            // Validate _previous_ checkpoint by additional points from outer part.
                            isecs[tmp0].param = cur.param;
                        }
                    }

                    state = !state;

                    if (!state) { // if we came to the region then we can't go beyond its boundary
                        tmp1 = i; // remember point position, we will need it for C case
                    }
                    else {
                        tmp1 = -1;
                    }
                }
                else { // intersected outer boundary of extent-sized rectangle
                    if (parity && !state) {
                        // B) region is fully clipped

                        if (tmp1 > -1 && tmp1 > tmp0 && isecs[i] != null && isecs[tmp1] != null) {
                            // 1) the shortest path outside the region has been computed. Copy point there.
                            isecs[i].param = isecs[tmp1].param;
                        }
                        else {
                            // 2) need to drop this intersection with extent-sized box beyond the hatching path contour
                            //  and its paired boundary counterpart as well if it stays in the buffer
                            isecs[i] = null;
                            // Checks the index before use, since tmp0 is -1 before any checkpoint
                            // is set.
                            if (tmp0 > -1)
                                isecs[tmp0] = null;
                        }
                    }

                    parity = !parity;

                    // Memorize state to restore it at next outer loop intersection
                    if (parity) {
                        tmp0 = i;
                    }
                    else { // Cleanup furthermore
                        int k = i;

                        // A checkpoint pair that closed at the same parameter encloses nothing, so
                        // both hits are dropped.
                        if (tmp0 > -1 && isecs[tmp0] != null && isecs[k] != null && Math.Abs(isecs[tmp0].param - isecs[k].param) < EpsilonLength) {
                            isecs[tmp0] = isecs[k] = null;
                        }

                        tmp0 = -1;
                    }
                }
            }

            List<double> intersectionParams = new List<double>(isecs.Count);

            foreach (Intersection isec in isecs) {
                if (isec != null)
                    intersectionParams.Add(isec.param);
            }

            return intersectionParams;
        }

        #endregion

        #region [Private Methods]

        private IList<DrawingLine> DivideIntoVisibleParts(DrawingLine line, List<double> dashPattern) {
            // Returns null when the line misses every boundary, and callers treat null the same as
            // an empty list.
            List<double> isecParams = CheckIntersections(line);

            if (isecParams.Count == 0)
                return null;

            IList<DrawingLine> visiblePatternLines = new List<DrawingLine>();
            List<double> extraIsecParams = new List<double>();

            // Check if line crosses only the vertex of hatching boundary
            List<double>[] cleanIsecs = new List<double>[2];

            for (int i = 0; i < isecParams.Count; ++i) {
                // Wraps around so the last parameter is also compared with the first.
                int j = (i + 1) % isecParams.Count;

                if (Math.Abs(isecParams[i] - isecParams[j]) < EpsilonLength) {
                    double offset = 10 * EpsilonLength;

                    if (cleanIsecs[0] == null) {
                        Vector2D u = line.EndPoint - line.StartPoint;
                        // Offset lines are built on both sides at a distance of 10*EpsilonLength,
                        // once per call, so that the local crossing count can be probed.
                        u = u.Normal().GetLeftSidePerpendicularVector() * offset;

                        cleanIsecs[0] = CheckIntersections(new DrawingLine(line.StartPoint - u, line.EndPoint - u));
                        cleanIsecs[1] = CheckIntersections(new DrawingLine(line.StartPoint + u, line.EndPoint + u));
                    }

                    double p = isecParams[i];

                    // Points are singular if they are single (or absent) on clean lines for both sides
                    bool isSingular = false;

                    for (int l = 0; l < 2 && !isSingular; ++l) {
                        int n = 0;

                        foreach (double param in cleanIsecs[l]) {
                            // A hit on a probe line counts when it lies within 100*EpsilonLength
                            // of the doubled parameter.
                            if (Math.Abs(param - p) < offset * 10) {
                                ++n;
                            }
                        }

                        // A real crossing shows exactly one hit on each probe line; any other
                        // count marks the doubled point as a vertex touch to drop.
                        if (n != 1)
                            isSingular = true;
                    }

                    if (isSingular)
                        extraIsecParams.Add(p);
                }
            }

            // remove extra intersections
            for (int i = 0; i < isecParams.Count;) {
                // Index i does not advance after a removal, so the element that moves into slot i
                // is checked next.
                if (extraIsecParams.Exists(x => { return Math.Abs(x - isecParams[i]) < EpsilonLength; })) {
                    isecParams.RemoveAt(i); // current extra intersection
                }
                else {
                    // Uses a wrap-around comparison, so a first and last parameter that are nearly
                    // equal also collapse into one.
                    int next = (i + 1) % isecParams.Count;

                    if (Math.Abs(isecParams[i] - isecParams[next]) < EpsilonLength) {
                        isecParams.RemoveAt(next); // doubled intersection
                    }
                    else {
                        ++i;
                    }
                }
            }

            // split intersections into pairs (i; i+1) and try to make a visible segment between them
            double patternLen = 0.0;

            if (dashPattern != null) {
                // Negative entries are gaps, so the period is the sum of absolute lengths.
                dashPattern.ForEach(x => { patternLen += Math.Abs(x); });
            }

            // Pairs run from an entry crossing to an exit crossing; an odd last parameter is
            // ignored.
            for (int i = 0; i < isecParams.Count - 1; i += 2) {
                double params0 = isecParams[i];
                double params1 = isecParams[i + 1];

                if (patternLen > EpsilonLength) { // pattern is complex line

                    // Find pattern period offset: dash and dot may be split between points.
                    // Source point is initially reduced by period offset somehow.
                    double patternStart = Math.Floor(params0 / patternLen) * patternLen;

                    // subsegment index - must be cycled w.r.t. pattern length
                    int offsetIndex = 0;

                    double nextSegment;

                    // Analyze border of period and determine if dash or dot
                    for (; patternStart < params1 - EpsilonLength; patternStart = nextSegment) {
                        double patLen = dashPattern[offsetIndex % dashPattern.Count];
                        nextSegment = patternStart + Math.Abs(patLen);

                        // A non-negative length is drawn, with zero as a dot; a segment is used
                        // only if it overlaps the span.
                        if (patLen >= 0 && nextSegment > params0 + EpsilonLength && patternStart < params1 - EpsilonLength) {
                            // Crop visible segment for hatched boundary interior
                            double cut_startParam = Math.Max(patternStart, params0);
                            double cut_endParam = Math.Min(nextSegment, params1);

                            // A dot or a sliver is widened to EpsilonLength so that a
                            // non-degenerate line is emitted.
                            if (Math.Abs(cut_endParam - cut_startParam) < EpsilonLength) {
                                // no sense to make a single point segment
                                cut_endParam = cut_startParam + EpsilonLength;
                            }

                            DrawingLine segment = DrawingTools.CropLine(line, cut_startParam, cut_endParam);
                            visiblePatternLines.Add(segment);
                        }

                        ++offsetIndex;
                    }

                }
                else { // one-dot pattern is a straight line
                    DrawingLine segment = DrawingTools.CropLine(line, params0, params1);
                    visiblePatternLines.Add(segment);
                }
            }

            return visiblePatternLines;
        }

        #endregion

        #region [Private Classes,Types]

        class Intersection {
            public double param;
            public bool outerLoop;
            public Point2D point;
            public DrawingPrimitiveBase curve;
            public DrawingHatchBoundaryPath path;
        }

        #endregion
    }

}
