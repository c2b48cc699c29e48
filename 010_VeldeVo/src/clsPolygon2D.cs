/*
 * Represents a 2D polygon by its corner list and provides ear-clipping triangulation, a bounding
 * box, and two boolean operations, intersection and difference. Both boolean operations follow one
 * path. Each polygon becomes a list of edges, including the closing edge, and every edge is split
 * at its intersection points with the other polygon's edges. Pieces shared by both outlines are
 * set aside, and the remaining pieces are kept when their midpoint passes an IsInside test against
 * the other polygon. The kept pieces are then chained end to end into one or more closed point
 * lists. CutTriangulatedPolygonWithPolygon punches an opening out of a triangle list by running
 * the difference on each overlapping triangle and triangulating each result again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VeldeVo;

namespace VeldeVo
{
    /// <summary>
    /// 2D polygon as an ordered point list. The closing edge from the last point back to the first
    /// is implied and never stored. The triangulation treats a corner turning the same way as the
    /// whole polygon as convex, so either order is accepted.
    /// </summary>
    public class clsPolygon2D
    {
        /// <summary>
        /// Edge, or piece of an edge, used by the boolean operations. Besides its endpoints it
        /// carries the cut points found on it, plus the flags and index that the chaining steps
        /// set.
        /// </summary>
        private class clsLineSegment
        {
            private Point2D m_StartPoint;
            private Point2D m_EndPoint;   
            /// <summary>
            /// Cut points are keyed by their distance from StartPoint, so Values runs from start to
            /// end in order. The split loops rely on this order to emit consecutive sub-segments.
            /// </summary>
            private SortedList<double, Point2D> m_dblCutPoints;
            /// <summary>
            /// Set when a piece has the same endpoints as a piece of the other polygon, in either
            /// direction.
            /// </summary>
            private bool m_bIsCommonSegment;
            /// <summary>
            /// Position of this segment in lstResultLines during one chaining step of
            /// PolygonAminusB. It is only meaningful until that list changes.
            /// </summary>
            private int m_Index;
            /// <summary>
            /// True when the chain enters at StartPoint and leaves through EndPoint; false when the
            /// piece is walked backwards.
            /// </summary>
            private bool m_bDirectionOk;

            /// <summary>
            /// The cut-point list starts empty, and the split loops treat an empty list as an uncut
            /// edge.
            /// </summary>
            public clsLineSegment(Point2D oStartPoint, Point2D oEndPoint)
            {
                m_StartPoint = oStartPoint;
                m_EndPoint = oEndPoint;
                m_dblCutPoints = new SortedList<double, Point2D>();
            }

            public Point2D StartPoint
            {
                set { m_StartPoint = value; }
                get { return m_StartPoint; }
            }

            public Point2D EndPoint        
            {
                set { m_EndPoint = value; }
                get { return m_EndPoint; }
            }

            public SortedList<double, Point2D> CutPoints      
            {
                set { m_dblCutPoints = value; }
                get { return m_dblCutPoints; }
            }

            public bool IsCommonSegment
            {
                set { m_bIsCommonSegment = value; }
                get { return m_bIsCommonSegment; }
            }

            public int Index
            {
                set { m_Index = value; }
                get { return m_Index; }
            }
             
            public bool IsDirectionOk
            {
                set { m_bDirectionOk = value; }
                get { return m_bDirectionOk; }
            }
              
            /// <summary>
            /// Intersects two finite segments by solving StartPoint + ua*(EndPoint-StartPoint) =
            /// oLine.StartPoint + ub*(oLine.EndPoint-oLine.StartPoint), where ua and ub are
            /// parameters along this segment and along oLine. A hit needs both in [0,1], widened by
            /// 1e-11 so that touching endpoints still count. Example: (0,0)-(2,0) against
            /// (1,-1)-(1,1) gives divisor 4, Ua = Ub = 2, so ua = ub = 0.5 and the point (1,0).
            /// </summary>
            public Point2D getIntersectionWith(clsLineSegment oLine)
            {
                double xa = StartPoint.m_x;
                double ya = StartPoint.m_y;

                double xb = EndPoint.m_x;
                double yb = EndPoint.m_y;

                double xp = oLine.StartPoint.m_x;
                double yp = oLine.StartPoint.m_y;

                double xq = oLine.EndPoint.m_x;
                double yq = oLine.EndPoint.m_y;


                // Determinant of the two direction vectors; it is zero for parallel or collinear
                // segments. Such segments return null even when they overlap, so overlapping edges
                // get no cut points from this method.
                double dblDivisor = ((yq - yp) * (xb - xa) - (xq - xp) * (yb - ya));
                double dblUa = (xq - xp) * (ya - yp) - (yq - yp) * (xa - xp);
                double dblUb = (xb - xa) * (ya - yp) - (yb - ya) * (xa - xp);

                // Only an exact zero is caught here. Nearly parallel segments produce large ua or
                // ub values, which are then range-checked like any other.
                if (dblDivisor == 0)
                {
                    return null;
                }

                double ua = dblUa / dblDivisor;
                double ub = dblUb / dblDivisor;

                // The small margin lets a hit at a corner survive rounding; callers then drop hits
                // that equal an endpoint.
                if (ua >= -0.00000000001 && ua <= 1.00000000001)
                {
                    if (ub >= -0.00000000001 && ub <= 1.00000000001)
                    {
                        // The point is built from this segment's parameter ua; ub only decides
                        // whether the hit lies within oLine.
                        double x = xa + ua * (xb - xa);
                        double y = ya + ua * (yb - ya);

                        return new Point2D(x, y);
                    }
                    else return null;
                }
                else return null;
            }
        }

        /// <summary>
        /// Liste der Punkte, die dieses Polygon definieren
        /// </summary>
        public List<Point2D> Points { get; set; }



        /// <summary>
        /// Konstruktor.
        /// </summary>
        public clsPolygon2D()
        {

        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public clsPolygon2D(List<Point2D> lstPoints)
        {
            // The list is stored by reference, so later changes to it by the caller also change
            // this polygon, and the other way round.
            this.Points = lstPoints;
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public clsPolygon2D(Point2D[] arrPoints)
        {
            // Copies the array into a new list, so the polygon shares no storage with the array.
            this.Points = new List<Point2D>();

            foreach (Point2D oPoint in arrPoints)
            {
                this.Points.Add(oPoint);
            }
        }

        /// <summary>
        /// Shoelace formula: sums x_prev*y - x*y_prev over all edges, starting with the closing
        /// edge from the last point to the first, then halves the sum. The result is positive for
        /// counter-clockwise order in a y-up system. Example: the square (0,0),(1,0),(1,1),(0,1)
        /// gives terms 0, 0, 1, 1, a sum of 2 and an area of 1.
        /// </summary>
        private static double SignedArea(List<Point2D> lstPoints)
        {
            double dblArea = 0;
            Point2D O = lstPoints[lstPoints.Count - 1];
            foreach (Point2D P in lstPoints)
            {
                dblArea += O.m_x * P.m_y - P.m_x * O.m_y;
                O = P;
            }
            return dblArea / 2;
        }
        
        /// <summary>
        /// Gibt dieses Polygon als aus mehrere Dreiecken zurück.
        /// </summary>
        /// <returns>Gibt dieses Polygon als aus mehrere Dreiecken zurück.</returns>
        public List<clsTriangle2D> AsTriangulated(bool bIgnoreConcaveCheck)
        {
            // Ear clipping. The loop repeatedly looks for a corner A-B-C that turns with the
            // polygon's orientation and, unless bIgnoreConcaveCheck is set, contains no other
            // remaining corner; it then emits triangle A,B,C and drops B. With bIgnoreConcaveCheck
            // true, every corner that turns the right way is cut. Example: the square
            // (0,0),(1,0),(1,1),(0,1) has orientation +1. At i=0 the cross product is 1, so
            // (0,0),(1,0),(1,1) is cut and (1,0) removed, and the last three corners form the
            // second triangle.
            List<clsTriangle2D> lstTriangles = new List<clsTriangle2D>();

            // Works on a copy, so removing ear tips leaves Points unchanged.
            List<Point2D> lstWorkingPoints = new List<Point2D>();
            foreach (Point2D oPoint in this.Points)
            {
                lstWorkingPoints.Add(oPoint);
            }

            //Falls das Polygon nur aus 3 Punkten besteht, so handelt es sich bereits um ein Dreieck.
            //In diesem Fall wird die Triangulation sofort zurückgegegen.
            if(lstWorkingPoints.Count == 3)
            {
                clsTriangle2D oTriangle = new clsTriangle2D(lstWorkingPoints[0], lstWorkingPoints[1], lstWorkingPoints[2]);
                lstTriangles.Add(oTriangle);
                return lstTriangles;
            }

            // The sign of the area (+1, -1 or 0) decides which turn direction counts as convex for
            // this polygon.
            double dblOrientation = Math.Sign(SignedArea(lstWorkingPoints));
            int i = 0;
            do
            {
                // B and C are read at i+1 and i+2, wrapping past the end, so i restarts at 0
                // once it passes the last point.
                if (i >= lstWorkingPoints.Count)
                {
                    i = 0;
                }

                Point2D A = lstWorkingPoints[i];
                Point2D B = lstWorkingPoints[(i + 1) % lstWorkingPoints.Count];

                Point2D C = lstWorkingPoints[(i + 2) % lstWorkingPoints.Count];

                double xa = B.m_x - A.m_x;
                double ya = B.m_y - A.m_y;

                double xb = C.m_x - B.m_x;
                double yb = C.m_y - B.m_y;

                // z component of (B-A)×(C-B), which is positive for a left turn at B. Example:
                // A=(0,0), B=(1,0), C=(1,1) gives 1*1 - 0*0 = 1.
                double dblCrossProduct = xa * yb - xb * ya;
                // Only turns in the polygon's own direction are ears (left turns for
                // counter-clockwise input). Straight and opposite corners are skipped until
                // neighbouring removals change them.
                if (dblCrossProduct * dblOrientation > 0)
                {
                    // The candidate ear as a three-point polygon, so the IsInside test can be
                    // reused on it.
                    clsPolygon2D oCheckPolygon = new clsPolygon2D(new List<Point2D>());
                    oCheckPolygon.Points.Add(A);
                    oCheckPolygon.Points.Add(B);
                    oCheckPolygon.Points.Add(C);

                    bool bTriangleIsInPolygon = false;

                    if (!bIgnoreConcaveCheck)
                    {
                        //Prüfe hiernach, ob noch einer der restlichen Punkte innerhalb des zu überprüfenden Dreiecks liegt:
                        foreach (Point2D oPoint in lstWorkingPoints)
                        {
                            // Uses reference comparison, so a separate point object with the same
                            // coordinates as A, B or C is still tested.
                            if (!ReferenceEquals(oPoint, A) && !ReferenceEquals(oPoint, B) && !ReferenceEquals(oPoint, C))
                            {
                                // Any remaining corner inside the candidate disqualifies it for
                                // now; it may become an ear after neighbouring ears are removed.
                                if (oPoint.IsInside(oCheckPolygon))
                                {
                                    bTriangleIsInPolygon = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (!bTriangleIsInPolygon)
                    {
                        clsTriangle2D oTriangle = new clsTriangle2D(A, B, C);
                        lstTriangles.Add(oTriangle);
                        // Removes the ear tip B, whose index wraps the same way as the read of B.
                        // The index i still advances afterwards, so A and C stay in the list and
                        // the next test moves on.
                        lstWorkingPoints.RemoveAt((i + 1) % lstWorkingPoints.Count);
                    }
                }
                i++;
            }
            while (lstWorkingPoints.Count != 3);

            // The last three remaining corners become the final triangle without a turn or
            // containment test.
            lstTriangles.Add(new clsTriangle2D(lstWorkingPoints[0], lstWorkingPoints[1], lstWorkingPoints[2]));
            return lstTriangles;
        }

        /// <summary>
        /// ermittle umschließendes Rechteck des Polygons (Bounding Box)
        /// </summary>
        public clsBoundingBox2D GetBounds()
        {
            // Writes into the MinCorner and MaxCorner objects that the new box already holds. The
            // start values +1e8 and -1e8 are replaced by the first point; with no points, the box
            // keeps min 1e8 and max -1e8.
            clsBoundingBox2D oBounds = new clsBoundingBox2D();

            double xMin = 1e+8;
            double yMin = 1e+8;
            double xMax = -1e+8;
            double yMax = -1e+8;

            foreach(Point2D oP in this.Points) 
            {
                xMin = Math.Min(xMin, oP.m_x);
                yMin = Math.Min(yMin, oP.m_y);

                xMax = Math.Max(xMax, oP.m_x);
                yMax = Math.Max(yMax, oP.m_y);
            }

            oBounds.MinCorner.m_x = xMin;
            oBounds.MinCorner.m_y = yMin;

            oBounds.MaxCorner.m_x = xMax;
            oBounds.MaxCorner.m_y = yMax;

            return oBounds;
        }

        /// <summary>
        /// entfernt einen Polygonzug von einer Liste aus Tridecken (entspricht einem einfachen Ausstanzen einer Öffnung in den Dreiecken)
        /// </summary>
        public static List<clsTriangle2D> CutTriangulatedPolygonWithPolygon(List<clsTriangle2D> lstTriangles, clsPolygon2D oCuttingPolygon)
        {
            // Triangles whose box does not cross the opening's box are copied unchanged. The
            // others are replaced by the triangulated remains of triangle minus opening, and the
            // input list is left as it is.
            List<clsTriangle2D> lstResult = new List<clsTriangle2D>();

            //Begrenzung des "Schnittpolygons" bestimmen
            clsBoundingBox2D oB = oCuttingPolygon.GetBounds();

            for (int i = 0; i < lstTriangles.Count; i++)
            {
                clsTriangle2D oTriangle = lstTriangles[i];
                // The triangle as a three-point polygon, so GetBounds, IsInside and PolygonAminusB
                // can take it.
                clsPolygon2D oT = oTriangle.AsPolygon();

                //falls das Boundingbox-Rechteck der Dreiecks mit dem Polygon-Bounding-Box überlappt, dann...
                if (oB.IsCrossingWith(oT.GetBounds()))
                {
                    //überprüfe, ob die Eckpunkte komplett innerhalb des Dreiecks liegen
                    //in diesem Fall kann die Polygonfläche nämlich gleich von dem Dreieck abgezogen werden...

                    bool bCutCompletely = true;
                    // Every corner of the opening must lie inside the triangle for the opening to
                    // count as enclosed by it.
                    foreach (Point2D P in oCuttingPolygon.Points) 
                    {
                        if (P.IsInside(oT) == false)
                        {
                            bCutCompletely = false;
                            break;
                        }
                    }
                    // When the opening is enclosed, its outline does not cross the triangle's
                    // edges, so the difference would have no cut points to split at. The triangle
                    // is therefore first fanned into three triangles around a point oC inside the
                    // opening. Each triangle corner lies outside the opening and oC lies inside
                    // it, so every fan edge crosses the opening's outline and gives the difference
                    // cut points.
                    if (bCutCompletely)
                    {
                        //Sonderfall: die Fläche des Triecks muss deutlich grodëer sein als die Fläche des Schnittpolygons,
                        //da es sonst zu numerischen Fehlern kommen kann, wenn zufällig mittelpunkt des Polygons auf dem Rand des Dreiecks landet
                        //Schließlich muss sichergestellt werden, dass der Mittelpunkt des Polygonaussschnitts innerhalb des Dreiecks liegt

                        Point2D oC = null;

                        // Walks the corners of the opening and takes the centroid of the first
                        // corner triangle (O,P,Q) turning the same way as the opening as an
                        // interior point oC.
                        double dblOrientation = Math.Sign(SignedArea(oCuttingPolygon.Points));
                        // O starts at the last corner, so the first corner tested is Points[0]
                        // with the closing edge as its incoming edge.
                        Point2D O = oCuttingPolygon.Points[oCuttingPolygon.Points.Count - 1];
                        for (int j = 0; j < oCuttingPolygon.Points.Count; j++)
                        {
                            Point2D P = oCuttingPolygon.Points[j];
                            Point2D Q = oCuttingPolygon.Points[(j + 1) % oCuttingPolygon.Points.Count];

                            // O→P and P→Q are the incoming and outgoing edges at corner P. At a
                            // convex corner their cross product has the same sign as the opening's
                            // area.
                            double xp = P.m_x - O.m_x;
                            double yp = P.m_y - O.m_y;

                            double xq = Q.m_x - P.m_x;
                            double yq = Q.m_y - P.m_y;

                            double dblCrossProduct = xp * yq - xq * yp;
                            if (dblCrossProduct * dblOrientation > 0)
                            {
                                oC = (O + P + Q) / 3.0;
                                break;
                            }
                            O = P;
                        }

                        List<clsTriangle2D> lstT = new List<clsTriangle2D>();
                        // The three fan triangles exactly cover the original triangle, so their
                        // differences with the opening together cover triangle minus opening.
                        lstT.Add(new clsTriangle2D(oTriangle.P1, oTriangle.P2, oC));
                        lstT.Add(new clsTriangle2D(oTriangle.P2, oTriangle.P3, oC));
                        lstT.Add(new clsTriangle2D(oTriangle.P3, oTriangle.P1, oC));

                        foreach (clsTriangle2D X in lstT)
                        {
                            // Each remaining piece is triangulated with the containment check on,
                            // because the remains can be concave.
                            foreach (clsPolygon2D P in PolygonAminusB(X.AsPolygon(), oCuttingPolygon))
                            {
                                foreach (clsTriangle2D oT2 in P.AsTriangulated(false))
                                {
                                    lstResult.Add(oT2);
                                }
                            }
                        }

                        //den Rest
                        if (i < lstTriangles.Count - 1)
                        {
                            // Once one triangle has taken the whole opening, all later triangles
                            // are copied unchanged and the outer loop ends. Triangles before it
                            // have already been processed.
                            for (int j = i + 1; j < lstTriangles.Count; j++)
                            {
                                lstResult.Add(lstTriangles[j]);
                            }
                        }
                        break;
                    }
                    else
                    {
                        //schneide Polygonzug aus dem Dreieck heraus
                        foreach (clsPolygon2D P in PolygonAminusB(oT, oCuttingPolygon))
                        {
                            // The opening crosses this triangle's edges or lies partly outside it,
                            // so the difference is taken directly and its pieces are triangulated.
                            foreach (clsTriangle2D oT2 in P.AsTriangulated(false))
                            {
                                lstResult.Add(oT2);
                            }
                        }
                    } 
                }
                else
                {
                    //Schnittflächen-Rechteck nicht mit aktuellem Dreieck überlappend:
                    lstResult.Add(oTriangle);
                }
            }

            return lstResult;
        }


        /// <summary>
        /// Schnittmenge der beiden Polygone
        /// </summary>
        public static List<clsPolygon2D> PolygonAandB(clsPolygon2D oPolygonA, clsPolygon2D oPolygonB)
        {
            // Edges of A, starting with the closing edge from the last point to the first.
            List<clsLineSegment> lstLinesA = new List<clsLineSegment>();
            Point2D oStartPoint = oPolygonA.Points[oPolygonA.Points.Count - 1];
            foreach (Point2D oEndPoint in oPolygonA.Points)
            {
                lstLinesA.Add(new clsLineSegment(oStartPoint, oEndPoint));
                oStartPoint = oEndPoint;
            }

            List<clsLineSegment> lstLinesB = new List<clsLineSegment>();
            oStartPoint = oPolygonB.Points[oPolygonB.Points.Count - 1];
            foreach (Point2D oEndPoint in oPolygonB.Points)
            {
                lstLinesB.Add(new clsLineSegment(oStartPoint, oEndPoint));
                oStartPoint = oEndPoint;
            }

            //Schnittpunkte berechnen und (geordnet nach Abstand) in die Linien einfügen

            bool bUnion = false;
            // Any hit sets bUnion, including one at a shared corner. A hit equal to a segment's
            // endpoint adds no cut point there. A second hit at the same distance from the start
            // is dropped, because SortedList keys must be unique.
            foreach (clsLineSegment oLineA in lstLinesA)
            {
                foreach (clsLineSegment oLineB in lstLinesB)
                {
                    Point2D oCutP = oLineA.getIntersectionWith(oLineB);
                    if (oCutP != null)
                    {
                        bUnion = true;

                        if (!(oCutP == oLineA.StartPoint) && !(oCutP == oLineA.EndPoint))
                        {
                            double dDistance = oLineA.StartPoint.distanceTo(oCutP);
                            if (!oLineA.CutPoints.ContainsKey(dDistance))
                            {
                                oLineA.CutPoints.Add(dDistance, oCutP);
                            }
                        }

                        if (!(oCutP == oLineB.StartPoint) && !(oCutP == oLineB.EndPoint))
                        {
                            double dDistance = oLineB.StartPoint.distanceTo(oCutP);
                            if (!oLineB.CutPoints.ContainsKey(dDistance))
                            {
                                oLineB.CutPoints.Add(dDistance, oCutP);
                            }
                        }
                    }
                }
            }

            // No edge contact at all means the polygons are disjoint or one lies inside the other.
            // The case is decided by testing the first corner of each polygon.
            if (bUnion == false)
            {
                //Sonderfall: genau ein Polygon liegt in dem anderen, Ergebnis ist in diesem Fall das innere Polygon
                if (oPolygonA.Points[0].IsInside(oPolygonB))
                {
                    return new List<clsPolygon2D> { oPolygonA };
                }
                else if (oPolygonB.Points[0].IsInside(oPolygonA))
                {
                    return new List<clsPolygon2D> { oPolygonB };
                }
                else return new List<clsPolygon2D>();
            }

            //Ausgabebereite Liniendefinition erstellen:

            List<clsLineSegment> lstLines11 = new List<clsLineSegment>();
            // Replaces each cut edge of A by its pieces between consecutive cut points, in
            // distance order; uncut edges are kept as they are. Example: the edge (0,0)-(4,0) with
            // cuts at distances 1 and 3 becomes (0,0)-(1,0), (1,0)-(3,0) and (3,0)-(4,0).
            foreach (clsLineSegment oLine in lstLinesA)
            {
                if (oLine.CutPoints.Count == 0)
                {
                    lstLines11.Add(oLine);
                }
                else
                {
                    Point2D oStart1 = oLine.StartPoint;

                    //Linie ist geschnitten, muss also in Teillinien zerlegt werden
                    foreach (Point2D oCutPoint in oLine.CutPoints.Values)
                    {
                        Point2D oEnd1 = oCutPoint;
                        lstLines11.Add(new clsLineSegment(oStart1, oEnd1));
                        oStart1 = oCutPoint;
                    }

                    // The last piece runs from the final cut point to the original EndPoint.
                    lstLines11.Add(new clsLineSegment(oStart1, oLine.EndPoint));
                }
            }

            List<clsLineSegment> lstLines21 = new List<clsLineSegment>();
            foreach (clsLineSegment oLine in lstLinesB)
            {
                if (oLine.CutPoints.Count == 0)
                {
                    lstLines21.Add(oLine);
                }
                else
                {
                    Point2D oStart2 = oLine.StartPoint;

                    //Linie ist geschnitten, muss also in Teillinien zerlegt werden
                    foreach (Point2D oCutPoint in oLine.CutPoints.Values)
                    {
                        Point2D oEnd2 = oCutPoint;
                        lstLines21.Add(new clsLineSegment(oStart2, oEnd2));
                        oStart2 = oCutPoint;
                    }

                    lstLines21.Add(new clsLineSegment(oStart2, oLine.EndPoint));

                }
            }

            List<clsLineSegment> lstLines1 = new List<clsLineSegment>();
            List<clsLineSegment> lstLines2 = new List<clsLineSegment>();
            List<clsLineSegment> lstCommonLines = new List<clsLineSegment>();

            // Pieces lying on both outlines, in either direction, go once into lstCommonLines (as
            // A's copy) and are kept out of lstLines1 and lstLines2. They are used later only to
            // bridge gaps in the chain.
            foreach (clsLineSegment oLine1 in lstLines11)
            {
                foreach (clsLineSegment oLine2 in lstLines21)
                {
                    if ((oLine1.StartPoint == oLine2.StartPoint && oLine1.EndPoint == oLine2.EndPoint) ||
                        (oLine1.StartPoint == oLine2.EndPoint && oLine1.EndPoint == oLine2.StartPoint))
                    {
                        lstCommonLines.Add(oLine1);

                        oLine1.IsCommonSegment = true;
                        oLine2.IsCommonSegment = true;
                    }
                }
                if (oLine1.IsCommonSegment == false)
                {
                    lstLines1.Add(oLine1);
                }
            }

            foreach (clsLineSegment oLine2 in lstLines21)
            {
                if (oLine2.IsCommonSegment == false)
                {
                    lstLines2.Add(oLine2);
                }
            }

            // Every piece is shared, so both outlines coincide and A itself is returned.
            if (lstLines1.Count == 0 && lstLines2.Count == 0)
            {
                //Polygone sind kongruent
                return new List<clsPolygon2D> { oPolygonA };
            }

            List<clsLineSegment> lstResultLines = new List<clsLineSegment>();

            //Dopplungen aussortieren:
            foreach (clsLineSegment oL1 in lstLines1)
            {
                // A piece of A belongs to the intersection outline when its midpoint lies inside
                // B. The midpoint is used because after splitting, the piece's endpoints can sit
                // on B's boundary.
                Point2D P1 = new Point2D((oL1.EndPoint.m_x + oL1.StartPoint.m_x) / 2, (oL1.EndPoint.m_y + oL1.StartPoint.m_y) / 2);

                if (P1.IsInside(oPolygonB))
                {
                    lstResultLines.Add(oL1);
                    continue;
                }
            }

            foreach (clsLineSegment oL2 in lstLines2)
            {
                // Likewise, a piece of B is kept when its midpoint lies inside A.
                Point2D P2 = new Point2D((oL2.EndPoint.m_x + oL2.StartPoint.m_x) / 2, (oL2.EndPoint.m_y + oL2.StartPoint.m_y) / 2);

                if (P2.IsInside(oPolygonA))
                {
                    lstResultLines.Add(oL2);
                    continue;
                }
            }

            //Polygonzug fertigstellen
            if (lstResultLines.Count == 0)
            {
                return new List<clsPolygon2D>();
            }

            // Chains the kept pieces into closed loops. It starts at the first piece, then
            // repeatedly takes a piece that touches the current end A at either endpoint, walks it
            // forwards or backwards, and appends the joint. lstNewPolyLines collects one point
            // list per loop.
            List<List<Point2D>> lstNewPolyLines = new List<List<Point2D>>();
            List<Point2D> lstP2 = new List<Point2D>();
            lstNewPolyLines.Add(lstP2);

            // The first piece is taken as it stands: only its start point is appended, and its end
            // becomes the current joint A.
            Point2D oFirst = lstResultLines[0].StartPoint;
            lstP2.Add(oFirst);
            Point2D A = lstResultLines[0].EndPoint;
            lstResultLines.RemoveAt(0);
            while (true)
            {
                bool bFound = false;
                for (int i = 0; i <= lstResultLines.Count - 1; i++)
                {
                    clsLineSegment oL = lstResultLines[i];
                    if (oL.StartPoint == A)
                    {
                        // The joint A is appended, and the far end of the piece becomes the new A.
                        lstP2.Add(oL.StartPoint);
                        A = oL.EndPoint;
                        lstResultLines.RemoveAt(i);
                        bFound = true;
                        break;
                    }
                    else if (oL.EndPoint == A)
                    {
                        lstP2.Add(oL.EndPoint);
                        A = oL.StartPoint;
                        lstResultLines.RemoveAt(i);
                        bFound = true;
                        break;
                    }
                }

                // When no kept piece continues from A, a shared piece is used as a bridge and
                // removed, so it is used only once.
                if(bFound==false)
                {
                    //mithilfe der übereinstimmende Linien einbinden:
                    for (int i = 0; i <= lstCommonLines.Count - 1; i++)
                    {
                        clsLineSegment oL = lstCommonLines[i];
                        if (oL.StartPoint == A)
                        {
                            lstP2.Add(oL.StartPoint);
                            A = oL.EndPoint;
                            lstCommonLines.RemoveAt(i);
                            break;
                        }
                        else if (oL.EndPoint == A)
                        {
                            lstP2.Add(oL.EndPoint);
                            A = oL.StartPoint;
                            lstCommonLines.RemoveAt(i);
                            break;
                        }
                    }
                }

                // Back at the loop's start, the closing point is not appended again, which matches
                // the implied closing edge. Remaining pieces start a new loop; otherwise chaining
                // ends.
                if (A == oFirst)
                {
                    if (lstResultLines.Count > 0)
                    {
                        lstP2 = new List<Point2D>();
                        lstNewPolyLines.Add(lstP2);

                        oFirst = lstResultLines[0].StartPoint;
                        lstP2.Add(oFirst);
                        A = lstResultLines[0].EndPoint;
                        lstResultLines.RemoveAt(0);
                    }
                    if (lstResultLines.Count == 0){ break; }
                }
            }

            List<clsPolygon2D> lstPolygons = new List<clsPolygon2D>();

            foreach (List<Point2D> P in lstNewPolyLines)
            {
                // Each chained point list becomes one polygon of the result.
                clsPolygon2D oX = new clsPolygon2D(P);
                lstPolygons.Add(oX);
            }
            return lstPolygons;
        }


        /// <summary>
        /// Polygon A - Polygon B
        /// </summary>
        public static List<clsPolygon2D> PolygonAminusB(clsPolygon2D oPolygonA, clsPolygon2D oPolygonB)
        {
            // Builds edges, intersects and splits them the same way as PolygonAandB. Unlike
            // PolygonAandB, there is no early return when nothing intersects, so non-crossing
            // inputs go through the midpoint tests.
            List<clsLineSegment> lstLinesA = new List<clsLineSegment>();
            Point2D oStartPoint = oPolygonA.Points[oPolygonA.Points.Count - 1];
            foreach (Point2D oEndPoint in oPolygonA.Points)
            {
                lstLinesA.Add(new clsLineSegment(oStartPoint, oEndPoint));
                oStartPoint = oEndPoint;
            }

            List<clsLineSegment> lstLinesB = new List<clsLineSegment>();
            oStartPoint = oPolygonB.Points[oPolygonB.Points.Count - 1];
            foreach (Point2D oEndPoint in oPolygonB.Points)
            {
                lstLinesB.Add(new clsLineSegment(oStartPoint, oEndPoint));
                oStartPoint = oEndPoint;
            }

            //Schnittpunkte berechnen und (geordnet nach Abstand) in die Linien einfügen

            foreach (clsLineSegment oLineA in lstLinesA)
            {
                foreach (clsLineSegment oLineB in lstLinesB)
                { 
                    Point2D oCutP = oLineA.getIntersectionWith(oLineB);
                    if (oCutP != null)
                    {
                        if (!(oCutP == oLineA.StartPoint) && !(oCutP == oLineA.EndPoint))
                        {
                            double dDistance = oLineA.StartPoint.distanceTo(oCutP);
                            if(!oLineA.CutPoints.ContainsKey(dDistance))
                            {
                                oLineA.CutPoints.Add(dDistance, oCutP);
                            }
                        }

                        if (!(oCutP == oLineB.StartPoint) && !(oCutP == oLineB.EndPoint))
                        {
                            double dDistance = oLineB.StartPoint.distanceTo(oCutP);
                            if (!oLineB.CutPoints.ContainsKey(dDistance))
                            {
                                oLineB.CutPoints.Add(dDistance, oCutP);
                            }
                        }
                    }
                }
            }

            //Ausgabebereite Liniendefinition erstellen:

            List<clsLineSegment> lstLines1 = new List<clsLineSegment>();

            foreach (clsLineSegment oLine in lstLinesA)
            {
                if (oLine.CutPoints.Count == 0)
                {
                    lstLines1.Add(oLine);
                }
                else
                {
                    Point2D oStart1 = oLine.StartPoint;

                    //Linie ist geschnitten, muss also in Teillinien zerlegt werden
                    foreach (Point2D oCutPoint in oLine.CutPoints.Values)
                    {
                        Point2D oEnd1 = oCutPoint;
                        lstLines1.Add(new clsLineSegment(oStart1, oEnd1));
                        oStart1 = oCutPoint;
                    }

                    // The last piece runs from the final cut point to the original EndPoint.
                    lstLines1.Add(new clsLineSegment(oStart1, oLine.EndPoint));
                }
            }

            List<clsLineSegment> lstLines2 = new List<clsLineSegment>();

            foreach (clsLineSegment oLine in lstLinesB)
            {
                if (oLine.CutPoints.Count == 0)
                {
                    lstLines2.Add(oLine);
                }
                else
                {
                    Point2D oStart2 = oLine.StartPoint;

                    //Linie ist geschnitten, muss also in Teillinien zerlegt werden
                    foreach (Point2D oCutPoint in oLine.CutPoints.Values)
                    {
                        Point2D oEnd2 = oCutPoint;
                        lstLines2.Add(new clsLineSegment(oStart2, oEnd2));
                        oStart2 = oCutPoint;
                    }

                    lstLines2.Add(new clsLineSegment(oStart2, oLine.EndPoint));
                    
                }
            }


            List<clsLineSegment> lstCommonLines = new List<clsLineSegment>();

            //Dopplungen aussortieren:
            List<clsLineSegment> lstLinesRemovedA = new List<clsLineSegment>();
            List<clsLineSegment> lstLinesRemovedB = new List<clsLineSegment>();

            // Shared pieces, in either direction, go into lstCommonLines as A's copy. The other
            // pieces of A and B go into lstLinesRemovedA and lstLinesRemovedB.
            foreach (clsLineSegment oLine1 in lstLines1)
            {
                foreach (clsLineSegment oLine2 in lstLines2)
                {
                    if ((oLine1.StartPoint == oLine2.StartPoint && oLine1.EndPoint == oLine2.EndPoint) || (oLine1.StartPoint == oLine2.EndPoint && oLine1.EndPoint == oLine2.StartPoint))
                    {
                        lstCommonLines.Add(oLine1);

                        oLine1.IsCommonSegment = true;
                        oLine2.IsCommonSegment = true;
                    }
                }
                if (oLine1.IsCommonSegment == false)
                {
                    lstLinesRemovedA.Add(oLine1);
                }
            }

            foreach (clsLineSegment oLine2 in lstLines2)
            {
                if (oLine2.IsCommonSegment == false)
                {
                    lstLinesRemovedB.Add(oLine2);
                }
            }

            List<clsLineSegment> lstLinesB2 = new List<clsLineSegment>();

            // Pieces of A whose midpoint lies outside B stay on the outline of A minus B.
            foreach (clsLineSegment oL1 in lstLinesRemovedA)
            {
                Point2D P1 = new Point2D((oL1.EndPoint.m_x + oL1.StartPoint.m_x) / 2, (oL1.EndPoint.m_y + oL1.StartPoint.m_y) / 2);

                if (P1.IsInside(oPolygonB) == false)
                {
                    lstLinesB2.Add(oL1);
                }
            }

            // No part of A's outline lies outside B, so the result is empty.
            if (lstLinesB2.Count == 0)
            {
                return new List<clsPolygon2D>();
            }

            // Pieces of B whose midpoint lies inside A bound the bite that B takes out of A, and
            // they are added to the same list.
            foreach (clsLineSegment oL2 in lstLinesRemovedB)
            {
                Point2D P2 = new Point2D((oL2.EndPoint.m_x + oL2.StartPoint.m_x) / 2, (oL2.EndPoint.m_y + oL2.StartPoint.m_y) / 2);

                if (P2.IsInside(oPolygonA))
                {
                    lstLinesB2.Add(oL2);
                    continue;
                }
            }

            //Polygonzug fertigstellen
            //Schwer, da verschiedene Linienzüge entstehen können:
            List<clsLineSegment> lstResultLines = lstLinesB2;

            // Chains the kept pieces into closed loops as in PolygonAandB. Where several pieces
            // meet at the current end A, it chooses between them by turn, because A's edges and
            // the bite's edges can meet at one point.
            List<List<Point2D>> lstNewPolyLines = new List<List<Point2D>>();
            List<Point2D> lstP2 = new List<Point2D>();
            lstNewPolyLines.Add(lstP2);

            Point2D oFirst = lstResultLines[0].StartPoint;
            lstP2.Add(oFirst);
            Point2D A = lstResultLines[0].EndPoint;
            lstResultLines.RemoveAt(0);
            while (true)
            {
                // Candidates at A are keyed by a turn value. SortedList keeps keys in ascending
                // order, so the last entry holds the largest value.
                SortedList<double, clsLineSegment> slination = new SortedList<double, clsLineSegment>();

                for (int i = 0; i <= lstResultLines.Count - 1; i++)
                {
                    clsLineSegment oL = lstResultLines[i];
                    if (oL.StartPoint == A)
                    {
                        // oV1 runs from the last appended joint to A, which is the incoming
                        // direction; oV2 runs along the candidate, away from A.
                        Vector2D oV1 = new Vector2D(lstP2[lstP2.Count - 1], oL.StartPoint);
                        Vector2D oV2 = new Vector2D(oL.StartPoint, oL.EndPoint);

                        // The key is 1 minus CosineAngleTo, negated when oV1×oV2 is negative. If
                        // CosineAngleTo returns a cosine in [-1,1], keys lie in 0..2 for a
                        // positive cross product and in -2..0 for a negative one. Example:
                        // incoming (1,0) with outgoing (0,1) gives cross 1, cosine 0 and key 1;
                        // outgoing (0,-1) would give key -1.
                        double dValue = 1 - oV1.CosineAngleTo(oV2);
                        if (oV1.i * oV2.j - oV1.j * oV2.i < 0)
                        {
                            dValue = -dValue;
                        }

                        oL.IsDirectionOk = true;
                        // Index in lstResultLines. It stays valid because the list is not changed
                        // during this scan, and it is used to remove the chosen piece.
                        oL.Index = i;
                        slination.Add(dValue, oL);
                    }
                    // This is not an else: a piece is checked at both of its ends, and this branch
                    // walks it backwards from EndPoint.
                    if (oL.EndPoint == A)
                    {
                        Vector2D oV1 = new Vector2D(lstP2[lstP2.Count - 1], oL.EndPoint);
                        Vector2D oV2 = new Vector2D(oL.EndPoint, oL.StartPoint);

                        double dValue = 1 - oV1.CosineAngleTo(oV2);
                        if (oV1.i * oV2.j - oV1.j * oV2.i < 0)
                        {
                            dValue = -dValue;
                        }
                        oL.IsDirectionOk = false;
                        oL.Index = i;
                        slination.Add(dValue, oL);
                    }
                }

                // No kept piece touches A, so a shared piece bridges the gap. It is removed after
                // the search, so it is used only once.
                if (slination.Count == 0)
                {
                    //sonst mithilfe der übereinstimmende Linien einbinden:
                    int nCommonLineFoundAt = -1;
                    for (int i = 0; i <= lstCommonLines.Count - 1; i++)
                    {
                        clsLineSegment oL = lstCommonLines[i];
                        if (oL.StartPoint == A)
                        {
                            lstP2.Add(oL.StartPoint);
                            A = oL.EndPoint;
                            nCommonLineFoundAt = i;
                            break;
                        }
                        else if (oL.EndPoint == A)
                        {
                            lstP2.Add(oL.EndPoint);
                            A = oL.StartPoint;
                            nCommonLineFoundAt = i;
                            break;
                        }
                    }

                    if (nCommonLineFoundAt >= 0)
                    {
                        lstCommonLines.RemoveAt(nCommonLineFoundAt);
                    }
                }
                else
                {
                    // Takes the candidate with the largest key and walks it in the direction
                    // recorded for it.
                    clsLineSegment oLS = slination.Values[slination.Count - 1];
                    if (oLS.IsDirectionOk)
                    {
                        lstP2.Add(oLS.StartPoint);
                        A = oLS.EndPoint;
                        lstResultLines.RemoveAt(oLS.Index);
                    }
                    else
                    {
                        lstP2.Add(oLS.EndPoint);
                        A = oLS.StartPoint;
                        lstResultLines.RemoveAt(oLS.Index);
                    }
                }

                // The loop is closed. Another loop starts from the next remaining piece, or
                // chaining stops when none are left.
                if (A == oFirst)
                {
                    if (lstResultLines.Count > 0)
                    {
                        lstP2 = new List<Point2D>();
                        lstNewPolyLines.Add(lstP2);

                        oFirst = lstResultLines[0].StartPoint;
                        lstP2.Add(oFirst);
                        A = lstResultLines[0].EndPoint;
                        lstResultLines.RemoveAt(0);
                    }
                    if (lstResultLines.Count == 0) { break; }
                }
            }

            List<clsPolygon2D> lstPolygons = new List<clsPolygon2D>();

            foreach (List<Point2D> P in lstNewPolyLines)
            {
                // Each chained point list becomes one polygon of the result.
                clsPolygon2D oX = new clsPolygon2D(P);
                lstPolygons.Add(oX);
            }
            return lstPolygons;
        }
    }
}
