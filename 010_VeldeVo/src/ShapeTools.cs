/*
 * Geometry and CSV helpers for a drawing model. The arc methods convert between an arc's center,
 * radius and angles and its two endpoints. DimensionLine builds two extension lines, a measure
 * line between their far ends and a label. It packs them into a new DrawingBlock, adds that block
 * to the caller's block collection and returns a reference to it at the origin. HeadersFromCSV and
 * FromCsv turn comma-split rows into one dictionary per data row, keyed by cleaned header names,
 * and keep only the columns the caller lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VeldeVo;
using VeldeVo.Drawing;

namespace VeldeVo
{
    public class ShapeTools
    {
        /// <summary>
        /// Holds the two points computed by ArcStartAndEndPoint; both stay null until that method
        /// sets them.
        /// </summary>
        public class Arc
        {
            public Point2D startpoint { get; set; }
            public Point2D endpoint { get; set; }
        }

        //return arc startpoint and endpoint
        public static Arc ArcStartAndEndPoint(DrawingArc arc)
        {
            // Each endpoint is center + Radius·(cos θ, sin θ), with the angles passed straight to
            // Math.Cos and Math.Sin, so they are taken as radians. Example: center (0,0), Radius
            // 10, StartAngle π/2 gives a start point of about (0, 10).
            double startX = arc.CenterPoint.x + (arc.Radius * Math.Cos(arc.StartAngle));
            double startY = arc.CenterPoint.y + (arc.Radius * Math.Sin(arc.StartAngle));

            double endX = arc.CenterPoint.x + (arc.Radius * Math.Cos(arc.EndAngle));
            double endY = arc.CenterPoint.y + (arc.Radius * Math.Sin(arc.EndAngle));

            return new Arc { startpoint = new Point2D(startX, startY), endpoint = new Point2D(endX, endY) };
        }

        /// <summary>
        /// The center lies on the perpendicular bisector of the chord, at distance √(r² −
        /// (chord/2)²) from the chord midpoint (mx, my). It is placed in the direction
        /// ((y1−y2)/chord, (x2−x1)/chord). Example: start (0,0), end (2,0), radius 1 gives chord 2,
        /// midpoint (1,0), root 0 and center (1,0). A radius under half the chord makes Math.Sqrt
        /// return NaN, and equal points make the chord 0, so the direction terms divide by zero.
        /// </summary>
        public static DrawingArc ArcBetweenPoints(Point2D startpoint, Point2D endpoint, double radius, bool opposite = false)
        {
            //calculate chord length
            var chordlength = Math.Sqrt(Math.Pow(endpoint.x - startpoint.x, 2) + Math.Pow(endpoint.y - startpoint.y, 2));

            var mx = (startpoint.x + endpoint.x) / 2;
            var my = (startpoint.y + endpoint.y) / 2;

            //calculate center x and y
            //centerX = mx + √(r2 - (Chord/2)2) * ((Apiste1.Y - Apiste2.Y) / Chord);
            //centerY = my + √(r2 - (Chord/2)2) * ((Apiste2.X - Apiste1.X) / Chord);

            var center = new Point2D(
                    mx + Math.Sqrt(Math.Pow(radius, 2) - Math.Pow(chordlength / 2, 2)) * ((startpoint.y - endpoint.y) / chordlength),
                    my + Math.Sqrt(Math.Pow(radius, 2) - Math.Pow(chordlength / 2, 2)) * ((endpoint.x - startpoint.x) / chordlength)
                );

            // Atan2(center − point) is the direction from the point toward the center. That is π
            // away from the angle of the point as seen from the center, which is why the default
            // branch below adds π. Example: start (0,0) and center (1,0) give Atan2(0,1) = 0, and
            // 0 + π puts the start back at (1 + cos π, 0) = (0,0).
            var startangle = Math.Atan2(center.y - startpoint.y, center.x - startpoint.x);
            var endangle = Math.Atan2(center.y - endpoint.y, center.x - endpoint.x);

            // With opposite, y is kept, the center x becomes cx − 2r + 2·|cx − sx − r|, and both
            // angles are used without the added π. Example: start (0,0), end (2,0), r 1 and center
            // (1,0) give |1 − 0 − 1| = 0, so the center x becomes 1 − 2 + 0 = −1.
            return new DrawingArc { Radius = radius, CenterPoint = opposite ? new Point2D(center.x - (radius * 2) + (Math.Abs(center.x - startpoint.x - radius) * 2), center.y) : center, StartAngle = startangle + (opposite ? 0 : Math.PI), EndAngle = endangle + (opposite ? 0 : Math.PI) };
        }

        public static void debugobject(params object[] obj)
        {
            
        }

        public static void debugobject(Dictionary<string, object> paramss)
        {

        }

        public enum DimensionLineType
        {
            Structural = 1,
            Machinery = 2
        }

        /// <summary>
        /// Chooses the DimensionLine branch. Width gives vertical extension lines and a horizontal
        /// measure line, Height gives horizontal extension lines and a vertical one, and Length
        /// offsets both points sideways from the start-to-end direction.
        /// </summary>
        public enum DimensionLineDimension
        {
            Width = 1,
            Height = 2,
            Length = 3
        }

        /// <summary>
        /// dimline1 always starts at startpoint and dimline2 at endpoint, and dimline3 joins their
        /// far ends. Passing dimlength 0 makes the label show dimline3's length rounded to a whole
        /// number. A dim value outside the three cases skips the switch, so default-constructed
        /// lines and an unset text go into the block. The returned reference sits at (0,0) with
        /// rotation 0, so the block's primitives keep the caller's coordinates.
        /// </summary>
        public static DrawingBlockReference DimensionLine(Point2D startpoint, Point2D endpoint, double offset, DimensionLineType lineType, DimensionLineDimension dim, DrawingBlocksCollection blocks, string name = "diml_1", double dimlength = 0)
        {
            List<DrawingPrimitiveBase> primitivelist = new List<DrawingPrimitiveBase>();
            var dimline1 = new DrawingLine();
            var dimline2 = new DrawingLine();
            var dimline3 = new DrawingLine();
            double lenthinroundmillis = startpoint.distanceTo(endpoint) / 100;

            DrawingText lengthTxt = new DrawingText();

            // Distance by which the label is shifted from dimline3's midpoint, derived from the
            // provisional font size in each branch.
            double multiplyer = 1;
            switch (dim)
            {
                case DimensionLineDimension.Width:

                    // Both far ends share one y, so dimline3 is horizontal. When the start lies
                    // right of the end, the lines rise by offset from the start; otherwise they
                    // drop by offset from the end. Example: start (0,0), end (100,20), offset 10
                    // takes the else path, giving far ends (100,10) and (0,10) and a length of
                    // 100.
                    if (startpoint.x > endpoint.x)
                    {
                        dimline1 = new DrawingLine(startpoint, new Point2D(startpoint.x, startpoint.y + offset));
                        dimline2 = new DrawingLine(endpoint, new Point2D(endpoint.x, dimline1.EndPoint.y));
                    }
                    else
                    {
                        dimline2 = new DrawingLine(endpoint, new Point2D(endpoint.x, endpoint.y - offset));
                        dimline1 = new DrawingLine(startpoint, new Point2D(startpoint.x, dimline2.EndPoint.y));
                    }

                    dimline2.LineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Hidden);
                    dimline1.LineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Hidden);

                    dimline3 = new DrawingLine(new Point2D(dimline1.EndPoint.x, dimline1.EndPoint.y), new Point2D(dimline2.EndPoint.x, dimline2.EndPoint.y));

                    //if dimensionline length isnt given then calculate it by startpoint and endpoint
                    if (dimlength == 0)
                        dimlength = Math.Round(dimline3.StartPoint.distanceTo(dimline3.EndPoint), 0);

                    lengthTxt.Text = dimlength.ToString();
                    // This first FontSize only sizes the label shift. Example: dimlength 100 gives
                    // FontSize 1 and multiplyer −0.5 when the start is left of the end, so the
                    // text goes to (50, 9.5). The later assignment then sets the final FontSize to
                    // 100 / 250 = 0.4.
                    lengthTxt.FontSize = dimlength / 100;
                    if (startpoint.x > endpoint.x)
                        multiplyer = lengthTxt.FontSize / 2;
                    else
                        multiplyer = -lengthTxt.FontSize / 2;

                    lengthTxt.InsertionPoint = new VeldeVo.Point2D(dimline3.middlePoint().x, dimline3.middlePoint().y + multiplyer);
                    lengthTxt.FontSize = dimline3.StartPoint.distanceTo(dimline3.EndPoint) / 250;

                    break;

                case DimensionLineDimension.Height:

                    // Both extension lines move left by offset from whichever point the branch
                    // starts with, so they share one x and dimline3 is vertical. Example: start
                    // (0,0), end (20,100), offset 10 gives far ends (−10,0) and (−10,100).
                    if (startpoint.x > endpoint.x)
                    {
                        dimline2 = new DrawingLine(endpoint, new Point2D(endpoint.x - offset, endpoint.y));
                        dimline1 = new DrawingLine(startpoint, new Point2D(dimline2.EndPoint.x, startpoint.y));
                    }
                    else
                    {
                        dimline1 = new DrawingLine(startpoint, new Point2D(startpoint.x - offset, startpoint.y));
                        dimline2 = new DrawingLine(endpoint, new Point2D(dimline1.EndPoint.x, endpoint.y));
                    }

                    dimline2.LineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Hidden);
                    dimline1.LineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Hidden);

                    dimline3 = new DrawingLine(new Point2D(dimline1.EndPoint.x, dimline1.EndPoint.y), new Point2D(dimline2.EndPoint.x, dimline2.EndPoint.y));

                    //if dimensionline length isnt given then calculate it by startpoint and endpoint
                    if (dimlength == 0)
                        dimlength = Math.Round(dimline3.StartPoint.distanceTo(dimline3.EndPoint), 0);

                    lengthTxt.Text = dimlength.ToString();
                    lengthTxt.FontSize = dimlength / 100;
                    // The label moves horizontally by twice the font size and is rotated 90. Its
                    // font size stays dimlength / 100. Example: dimlength 100 with the start left
                    // of the end puts the text 2 units left of the midpoint.
                    if (startpoint.x > endpoint.x)
                        multiplyer = lengthTxt.FontSize * 2;
                    else
                        multiplyer = lengthTxt.FontSize * -2;

                    lengthTxt.InsertionPoint = new VeldeVo.Point2D(dimline3.middlePoint().x + multiplyer, dimline3.middlePoint().y);
                    lengthTxt.RotationAngle = 90;

                    break;

                case DimensionLineDimension.Length:

                    // Both points are shifted by the same perpendicular vector, built by Normal()
                    // and scaled by offset, so dimline3 stays parallel to the start-to-end line.
                    // When the start lies right of the end, the right-side perpendicular is
                    // subtracted instead of adding the left-side one.
                    Vector2D vector = new Vector2D(startpoint, endpoint);
                    Vector2D perpendicular = vector.GetLeftSidePerpendicularVector().Normal() * offset;
                    dimline1 = new DrawingLine(startpoint, new Point2D(startpoint.x + perpendicular.m_i, startpoint.y + perpendicular.m_j));
                    dimline2 = new DrawingLine(endpoint, new Point2D(endpoint.x + perpendicular.m_i, endpoint.y + perpendicular.m_j));
                    if(startpoint.x > endpoint.x)
                    {
                        perpendicular = vector.GetRightSidePerpendicularVector().Normal() * offset;
                        dimline1 = new DrawingLine(startpoint, new Point2D(startpoint.x - perpendicular.m_i, startpoint.y - perpendicular.m_j));
                        dimline2 = new DrawingLine(endpoint, new Point2D(endpoint.x - perpendicular.m_i, endpoint.y - perpendicular.m_j));
                    }

                        dimline2.LineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Hidden);
                    dimline1.LineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Hidden);

                    dimline3 = new DrawingLine(new Point2D(dimline1.EndPoint.x, dimline1.EndPoint.y), new Point2D(dimline2.EndPoint.x, dimline2.EndPoint.y));

                    //if dimensionline length isnt given then calculate it by startpoint and endpoint
                    if (dimlength == 0)
                        dimlength = Math.Round(dimline3.StartPoint.distanceTo(dimline3.EndPoint), 0);

                    lengthTxt.Text = dimlength.ToString();
                    lengthTxt.FontSize = dimlength / 100;
                    // The same multiplyer is added to both x and y, so the label moves diagonally
                    // from the midpoint.
                    if (startpoint.x > endpoint.x)
                        multiplyer = lengthTxt.FontSize * -2;
                    else
                        multiplyer = lengthTxt.FontSize * 2;

                    lengthTxt.InsertionPoint = new Point2D(dimline3.middlePoint().x + multiplyer, dimline3.middlePoint().y + multiplyer);

                    // angleTo's result is converted as radians into degrees, and 180 is
                    // subtracted, so the label is aligned with dimline3.
                    double ang = (dimline3.StartPoint.angleTo(dimline3.EndPoint) * 180 / (Math.PI)) - 180;

                    lengthTxt.RotationAngle = ang;

                    break;

            }
            // The block holds the text first, then dimline1, dimline2 and dimline3.
            primitivelist.Add(lengthTxt);
            primitivelist.Add(dimline1);
            primitivelist.Add(dimline2);
            primitivelist.Add(dimline3);
            DrawingBlock dblock = new DrawingBlock(name, primitivelist);
            blocks.Blocks.Add(dblock);
            return new DrawingBlockReference(dblock) { InsertionPoint = new Point2D(0, 0), Rotation = 0 };
        }

        /// <summary>
        /// Convert a single line from csv into a List<string>
        /// </summary>
        /// <param name="csvLine"></param>
        /// <returns></returns>
        public static List<string> HeadersFromCSV(string csvLine)
        {
            // The header line is split on every comma, including commas inside quotes. With fewer
            // than 10 fields, quotes and "(mm)" are removed, the text is lowercased, and the
            // fields are reversed and joined with spaces into one entry. Example: "Width
            // (mm)",Height gives the fields "width " and "height", which become "height width ".
            var headerlist = csvLine.Split(',').ToList();

            if (headerlist.Count < 10)
            {
                csvLine = csvLine.Replace("\"", "").Replace("(mm)", "").ToLower();
                var stringlist = csvLine.Split(',').ToList();
                stringlist.Reverse();
                string join = string.Join(" ", stringlist);
                headerlist.Clear();
                headerlist.Add(join);
            }
            return headerlist;
        }
        /// <summary>
        /// function, that converts CSV into a Dict<colname, value[]> - listi-dictist object
        /// </summary>
        /// <param name="sheaders"></param>
        /// <param name="csvlist"></param>
        /// <returns></returns>
        public static List<Dictionary<string, string>> FromCsv(List<string> sheaders, List<List<string>> csvlist, bool setID)
        {

            List<Dictionary<string, string>> dict = new List<Dictionary<string, string>>();


            //get CSV headers
            List<string> CSVHeaders = csvlist[0];
            // Headers lose quotes and the (mm), (m), (%) and (daN/m²) suffixes and are then
            // trimmed. Entries in sheaders must match this cleaned, case-sensitive form.
            CSVHeaders = CSVHeaders.Select(x => x.Replace("\"", "").Replace("(mm)", "").Replace("(m)", "").Replace("(%)", "").Replace("(daN/m²)", "").Trim()).ToList();

            //process csv for each object
            foreach (var item in csvlist.Skip(1))
            {
                // Rows whose first cell is null or empty produce no dictionary. The header row
                // itself is always skipped, and an empty csvlist makes csvlist[0] throw.
                if (!string.IsNullOrEmpty(item[0]))
                {
                    Dictionary<string, string> kvpair = new Dictionary<string, string>();
                    // The generated "_ID_" is added before any column, so a column whose header is
                    // also "_ID_" is dropped by the ContainsKey test.
                    if (setID)
                        kvpair.Add("_ID_", Guid.NewGuid().ToString().ToLower());
                    for (int i = 0; i < item.Count; i++)
                    {
                        // A cell is kept only when it and its header are non-empty, the header is
                        // requested and the key is still free, so the first of several equal
                        // headers wins. A row with more cells than the header row makes
                        // CSVHeaders[i] throw.
                        if (!string.IsNullOrEmpty(item[i]) && !string.IsNullOrEmpty(CSVHeaders[i]) && sheaders.Contains(CSVHeaders[i]) && !kvpair.ContainsKey(CSVHeaders[i]))
                            kvpair.Add(CSVHeaders[i], item[i]);
                    }
                    dict.Add(kvpair);
                }
            }

            return dict;
        }
    }
}
