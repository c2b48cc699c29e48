/*
 * Checks that ExportHelpers turns a C# shape script, written to a temporary folder, into SVG, DXF
 * and PNG output. The script draws a W by H rectangle from four lines, with a circle of radius H/4
 * at its centre, and reads W and H as invariant-culture strings from the parameters. The SVG and
 * DXF files are written into the given folder and named after the script file. The DXF is read
 * back through netDxfHelpers to check that the geometry survives the round trip, and the PNG comes
 * back as a stream.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SolriTia.CADTools;
using VeldeVo;
using Xunit;

namespace SolriTia.CADTools.Tests
{
    public class ShapeScriptExportTests
    {
        [Fact]
        public void ExportsAParametricShapeToSvgDxfAndPng()
        {
            // The GUID in the folder name keeps repeated runs apart.
            string folder = Path.Combine(Path.GetTempPath(), "cadtools-shape-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string script = Path.Combine(folder, "Bracket.cs");
            File.WriteAllText(script, @"
using System.Collections.Generic;
using System.Globalization;
using VeldeVo;
public class ShapeFile
{
    public List<DrawingPrimitiveBase> GetDrawingItems(Dictionary<string, object> p, bool preview)
    {
        double w = double.Parse((string)p[""W""], CultureInfo.InvariantCulture);
        double h = double.Parse((string)p[""H""], CultureInfo.InvariantCulture);
        return new List<DrawingPrimitiveBase>
        {
            new DrawingLine(new Point2D(0, 0), new Point2D(w, 0)),
            new DrawingLine(new Point2D(w, 0), new Point2D(w, h)),
            new DrawingLine(new Point2D(w, h), new Point2D(0, h)),
            new DrawingLine(new Point2D(0, h), new Point2D(0, 0)),
            new DrawingCircle { CenterPoint = new Point2D(w / 2, h / 2), Radius = h / 4 }
        };
    }
    public string GetItemName(Dictionary<string, object> p) { return ""Bracket "" + p[""W""] + ""x"" + p[""H""]; }
}");
            // The values are strings because the script casts each one to string before parsing
            // it.
            Dictionary<string, string> parameters = new Dictionary<string, string> { { "W", "80" }, { "H", "40" } };

            ExportHelpers.ExportSVGFile(script, parameters, folder);
            XDocument svg = XDocument.Load(Path.Combine(folder, "Bracket.svg"));
            XNamespace ns = "http://www.w3.org/2000/svg";
            Assert.Equal(4, svg.Descendants(ns + "line").Count());
            // The radius is H / 4 = 40 / 4 = 10, and the circle appears as an ellipse whose rx is
            // that radius.
            Assert.Equal("10", svg.Descendants(ns + "ellipse").Single().Attribute("rx").Value);

            ExportHelpers.ExportDXFFile(script, parameters, folder);
            List<DrawingPrimitiveBase> read = netDxfHelpers.ImportDXFFile(Path.Combine(folder, "Bracket.dxf"));
            // The first line runs from (0,0) to (W,0), so its end x is 80; the last argument
            // compares to 9 decimal places.
            Assert.Equal(80, read.OfType<DrawingLine>().First().EndPoint.x, 9);
            Assert.Equal(4, read.OfType<DrawingLine>().Count());
            Assert.Equal(10, read.OfType<DrawingCircle>().Single().Radius, 9);

            using (Stream png = ExportHelpers.ExportPNGContents(script, parameters, 64, 32))
            using (Bitmap image = new Bitmap(png))
            {
                Assert.Equal(new Size(64, 32), image.Size);
                // Row 16 is the middle row of the 32-pixel image, and at least one pixel on it
                // must be non-transparent, which shows something was drawn.
                Assert.Contains(Enumerable.Range(0, 64), x => image.GetPixel(x, 16).A > 0);
            }
        }
    }
}
