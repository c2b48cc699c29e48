/*
 * Writes a C# shape source file into a fresh temporary folder and has
 * CrossSection.ReadShapesAndDrawingPrimitives compile and run it with B and H parameters. It then
 * checks the name, the primitives and the area solved from the returned shapes, and that a missing
 * source gives an error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VeldeVo;
using Xunit;

namespace VeldeVo.Tests
{
    public class ShapeScriptTests
    {
        [Fact]
        public void CompilesAShapeFileAndSolvesItsAreaProperties()
        {
            string sFolder = Path.Combine(Path.GetTempPath(), "veldevo-shape-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sFolder);
            // The ShapeFile class supplies the three methods the reader calls, and each one reads
            // B and H from the parameter dictionary as doubles.
            File.WriteAllText(Path.Combine(sFolder, "Plate.cs"), @"
using System.Collections.Generic;
using VeldeVo;
public class ShapeFile
{
    public List<Shape2D> GetCrossSectionShapes(Dictionary<string, object> p)
    {
        return new List<Shape2D> { Shape2D.CreateRectangularShape((double)p[""B""], (double)p[""H""], false) };
    }
    public List<DrawingPrimitiveBase> GetDrawingItems(Dictionary<string, object> p, bool preview)
    {
        return new List<DrawingPrimitiveBase> { new DrawingLine(new Point2D(0, 0), new Point2D((double)p[""B""], 0)) };
    }
    public string GetItemName(Dictionary<string, object> p) { return ""Plate "" + p[""B""] + ""x"" + p[""H""]; }
}");
            var dictParameters = new Dictionary<string, object> { { "B", 4.0 }, { "H", 2.0 } };
            List<Shape2D> colShapes;
            List<DrawingPrimitiveBase> colPrimitives;
            string sName;
            string sError = CrossSection.ReadShapesAndDrawingPrimitives("Plate", sFolder, dictParameters, true, false, null, out colShapes, out colPrimitives, out sName);

            // An empty error string means success, and the message is passed to Assert.True so
            // that a failure shows it.
            Assert.True(sError == "", sError);
            Assert.Equal("Plate 4x2", sName);
            Assert.Single(colPrimitives);
            CrossSection oSection = new CrossSection { Shapes = colShapes };
            oSection.SolveAreaProperties(true, true, false);
            // B = 4 and H = 2 give a rectangle of area 4 × 2 = 8.
            Assert.Equal(8, oSection.Area, 9);

            Assert.Contains("source code file not found", CrossSection.ReadShapesAndDrawingPrimitives("Missing", sFolder, dictParameters, true, false, null, out colShapes, out colPrimitives, out sName));
        }
    }
}
