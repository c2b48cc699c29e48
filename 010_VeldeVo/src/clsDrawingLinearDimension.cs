/*
 * Linear dimension between two points whose dimension line sits beside the measured segment,
 * either along a given DimensionVector or at DimensionOffset along the unit perpendicular on the
 * segment's left side. The bound methods take the box around both measured points and both
 * dimension-line points pushed out by one and a half times the offset, so the box also covers room
 * beyond the dimension line.
 */
using System;
using System.Linq;

namespace VeldeVo
{
    public class clsDrawingLinearDimension : clsDrawingDimension
    {
        public clsDrawingLinearDimension()
        {
            LineType = new clsDrawingLineType();
        }
        public Point2D StartPoint { get; set; }
        public Point2D EndPoint { get; set; }
        public Vector2D DimensionVector { get; set; }
        public Double DimensionOffset { get; set; }
        public String TextOverride { get; set; }

        /// <summary>
        /// Adds the offset to a point, scaled by dExtraOffsetFactor. With a DimensionVector its own
        /// length is used and DimensionOffset is ignored: vector (0, 4) and factor 1.5 move (10, 0)
        /// to (10, 6). Without one, the step is DimensionOffset times the factor along the
        /// normalized perpendicular, so offset 2 gives 3 units.
        /// </summary>
        private Point2D GetDimLinePoint(Point2D oPoint, Double dExtraOffsetFactor)
        {
            Point2D oFinalPoint = null;

            if (DimensionVector == null)
            {
                Vector2D oToEndVector = new Vector2D(StartPoint, EndPoint);
                Vector2D oPerpendicularVector = oToEndVector.GetLeftSidePerpendicularVector();

                oPerpendicularVector.Normalize();

                oFinalPoint = oPoint + oPerpendicularVector * (DimensionOffset * dExtraOffsetFactor);
            }
            else
            {
                oFinalPoint = oPoint + DimensionVector * dExtraOffsetFactor;
            }

            return oFinalPoint;
        }
        public override Double GetMaxX(Double dScaleFactor)
        {
            Double dPointX = StartPoint.x;

             if (EndPoint.x > dPointX)
            {
                 dPointX = EndPoint.x;
            }

            dPointX = Math.Max(this.GetDimLinePoint(StartPoint, 1.5).x, dPointX);
            dPointX = Math.Max(this.GetDimLinePoint(EndPoint, 1.5).x, dPointX);

            return dPointX;
        }

        /// <summary>
        /// StartPoint and EndPoint must be set, and the scale factor is not used. For (0, 0) to
        /// (10, 0) with vector (0, 4), MaxY is 6 and MinY is 0.
        /// </summary>
        public override Double GetMaxY(Double dScaleFactor)
        {
            Double dPointY = StartPoint.y;

            if (EndPoint.y > dPointY)
            {
                dPointY = EndPoint.y;
            }

            dPointY = Math.Max(this.GetDimLinePoint(StartPoint, 1.5).y, dPointY);
            dPointY = Math.Max(this.GetDimLinePoint(EndPoint, 1.5).y, dPointY);
            return dPointY;
        }

        public override Double GetMinX(Double dScaleFactor)
        {
            Double dPointX = StartPoint.x;

            if (EndPoint.x < dPointX)
            {
                dPointX = EndPoint.x;
            }

            dPointX = Math.Min(this.GetDimLinePoint(StartPoint, 1.5).x, dPointX);
            dPointX = Math.Min(this.GetDimLinePoint(EndPoint, 1.5).x, dPointX);

            return dPointX;
        }

        public override Double GetMinY(Double dScaleFactor)
        {
            Double dPointY = StartPoint.y;

            if (EndPoint.y < dPointY)
            {
                dPointY = EndPoint.y;
            }
            
            dPointY = Math.Min(this.GetDimLinePoint(StartPoint, 1.5).y, dPointY);
            dPointY = Math.Min(this.GetDimLinePoint(EndPoint, 1.5).y, dPointY);
            
            return dPointY;
        }

    }
}
