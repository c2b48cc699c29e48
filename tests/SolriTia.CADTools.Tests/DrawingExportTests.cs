/*
 * Checks the drawing helpers on lists of DrawingPrimitiveBase. netDxfHelpers is tested writing DXF
 * files and streams and reading them back, adding a text label to an existing file, and reading an
 * R12 file written by VeldeVo's Dxf class; SVGHelpers and GDIHelpers are tested rendering SVG and
 * PNG. MakeDrawing builds one sample drawing with its layer and block collections placed ahead of
 * the entities that use them, and most checks pick results out by type. Every file goes to a fresh
 * name in the temp folder, and each test builds its own primitives. The PNG tests treat pixels
 * with alpha above zero as drawn and reason about where the fitted drawing lands, with drawing Y
 * pointing up and image Y pointing down.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SolriTia.CADTools;
using VeldeVo;
using VeldeVo.Drawing;
using Xunit;

namespace SolriTia.CADTools.Tests
{
    public class DrawingExportTests
    {
        /// <summary>
        /// Lines on a layer, an arc, a circle, a text, a polyline, a block and its reference, and a hatch.
        /// </summary>
        private static List<DrawingPrimitiveBase> MakeDrawing()
        {
            // The layer is stored in the collection under its own name, and both wall lines point
            // at this same object.
            clsDrawingLayer walls = new clsDrawingLayer { Name = "Walls", Color = Color.Red, LineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Solid) };
            DrawingLayerCollection layers = new DrawingLayerCollection();
            layers.Layers.Add(walls.Name, walls);
            // The block holds a circle of radius 5 at its origin and a line across its diameter,
            // giving two entities to read back.
            DrawingBlock bolt = new DrawingBlock("Bolt", new List<DrawingPrimitiveBase>
            {
                new DrawingCircle { CenterPoint = new Point2D(0, 0), Radius = 5 },
                new DrawingLine(new Point2D(-5, 0), new Point2D(5, 0))
            });
            DrawingBlocksCollection blocks = new DrawingBlocksCollection();
            blocks.Blocks.Add(bolt);
            DrawingHatchPattern pattern = new DrawingHatchPattern("Diagonal", "45 degree lines");
            // The pattern has one line family at 45 degrees, with each line offset from the next
            // by (0, 10).
            pattern.LineDefinitions.Add(new DrawingHatchPatternLineDefinition { Angle = 45, Delta = new Vector2D(0, 10) });

            // The layer and block collections come first in the list, ahead of the entities that
            // refer to them.
            return new List<DrawingPrimitiveBase>
            {
                layers,
                blocks,
                new DrawingLine(new Point2D(0, 0), new Point2D(200, 0)) { Layer = walls },
                new DrawingLine(new Point2D(200, 0), new Point2D(200, 100)) { Layer = walls },
                new DrawingArc { CenterPoint = new Point2D(100, 50), Radius = 20, StartAngle = 0, EndAngle = Math.PI / 2 },
                new DrawingCircle { CenterPoint = new Point2D(50, 50), Radius = 10 },
                new DrawingText { Text = "Beam", InsertionPoint = new Point2D(20, 80), FontSize = 10 },
                new DrawingPolyline(new List<Point2D> { new Point2D(0, 100), new Point2D(50, 120), new Point2D(100, 100) }),
                new DrawingBlockReference(bolt) { InsertionPoint = new Point2D(150, 50), Rotation = Math.PI / 2 },
                new DrawingHatch(new DrawingHatchBoundaryPath(new List<Point2D> { new Point2D(0, 0), new Point2D(40, 0), new Point2D(40, 40), new Point2D(0, 40) }), pattern)
            };
        }

        private static string TempFile(string extension)
        {
            // The N format writes a GUID as 32 hex digits without hyphens, so each call names a
            // new file and tests never overwrite each other's output.
            return Path.Combine(Path.GetTempPath(), "cadtools-" + Guid.NewGuid().ToString("N") + extension);
        }

        [Fact]
        public void ExportsADrawingToDxfAndReadsItBack()
        {
            string file = TempFile(".dxf");
            netDxfHelpers.ExportDXFFile(file, MakeDrawing());

            List<DrawingPrimitiveBase> read = netDxfHelpers.ImportDXFFile(file);
            List<DrawingLine> lines = read.OfType<DrawingLine>().ToList();
            // Only the two wall lines come back as top-level lines. The block's line stays inside
            // the block, which the Entities count of 2 below checks.
            Assert.Equal(2, lines.Count);
            // The second wall line runs from (200, 0) to (200, 100), and its end is compared to
            // nine decimal places.
            Assert.Equal(200, lines[1].EndPoint.x, 9);
            Assert.Equal(100, lines[1].EndPoint.y, 9);
            Assert.Equal("Walls", lines[0].Layer.Name);
            Assert.Contains("Walls", read.OfType<DrawingLayerCollection>().Single().Layers.Keys);
            DrawingArc arc = read.OfType<DrawingArc>().Single();
            Assert.Equal(20, arc.Radius, 9);
            // Angles come back in radians, so the quarter arc that starts at 0 keeps its end at
            // pi/2.
            Assert.Equal(Math.PI / 2, arc.EndAngle, 9);
            Assert.Equal(10, read.OfType<DrawingCircle>().Single().Radius, 9);
            Assert.Equal("Beam", read.OfType<DrawingText>().Single().Text);
            // The three polyline points come back as two segments.
            Assert.Equal(2, read.OfType<DrawingPolyline>().Single().Segments.Count);
            DrawingBlockReference reference = read.OfType<DrawingBlockReference>().Single();
            Assert.Equal("Bolt", reference.Block.Name);
            Assert.Equal(2, reference.Block.Entities.Count);
            Assert.Equal(Math.PI / 2, reference.Rotation, 9);
            Assert.Equal(150, reference.InsertionPoint.x, 9);
            string[] text = File.ReadAllLines(file);
            // Contains on the array of lines needs an exact match, so HATCH and Diagonal must each
            // be a whole line of the file.
            Assert.Contains("HATCH", text);
            Assert.Contains("Diagonal", text);

            // VeldeVo's own reader takes the lines (the block's first) and the polyline.
            List<DrawingPrimitiveBase> veldeVo = new Dxf().ImportFromDxf_AC1009(file);
            Assert.Equal(3, veldeVo.OfType<DrawingLine>().Count());
            // The last line ends at x 200, so it is a wall line, and the block's line, which ends
            // at x 5, does not come last.
            Assert.Equal(200, veldeVo.OfType<DrawingLine>().Last().EndPoint.x, 9);
            Assert.Equal(2, veldeVo.OfType<DrawingPolyline>().Single().Segments.Count);
        }

        [Fact]
        public void ExportsADrawingWithoutLineTypesOrLayersOfItsOwn()
        {
            // The full drawing, with its Walls layer, is exported first to a different file. The
            // check below then shows that nothing from one export carries into the next.
            netDxfHelpers.ExportDXFFile(TempFile(".dxf"), MakeDrawing());
            string file = TempFile(".dxf");
            // A hidden line, as ShapeTools draws a dimension's extension lines, with no line type collection.
            DrawingLine hidden = new DrawingLine(new Point2D(0, 0), new Point2D(10, 0)) { LineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Hidden) };

            netDxfHelpers.ExportDXFFile(file, new List<DrawingPrimitiveBase> { hidden });

            // Walls must not appear as a line of the second file, whose list had no layer
            // collection.
            Assert.DoesNotContain("Walls", File.ReadAllLines(file));
            Assert.Equal(10, netDxfHelpers.ImportDXFFile(file).OfType<DrawingLine>().Single().EndPoint.x, 9);
        }

        [Fact]
        public void ExportsADxfStreamToReadFromItsStart()
        {
            // ReadToEnd starts at the stream's current position, so LINE is found only if the
            // returned stream sits at its start rather than after the written data.
            using (Stream dxf = netDxfHelpers.ExportDXFStream(new List<DrawingPrimitiveBase> { new DrawingLine(new Point2D(0, 0), new Point2D(10, 0)) }))
                Assert.Contains("LINE", new StreamReader(dxf).ReadToEnd());
        }

        [Fact]
        public void LeavesOutAReferenceToABlockThatIsNotExported()
        {
            DrawingBlock bolt = new DrawingBlock("Bolt", new List<DrawingPrimitiveBase> { new DrawingLine(new Point2D(0, 0), new Point2D(5, 0)) });

            // The list holds a reference to Bolt but no block collection that defines it.
            using (Stream dxf = netDxfHelpers.ExportDXFStream(new List<DrawingPrimitiveBase> { new DrawingLine(new Point2D(0, 0), new Point2D(10, 0)), new DrawingBlockReference(bolt) }))
            {
                // Each line is trimmed after splitting on line feeds, so a trailing carriage
                // return or padding cannot break the whole-line matches below.
                string[] text = new StreamReader(dxf).ReadToEnd().Split('\n').Select(l => l.Trim()).ToArray();
                Assert.Contains("LINE", text);
                Assert.DoesNotContain("INSERT", text);
            }
        }

        [Fact]
        public void AddsALabelToADxfFile()
        {
            string file = TempFile(".dxf");
            netDxfHelpers.ExportDXFFile(file, new List<DrawingPrimitiveBase> { new DrawingLine(new Point2D(0, 0), new Point2D(10, 0)) });

            // The label is added to the file already on disk rather than written to a new one.
            netDxfHelpers.AddTextToDXFFile(file, new Point2D(0, -30), "Item 42");

            List<DrawingPrimitiveBase> read = netDxfHelpers.ImportDXFFile(file);
            DrawingText label = read.OfType<DrawingText>().Single();
            Assert.Equal("Item 42", label.Text);
            Assert.Equal(-30, label.InsertionPoint.y, 9);
            // The label is expected with a font size of 0.9 × 16, that is 14.4.
            Assert.Equal(0.9 * 16, label.FontSize, 9);
            // Exactly one line comes back, so adding the label left the original line in place and
            // added no other line.
            Assert.Single(read.OfType<DrawingLine>());
        }

        [Fact]
        public void ImportsAnR12FileThroughVeldeVosReader()
        {
            string file = TempFile(".dxf");
            DrawingObjectDictionary objects = new DrawingObjectDictionary();
            objects.Add(new DrawingLine(new Point2D(0, 0), new Point2D(30, 0)));
            objects.Add(new DrawingCircle { CenterPoint = new Point2D(0, 0), Radius = 5 });
            // VeldeVo's own R12 exporter writes this file in millimetre units, not netDxfHelpers.
            new Dxf().ExportToDxf(file, objects, new clsDrawingParameters { DrawingUnit = new clsUnit("mm", 1, 0, clsUnit.UnitTypes.Length) });

            List<DrawingPrimitiveBase> read = netDxfHelpers.ImportDXFFile(file);

            // Single requires exactly one primitive back, the line ending at x 30; the circle
            // given to the exporter is not among the results.
            Assert.Equal(30, ((DrawingLine)read.Single()).EndPoint.x, 9);
        }

        [Fact]
        public void DrawsTheDrawingAsSvgAndPng()
        {
            List<DrawingPrimitiveBase> drawing = MakeDrawing();

            XDocument svg = XDocument.Parse(SVGHelpers.GetShapeSVGContent(drawing, 0, 0));
            // The SVG elements are in the SVG namespace, so they are looked up by
            // namespace-qualified name.
            Func<string, List<XElement>> elements = name => svg.Descendants(XName.Get(name, "http://www.w3.org/2000/svg")).ToList();
            Assert.Equal(5, elements("line").Count);     // two lines, two polyline segments, the block's line
            Assert.Single(elements("path"));              // the arc
            Assert.Equal(2, elements("ellipse").Count);   // the circle and the block's circle
            Assert.Equal("Beam", elements("text").Single().Value);

            // The PNG must be exactly 200 by 120. Pixels with alpha above zero count as drawn, so
            // the background is expected to be transparent.
            using (Stream png = GDIHelpers.GetShapePNGContents(drawing, 200, 120))
            using (Bitmap image = new Bitmap(png))
            {
                Assert.Equal(new Size(200, 120), image.Size);
                int drawn = 0;
                for (int x = 0; x < image.Width; x++)
                    for (int y = 0; y < image.Height; y++)
                        if (image.GetPixel(x, y).A > 0)
                            drawn++;
                // The drawing must cover at least 200 pixels and at most a quarter of the image,
                // 200 × 120 / 4 = 6000, so it is neither blank nor filled in.
                Assert.InRange(drawn, 200, 200 * 120 / 4);
            }
        }

        /// <summary>
        /// The pixels that the PNG of the drawing draws on.
        /// </summary>
        private static List<Point> DrawnPixels(List<DrawingPrimitiveBase> drawing, int width, int height)
        {
            List<Point> drawn = new List<Point>();
            using (Stream png = GDIHelpers.GetShapePNGContents(drawing, width, height))
            using (Bitmap image = new Bitmap(png))
            {
                // Pixels are visited column by column, and every pixel with alpha above zero is
                // listed.
                for (int x = 0; x < width; x++)
                    for (int y = 0; y < height; y++)
                        if (image.GetPixel(x, y).A > 0)
                            drawn.Add(new Point(x, y));
            }
            return drawn;
        }

        [Fact]
        public void DrawsTextInThePng()
        {
            // The line lies on the image's middle row (60); the text stands above it.
            List<Point> drawn = DrawnPixels(new List<DrawingPrimitiveBase>
            {
                new DrawingLine(new Point2D(0, 0), new Point2D(100, 0)),
                new DrawingText { Text = "Beam", InsertionPoint = new Point2D(50, 20), FontSize = 10 }
            }, 200, 120);

            // Image rows grow downward, so rows above 50 lie at least ten pixels over the line,
            // and only the text at drawing y 20 can reach them.
            Assert.Contains(drawn, p => p.Y < 50);
        }

        [Fact]
        public void AlignsTextOnItsInsertionPointInThePng()
        {
            // The text ends at x 100, which is pixel 189.
            List<Point> drawn = DrawnPixels(new List<DrawingPrimitiveBase>
            {
                new DrawingLine(new Point2D(0, 0), new Point2D(100, 0)),
                new DrawingText { Text = "Beam", InsertionPoint = new Point2D(100, 10), FontSize = 10,
                    HorizontalTextAlignment = DrawingText.HorizontalTextAlignments.Right, VerticalTextAlignment = DrawingText.VerticalTextAlignments.Bottom }
            }, 200, 120);

            // Pixels above row 50 can only be the text, which bottom alignment places above its
            // insertion point at y 10.
            List<Point> text = drawn.Where(p => p.Y < 50).ToList();
            Assert.NotEmpty(text);
            // With right alignment the text should end at pixel 189, and one pixel of slack past
            // it is allowed.
            Assert.DoesNotContain(text, p => p.X > 190);
        }

        [Fact]
        public void FitsABlockInsertedAwayFromTheOriginIntoThePng()
        {
            // In the block, the circle sits at the origin over the line's start; only the
            // reference's insertion point moves it to (100, 0). The test therefore passes only if
            // the image is fitted around the inserted circle.
            DrawingBlock bolt = new DrawingBlock("Bolt", new List<DrawingPrimitiveBase> { new DrawingCircle { CenterPoint = new Point2D(0, 0), Radius = 10 } });

            List<Point> drawn = DrawnPixels(new List<DrawingPrimitiveBase>
            {
                new DrawingBlockReference(bolt) { InsertionPoint = new Point2D(100, 0) },
                new DrawingLine(new Point2D(0, 0), new Point2D(20, 0))
            }, 200, 120);

            // The line lies on the middle row (60); only the block's circle reaches above it.
            Assert.Contains(drawn, p => p.Y < 50);
        }

        [Fact]
        public void DrawsAnArcThatCrossesZeroDegreesInThePng()
        {
            // From 300 to 30 degrees, radius 50, in a circle of radius 60: pixel (120, 120) is the centre
            // and a radius of 50 is 89 pixels.
            List<Point> drawn = DrawnPixels(new List<DrawingPrimitiveBase>
            {
                new DrawingArc { CenterPoint = new Point2D(0, 0), Radius = 50, StartAngle = 5 * Math.PI / 3, EndAngle = Math.PI / 6 },
                new DrawingCircle { CenterPoint = new Point2D(0, 0), Radius = 60 }
            }, 240, 240);

            // Angles 5π/3 and π/6 are 300 and 30 degrees, so the arc runs counterclockwise through
            // 0 degrees and passes the centre plus 89 pixels, (209, 120). The circle of radius 60
            // lies about 107 pixels out and stays clear of that point.
            Assert.Contains(drawn, p => Math.Abs(p.X - 209) <= 2 && Math.Abs(p.Y - 120) <= 2);
            // No arc pixel may appear at 180 degrees, (31, 120); an arc drawn the other way, from
            // 30 to 300 degrees, would pass there.
            Assert.DoesNotContain(drawn, p => Math.Abs(p.X - 31) <= 2 && Math.Abs(p.Y - 120) <= 2);
        }
    }
}
