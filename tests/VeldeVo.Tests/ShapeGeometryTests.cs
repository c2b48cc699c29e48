using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VeldeVo;
using Xunit;

namespace VeldeVo.Tests
{
    public class ShapeGeometryTests
    {
        [Fact]
        public void RectangleAreaMomentsOffsetAndRotation()
        {
            Shape2D oShape = Shape2D.CreateRectangularShape(2, 3, true);
            Assert.Equal(6, oShape.Area, 9);
            Assert.Equal(0, oShape.CenterOfGravity.x, 9);
            oShape.SolveStiffnessProperties();
            Assert.Equal(2 * 27 / 12.0, oShape.Ix, 9);
            Assert.Equal(3 * 8 / 12.0, oShape.Iy, 9);

            // An outside outline is offset inward, as the inner face of a shell: each side moves by
            // the offset, neither trimmed nor extended, and the result faces inside.
            Shape2D oOffset = oShape.GetOffsettedShape(1);
            Assert.Equal(-0.5, ((clsShapeSegmentLine)oOffset.Segments[0]).StartPoint.y, 9);
            Assert.Equal(10, oOffset.GetBoundaryLength(), 9);
            Assert.Equal(Shape2D.FaceNormalDirections.Inside, oOffset.FaceNormalDirection);

            Shape2D oRotated = oShape.GetRotatedShape(Math.PI / 2);
            clsShapeSegmentLine oBottom = (clsShapeSegmentLine)oRotated.Segments[0];
            Assert.Equal(1.5, oBottom.StartPoint.x, 9);
            Assert.Equal(-1, oBottom.StartPoint.y, 9);
            Assert.Equal(6, oRotated.GetArea(), 9);
        }

        [Fact]
        public void CircleAndArcPolygonAreDiscretizedIntoLines()
        {
            Shape2D oCircle = Shape2D.CreateCircleShape("c", new Point2D(0, 0), 2, 1, Shape2D.FaceNormalDirections.Outside);
            Assert.Equal(Math.PI * 4, oCircle.Area, 9);
            oCircle.SolveStiffnessProperties();
            Assert.Equal(Math.PI * 16 / 4, oCircle.Ix, 9);

            // A square with rounded corners: lines and arcs, whose area only shows once discretized.
            Shape2D oRounded = Shape2D.CreateRegularPolygon("p", new Point2D(0, 0), 4, Shape2D.PolygonRadiusDescription.Inscribed, 1, 0.2, true);
            Assert.Contains(oRounded.Segments, s => s is clsShapeSegmentArc);
            Assert.Equal(0, oRounded.GetArea());
            Shape2D oDiscretized = oRounded.GetDiscretizedShape(Math.PI / 36);
            Assert.All(oDiscretized.Segments, s => Assert.IsType<clsShapeSegmentLine>(s));
            double dArea = oDiscretized.GetArea();
            Assert.InRange(dArea, 2 - (4 - Math.PI) * 0.04 - 0.01, 2);
        }

        [Fact]
        public void TranslatedRotatedAndOffCentreShapesStayWhole()
        {
            // The centroid follows a translation once, whether or not it was read before.
            Shape2D oShape = Shape2D.CreateRectangularShape(2, 3, true);
            oShape.Translate(1, 2);
            Assert.Equal(1, oShape.CenterOfGravity.x, 9);
            Assert.Equal(2, oShape.CenterOfGravity.y, 9);

            // A hole stays a hole when rotated.
            Shape2D oHole = Shape2D.CreateCircleShape("h", new Point2D(0, 0), 1, 1, Shape2D.FaceNormalDirections.Inside);
            Assert.Equal(Shape2D.FaceNormalDirections.Inside, oHole.GetRotatedShape(1).FaceNormalDirection);

            // Away from the origin, each rounded corner starts where its side ends.
            Shape2D oRounded = Shape2D.CreateRegularPolygon("p", new Point2D(5, 0), 4, Shape2D.PolygonRadiusDescription.Inscribed, 1, 0.2, true);
            clsShapeSegmentLine oSide = (clsShapeSegmentLine)oRounded.Segments[0];
            clsShapeSegmentArc oCorner = (clsShapeSegmentArc)oRounded.Segments[1];
            Assert.Equal(oSide.EndPoint.x, oCorner.CenterPoint.x + oCorner.Radius * Math.Cos(oCorner.StartAngle), 9);
            Assert.Equal(oSide.EndPoint.y, oCorner.CenterPoint.y + oCorner.Radius * Math.Sin(oCorner.StartAngle), 9);
        }

        [Fact]
        public void ShapeCutterCutsIntersectsAndUnites()
        {
            ShapeCutter oCutter = new ShapeCutter();
            List<DrawingPrimitiveBase> oSquare = Square(0, 0, 10);
            List<DrawingPrimitiveBase> oOther = Square(5, 5, 10);

            // A horizontal line across the square keeps the two pieces outside it.
            List<DrawingPrimitiveBase> oPieces = oCutter.Cut(oSquare, new List<DrawingPrimitiveBase> { new DrawingLine(new Point2D(-5, 5), new Point2D(15, 5)) }, false);
            Assert.Equal(2, oPieces.Count);
            Assert.Equal(10, oPieces.Cast<DrawingLine>().Sum(l => l.StartPoint.distanceTo(l.EndPoint)), 6);

            // The part of the square's outline that lies inside the other square.
            List<DrawingPrimitiveBase> oCommon = oCutter.Intersection(new List<List<DrawingPrimitiveBase>> { oOther }, new List<List<DrawingPrimitiveBase>> { oSquare }, true);
            Assert.Equal(10, Outline(oCommon), 6);

            List<DrawingPrimitiveBase> oUnion = oCutter.Union(oOther, oSquare);
            Assert.Equal(60, Outline(oUnion), 6);
        }

        private static double Outline(List<DrawingPrimitiveBase> colLines)
        {
            return colLines.Cast<DrawingLine>().Sum(l => l.StartPoint.distanceTo(l.EndPoint));
        }

        internal static List<DrawingPrimitiveBase> Square(double x, double y, double a)
        {
            Point2D[] p = { new Point2D(x, y), new Point2D(x + a, y), new Point2D(x + a, y + a), new Point2D(x, y + a) };
            return Enumerable.Range(0, 4).Select(i => (DrawingPrimitiveBase)new DrawingLine(p[i], p[(i + 1) % 4])).ToList();
        }
    }
}
