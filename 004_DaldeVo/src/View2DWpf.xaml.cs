/*
 * Renders a dictionary of drawing primitives onto a WPF Canvas and lets the user pan and zoom it
 * with the mouse. Model coordinates become pixels through one shared transform: a scale factor
 * plus x and y offsets, with y flipped against the canvas height. Every drawer, ZoomExtents and
 * the mouse handlers read or change that transform. DrawGraphics passes each object to a
 * type-specific drawer. Compound objects (polylines, block references, dimensions, leaders) are
 * expanded once into cached Children and then drawn as lines, arcs and text. Each primitive
 * creates its WPF element on first draw and keeps it in its WpfObjects list, so pans and zooms
 * only reposition elements, while RefreshItems empties the canvas and rebuilds them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using VeldeVo;
using VeldeVo.Drawing;

namespace DaldeVo
{
    /// <summary>
    /// Interaction logic for View2DWpf.xaml
    /// </summary>
    public partial class View2DWpf : UserControl
    {
        #region Private Variables

        /// <summary>
        /// True between a mouse-down and a mouse-up on the canvas while mouse actions are enabled;
        /// MouseMove pans only while it is set.
        /// </summary>
        private bool          bMouseDown = false;
        /// <summary>
        /// Time of the previous middle-button press, compared with the next one to detect a double
        /// press that triggers ZoomExtents.
        /// </summary>
        DateTime p_dateLastMiddlePress = System.DateTime.Now;
        /// <summary>
        /// Set by any panning move and cleared at every mouse-down.
        /// </summary>
        private bool p_bMouseWasPanned = false;
        /// <summary>
        /// Pixel distance of the model origin from the canvas's left edge; GetViewPoint and every
        /// drawer add it after scaling, and panning, wheel zoom and ZoomExtents change it.
        /// </summary>
        private double  dXoffset = 10;
        /// <summary>
        /// Pixel distance of the model origin from the canvas's bottom edge, since y is flipped as
        /// PicHeight minus (y times scale plus this offset).
        /// </summary>
        private double  dYoffset = 10;
        /// <summary>
        /// Last pointer position in canvas pixels; MouseMove takes the difference to it as the pan
        /// step and then replaces it.
        /// </summary>
        private double  nPrevX = 0;
        private double  nPrevY = 0;
        /// <summary>
        /// Canvas size in pixels, used to flip y and to cull shapes. DrawGraphics reloads both
        /// values from the canvas on every pass, so values set through PicWidth or PicHeight last
        /// only until the next draw.
        /// </summary>
        private double p_nPicWidth = 0;
        private double p_nPicHeight = 0;
        /// <summary>
        /// Pixels per model unit. At 10, with both offsets at 10 and a 500 pixel high canvas, model
        /// point (2, 3) lands at pixel (30, 460).
        /// </summary>
        private double p_dScaleFactor = 10;//Display factor.
        /// <summary>
        /// Backing field for MouseActionsEnabled. When false, the mouse-down, move and wheel
        /// handlers do nothing, while mouse-up still clears the pressed state.
        /// </summary>
        private bool _bMouseActionsEnabled = true;

        #endregion

        #region Public Properties

        /// <summary>
        /// Primitives drawn by DrawGraphics and measured by ZoomExtents; null or empty leaves the
        /// canvas untouched.
        /// </summary>
        public DrawingObjectDictionary Objects { get; set; } = null;
        public Dictionary<string, clsDrawingLayer> Layers { get; set; }=null;

        public double PicWidth { get { return p_nPicWidth; } set { p_nPicWidth = value; } }

        public double PicHeight { get { return p_nPicHeight; } set { p_nPicHeight = value; } }

        /// <summary>
        /// Setting this does not redraw; the new scale takes effect at the next DrawGraphics.
        /// </summary>
        public double ScalingFactor { get { return p_dScaleFactor; } set { p_dScaleFactor = value; } }

        /// <summary>
        /// Read only when a line, arc, circle or ellipse first creates its WPF element, because the
        /// dash array is assigned at creation. A later change shows only after RefreshItems
        /// rebuilds the elements.
        /// </summary>
        public bool DisplayLineTypes { get; set; }

        /// <summary>
        /// Fallback style for dimensions and leaders that carry none of their own. The linear
        /// dimension also takes its decimal count from here, whatever its own style says.
        /// </summary>
        public clsDimensionStyle DimensionStyle { get; set; }

        /// <summary>
        /// Divisor applied to measured lengths and ordinate coordinates before they are formatted
        /// as dimension text. It starts at 0, so it must be set to a non-zero value before any
        /// dimension is first built, or the division yields an infinite or NaN value.
        /// </summary>
        public double DimensionValueFactor { get; set; }

        public bool MouseActionsEnabled { get { return _bMouseActionsEnabled; } set { _bMouseActionsEnabled = value; } }
        #endregion

        #region constructor

        /// <summary>
        /// Hooks the canvas mouse and size events in code. The defaults enable line type dashes and
        /// give a fresh dimension style to dimensions that have none of their own.
        /// </summary>
        public View2DWpf()
        {
            InitializeComponent();
            Canvas_DrawArea.MouseDown += new MouseButtonEventHandler(Canvas_DrawArea_MouseDown);
            Canvas_DrawArea.MouseMove += new MouseEventHandler(Canvas_DrawArea_MouseMove);
            Canvas_DrawArea.MouseUp += new MouseButtonEventHandler(Canvas_DrawArea_MouseUp);
            Canvas_DrawArea.MouseWheel += new MouseWheelEventHandler(Canvas_DrawArea_MouseWheel);
            Canvas_DrawArea.SizeChanged += new SizeChangedEventHandler(Canvas_DrawArea_SizeChanged);

            DisplayLineTypes = true;
            DimensionStyle = new clsDimensionStyle();
        }
        #endregion



        #region UI event handlers

        /// <summary>
        /// Keeps the cached canvas size in step with layout, so culling and the y flip use the
        /// current height between redraws.
        /// </summary>
        private void Canvas_DrawArea_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            p_nPicHeight = Canvas_DrawArea.ActualHeight;
            p_nPicWidth = Canvas_DrawArea.ActualWidth;
        }


        /// <summary>
        /// Fills the cached size only where it is still zero, so a size already given through
        /// PicWidth/PicHeight or by an earlier SizeChanged is kept.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (p_nPicHeight == 0)
                p_nPicHeight = Canvas_DrawArea.ActualHeight;
            if (p_nPicWidth == 0)
                p_nPicWidth = Canvas_DrawArea.ActualWidth;
        }


        #endregion


        #region main drawing method

        /// <summary>
        /// Draws or repositions every object in Objects. It runs after each pan, wheel step and
        /// zoom, so it must stay cheap for objects whose elements already exist.
        /// </summary>
        public void DrawGraphics()
        {
            try
            {
                // The size is reread here because the y flip and the culling in every drawer below
                // depend on it.
                p_nPicHeight = Canvas_DrawArea.ActualHeight;
                p_nPicWidth = Canvas_DrawArea.ActualWidth;
                if (Objects != null)
                    foreach (DrawingPrimitiveBase oObject in Objects.Values)
                    {
                        // The first type test that succeeds picks the drawer, so the order of the
                        // tests decides which drawer gets a type that passes more than one. Types
                        // matching none of them are not drawn. Top-level polylines get no offset
                        // and no rotation.
                        if (oObject is DrawingLine) DrawLine((DrawingLine)oObject);
                        else if (oObject is DrawingArc) DrawArc((DrawingArc)oObject);
                        else if (oObject is DrawingCircle) DrawCircle((DrawingCircle)oObject);
                        else if (oObject is DrawingEllipse) DrawEllipse((DrawingEllipse)oObject);
                        else if (oObject is clsDrawingEllipse) continue; //case: drawing an elliptical arc using the clsDrawingEllipse class (wrong name)
                        else if (oObject is DrawingText) DrawText((DrawingText)oObject);
                        else if (oObject is clsDrawingLinearDimension) DrawLinearDimension((clsDrawingLinearDimension)oObject);
                        else if (oObject is clsDrawingOrdinateDimension) DrawOrdinateDimension((clsDrawingOrdinateDimension)oObject);
                        else if (oObject is clsDrawingLeader) DrawLeader((clsDrawingLeader)oObject);
                        else if (oObject is clsDrawingRectangle) continue; //these objects have already been converted to a polyline when the dxf file is read
                        else if (oObject is clsDrawingPolygon) continue; //these objects have already been converted to a polyline when the dxf file is read
                        else if (oObject is DrawingBlockReference) DrawBlockReference((DrawingBlockReference)oObject);
                        else if (oObject is VeldeVo.Drawing.DrawingPolyline) DrawPolyline((DrawingPolyline)oObject, new Point2D(), 0);
                        else if (oObject is DrawingHatch) DrawHatch((DrawingHatch)oObject);
                    }
            }
            catch (Exception exc)
            {
                // Only the message is logged. An exception from one object ends the loop, so the
                // objects after it are not drawn in that pass.
                CommonHelpers.WriteLogLine(exc.Message);
            }
        }

        /// <summary>
        /// Expands a polyline into separate lines the first time it is drawn, applying the rotation
        /// and then the offset, and caches them in Children; later calls only redraw those
        /// children. Because the transform is baked into the cache, a block reference passes its
        /// own insertion point and rotation here.
        /// </summary>
        private void DrawPolyline(VeldeVo.Drawing.DrawingPolyline polyline, Point2D offset, double rotation)
        {
            //Transform the polyline in lines and arcs once
            if (polyline.Children == null || polyline.Children.Count == 0)
            {
                //Get the composite lines and arc
                polyline.Children = new DrawingObjectDictionary();
                // A zero rotation uses the identity matrix. Otherwise the matrix is built for the
                // negated angle, in the same unit as the block reference's Rotation.
                clsMatrix2D rotMatrix = null;
                if(rotation==0)
                {
                    rotMatrix = clsMatrix2D.Identity();
                }
                else
                {
                    rotMatrix = clsMatrix2D.GetRotationMatrix(-rotation);
                }
                // These track the start of the first expanded segment and the end of the last one,
                // already transformed, for building the closing edge.
                Point2D polyFirstPoint = null;
                Point2D polyLastPoint = null;
                foreach (DrawingPrimitiveBase obj in polyline.Segments)
                {
                    // Only line segments are expanded here. Other segment types in Segments
                    // produce no child, even though the drawing loop below can also handle arcs.
                    if (obj is DrawingLine)
                    {
                        DrawingLine segment = (DrawingLine)obj;
                        DrawingLine line = new DrawingLine();
                        // Each point is rotated about the polyline's own origin and then moved by
                        // the offset, so the offset is the block insertion point in model units.
                        line.StartPoint = offset + rotMatrix * segment.StartPoint;
                        line.EndPoint = offset + rotMatrix * segment.EndPoint;
                        polyline.Children.Add(line);
                        if (polyFirstPoint == null) polyFirstPoint = line.StartPoint;
                        polyLastPoint = line.EndPoint;
                    }
                }
                // A closed polyline gets one extra line joining the first start point and the last
                // end point. A polyline with no line segments leaves both null and gets none.
                if (polyline.IsClosed && polyFirstPoint!=null && polyLastPoint!=null)
                {
                    DrawingLine line = new DrawingLine();
                    line.StartPoint = polyFirstPoint;
                    line.EndPoint = polyLastPoint;
                    polyline.Children.Add(line);
                }
            }
            // Children are already in model coordinates, so each pan or zoom only repositions
            // their cached WPF elements.
            foreach(DrawingPrimitiveBase obj in polyline.Children.Values)
            {
                if (obj is DrawingLine)
                {
                    DrawLine((DrawingLine)obj);
                }
                else if (obj is DrawingArc)
                {
                    DrawArc((DrawingArc)obj);
                }
            }
        }

        /// <summary>
        /// Builds one WPF Polygon per boundary path and fills it with a DrawingBrush of parallel
        /// hatch lines. Unlike the other drawers, it removes and recreates its elements on every
        /// call, so each redraw rebuilds the brush and the polygon.
        /// </summary>
        private void DrawHatch(DrawingHatch hatch)
        {
            if (hatch == null || !(hatch.IsValid()))
                return;

            // Tolerance below which the summed dash length counts as zero, so lines without dashes
            // keep the fixed starting distance of 100.
            double dPosititiveCompareLimit = 0.000000001;

            // Polygons from the previous pass are taken off the canvas first; without this, each
            // redraw would stack another copy.
            if (hatch.WpfObjects != null)
                foreach (FrameworkElement oOld in hatch.WpfObjects)
                    Canvas_DrawArea.Children.Remove(oOld);
            hatch.WpfObjects = new List<FrameworkElement>();

            List<Polygon> polygons = new List<Polygon>();
            foreach (DrawingHatchBoundaryPath p in hatch.Paths)
            {
                //Using the paths, create a polygon that will be used to display the "hatched area" and to cript 
                List<Point2D> points = new List<Point2D>();
                // Stitches the path's edges into one point chain. Lines contribute their two end
                // points and arcs the points from ToPoints; other edge types contribute nothing.
                for (int i = 0; i < p.Edges.Count; i++)
                {
                    List<Point2D> linepoints = new List<Point2D>();
                    if (p.Edges[i] is DrawingLine)
                    {
                        DrawingLine line = (DrawingLine)p.Edges[i];
                        linepoints.Add(line.StartPoint);
                        linepoints.Add(line.EndPoint);
                    }
                    else if (p.Edges[i] is DrawingArc)
                    {
                        DrawingArc arc = (DrawingArc)p.Edges[i];
                        linepoints.AddRange(arc.ToPoints());
                    }
                    // An edge is added forward unless its last point is nearer to the chain's
                    // current end than its first point, in which case it is added reversed.
                    // Example: with the chain ending at (5,0), edge (5,5)-(5,0) has its last point
                    // at distance 0 and its first at 5, so it is reversed and (5,5) is appended.
                    if (linepoints.Count >= 2)
                    {
                        bool bAdd = true;
                        if (points.Count > 0)
                        {
                            if (linepoints.Last().distanceTo(points.Last()) < linepoints.First().distanceTo(points.Last()))
                            {
                                bAdd = false;
                            }
                        }
                        if (bAdd)
                        {
                            for (int j = 1; j < linepoints.Count; j++)//The first point is already in the points array and is the same as the last point of the last line
                            {
                                points.Add(linepoints[j]);
                            }
                        }
                        else
                        {
                            for (int j = linepoints.Count - 2; j >= 0; j--)//The first point is already in the points array and is the same as the last point of the last line
                            {
                                points.Add(linepoints[j]);
                            }
                        }
                    }
                }
                // A chain that returns to its start within 0.00001 loses its repeated final point,
                // since the Polygon closes itself; chains of three or fewer points keep it.
                if (points.Count > 3 && points.First().distanceTo(points.Last()) < 0.00001) points.RemoveAt(points.Count - 1);
                Polygon polygon = new Polygon();
                foreach (Point2D p3 in points)
                {
                    // Same model-to-pixel transform as GetViewPoint, written out inline.
                    double x = p3.x * p_dScaleFactor + dXoffset;
                    double y = p_nPicHeight - (p3.y * p_dScaleFactor + dYoffset);
                    polygon.Points.Add(new Point(x, y));
                }
                // Polygons with fewer than three pixel points are dropped because they enclose no
                // area.
                if (polygon.Points.Count > 2)
                    polygons.Add(polygon);
            }
            foreach (Polygon polygon in polygons)
            {
                // Grows a rectangle from the first and last vertex over the vertices between them;
                // only its Width and Height are used, as the size of the brush Viewbox.
                Rect r = new Rect(new Point(polygon.Points.First().X, polygon.Points.First().Y), new Point(polygon.Points.Last().X, polygon.Points.Last().Y));
                for (int i = 1; i < polygon.Points.Count - 1; i++)
                {
                    Point p = polygon.Points[i];
                    if (p.X < r.X) r.X = p.X;
                    if (p.Y < r.Y) r.Y = p.Y;
                    if (p.X > r.X + r.Width) r.Width = p.X - r.X;
                    if (p.Y > r.Y + r.Height) r.Height = p.Y - r.Y;
                }
                DrawingBrush brush = new DrawingBrush();
                // The line coordinates below and the pen width are both scaled by this hundredth
                // factor, so pattern geometry and stroke share one drawing space.
                double dMultiplier = 1; //This is equal with the default length between lines along the "X"
                double dWrapAround = dMultiplier / 100; // In the attempt to get all the shapes aligned with the pattern, in order for the shapes to be connected between them, all coordinates
                                                        // will be divided to 100 and after calculation of lines and dashes, they will be multiplied by this number
                                                        // For now just found that dividing by 100 will look good
                GeometryGroup group = new GeometryGroup();
                // coll holds the dash pattern for the pen and dDashLength its total absolute
                // length; both stay unset unless the first line definition carries dashes.
                DoubleCollection coll = null;
                double dDashLength = 0;
                for(int i=0;i< hatch.Pattern.LineDefinitions.Count;i++)
                {
                    DrawingHatchPatternLineDefinition linedefinition = hatch.Pattern.LineDefinitions[i];
                    // Definitions whose DashPatternLength is positive are skipped, so only those
                    // with a non-positive length add lines.
                    if(linedefinition.DashPatternLength() > 0) continue;

                    // Each definition that runs adds iMaxFactor lines. A definition with Delta.j
                    // of 10 adds 22, so after it this check stops all later definitions.
                    if (group.Children.Count >= 3) break;//This is a blind solution, for some reason it struggles with only a line definition

                    // The dash collection is built only from definition index 0. Dash values are
                    // copied as given, while their absolute values are summed for the alignment
                    // below.
                    if (linedefinition.DashPattern != null && linedefinition.DashPattern.Count > 0 && i == 0)//only do it for the first 
                    {
                        coll = new DoubleCollection();
                        dDashLength = 0;
                        foreach (double dash in linedefinition.DashPattern)
                        {
                            coll.Add(dash);
                            dDashLength += Math.Abs(dash);
                        }
                    }
                    Point2D p1 = linedefinition.Origin.AsPoint2D();
                    // Each hatch line is a 300-unit segment along the definition angle, which is
                    // given in degrees and converted to radians here.
                    Vector2D vAlongLinedefinition = new Vector2D(300, 0);
                    vAlongLinedefinition.rotateBy(Math.PI * linedefinition.Angle / 180);
                    // vOffsetVector is the spacing between neighbouring lines (the unit
                    // perpendicular times Delta.j), and displacementvector is the unit direction
                    // along the lines.
                    Vector2D vOffsetVector = vAlongLinedefinition.GetLeftSidePerpendicularVector().Normal() * linedefinition.Delta.j;
                    Vector2D displacementvector = vAlongLinedefinition.Normal();
                    // Number of parallel lines, enough to cover about 100 units of spacing on each
                    // side. Delta.j of 10 gives 2*10+2 = 22 lines, with indices -11 to 10. A
                    // Delta.j above 100 gives 2 lines.
                    int iMaxFactor = 2 * (int)(100 / linedefinition.Delta.j) + 2;
                    for(int lineDefinitionsCount=-iMaxFactor/2;lineDefinitionsCount<iMaxFactor/2;lineDefinitionsCount++)
                    {
                        // Each line starts 100 units back along its direction, so the 300-unit
                        // segment spans both sides of the origin.
                        double dStartingScalarValue = 100;//the values are times more than the starting points are symmetry wise, because of the second line definition we need to displace them a bit
                        // With dashes, the start distance is rounded up to a whole number of dash
                        // cycles so the dashes line up across lines: a 6-unit pattern gives
                        // (floor(100/6)+1)*6 = 102. Odd positive indices are shifted further by
                        // Delta.i. C# yields -1 for a negative odd index modulo 2, so negative odd
                        // indices get no shift.
                        if (dDashLength > dPosititiveCompareLimit)
                        {
                            //This is for making the lines aligned with the dashes
                            dStartingScalarValue = (Math.Floor(100 / dDashLength) + 1) * dDashLength;
                            if (lineDefinitionsCount % 2 == 1)
                            {
                                dStartingScalarValue = dStartingScalarValue + linedefinition.Delta.i;
                            }
                        }
                        // The start point is the origin moved back along the line and sideways by
                        // the line's index times the spacing; the end point is 300 units further
                        // along.
                        Point2D p2 = p1 - displacementvector * dStartingScalarValue + vOffsetVector * lineDefinitionsCount;
                        Point2D p3 = p2 + vAlongLinedefinition;
                        // Coordinates are scaled by dWrapAround into the brush's drawing space.
                        LineGeometry line = new LineGeometry(new Point(p2.x * dWrapAround, p2.y * dWrapAround), new Point(p3.x * dWrapAround, p3.y * dWrapAround));
                        group.Children.Add(line);
                    }
                }
                // When the first definition had dashes, every hatch line in the group is dashed
                // with that pattern at zero offset.
                Pen pen = new Pen(Brushes.Black, dMultiplier / 100);
                if (coll != null)
                    pen.DashStyle = new DashStyle(coll,0);
                GeometryDrawing drawing = new GeometryDrawing(Brushes.White, pen, group);
                brush.Drawing = drawing;
                // The Viewbox, sized from the polygon's pixel bounds in absolute units, is mapped
                // onto a viewport from (0,0) to the canvas size. With TileMode None, the pattern
                // is drawn once and not repeated.
                brush.Viewport = new Rect(new Point(0, 0), new Point(p_nPicWidth, p_nPicHeight));
                brush.ViewboxUnits = BrushMappingMode.Absolute;
                brush.Viewbox = new Rect(new Point(0, 0), new Point(r.Width, r.Height));
                brush.TileMode = TileMode.None;
                polygon.Fill = brush;
                Canvas_DrawArea.Children.Add(polygon);
                // Keeping the polygons in WpfObjects lets the next call remove them.
                hatch.WpfObjects.Add(polygon);
            }
        }

        /// <summary>
        /// Expands the referenced block once into Children. Each entity is copied, its points are
        /// rotated and then moved by the insertion point, and its angles are increased by the
        /// reference's Rotation. Later calls only redraw the cached copies, so changing the
        /// reference's position or rotation takes effect only once Children is cleared. A reference
        /// without a Block draws nothing.
        /// </summary>
        private void DrawBlockReference(DrawingBlockReference blockref)
        {
            if (blockref.Block == null)
                return;
            if (blockref.Children == null || blockref.Children.Count == 0)
            {
                blockref.Children = new DrawingObjectDictionary();
                // Same matrix convention as DrawPolyline: built for the negated Rotation and
                // applied before the insertion point is added.
                clsMatrix2D rotMatrix = clsMatrix2D.GetRotationMatrix(-(blockref.Rotation));
                // Entity types not handled below are not copied, so they do not appear in the
                // reference.
                foreach (DrawingPrimitiveBase entity in blockref.Block.Entities)
                {
                    if (entity is DrawingLine)
                    {
                        DrawingLine line = new DrawingLine();
                        DrawingLine oldline = (DrawingLine)entity;
                        line.StartPoint = rotMatrix * oldline.StartPoint + blockref.InsertionPoint;
                        line.EndPoint = rotMatrix * oldline.EndPoint + blockref.InsertionPoint;
                        line.LineType = oldline.LineType;
                        blockref.Children.Add(line);
                    }
                    else if (entity is DrawingArc)
                    {
                        DrawingArc arc = new DrawingArc();
                        DrawingArc oldarc = (DrawingArc)entity;
                        arc.CenterPoint = rotMatrix * oldarc.CenterPoint + blockref.InsertionPoint;
                        // Arc angles are simply offset by the block rotation, so Rotation must be
                        // in the same unit as the arc angles, which DrawArc passes to Math.Cos and
                        // Math.Sin as radians.
                        arc.StartAngle = oldarc.StartAngle + blockref.Rotation;
                        arc.EndAngle = oldarc.EndAngle + blockref.Rotation;
                        // Radius and other sizes are copied unscaled; the reference only moves and
                        // turns its entities.
                        arc.Radius = oldarc.Radius;
                        arc.LineType = oldarc.LineType;
                        blockref.Children.Add(arc);
                    }
                    else if (entity is DrawingCircle)
                    {
                        DrawingCircle circle = new DrawingCircle();
                        DrawingCircle oldcircle = (DrawingCircle)entity;
                        circle.CenterPoint = rotMatrix * oldcircle.CenterPoint + blockref.InsertionPoint;
                        circle.Radius = oldcircle.Radius;
                        circle.LineType = oldcircle.LineType;
                        blockref.Children.Add(circle);
                    }
                    else if (entity is DrawingEllipse)
                    {
                        DrawingEllipse ellipse = new DrawingEllipse();
                        DrawingEllipse oldellipse = (DrawingEllipse)entity;
                        ellipse.CenterPoint = rotMatrix * oldellipse.CenterPoint + blockref.InsertionPoint;
                        ellipse.MajorAxis = oldellipse.MajorAxis;
                        ellipse.MinorAxis = oldellipse.MinorAxis;
                        ellipse.StartAngle = oldellipse.StartAngle + blockref.Rotation;
                        ellipse.EndAngle = oldellipse.EndAngle + blockref.Rotation;
                        ellipse.Normal = oldellipse.Normal;
                        ellipse.LineType = oldellipse.LineType;
                        ellipse.IsFullEllipse = oldellipse.IsFullEllipse;
                        blockref.Children.Add(ellipse);
                    }
                    else if (entity is DrawingText)
                    {
                        DrawingText text = new DrawingText();
                        DrawingText oldtext = (DrawingText)entity;
                        text.Text = oldtext.Text;
                        text.InsertionPoint = rotMatrix * oldtext.InsertionPoint + blockref.InsertionPoint;
                        text.VerticalTextAlignment = oldtext.VerticalTextAlignment;
                        text.HorizontalTextAlignment = oldtext.HorizontalTextAlignment;
                        text.FontSize = oldtext.FontSize;
                        // Text keeps its own rotation angle; the block rotation moves its
                        // insertion point but does not turn the text.
                        text.RotationAngle = oldtext.RotationAngle;
                        text.LineType = oldtext.LineType;
                        text.IsHeightInModelUnits = oldtext.IsHeightInModelUnits;
                        blockref.Children.Add(text);
                    }
                    else if (entity is DrawingPolyline)
                    {
                        // Each reference gets its own untransformed copy; DrawPolyline applies the
                        // insertion point and rotation when it expands it.
                        DrawingPolyline oldpolyline = (DrawingPolyline)entity;
                        DrawingPolyline polyline = new DrawingPolyline(oldpolyline.Segments);
                        polyline.IsClosed = oldpolyline.IsClosed;
                        polyline.LineType = oldpolyline.LineType;
                        blockref.Children.Add(polyline);
                    }
                    else if (entity is DrawingBlockReference)
                    {
                        // A nested reference gets a transformed insertion point and the sum of
                        // both rotations.
                        DrawingBlockReference reference = new DrawingBlockReference();
                        DrawingBlockReference old = (DrawingBlockReference)entity;
                        reference.InsertionPoint = rotMatrix * old.InsertionPoint + blockref.InsertionPoint;
                        reference.Rotation = old.Rotation + blockref.Rotation;
                        blockref.Children.Add(reference);
                    }
                }
            }
            // Polylines are the only children still in block coordinates, so they receive this
            // reference's insertion point and rotation; the other children are already
            // transformed.
            foreach (DrawingPrimitiveBase entity in blockref.Children.Values)
            {
                if (entity is DrawingLine)
                {
                    DrawLine((DrawingLine)entity);
                }
                else if (entity is DrawingArc)
                {
                    DrawArc((DrawingArc)entity);
                }
                else if (entity is DrawingCircle)
                {
                    DrawCircle((DrawingCircle)entity);
                }
                else if (entity is DrawingEllipse)
                {
                    DrawEllipse((DrawingEllipse)entity);
                }
                else if (entity is DrawingText)
                {
                    DrawText((DrawingText)entity);
                }
                else if (entity is DrawingPolyline)
                {
                    DrawPolyline((DrawingPolyline)entity, blockref.InsertionPoint, blockref.Rotation);
                }
                else if (entity is DrawingBlockReference)
                {
                    DrawBlockReference((DrawingBlockReference)entity);
                }
            }
        }

        /// <summary>
        /// Chooses the line type and width, falling back to the layer's values and then to solid
        /// and width 1. It then hands the line to DrawDisplayLine in black with no pixel offsets.
        /// </summary>
        private void DrawLine(DrawingLine oLine)
        {
            // Line type order is the line's own, else its layer's, else solid. The second null
            // check covers a layer whose LineType is null.
            clsDrawingLineType oLineType = null;
            if (oLine.LineType == null)
            {
                if (oLine.Layer == null)
                {
                    oLineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Solid);
                }
                else
                {
                    oLineType = oLine.Layer.LineType;
                }
            }
            else
            {
                oLineType = oLine.LineType;
            }
            if (oLineType == null)//If not yet found a new method for always creating a constructor for Line class and not just Drawing Line class
            {
                oLineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Solid);
            }

            double dDisplayWidth = 0;
            // A non-positive width falls back to the layer width. As with the line type lookup
            // above, a missing layer is guarded and gives a width of 1.
            if (oLine.LineWidth <= 0) dDisplayWidth = oLine.Layer == null ? 1 : oLine.Layer.LineWidth;
            else dDisplayWidth = oLine.LineWidth;

            // With ScaleWidth, the width is in model units and grows with zoom: width 0.5 at scale
            // 10 gives a 5 pixel stroke. Otherwise the width stays in pixels.
            if (oLine.ScaleWidth) dDisplayWidth = dDisplayWidth * p_dScaleFactor;

            DrawDisplayLine(oLine, 0,0,0,0,Colors.Black, dDisplayWidth, oLineType);
        }

        /// <summary>
        /// Maps both end points to pixels, adds the per-end pixel offsets, and updates the
        /// primitive's single cached WPF Line, creating it on first use. The stroke is set to
        /// black.
        /// </summary>
        private void DrawDisplayLine(DrawingLine oLine, double x1PixelOffset, double y1PixelOffset, double x2PixelOffset, double y2PixelOffset, Color oColor, double nLineWidth, VeldeVo.clsDrawingLineType oLineType)
        {
            double dx1 = oLine.StartPoint.x * p_dScaleFactor + dXoffset + x1PixelOffset;
            double dy1 = p_nPicHeight - (oLine.StartPoint.y * p_dScaleFactor + dYoffset) + y1PixelOffset;
            double dx2 = oLine.EndPoint.x * p_dScaleFactor + dXoffset + x2PixelOffset;
            double dy2 = p_nPicHeight - (oLine.EndPoint.y * p_dScaleFactor + dYoffset) + y2PixelOffset;
            // The line is hidden only when both ends lie beyond the same edge. A line crossing the
            // canvas, with its ends outside on opposite sides, stays drawn.
            bool bDraw = true;
            if (dx1 < 0 && dx2 < 0) bDraw = false;
            if (dy1 < 0 && dy2 < 0) bDraw = false;
            if (dx1 > p_nPicWidth && dx2 > p_nPicWidth) bDraw = false;
            if (dy1 > p_nPicHeight && dy2 > p_nPicHeight) bDraw = false;

            Line oWpfLine = null;
            // The element is created and added to the canvas once, and the dash array is fixed at
            // that point, so a later change of line type needs RefreshItems.
            if (oLine.WpfObjects == null)
            {
                oWpfLine = new Line();
                Canvas_DrawArea.Children.Add(oWpfLine);
                oLine.WpfObjects = new List<FrameworkElement>();
                oLine.WpfObjects.Add(oWpfLine);
                if (DisplayLineTypes)
                {
                    switch (oLineType.LineType)
                    {
                        case clsDrawingLineType.LineTypes.Solid:
                            break;
                        // Center lines use an 18-8-1-8 pattern of dash, gap, dot, gap; WPF
                        // measures StrokeDashArray entries in multiples of the stroke thickness.
                        case (clsDrawingLineType.LineTypes.Center):
                            DoubleCollection doubles = new DoubleCollection();
                            doubles.Add(18); doubles.Add(8); doubles.Add(1); doubles.Add(8);
                            oWpfLine.StrokeDashArray = doubles;
                            break;
                        // Hidden lines use a plain 16-6 dash and gap.
                        case clsDrawingLineType.LineTypes.Hidden:
                            DoubleCollection doubles1 = new DoubleCollection();
                            doubles1.Add(16); doubles1.Add(6); oWpfLine.StrokeDashArray = doubles1;
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                oWpfLine = (Line)oLine.WpfObjects[0];
            }
            // Hidden elements keep their place in the canvas, so the next pass can show them again
            // without recreating them.
            if (!bDraw) { oWpfLine.Visibility = Visibility.Hidden; return; }
            else oWpfLine.Visibility = Visibility.Visible;

            oWpfLine.Stroke = System.Windows.Media.Brushes.Black;
            oWpfLine.StrokeThickness = nLineWidth;

            oWpfLine.X1 = dx1;
            oWpfLine.Y1 = dy1;
            oWpfLine.X2 = dx2;
            oWpfLine.Y2 = dy2;
        }

        /// <summary>
        /// Draws an arc, whose angles are in radians, as a WPF path with one ArcSegment. End points
        /// are ordered so the smaller angle comes first, and they are recomputed on every call
        /// along with the pixel radius.
        /// </summary>
        private void DrawArc(DrawingArc oArc)
        {
            double dr = oArc.Radius * p_dScaleFactor;
            double da1 = oArc.StartAngle;
            double da2 = oArc.EndAngle;
            //compute the angle distance, and depending on that, either reverse the values of the start and end angles or Not
            double dAngleDiff = da2 - da1;
            // When the end angle is below the start angle the two are swapped, so p1 below is
            // always at the smaller angle.
            if (dAngleDiff < 0)
            {
                da1 = oArc.EndAngle;
                da2 = oArc.StartAngle;
            }

            clsDrawingLineType oLineType = null;
            if (oArc.LineType == null)
            {
                if (oArc.Layer == null)
                {
                    oLineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Solid);
                }
                else
                {
                    oLineType = oArc.Layer.LineType;
                }
            }
            else
            {
                oLineType = oArc.LineType;
            }
            if (oLineType == null)//If not yet found a new method for always creating a constructor for Line class and not just Drawing Line class
            {
                oLineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Solid);
            }

            double dLineWidth = 0;
            // Only a width of exactly zero falls back to the layer width. A negative width is used
            // as given, unlike lines and circles.
            if (oArc.LineWidth == 0)
            {
                if (oArc.Layer == null)
                    oArc.LineWidth = 1;
                else
                    dLineWidth = oArc.Layer.LineWidth;
            }
            else dLineWidth = oArc.LineWidth;

            if (oArc.ScaleWidth) dLineWidth = dLineWidth * p_dScaleFactor;

            System.Windows.Shapes.Path path = null;
            if (oArc.WpfObjects == null)
            {
                path = new System.Windows.Shapes.Path();

                PathGeometry geom = new PathGeometry();
                PathFigure fig = new PathFigure();
                ArcSegment aseg = new ArcSegment();
                // The large-arc flag follows the angle span. A negative difference is first made
                // positive by adding 2π, and a span above π needs the large arc: start 0 and end
                // 3π/2 gives 4.71 > π, so a large counterclockwise arc.
                if ((dAngleDiff < 0 ? dAngleDiff + 2 * Math.PI : dAngleDiff) > Math.PI)
                    aseg.IsLargeArc = true;
                else
                    aseg.IsLargeArc = false;

                // The sweep direction comes from the sign of the original difference. Both flags
                // are set only when the path is created.
                if (dAngleDiff >= 0)
                    aseg.SweepDirection = System.Windows.Media.SweepDirection.Counterclockwise;
                else
                    aseg.SweepDirection = System.Windows.Media.SweepDirection.Clockwise;

                fig.Segments.Add(aseg);
                geom.Figures.Add(fig);
                path.Data = geom;
                Canvas_DrawArea.Children.Add(path);
                oArc.WpfObjects = new List<FrameworkElement>();
                oArc.WpfObjects.Add(path);
                if (DisplayLineTypes)
                {
                    switch (oLineType.LineType)
                    {
                        case clsDrawingLineType.LineTypes.Solid:
                            break;
                        case (clsDrawingLineType.LineTypes.Center):
                            DoubleCollection doubles = new DoubleCollection();
                            doubles.Add(12); doubles.Add(4); doubles.Add(1); doubles.Add(4);
                            path.StrokeDashArray = doubles;
                            break;
                        case clsDrawingLineType.LineTypes.Hidden:
                            DoubleCollection doubles1 = new DoubleCollection();
                            doubles1.Add(10); doubles1.Add(4); path.StrokeDashArray = doubles1;
                            break;
                        default:
                            break;
                    }
                }
            }
            else
                path = (System.Windows.Shapes.Path)oArc.WpfObjects[0];

            // End points are computed in model space on the circle around CenterPoint and then
            // mapped with GetViewPoint; the segment uses the pixel radius for both axes.
            Point2D p1 = oArc.CenterPoint + new Point2D(oArc.Radius * Math.Cos(da1), oArc.Radius * Math.Sin(da1));
            Point2D p2 = oArc.CenterPoint + new Point2D(oArc.Radius * Math.Cos(da2), oArc.Radius * Math.Sin(da2));

            PathFigure fig1 = ((PathGeometry)path.Data).Figures[0];
            double[] startPoint = GetViewPoint(p1);
            fig1.StartPoint = new Point(startPoint[0], startPoint[1]);
            ArcSegment aseg1 = (ArcSegment)fig1.Segments[0];
            double[] endPoint = GetViewPoint(p2);
            aseg1.Point = new Point(endPoint[0], endPoint[1]);
            aseg1.Size = new Size(dr, dr);

            path.Stroke=System.Windows.Media.Brushes.Black;
            path.StrokeThickness = dLineWidth;
        }
        /// <summary>
        /// Model-to-pixel transform shared by the drawers. x is scaled and shifted right; y is
        /// scaled, shifted up and flipped against the canvas height, so model y grows upward on
        /// screen.
        /// </summary>
        private double[] GetViewPoint(Point2D oPoint)
        {
            return new double[] { oPoint.x * p_dScaleFactor + dXoffset, p_nPicHeight - (oPoint.y * p_dScaleFactor + dYoffset) };
        }
        /// <summary>
        /// Same transform for integer model coordinates.
        /// </summary>
        private double[] GetViewPoint(int x, int y)
        {
            return new double[] { x * p_dScaleFactor + dXoffset, p_nPicHeight - (y * p_dScaleFactor + dYoffset)};
        }

        /// <summary>
        /// Draws a circle as a WPF Ellipse whose diameter is twice the pixel radius, placed by its
        /// top-left corner. It is hidden when its bounding square lies wholly outside the canvas.
        /// </summary>
        private void DrawCircle(DrawingCircle oCircle)
        {
            double[] dCenter = GetViewPoint(oCircle.CenterPoint);
            double dr = oCircle.Radius * p_dScaleFactor;
            bool bDraw = true;
            if (dCenter[0] + dr < 0) bDraw = false;
            if (dCenter[0] - dr > p_nPicWidth) bDraw = false;
            if (dCenter[1] + dr < 0) bDraw = false;
            if (dCenter[1] - dr > p_nPicHeight) bDraw = false;

            clsDrawingLineType oLineType = null;
            if (oCircle.LineType == null)
            {
                if (oCircle.Layer == null)
                {
                    oLineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Solid);
                }
                else
                {
                    oLineType = oCircle.Layer.LineType;
                }
            }
            else
            {
                oLineType = oCircle.LineType;
            }
            if (oLineType == null)//If not yet found a new method for always creating a constructor for Line class and not just Drawing Line class
            {
                oLineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Solid);
            }
            double dLineWidth = 0;
            // A non-positive width falls back to the layer width, or to 1 without a layer.
            if (oCircle.LineWidth <= 0) dLineWidth = oCircle.Layer == null ? 1 : oCircle.Layer.LineWidth;
            else dLineWidth = oCircle.LineWidth;

            if (oCircle.ScaleWidth) dLineWidth = dLineWidth * p_dScaleFactor;

            Ellipse oWpfEllipse = null;
            if (oCircle.WpfObjects == null)
            {
                oWpfEllipse = new Ellipse();
                Canvas_DrawArea.Children.Add(oWpfEllipse);
                oCircle.WpfObjects = new List<FrameworkElement>();
                oCircle.WpfObjects.Add(oWpfEllipse);
                if (DisplayLineTypes)
                {
                    switch (oLineType.LineType)
                    {
                        case clsDrawingLineType.LineTypes.Solid:
                            break;
                        case (clsDrawingLineType.LineTypes.Center):
                            DoubleCollection doubles = new DoubleCollection();
                            doubles.Add(12); doubles.Add(4); doubles.Add(1); doubles.Add(4);
                            oWpfEllipse.StrokeDashArray = doubles;
                            break;
                        case clsDrawingLineType.LineTypes.Hidden:
                            DoubleCollection doubles1 = new DoubleCollection();
                            doubles1.Add(10); doubles1.Add(4); oWpfEllipse.StrokeDashArray = doubles1;
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                oWpfEllipse = (Ellipse)oCircle.WpfObjects[0];
            }
            if (!bDraw) { oWpfEllipse.Visibility = Visibility.Hidden; return; }
            else oWpfEllipse.Visibility = Visibility.Visible;

            oWpfEllipse.Width = 2 * dr;
            oWpfEllipse.Height = 2 * dr;
            oWpfEllipse.Stroke = System.Windows.Media.Brushes.Black;
            oWpfEllipse.StrokeThickness = dLineWidth;
            oWpfEllipse.SetValue(Canvas.LeftProperty, dCenter[0] - dr);
            oWpfEllipse.SetValue(Canvas.TopProperty, dCenter[1] - dr);
        }

        /// <summary>
        /// Draws an ellipse as an axis-aligned WPF Ellipse centred on the mapped centre, with
        /// MajorAxis times scale as its height and MinorAxis times scale as its width. Only a full
        /// ellipse has its element added to the canvas.
        /// </summary>
        private void DrawEllipse(DrawingEllipse oEllipse)
        {
            double[] dCenter = GetViewPoint(oEllipse.CenterPoint);
            double dr1 = oEllipse.MajorAxis * p_dScaleFactor, dr2 = oEllipse.MinorAxis * p_dScaleFactor;
            // No culling is done here; bDraw stays true, so the element is always made visible.
            bool bDraw = true;

            clsDrawingLineType oLineType = null;
            if (oEllipse.LineType == null)
            {
                if (oEllipse.Layer == null)
                {
                    oLineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Solid);
                }
                else
                {
                    oLineType = oEllipse.Layer.LineType;
                }
            }
            else
            {
                oLineType = oEllipse.LineType;
            }
            if (oLineType == null)//If not yet found a new method for always creating a constructor for Line class and not just Drawing Line class
            {
                oLineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Solid);
            }

            double dLineWidth = 0;
            if (oEllipse.LineWidth <= 0) dLineWidth = oEllipse.Layer == null ? 1 : oEllipse.Layer.LineWidth;
            else dLineWidth = oEllipse.LineWidth;

            if (oEllipse.ScaleWidth) dLineWidth = dLineWidth * p_dScaleFactor;

            Ellipse oWpfEllipse = null;
            if (oEllipse.WpfObjects == null)
            {
                oWpfEllipse = new Ellipse();
                if (oEllipse.IsFullEllipse)
                    Canvas_DrawArea.Children.Add(oWpfEllipse);
                oEllipse.WpfObjects = new List<FrameworkElement>();
                oEllipse.WpfObjects.Add(oWpfEllipse);
                if (DisplayLineTypes)
                {
                    switch (oLineType.LineType)
                    {
                        case clsDrawingLineType.LineTypes.Solid:
                            break;
                        case (clsDrawingLineType.LineTypes.Center):
                            DoubleCollection doubles = new DoubleCollection();
                            doubles.Add(12); doubles.Add(4); doubles.Add(1); doubles.Add(4);
                            oWpfEllipse.StrokeDashArray = doubles;
                            break;
                        case clsDrawingLineType.LineTypes.Hidden:
                            DoubleCollection doubles1 = new DoubleCollection();
                            doubles1.Add(10); doubles1.Add(4); oWpfEllipse.StrokeDashArray = doubles1;
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                oWpfEllipse = (Ellipse)oEllipse.WpfObjects[0];
            }
            if (!bDraw) { oWpfEllipse.Visibility = Visibility.Hidden; return; }
            else oWpfEllipse.Visibility = Visibility.Visible;

            oWpfEllipse.Width = dr2;
            oWpfEllipse.Height = dr1;
            oWpfEllipse.Stroke = System.Windows.Media.Brushes.Black;
            oWpfEllipse.StrokeThickness = dLineWidth;
            // Left and Top subtract half of each size, which centres the element on the mapped
            // centre point.
            oWpfEllipse.SetValue(Canvas.LeftProperty, dCenter[0] - dr2 / 2);
            oWpfEllipse.SetValue(Canvas.TopProperty, dCenter[1] - dr1 / 2);
        }

        /// <summary>
        /// Creates a TextBlock on first draw and measures the text once at font size 1, so its
        /// pixel size can later be scaled to any font size. Every call then sets the font size,
        /// aligns the block around the mapped insertion point, culls it and applies rotation.
        /// </summary>
        private void DrawText(DrawingText oText)
        {
            TextBlock oWpfText = null;
            if (oText.WpfObjects == null)
            {
                // The typeface serves only the measurement; the TextBlock is not given this family
                // or style.
                System.Windows.Media.FontFamily fontFamily = new FontFamily(oText.FontFamily);
                FontStyle fontstyle = FontStyles.Normal;
                switch (oText.FontStyle)
                {
                    case DrawingText.FontStyles.Normal:
                        fontstyle = FontStyles.Normal;
                        break;
                    case DrawingText.FontStyles.Italic:
                        fontstyle = FontStyles.Italic;
                        break;
                    case DrawingText.FontStyles.Oblique:
                        fontstyle = FontStyles.Oblique;
                        break;
                }
                Typeface typeface = new Typeface(fontFamily, fontstyle, FontWeights.Normal, FontStretches.Normal);
                // Measuring at size 1 makes NonScaledWidth and NonScaledHeight per-unit values: a
                // text 0.6 units wide at font size 20 becomes 12 pixels wide.
                FormattedText formattedText = new FormattedText(oText.Text, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, typeface, 1, System.Windows.Media.Brushes.Transparent);
                oText.NonScaledWidth = formattedText.Width;
                oText.NonScaledHeight = formattedText.Height;

                oWpfText = new TextBlock();
                oWpfText.Text = oText.Text;
                oWpfText.Margin = new Thickness(0);//so it doesn't matter when setting top and left
                Canvas_DrawArea.Children.Add(oWpfText);
                oText.WpfObjects = new List<FrameworkElement>();
                oText.WpfObjects.Add(oWpfText);
            }
            else
            {
                oWpfText = (TextBlock)oText.WpfObjects[0];
            }

            //Making sure the text rectangle is computed for one scale
            if (oText.IsHeightInModelUnits)
            {
                // Model-unit text scales with zoom and is capped at 200 pixels. A negative scale
                // is replaced in the shared field here, so the change also affects all later
                // drawing.
                if (p_dScaleFactor < 0)
                    p_dScaleFactor = 0.3;
                oWpfText.FontSize = Math.Min(200, oText.FontSize * p_dScaleFactor);
            }
            else
            {
                oWpfText.FontSize = oText.FontSize;
            }

            //sets the left and top, depending on height and width and alignment
            double dWidth = oText.NonScaledWidth * oWpfText.FontSize;
            double dHeight = oText.NonScaledHeight * oWpfText.FontSize;

            // Alignment moves the block's top-left corner away from the insertion point: Center
            // subtracts half the size, and Right or Bottom subtracts the whole size.
            double[] dps = GetViewPoint(oText.InsertionPoint);
            double nLeft = dps[0];//The x-coordinate of the insertion point
            switch (oText.HorizontalTextAlignment)
            {
                case DrawingText.HorizontalTextAlignments.Center:
                    nLeft -= dWidth / 2;
                    break;
                case DrawingText.HorizontalTextAlignments.Right:
                    nLeft -= dWidth;
                    break;
                case DrawingText.HorizontalTextAlignments.Left:
                    //nothing to change vs the top left big picture coordinates
                    break;
                default:
                    break;
            }
            double nTop = dps[1] - 2;//have a - 2 to push it up a bit
            switch (oText.VerticalTextAlignment)
            {
                case DrawingText.VerticalTextAlignments.Center:
                    nTop -= dHeight / 2;
                    break;
                case DrawingText.VerticalTextAlignments.Bottom:
                    nTop -= dHeight;
                    break;
                case DrawingText.VerticalTextAlignments.Top:
                    //nothing to change vs the top left big picture coordinates
                    break;
                default:
                    break;
            }
            bool bDraw = true;
            // Culling compares against the canvas's Width and Height properties rather than its
            // actual size.
            if (nTop > Canvas_DrawArea.Height) bDraw = false;
            if (nTop + dHeight < 0) bDraw = false;
            if (nLeft > Canvas_DrawArea.Width) bDraw = false;
            if (nLeft + dWidth < 0) bDraw = false;
            if (!bDraw) { oWpfText.Visibility = Visibility.Hidden; return; }
            else oWpfText.Visibility = Visibility.Visible;
            //rotate the text
            if (oText.RotationAngle != 0)
            {
                oWpfText.RenderTransform = new RotateTransform(-oText.RotationAngle, dWidth * oText.RotateAroundWidthFactor, dHeight * oText.RotateAroundHeightFactor);//Have to use the negative angle to make it rotate clockwise considering the (0,0) upper left corner
            }
            // Left and Top place the unrotated block, and the rotation turns it about a point set
            // by the rotate factors; factors of 0.5 turn it about its centre.
            oWpfText.SetValue(Canvas.LeftProperty, nLeft);
            oWpfText.SetValue(Canvas.TopProperty, nTop);



        }

        /// <summary>
        /// Builds the dimension's lines and text once from its points, then on every call draws
        /// them with DrawDisplayLine at width 1 and with DrawText. Without a DimensionVector, the
        /// dimension runs parallel to the measured points at DimensionOffset. With one, the
        /// distance is measured across that vector.
        /// </summary>
        private void DrawLinearDimension(clsDrawingLinearDimension oLinearDimension)
        {
            Point2D p1, p2;
            double dIntStepSize = 0;
            if (oLinearDimension.Children == null)
            {
                Vector2D vdir, vDirPerp;
                oLinearDimension.Children = new DrawingObjectDictionary();
                // Children has already been set in this branch, so returning on a zero offset
                // leaves it empty, and later calls draw nothing for this dimension.
                if (oLinearDimension.DimensionVector == null)
                {
                    //If the dimension is known just based on the points
                    //Two cases: 1) Dimension offset is specified: the offset is used to compute the dimension reference
                    //2) Dimension offset is 0 in which case a distance "projected" vector is computed which shows the linear distance and the offset is computed
                    if (oLinearDimension.DimensionOffset == 0) return;//If the offset is not specified and (this option is not possible to do right now, as the direction vector would not be well defined)

                    //Construct the vector that goes along the line
                    Vector2D vAtoB = new Vector2D(oLinearDimension.StartPoint, oLinearDimension.EndPoint);
                    // The dimension line runs parallel to the measured points, and vPerp moves
                    // both points sideways by DimensionOffset; the value shown is the plain
                    // distance between the points.
                    vDirPerp = vAtoB.Normal();//This will be the direction vector we want for the leader
                    Vector2D vPerp = vAtoB.GetLeftSidePerpendicularVector();
                    vPerp.Normalize();
                    vPerp *= oLinearDimension.DimensionOffset;
                    vdir = vPerp.Normal();
                    p1 = oLinearDimension.StartPoint + vPerp;
                    p2 = oLinearDimension.EndPoint + vPerp;
                    dIntStepSize = oLinearDimension.StartPoint.distanceTo(oLinearDimension.EndPoint);

                }
                else
                {
                    // Here p2 is the end point moved by the dimension vector. The sign of the 2D
                    // cross product between that vector and the end-to-start vector chooses its
                    // right or left perpendicular. Projecting onto that perpendicular and adding
                    // the result to p2 gives p1, and the distance between p1 and p2 is the value
                    // shown.
                    vdir = oLinearDimension.DimensionVector.Normal();
                    p2 = oLinearDimension.EndPoint + oLinearDimension.DimensionVector;

                    Vector2D vAtoB = new Vector2D(oLinearDimension.EndPoint, oLinearDimension.StartPoint, false);

                    double cross = oLinearDimension.DimensionVector.i * vAtoB.j - (oLinearDimension.DimensionVector).j * vAtoB.i;
                    Vector2D perp = null;
                    // A zero cross product means the vector is parallel to the measured points,
                    // where no sideways separation exists. A message box is shown and the
                    // dimension stays empty.
                    if (cross == 0)
                    {
                        //This will never happen, because in clsDimensionLayer the vector is being normalized
                        MessageBox.Show("DrawLinearDimension: dimension direction is not well defined");
                        return;
                    }
                    if (cross < 0) perp = oLinearDimension.DimensionVector.GetRightSidePerpendicularVector();//right side
                    else if (cross >= 0) perp = oLinearDimension.DimensionVector.GetLeftSidePerpendicularVector();//left side
                    Vector2D projdirvector = vAtoB.ProjectTo(perp);
                    vDirPerp = projdirvector.OppositeVector().Normal();
                    p1 = p2 + projdirvector;//The second linev of the reference will be parallel to the vAtoB
                    dIntStepSize = p1.distanceTo(p2);
                }
                clsDimensionStyle localDimensionStyle = null;
                if (oLinearDimension.DimensionStyle != null) localDimensionStyle = oLinearDimension.DimensionStyle;
                else localDimensionStyle = DimensionStyle;
                oLinearDimension.ActualDimensionStyle = localDimensionStyle;
                // dLineExtension is how far lines overshoot p1 and p2: FontSize times the style's
                // DimensionLineExtension, divided by 4. Font size 2 with extension 1 gives 0.5
                // model units.
                double dLineExtension = oLinearDimension.FontSize * localDimensionStyle.DimensionLineExtension / 4;
                // Adds two extension lines from the measured points past p1 and p2, the dimension
                // line from p1 to p2 overshooting both ends, and two short diagonal ticks through
                // p1 and p2.
                DrawingLine reference1 = new DrawingLine(oLinearDimension.StartPoint, p1 + vdir * dLineExtension);
                oLinearDimension.Children.Add(reference1);
                DrawingLine reference2 = new DrawingLine(oLinearDimension.EndPoint, p2 + vdir * dLineExtension);
                oLinearDimension.Children.Add(reference2);
                DrawingLine dimension = new DrawingLine(p1 - vDirPerp * dLineExtension, p2 + vDirPerp * dLineExtension);
                oLinearDimension.Children.Add(dimension);
                DrawingLine januli = new DrawingLine(p1 - vDirPerp * dLineExtension - vdir * dLineExtension, p1 + vDirPerp * dLineExtension + vdir * dLineExtension);
                oLinearDimension.Children.Add(januli);
                DrawingLine juanulu2 = new DrawingLine(p2 - vDirPerp * dLineExtension - vdir * dLineExtension, p2 + vDirPerp * dLineExtension + vdir * dLineExtension);
                oLinearDimension.Children.Add(juanulu2);
                //Text
                Vector2D vTextVerticalPositionAdjustment = new Vector2D(p1, p2).GetLeftSidePerpendicularVector();
                Vector2D vTextPerpNormal = vTextVerticalPositionAdjustment.Normal();
                if (vTextVerticalPositionAdjustment.j < 0 || (vTextVerticalPositionAdjustment.j == 0 && vTextVerticalPositionAdjustment.i > 0)) vTextPerpNormal= vTextPerpNormal.OppositeVector();
                double dTextSize = oLinearDimension.FontSize;
                Point2D textmidpoint = (p1 + p2)/2 + vTextPerpNormal * (dTextSize * 0.8);
                double dAngle = vTextPerpNormal.AngleTo(new Vector2D(0, 1));//Angle from the up direction to the perpendicular to the dimension vector
                DrawingText text = new DrawingText();
                text.FontSize = dTextSize;
                text.IsHeightInModelUnits = true;
                text.HorizontalTextAlignment = DrawingText.HorizontalTextAlignments.Center;
                text.VerticalTextAlignment = DrawingText.VerticalTextAlignments.Center;
                text.RotateAroundHeightFactor = 0.5;
                text.RotateAroundWidthFactor = 0.5;
                text.RotationAngle = dAngle * 180 / Math.PI;
                // The decimal count comes from the view's DimensionStyle, not the local style.
                // With 2 decimals the format is {0:0.00}, and the value is the distance divided by
                // DimensionValueFactor, rounded first. A non-empty TextOverride replaces the
                // number.
                var sFormat = "{0:0." + new string('0', DimensionStyle.Decimals) + "}";
                if (string.IsNullOrEmpty(oLinearDimension.TextOverride))
                    text.Text = clsStringNumberParser.TrimTrailingZeros(string.Format(sFormat, Math.Round((dIntStepSize / DimensionValueFactor), DimensionStyle.Decimals)));
                else
                    text.Text = oLinearDimension.TextOverride;
                text.InsertionPoint = textmidpoint;
                oLinearDimension.Children.Add(text);
            }
            foreach(DrawingPrimitiveBase obj in oLinearDimension.Children.Values)
            {
                if(obj is DrawingLine)
                {
                    // The dimension's own LineType is passed directly, without the layer fallback
                    // that DrawLine applies.
                    DrawDisplayLine((DrawingLine)obj, 0, 0, 0, 0,  Colors.Black, 1, oLinearDimension.LineType);
                }
                else if(obj is DrawingText)
                {
                    DrawText((DrawingText)obj);
                }
            }
        }

        /// <summary>
        /// Builds an ordinate dimension once: a base line from OrdinatePoint along DimensionVector
        /// labelled 0, then one leader line and one label per dimension point, the label showing
        /// that point's local x coordinate. Later calls just draw the cached children.
        /// </summary>
        private void DrawOrdinateDimension(clsDrawingOrdinateDimension oOrdinateDimension)
        {
            if (oOrdinateDimension.Children == null)
            {
                oOrdinateDimension.Children = new DrawingObjectDictionary();
                // vAlongDimensionDirection is the unit right-hand perpendicular of
                // DimensionVector, and vAlongAxisDirection is the unit DimensionVector itself,
                // along which the leader lines run.
                Vector2D vAlongDimensionDirection = oOrdinateDimension.DimensionVector.GetRightSidePerpendicularVector().Normal();//Right turning along the axis direction
                Vector2D vAlongAxisDirection = oOrdinateDimension.DimensionVector.Normal();//Right turning along the dimension direction
                clsDimensionStyle localDimensionStyle = null;
                if (oOrdinateDimension.DimensionStyle != null) localDimensionStyle = oOrdinateDimension.DimensionStyle;
                else localDimensionStyle = DimensionStyle;
                oOrdinateDimension.ActualDimensionStyle = localDimensionStyle;
                // Labels are rotated by the angle between the leader direction and the x axis,
                // converted to degrees.
                double dAngle = vAlongAxisDirection.AngleTo(new Vector2D(1, 0));
                Point2D p1 = oOrdinateDimension.OrdinatePoint + oOrdinateDimension.DimensionVector;
                DrawingLine line = new DrawingLine(oOrdinateDimension.OrdinatePoint, p1);
                oOrdinateDimension.Children.Add(line);

                DrawingText text = new DrawingText();
                text.FontSize = oOrdinateDimension.FontSize;
                text.IsHeightInModelUnits = true;
                text.HorizontalTextAlignment = DrawingText.HorizontalTextAlignments.Left;
                text.VerticalTextAlignment = DrawingText.VerticalTextAlignments.Top;
                text.RotateAroundHeightFactor = 0;
                text.RotateAroundWidthFactor = 0;
                text.RotationAngle = dAngle * 180 / Math.PI;
                text.Text = "0";
                // Each label sits a quarter font size further along the leader direction and 0.75
                // font sizes back along the perpendicular, measured from its line end.
                Vector2D vTextOffsetVector = (vAlongAxisDirection * (text.FontSize / 4) + vAlongDimensionDirection * (-1.5 * text.FontSize / 2));
                text.InsertionPoint = p1 + vTextOffsetVector;
                oOrdinateDimension.Children.Add(text);

                // Its inverse is applied to each dimension point; the resulting x is the value
                // shown, and the resulting y sets where that point's leader ends.
                clsMatrix2D ordinateMatrix = new clsMatrix2D(oOrdinateDimension.OrdinatePoint, vAlongDimensionDirection, vAlongAxisDirection);//This way the rotation matrix should work OK
                foreach (Point2D p in oOrdinateDimension.DimensionPoints)
                {
                    Point2D coordP = ordinateMatrix.GetInverse() * p;//clsMatrix2D is orthogonal, so the inverse could be also the transpose and the multiplication would be ok
                    double x = coordP.x;
                    // The leader end is p plus DimensionVector, moved back along the leader
                    // direction by the point's local y.
                    Point2D pt1 = p + oOrdinateDimension.DimensionVector + vAlongAxisDirection * -(coordP.y) ;
                    DrawingLine line1 = new DrawingLine(p, pt1);
                    oOrdinateDimension.Children.Add(line1);
                    DrawingText text1 = new DrawingText();
                    text1.FontSize = oOrdinateDimension.FontSize;
                    text1.IsHeightInModelUnits = true;
                    text1.HorizontalTextAlignment = DrawingText.HorizontalTextAlignments.Left;
                    text1.VerticalTextAlignment = DrawingText.VerticalTextAlignments.Top;
                    text1.RotateAroundHeightFactor = 0;
                    text1.RotateAroundWidthFactor = 0;
                    text1.RotationAngle = dAngle * 180 / Math.PI;
                    var sFormat = "{0:0." + new string('0', localDimensionStyle.Decimals) + "}";
                    // Unlike the linear dimension, this uses the local style's decimals. Commas
                    // are turned into periods so a culture with a decimal comma still shows a dot;
                    // this format produces no group separators.
                    text1.Text = clsStringNumberParser.TrimTrailingZeros(string.Format(sFormat, Math.Round((x / DimensionValueFactor),localDimensionStyle.Decimals))).Replace(',','.');
                    text1.InsertionPoint = pt1 + vTextOffsetVector;
                    oOrdinateDimension.Children.Add(text1);
                }
            }
            foreach (DrawingPrimitiveBase obj in oOrdinateDimension.Children.Values)
            {
                if (obj is DrawingLine)
                {
                    DrawDisplayLine((DrawingLine)obj, 0, 0, 0, 0, Colors.Black, 1, oOrdinateDimension.LineType);
                }
                else if (obj is DrawingText)
                {
                    DrawText((DrawingText)obj);
                }
            }
        }

        /// <summary>
        /// Builds a leader once as a line from TargetPoint to Endpoint plus a text just past the
        /// end, rotated to the leader's direction; later calls draw the cached pair.
        /// </summary>
        private void DrawLeader(clsDrawingLeader oLeader)
        {
            if (oLeader.Children == null)
            {
                oLeader.Children = new DrawingObjectDictionary();
                DrawingLine leaderline = new DrawingLine(oLeader.TargetPoint, oLeader.Endpoint);
                oLeader.Children.Add(leaderline);

                clsDimensionStyle localDimensionStyle = null;
                if (oLeader.DimensionStyle != null) localDimensionStyle = oLeader.DimensionStyle;
                else localDimensionStyle = DimensionStyle;
                oLeader.ActualDimensionStyle = localDimensionStyle;

                Vector2D vdir = new Vector2D(oLeader.TargetPoint, oLeader.Endpoint);
                DrawingText text = new DrawingText();
                double dTextSize = oLeader.FontSize;
                text.FontSize = dTextSize;
                text.IsHeightInModelUnits = true;
                text.HorizontalTextAlignment = DrawingText.HorizontalTextAlignments.Left; ;
                text.VerticalTextAlignment = DrawingText.VerticalTextAlignments.Center;
                // The text turns about its left edge at 0.7 of its height.
                text.RotateAroundHeightFactor = 0.7;
                text.RotateAroundWidthFactor = 0;
                text.RotationAngle = 180 * vdir.GetAbsoluteAngle() / Math.PI;
                text.Text = oLeader.Text;
                // vdir is the full target-to-end vector, not a unit vector, so the gap between the
                // line end and the text is 0.15 font sizes times the leader length.
                Vector2D vTextOffset = vdir * (dTextSize * 0.15);
                text.InsertionPoint = oLeader.Endpoint + vTextOffset;
                oLeader.Children.Add(text);

            }
            foreach (DrawingPrimitiveBase obj in oLeader.Children.Values)
            {
                if (obj is DrawingLine)
                {
                    DrawDisplayLine((DrawingLine)obj, 0, 0, 0, 0, Colors.Black, 1, oLeader.LineType);
                }
                else if (obj is DrawingText)
                {
                    DrawText((DrawingText)obj);
                }
            }
        }


        /// <summary>
        /// Fits to the cached canvas size.
        /// </summary>
        public void ZoomExtents(bool bAnimate)
        {
            ZoomExtents(p_nPicWidth, p_nPicHeight, bAnimate);
        }

        /// <summary>
        /// Fits all objects flagged IsZoomedExtents into nWidth by nHeight pixels with a margin,
        /// centres them and redraws, optionally in eight interpolated steps. Null or empty Objects
        /// leaves the view unchanged.
        /// </summary>
        public void ZoomExtents(double nWidth, double nHeight, bool bAnimate)
        {
            if (Objects == null) return;
            if (Objects.Count == 0) return;
            // Start values that any reported bound replaces.
            double xmax = -10000000, ymax = -10000000;
            double xmin = +10000000, ymin = +10000000;

            foreach (DrawingPrimitiveBase oObject in Objects.Values)
            {
                if (oObject.IsZoomedExtents == true)
                {
                    double val = oObject.GetMaxX(p_dScaleFactor);
                    if (val > xmax) xmax = val;
                    val = oObject.GetMaxY(p_dScaleFactor);
                    if (val > ymax) ymax = val;
                    val = oObject.GetMinX(p_dScaleFactor);
                    if (val < xmin) xmin = val;
                    val = oObject.GetMinY(p_dScaleFactor);
                    if (val < ymin) ymin = val;
                }
            }
            // These are the pixels per model unit that would fit each direction. The smaller wins
            // and is divided by 1.1 to leave a margin. A flat extent, such as one horizontal line,
            // gives an infinite height ratio, so the width decides.
            double nep1 = nWidth / (xmax - xmin);
            double nep2 = nHeight / (ymax - ymin);
            double nOldScale = p_dScaleFactor;
            if (nep1 < nep2)
            {
                p_dScaleFactor = nep1 / 1.1;
            }
            else
            {
                p_dScaleFactor = nep2 / 1.1;
            }

            double oldxoff = dXoffset, oldyoff = dYoffset;
            // The offsets put the centre of the extents at the centre of the area. For x from 0 to
            // 100 in 800 pixels, the scale is 8/1.1 ≈ 7.27 and dXoffset = -7.27*50 + 400 ≈ 36.4.
            // With the y flip, the same formula centres vertically.
            dXoffset = -p_dScaleFactor * (xmax + xmin) / 2 + nWidth / 2;
            dYoffset = -p_dScaleFactor * (ymax + ymin) / 2 + nHeight / 2;

            if (bAnimate)
            {
                double deltascale = p_dScaleFactor - nOldScale;
                double deltax = dXoffset - oldxoff;
                double deltay = dYoffset - oldyoff;
                // The change is split into eight equal steps with DrawGraphics after each, ending
                // exactly at the target values.
                double dscale = deltascale / 8, dx = deltax / 8, dy = deltay / 8;
                for (int i = 1; i <= 8; i++)
                {
                    p_dScaleFactor = nOldScale + i * dscale;
                    dXoffset = oldxoff + i * dx;
                    dYoffset = oldyoff + i * dy;
                    DrawGraphics(); //Takes too long on a ZoomExtents call with animation
                }
            }
            else DrawGraphics();
        }

        /// <summary>
        /// Empties the canvas and has Objects drop its cached element references before drawing
        /// again, so every element is created anew and picks up settings read only at creation,
        /// such as DisplayLineTypes.
        /// </summary>
        public void RefreshItems()
        {
            if (Objects != null)
                Objects.ClearWpfReferences();
            Canvas_DrawArea.Children.Clear();
            DrawGraphics();
        }

        #endregion

        #region Mouse event handlers
        /// <summary>
        /// Starts a press: pans measure from this point, and a middle press within 300 ms of the
        /// previous one runs an animated ZoomExtents.
        /// </summary>
        private void Canvas_DrawArea_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!_bMouseActionsEnabled)
                return;
            bMouseDown = true;
            p_bMouseWasPanned = false;
            Point p = e.GetPosition(Canvas_DrawArea);
            nPrevX = p.X;
            nPrevY = p.Y;
            if (e.MiddleButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                DateTime nTimeNow = System.DateTime.Now;
                TimeSpan deltatime = new System.TimeSpan(nTimeNow.Ticks - p_dateLastMiddlePress.Ticks);
                // Taken together, the component checks mean a gap under 300 ms for a non-negative
                // span: 250 ms passes, and 1.1 s fails on the seconds.
                if (!p_bMouseWasPanned && deltatime.Days == 0 && deltatime.Hours == 0 && deltatime.Minutes == 0 && deltatime.Seconds == 0 && deltatime.Milliseconds < 300)
                {
                    ZoomExtents(true);
                }
                // Every middle press is stored, so a quick third press pairs with the second as
                // another double press.
                p_dateLastMiddlePress = nTimeNow;
            }
        }

        /// <summary>
        /// Each move shifts the offsets by the pixel change since the last event and redraws. The y
        /// change is subtracted because dYoffset is measured upward from the bottom, while pointer
        /// Y grows downward.
        /// </summary>
        private void Canvas_DrawArea_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (bMouseDown && _bMouseActionsEnabled)
            {
                p_bMouseWasPanned = true;
                Point p = e.GetPosition(Canvas_DrawArea);
                double dxmove, dymove;
                dxmove = p.X - nPrevX;
                dymove = p.Y - nPrevY;
                nPrevX = p.X;
                nPrevY = p.Y;
                dXoffset += dxmove;
                dYoffset -= dymove;
                DrawGraphics();
            }
        }

        /// <summary>
        /// Not gated by MouseActionsEnabled, so a press can always be ended; only releases over the
        /// canvas reach this handler.
        /// </summary>
        private void Canvas_DrawArea_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            bMouseDown = false;
        }

        private void Canvas_DrawArea_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            if (!_bMouseActionsEnabled)
                return;
            // A wheel delta of 120 multiplies the scale by 1.2, and -120 multiplies it by 0.8. A
            // negative result is reset to 1.
            p_dScaleFactor = p_dScaleFactor * (1 + (double)e.Delta / 600);
            if (p_dScaleFactor < 0) p_dScaleFactor = 1;
            Point p = e.GetPosition(Canvas_DrawArea);
            // The offsets move away from the pointer by the same fraction, so the model point
            // under the pointer keeps its pixel position; y uses the flipped pointer height
            // because dYoffset counts from the bottom. Example: offset 10, pointer at 110, scale
            // 10, delta 120 gives offset 10 + (10-110)*0.2 = -10, and model x 10 maps to 10*12 -
            // 10 = 110 again.
            dXoffset = dXoffset + (dXoffset - p.X) * ((double)e.Delta / 600);
            dYoffset = dYoffset + (dYoffset - (p_nPicHeight - (double)p.Y)) * ((double)e.Delta / 600);

            DrawGraphics();
        }

        #endregion
    }
}
