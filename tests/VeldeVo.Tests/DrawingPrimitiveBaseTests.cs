/*
 * Checks that DrawingLine.lineSplit keeps only the parts of a line lying outside a closed outline
 * of line edges, whether the line misses the outline or crosses it several times.
 */
using System.Collections.Generic;
using System.Linq;
using VeldeVo;
using Xunit;

namespace VeldeVo.Tests
{
    public class DrawingPrimitiveBaseTests
    {
        [Fact]
        public void LineSplitKeepsThePiecesOutsideTheOutline()
        {
            DrawingLine oLine = new DrawingLine(new Point2D(-5, 5), new Point2D(15, 5));

            // A line that misses the outline stays whole.
            List<DrawingPrimitiveBase> oAway = oLine.lineSplit(ShapeGeometryTests.Square(20, 0, 10), oLine);
            DrawingLine oWhole = (DrawingLine)Assert.Single(oAway);
            Assert.Equal(20, oWhole.StartPoint.distanceTo(oWhole.EndPoint), 9);

            // A U-shaped outline crossed four times keeps the three pieces outside it, 5 + 4 + 5 long.
            Point2D[] p = { new Point2D(0, 0), new Point2D(10, 0), new Point2D(10, 10), new Point2D(7, 10), new Point2D(7, 3), new Point2D(3, 3), new Point2D(3, 10), new Point2D(0, 10) };
            // Edge i runs from p[i] to p[(i + 1) % 8], so the last edge closes the outline back to
            // p[0].
            List<DrawingPrimitiveBase> oU = Enumerable.Range(0, 8).Select(i => (DrawingPrimitiveBase)new DrawingLine(p[i], p[(i + 1) % 8])).ToList();
            List<DrawingPrimitiveBase> oPieces = oLine.lineSplit(oU, oLine);
            Assert.Equal(3, oPieces.Count);
            // The line y = 5 crosses x = 0, 3, 7 and 10, leaving outside pieces -5..0, 3..7 and
            // 10..15, of lengths 5 + 4 + 5 = 14.
            Assert.Equal(14, oPieces.Cast<DrawingLine>().Sum(l => l.StartPoint.distanceTo(l.EndPoint)), 6);
        }
    }
}
