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
        public void A3DPointComparedWithNullIsNotEqual()
        {
            Point3D oPoint = new Point3D(1, 2, 3);
            Assert.False(oPoint == null);
            Assert.True(oPoint != null);
            clsPoint3D oAsBase = oPoint;
            Assert.False(oAsBase == null);
            Assert.True(oAsBase != null);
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

        [Fact]
        public void ShapeCutterSplitsLinesAndArcsAgainstAnOutline()
        {
            ShapeCutter oCutter = new ShapeCutter();
            List<DrawingPrimitiveBase> oSquare = Square(0, 0, 10);

            // A line that misses the outline stays whole.
            DrawingLine oAway = new DrawingLine(new Point2D(20, 0), new Point2D(30, 0));
            Assert.Same(oAway, Assert.Single(oCutter.lineSplit(oSquare, oAway)));

            // A U-shaped outline crossed four times keeps the three pieces outside it, 5 + 4 + 5 long.
            Point2D[] p = { new Point2D(0, 0), new Point2D(10, 0), new Point2D(10, 10), new Point2D(7, 10), new Point2D(7, 3), new Point2D(3, 3), new Point2D(3, 10), new Point2D(0, 10) };
            List<DrawingPrimitiveBase> oU = Enumerable.Range(0, 8).Select(i => (DrawingPrimitiveBase)new DrawingLine(p[i], p[(i + 1) % 8])).ToList();
            List<DrawingPrimitiveBase> oPieces = oCutter.lineSplit(oU, new DrawingLine(new Point2D(-5, 5), new Point2D(15, 5)));
            Assert.Equal(3, oPieces.Count);
            Assert.Equal(14, Outline(oPieces), 6);

            // An arc entering through the top edge is cut there; the right edge's line meets the
            // circle only above the square.
            DrawingArc oArc = new DrawingArc { CenterPoint = new Point2D(9, 9), Radius = 3, StartAngle = 0, EndAngle = Math.PI };
            DrawingArc oKept = (DrawingArc)Assert.Single(oCutter.lineSplit(oSquare, new List<DrawingPrimitiveBase> { oArc }));
            Assert.Equal(Math.Atan2(1, -Math.Sqrt(8)), oKept.EndAngle, 6);

            // An arc through angle 0 that leaves through the left edge below its centre, at an
            // angle above its start angle, is cut there and not at the edge's other crossing.
            DrawingArc oWrapped = new DrawingArc { CenterPoint = new Point2D(-1, 5), Radius = 3, StartAngle = 1.5 * Math.PI, EndAngle = Math.PI / 6 };
            DrawingArc oWrappedKept = (DrawingArc)Assert.Single(oCutter.lineSplit(oSquare, new List<DrawingPrimitiveBase> { oWrapped }));
            Assert.Equal(2 * Math.PI - Math.Atan2(Math.Sqrt(8), 1), oWrappedKept.EndAngle, 6);

            // An open circle inside the square is kept by the intersection (as its three chords).
            DrawingCircle oCircle = new DrawingCircle { CenterPoint = new Point2D(5, 5), Radius = 2 };
            List<DrawingPrimitiveBase> oInside = oCutter.Intersection(new List<List<DrawingPrimitiveBase>> { oSquare }, new List<List<DrawingPrimitiveBase>> { new List<DrawingPrimitiveBase> { oCircle } }, false);
            Assert.Equal(3 * Math.Sqrt(8), Outline(oInside), 3);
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
