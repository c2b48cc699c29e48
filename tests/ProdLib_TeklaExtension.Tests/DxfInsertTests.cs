/*
 * Checks how a .dxf insert request is handled: into the open drawing as a DWG object, or into the
 * model as control lines. `NewDxf` writes a file with a line, an arc, a text and a hatch. Each
 * test sets the active drawing, the plug-in type and the queued picks before calling `Insert`,
 * then reads back the host's drawing or model objects. Model output is checked by geometry:
 * offsets from the pick, the text outline, the hatch line ends and closed text contours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElreRia;
using netDxf;
using netDxf.Entities;
using Tekla.Structures;
using Tekla.Structures.Drawing;
using Tekla.Structures.Model;
using Xunit;
using Point = Tekla.Structures.Geometry3d.Point;

namespace ProdLib_TeklaExtension.Tests
{
    /// <summary>
    /// A .dxf attachment goes into the open drawing as an embedded DWG object at the picked point,
    /// or, from a model plug-in or with no drawing open, into the model as control lines.
    /// </summary>
    public class DxfInsertTests : TeklaSession
    {
        public DxfInsertTests(Machine machine) : base(machine) { }

        // A line, an arc, a text "A" at (0, 100) and a half-disc hatch (a line and an arc of
        // radius 20 round (300, 0), 180 to 360 degrees) of horizontal lines 5 apart.
        string NewDxf()
        {
            var dxf = new DxfDocument();
            dxf.AddEntity(new Line { StartPoint = new Vector3(0, 0, 0), EndPoint = new Vector3(100, 0, 0) });
            dxf.AddEntity(new Arc { Center = new Vector3(50, 50, 0), Radius = 10, StartAngle = 0, EndAngle = 90 });
            dxf.AddEntity(new Text { Value = "A", Position = new Vector3(0, 100, 0), Height = 10 });
            var boundary = new HatchBoundaryPath(new List<EntityObject>
            {
                new Line { StartPoint = new Vector3(280, 0, 0), EndPoint = new Vector3(320, 0, 0) },
                new Arc { Center = new Vector3(300, 0, 0), Radius = 20, StartAngle = 180, EndAngle = 360 }
            });
            var pattern = new HatchPattern("LINES", "");
            pattern.LineDefinitions.Add(new HatchPatternLineDefinition { Angle = 0, Origin = new Vector2(0, 0), Delta = new Vector2(0, 5) });
            dxf.AddEntity(new Hatch(pattern, new List<HatchBoundaryPath> { boundary }, false));
            string path = NewFile("detail.dxf", "");
            // Saved as text DXF, not binary.
            dxf.Save(path, false);
            return path;
        }

        [Fact]
        public void DxfGoesIntoTheOpenDrawingAtThePickedPoint()
        {
            string dxf = NewDxf();
            var view = new ViewBase();
            TeklaStructuresHost.ActiveDrawing = new Drawing();
            // A drawing pick returns both the point and the view it was made in.
            TeklaStructuresHost.DrawingPicks.Enqueue(Tuple.Create(new Point(10, 20, 0), view));

            Insert(new InsertRequestEventArgs { FullFilename = dxf });

            var dwg = Assert.IsType<DwgObject>(Assert.Single(TeklaStructuresHost.DrawingObjects));
            Assert.Equal(dxf, dwg.FileName);
            Assert.Same(view, dwg.View);
            Assert.Equal(new[] { 10.0, 20.0 }, new[] { dwg.InsertionPoint.X, dwg.InsertionPoint.Y });
            // The DWG is placed at scale 1.
            Assert.Equal(1, dwg.Attributes.XScale);
            Assert.Empty(TeklaStructuresHost.ModelObjects);
        }

        [Fact]
        public void DxfFromAModelPluginBecomesControlLinesAtThePickedOrigin()
        {
            string dxf = NewDxf();
            // A model plug-in sends the DXF to the model even though a drawing is open.
            Program._pluginType = Program.TeklaPluginType.Model;
            TeklaStructuresHost.ActiveDrawing = new Drawing();
            TeklaStructuresHost.Picks.Enqueue(new Point(1000, 2000, 0));

            Insert(new InsertRequestEventArgs { FullFilename = dxf });

            Assert.Empty(TeklaStructuresHost.DrawingObjects);
            // Relative to the picked origin.
            var lines = TeklaStructuresHost.ModelObjects.Cast<ControlLine>()
                .Select(c => new { X1 = c.Line.Point1.X - 1000, Y1 = c.Line.Point1.Y - 2000, X2 = c.Line.Point2.X - 1000, Y2 = c.Line.Point2.Y - 2000 }).ToList();
            Assert.Contains(lines, l => l.X1 == 0 && l.Y1 == 0 && l.X2 == 100 && l.Y2 == 0);

            // The text's outline lies beside its position.
            Assert.True(lines.Count(l => l.X1 >= 0 && l.X1 <= 12 && l.Y1 >= 99 && l.Y1 <= 115) > 3);

            // The hatch lines run across the half disc, from arc to arc.
            var hatch = lines.Where(l => l.X1 > 250 && l.Y1 < -0.1).ToList();
            // Lines every 5 across a radius of 20 give Y −5, −10 and −15; at −20 the arc only
            // touches the axis of the disc.
            Assert.Equal(new[] { -15.0, -10.0, -5.0 }, hatch.Select(l => Math.Round(l.Y1, 3)).OrderBy(y => y));
            foreach (var l in hatch)
            {
                Assert.Equal(l.Y1, l.Y2, 6);
                // The chord's half width is √(20² − y²); for y = −10 that is √300 ≈ 17.32, so the
                // line runs from about 282.68 to 317.32.
                double halfWidth = Math.Sqrt(400 - l.Y1 * l.Y1);
                Assert.Equal(300 - halfWidth, Math.Min(l.X1, l.X2), 1);
                Assert.Equal(300 + halfWidth, Math.Max(l.X1, l.X2), 1);
            }
        }

        [Fact]
        public void TextOutlinesAreClosedAndMiddleTextIsCentredAsMiddleCenter()
        {
            var dxf = new DxfDocument();
            // The same letter twice, 1000 apart, one aligned Middle and the other MiddleCenter.
            dxf.AddEntity(new Text { Value = "I", Position = new Vector3(0, 0, 0), Height = 10, Alignment = TextAlignment.Middle });
            dxf.AddEntity(new Text { Value = "I", Position = new Vector3(1000, 0, 0), Height = 10, Alignment = TextAlignment.MiddleCenter });
            string path = NewFile("text.dxf", "");
            dxf.Save(path, false);
            Program._pluginType = Program.TeklaPluginType.Model;
            TeklaStructuresHost.Picks.Enqueue(new Point(0, 0, 0));

            Insert(new InsertRequestEventArgs { FullFilename = path });

            var lines = TeklaStructuresHost.ModelObjects.Cast<ControlLine>().Select(c => c.Line).ToList();
            // Formats a point shifted back by dx and rounded to three decimals, so start and end
            // points can be compared as strings.
            Func<Point, double, string> at = (p, dx) => Math.Round(p.X - dx, 3) + " " + Math.Round(p.Y, 3);
            // Each contour is closed: every line ends where another one starts.
            Assert.Equal(lines.Select(l => at(l.Point1, 0)).OrderBy(p => p), lines.Select(l => at(l.Point2, 0)).OrderBy(p => p));
            var middle = lines.Where(l => l.Point1.X < 500).Select(l => at(l.Point1, 0) + " " + at(l.Point2, 0));
            var middleCenter = lines.Where(l => l.Point1.X > 500).Select(l => at(l.Point1, 1000) + " " + at(l.Point2, 1000));
            Assert.NotEmpty(middle);
            // Once shifted back by 1000, the MiddleCenter outline gives the same segments in the
            // same order as the Middle one.
            Assert.Equal(middleCenter, middle);
        }
    }
}
