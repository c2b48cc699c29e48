/*
 * Draws drawing primitives onto an SvgNet IGraphics target, either GDI or SVG, and computes their
 * bounding boxes. AddDrawingPrimitivesToGraph dispatches each primitive by runtime type to a
 * _AddToGraph overload. Polylines and block references recurse back into it. Text is drawn only
 * through AddTextToGraph, so callers can draw it before they flip the Y axis. Bounding boxes are
 * four-element arrays ordered [xMax, yMax, xMin, yMin]. They are merged through
 * _CalculateMinBoundingBox; text and block collections do not contribute to them. Every stroke and
 * fill is black.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using VeldeVo;
using VeldeVo.Drawing;

namespace SolriTia.CADTools
{
    public class IGraphicsHelpers
    {
        /// <summary>
        /// Draws a straight segment in black with the primitive's own line width, in the target's
        /// current transform.
        /// </summary>
        public static void _AddToGraph(DrawingLine primitive, SvgNet.SvgGdi.IGraphics ig)
        {
            float xStart = (float)primitive.StartPoint.x;
            float yStart = (float)primitive.StartPoint.y;
            float xEnd = (float)primitive.EndPoint.x;
            float yEnd = (float)primitive.EndPoint.y;
            Color lineColor = Color.Black;
            float lineWidth = (float)primitive.LineWidth;
            ig.DrawLine(new Pen(lineColor, lineWidth), new PointF(xStart, yStart), new PointF(xEnd, yEnd));
        }

        public static void _AddToGraph(DrawingArc primitive, SvgNet.SvgGdi.IGraphics ig)
        {
            // GDI arcs are given by their bounding square, so the top-left corner is the centre
            // minus the radius on both axes.
            float radius = (float)primitive.Radius;
            float xStart = (float)primitive.CenterPoint.x - radius;
            float yStart = (float)primitive.CenterPoint.y - radius;
            // 57.29577951308232 is 180/π, which converts radians to degrees. For example, a start
            // of 3π/2 gives 270° and an end of π/2 gives 90°. The sweep is then -180, which
            // becomes 180 after the correction below.
            float arcStartAngle = (float)(primitive.StartAngle * 57.29577951308232);
            // Sweep is end minus start; an end angle below the start crosses zero degrees, so a full
            // turn is added to keep the sweep counterclockwise.
            float arcSweepAngle = (float)(primitive.EndAngle * 57.29577951308232) - arcStartAngle;
            if (arcSweepAngle < 0)
                arcSweepAngle += 360;
            PointF arcLocation = new PointF(xStart, yStart);
            float arcDia = (float)(2 * radius);
            SizeF arcSize = new SizeF(arcDia, arcDia);

            Color lineColor = Color.Black;
            float lineWidth = (float)primitive.LineWidth;
            ig.DrawArc(new Pen(lineColor, lineWidth), new RectangleF(arcLocation, arcSize), arcStartAngle, arcSweepAngle);

        }

        /// <summary>
        /// Draws the circle as an ellipse in its bounding square; a centre of (5,5) and a radius of
        /// 2 give the rectangle (3,3) with size 4×4.
        /// </summary>
        public static void _AddToGraph(DrawingCircle primitive, SvgNet.SvgGdi.IGraphics ig)
        {
            float radius = (float)primitive.Radius;
            float xStart = (float)primitive.CenterPoint.x - radius;
            float yStart = (float)primitive.CenterPoint.y - radius;
            PointF circleLocation = new PointF(xStart, yStart);
            float circleDia = (float)(2 * radius);
            SizeF circleSize = new SizeF(circleDia, circleDia);

            Color lineColor = Color.Black;
            float lineWidth = (float)primitive.LineWidth;
            ig.DrawEllipse(new Pen(lineColor, lineWidth), new RectangleF(circleLocation, circleSize));
        }

        /// <summary>
        /// Draws the referenced block's entities at its insertion point, with its rotation
        /// converted from radians to degrees and its per-axis scale.
        /// </summary>
        public static void _AddToGraph(DrawingBlockReference primitive, SvgNet.SvgGdi.IGraphics ig)
        {
            float xStart = (float)primitive.InsertionPoint.x;
            float yStart = (float)primitive.InsertionPoint.y;

            double rotation = primitive.Rotation;
            float xscale = (float)primitive.Scale.i;
            float yscale = (float)primitive.Scale.j;

            var primitivesblock = primitive.Block.Entities;
            // The container confines the translate, rotate and scale to this block's entities;
            // EndContainer restores the outer state for the primitives that follow.
            var prevGraphState = ig.BeginContainer();

            ig.TranslateTransform(xStart, yStart);
            ig.RotateTransform((float)(rotation * 57.29577951308232));
            ig.ScaleTransform(xscale, yscale);
            // Recurses through the dispatcher. Because the dispatcher has no DrawingText case,
            // text entities inside a block are not drawn here.
            AddDrawingPrimitivesToGraph(primitivesblock, ig, 666, 666, new Point(0, 0));

            ig.EndContainer(prevGraphState);
        }

        public static void _AddToGraph(DrawingText primitive, SvgNet.SvgGdi.IGraphics ig)
        {
            float xpos = (float)(primitive.InsertionPoint.x);
            float ypos = (float)primitive.InsertionPoint.y;

            string text = primitive.Text;

            float fontsize = (float)primitive.FontSize;
            string fontfamily = primitive.FontFamily;
            
            // The primitive's "Normal" style is renamed "Regular" to match
            // System.Drawing.FontStyle. Any other name must match a FontStyle member exactly, or
            // Enum.Parse throws.
            string fontstyle = primitive.FontStyle.ToString() == "Normal" ? "Regular" : primitive.FontStyle.ToString();
            FontStyle gdiFontStyle = (FontStyle)Enum.Parse(typeof(FontStyle), fontstyle);


            //https://msdn.microsoft.com/en-us/library/system.drawing.stringformat.linealignment(v=vs.110).aspx
            StringAlignment gdiAlignStyle = (StringAlignment)(int)primitive.HorizontalTextAlignment;
            // Left/Top, Center and Right/Bottom have the values of Near, Center and Far.
            StringAlignment gdiVAlignStyle = (StringAlignment)(int)primitive.VerticalTextAlignment;
            // NoWrap and NoClip keep the string on one line and draw it in full, however far it
            // extends.
            StringFormat gdiAlign = new StringFormat
            {
                Alignment = gdiAlignStyle,
                LineAlignment = gdiVAlignStyle,
                FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip
            };

            
            // Creating a FontFamily by name throws ArgumentException if that family is not
            // installed.
            Font fontobject = new Font(new FontFamily(fontfamily), fontsize, gdiFontStyle);
            
            // Y is negated because text is drawn before the Y flip; the format aligns the text on
            // the insertion point.
            float textYpos = ypos * -1;   //GDI has DownToUp instead of UpToDowon for Y-axis

            // xpos is used unchanged; only Y is mirrored.
            ig.DrawString(text, fontobject, new SolidBrush(Color.Black) , xpos, textYpos, gdiAlign);
        }

        /// <summary>
        /// Block collections are accepted by the dispatcher but draw nothing.
        /// </summary>
        public static void _AddToGraph(DrawingBlocksCollection primitive, SvgNet.SvgGdi.IGraphics ig)
        {
        }

        /// <summary>
        /// A polyline is drawn by dispatching each of its segments like any top-level primitive.
        /// </summary>
        public static void _AddToGraph(DrawingPolyline primitive, SvgNet.SvgGdi.IGraphics ig)
        {
            AddDrawingPrimitivesToGraph(primitive.Segments, ig, 666, 666, new Point(0, 0));
        }


        /// <summary>
        /// Each primitive is tested against every drawable type in turn. DrawingText and any type
        /// that is not listed draw nothing here, so text must go through AddTextToGraph.
        /// </summary>
        public static void AddDrawingPrimitivesToGraph(List<DrawingPrimitiveBase> primitives, SvgNet.SvgGdi.IGraphics ig, double xscale, double yscale, Point centerpoint)
        {

            primitives.ForEach(p =>
            {
                if (p is DrawingLine)
                {
                    _AddToGraph((DrawingLine)p, ig);
                }

                if (p is DrawingArc)
                {
                    _AddToGraph((DrawingArc)p, ig);
                }

                if (p is DrawingCircle)
                {
                    _AddToGraph((DrawingCircle)p, ig);
                }

                if (p is DrawingPolyline)
                {
                    _AddToGraph((DrawingPolyline)p, ig);
                }


                if (p is DrawingBlockReference)
                {
                    _AddToGraph((DrawingBlockReference)p, ig);
                }


                if (p is DrawingBlocksCollection)
                {
                    _AddToGraph((DrawingBlocksCollection)p, ig);
                }
            });
        }


        /// <summary>
        /// Draws only the DrawingText primitives, in list order. It is kept apart from the other
        /// primitives so that callers can call it before flipping the Y axis.
        /// </summary>
        public static void AddTextToGraph(List<DrawingPrimitiveBase> primitives, SvgNet.SvgGdi.IGraphics ig)
        {
            primitives.Where(p => p is DrawingText).ToList()
                 .ForEach(p =>
                 {
                     _AddToGraph((DrawingText)p, ig);
                 });
        }


        /// <summary>
        /// Starts from an inverted box, with the maxima at -1e6 and the minima at +1e6, so the
        /// first merged primitive replaces it. If nothing contributes, for example an empty list or
        /// only text, the inverted box comes back unchanged.
        /// </summary>
        public static double[] CalculateBoundingBox(IEnumerable<DrawingPrimitiveBase> primitives, double[] values = null)
        {
            double[] vals = new double[] { -1000000, -1000000, 1000000, 1000000 };
            if (values != null)
            {
                // The caller's array is taken as the running box.
                vals = values;
            }

            // The primitives are materialised once, so a lazy sequence is enumerated only a single
            // time.
            var nestedPrimitives = primitives.ToList();
            nestedPrimitives.ForEach(ob =>
             {
                 // Bounding boxes for block-type primitives are not simple.
                 // Have to recalculate each block within block.
                 if (ob is DrawingBlockReference)
                 {
                     DrawingBlockReference primitive = (DrawingBlockReference)ob;

                     // xpos, ypos are relative center coordinates
                     float xPos = (float)primitive.InsertionPoint.x;  // Add Block translation
                     float yPos = (float)primitive.InsertionPoint.y;

                     // Recalculate the block's bounding box
                     double[] blockValues = CalculateBoundingBox(primitive.Block.Entities);    // In the block's own coordinates

                     // translate values
                     var preSumValues = new double[]
                     {
                         blockValues[0],
                         blockValues[1],
                         blockValues[2],
                         blockValues[3]
                     };
                     // Merges the insertion-shifted block box with the running box; block
                     // rotation and scale are not applied here.
                     vals = _CalculateMinBoundingBox(
                         new double[]
                         {
                         preSumValues[0] + xPos,
                         preSumValues[1] + yPos,
                         preSumValues[2] + xPos,
                         preSumValues[3] + yPos
                         },
                         vals
                         );

                 }
                 else
                 if (ob is DrawingBlocksCollection)
                 {
                     // Nothing yet
                 }
                 else
                 if (ob is DrawingText)
                 {
                     // Nothing yet
                 }
                 else
                 {
                    // single bounding box
                    double[] boundingBox = _GetBoundingBox(ob);
                     // Merges this primitive's padded box into the running box.
                     vals = _CalculateMinBoundingBox(boundingBox, vals);
                 }
             });
            // The result is a new array unless nothing merged and a values array was passed in; in
            // that case the caller's own array is returned.
            return vals;
        }

        /// <summary>
        /// Asks the primitive for each extent with an offset of 1.0, and returns them in the shared
        /// order [xMax, yMax, xMin, yMin].
        /// </summary>
        public static double[] _GetBoundingBox(DrawingPrimitiveBase oObject)
        {
            double boundingOffset = 1.0;

            double xMax = oObject.GetMaxX(boundingOffset);
            double yMax = oObject.GetMaxY(boundingOffset);
            double xMin = oObject.GetMinX(boundingOffset);
            double yMin = oObject.GetMinY(boundingOffset);
            return new double[] { xMax, yMax, xMin, yMin };
        }

        /// <summary>
        /// Widens the running box so that it also covers boundingBox, and returns a new array
        /// without changing either input. For example, [5,4,-2,0] merged with the running box
        /// [3,6,1,1] gives [5,6,-2,0].
        /// </summary>
        public static double[] _CalculateMinBoundingBox(double[] boundingBox, double[] values)
        {
            double xMax = values[0];
            double yMax = values[1];
            double xMin = values[2];
            double yMin = values[3];

            double tmp = boundingBox[0];
            if (tmp > xMax)
                xMax = tmp;

            tmp = boundingBox[1];
            if (tmp > yMax)
                yMax = tmp;

            tmp = boundingBox[2];
            if (tmp < xMin)
                xMin = tmp;

            tmp = boundingBox[3];
            if (tmp < yMin)
                yMin = tmp;

            return new double[] { xMax, yMax, xMin, yMin };
        }

        /// <summary>
        /// Each coordinate is computed as |max + |min|| / 2. For example, the box [10,8,2,0] gives
        /// (6, 4).
        /// </summary>
        public static PointF GetShapeCenterPoints(IEnumerable<DrawingPrimitiveBase> primitives)
        {
            var boundingrect = IGraphicsHelpers.CalculateBoundingBox(primitives);
            float xdiff = (float)System.Math.Abs(boundingrect[0] + System.Math.Abs(boundingrect[2]));
            float ydiff = (float)System.Math.Abs(boundingrect[1] + System.Math.Abs(boundingrect[3]));
            return new PointF(xdiff / 2.0f, ydiff / 2.0f);
        }
    }
}
