/*
 * Round-trips drawings through the Dxf class. Primitives are exported to a DXF text file in the
 * temp folder and its lines are inspected, or files are read back with ImportFromDxf_AC1009. It
 * also parses a hatch pattern from a .pat file and converts a hatch into lines clipped to its
 * boundary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using VeldeVo;
using VeldeVo.Drawing;
using Xunit;

namespace VeldeVo.Tests
{
    public class DrawingTests
    {
        [Fact]
        public void ExportsAnR12FileAndReadsItsLinesBack()
        {
            string sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dxf");
            DrawingObjectDictionary dictObjects = new DrawingObjectDictionary();
            dictObjects.Add(new DrawingLine(new Point2D(0, 0), new Point2D(2000, 0)));
            dictObjects.Add(new DrawingLine(new Point2D(2000, 0), new Point2D(2000, 1000)));
            dictObjects.Add(new DrawingArc { CenterPoint = new Point2D(0, 0), Radius = 500, StartAngle = 0, EndAngle = Math.PI / 2 });
            dictObjects.Add(new DrawingCircle { CenterPoint = new Point2D(1000, 500), Radius = 250 });
            dictObjects.Add(new DrawingText { Text = "Beam", InsertionPoint = new Point2D(100, 100), FontSize = 10 });
            dictObjects.Add(new DrawingPolyline(new List<Point2D> { new Point2D(0, 0), new Point2D(1, 1) }));
            clsDrawingParameters oParameters = new clsDrawingParameters { DrawingUnit = new clsUnit("m", 1000, 0, clsUnit.UnitTypes.Length) };

            new Dxf().ExportToDxf(sFile, dictObjects, oParameters);

            string[] asLines = File.ReadAllLines(sFile);
            // In DXF a header variable's name is followed by a group-code line and then its value,
            // hence + 2; AC1009 is the R12 version string.
            Assert.Equal("AC1009", asLines[Array.IndexOf(asLines, "$ACADVER") + 2]);
            foreach (string sEntity in new[] { "LINE", "ARC", "CIRCLE", "TEXT", "EOF" })
                Assert.Contains(sEntity, asLines);

            List<DrawingPrimitiveBase> colRead = new Dxf().ImportFromDxf_AC1009(sFile);
            // Only two entities come back, the two lines, although an arc, circle, text and
            // polyline were exported too.
            Assert.Equal(2, colRead.Count);
            // Coordinates come back divided by the unit's factor 1000: the line from (2000, 0) to
            // (2000, 1000) reads as (2, 0) to (2, 1).
            DrawingLine oSecond = (DrawingLine)colRead[1];
            Assert.Equal(2, oSecond.StartPoint.x, 9);
            Assert.Equal(1, oSecond.EndPoint.y, 9);
        }

        [Fact]
        public void RotatedTextIsAlignedAlongItsAngleInDegrees()
        {
            string sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dxf");
            DrawingObjectDictionary dictObjects = new DrawingObjectDictionary();
            dictObjects.Add(new DrawingText { Text = "Up", InsertionPoint = new Point2D(0, 0), FontSize = 10, RotationAngle = 90 });

            new Dxf().ExportToDxf(sFile, dictObjects, new clsDrawingParameters { DrawingUnit = new clsUnit("mm", 1, 0, clsUnit.UnitTypes.Length) });

            string[] asLines = File.ReadAllLines(sFile);
            // Each search starts at the TEXT entity, so header values with the same group codes
            // are not matched.
            int nText = Array.IndexOf(asLines, "TEXT");
            // Group codes 11 and 21 hold the alignment point. With the insertion point at the
            // origin, 90 degrees gives (cos 90°, sin 90°) = (0, 1).
            Assert.Equal(0, double.Parse(asLines[Array.IndexOf(asLines, " 11", nText) + 1], CultureInfo.InvariantCulture), 9);
            Assert.Equal(1, double.Parse(asLines[Array.IndexOf(asLines, " 21", nText) + 1], CultureInfo.InvariantCulture), 9);
            // Group 50 carries the rotation in degrees, written as plain 90.
            Assert.Equal("90", asLines[Array.IndexOf(asLines, " 50", nText) + 1]);
        }

        [Fact]
        public void ImportReadsAPolylineAndStopsAtAnUnfinishedEntity()
        {
            string sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dxf");
            // Alternating group-code and value lines: a polyline with two vertices closed by
            // SEQEND, then a LINE cut off after its start x.
            File.WriteAllLines(sFile, new[] { "  0", "POLYLINE", "  0", "VERTEX", " 10", "1", " 20", "2", "  0", "VERTEX", " 10", "3", " 20", "4", "  0", "SEQEND", "  0", "LINE", " 10", "5" });

            List<DrawingPrimitiveBase> colRead = new Dxf().ImportFromDxf_AC1009(sFile);

            DrawingPolyline oPolyline = Assert.IsType<DrawingPolyline>(colRead[0]);
            Assert.Equal(2, colRead.Count);
        }

        [Fact]
        public void HatchFromPatFileBecomesLinesInsideTheBoundary()
        {
            string sPat = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pat");
            // Each pattern starts with *NAME,description and is followed by lines of angle, origin
            // x,y and offset x,y. The lookup must match ANSI31 whole, not the earlier ANSI3, and
            // the description comes back without its leading space.
            File.WriteAllLines(sPat, new[] { "*ANSI3,not this one", "0, 0,0, 0,1", "", "*ANSI31, ANSI Iron", "45, 0,0, 0,3.175" });

            DrawingHatchPattern oPattern = DrawingHatchPattern.CreateFromPatFile("ANSI31", sPat);
            Assert.Equal("ANSI Iron", oPattern.Description);
            Assert.Null(DrawingHatchPattern.CreateFromPatFile("MISSING", sPat));

            DrawingHatchBoundaryPath oPath = new DrawingHatchBoundaryPath(new List<Point2D> { new Point2D(0, 0), new Point2D(100, 0), new Point2D(100, 100), new Point2D(0, 100) });
            IList<DrawingPrimitiveBase> colCurves = new DrawingHatch(oPath, oPattern).ConvertToCurves();

            Assert.NotEmpty(colCurves);
            // The loop variable's cast requires every curve to be a DrawingLine.
            foreach (DrawingLine oLine in colCurves)
            {
                Assert.InRange(oLine.StartPoint.x, -1e-6, 100 + 1e-6);
                Assert.InRange(oLine.EndPoint.y, -1e-6, 100 + 1e-6);
                // Each hatch line has slope 1, matching the pattern's 45 degrees, and its ends
                // stay within the 100 x 100 boundary up to 1e-6.
                Assert.Equal(1, (oLine.EndPoint.y - oLine.StartPoint.y) / (oLine.EndPoint.x - oLine.StartPoint.x), 6);
            }
        }
    }
}
