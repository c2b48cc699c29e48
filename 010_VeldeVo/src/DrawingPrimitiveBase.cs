/*
 * Defines the common drawing object: style settings, a unique identifier, bounding-box and
 * transform hooks that subclasses override, and line-clipping helpers. GetExtents asks the four
 * overridable bound methods for values at scale 1.0. It reports whether any of them returned a
 * non-zero value, so a subclass that keeps the base defaults reads as having no extent. The three
 * lineSplit overloads follow one pattern. Each collects the crossings of a line with a cut
 * boundary, orders them by distance from the line's start, and keeps only the pieces outside the
 * boundary, using IsPointInPolygon's even-odd test to tell inside from outside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Xml.Serialization;
using Point = System.Windows.Point;

namespace VeldeVo
{
    /// <summary>
    /// Base class for all drawing.
    /// </summary>
    public class DrawingPrimitiveBase
    {
        public DrawingPrimitiveBase()
        {
            // Format "N" gives the Guid's 32 hex digits with no hyphens, so each new object gets
            // its own identifier.
            GUID = String.Empty + Guid.NewGuid().ToString("N"); 
            IsZoomedExtents = true;
        }

        /// <summary>
        /// Defaults to 1.0; the setter accepts any value, including zero or negative widths.
        /// </summary>
        private double _nLineWidth = 1.0;
        /// <summary>
        /// Width of the line
        /// </summary>
        public double LineWidth { get { return _nLineWidth; } set { _nLineWidth = value; } }

        private bool _bScaleWidth;
        /// <summary>
        /// If true, rendering tools will scale the linewidth as the figure is zoomed
        /// </summary>
        public bool ScaleWidth { get { return _bScaleWidth; } set { _bScaleWidth = value; } }

        /// <summary>
        /// Objects draw in black until Color is set.
        /// </summary>
        private System.Windows.Media.Color _oColor = System.Windows.Media.Colors.Black;
        /// <summary>
        /// The color of the line
        /// </summary>
        public System.Windows.Media.Color Color { get { return _oColor; } set { _oColor = value; } }

        /// <summary>
        /// Starts null, so an object has no layer until one is assigned.
        /// </summary>
        private clsDrawingLayer p_oLayer = null; 

        /// <summary>
        /// The drawing layer that the draw is to occur
        /// </summary>
        public clsDrawingLayer Layer
        {
            get { return p_oLayer; }
            set { p_oLayer = value; }
        }

        /// <summary>
        /// The GUID that identifies this drawing object uniquely
        /// </summary>
        public String GUID { get; set; }

        /// <summary>
        /// Children of the primitive (used commonly with Block in AutoCAD)
        /// </summary>
        public DrawingObjectDictionary Children { get; set; }

        /// <summary>
        /// Every new object starts with this set to true because the constructor sets it.
        /// </summary>
        public bool IsZoomedExtents { get;  set; }

        /// <summary>
        /// Gets the extents of the figure
        /// </summary>
        /// <param name="minX"></param>
        /// <param name="minY"></param>
        /// <param name="maxX"></param>
        /// <param name="maxY"></param>
        /// <returns></returns>
        public bool GetExtents(out double minX, out double minY, out double maxX, out double maxY)
        {
            // Each bound is requested at scale factor 1.0; DrawingText divides its alignment
            // offsets by this factor, so 1.0 gives the unscaled size.
            double lPossibleZero1 = GetMinX(1.0);
            double lPossibleZero2 = GetMinY(1.0);
            double lPossibleZero3 = GetMaxX(1.0);
            double lPossibleZero4 = GetMaxY(1.0);

            // Min and max are reordered pairwise, so swapped results still give ordered extents:
            // GetMinX 5 and GetMaxX 2 yield minX 2 and maxX 5.
            minX = Math.Min(lPossibleZero1, lPossibleZero3);
            maxX = Math.Max(lPossibleZero1, lPossibleZero3);
            minY = Math.Min(lPossibleZero2, lPossibleZero4);
            maxY = Math.Max(lPossibleZero2, lPossibleZero4);

            // Returns false only when all four raw values are exactly 0.0, the base default, so a
            // zero-size object at the origin also counts as having no extents.
            return (!(lPossibleZero1 == 0.0 && lPossibleZero3 == 0.0 && lPossibleZero2 == 0.0 && lPossibleZero4 == 0.0));
        }

        public clsDrawingLineType LineType { get; set; }

        #region Bounding box Operations

        /// <summary>
        /// These base versions return 0.0, which GetExtents reads as no extents; drawable
        /// subclasses override them.
        /// </summary>
        public virtual double GetMaxX(double dScaleFactor) { return 0.0; }
        public virtual double GetMaxY(double dScaleFactor) { return 0.0; }

        public virtual double GetMinX(double dScaleFactor) { return 0.0; }
        public virtual double GetMinY(double dScaleFactor) { return 0.0; }
        #endregion

        #region 2D Transformation Operations
        /// <summary>
        /// The base transforms do nothing; subclasses that can move or turn override them.
        /// </summary>
        public virtual void Rotate(double angle, Point2D bypoint)
        {
        }

        public virtual void Translate(Vector2D translation)
        {
        }
        #endregion

        public List<FrameworkElement> WpfObjects { get; set; }

        public virtual bool ExtendTo(Point2D point)
        {
            // does nothing in default case because we can't always extend a shape to the boundaries of the boundingbox.  E.g. Text.
            // but we can extend rectangles sometimes, lines
            return false;
        }

        //checks if a point is inside a polygon.
        public bool IsPointInPolygon(clsPolygon2D polygon, Point2D testPoint)
        {
            // Even-odd ray test: each edge from point j to point i that straddles the test point's
            // y flips result when its crossing lies strictly left of the point. With the square
            // (0,0),(2,0),(2,2),(0,2) and point (1,1), only the edges at x 2 and x 0 straddle y 1,
            // and only x 0 is left of 1, so the method returns true. An empty polygon skips the
            // loop and returns false.
            bool result = false;
            // j starts at the last point, so the first edge checked is the closing edge from the
            // last point back to the first.
            int j = polygon.Points.Count() - 1;
            for (int i = 0; i < polygon.Points.Count(); i++)
            {
                // One end strictly below the test y and the other at or above it means a vertex
                // shared by two edges is counted once, and horizontal edges never reach the
                // division below.
                if (polygon.Points[i].y < testPoint.y && polygon.Points[j].y >= testPoint.y ||
                polygon.Points[j].y < testPoint.y && polygon.Points[i].y >= testPoint.y)
                {
                    // x of the edge at the test point's y, found by linear interpolation between
                    // points i and j.
                    if (polygon.Points[i].x + (testPoint.y - polygon.Points[i].y) / (polygon.Points[j].y - polygon.Points[i].y) * (polygon.Points[j].x - polygon.Points[i].x) < testPoint.x)
                    {
                        result = !result;
                    }
                }
                j = i;
            }
            return result;
        }

        // splits a line to its specific parts if the intersect with the boundaries of there given opolygon
        public List<DrawingPrimitiveBase> lineSplit(List<DrawingPrimitiveBase> cutArea, DrawingLine lineToCut)
        {
            // The lines in cutArea serve both as boundary edges and, through their end points, as
            // polygon vertices for the inside tests. Every element of cutArea and linesToCut must
            // be a DrawingLine, or the foreach cast throws.
            List<DrawingPrimitiveBase> resultNew = new List<DrawingPrimitiveBase>();
            List<clsLine2D> regionCutLines = new List<clsLine2D>();
            List<Point2D> acutAreaPoints = new List<Point2D>();
            clsLine2D linetoCutline = new clsLine2D(lineToCut.StartPoint, lineToCut.EndPoint);
            List<Point2D> storePoints = new List<Point2D>();
            clsPolygon2D regionCut = new clsPolygon2D(acutAreaPoints);
            foreach (DrawingLine line in cutArea)
            {
                regionCutLines.Add(new clsLine2D(line.StartPoint, line.EndPoint));
                acutAreaPoints.Add(line.StartPoint);
                acutAreaPoints.Add(line.EndPoint);
            }
            for (int i = 0; i < regionCutLines.Count; i++)
            {
                Point2D linecutPoint = new Point2D();
                // A null result means this boundary edge and the line do not meet, so only real
                // crossings are stored.
                linecutPoint = (regionCutLines[i].getIntersectionWith(linetoCutline, true, true));
                if (linecutPoint != null)
                    storePoints.Add(linecutPoint);
            }
            // With two or more hits, ordered by distance from the start, the pieces run from the
            // start to the first hit, between alternate inner hits, and from the last hit to the end.
            if (storePoints.Count() > 1)
            {
                // Sorting by distance from StartPoint makes consecutive entries bound consecutive
                // pieces of the line.
                storePoints = storePoints.OrderBy(x => new Vector2D(lineToCut.StartPoint, new Point2D(x.x, x.y)).Length()).ToList();
                for (int i = 0; i < (storePoints.Count() - 1); i++)
                {
                    // Pieces are added only when both end points lie outside regionCut; otherwise
                    // this branch adds nothing for the line.
                    if (!IsPointInPolygon(regionCut, lineToCut.StartPoint) && !IsPointInPolygon(regionCut, lineToCut.EndPoint))
                    {
                        if (i == 0)
                            resultNew.Add(new DrawingLine(lineToCut.StartPoint, storePoints[i]));
                        // With four hits h0 to h3 and both ends outside, i 0 adds start-h0, i 1
                        // adds h1-h2, and i 2 adds h3-end. With two hits, i 0 adds both start-h0
                        // and h1-end.
                        if (i % 2 == 1)
                            resultNew.Add(new DrawingLine(storePoints[i], storePoints[i + 1]));
                        if (i == storePoints.Count() - 2)
                            resultNew.Add(new DrawingLine(storePoints[i + 1], lineToCut.EndPoint));
                    }
                }
            }
            else if (storePoints.Count() == 1)
            {
                // one of the startpoint and endpoint is outside and inside
                if (!IsPointInPolygon(regionCut, lineToCut.StartPoint) && IsPointInPolygon(regionCut, lineToCut.EndPoint))
                {
                    // Start outside and end inside: keep the part from the start to the crossing.
                    resultNew.Add(new DrawingLine(lineToCut.StartPoint, storePoints[0]));
                }
                else
                {
                    // Every other single-hit case keeps the part from EndPoint to the crossing, so
                    // this piece runs from end to hit rather than from hit to end.
                    resultNew.Add(new DrawingLine(lineToCut.EndPoint, storePoints[0]));
                }
            }
            else
            {
                // With no crossings the line is kept whole only if both ends are outside, so a
                // line lying fully inside is dropped.
                if (!IsPointInPolygon(regionCut, lineToCut.StartPoint) && !IsPointInPolygon(regionCut, lineToCut.EndPoint))
                    resultNew.Add(new DrawingLine(lineToCut.StartPoint, lineToCut.EndPoint));
            }

            return resultNew;
        }

        /// <summary>
        /// This function cuts all lines that intersect the boundaries of the given boundaries and the function
        /// returns the cut lines
        /// </summary>
        /// <param name="obounds"></param>
        /// <param name="linesToCut"></param>
        /// <returns></returns>
        public List<DrawingPrimitiveBase> lineSplit(clsPolygon2D obounds, List<DrawingPrimitiveBase> linesToCut)
        {
            // Same clipping against an explicit polygon whose edges join consecutive points, plus
            // a closing edge from the last point to the first. Last() throws if obounds has no
            // points.
            List<DrawingPrimitiveBase> resultNew = new List<DrawingPrimitiveBase>();
            List<clsLine2D> regionCutLines = new List<clsLine2D>();
            for (int i = 0; i < obounds.Points.Count() - 1; i++)
            {
                regionCutLines.Add(new clsLine2D(obounds.Points[i], obounds.Points[i + 1]));
            }
            regionCutLines.Add(new clsLine2D(obounds.Points.Last(), obounds.Points.First()));

            foreach (DrawingLine lineToCut in linesToCut)
            {
                List<Point2D> storePoints = new List<Point2D>();
                clsLine2D linetoCutline = new clsLine2D(lineToCut.StartPoint, lineToCut.EndPoint);
                for (int i = 0; i < regionCutLines.Count; i++)
                {
                    Point2D linecutPoint = new Point2D();
                    linecutPoint = (regionCutLines[i].getIntersectionWith(linetoCutline, true, true));

                    if (linecutPoint != null)
                        storePoints.Add(linecutPoint);
                }

                // Hits are ordered by distance from StartPoint so the walk below visits them along
                // the line.
                storePoints = (from i in storePoints orderby new Vector2D(lineToCut.StartPoint, new Point2D(i.x, i.y)).Length() select i).ToList();

                // With two or more hits the line is walked as start-h0, h0-h1, and so on up to
                // hLast-end, and each piece is kept when its midpoint is outside. For a line from
                // (-1,1) to (3,1) across the square 0..2, the pieces with midpoints (-0.5,1) and
                // (2.5,1) are kept and the middle one at (1,1) is dropped.
                if (storePoints.Count() > 1)
                {
                    Point2D start = lineToCut.StartPoint;
                    Point2D end = new Point2D();
                    for (int i = 0; i < (storePoints.Count() + 1); i++)
                    {
                        // The extra final pass, where i equals the hit count, ends the last piece
                        // at EndPoint.
                        if (i >= storePoints.Count())
                        {
                            end = lineToCut.EndPoint;
                        }
                        else
                        {
                            end = storePoints[i];
                        }
                        if (i > 0)
                        {
                            // From the second pass on, each piece starts at the previous hit.
                            start = storePoints[i - 1];
                        }
                        if (!IsPointInPolygon(obounds, new DrawingLine(start, end).middlePoint()))
                            resultNew.Add(new DrawingLine(start, end));
                    }
                }
                else if (storePoints.Count() == 1)
                {
                    // one of the startpoint and endpoint is outside and inside
                    if (!IsPointInPolygon(obounds, lineToCut.StartPoint) && IsPointInPolygon(obounds, lineToCut.EndPoint))
                    {
                        // Start outside and end inside: keep the part from the start to the
                        // crossing.
                        resultNew.Add(new DrawingLine(lineToCut.StartPoint, storePoints[0]));
                    }
                    else
                    {
                        // All other single-hit cases keep the part from EndPoint to the crossing.
                        resultNew.Add(new DrawingLine(lineToCut.EndPoint, storePoints[0]));
                    }
                }
                else
                {
                    // No crossings: the line survives only when both ends are outside obounds.
                    if (!IsPointInPolygon(obounds, lineToCut.StartPoint) && !IsPointInPolygon(obounds, lineToCut.EndPoint))
                        resultNew.Add(new DrawingLine(lineToCut.StartPoint, lineToCut.EndPoint));
                }
            }

            return resultNew;
        }

        /// <summary>
        /// This function splits all given lines of the cuArea outer boundaries
        /// </summary>
        /// <param name="cutArea">the area that defines the boundaries</param>
        /// <param name="linesToCut">the lines that need to be cut to relevant regions</param>
        /// <returns></returns>
        public List<DrawingPrimitiveBase> lineSplit(List<DrawingPrimitiveBase> cutArea, List<DrawingPrimitiveBase> linesToCut)
        {
            // Uses the first overload's boundary built from cutArea lines with the second
            // overload's midpoint walk; the edges and vertex list are rebuilt for every line to
            // cut.
            List<DrawingPrimitiveBase> resultNew = new List<DrawingPrimitiveBase>();
            foreach (DrawingLine lineToCut in linesToCut)
            {
                List<clsLine2D> regionCutLines = new List<clsLine2D>();
                List<Point2D> storePoints = new List<Point2D>();
                List<Point2D> acutAreaPoints = new List<Point2D>();
                clsLine2D linetoCutline = new clsLine2D(lineToCut.StartPoint, lineToCut.EndPoint);
                clsPolygon2D regionCut = new clsPolygon2D(acutAreaPoints);
                foreach (DrawingLine line in cutArea)
                {
                    regionCutLines.Add(new clsLine2D(line.StartPoint, line.EndPoint));
                    acutAreaPoints.Add(line.StartPoint);
                    acutAreaPoints.Add(line.EndPoint);
                }
                for (int i = 0; i < regionCutLines.Count; i++)
                {
                    Point2D linecutPoint = new Point2D();
                    linecutPoint = (regionCutLines[i].getIntersectionWith(linetoCutline, true, true));
                    if (linecutPoint != null)
                        storePoints.Add(linecutPoint);
                }

                storePoints = (from i in storePoints orderby new Vector2D(lineToCut.StartPoint, new Point2D(i.x, i.y)).Length() select i).ToList();

                if (storePoints.Count() > 1)
                {
                    Point2D start = lineToCut.StartPoint;
                    Point2D end = new Point2D();
                    for (int i = 0; i < (storePoints.Count() + 1); i++)
                    {
                        if (i >= storePoints.Count())
                        {
                            end = lineToCut.EndPoint;
                        }
                        else
                        {
                            end = storePoints[i];
                        }
                        if (i > 0)
                        {
                            start = storePoints[i - 1];
                        }
                        // The midpoint is tested against the polygon built from cutArea end
                        // points, where each line adds its start and then its end.
                        if (!IsPointInPolygon(regionCut, new DrawingLine(start, end).middlePoint()))
                            resultNew.Add(new DrawingLine(start, end));
                    }
                }
                else if (storePoints.Count() == 1)
                {
                    // one of the startpoint and endpoint is outside and inside
                    if (!IsPointInPolygon(regionCut, lineToCut.StartPoint) && IsPointInPolygon(regionCut, lineToCut.EndPoint))
                    {
                        resultNew.Add(new DrawingLine(lineToCut.StartPoint, storePoints[0]));
                    }
                    else
                    {
                        resultNew.Add(new DrawingLine(lineToCut.EndPoint, storePoints[0]));
                    }
                }
                else
                {
                    // No crossings: the line is kept whole only when both ends lie outside
                    // regionCut.
                    if (!IsPointInPolygon(regionCut, lineToCut.StartPoint) && !IsPointInPolygon(regionCut, lineToCut.EndPoint))
                        resultNew.Add(new DrawingLine(lineToCut.StartPoint, lineToCut.EndPoint));
                }
            }

            return resultNew;
        }
    }
}
