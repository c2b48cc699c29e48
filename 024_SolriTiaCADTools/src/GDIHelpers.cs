/*
 * Renders drawing primitives into a bitmap of the requested size, scaled to fit with a margin, and
 * returns it as a PNG stream. The bounding box sets both the centre and the scale. Text is drawn
 * before the Y axis is flipped, and all other primitives are drawn after.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using VeldeVo;
using SvgNet.SvgGdi;

namespace SolriTia.CADTools
{
    public class GDIHelpers
    {
        public static Bitmap _CreateGDIGraphFromDrawingPrimitives(List<DrawingPrimitiveBase> shapePrimitives, int imagewidth, int imageheight)
        {
            Bitmap b = new Bitmap(imagewidth, imageheight);
            GdiGraphics graph = new GdiGraphics(Graphics.FromImage(b));


            double[] boundingBox = IGraphicsHelpers.CalculateBoundingBox(shapePrimitives);

            // The box order is [xMax, yMax, xMin, yMin], so each centre coordinate is the
            // midpoint; the sum is cast to int before the integer halving.
            Point centerpoint = new Point((int)(boundingBox[2] + boundingBox[0]) / 2, (int)(boundingBox[3] + boundingBox[1]) / 2);
            // The divisor 1.1 leaves about a 10% margin. For example, a 200 px width over a box
            // 100 units wide gives 200/100/1.1 ≈ 1.82. Taking the smaller axis scale keeps the
            // aspect ratio.
            double xscale = imagewidth / (boundingBox[0] - boundingBox[2]) / 1.1;
            double yscale = imageheight / (boundingBox[1] - boundingBox[3]) / 1.1;
            double scale = Math.Min(xscale, yscale);


            // Moves the box centre to the image centre; the Y term is positive because the Y axis
            // is flipped below.
            graph.TranslateTransform((float)(0 - (centerpoint.X * scale)) + imagewidth / 2, (float)(centerpoint.Y * scale) + imageheight / 2f);
            graph.ScaleTransform((float)scale, (float)scale);
            // Text is drawn before the Y flip, so it is not mirrored.
            IGraphicsHelpers.AddTextToGraph(shapePrimitives, graph);
            graph.ScaleTransform(1.0f, -1.0f);


            IGraphicsHelpers.AddDrawingPrimitivesToGraph(shapePrimitives, graph, xscale, yscale, centerpoint);
            return b;
        }

        public static Stream GetShapePNGContents(List<DrawingPrimitiveBase> shapePrimitives, int imagewidth, int imageheight )
        {
            Bitmap imgresult = _CreateGDIGraphFromDrawingPrimitives(shapePrimitives, imagewidth, imageheight);

            MemoryStream ms = new MemoryStream();
            imgresult.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            // The stream is rewound so that the caller reads the PNG from its first byte.
            ms.Position = 0;
            return ms;
        }


    }
}
