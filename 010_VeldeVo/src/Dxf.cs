/*
 * Reads lines and polylines from an AC1009-style DXF text file into drawing primitives, and writes
 * drawing objects out as a DXF text file. Export goes through ExportToDxf, which writes the
 * HEADER, CLASSES, TABLES, BLOCKS, ENTITIES and OBJECTS sections in that order, each opened with
 * SECTION and closed with ENDSEC, and then the EOF marker. Every code and value pair passes
 * through WriteDxfTag, whose padded code format is what the importer's string comparisons such as
 * " 10" match. Most entity writers divide coordinates and sizes by the drawing unit factor, and
 * all numbers are written and parsed with the invariant culture.
 */
using VeldeVo.Drawing;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace VeldeVo
{
    /// <summary>
    /// Holds no state between calls; each import or export opens its own reader or writer.
    /// </summary>
    public class Dxf
    {
        /// <summary>
        /// Scans the file line by line and acts only on the POLYLINE and LINE entity names,
        /// ignoring every other line, and returns the primitives in file order. Any exception
        /// during reading or parsing, such as a missing file or a value that is not a number, is
        /// swallowed. The caller then gets the primitives completed before the failure, or an empty
        /// list when the file could not be opened.
        /// </summary>
        public List<DrawingPrimitiveBase> ImportFromDxf_AC1009(string fileName)
        {
            List<DrawingPrimitiveBase> lstPrimitives = new List<DrawingPrimitiveBase>();
            try
            {
                using (StreamReader sr = new StreamReader(fileName))
                {
                    string readLine = string.Empty;
                    // lastType records the last entity or vertex marker seen. The polyline loop
                    // uses it to tell vertex coordinates apart from the polyline's own header
                    // values.
                    string lastType = "READ";
                    while ((readLine = sr.ReadLine()) != null)
                    {
                        // WriteDxfTag pads group codes below 10 with two spaces, for example "  8"
                        // for the layer, so those code lines are skipped here. Codes 10 and above
                        // start with one space and still reach the switch.
                        if (readLine.StartsWith("  "))
                        {
                            continue;
                        }
                        switch (readLine)
                        {
                            case "POLYLINE":
                                {
                                    lastType = "POLYLINE";
                                    List<Point2D> lstPoints = new List<Point2D>();
                                    // One scratch point is reused for all vertices. Point2D is a
                                    // reference type (it is assigned null elsewhere in this
                                    // class), so a new Point2D is created for each list entry;
                                    // adding tmpPoint2D itself would make every entry the same
                                    // object.
                                    Point2D tmpPoint2D = new Point2D();
                                    // The loop ends at a SEQEND that follows at least one VERTEX,
                                    // so a SEQEND seen earlier does not end the polyline, or at the
                                    // end of the file.
                                    while ((readLine = sr.ReadLine()) != null && (readLine != "SEQEND" || lastType != "VERTEX"))
                                    {
                                        if (readLine == "VERTEX")
                                        {
                                            lastType = "VERTEX";
                                            continue;
                                        }
                                        // Coordinates read before the first VERTEX belong to the
                                        // POLYLINE header and are ignored, because lastType is
                                        // still "POLYLINE" at that point.
                                        if (lastType == "VERTEX")
                                        {
                                            // The value sits on the line after its group code, so
                                            // sr.ReadLine() consumes it here, and the loop
                                            // continues with the next code line.
                                            if (readLine == " 10")
                                            {
                                                tmpPoint2D.x = double.Parse(sr.ReadLine(), CultureInfo.InvariantCulture);
                                            }
                                            // A vertex is stored when its y (code 20) arrives,
                                            // paired with the most recent x. A vertex without code
                                            // 20 adds no point, and one without code 10 reuses the
                                            // previous vertex's x.
                                            if (readLine == " 20")
                                            {
                                                tmpPoint2D.y = double.Parse(sr.ReadLine(), CultureInfo.InvariantCulture);
                                                lstPoints.Add(new Point2D(tmpPoint2D.x, tmpPoint2D.y));
                                            }
                                        }
                                    }
                                    // A polyline is added even when no vertex was read, for
                                    // example when the file ends right after POLYLINE, giving a
                                    // DrawingPolyline with an empty point list.
                                    lstPrimitives.Add(new DrawingPolyline(lstPoints));
                                    continue;
                                }
                            case "LINE":
                                {
                                    Point2D tmpPointLineStart = new Point2D();
                                    Point2D tmpPointLineEnd = new Point2D();
                                    // Reads code and value pairs until the end-point y (code 21)
                                    // has been consumed or the file ends. Any code that never
                                    // appears leaves that coordinate as the Point2D constructor
                                    // set it.
                                    do
                                    {
                                        readLine = sr.ReadLine();
                                        if (readLine == " 10")
                                        {
                                            tmpPointLineStart.x = double.Parse(sr.ReadLine(), CultureInfo.InvariantCulture);
                                        }
                                        if (readLine == " 20")
                                        {
                                            tmpPointLineStart.y = double.Parse(sr.ReadLine(), CultureInfo.InvariantCulture);
                                        }
                                        if (readLine == " 11")
                                        {
                                            tmpPointLineEnd.x = double.Parse(sr.ReadLine(), CultureInfo.InvariantCulture);
                                        }
                                        if (readLine == " 21")
                                        {
                                            tmpPointLineEnd.y = double.Parse(sr.ReadLine(), CultureInfo.InvariantCulture);
                                        }
                                    }
                                    while (readLine != null && readLine != " 21");
                                    // The line is added even if the file ended before code 21,
                                    // using whichever coordinates were found.
                                    lstPrimitives.Add(new DrawingLine(tmpPointLineStart, tmpPointLineEnd));
                                    continue;
                                }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // The block name is the last '/'-separated part of the path with ".dxf" removed, so
            // "drawings/part.dxf" gives "part".
            DrawingBlock drawingBlock = new DrawingBlock(fileName.Split('/').Last().Replace(".dxf", ""), lstPrimitives);

            return lstPrimitives;
        }

        /// <summary>
        /// Writes all sections into a new or overwritten file. A failure while opening or writing
        /// is shown in a message box rather than thrown, and the file may then hold only the
        /// sections written before it. The using block disposes the writer so that buffered output
        /// reaches the file.
        /// </summary>
        public void ExportToDxf(string sFileName, DrawingObjectDictionary dictObjects, clsDrawingParameters oDrawingParameters)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(sFileName))
                {
                    WriteDxfHeader(sw);
                    WriteDxfClasses(sw);
                    WriteDxfTables(sw);
                    WriteDxfBlocks(sw);
                    WriteDxfEntities(sw, dictObjects, oDrawingParameters);
                    WriteDxfObjects(sw);
                    WriteDxfEndOfFile(sw);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to write to file: " + ex.Message);
            }
        }

        #region "Dxf Writing"

        /// <summary>
        /// Sets $ACADVER to AC1009 plus fixed $LTSCALE and $DIMSCALE values. Each header variable
        /// is a code 9 name pair followed by its value pair.
        /// </summary>
        private void WriteDxfHeader(StreamWriter oFile)
        {
            WriteDxfTag(0, "SECTION", oFile);
            WriteDxfTag(2, "HEADER", oFile);
            WriteDxfTag(9, "$ACADVER", oFile);
            WriteDxfTag(1, "AC1009", oFile);
            WriteDxfTag(9, "$LTSCALE", oFile);
            WriteDxfTag(40, "5.0", oFile);
            WriteDxfTag(9, "$DIMSCALE", oFile);
            WriteDxfTag(40, "100.0", oFile);
            WriteDxfTag(0, "ENDSEC", oFile);
        }

        /// <summary>
        /// CLASSES, like BLOCKS and OBJECTS, is written empty, with only its SECTION, name and
        /// ENDSEC pairs.
        /// </summary>
        private void WriteDxfClasses(StreamWriter oFile)
        {
            WriteDxfTag(0, "SECTION", oFile);
            WriteDxfTag(2, "CLASSES", oFile);
            WriteDxfTag(0, "ENDSEC", oFile);
        }

        private void WriteDxfTables(StreamWriter oFile)
        {
            WriteDxfTag(0, "SECTION", oFile);
            WriteDxfTag(2, "TABLES", oFile);

            // The LTYPE table comes before the LAYER table, whose entries name line types.
            WriteLinetypeTable(oFile);
            WriteLayerTable(oFile);

            WriteDxfTag(0, "ENDSEC", oFile);
        }

        private void WriteDxfBlocks(StreamWriter oFile)
        {
            WriteDxfTag(0, "SECTION", oFile);
            WriteDxfTag(2, "BLOCKS", oFile);
            WriteDxfTag(0, "ENDSEC", oFile);
        }

        /// <summary>
        /// Sends each object, by its runtime type, to one writer, and objects of a type not listed
        /// here produce no output. The checks run in this order, so an object matching more than
        /// one type goes to the first matching writer.
        /// </summary>
        private void WriteDxfEntities(StreamWriter oFile, Dictionary<string, DrawingPrimitiveBase> lstObjects, clsDrawingParameters oDrawingParameters)
        {
            WriteDxfTag(0, "SECTION", oFile);
            WriteDxfTag(2, "ENTITIES", oFile);

            foreach (DrawingPrimitiveBase oDrawingObject in lstObjects.Values)
            {
                if (oDrawingObject is DrawingLine)
                {
                    WriteDxfLine((DrawingLine)oDrawingObject, oFile, oDrawingParameters);
                }
                else if (oDrawingObject is DrawingArc)
                {
                    WriteDxfArc((DrawingArc)oDrawingObject, oFile, oDrawingParameters);
                }
                else if (oDrawingObject is DrawingCircle)
                {
                    WriteDxfCircle((DrawingCircle)oDrawingObject, oFile, oDrawingParameters);
                }
                else if (oDrawingObject is DrawingText)
                {
                    WriteDxfText((DrawingText)oDrawingObject, oFile, oDrawingParameters);
                }
                else if (oDrawingObject is clsTriangle3D)
                {
                    WriteDxf3DFace((clsTriangle3D)oDrawingObject, oFile, oDrawingParameters);
                }
            }
            WriteDxfTag(0, "ENDSEC", oFile);
        }

        /// <summary>
        /// Writes a TEXT entity. The layer defaults to "0" when the text has none, as in the other
        /// entity writers, and the insertion point is scaled by the unit factor with z fixed at 0.
        /// </summary>
        private void WriteDxfText(DrawingText oText, StreamWriter oFile, clsDrawingParameters oDrawingParameters)
        {
            WriteDxfTag(0, "TEXT", oFile);
            if (oText.Layer != null)
            {
                WriteDxfTag(8, oText.Layer.Name, oFile);
            }
            else
            {
                WriteDxfTag(8, "0", oFile);
            }
            WriteDxfTag(10, (oText.InsertionPoint.x / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(20, (oText.InsertionPoint.y / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(30, "0", oFile);

            // The alignment point (codes 11/21) is one unit from the insertion point in the
            // rotation direction, which is given in degrees. For example, at angle 0 it is at
            // (x+1, y).
            WriteDxfTag(11, (oText.InsertionPoint.x / oDrawingParameters.DrawingUnit.Factor + Math.Cos(oText.RotationAngle * Math.PI / 180)).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(21, (oText.InsertionPoint.y / oDrawingParameters.DrawingUnit.Factor + Math.Sin(oText.RotationAngle * Math.PI / 180)).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(31, "0", oFile);

            // Letters listed in getUnicodeText are escaped before the string is written.
            WriteDxfTag(1, getUnicodeText(oText.Text), oFile);
            // Text height is the font size divided by the unit factor and then halved, so a font
            // size of 40 with factor 10 gives 2.
            WriteDxfTag(40, (oText.FontSize / oDrawingParameters.DrawingUnit.Factor / 2).ToString(CultureInfo.InvariantCulture), oFile);
            // Rotation is written unchanged in degrees, the same unit the alignment point
            // calculation above assumes.
            WriteDxfTag(50, oText.RotationAngle.ToString(CultureInfo.InvariantCulture), oFile);

            // Code 72 is the integer value of the horizontal alignment enum, as is.
            WriteDxfTag(72, Convert.ToInt32(oText.HorizontalTextAlignment).ToString(CultureInfo.InvariantCulture), oFile);
            // Code 73 reverses the vertical alignment's integer value, so 0 becomes 3 and 3
            // becomes 0. DXF reads 3 as top and 0 as baseline.
            WriteDxfTag(73, (3 - Convert.ToInt32(oText.VerticalTextAlignment)).ToString(CultureInfo.InvariantCulture), oFile);
        }

        /// <summary>
        /// Replaces only the seven letters listed with DXF \U+XXXX escapes of their Unicode code
        /// points and leaves all other characters as they are. A null text throws on the first
        /// Replace.
        /// </summary>
        private string getUnicodeText(string text)
        {
            text = text.Replace("ä", @"\U+00E4");
            text = text.Replace("Ä", @"\U+00C4");
            text = text.Replace("ö", @"\U+00F6");
            text = text.Replace("Ö", @"\U+00D6");
            text = text.Replace("å", @"\U+00E5");
            text = text.Replace("Å", @"\U+00C5");
            text = text.Replace("Ø", @"\U+00D8");
            return text;
        }

        /// <summary>
        /// Writes a 3DFACE whose fourth corner (codes 13/23/33) repeats the third, which is how a
        /// four-corner face describes a triangle in DXF. Unlike the 2D writers, it writes
        /// coordinates as stored, including z, without dividing by the unit factor. The triangle
        /// needs at least three points or the indexing throws.
        /// </summary>
        private void WriteDxf3DFace(clsTriangle3D oTriangle, StreamWriter oFile, clsDrawingParameters oDrawingParameters)
        {
            WriteDxfTag(0, "3DFACE", oFile);
            if (oTriangle.Layer != null)
            {
                WriteDxfTag(8, oTriangle.Layer.Name, oFile);
            }
            else
            {
                WriteDxfTag(8, "0", oFile);
            }
            WriteDxfTag(10, oTriangle.Points[0].x.ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(20, oTriangle.Points[0].y.ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(30, oTriangle.Points[0].z.ToString(CultureInfo.InvariantCulture), oFile);

            WriteDxfTag(11, oTriangle.Points[1].x.ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(21, oTriangle.Points[1].y.ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(31, oTriangle.Points[1].z.ToString(CultureInfo.InvariantCulture), oFile);

            WriteDxfTag(12, oTriangle.Points[2].x.ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(22, oTriangle.Points[2].y.ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(32, oTriangle.Points[2].z.ToString(CultureInfo.InvariantCulture), oFile);

            WriteDxfTag(13, oTriangle.Points[2].x.ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(23, oTriangle.Points[2].y.ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(33, oTriangle.Points[2].z.ToString(CultureInfo.InvariantCulture), oFile);
        }

        /// <summary>
        /// Writes a LINE with both endpoints scaled by the unit factor and z fixed at 0. For factor
        /// 10, a start x of 250 is written as 25.
        /// </summary>
        private void WriteDxfLine(DrawingLine oLine, StreamWriter oFile, clsDrawingParameters oDrawingParameters)
        {
            WriteDxfTag(0, "LINE", oFile);
            if (oLine.Layer != null)
            {
                WriteDxfTag(8, oLine.Layer.Name, oFile);
            }
            else
            {
                WriteDxfTag(8, "0", oFile);
            }
            WriteDxfTag(10, (oLine.StartPoint.x / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(20, (oLine.StartPoint.y / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(30, "0", oFile);
            WriteDxfTag(11, (oLine.EndPoint.x / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(21, (oLine.EndPoint.y / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(31, "0", oFile);
        }

        /// <summary>
        /// Writes a DIMENSION entity with block name "*D2". The definition point p2 is derived in
        /// one of two ways below; when neither works, the method returns after only the entity type
        /// and layer pairs have been written.
        /// </summary>
        private void WriteDxfLinearDimension(clsDrawingLinearDimension oDimension, StreamWriter oFile, clsDrawingParameters oDrawingParameters)
        {
            WriteDxfTag(0, "DIMENSION", oFile);

            if (oDimension.Layer != null)
            {
                WriteDxfTag(8, oDimension.Layer.Name, oFile);
            }
            else
            {
                WriteDxfTag(8, "0", oFile);
            }
            #region dimension line and measure
            Point2D p1 = null, p2 = null;
            if (oDimension.DimensionVector == null)
            {
                // Without an explicit dimension vector, a zero offset leaves no place for the
                // dimension line, so nothing more is written.
                if (oDimension.DimensionOffset == 0)
                {
                    return;
                }
                // The measured line runs from StartPoint to EndPoint. Its left-side perpendicular,
                // normalised and multiplied by DimensionOffset, moves both endpoints by the same
                // vector, so p1 to p2 stays parallel to the measured line; a negative offset moves
                // it to the other side.
                var objMeasureLine = new Vector2D(oDimension.StartPoint, oDimension.EndPoint);
                objMeasureLine.Normal();
                var ldnOffsetVector = objMeasureLine.GetLeftSidePerpendicularVector();
                ldnOffsetVector.Normalize();
                ldnOffsetVector *= oDimension.DimensionOffset;
                ldnOffsetVector.Normal();
                p1 = oDimension.StartPoint + ldnOffsetVector;
                p2 = oDimension.EndPoint + ldnOffsetVector;
            }
            else
            {
                // With an explicit vector, p2 is EndPoint moved by DimensionVector. p1 comes from
                // projecting the measured span onto a perpendicular of that vector.
                oDimension.DimensionVector.Normal();
                p2 = oDimension.EndPoint + oDimension.DimensionVector;
                Vector2D measureVector = new Vector2D(oDimension.EndPoint, oDimension.StartPoint, false);
                measureVector.OppositeVector().Normal();
                // The determinant is the 2D cross product of the dimension vector and the measured
                // span, and its sign chooses which perpendicular to project onto. For example,
                // dimension vector (0,1) and span (1,0) give 0·0 − 1·1 = −1, so the right-side
                // perpendicular is used.
                double determinant = oDimension.DimensionVector.m_i * measureVector.j - oDimension.DimensionVector.j * measureVector.m_i;
                Vector2D projVector = null;
                // Zero means the span is parallel to the dimension vector, with no extent across
                // it. The user is told and nothing more is written.
                if (determinant == 0)
                {
                    MessageBox.Show("dimension direction is not well defined");
                    return;
                }
                else if (determinant < 0)
                {
                    projVector = oDimension.DimensionVector.GetRightSidePerpendicularVector();
                }
                else if (determinant >= 0)
                {
                    projVector = oDimension.DimensionVector.GetLeftSidePerpendicularVector();
                }

                // p1 is p2 plus this projection, so the dimension line from p2 to p1 covers the
                // span's extent along the chosen perpendicular.
                Vector2D newMeasureLine = measureVector.ProjectTo(projVector);
                p1 = p2 + newMeasureLine;
            }

            // Only p2 is written, as the definition point in codes 10/20, scaled like the other
            // coordinates.
            WriteDxfTag(2, "*D2", oFile);
            WriteDxfTag(10, (p2.x / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(20, (p2.y / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(30, "0", oFile);

            //text
            Point2D insertPoint = (p1 + p2) / 2;
            // Text height is 100 times the style's text height, and the text offset is 0.8 of
            // that. A style height of 2.5 gives 250 and 200.
            double textHeight = 100 * oDimension.ActualDimensionStyle.TextHeight;
            Vector2D line = new Vector2D(p1, p2);
            Vector2D orthogonalLineLeft = line.GetLeftSidePerpendicularVector();
            Vector2D textVectorNormalized = orthogonalLineLeft.Normal();
            // The perpendicular is flipped when it points downward, or when it points right on a
            // vertical dimension line. The text offset therefore points up, or left for vertical
            // lines.
            if (orthogonalLineLeft.j < 0 || (orthogonalLineLeft.j == 0 && orthogonalLineLeft.m_i > 0)) { textVectorNormalized = textVectorNormalized.OppositeVector(); }
            var textVector = textVectorNormalized * (textHeight * 0.8);
            #endregion
            WriteDxfTag(11, (oDimension.EndPoint.x / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(21, (oDimension.EndPoint.y / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(31, "0", oFile);
            // Codes 13/23 and 14/24 are the two measured points of a linear dimension, taken from
            // StartPoint and EndPoint.
            WriteDxfTag(13, (oDimension.StartPoint.x / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(23, (oDimension.StartPoint.y / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(33, "0", oFile);
            WriteDxfTag(14, (oDimension.EndPoint.x / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(24, (oDimension.EndPoint.y / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(34, "0", oFile);
        }

        /// <summary>
        /// Arc angles are converted from radians to degrees, so a StartAngle of π/2 is written as
        /// 90. The center and radius are scaled by the unit factor.
        /// </summary>
        private void WriteDxfArc(DrawingArc oArc, StreamWriter oFile, clsDrawingParameters oDrawingParameters)
        {
            WriteDxfTag(0, "ARC", oFile);
            if (oArc.Layer != null)
            {
                WriteDxfTag(8, oArc.Layer.Name, oFile);
            }
            else
            {
                WriteDxfTag(8, "0", oFile);
            }
            WriteDxfTag(10, (oArc.CenterPoint.x / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(20, (oArc.CenterPoint.y / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(30, "0", oFile);
            WriteDxfTag(40, (oArc.Radius / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
            double conversion = 180 / Math.PI;
            double startDeg = oArc.StartAngle * conversion;
            double endDeg = oArc.EndAngle * conversion;
            WriteDxfTag(50, startDeg.ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(51, endDeg.ToString(CultureInfo.InvariantCulture), oFile);
        }

        /// <summary>
        /// Writes an ELLIPSE with subclass marker AcDbEllipse, its layer and its scaled center
        /// point only.
        /// </summary>
        private void WriteDxfEllipse(DrawingEllipse oEllipse, StreamWriter oFile, clsDrawingParameters oDrawingParameters)
        {
            WriteDxfTag(0, "ELLIPSE", oFile);
            WriteDxfTag(100, "AcDbEllipse", oFile);
            if (oEllipse.Layer != null)
            {
                WriteDxfTag(8, oEllipse.Layer.Name, oFile);
            }
            else
            {
                WriteDxfTag(8, "0", oFile);
            }
            WriteDxfTag(10, (oEllipse.CenterPoint.x / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(20, (oEllipse.CenterPoint.y / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(30, "0", oFile);
        }

        /// <summary>
        /// Writes a CIRCLE with its scaled center and radius. A radius of 30 with factor 10 is
        /// written as 3.
        /// </summary>
        private void WriteDxfCircle(DrawingCircle oCircle, StreamWriter oFile, clsDrawingParameters oDrawingParameters)
        {
            WriteDxfTag(0, "CIRCLE", oFile);
            if (oCircle.Layer != null)
            {
                WriteDxfTag(8, oCircle.Layer.Name, oFile);
            }
            else
            {
                WriteDxfTag(8, "0", oFile);
            }
            WriteDxfTag(10, (oCircle.CenterPoint.x / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(20, (oCircle.CenterPoint.y / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
            WriteDxfTag(30, "0", oFile);
            WriteDxfTag(40, (oCircle.Radius / oDrawingParameters.DrawingUnit.Factor).ToString(CultureInfo.InvariantCulture), oFile);
        }

        private void WriteDxfObjects(StreamWriter oFile)
        {
            WriteDxfTag(0, "SECTION", oFile);
            WriteDxfTag(2, "OBJECTS", oFile);
            WriteDxfTag(0, "ENDSEC", oFile);
        }

        /// <summary>
        /// The EOF pair ends the file after the last ENDSEC.
        /// </summary>
        private void WriteDxfEndOfFile(StreamWriter oFile)
        {
            WriteDxfTag(0, "EOF", oFile);
        }

        /// <summary>
        /// Writes a group code line followed by a value line. The code is right-aligned to three
        /// characters, so 8 becomes "  8", 40 becomes " 40" and 100 stays "100"; the importer
        /// compares against these padded forms. Every comma in the value, text included, becomes a
        /// period, and surrounding whitespace is trimmed. A null value throws.
        /// </summary>
        private void WriteDxfTag(int nGroupCode, string sValue, StreamWriter oFile)
        {
            sValue = sValue.Replace(",", ".");
            string sGroupCode = nGroupCode.ToString();
            if (sGroupCode.Length < 3)
            {
                sGroupCode = new string(' ', 3 - sGroupCode.Length) + sGroupCode;
            }
            oFile.WriteLine(sGroupCode);
            oFile.WriteLine(sValue.Trim());
        }

        #endregion

        #region "Drawing Layer"

        /// <summary>
        /// Defines three layers, Solid, Center and Hidden, each with flags 0, a color number (code
        /// 62) and a line type name (code 6).
        /// </summary>
        private void WriteLayerTable(StreamWriter oFile)
        {
            WriteDxfTag(0, "TABLE", oFile);
            WriteDxfTag(2, "LAYER", oFile);
            WriteDxfSolidLayer(oFile);
            WriteDxfCenterLayer(oFile);
            WriteDxfHiddenLayer(oFile);
            WriteDxfTag(0, "ENDTAB", oFile);
        }

        private void WriteDxfSolidLayer(StreamWriter oFile)
        {
            WriteDxfTag(0, "LAYER", oFile);
            WriteDxfTag(2, "Solid", oFile);
            WriteDxfTag(70, "0", oFile);
            WriteDxfTag(62, "3", oFile);
            WriteDxfTag(6, "Continuous", oFile);
        }

        private void WriteDxfCenterLayer(StreamWriter oFile)
        {
            WriteDxfTag(0, "LAYER", oFile);
            WriteDxfTag(2, "Center", oFile);
            WriteDxfTag(70, "0", oFile);
            WriteDxfTag(62, "5", oFile);
            WriteDxfTag(6, "Center", oFile);
        }

        private void WriteDxfHiddenLayer(StreamWriter oFile)
        {
            WriteDxfTag(0, "LAYER", oFile);
            WriteDxfTag(2, "Hidden", oFile);
            WriteDxfTag(70, "0", oFile);
            WriteDxfTag(62, "4", oFile);
            WriteDxfTag(6, "Hidden", oFile);
        }

        #endregion

        #region "Linetypes"

        /// <summary>
        /// Defines the CENTER and HIDDEN line types. In each, code 73 counts the dash elements,
        /// code 40 is the total pattern length, and each code 49 is one element: positive for a
        /// dash, negative for a gap.
        /// </summary>
        private void WriteLinetypeTable(StreamWriter oFile)
        {
            WriteDxfTag(0, "TABLE", oFile);
            WriteDxfTag(2, "LTYPE", oFile);
            WriteDxfCenterLType(oFile);

            WriteDxfHiddenLType(oFile);
            WriteDxfTag(0, "ENDTAB", oFile);
        }

        private void WriteDxfByBlockLType()
        {
        }

        private void WriteDxfByLayerLType()
        {
        }

        /// <summary>
        /// Defines Continuous as a pattern with zero elements and zero length, which is a plain
        /// solid line.
        /// </summary>
        private void WriteDxfContinuousLType(StreamWriter oFile)
        {
            WriteDxfTag(0, "LTYPE", oFile);
            WriteDxfTag(2, "Continuous", oFile);
            WriteDxfTag(70, "0", oFile);
            WriteDxfTag(3, "Solid line", oFile);
            WriteDxfTag(72, "65", oFile);
            WriteDxfTag(73, "0", oFile);
            WriteDxfTag(40, "0.0", oFile);
        }

        private void WriteDxfCenterLType(StreamWriter oFile)
        {
            WriteDxfTag(0, "LTYPE", oFile);
            WriteDxfTag(2, "CENTER", oFile);
            WriteDxfTag(70, "0", oFile);
            WriteDxfTag(3, "Center ____ _ ____ _ ____ _ ____ _ ____ _ ____", oFile);
            // 65 is the ASCII 'A' alignment value that DXF line types carry in code 72.
            WriteDxfTag(72, "65", oFile);
            WriteDxfTag(73, "4", oFile);
            // The pattern length is the sum of the absolute element lengths: 31.75 + 6.35 + 6.35 +
            // 6.35 = 50.8.
            WriteDxfTag(40, "50.8", oFile);
            WriteDxfTag(49, "31.75", oFile);
            WriteDxfTag(49, "-6.349999999999999", oFile);
            WriteDxfTag(49, "6.349999999999999", oFile);
            WriteDxfTag(49, "-6.349999999999999", oFile);
        }

        private void WriteDxfHiddenLType(StreamWriter oFile)
        {

            WriteDxfTag(0, "LTYPE", oFile);
            WriteDxfTag(2, "HIDDEN", oFile);
            WriteDxfTag(70, "0", oFile);
            WriteDxfTag(3, "Hidden __ __ __ __ __ __ __ __ __ __ __ __ __ _", oFile);
            WriteDxfTag(72, "65", oFile);
            WriteDxfTag(73, "2", oFile);
            // Likewise for HIDDEN: 6.35 + 3.175 = 9.525.
            WriteDxfTag(40, "9.524999999999998", oFile);
            WriteDxfTag(49, "6.349999999999999", oFile);
            WriteDxfTag(49, "-3.174999999999999", oFile);
        }

        /// <summary>
        /// Reads a text resource embedded in this assembly, named by the assembly name, a period
        /// and sFilename. For an assembly named "App" and "a.txt", it looks up "App.a.txt". When no
        /// such resource exists, GetManifestResourceStream returns null and the StreamReader
        /// constructor throws.
        /// </summary>
        private string GetResourceContentTextFile(string sFilename)
        {
            System.Reflection.Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            StreamReader tr = new StreamReader(thisExe.GetManifestResourceStream(thisExe.GetName().Name + "." + sFilename));
            string sContent = tr.ReadToEnd();
            tr.Close();
            return sContent;
        }

        #endregion
    }
}
