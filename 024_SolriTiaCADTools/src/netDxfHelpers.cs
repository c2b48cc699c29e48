/*
 * Converts drawings between the VeldeVo primitive model and DXF through the netDxf library, in
 * both directions. Import loads a file with netDxf and falls back to the VeldeVo reader when that
 * yields no document. It builds a flat list that starts with line-type, layer and block
 * collections, followed by primitives for the supported entities. Export scans the primitive list
 * for those collections and registers line types, layers and blocks in a new DxfDocument in that
 * order. It then adds the top-level entities, whose converters look the registered tables up by
 * name. The converters share static state: the chosen line-type and layer collections, and a
 * running bounding box that sets the viewport height when a file is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VeldeVo;
using VeldeVo.Drawing;
using netDxf.Entities;
using netDxf;
using netDxf.Tables;
using System.IO;
using System.Drawing;

namespace SolriTia.CADTools
{
    /// <summary>
    /// All members are static and keep their working state in static fields; each export pass
    /// overwrites the collection fields, so exports overlapping on different threads would see each
    /// other's values.
    /// </summary>
    public class netDxfHelpers
    {
        /// <summary>
        /// Set at the start of each export pass to the first DrawingLineTypesCollection in the
        /// input, or null when there is none; getLineTypeFromDictionary reads it to find line-type
        /// scales.
        /// </summary>
        private static DrawingLineTypesCollection linetypescollection;
        /// <summary>
        /// Set at the start of each export pass to the first DrawingLayerCollection in the input,
        /// or null when there is none.
        /// </summary>
        private static DrawingLayerCollection layercollection;

        /// <summary>
        /// Imports without settings, so getDrawingLine assigns no line types and every imported
        /// line keeps its default.
        /// </summary>
        public static List<DrawingPrimitiveBase> ImportDXFFile(string filepath)
        {
            return ImportDXFFile(filepath, null);
        }

        /// <summary>
        /// Returns primitives from netDxf when it loads the file; any exception from
        /// DxfDocument.Load is swallowed and treated like a null result, which routes the file to
        /// the VeldeVo reader instead. Settings only reach the netDxf path, where they map DXF
        /// line-type names onto Hidden or Center.
        /// </summary>
        public static List<DrawingPrimitiveBase> ImportDXFFile(string filepath, DxfImportSettings settings)
        {
            DxfDocument dxfobjects = null;
            try
            {
                dxfobjects = DxfDocument.Load(filepath);
            }
            catch { }

            List<DrawingPrimitiveBase> drawingobjects = new List<DrawingPrimitiveBase>();
            // Null here means Load threw or returned nothing; either way the VeldeVo reader gets
            // the same path.
            if (dxfobjects == null)
            {
                // try with VeldeVo DXF reader, probably DXF version to old for netDXF
                drawingobjects = new Dxf().ImportFromDxf_AC1009(filepath);
            }
            else
                drawingobjects = convertToDrawingPrimitives(dxfobjects, settings);

            return drawingobjects;
        }

        // calc sizes
        private static double minX = 0;
        private static double minY = 0;
        private static double maxX = 0;
        private static double maxY = 0;

        /// <summary>
        /// Writes the primitives to a text DXF file with netDxf's default header, sizing the
        /// viewport from the bounds that the converters collect while entities are added.
        /// </summary>
        public static void ExportDXFFile(string filepath, List<DrawingPrimitiveBase> drawingobjects)
        {
            DxfDocument dxfobjects = new DxfDocument();

            // calc sizes
            minX = 0;
            minY = 0;
            maxX = 0;
            maxY = 0;

            // Must run after the bounds are reset and before ViewHeight is set, since
            // getnetDxfLine, getnetDxfArc and getnetDxfCircle grow the bounds as they convert;
            // hatch edges count too because they go through the same converters.
            insertAsnetDxfEntities(dxfobjects, drawingobjects);

            try
            {
                // View height is the larger of the two maxima, not a width or height of the
                // extent: content reaching x = 400 and y = 250 gives 400. If nothing moved either
                // maximum above zero, for example when all content lies at negative coordinates,
                // 1000 is used.
                dxfobjects.Viewport.ViewHeight = (maxX > maxY) ? maxX : maxY;
                if (dxfobjects.Viewport.ViewHeight == 0)
                    dxfobjects.Viewport.ViewHeight = 1000;
            }
            catch (Exception) { }

            // The file at filepath is overwritten; an exception from Save is not caught here and
            // reaches the caller.
            dxfobjects.Save(filepath, false);
            dxfobjects = null;
        }

        /// <summary>
        /// Builds the same entities in memory as an AutoCAD 2010 file with millimetre units and
        /// returns the stream at position 0, ready to read; the caller owns it. The bounds are not
        /// reset here, so they keep growing across stream exports until ExportDXFFile resets them.
        /// </summary>
        public static Stream ExportDXFStream(List<DrawingPrimitiveBase> drawingobjects)
        {
            DxfDocument dxfobjects = new DxfDocument();
            dxfobjects.DrawingVariables.AcadVer = netDxf.Header.DxfVersion.AutoCad2010;
            dxfobjects.DrawingVariables.InsUnits = netDxf.Units.DrawingUnits.Millimeters;

            insertAsnetDxfEntities(dxfobjects, drawingobjects);
            MemoryStream ms = new MemoryStream();
            dxfobjects.Save(ms, false);
            ms.Flush();
            ms.Position = 0;
            return ms;
        }

        /// <summary>
        /// Performs the same steps as ExportDXFStream apart from the Flush, which has no effect on
        /// a MemoryStream, so both return equivalent streams.
        /// </summary>
        public static Stream ExportDXFContents(List<DrawingPrimitiveBase> drawingobjects)
        {
            DxfDocument dxfobjects = new DxfDocument();
            dxfobjects.DrawingVariables.AcadVer = netDxf.Header.DxfVersion.AutoCad2010;
            dxfobjects.DrawingVariables.InsUnits = netDxf.Units.DrawingUnits.Millimeters;

            insertAsnetDxfEntities(dxfobjects, drawingobjects);
            MemoryStream ms = new MemoryStream();
            dxfobjects.Save(ms, false);
            ms.Position = 0;
            return ms;
        }

        /// <summary>
        /// Appends one unrotated text entity to an existing DXF file and saves it back over the
        /// same path; an exception from Load reaches the caller, while one from Save is swallowed.
        /// </summary>
        public static void AddTextToDXFFile(string filepath, Point2D point, string texttoadd, double textheight = 16)
        {
            DxfDocument dxfobjects = DxfDocument.Load(filepath);

            //create some text
            Text text1 = new Text();
            // Only x and y are used; the text lies in the z = 0 plane, with its height in drawing
            // units.
            text1.Position = new Vector3(point.x, point.y, 0);
            text1.Height = textheight;
            text1.Rotation = 0;
            text1.Value = texttoadd;
            dxfobjects.AddEntity(text1);

            try
            {
                dxfobjects.Save(filepath, false); //second parameter tells if it is in binary mode, by default it is in text mode
            }
            catch (Exception)
            {
                // om het nog even op te vangen...
            }
            dxfobjects = null;
        }

        #region netDxf entities
        /// <summary>
        /// Order matters: line types and layers must be in dxfdoc before any entity converter runs,
        /// because getLineType and getLayer search dxfdoc by name. Blocks must be added before
        /// top-level entities so that getnetDxfInsert can find them in dxfdoc.Blocks. Each
        /// collection is found by a linear scan and only the first of each kind is used; any later
        /// one is ignored.
        /// </summary>
        private static void insertAsnetDxfEntities(DxfDocument dxfdoc, List<DrawingPrimitiveBase> drawingobjects)
        {
            // Reset so that a collection from a previous export cannot carry over into this one
            // when the current list has none.
            linetypescollection = null;
            layercollection = null;
            foreach (DrawingPrimitiveBase dpb in drawingobjects)
            {
                if (dpb is DrawingLineTypesCollection)
                {
                    linetypescollection = dpb as DrawingLineTypesCollection;
                    break;
                }
            }
            if (linetypescollection != null)
            {
                if (linetypescollection.LineTypes.Count > 0)
                {
                    foreach (clsDrawingLineType dlt in linetypescollection.LineTypes.Values)
                    {
                        // Each entry yields one netDxf line type named by its enum value, e.g.
                        // Hidden, with a fixed description and dash pattern.
                        string linetypedesc = getLinetypeDescription(dlt.LineType);
                        netDxf.Tables.LineType linetype = new netDxf.Tables.LineType(getLineTypeName(dlt), linetypedesc);
                        setLinetypeSegments(dlt.LineType, linetype.Segments);
                        dxfdoc.LineTypes.Add(linetype);
                    }
                }
            }
            foreach (DrawingPrimitiveBase dpb in drawingobjects)
            {
                if (dpb is DrawingLayerCollection)
                {
                    layercollection = dpb as DrawingLayerCollection;
                    break;
                }
            }

            if (layercollection != null)
            {
                if (layercollection.Layers.Count > 0)
                {
                    foreach (clsDrawingLayer dl in layercollection.Layers.Values)
                    {
                        netDxf.Tables.Layer newlayer = new netDxf.Tables.Layer(dl.Name);
                        // The colour is copied through its ARGB value into a netDxf AciColor.
                        newlayer.Color = new netDxf.AciColor(Color.FromArgb(dl.Color.ToArgb()));
                        // The layer's line type is a new LineType built from the name alone, with
                        // no description or segments; it is not the entry added to
                        // dxfdoc.LineTypes above.
                        newlayer.LineType = new netDxf.Tables.LineType(getLineTypeName(dl.LineType), null);
                        dxfdoc.Layers.Add(newlayer);
                    }
                }
            }

            DrawingBlocksCollection blockscollection = null; ;
            foreach (DrawingPrimitiveBase dpb in drawingobjects)
            {
                if (dpb is DrawingBlocksCollection)
                {
                    blockscollection = dpb as DrawingBlocksCollection;
                    break;
                }
            }

            if (blockscollection != null)
            {
                // Block contents go through the same converters as top-level entities, so they
                // also extend the bounds and look up layers and line types in dxfdoc; block
                // references nested inside a block are not converted.
                foreach (DrawingBlock db in blockscollection.Blocks)
                {
                    netDxf.Blocks.Block newblock = new netDxf.Blocks.Block(db.Name);
                    foreach (DrawingPrimitiveBase dpb in db.Entities)
                    {
                        if (dpb is DrawingLine)
                            newblock.Entities.Add(getnetDxfLine(dpb as DrawingLine, dxfdoc));
                        // Arcs with a radius of zero or less are skipped, here and at top level.
                        if (dpb is DrawingArc && (dpb as DrawingArc).Radius > 0)
                            newblock.Entities.Add(getnetDxfArc(dpb as DrawingArc, dxfdoc));
                        if (dpb is DrawingCircle)
                            newblock.Entities.Add(getnetDxfCircle(dpb as DrawingCircle, dxfdoc));
                        if (dpb is DrawingEllipse)
                            newblock.Entities.Add(getnetDxfEllipse(dpb as DrawingEllipse, dxfdoc));
                        if (dpb is DrawingText)
                            newblock.Entities.Add(getnetDxfText(dpb as DrawingText, dxfdoc));
                        if (dpb is DrawingPolyline)
                            newblock.Entities.Add(getnetDxfPolyline(dpb as DrawingPolyline, dxfdoc));
                        if (dpb is DrawingHatch)
                        {
                            // A null hatch means the hatch was null or invalid, and it is left out
                            // of the block.
                            var hatch = getnetDxfHatch(dpb as DrawingHatch, dxfdoc);
                            if (hatch != null)
                                newblock.Entities.Add(hatch);
                        }
                    }
                    dxfdoc.Blocks.Add(newblock);
                }
            }

            // Collection objects in the list match none of these tests and produce no entity. The
            // checks are separate ifs rather than else-ifs, so a primitive matching several of
            // these types would be converted once for each.
            foreach (DrawingPrimitiveBase dpb in drawingobjects)
            {
                if (dpb is DrawingLine)
                    dxfdoc.AddEntity(getnetDxfLine(dpb as DrawingLine, dxfdoc));
                if (dpb is DrawingArc && (dpb as DrawingArc).Radius > 0)
                    dxfdoc.AddEntity(getnetDxfArc(dpb as DrawingArc, dxfdoc));
                if (dpb is DrawingCircle)
                    dxfdoc.AddEntity(getnetDxfCircle(dpb as DrawingCircle, dxfdoc));
                if (dpb is DrawingEllipse)
                    dxfdoc.AddEntity(getnetDxfEllipse(dpb as DrawingEllipse, dxfdoc));
                if (dpb is DrawingBlockReference)
                {
                    // Returns null when the referenced block was not exported, in which case
                    // nothing is added.
                    var insert = getnetDxfInsert(dpb as DrawingBlockReference, dxfdoc.Blocks, dxfdoc);
                    if (insert != null)
                        dxfdoc.AddEntity(insert);
                }
                if (dpb is DrawingText)
                    dxfdoc.AddEntity(getnetDxfText(dpb as DrawingText, dxfdoc));
                if (dpb is DrawingPolyline)
                    dxfdoc.AddEntity(getnetDxfPolyline(dpb as DrawingPolyline, dxfdoc));
                if (dpb is DrawingHatch)
                {
                    var hatch = getnetDxfHatch(dpb as DrawingHatch, dxfdoc);
                    if (hatch != null)
                        dxfdoc.AddEntity(hatch);
                }
            }
        }

        /// <summary>
        /// Description text stored with the DXF line type; any enum value other than these three
        /// gets an empty string.
        /// </summary>
        private static string getLinetypeDescription(clsDrawingLineType.LineTypes linetype)
        {
            if (linetype == clsDrawingLineType.LineTypes.Solid)
                return "Solid line";
            if (linetype == clsDrawingLineType.LineTypes.Center)
                return "_ ___ _ ___ _ ___ _ ___ _ ___ _ ___ ";
            if (linetype == clsDrawingLineType.LineTypes.Hidden)
                return "__ __ __ __ __ __ __ __ __ __ __ __ ";

            return "";
        }

        /// <summary>
        /// Appends the dash pattern in DXF convention, positive for a dash and negative for a gap,
        /// in drawing units. Solid is one segment of 1. Center is dash 5, gap 5, dash 20, gap 5, a
        /// 35-unit repeat. Hidden is dash 10, gap 5, a 15-unit repeat. Other enum values add
        /// nothing and leave the pattern empty.
        /// </summary>
        private static void setLinetypeSegments(clsDrawingLineType.LineTypes linetype, System.Collections.Generic.List<double> segments)
        {
            if (linetype == clsDrawingLineType.LineTypes.Solid)
            {
                segments.Add(1);
                return;
            }

            if (linetype == clsDrawingLineType.LineTypes.Center)
            {
                segments.Add(5);
                segments.Add(-5);
                segments.Add(20);
                segments.Add(-5);
                return;
            }
            if (linetype == clsDrawingLineType.LineTypes.Hidden)
            {
                segments.Add(10);
                segments.Add(-5);
                return;
            }
        }

        /// <summary>
        /// Height is written as FontSize directly, whereas getDrawingText stores 0.9 times the DXF
        /// height, so a text of height 10 imported and exported again comes out at 9. Each of the
        /// nine horizontal and vertical combinations picks a netDxf alignment, with Bottom mapped
        /// to the Baseline variants; any other combination keeps netDxf's default alignment.
        /// </summary>
        private static Text getnetDxfText(DrawingText drawingtext, DxfDocument dxfdoc)
        {
            Text text = new Text();
            text.Position = new Vector3(drawingtext.InsertionPoint.x, drawingtext.InsertionPoint.y, 0);
            text.Height = drawingtext.FontSize;
            // RotationAngle is passed through unconverted, unlike arc and insert angles, which are
            // converted from radians to degrees.
            text.Rotation = drawingtext.RotationAngle;
            text.Value = drawingtext.Text;
            if (drawingtext.LineType != null)
            {
                // Null if no line type of that name was registered in dxfdoc.
                text.LineType = getLineType(dxfdoc, getLineTypeName(drawingtext.LineType));
            }
            if (drawingtext.HorizontalTextAlignment == DrawingText.HorizontalTextAlignments.Left)
            {
                if (drawingtext.VerticalTextAlignment == DrawingText.VerticalTextAlignments.Top)
                {
                    text.Alignment = netDxf.Entities.TextAlignment.TopLeft;
                }
                if (drawingtext.VerticalTextAlignment == DrawingText.VerticalTextAlignments.Center)
                {
                    text.Alignment = netDxf.Entities.TextAlignment.MiddleLeft;
                }
                if (drawingtext.VerticalTextAlignment == DrawingText.VerticalTextAlignments.Bottom)
                {
                    text.Alignment = netDxf.Entities.TextAlignment.BaselineLeft;
                }
            }
            else if (drawingtext.HorizontalTextAlignment == DrawingText.HorizontalTextAlignments.Center)
            {
                if (drawingtext.VerticalTextAlignment == DrawingText.VerticalTextAlignments.Top)
                {
                    text.Alignment = netDxf.Entities.TextAlignment.TopCenter;
                }
                if (drawingtext.VerticalTextAlignment == DrawingText.VerticalTextAlignments.Center)
                {
                    text.Alignment = netDxf.Entities.TextAlignment.MiddleCenter;
                }
                if (drawingtext.VerticalTextAlignment == DrawingText.VerticalTextAlignments.Bottom)
                {
                    text.Alignment = netDxf.Entities.TextAlignment.BaselineCenter;
                }
            }
            else if (drawingtext.HorizontalTextAlignment == DrawingText.HorizontalTextAlignments.Right)
            {
                if (drawingtext.VerticalTextAlignment == DrawingText.VerticalTextAlignments.Top)
                {
                    text.Alignment = netDxf.Entities.TextAlignment.TopRight;
                }
                if (drawingtext.VerticalTextAlignment == DrawingText.VerticalTextAlignments.Center)
                {
                    text.Alignment = netDxf.Entities.TextAlignment.MiddleRight;
                }
                if (drawingtext.VerticalTextAlignment == DrawingText.VerticalTextAlignments.Bottom)
                {
                    text.Alignment = netDxf.Entities.TextAlignment.BaselineRight;
                }
            }
            text.WidthFactor = drawingtext.AcadWidthFactor;
            return text;
        }

        /// <summary>
        /// Linear, case-sensitive match on the name; returns null when absent, and the callers
        /// assign that result to the entity as it is.
        /// </summary>
        private static netDxf.Tables.LineType getLineType(DxfDocument dxfdoc, string name)
        {
            foreach (netDxf.Tables.LineType lt in dxfdoc.LineTypes)
                if (lt.Name == name)
                    return lt;
            return null;
        }

        /// <summary>
        /// Linear, case-sensitive match on the layer name; callers only assign a non-null result,
        /// so an unknown layer leaves the entity on its own default layer.
        /// </summary>
        private static Layer getLayer(DxfDocument dxfdoc, string name)
        {
            foreach (Layer lt in dxfdoc.Layers)
                if (lt.Name == name)
                    return lt;
            return null;
        }

        /// <summary>
        /// Besides building the line, records both endpoints in the shared bounds. For typed lines
        /// the scale comes from the matching entry of linetypescollection when that entry's
        /// LineTypeScale is above zero, otherwise it is 1.
        /// </summary>
        private static Line getnetDxfLine(DrawingLine drawingline, DxfDocument dxfdoc)
        {
            Line nd = new Line();
            nd.StartPoint = new netDxf.Vector3(drawingline.StartPoint.x, drawingline.StartPoint.y, 0);
            nd.EndPoint = new netDxf.Vector3(drawingline.EndPoint.x, drawingline.EndPoint.y, 0);
            if (drawingline.LineType != null)
            {
                nd.LineType = getLineType(dxfdoc, getLineTypeName(drawingline.LineType));
                // Both branches look the name up case-insensitively in linetypescollection; the
                // first passes the literal hidden.
                if (getLineTypeName(drawingline.LineType).ToLower().Equals("hidden"))
                {
                    // The null-conditional comparison is false when no entry is found, including
                    // when linetypescollection is null, and that falls through to a scale of 1. An
                    // unmatched name returns the collection's first entry, so that entry's scale
                    // is used instead.
                    if (getLineTypeFromDictionary("hidden")?.LineTypeScale > 0)
                        nd.LineTypeScale = (double)getLineTypeFromDictionary("hidden").LineTypeScale;
                    else
                        nd.LineTypeScale = 1;
                }
                else
                {
                    if (getLineTypeFromDictionary(getLineTypeName(drawingline.LineType))?.LineTypeScale > 0)
                        nd.LineTypeScale = (double)getLineTypeFromDictionary(getLineTypeName(drawingline.LineType)).LineTypeScale;
                    else
                        nd.LineTypeScale = 1;
                }
            }
            if (drawingline.Layer != null)
            {
                Layer nlayer = getLayer(dxfdoc, drawingline.Layer.Name);
                if (nlayer != null)
                    nd.Layer = nlayer;
            }
            checkMinMax(drawingline.StartPoint, drawingline.EndPoint);

            return nd;
        }

        /// <summary>
        /// Widens the static bounds to include every given point. The bounds start at zero for a
        /// file export, so the origin always lies inside them: from a fresh start, points (-5, 3)
        /// and (10, 20) give minX -5, minY 0, maxX 10 and maxY 20.
        /// </summary>
        private static void checkMinMax(params Point2D[] points)
        {
            try
            {
                foreach (Point2D p in points)
                {
                    if (p.x < minX)
                        minX = p.x;
                    if (p.y < minY)
                        minY = p.y;
                    if (p.x > maxX)
                        maxX = p.x;
                    if (p.y > maxY)
                        maxY = p.y;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns the entry whose key equals the name, ignoring case. When none matches it returns
        /// the first entry of the dictionary. It returns null when the dictionary is empty, because
        /// the default pair has a null Value, or when the export input had no line-type collection.
        /// </summary>
        private static clsDrawingLineType getLineTypeFromDictionary(string linetypename)
        {
            if (linetypescollection == null)
                return null;
            foreach (KeyValuePair<string, clsDrawingLineType> kvp in linetypescollection.LineTypes)
            {
                if (kvp.Key.ToLower() == linetypename.ToLower())
                    return kvp.Value;
            }
            var firstornull = linetypescollection.LineTypes.FirstOrDefault();

            return firstornull.Value;
        }

        /// <summary>
        /// The enum value's name, e.g. Center, is the key used for DXF line-type and dictionary
        /// lookups; linetype must not be null.
        /// </summary>
        private static string getLineTypeName(clsDrawingLineType linetype)
        {
            return linetype.LineType.ToString();
        }

        /// <summary>
        /// Builds vertices from the line segments only: the start of the first DrawingLine, then
        /// the end of every DrawingLine in order, so segments A→B and B→C give A, B, C. Other
        /// segment kinds add no vertex, and a polyline without line segments yields no vertices.
        /// Polylines do not extend the bounds.
        /// </summary>
        private static Polyline getnetDxfPolyline(DrawingPolyline drawingpolyline, DxfDocument dxfdoc)
        {
            Polyline nd = new Polyline();
            foreach (DrawingPrimitiveBase db in drawingpolyline.Segments)
            {
                if (db is DrawingLine)
                {
                    DrawingLine l = db as DrawingLine;
                    nd.Vertexes.Add(new PolylineVertex(new Vector3(l.StartPoint.x, l.StartPoint.y, 0)));
                    break;
                }
            }
            foreach (DrawingPrimitiveBase db in drawingpolyline.Segments)
            {
                if (db is DrawingLine)
                {
                    DrawingLine l = db as DrawingLine;
                    nd.Vertexes.Add(new PolylineVertex(new Vector3(l.EndPoint.x, l.EndPoint.y, 0)));
                }
            }
            nd.IsClosed = drawingpolyline.IsClosed;
            if (drawingpolyline.LineType != null)
            {
                nd.LineType = getLineType(dxfdoc, getLineTypeName(drawingpolyline.LineType));
            }
            if (drawingpolyline.Layer != null)
            {
                Layer nlayer = getLayer(dxfdoc, drawingpolyline.Layer.Name);
                if (nlayer != null)
                    nd.Layer = nlayer;
            }

            return nd;
        }

        /// <summary>
        /// Angles are stored in radians in the model and written in degrees, so π/2 becomes 90. The
        /// bounds get the full circle's square, center ± radius, even for a short arc.
        /// </summary>
        private static Arc getnetDxfArc(DrawingArc drawingarc, DxfDocument dxfdoc)
        {
            Arc nd = new Arc();
            nd.Center = new Vector3(drawingarc.CenterPoint.x, drawingarc.CenterPoint.y, 0);
            nd.StartAngle = drawingarc.StartAngle / Math.PI * 180;
            nd.EndAngle = drawingarc.EndAngle / Math.PI * 180;
            nd.Radius = drawingarc.Radius;
            if (drawingarc.LineType != null)
            {
                nd.LineType = getLineType(dxfdoc, getLineTypeName(drawingarc.LineType));
            }
            if (drawingarc.Layer != null)
            {
                Layer nlayer = getLayer(dxfdoc, drawingarc.Layer.Name);
                if (nlayer != null)
                    nd.Layer = nlayer;
            }
            checkMinMax(new Point2D(drawingarc.CenterPoint.x + drawingarc.Radius, drawingarc.CenterPoint.y + drawingarc.Radius),
                        new Point2D(drawingarc.CenterPoint.x - drawingarc.Radius, drawingarc.CenterPoint.y - drawingarc.Radius));

            return nd;
        }

        /// <summary>
        /// The bounds get the circle's square, center ± radius; center (10, 10) with radius 5 adds
        /// (15, 15) and (5, 5).
        /// </summary>
        private static Circle getnetDxfCircle(DrawingCircle drawingcircle, DxfDocument dxfdoc)
        {
            Circle nd = new Circle();
            nd.Center = new Vector3(drawingcircle.CenterPoint.x, drawingcircle.CenterPoint.y, 0);
            nd.Radius = drawingcircle.Radius;
            if (drawingcircle.LineType != null)
            {
                nd.LineType = getLineType(dxfdoc, getLineTypeName(drawingcircle.LineType));
            }
            if (drawingcircle.Layer != null)
            {
                Layer nlayer = getLayer(dxfdoc, drawingcircle.Layer.Name);
                if (nlayer != null)
                    nd.Layer = nlayer;
            }
            checkMinMax(new Point2D(drawingcircle.CenterPoint.x + drawingcircle.Radius, drawingcircle.CenterPoint.y + drawingcircle.Radius),
                        new Point2D(drawingcircle.CenterPoint.x - drawingcircle.Radius, drawingcircle.CenterPoint.y - drawingcircle.Radius));

            return nd;
        }

        /// <summary>
        /// Angles and rotation are copied as they are, with no radian-to-degree conversion, and the
        /// normal's i, j, k become X, Y, Z; ellipses do not extend the bounds.
        /// </summary>
        private static Ellipse getnetDxfEllipse(DrawingEllipse drawingellipse, DxfDocument dxfdoc)
        {
            Ellipse nd = new Ellipse();
            nd.Center = new Vector3(drawingellipse.CenterPoint.x, drawingellipse.CenterPoint.y, 0);
            nd.MajorAxis = drawingellipse.MajorAxis;
            nd.MinorAxis = drawingellipse.MinorAxis;
            nd.StartAngle = drawingellipse.StartAngle;
            nd.EndAngle = drawingellipse.EndAngle; ;
            nd.Rotation = drawingellipse.Rotation;
            nd.Normal = new Vector3(drawingellipse.Normal.i, drawingellipse.Normal.j, drawingellipse.Normal.k);
            if (drawingellipse.LineType != null)
            {
                nd.LineType = getLineType(dxfdoc, getLineTypeName(drawingellipse.LineType));
            }
            if (drawingellipse.Layer != null)
            {
                Layer nlayer = getLayer(dxfdoc, drawingellipse.Layer.Name);
                if (nlayer != null)
                    nd.Layer = nlayer;
            }

            return nd;
        }

        /// <summary>
        /// Looks the block up by exact name in the exported block table. Rotation is converted from
        /// radians to degrees and the Z scale is fixed at 1.
        /// </summary>
        private static Insert getnetDxfInsert(DrawingBlockReference drawingblockreference, netDxf.Collections.BlockRecords blocks, DxfDocument dxfdoc)
        {
            string name = drawingblockreference.Block.Name;
            netDxf.Blocks.Block block = null;

            foreach (netDxf.Blocks.Block b in blocks)
            {
                if (b.Name == name)
                {
                    block = b;
                    break;
                }
            }
            // As on import, a reference to a block that is not exported is left out.
            if (block == null)
                return null;

            Insert insert = new netDxf.Entities.Insert(block);
            insert.Rotation = drawingblockreference.Rotation / Math.PI * 180;
            insert.Position = new Vector3(drawingblockreference.InsertionPoint.x, drawingblockreference.InsertionPoint.y, 0);
            insert.Scale = new Vector3(drawingblockreference.Scale.i, drawingblockreference.Scale.j, 1);
            if (drawingblockreference.LineType != null)
            {
                insert.LineType = getLineType(dxfdoc, getLineTypeName(drawingblockreference.LineType));
            }
            if (drawingblockreference.Layer != null)
            {
                Layer nlayer = getLayer(dxfdoc, drawingblockreference.Layer.Name);
                if (nlayer != null)
                    insert.Layer = nlayer;
            }

            return insert;
        }

        /// <summary>
        /// Returns null for a null or invalid hatch. Only line and arc edges become boundary edges,
        /// and a path with neither is dropped. The edges go through getnetDxfLine and getnetDxfArc,
        /// so they take the edges' layers and line types and also extend the bounds.
        /// </summary>
        private static Hatch getnetDxfHatch(DrawingHatch drawinghatch, DxfDocument dxfdoc)
        {
            if (drawinghatch == null || !drawinghatch.IsValid())
                return null;

            // Runs before the edges are read, so any change it makes to drawinghatch.Paths is
            // reflected in the exported boundaries.
            DrawingHatchBoundaryPath.CutBiggerInnerPaths(drawinghatch.Paths);

            // minx and miny track the lowest extent corner over every edge of every path, seeded
            // from the first edge so the initial zeros never win; they anchor the pattern origin
            // below.
            bool minMaxSet = false;
            double minx = 0, miny = 0;
            var newpaths = new List<HatchBoundaryPath>();
            double extminx = 0, extminy = 0, extmaxx = 0, extmaxy = 0;
            foreach (DrawingHatchBoundaryPath dhbp in drawinghatch.Paths)
            {
                var edges = new List<EntityObject>();
                foreach (var pbase in dhbp.Edges)
                {
                    pbase.GetExtents(out extminx, out extminy, out extmaxx, out extmaxy);
                    if (!minMaxSet)
                    {
                        minx = extminx;
                        miny = extminy;
                        minMaxSet = true;
                    }
                    else
                    {
                        if (extminx < minx)
                            minx = extminx;
                        if (extminy < miny)
                            miny = extminy;
                    }
                    EntityObject entity = null;
                    if (pbase is DrawingLine)
                    {
                        entity = getnetDxfLine(pbase as DrawingLine, dxfdoc);
                    }
                    else if (pbase is DrawingArc)
                    {
                        entity = getnetDxfArc(pbase as DrawingArc, dxfdoc);
                    }
                    if (entity != null)
                        edges.Add(entity);
                }
                if (edges.Count > 0)
                {
                    var hbp = new HatchBoundaryPath(edges);
                    newpaths.Add(hbp);
                }
            }

            // Design a pattern for the hatch
            HatchPattern dxfpattern = new HatchPattern(drawinghatch.Pattern.Name, drawinghatch.Pattern.Description);
            // Each pattern line's origin is shifted by the lowest extent corner, so the pattern
            // starts at the hatch's lower left: origin (0, 0) with edges reaching down to (100,
            // 50) becomes (100, 50). Angle and delta are copied as they are, and a dash list is
            // copied only when it has entries.
            foreach (DrawingHatchPatternLineDefinition DrawingHatchPatternLineDef in drawinghatch.Pattern.LineDefinitions)
            {
                HatchPatternLineDefinition PatternDefLine = new HatchPatternLineDefinition();
                PatternDefLine.Angle = DrawingHatchPatternLineDef.Angle;
                PatternDefLine.Origin = new Vector2(DrawingHatchPatternLineDef.Origin.i + minx, DrawingHatchPatternLineDef.Origin.j + miny);
                PatternDefLine.Delta = new Vector2(DrawingHatchPatternLineDef.Delta.i, DrawingHatchPatternLineDef.Delta.j);
                if (DrawingHatchPatternLineDef.DashPattern != null && DrawingHatchPatternLineDef.DashPattern.Count > 0)
                    PatternDefLine.DashPattern.AddRange(DrawingHatchPatternLineDef.DashPattern);
                dxfpattern.LineDefinitions.Add(PatternDefLine);
            }
            return new Hatch(dxfpattern, newpaths, false);
        }
        #endregion

        #region convert to drawingbase
        /// <summary>
        /// Builds the result list in a fixed order: a line-type collection with exactly the Solid,
        /// Hidden and Center entries, then a layer collection with one name-only layer per DXF
        /// layer, then a block collection, then entities grouped by kind. Layers carry no colour or
        /// line type from the file, and hatches and other unlisted entity kinds are not imported.
        /// </summary>
        private static List<DrawingPrimitiveBase> convertToDrawingPrimitives(DxfDocument dxfdoc, DxfImportSettings settings)
        {
            List<DrawingPrimitiveBase> drawingobjects = new List<DrawingPrimitiveBase>();

            DrawingLineTypesCollection linetypescoll = new DrawingLineTypesCollection();
            linetypescoll.LineTypes.Add("Solid", new clsDrawingLineType(clsDrawingLineType.LineTypes.Solid));
            linetypescoll.LineTypes.Add("Hidden", new clsDrawingLineType(clsDrawingLineType.LineTypes.Hidden));
            linetypescoll.LineTypes.Add("Center", new clsDrawingLineType(clsDrawingLineType.LineTypes.Center));
            drawingobjects.Add(linetypescoll);

            DrawingLayerCollection layers = new DrawingLayerCollection();
            foreach (Layer layer in dxfdoc.Layers)
            {
                clsDrawingLayer cdl = new clsDrawingLayer();
                cdl.Name = layer.Name;
                // Keyed by the DXF layer name; the converters attach a layer only when the
                // entity's layer name is a key here.
                layers.Layers.Add(layer.Name, cdl);
            }
            drawingobjects.Add(layers);

            DrawingBlocksCollection blocks = new DrawingBlocksCollection();
            // Added to the list before it is filled; the list holds the same object, so the blocks
            // added below appear in it.
            drawingobjects.Add(blocks);
            foreach (netDxf.Blocks.Block block in dxfdoc.Blocks)
            {
                DrawingBlock drawingblock = new DrawingBlock(block.Name, new List<DrawingPrimitiveBase>());
                // Block entities are converted like top-level ones, but inserts nested in a block
                // are not.
                foreach (EntityObject entity in block.Entities)
                {
                    if (entity is Line)
                        drawingblock.Entities.Add(getDrawingLine(entity as Line, layers, linetypescoll, settings));
                    if (entity is Arc)
                        drawingblock.Entities.Add(getDrawingArc(entity as Arc, layers));
                    if (entity is Circle)
                        drawingblock.Entities.Add(getDrawingCircle(entity as Circle, layers));
                    if (entity is Ellipse)
                        drawingblock.Entities.Add(getDrawingEllipse(entity as Ellipse, layers));
                    if (entity is Text)
                        drawingblock.Entities.Add(getDrawingText(entity as Text, layers));
                    if (entity is Polyline)
                        drawingblock.Entities.Add(getDrawingPolyline(entity as Polyline, layers));
                    if (entity is LwPolyline)
                        drawingblock.Entities.Add(getDrawingLwPolyline(entity as LwPolyline, layers));
                }
                blocks.Blocks.Add(drawingblock);
            }

            // Top-level entities follow the collections, grouped by kind in this order regardless
            // of their order in the file.
            foreach (Line line in dxfdoc.Lines)
            {
                drawingobjects.Add(getDrawingLine(line, layers, linetypescoll, settings));
            }
            foreach (Arc arc in dxfdoc.Arcs)
            {
                drawingobjects.Add(getDrawingArc(arc, layers));
            }
            foreach (Circle circle in dxfdoc.Circles)
            {
                drawingobjects.Add(getDrawingCircle(circle, layers));
            }
            foreach (Ellipse ellipse in dxfdoc.Ellipses)
            {
                drawingobjects.Add(getDrawingEllipse(ellipse, layers));
            }
            // Block references are imported only when the file has fewer than 100 of them; at 100
            // or more none are imported, while the block definitions above still are.
            if (dxfdoc.Inserts.Count < 100)
            {
                foreach (Insert insert in dxfdoc.Inserts)
                {
                    var dbr = getDrawingBlockReference(insert, blocks, layers);
                    // A reference whose block name matched no converted block has a null Block and
                    // is dropped.
                    if (dbr.Block != null)
                        drawingobjects.Add(dbr);
                }
            }
            foreach (Text text in dxfdoc.Texts)
            {
                drawingobjects.Add(getDrawingText(text, layers));
            }
            foreach (Polyline polyline in dxfdoc.Polylines)
            {
                drawingobjects.Add(getDrawingPolyline(polyline, layers));
            }
            foreach (LwPolyline lwPolyline in dxfdoc.LwPolylines)
            {
                drawingobjects.Add(getDrawingLwPolyline(lwPolyline, layers));
            }

            return drawingobjects;
        }

        /// <summary>
        /// FontSize is set to 0.9 of the DXF height, so 10 becomes 9, and the height is marked as
        /// being in model units. Alignment starts at Left/Bottom, which also covers any netDxf
        /// alignment not listed below. The Bottom and Baseline variants both map to Bottom, so
        /// export writes them back as Baseline.
        /// </summary>
        private static DrawingText getDrawingText(Text text, DrawingLayerCollection layercollection)
        {
            DrawingText drawingtext = new DrawingText();
            drawingtext.InsertionPoint = new Point2D(text.Position.X, text.Position.Y);
            drawingtext.FontSize = 0.9 * text.Height;
            // Rotation is copied in the units netDxf gives, without conversion.
            drawingtext.RotationAngle = text.Rotation;
            drawingtext.Text = text.Value;
            drawingtext.IsHeightInModelUnits = true;
            drawingtext.HorizontalTextAlignment = DrawingText.HorizontalTextAlignments.Left;
            drawingtext.VerticalTextAlignment = DrawingText.VerticalTextAlignments.Bottom;
            if (text.Alignment == netDxf.Entities.TextAlignment.BottomLeft)
            {
                drawingtext.HorizontalTextAlignment = DrawingText.HorizontalTextAlignments.Left;
                drawingtext.VerticalTextAlignment = DrawingText.VerticalTextAlignments.Bottom;
            }
            else if (text.Alignment == netDxf.Entities.TextAlignment.BottomRight)
            {
                drawingtext.HorizontalTextAlignment = DrawingText.HorizontalTextAlignments.Right;
                drawingtext.VerticalTextAlignment = DrawingText.VerticalTextAlignments.Bottom;
            }
            else if (text.Alignment == netDxf.Entities.TextAlignment.BottomCenter)
            {
                drawingtext.HorizontalTextAlignment = DrawingText.HorizontalTextAlignments.Center;
                drawingtext.VerticalTextAlignment = DrawingText.VerticalTextAlignments.Bottom;
            }
            else if (text.Alignment == netDxf.Entities.TextAlignment.TopLeft)
            {
                drawingtext.HorizontalTextAlignment = DrawingText.HorizontalTextAlignments.Left;
                drawingtext.VerticalTextAlignment = DrawingText.VerticalTextAlignments.Top;
            }
            else if (text.Alignment == netDxf.Entities.TextAlignment.TopCenter)
            {
                drawingtext.HorizontalTextAlignment = DrawingText.HorizontalTextAlignments.Center;
                drawingtext.VerticalTextAlignment = DrawingText.VerticalTextAlignments.Top;
            }
            else if (text.Alignment == netDxf.Entities.TextAlignment.TopRight)
            {
                drawingtext.HorizontalTextAlignment = DrawingText.HorizontalTextAlignments.Right;
                drawingtext.VerticalTextAlignment = DrawingText.VerticalTextAlignments.Top;
            }
            else if (text.Alignment == netDxf.Entities.TextAlignment.MiddleLeft)
            {
                drawingtext.HorizontalTextAlignment = DrawingText.HorizontalTextAlignments.Left;
                drawingtext.VerticalTextAlignment = DrawingText.VerticalTextAlignments.Center;
            }
            else if (text.Alignment == netDxf.Entities.TextAlignment.MiddleCenter)
            {
                drawingtext.HorizontalTextAlignment = DrawingText.HorizontalTextAlignments.Center;
                drawingtext.VerticalTextAlignment = DrawingText.VerticalTextAlignments.Center;
            }
            else if (text.Alignment == netDxf.Entities.TextAlignment.MiddleRight)
            {
                drawingtext.HorizontalTextAlignment = DrawingText.HorizontalTextAlignments.Right;
                drawingtext.VerticalTextAlignment = DrawingText.VerticalTextAlignments.Center;
            }
            else if (text.Alignment == netDxf.Entities.TextAlignment.BaselineLeft)
            {
                drawingtext.HorizontalTextAlignment = DrawingText.HorizontalTextAlignments.Left;
                drawingtext.VerticalTextAlignment = DrawingText.VerticalTextAlignments.Bottom;
            }
            else if (text.Alignment == netDxf.Entities.TextAlignment.BaselineCenter)
            {
                drawingtext.HorizontalTextAlignment = DrawingText.HorizontalTextAlignments.Center;
                drawingtext.VerticalTextAlignment = DrawingText.VerticalTextAlignments.Bottom;
            }
            else if (text.Alignment == netDxf.Entities.TextAlignment.BaselineRight)
            {
                drawingtext.HorizontalTextAlignment = DrawingText.HorizontalTextAlignments.Right;
                drawingtext.VerticalTextAlignment = DrawingText.VerticalTextAlignments.Bottom;
            }
            string layername = text.Layer.Name;
            if (layercollection.Layers.ContainsKey(layername))
            {
                drawingtext.Layer = layercollection.Layers[layername];
            }

            return drawingtext;
        }

        /// <summary>
        /// A line type is assigned only when settings are given and their dictionary maps the DXF
        /// line-type name to Hidden or Center. A mapping to Solid or to anything else, or an
        /// unmapped name, leaves LineType unset.
        /// </summary>
        private static DrawingLine getDrawingLine(Line line, DrawingLayerCollection layercollection, DrawingLineTypesCollection linetypes, DxfImportSettings settings)
        {
            DrawingLine drawingline = new DrawingLine();
            drawingline.StartPoint = new Point2D(line.StartPoint.X, line.StartPoint.Y);
            drawingline.EndPoint = new Point2D(line.EndPoint.X, line.EndPoint.Y);
            string layername = line.Layer.Name;
            if (layercollection.Layers.ContainsKey(layername))
            {
                drawingline.Layer = layercollection.Layers[layername];
            }
            if (settings != null)
            {
                if (line.LineType != null && settings.LineTypeNameDictionary.ContainsKey(line.LineType.Name))
                {
                    clsDrawingLineType.LineTypes lt = settings.LineTypeNameDictionary[line.LineType.Name];
                    if (lt == clsDrawingLineType.LineTypes.Hidden)
                    {
                        // Uses the shared instance from the collection built in
                        // convertToDrawingPrimitives, so every imported Hidden line refers to the
                        // same object.
                        drawingline.LineType = linetypes.LineTypes["Hidden"];
                    }
                    else if (lt == clsDrawingLineType.LineTypes.Center)
                    {
                        drawingline.LineType = linetypes.LineTypes["Center"];
                    }
                }
            }

            return drawingline;
        }

        /// <summary>
        /// Only the X and Y of each vertex location are copied; the closed flag is kept.
        /// </summary>
        private static DrawingPolyline getDrawingPolyline(Polyline polyline, DrawingLayerCollection layercollection)
        {
            List<Point2D> p = new List<Point2D>();
            foreach (PolylineVertex pv in polyline.Vertexes)
            {
                p.Add(new Point2D(pv.Location.X, pv.Location.Y));
            }
            DrawingPolyline drawingpolyline = new DrawingPolyline(p);
            drawingpolyline.IsClosed = polyline.IsClosed;
            string layername = polyline.Layer.Name;
            if (layercollection.Layers.ContainsKey(layername))
            {
                drawingpolyline.Layer = layercollection.Layers[layername];
            }

            return drawingpolyline;
        }

        /// <summary>
        /// Same conversion as getDrawingPolyline, for lightweight polylines, copying only vertex X
        /// and Y.
        /// </summary>
        private static DrawingPolyline getDrawingLwPolyline(LwPolyline polyline, DrawingLayerCollection layercollection)
        {
            List<Point2D> p = new List<Point2D>();
            foreach (LwPolylineVertex pv in polyline.Vertexes)
            {
                p.Add(new Point2D(pv.Location.X, pv.Location.Y));
            }
            DrawingPolyline drawingpolyline = new DrawingPolyline(p);
            drawingpolyline.IsClosed = polyline.IsClosed;
            string layername = polyline.Layer.Name;
            if (layercollection.Layers.ContainsKey(layername))
            {
                drawingpolyline.Layer = layercollection.Layers[layername];
            }

            return drawingpolyline;
        }

        /// <summary>
        /// Converts degrees to radians and, when the start exceeds the end, moves the start down by
        /// 2π so the start is never greater than the end. Start 350° and end 10° give 6.109 and
        /// 0.175 rad, and the start becomes -0.175 rad. Export then writes -10°, not 350°.
        /// </summary>
        private static DrawingArc getDrawingArc(Arc arc, DrawingLayerCollection layercollection)
        {
            DrawingArc drawingarc = new DrawingArc();
            drawingarc.CenterPoint = new Point2D(arc.Center.X, arc.Center.Y);
            double startangle = arc.StartAngle / 180 * Math.PI;
            double endangle = arc.EndAngle / 180 * Math.PI;
            if (startangle > endangle)
            {
                startangle -= 2 * Math.PI;
            }
            drawingarc.StartAngle = startangle;
            drawingarc.EndAngle = endangle;
            drawingarc.Radius = arc.Radius;
            string layername = arc.Layer.Name;
            if (layercollection.Layers.ContainsKey(layername))
            {
                drawingarc.Layer = layercollection.Layers[layername];
            }

            return drawingarc;
        }


        /// <summary>
        /// Copies center and radius; the layer is attached only when its name is in the collection.
        /// </summary>
        private static DrawingCircle getDrawingCircle(Circle circle, DrawingLayerCollection layercollection)
        {
            DrawingCircle circleRV = new DrawingCircle();
            circleRV.CenterPoint = new Point2D(circle.Center.X, circle.Center.Y);
            circleRV.Radius = circle.Radius;
            string layername = circle.Layer.Name;
            if (layercollection.Layers.ContainsKey(layername))
            {
                circleRV.Layer = layercollection.Layers[layername];
            }

            return circleRV;
        }

        /// <summary>
        /// Angles and rotation are copied without conversion, matching getnetDxfEllipse, so ellipse
        /// values keep netDxf's units in both directions.
        /// </summary>
        private static DrawingEllipse getDrawingEllipse(Ellipse ellipse, DrawingLayerCollection layercollection)
        {
            DrawingEllipse drawingellipse = new DrawingEllipse();
            drawingellipse.CenterPoint = new Point2D(ellipse.Center.X, ellipse.Center.Y);
            drawingellipse.StartAngle = ellipse.StartAngle;
            drawingellipse.EndAngle = ellipse.EndAngle;
            drawingellipse.MajorAxis = ellipse.MajorAxis;
            drawingellipse.MinorAxis = ellipse.MinorAxis;
            drawingellipse.Rotation = ellipse.Rotation;
            drawingellipse.IsFullEllipse = ellipse.IsFullEllipse;
            drawingellipse.Normal = new Vector3D(ellipse.Normal.X, ellipse.Normal.Y, ellipse.Normal.Z);
            string layername = ellipse.Layer.Name;
            if (layercollection.Layers.ContainsKey(layername))
            {
                drawingellipse.Layer = layercollection.Layers[layername];
            }

            return drawingellipse;
        }

        /// <summary>
        /// Block is left null when no converted block has the insert's name;
        /// convertToDrawingPrimitives drops such references. Rotation is converted from degrees to
        /// radians, and only the X and Y scale are kept.
        /// </summary>
        private static DrawingBlockReference getDrawingBlockReference(Insert insert, DrawingBlocksCollection blocks, DrawingLayerCollection layercollection)
        {
            DrawingBlockReference drawingblockreference = new DrawingBlockReference();
            string name = insert.Block.Name;
            foreach (DrawingBlock b in blocks.Blocks)
            {
                if (b.Name == name)
                {
                    drawingblockreference.Block = b;
                    break;
                }
            }
            drawingblockreference.Rotation = insert.Rotation / 180 * Math.PI;
            drawingblockreference.InsertionPoint = new Point2D(insert.Position.X, insert.Position.Y);
            drawingblockreference.Scale = new Vector2D(insert.Scale.X, insert.Scale.Y);
            string layername = insert.Layer.Name;
            if (layercollection.Layers.ContainsKey(layername))
            {
                drawingblockreference.Layer = layercollection.Layers[layername];
            }

            return drawingblockreference;
        }

        #endregion
    }
}
