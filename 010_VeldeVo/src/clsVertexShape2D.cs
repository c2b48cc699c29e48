/*
 * Represents a closed 2D outline as a list of line segments between vertices, and computes the
 * overlap of two such outlines. The overlap routine records crossing points on the input segments,
 * splits the segments at them, keeps the pieces of each outline that lie inside the other plus the
 * pieces both outlines share, and then chains those pieces corner to corner into loops, each
 * returned as a new shape. It clears and fills CutPoints on every input segment and may set
 * IsCommonSegment on them, so the inputs are changed by the call.
 */
using System;
using System.Collections.Generic;


namespace VeldeVo
{
    public class clsVertexShape2D
    {
        public clsVertexShape2D()
        {
        }

        public clsVertexShape2D( List<clsVertexLineSegment> lstSegments )
        {
            Segments = lstSegments;

        }

        /// <summary>
        /// Set only by the list constructor; the parameterless constructor leaves it null, and the
        /// methods below enumerate it, so it must be assigned before use.
        /// </summary>
        public List<clsVertexLineSegment> Segments { get; set; }

        public Shape2D.FaceNormalDirections FaceNormalDirection { get; set; }

        public Boolean IgnoreConcaveCheck { get; set; }

        /// <summary>
        /// One polygon point per segment, taken from its start vertex, so a four-segment square
        /// gives four points; this assumes each segment's end is the next one's start and the
        /// closing edge is implied.
        /// </summary>
        public clsPolygon2D AsPolygon2D()
        {
        
            clsPolygon2D oPolygon = new clsPolygon2D();

            foreach ( clsVertexLineSegment oSegment in Segments )
            {

                oPolygon.Points.Add( oSegment.StartVertex.Point );
            }

            return oPolygon;
        }

        public static List<clsVertexShape2D> VertexShapeAminusB()
        {
            return null;
        }

        public static List<clsVertexShape2D> VertexShapeAandB( clsVertexShape2D oPolygonA, clsVertexShape2D oPolygonB )
        {
            // CutPoints left from any earlier call are cleared first so they cannot split this
            // call's segments.
            foreach ( clsVertexLineSegment oSegment in oPolygonA.Segments )
            {
                oSegment.CutPoints.Clear();
            }
            foreach ( clsVertexLineSegment oSegment in oPolygonB.Segments )
            {
                oSegment.CutPoints.Clear();
            }

            Boolean bFoundCut = false;
            // Every B segment is tested against every A segment, so the work grows with the
            // product of the two segment counts.
            foreach ( clsVertexLineSegment oPolyBSegment in oPolygonB.Segments )
            {
                foreach ( clsVertexLineSegment oPolyASegment in oPolygonA.Segments )
                {

                    Point2D oCutPoint = oPolyASegment.getIntersectionWith( oPolyBSegment );
                    if ( oCutPoint != null )
                    {
                        bFoundCut = true;
                        // A crossing at a segment's own end vertex is not stored, since the
                        // segment already ends there, but it still sets bFoundCut. On A segment
                        // (0, 0) to (4, 0), a B crossing at (2, 0) is stored under key 2.
                        if ( !( oCutPoint == oPolyASegment.StartVertex.Point ) && !( oCutPoint == oPolyASegment.EndVertex.Point ) )
                        {
                            Double nCutPositionA = oPolyASegment.StartVertex.Point.distanceTo( oCutPoint );
                            // Keys are distances from the start vertex, so a crossing found again
                            // through a neighboring segment of the other outline is stored once.
                            if ( !oPolyASegment.CutPoints.ContainsKey( nCutPositionA ) )
                            {
                                oPolyASegment.CutPoints.Add( nCutPositionA, new clsVertex2D( oCutPoint, oPolyASegment.GetNormalAtPosition( nCutPositionA ) ) );
                            }
                        }
                        if ( !( oCutPoint == oPolyBSegment.StartVertex.Point ) && !( oCutPoint == oPolyBSegment.EndVertex.Point ) )
                        {
                            Double nCutPositionB = oPolyBSegment.StartVertex.Point.distanceTo( oCutPoint );
                            if ( !oPolyBSegment.CutPoints.ContainsKey( nCutPositionB ) )
                            {
                                oPolyBSegment.CutPoints.Add( nCutPositionB, new clsVertex2D( oCutPoint, oPolyBSegment.GetNormalAtPosition( nCutPositionB ) ) );
                            }
                        }

                    }
                }
            }

            // Without any contact the outlines are nested or apart: if A's first vertex lies
            // inside B, A is the overlap; if B's first vertex lies inside A, B is; otherwise the
            // result is empty. Both outlines need at least one segment here.
            if (!bFoundCut)
            {
                if ( oPolygonA.Segments[0].StartVertex.Point.IsInside( oPolygonB ) )
                {
                    return new List<clsVertexShape2D>( new clsVertexShape2D[] { oPolygonA } );
                }
                if ( oPolygonB.Segments[0].StartVertex.Point.IsInside( oPolygonA ) )
                {
                    return new List<clsVertexShape2D>( new clsVertexShape2D[] { oPolygonB } );
                }
                return new List<clsVertexShape2D>();

            }
            // Each cut segment becomes consecutive pieces through its cut vertices: an edge of
            // length 4 cut at distances 1 and 3 gives pieces 0 to 1, 1 to 3 and 3 to 4. This chain
            // assumes CutPoints.Values comes in increasing distance; uncut segments are reused as
            // the same objects.
            List<clsVertexLineSegment> lstSplittedSegmentsA = new List<clsVertexLineSegment>();
            foreach ( clsVertexLineSegment oSegment in oPolygonA.Segments )
            {
                if ( oSegment.CutPoints.Count == 0 )
                {
                    lstSplittedSegmentsA.Add( oSegment );
                    continue;
                }
                clsVertex2D oLastVertex = oSegment.StartVertex;
                foreach ( clsVertex2D oCutVertex in oSegment.CutPoints.Values )
                {
                    lstSplittedSegmentsA.Add( new clsVertexLineSegment( oLastVertex, oCutVertex ) );
                    oLastVertex = oCutVertex;
                }
                lstSplittedSegmentsA.Add( new clsVertexLineSegment( oLastVertex, oSegment.EndVertex ) );
            }

            // B is split the same way, so pieces of both outlines meet at identical cut vertices.
            List<clsVertexLineSegment> lstSplittedSegmentsB = new List<clsVertexLineSegment>();
            foreach ( clsVertexLineSegment oSegment in oPolygonB.Segments )
            {
                if ( oSegment.CutPoints.Count == 0 )
                {
                    lstSplittedSegmentsB.Add( oSegment );
                    continue;
                }
                clsVertex2D oLastVertex = oSegment.StartVertex;
                foreach ( clsVertex2D oCutVertex in oSegment.CutPoints.Values )
                {
                    lstSplittedSegmentsB.Add( new clsVertexLineSegment( oLastVertex, oCutVertex ) );
                    oLastVertex = oCutVertex;
                }
                lstSplittedSegmentsB.Add( new clsVertexLineSegment( oLastVertex, oSegment.EndVertex ) );
            }


            List<clsVertexLineSegment> lstRemainingSegmentsA = new List<clsVertexLineSegment>();
            List<clsVertexLineSegment> lstRemainingSegmentsB = new List<clsVertexLineSegment>();
            List<clsVertexLineSegment> lstCommonSegmentsB = new List<clsVertexLineSegment>();

            // A piece counts as shared when both outlines have a piece with the same two end
            // points, in either direction. Only the A copy goes into lstCommonSegmentsB, and
            // shared pieces are kept out of both remaining lists.
            foreach ( clsVertexLineSegment oPolyASegment in lstSplittedSegmentsA )
            {
                foreach ( clsVertexLineSegment oPolyBSegment in lstSplittedSegmentsB )
                {
                    if ( ( oPolyASegment.StartVertex.Point == oPolyBSegment.StartVertex.Point && oPolyASegment.EndVertex.Point == oPolyBSegment.EndVertex.Point )
                        || ( oPolyASegment.StartVertex.Point == oPolyBSegment.EndVertex.Point && oPolyASegment.EndVertex.Point == oPolyBSegment.StartVertex.Point ) )
                    {
                        lstCommonSegmentsB.Add( oPolyASegment );
                        oPolyASegment.IsCommonSegment = true;
                        oPolyBSegment.IsCommonSegment = true;
                    }
                }
                if ( !oPolyASegment.IsCommonSegment )
                {
                    lstRemainingSegmentsA.Add( oPolyASegment );
                }
            }

            foreach ( clsVertexLineSegment oPolyBSegment in lstSplittedSegmentsB )
            {
                if ( !oPolyBSegment.IsCommonSegment )
                {
                    lstRemainingSegmentsB.Add( oPolyBSegment );
                }
            }

            // Nothing left on either side means every piece is shared, so the outlines coincide
            // and A is returned.
            if ( lstRemainingSegmentsA.Count == 0 && lstRemainingSegmentsB.Count == 0 )
            {
                return new List<clsVertexShape2D>( new clsVertexShape2D[] { oPolygonA } );
            }

            List<clsVertexLineSegment> lstValidSegments = new List<clsVertexLineSegment>();

            // Because pieces are split at every crossing, each unshared piece lies wholly inside
            // or outside the other outline, so its midpoint decides: piece (0, 0) to (4, 0) is
            // tested at (2, 0).
            foreach ( clsVertexLineSegment oPolyASegment in lstRemainingSegmentsA )
            {
                Point2D oMidPoint = new Point2D( ( oPolyASegment.EndVertex.Point.m_x + oPolyASegment.StartVertex.Point.m_x ) / 2, ( oPolyASegment.EndVertex.Point.m_y + oPolyASegment.StartVertex.Point.m_y ) / 2 );
                if ( oMidPoint.IsInside( oPolygonB ) )
                {
                    lstValidSegments.Add( oPolyASegment );
                }
            }
            foreach ( clsVertexLineSegment oPolyBSegment in lstRemainingSegmentsB )
            {
                Point2D oMidPoint = new Point2D( ( oPolyBSegment.EndVertex.Point.m_x + oPolyBSegment.StartVertex.Point.m_x ) / 2, ( oPolyBSegment.EndVertex.Point.m_y + oPolyBSegment.StartVertex.Point.m_y ) / 2 );
                if ( oMidPoint.IsInside( oPolygonA ) )
                {
                    lstValidSegments.Add( oPolyBSegment );
                }
            }

            // Two squares meeting along one edge end here: their shared edge is common and every
            // other piece lies outside the other square.
            if ( lstValidSegments.Count == 0 )
            {
                return new List<clsVertexShape2D>();
            }

            // Loops are built by walking from the first valid piece's end corner to any piece
            // touching that corner, preferring valid pieces and falling back to shared ones; every
            // piece taken is removed so it is used once.
            List<List<clsVertexLineSegment>> lstShapes = new List<List<clsVertexLineSegment>>();
            List<clsVertexLineSegment> lstCurrentSegmentShape = new List<clsVertexLineSegment>();
            lstShapes.Add( lstCurrentSegmentShape );

            clsVertexLineSegment oVertexLineSegment = lstValidSegments[0];

            lstCurrentSegmentShape.Add( oVertexLineSegment );
            clsVertex2D oNextCorner = lstValidSegments[0].EndVertex;
            lstValidSegments.RemoveAt( 0 );

            while ( true )
            {
                Boolean bFoundPoint = false;
                for ( Int32 i = 0; i <= lstValidSegments.Count - 1; i++ )
                {
                    clsVertexLineSegment oCandidateSegment = lstValidSegments[i];
                    if ( oCandidateSegment.StartVertex.Point == oNextCorner.Point )
                    {
                        lstCurrentSegmentShape.Add( oCandidateSegment );
                        oNextCorner = oCandidateSegment.EndVertex;
                        lstValidSegments.RemoveAt( i );
                        bFoundPoint = true;
                        break;

                    }
                    else if ( oCandidateSegment.EndVertex.Point == oNextCorner.Point )
                    {
                        // A piece met at its end vertex is added without reversing it, and the
                        // walk continues from its start vertex, so segments in a loop need not
                        // point the same way.
                        lstCurrentSegmentShape.Add( oCandidateSegment );
                        oNextCorner = oCandidateSegment.StartVertex;
                        lstValidSegments.RemoveAt( i );
                        bFoundPoint = true;
                        break;
                    }
                }
                if ( !bFoundPoint )
                {
                    // Shared pieces fill the gaps where the overlap boundary follows an edge both
                    // outlines have.
                    for ( Int32 i = 0; i <= lstCommonSegmentsB.Count - 1; i++ )
                    {
                        clsVertexLineSegment oCandidateSegment = lstCommonSegmentsB[i];
                        if ( oCandidateSegment.StartVertex.Point == oNextCorner.Point )
                        {
                            lstCurrentSegmentShape.Add( oCandidateSegment );
                            oNextCorner = oCandidateSegment.EndVertex;
                            lstCommonSegmentsB.RemoveAt( i );
                            bFoundPoint = true;
                            break;

                        }
                        else if ( oCandidateSegment.EndVertex.Point == oNextCorner.Point )
                        {
                            lstCurrentSegmentShape.Add( oCandidateSegment );
                            oNextCorner = oCandidateSegment.StartVertex;
                            lstCommonSegmentsB.RemoveAt( i );
                            bFoundPoint = true;
                            break;
                        }
                    }
                }

                // A corner with no touching piece ends the whole walk; the current loop and any
                // unused valid pieces stay as they are.
                if ( !bFoundPoint )
                {
                    break;
                }

                // Back at the start of the loop's first piece the loop is closed, and a new loop
                // starts from the next unused valid piece, if any.
                if ( oNextCorner.Point == oVertexLineSegment.StartVertex.Point )
                {
                    if ( lstValidSegments.Count > 0 )
                    {
                        lstCurrentSegmentShape = new List<clsVertexLineSegment>();
                        lstShapes.Add( lstCurrentSegmentShape );
                        oVertexLineSegment = lstValidSegments[0];
                        lstCurrentSegmentShape.Add( oVertexLineSegment );
                        oNextCorner = lstValidSegments[0].EndVertex;
                        lstValidSegments.RemoveAt( 0 );
                    }
                    if ( lstValidSegments.Count == 0 )
                    {
                        break;
                    }
                }
            }

            // Each loop becomes a new shape; FaceNormalDirection and IgnoreConcaveCheck keep their
            // defaults.
            List<clsVertexShape2D> lstOfSegments = new List<clsVertexShape2D>();
            foreach ( List<clsVertexLineSegment> lstOfSegmentsInShape in lstShapes )
            {
                clsVertexShape2D oNewVertexShape = new clsVertexShape2D( lstOfSegmentsInShape );
                lstOfSegments.Add( oNewVertexShape );
            }

            return lstOfSegments;
        }


    }
}
