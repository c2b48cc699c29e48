/*
 * Checks that a hatch boundary path survives CutBiggerInnerPaths as one path with all four edges
 * when its edges form one closed square but are not listed in chain order.
 */
using System.Collections.Generic;
using VeldeVo;
using VeldeVo.Drawing;
using Xunit;

namespace VeldeVo.Tests
{
    public class DrawingHatchBoundaryPathTests
    {
        [Fact]
        public void EdgesOfOneLoopOutOfChainOrderStayOnePath()
        {
            // A square listed bottom, top, right, left: the top only meets the bottom through the sides.
            List<DrawingHatchBoundaryPath> colPaths = new List<DrawingHatchBoundaryPath>
            {
                new DrawingHatchBoundaryPath(new List<DrawingPrimitiveBase>
                {
                    new DrawingLine(new Point2D(0, 0), new Point2D(10, 0)),
                    new DrawingLine(new Point2D(10, 10), new Point2D(0, 10)),
                    new DrawingLine(new Point2D(10, 0), new Point2D(10, 10)),
                    new DrawingLine(new Point2D(0, 10), new Point2D(0, 0))
                })
            };

            // The list is passed in and read back afterwards, so the test looks for the outcome of
            // the cut in colPaths itself.
            Assert.True(DrawingHatchBoundaryPath.CutBiggerInnerPaths(colPaths));

            Assert.Equal(4, Assert.Single(colPaths).Edges.Count);
        }
    }
}
