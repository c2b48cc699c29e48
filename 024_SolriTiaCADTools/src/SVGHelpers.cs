/*
 * Renders drawing primitives to SVG text through SvgNet's SvgGraphics. It translates by the given
 * centre first, then draws text, then flips the Y axis and draws the remaining primitives. The
 * same IGraphicsHelpers routines used for GDI output do the drawing.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using SvgNet.SvgGdi;
using VeldeVo;

namespace SolriTia.CADTools
{
    public class SVGHelpers
    {
        public static SvgGraphics _CreateSVGGraphFromDrawingPrimitives(List<DrawingPrimitiveBase> shapePrimitives, int centerPointX, int centerPointY )
        {
            SvgGraphics graph = new SvgGraphics();
            
            //apply centercpoints before Text, else TransformTransforms would apply translations twice!
            graph.TranslateTransform(centerPointX, centerPointY);

            IGraphicsHelpers.AddTextToGraph(shapePrimitives, graph);
            
            //add the rest that can be transformed since already added above
            graph.ScaleTransform(1.0f, -1.0f);
            // After the flip, the remaining primitives are drawn with Y pointing up, while the
            // text drawn above keeps its unflipped orientation.
            IGraphicsHelpers.AddDrawingPrimitivesToGraph(shapePrimitives, graph, 666, 666, new Point(0, 0));


            return graph;
        }

        public static string GetShapeSVGContent( List<DrawingPrimitiveBase> shapePrimitives, int centerPoinX, int centerPointY )
        {
            // Serialises the finished graphics object into an SVG document string.
            return _CreateSVGGraphFromDrawingPrimitives(shapePrimitives, centerPoinX, centerPointY).WriteSVGString();
        }


    }
}
