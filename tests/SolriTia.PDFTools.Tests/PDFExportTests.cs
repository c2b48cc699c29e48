/*
 * Exercises PDFSharpHelpers.ExportPDFFile end to end. Each test builds drawing primitives and
 * exports them to a PDF in a shared temp folder. It then reopens the file with PdfSharp to check
 * page count and size, extracts page text with the external pdftotext tool, or parses
 * content-stream operators to find where paths were drawn. Two overloads are used: one picks the
 * sheet itself, and one draws onto a template PDF's pages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;
using VeldeVo;
using VeldeVo.Drawing;
using Xunit;

namespace SolriTia.PDFTools.Tests
{
    public class PDFExportTests
    {
        /// <summary>
        /// Every test writes into one fixed folder under fixed names, so a rerun overwrites the
        /// previous output; CreateDirectory does nothing when the folder already exists.
        /// </summary>
        static string TempFile(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "PDFToolsTests");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        /// <summary>
        /// Runs pdftotext on a single page (-f and -l set the first and last page) with the
        /// trailing - sending text to stdout. Output is read to the end before WaitForExit, so a
        /// full pipe cannot stall the child process.
        /// </summary>
        static string PageText(string pdf, int pageNo)
        {
            ProcessStartInfo psi = new ProcessStartInfo("pdftotext", $"-f {pageNo} -l {pageNo} \"{pdf}\" -")
            { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(psi))
            {
                string text = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return text;
            }
        }

        static DrawingText Text(string text, double x, double y)
        {
            return new DrawingText { Text = text, InsertionPoint = new Point2D(x, y), FontSize = 40, IsHeightInModelUnits = true };
        }

        // A 2500 x 1500 drawing at the default scale 0.1 is 250 x 150 mm: too wide for A4, so A3.
        static List<DrawingPrimitiveBase> Drawing()
        {
            return new List<DrawingPrimitiveBase>
            {
                new DrawingLine(new Point2D(0, 0), new Point2D(2500, 1500)),
                new DrawingArc { CenterPoint = new Point2D(1000, 700), Radius = 300, StartAngle = 0, EndAngle = Math.PI / 2 },
                new DrawingCircle { CenterPoint = new Point2D(1800, 500), Radius = 200 },
                new DrawingPolyline(new List<Point2D> { new Point2D(200, 200), new Point2D(600, 200), new Point2D(600, 500) }) { IsClosed = true },
                Text("Section A-A", 300, 1200),
            };
        }

        // 500 x 2000 mm at scale 0.1 fits no sheet: A0 is used, and the drawing runs over two pages.
        static List<DrawingPrimitiveBase> TallDrawing(string top, string bottom, double x = 500)
        {
            // The line fixes the extent at 5000 x 20000 units; the top text at y = 19500 and the
            // bottom text at y = 500 end up on different pages once the drawing is split. x moves
            // both texts across the sheet, as the template test does with 3000.
            return new List<DrawingPrimitiveBase> { new DrawingLine(new Point2D(0, 0), new Point2D(5000, 20000)), Text(top, x, 19500), Text(bottom, x, 500) };
        }

        /// <summary>
        /// A numeric operand may be parsed as CReal or CInteger, so both are accepted; any other
        /// operand type throws InvalidCastException.
        /// </summary>
        static double Operand(COperator op, int i)
        {
            return op.Operands[i] is CReal r ? r.Value : ((CInteger)op.Operands[i]).Value;
        }

        [Fact]
        public void ExportPDFFile_DrawsOnTheSmallestSheetThatFits()
        {
            string pdf = TempFile("drawing.pdf");
            PDFSharpHelpers.ExportPDFFile(pdf, Drawing());

            using (PdfDocument doc = PdfReader.Open(pdf, PdfDocumentOpenMode.Import))
            {
                Assert.Equal(1, doc.PageCount);
                // 297 wide by 420 high is A3 portrait. The 250 x 150 mm drawing would also fit A4
                // landscape (297 x 210), so the sheets tried here are portrait only.
                Assert.Equal(297, doc.Pages[0].Width.Millimeter, 1);
                Assert.Equal(420, doc.Pages[0].Height.Millimeter, 1);
            }
            // pdftotext only finds the label if it was written as PDF text rather than as
            // outlines.
            Assert.Contains("Section A-A", PageText(pdf, 1));
        }

        [Fact]
        public void ExportPDFFile_DrawsOnTheTemplatesFirstPage()
        {
            // The template is a one-page A4 PDF that holds a title block.
            string template = TempFile("template.pdf");
            PDFSharpHelpers.ExportPDFFile(template, new List<DrawingPrimitiveBase> { Text("Title block", 0, 0) });

            string pdf = TempFile("ontemplate.pdf");
            PDFSharpHelpers.ExportPDFFile(pdf, template, Drawing());

            using (PdfDocument doc = PdfReader.Open(pdf, PdfDocumentOpenMode.Import))
            {
                // The result is one page 297 mm wide although the template is A4, so the page size
                // follows the drawing and the template's content is laid onto it.
                Assert.Equal(1, doc.PageCount);
                Assert.Equal(297, doc.Pages[0].Width.Millimeter, 1);
            }
            string text = PageText(pdf, 1);
            Assert.Contains("Title block", text);
            Assert.Contains("Section A-A", text);
        }

        [Fact]
        public void ExportPDFFile_DrawsOnEachPageOfATemplateAsLongAsTheDrawing()
        {
            // The template has two pages, as many as the tall drawing takes.
            string template = TempFile("template2.pdf");
            // Exported on its own, the template is itself a two-page A0 document with "Second
            // sheet" on its second page.
            PDFSharpHelpers.ExportPDFFile(template, TallDrawing("First sheet", "Second sheet", 3000));

            string pdf = TempFile("ontemplate2.pdf");
            PDFSharpHelpers.ExportPDFFile(pdf, template, TallDrawing("Top note", "Bottom note"));

            using (PdfDocument doc = PdfReader.Open(pdf, PdfDocumentOpenMode.Import))
                Assert.Equal(2, doc.PageCount);
            // Page 2 must hold both the template's second page and the drawing's lower part,
            // showing that each drawing page is laid on the matching template page.
            string text = PageText(pdf, 2);
            Assert.Contains("Second sheet", text);
            Assert.Contains("Bottom note", text);
        }

        [Fact]
        public void ExportPDFFile_CentresTheDrawingOnItsSheet()
        {
            // 250 x 150 mm on A3 leaves 23.5 mm on either side.
            string pdf = TempFile("centred.pdf");
            PDFSharpHelpers.ExportPDFFile(pdf, new List<DrawingPrimitiveBase> { new DrawingLine(new Point2D(0, 0), new Point2D(2500, 1500)) });

            using (PdfDocument doc = PdfReader.Open(pdf, PdfDocumentOpenMode.Import))
            {
                List<COperator> ops = ContentReader.ReadContent(doc.Pages[0]).OfType<COperator>().ToList();
                // The last move-to (m) starts the line. Its x, converted from points to
                // millimetres, is the left margin: (297 − 250) / 2 = 23.5.
                Assert.Equal(23.5, XUnit.FromPoint(Operand(ops.Last(op => op.OpCode.OpCodeName == OpCodeName.m), 0)).Millimeter, 1);
                // The last line-to (l) ends the line at 23.5 + 250 = 273.5 mm from the left edge.
                Assert.Equal(273.5, XUnit.FromPoint(Operand(ops.Last(op => op.OpCode.OpCodeName == OpCodeName.l), 0)).Millimeter, 1);
            }
        }

        [Fact]
        public void ExportPDFFile_PutsASmallDrawingOnOnePage()
        {
            // 100 x 20.4 at scale 1.0: the page takes the drawing's whole height.
            string pdf = TempFile("small.pdf");
            PDFSharpHelpers.ExportPDFFile(pdf, new List<DrawingPrimitiveBase> { new DrawingLine(new Point2D(0, 0), new Point2D(100, 20.4)) });

            using (PdfDocument doc = PdfReader.Open(pdf, PdfDocumentOpenMode.Import))
                Assert.Equal(1, doc.PageCount);
        }

        [Fact]
        public void ExportPDFFile_WritesNoFileWhenThereIsNothingToDraw()
        {
            // No primitives, and a drawing of zero width.
            string pdf = TempFile("empty.pdf");
            // Deleting first makes the final assertion meaningful, since a file left by an earlier
            // run would otherwise fail it.
            File.Delete(pdf);
            PDFSharpHelpers.ExportPDFFile(pdf, new List<DrawingPrimitiveBase>());
            // A vertical line gives zero width but a nonzero height, and must also produce no
            // file.
            PDFSharpHelpers.ExportPDFFile(pdf, new List<DrawingPrimitiveBase> { new DrawingLine(new Point2D(0, 0), new Point2D(0, 100)) });
            Assert.False(File.Exists(pdf));
        }

        [Fact]
        public void ExportPDFFile_LeavesOutTheSheetsFrameButNotTheLinesStartingOnIt()
        {
            // A 100 x 100 frame, a horizontal and a vertical line starting on it, and a free line.
            List<DrawingPrimitiveBase> drawing = new List<DrawingPrimitiveBase>
            {
                new DrawingLine(new Point2D(0, 0), new Point2D(100, 0)), new DrawingLine(new Point2D(100, 0), new Point2D(100, 100)),
                new DrawingLine(new Point2D(100, 100), new Point2D(0, 100)), new DrawingLine(new Point2D(0, 100), new Point2D(0, 0)),
                new DrawingLine(new Point2D(0, 50), new Point2D(60, 50)), new DrawingLine(new Point2D(20, 30), new Point2D(80, 30)),
                new DrawingLine(new Point2D(50, 0), new Point2D(50, 20)),
            };
            string pdf = TempFile("frame.pdf");
            PDFSharpHelpers.ExportPDFFile(pdf, drawing);

            // S is the stroke operator. Of the seven lines, the four frame sides are dropped; the
            // two lines starting on the frame and the free line remain, one stroke each.
            using (PdfDocument doc = PdfReader.Open(pdf, PdfDocumentOpenMode.Import))
                Assert.Equal(3, ContentReader.ReadContent(doc.Pages[0]).OfType<COperator>().Count(op => op.OpCode.OpCodeName == OpCodeName.S));
        }

        [Fact]
        public void ExportPDFFile_DrawsAnArcThatCrossesZeroDegreesOnTheRightOfItsCentre()
        {
            // From 270 to 30 degrees through 0, and a line through the centre to find it on the page.
            List<DrawingPrimitiveBase> drawing = new List<DrawingPrimitiveBase>
            {
                new DrawingArc { CenterPoint = new Point2D(0, 0), Radius = 1000, StartAngle = 3 * Math.PI / 2, EndAngle = Math.PI / 6 },
                new DrawingLine(new Point2D(-2000, 0), new Point2D(2000, 0)),
            };
            string pdf = TempFile("arc.pdf");
            PDFSharpHelpers.ExportPDFFile(pdf, drawing);

            using (PdfDocument doc = PdfReader.Open(pdf, PdfDocumentOpenMode.Import))
            {
                List<COperator> ops = ContentReader.ReadContent(doc.Pages[0]).OfType<COperator>().ToList();
                // The first line-to belongs to the horizontal line, and the operator before it is
                // its move-to. Because the line runs from −2000 to 2000, the midpoint of their x
                // values is the arc centre's x on the page.
                int line = ops.FindIndex(op => op.OpCode.OpCodeName == OpCodeName.l);
                double centreX = (Operand(ops[line - 1], 0) + Operand(ops[line], 0)) / 2;
                // c is a cubic Bézier segment; operands 0, 2 and 4 are the x values of its two
                // control points and its end point.
                IEnumerable<double> arcX = ops.Where(op => op.OpCode.OpCodeName == OpCodeName.c).SelectMany(op => new[] { Operand(op, 0), Operand(op, 2), Operand(op, 4) });
                Assert.NotEmpty(arcX);
                // Every arc point must lie at or right of the centre, within 1 point. An arc swept
                // the other way from 270 to 30 degrees would pass 180 degrees and reach far to the
                // left.
                Assert.True(arcX.Min() > centreX - 1, arcX.Min() + " < " + centreX);
            }
        }

        [Fact]
        public void ExportPDFFile_SplitsATallDrawingOverPagesOfTheLargestSheet()
        {
            string pdf = TempFile("tall.pdf");
            PDFSharpHelpers.ExportPDFFile(pdf, TallDrawing("Top note", "Bottom note"));

            using (PdfDocument doc = PdfReader.Open(pdf, PdfDocumentOpenMode.Import))
            {
                Assert.Equal(2, doc.PageCount);
                // 841 x 1189 mm is A0 portrait, checked on the second page to show the split keeps
                // the sheet size.
                Assert.Equal(841, doc.Pages[1].Width.Millimeter, 1);
                Assert.Equal(1189, doc.Pages[1].Height.Millimeter, 1);
            }
            // The top note at y = 19500 belongs on page 1 and the bottom note at y = 500 on page
            // 2, so page 1 holds the drawing's top.
            Assert.Contains("Top note", PageText(pdf, 1));
            Assert.DoesNotContain("Bottom note", PageText(pdf, 1));
            Assert.Contains("Bottom note", PageText(pdf, 2));
        }
    }
}
