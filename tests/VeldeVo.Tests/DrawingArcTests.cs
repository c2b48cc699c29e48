using System;
using VeldeVo;
using Xunit;

namespace VeldeVo.Tests
{
    public class DrawingArcTests
    {
        [Fact]
        public void ExtentsTakeTheCircleExtremesTheArcSweepsPast()
        {
            double minX, minY, maxX, maxY;
            // From 3pi/2 on past 2pi, 5pi/2 and 3pi, as extending an arc's end gives.
            new DrawingArc { CenterPoint = new Point2D(0, 0), Radius = 1, StartAngle = 1.5 * Math.PI, EndAngle = 3.2 * Math.PI }.GetExtents(out minX, out minY, out maxX, out maxY);
            Assert.Equal(-1, minX, 9);
            Assert.Equal(1, maxX, 9);
            Assert.Equal(1, maxY, 9);

            // Past -3pi/2: the top.
            new DrawingArc { CenterPoint = new Point2D(0, 0), Radius = 1, StartAngle = -1.75 * Math.PI, EndAngle = -1.25 * Math.PI }.GetExtents(out minX, out minY, out maxX, out maxY);
            Assert.Equal(1, maxY, 9);
        }
    }
}
