/*
 * Models one closed hatch boundary as a list of edges plus an Outer flag, and reshapes such
 * boundaries so that inner paths can be cut against outer ones. Paths are built from points, from
 * edges or from other paths, and GetExtents gives their bounding box. CutBiggerInnerPaths drives
 * the cutting. It splits each path into connected groups with SplitSeparated and then orders and
 * orients each group with Normalize. Each outer path then cuts each inner one through CutPath and
 * AppendSegments, which replace the inner paths' edges. The reshaping methods accept only
 * DrawingLine edges, and they change shared edge objects in place.
 */
using System;
using System.Linq;
using System.Collections.Generic;


namespace VeldeVo.Drawing
{
    public class DrawingHatchBoundaryPath
    {
        /// <summary>
        /// Edges in boundary order. The setter is private, so only Normalize and CutPath replace
        /// the whole list, but any caller can still add to or change the list it gets back.
        /// </summary>
        public List<DrawingPrimitiveBase> Edges { get; private set; } = new List<DrawingPrimitiveBase>();

        /// <summary>
        /// A path made with no arguments counts as outer and starts with no edges.
        /// </summary>
        public DrawingHatchBoundaryPath()
        {
            this.Outer = true;
        }

        public DrawingHatchBoundaryPath(bool outer)
        {
            this.Outer = outer;
        }

        /// <summary>
        /// Closes the polygon: each point is joined to the next and the last one back to the first,
        /// so three points give three lines (p0-p1, p1-p2, p2-p0). One point gives a single
        /// zero-length line, and an empty list gives no edges.
        /// </summary>
        public DrawingHatchBoundaryPath(List<Point2D> points, bool outer = true)
        {
            this.Outer = outer;

            for (int _point = 0; _point < points.Count; _point++)
            {
                this.Edges.Add(new DrawingLine(points[_point], points[(_point + 1) % points.Count]));
            }
        }

        /// <summary>
        /// Adds the given edge objects themselves, not copies. Later in-place changes, such as the
        /// reversals in Normalize, therefore also show in the caller's edges.
        /// </summary>
        public DrawingHatchBoundaryPath(ICollection<DrawingPrimitiveBase> edges, bool outer = true) 
        {
            this.Outer = outer;

            foreach (DrawingPrimitiveBase edge in edges)
            {
                this.Edges.Add(edge);
            }
        }

        /// <summary>
        /// Joins the edges of all given paths in collection order and takes Outer from the first
        /// one. For an empty collection the path has no edges and Outer keeps its default of false.
        /// </summary>
        public DrawingHatchBoundaryPath(ICollection<DrawingHatchBoundaryPath> paths)
        {
            if (paths.Count > 0)
            {
                this.Outer = paths.First().Outer;

                foreach (DrawingHatchBoundaryPath _path in paths)
                {
                    foreach (DrawingPrimitiveBase edge in _path.Edges)
                    {
                        this.Edges.Add(edge);
                    }
                }
            }
        }

        /// <summary>
        /// Deep copy for paths made only of lines: each edge gets new start and end points, so
        /// changing the copy leaves this path alone. Any other edge type throws.
        /// </summary>
        public DrawingHatchBoundaryPath Clone()
        {
            DrawingHatchBoundaryPath copy = new DrawingHatchBoundaryPath(this.Outer);

            foreach (DrawingPrimitiveBase edge in this.Edges)
            {
                if(edge as DrawingLine == null)
                    throw new Exception("DrawingHatchBoundaryPath is not implemented for edge of type " + edge.GetType().ToString());
                Point2D p0 = ((DrawingLine)edge).StartPoint;
                Point2D p1 = ((DrawingLine)edge).EndPoint;
                copy.Edges.Add(new DrawingLine(new Point2D(p0.m_x, p0.m_y), new Point2D(p1.m_x, p1.m_y)));
            }

            return copy;
        }

        public bool Outer { get; set; }

        /// <summary>
        /// Bounding box over all edges, built from each edge's GetMinX, GetMinY, GetMaxX and
        /// GetMaxY called with 1.0. The box starts inverted at plus and minus Single.MaxValue. The
        /// result is true only when the box has positive width and height, so an empty path, or one
        /// lying on a single horizontal or vertical line, gives false.
        /// </summary>
        public bool GetExtents(out Point2D min, out Point2D max)
        {
            min = new Point2D(Single.MaxValue, Single.MaxValue);
            max = new Point2D(-Single.MaxValue, -Single.MaxValue);

            foreach (DrawingPrimitiveBase edge in this.Edges)
            {
                double minX = edge.GetMinX(1.0);
                double minY = edge.GetMinY(1.0);

                double maxX = edge.GetMaxX(1.0);
                double maxY = edge.GetMaxY(1.0);

                if (minX < min.m_x)
                    min.m_x = minX;

                if (minY < min.m_y)
                    min.m_y = minY;

                if (maxX > max.m_x)
                    max.m_x = maxX;

                if (maxY > max.m_y)
                    max.m_y = maxY;
            }

            return min.x < max.x && min.y < max.y;
        }

        /// <summary>
        /// Check if path doesn't have separated edges. If there are some, create additional paths.
        /// </summary>
        /// <param name="split">Additional sepparated paths. Current path is always added to output collection.</param>
        /// <returns></returns>
        private bool SplitSeparated(List<DrawingHatchBoundaryPath> split)
        {
            // Akceptujeme pouze cesty, ktere jsou udelane pouze z usecek
            foreach (DrawingPrimitiveBase edge in Edges)
            {
                if (edge as DrawingLine == null)
                {
                    return false;
                }
            }

            // The hatch is used here only for its EpsilonLength, the distance under which two edge
            // ends count as joined.
            DrawingHatch dummyHatchForGettingEpsilonLength = new DrawingHatch(this, null);
            List<List<DrawingLine>> splitEdges = new List<List<DrawingLine>>();

            // Radime hrany do (separovanych) vrstev, pokud konci bodem hrana v teto vrstve, pridava se do teto vrstvy
            foreach (DrawingLine edge in Edges)
            {
                // Each edge goes into the first group that already has an edge with an end within
                // tolerance. Any further groups the edge also touches are merged into that group.
                bool addedToLayer = false;
                List<DrawingLine> targetLayer = null;
                for (int layerIdx = 0; layerIdx < splitEdges.Count; layerIdx++)
                {
                    List<DrawingLine> edgeLayer = splitEdges[layerIdx];
                    foreach (DrawingLine layerEdge in edgeLayer)
                    {
                        if (layerEdge.StartPoint.distanceTo(edge.StartPoint) < dummyHatchForGettingEpsilonLength.EpsilonLength || layerEdge.StartPoint.distanceTo(edge.EndPoint) < dummyHatchForGettingEpsilonLength.EpsilonLength ||
                            layerEdge.EndPoint.distanceTo(edge.StartPoint) < dummyHatchForGettingEpsilonLength.EpsilonLength || layerEdge.EndPoint.distanceTo(edge.EndPoint) < dummyHatchForGettingEpsilonLength.EpsilonLength)
                        {
                            if (targetLayer == null)
                            {
                                edgeLayer.Add(edge);
                                targetLayer = edgeLayer;
                            }
                            else
                            {
                                // The edge already sits in targetLayer, and this later group
                                // touches it too, so the group is moved into targetLayer and
                                // removed. layerIdx steps back so that the group sliding into this
                                // index is not skipped. Example: edges A and B start in separate
                                // groups, and an edge C touching both leaves one group A, C, B.
                                targetLayer.AddRange(edgeLayer);
                                splitEdges.RemoveAt(layerIdx);
                                layerIdx--;
                            }
                            addedToLayer = true;
                            break;
                        }
                    }
                }
                if (!addedToLayer)
                {
                    List<DrawingLine> newEdgeLayer = new List<DrawingLine>();
                    newEdgeLayer.Add(edge);
                    splitEdges.Add(newEdgeLayer);
                }
            }

            // With more than one group, each group becomes a new path with this path's Outer flag,
            // and the new paths share the same edge objects. With one group, or none for an empty
            // path, this path itself is returned unchanged. The result is true whenever all edges
            // are lines.
            if (splitEdges.Count > 1)
            {
                foreach (List<DrawingLine> edgeLayer in splitEdges)
                {
                    DrawingHatchBoundaryPath pathLayer = new DrawingHatchBoundaryPath(this.Outer);
                    foreach (DrawingLine edge in edgeLayer)
                    {
                        pathLayer.Edges.Add(edge);
                    }
                    split.Add(pathLayer);
                }
            }
            else
            {
                split.Add(this);
            }

            return true;
        }

        /// <summary>
        /// Order path edges, each successive edge must start from the end of previous one.
        /// </summary>
        /// <returns></returns>
        private bool Normalize()
        {
            // Needs at least three edges, all of them lines. Otherwise the path is left untouched
            // and false is returned.
            if (this.Edges.Count < 3)
                return false;

            foreach (DrawingPrimitiveBase edge in this.Edges)
            {
                if (edge as DrawingLine == null) return false;
            }

            // proces normalizacie
            List<DrawingPrimitiveBase> chainedEdges = new List<DrawingPrimitiveBase>();

            // pridavanie hran cesty do adresara nenormalizovanych hran
            List<DrawingPrimitiveBase> unassignedEdges = new List<DrawingPrimitiveBase>(this.Edges);

            // vlozenie prvej hrany do adresara normalizovanych hran
            chainedEdges.Add(unassignedEdges[0]);
            // Slots are set to null rather than removed, so indexes in unassignedEdges stay
            // aligned with this.Edges, whose count bounds the search loop.
            unassignedEdges[0] = null;

            bool assignedNextEdge = false;

            // Greedy chaining. Each pass picks, among the unassigned edges, the one whose start or
            // end lies nearest the end of the last chained edge, and flips it when its end is the
            // nearer one. No tolerance is applied, so a gap of any size is accepted, and the loop
            // stops once every edge is chained. Example: after a line ending at (1,0), a line
            // (1,1)-(1,0) is nearer by its end and is stored as (1,0)-(1,1).
            do {
                assignedNextEdge = false;
                int minGapIdx = -1;
                bool reverseOrder = false;
                double minGapToNext = Single.MaxValue;

                for (int endGapIdx = 0; endGapIdx < this.Edges.Count; endGapIdx ++)
                {
                    DrawingLine unassignedEdge = (DrawingLine)unassignedEdges[endGapIdx];
                    if(unassignedEdge != null)
                    {
                        double endToNextEnd = ((DrawingLine)chainedEdges.Last()).EndPoint.distanceTo(unassignedEdge.StartPoint);
                        double endToNextStart = ((DrawingLine)chainedEdges.Last()).EndPoint.distanceTo(unassignedEdge.EndPoint);

                        if (endToNextStart < endToNextEnd && endToNextStart < minGapToNext)
                        {
                            // gap is smaller by reversing the new edge
                            minGapToNext = endToNextStart;
                            minGapIdx = endGapIdx;
                            reverseOrder = true;
                            assignedNextEdge = true;
                        }
                        else if (endToNextEnd < minGapToNext)
                        {
                            // gap is smaller if we keep the order direction
                            minGapToNext = endToNextEnd;
                            minGapIdx = endGapIdx;
                            reverseOrder = false;
                            assignedNextEdge = true;
                        }
                    }
                }

                if (assignedNextEdge)
                {
                    DrawingLine edgeToAssign = (DrawingLine)unassignedEdges[minGapIdx];
                    if (reverseOrder)
                    {
                        // The swap changes the shared edge object itself, so everyone holding that
                        // edge sees the flipped direction.
                        Point2D tmpP = edgeToAssign.EndPoint;
                        edgeToAssign.EndPoint = edgeToAssign.StartPoint;
                        edgeToAssign.StartPoint = tmpP;
                    }
                    chainedEdges.Add(edgeToAssign);
                    unassignedEdges[minGapIdx] = null;
                }

            } while (assignedNextEdge);

            this.Edges = chainedEdges;

            double maxDistanceInPath = 0;

            Point2D extentsMin, extentsMax;
            // A degenerate box, with all edges on one horizontal or vertical line, ends here with
            // false after the edges have already been reordered.
            if(!GetExtents(out extentsMin, out extentsMax))
            {
                return false;
            }
            // The box diagonal bounds the distance between any two points of the path.
            maxDistanceInPath = extentsMin.distanceTo(extentsMax);
            DrawingHatch dummyHatchForGettingEpsilonLength = new DrawingHatch(this, null);

            // Determination of the boundary edge order
            DrawingLine outerBoundaryFirstEdge = (DrawingLine)this.Edges[0];

            // Orientation test: a ray leaves from beside the first edge's start toward its right
            // side. It starts 5 × EpsilonLength off the edge so the first edge itself is not hit,
            // and runs 1.3 × the diagonal so its far end lies outside the path. An odd number of
            // crossings, as counted by the hatch built on this path, means the right side faces
            // inside. An even count flips every edge and reverses the list, so afterwards the
            // right side faces inside.
            Vector2D directionToHatchOuterSide = (outerBoundaryFirstEdge.EndPoint - outerBoundaryFirstEdge.StartPoint).GetRightSidePerpendicularVector().Normal();
            DrawingLine testRayToOuterSide = new DrawingLine(outerBoundaryFirstEdge.StartPoint + directionToHatchOuterSide * 5 * dummyHatchForGettingEpsilonLength.EpsilonLength,
                outerBoundaryFirstEdge.StartPoint + directionToHatchOuterSide * maxDistanceInPath * 1.3);

            int intersectionsWithBoundaryForInnerHatchingSide = dummyHatchForGettingEpsilonLength.CheckIntersections(testRayToOuterSide).Count;
            if (intersectionsWithBoundaryForInnerHatchingSide % 2 == 0)
            {
                // order is changed 
                foreach (DrawingLine edge in this.Edges)
                {
                    Point2D tmp = edge.EndPoint;
                    edge.EndPoint = edge.StartPoint;
                    edge.StartPoint = tmp;
                }

                this.Edges.Reverse();
            }

            return true;
        }

        /// <summary>
        /// One crossing between an edge of this path (path0EdgeIdx, into this.Edges) and an edge of
        /// the path passed to CutPath (path1EdgeIdx, into its Edges), together with the crossing
        /// point.
        /// </summary>
        struct PathIntersection
        {
            public int path0EdgeIdx;
            public int path1EdgeIdx;
            public Point2D point;
        }

        /// <summary>
        /// Tolerance-based equality used as a dictionary key. The hash is constant, so points
        /// within tolerance always fall into the same bucket and are compared by Equals.
        /// </summary>
        class PointsComparer : IEqualityComparer<Point2D>
        {
            double _eps;

            public PointsComparer(double eps)
            {
                _eps = eps;
            }

            /// <summary>
            /// A box test per coordinate, not a distance test: with eps 0.01, (0,0) and
            /// (0.009,0.009) are equal although they lie about 0.0127 apart.
            /// </summary>
            bool IEqualityComparer<Point2D>.Equals(Point2D a, Point2D b)
            {
                if((Math.Abs(a.x - b.x) < _eps && Math.Abs(a.y - b.y) < _eps))
                {
                    return true;
                }
                return false;
            }

            int IEqualityComparer<Point2D>.GetHashCode(Point2D obj)
            {
                // A constant hash keeps tolerance-equal points in one bucket.
                return 0;
            }
        }

        /// <summary>
        /// Puts crossings in walking order along the argument path of CutPath: first by its edge
        /// index path1EdgeIdx, then by distance from that edge's start. Example: crossings on edge
        /// 2 at distances 3 and 1 come after all crossings on edge 1, in the order 1, 3.
        /// </summary>
        class PathIntersectionComparer : IComparer<PathIntersection>
        {
            DrawingHatchBoundaryPath _path;

            public PathIntersectionComparer(DrawingHatchBoundaryPath path)
            {
                _path = path;
            }

            public int Compare(DrawingHatchBoundaryPath.PathIntersection x, DrawingHatchBoundaryPath.PathIntersection y)
            {
                if (x.path1EdgeIdx < y.path1EdgeIdx)
                {
                    return -1;
                }
                else if (x.path1EdgeIdx > y.path1EdgeIdx)
                {
                    return 1;
                }
                else // same edge indexes
                {
                    DrawingLine pathLine = (DrawingLine)_path.Edges[x.path1EdgeIdx];
                    double dx = pathLine.StartPoint.distanceTo(x.point);
                    double dy = pathLine.StartPoint.distanceTo(y.point);
                    if (dx < dy)
                    {
                        return -1;
                    }
                    else if (dy < dx)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
        }

        /// <summary>
        /// Cuts the argument path against this path and replaces only the argument's Edges, leaving
        /// this path's list as it was. Returns false with nothing replaced when the paths don't
        /// cross or an edge at a crossing is not a line. Otherwise it returns true, including when
        /// every crossing is filtered out and the argument keeps its edges.
        /// </summary>
        public bool CutPath(DrawingHatchBoundaryPath path)
        {
            // clean data
            List<PathIntersection> intersections = new List<PathIntersection>();

            for (int intOuter = 0; intOuter < Edges.Count; intOuter++)
            {
                for (int intInner = 0; intInner < path.Edges.Count; intInner++)
                {
                    DrawingTools.IntersectionResult intResult = DrawingTools.CalcIntersection(Edges[intOuter], path.Edges[intInner]);
                    // Only results of the FINITE type with exactly one point are recorded; any
                    // other result for an edge pair is skipped.
                    if (intResult.Type == DrawingTools.IntersectionResult.IntersectionType.FINITE && intResult.Points.Count == 1)
                    {
                        PathIntersection newPathIntersection = new PathIntersection()
                        {
                            path0EdgeIdx = intOuter,
                            path1EdgeIdx = intInner,
                            point = intResult.Points[0]
                        };
                        intersections.Add(newPathIntersection);
                    }
                }
            }

            if (intersections.Count == 0)
            {
                // in this case paths are not being cut
                return false;
            }

            // Built without a path; here it only supplies EpsilonLength.
            DrawingHatch dummyHatchForGettingEpsilonLength = new DrawingHatch();

            // Filter out following situation: 5 edges of outer path intersect with 3rd edge of inner path.
            // => This line of 5 intersections would split inner path into 6 parts, which is cosidered impossible in the cutting process.
            // Such intersections will be ignored.
            Dictionary<Point2D, int> intersectionCount = new Dictionary<Point2D, int>(
                new DrawingHatchBoundaryPath.PointsComparer(dummyHatchForGettingEpsilonLength.EpsilonLength));
            // How often is each intersection found (use Dictionary<Point2D, int> with smart comparer)
            foreach (PathIntersection inters in intersections)
            {
                if(intersectionCount.ContainsKey(inters.point))
                {
                    intersectionCount[inters.point]++;
                } else
                {
                    intersectionCount.Add(inters.point, 1);
                }
            }

            List<PathIntersection> filteredIntersections = new List<PathIntersection>(intersections.Count);
            // Pick the cut points that are intersected odd number of times
            foreach (PathIntersection inters in intersections)
            {
                // Crossings are counted per location using the tolerance comparer. If one location
                // is found through several edge pairs, for example an inner edge passing exactly
                // through a vertex shared by two outer edges, it counts 2 and is dropped. A plain
                // crossing counts 1 and is kept.
                if(intersectionCount[inters.point] % 2 == 1)
                {
                    filteredIntersections.Add(inters);
                }
            }

            if (filteredIntersections.Count == 0)
            {
                // this situation is correct in case the path is not supposed to be cut
                return true;
            }

            // Prepare faster access to intersections => sort them
            filteredIntersections.Sort(new PathIntersectionComparer(path));

            // The sort has already run on the unmoved points, so shifting them here does not
            // change their order.
            foreach(PathIntersection inters in filteredIntersections)
            {
                // here we move the intersection points for _epsilon_ so that we know between which outer path edges the inner part crosses the outer path loop
                DrawingLine outerEdge = (DrawingLine)this.Edges[inters.path0EdgeIdx];
                Vector2D movingVectorFromOuter = ((outerEdge.EndPoint - outerEdge.StartPoint).GetRightSidePerpendicularVector().Normal() * dummyHatchForGettingEpsilonLength.EpsilonLength);
                inters.point.x += movingVectorFromOuter.i;
                inters.point.y += movingVectorFromOuter.j;
            }

            List<DrawingPrimitiveBase> cutPathEdges = new List<DrawingPrimitiveBase>();
            // Walks consecutive crossings as a loop, with the last paired with the first, and
            // appends one path's stretch between each pair. Example: with crossings k0, k1 and k2,
            // the stretches are k0-k1, k1-k2 and k2-k0.
            for(int idx = 0; idx < filteredIntersections.Count; idx++)
            {
                PathIntersection inters = filteredIntersections[idx];
                PathIntersection nextInters = filteredIntersections[(idx + 1) % filteredIntersections.Count];

                DrawingLine _path0Current = Edges[inters.path0EdgeIdx] as DrawingLine;
                DrawingLine _path1Current = path.Edges[inters.path1EdgeIdx] as DrawingLine;

                if(_path0Current == null || _path1Current == null)
                {
                    return false;
                }

                // check which path the hatch will eat - it's defined by the relative directions of the paths
                Vector2D _normal0 = new Vector2D(_path0Current.StartPoint, _path0Current.EndPoint).Normal();
                Vector2D _normal1 = new Vector2D(_path1Current.StartPoint, _path1Current.EndPoint).Normal();

                // The sign of the cross product of the two edges' unit directions at the current
                // crossing picks the source. A negative sign takes the argument path's edges
                // between the two crossings' path1EdgeIdx values; otherwise this path's edges
                // between their path0EdgeIdx values are used.
                if (_normal0.CrossProduct(_normal1) < 0)
                {
                    // cutting path will eat hatch
                    AppendSegments(cutPathEdges, path, inters.point, inters.path1EdgeIdx, nextInters.point, nextInters.path1EdgeIdx);
                } else
                {
                    AppendSegments(cutPathEdges, this, inters.point, inters.path0EdgeIdx, nextInters.point, nextInters.path0EdgeIdx);
                }
            }

            // Edges taken whole from either path are shared objects, while the trimmed end pieces
            // are new lines.
            path.Edges = cutPathEdges;

            return true;
        }

        /// <summary>
        /// append segments from path, only few processed segments will be appended from the path
        /// </summary>
        /// <param name="appendTo"></param>
        /// <param name="appendFrom"></param>
        /// <param name="p0"></param>
        /// <param name="idx0"></param>
        /// <param name="p1"></param>
        /// <param name="idx1"></param>
        /// <returns></returns>
        private bool AppendSegments(List<DrawingPrimitiveBase> appendTo, DrawingHatchBoundaryPath appendFrom, Point2D p0, int idx0, Point2D p1, int idx1)
        {
            // Copies the stretch of appendFrom from p0 on edge idx0 to p1 on edge idx1, walking
            // forward and wrapping past the last edge. The two end edges become new lines trimmed
            // to p0 and p1, and the edges between them are added as they are. Example: with 4
            // edges, idx0 3 and idx1 1, idx1 becomes 5, so it adds edge 3 from p0, then edge 0,
            // then edge 1 ending at p1. If either end edge is not a line, nothing is added.
            DrawingLine original0 = appendFrom.Edges[idx0] as DrawingLine;
            DrawingLine original1 = appendFrom.Edges[idx1] as DrawingLine;

            if (original0 == null || original1 == null)
            {
                return false;
            }

            DrawingLine segment0 = new DrawingLine(original0.StartPoint, original0.EndPoint);
            // With equal indexes both names refer to one line, so the two assignments below give
            // it start p0 and end p1, and only that single line is added.
            DrawingLine segment1 = (idx0 == idx1) ? segment0 : new DrawingLine(original1.StartPoint, original1.EndPoint);

            segment0.StartPoint = p0;
            segment1.EndPoint = p1;

            if (idx1 < idx0) idx1 += appendFrom.Edges.Count;

            // append segment0
            appendTo.Add(segment0);

            // append edges with indexes: <idx0; idx1)
            for (int idx = idx0 + 1; idx < idx1; idx++)
            {
                DrawingPrimitiveBase prim = appendFrom.Edges[idx % appendFrom.Edges.Count];
                appendTo.Add(prim);
            }

            // append segment1
            if (idx1 > idx0)
            {
                appendTo.Add(segment1);
            }

            return true;
        }

        /// <summary>
        /// Based on all the paths, identify and delete the bigger inner paths.
        /// !!This method changes the struct of paths passed as the input parameter!!
        /// </summary>
        public static bool CutBiggerInnerPaths(ICollection<DrawingHatchBoundaryPath> paths)
        {
            // The collection must allow Clear and Add. If any path holds a non-line edge, false is
            // returned and the collection keeps its paths, although paths handled before it may
            // already be normalized.
            List<DrawingHatchBoundaryPath> innerPaths = new List<DrawingHatchBoundaryPath>();
            List<DrawingHatchBoundaryPath> outerPaths = new List<DrawingHatchBoundaryPath>();

            foreach (DrawingHatchBoundaryPath path in paths)
            {
                // separted paths check
                List<DrawingHatchBoundaryPath> split = new List<DrawingHatchBoundaryPath>();

                if(!path.SplitSeparated(split))
                    return false;

                // The result of Normalize is not checked, so a piece that it rejects keeps its
                // edge order and is still filed by its Outer flag.
                foreach (DrawingHatchBoundaryPath _path in split)
                {
                    // reshaped path in chained order of edges
                    _path.Normalize();

                    if (_path.Outer)
                    {
                        outerPaths.Add(_path);
                    }
                    else
                    {
                        innerPaths.Add(_path);
                    }
                }
            }

            // Each inner path is cut by each outer path in turn. A CutPath call may replace the
            // inner path's edges, so later outer paths work on the already-cut inner path.
            foreach (DrawingHatchBoundaryPath _innerPath in innerPaths)
            {
                foreach (DrawingHatchBoundaryPath _outerPath in outerPaths)
                {
                    // cut
                    _outerPath.CutPath(_innerPath);
                }
            }

            // The collection is rebuilt from the split and normalized pieces, all outer paths
            // first and then all inner ones. The original order, and in split cases the original
            // path objects, are not kept.
            paths.Clear();

            outerPaths.ForEach(x => paths.Add(x));
            innerPaths.ForEach(x => paths.Add(x));
            return true;
         }
    }
}
