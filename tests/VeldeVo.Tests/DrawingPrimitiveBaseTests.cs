using System.Collections.Generic;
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
        }
    }
}
