/*
 * Models a line segment by two endpoints, with leader flags and a leader scale carried as plain
 * properties. The extents are the minimum or maximum of the two endpoints. Rotate and Translate
 * move both ends, and ExtendTo moves one end onto a collinear point.
 */
using System;

namespace VeldeVo
{
    public class DrawingLine : DrawingPrimitiveBase
    {
        public DrawingLine()
        {
        }

        public DrawingLine(Point2D oStartPoint, Point2D oEndPoint)
        {
            StartPoint = oStartPoint;
            EndPoint = oEndPoint;
        }

        public Point2D StartPoint { get; set; }
        public Point2D EndPoint { get; set; }

        public double LeaderScale { get; set; }
        
        public bool LeaderStart { get; set; }
        
        public bool LeaderEnd { get; set; }

        public override double GetMaxX(double dScaleFactor)
        {
            double nMaxX = StartPoint.x;

            if (EndPoint.x > nMaxX)
                nMaxX = EndPoint.x;

            return nMaxX;
        }

        public override double GetMaxY(double dScaleFactor)
        {
            double nMaxY = StartPoint.y;
            if (EndPoint.y > nMaxY)
                nMaxY = EndPoint.y;

            return nMaxY;
        }

        public override double GetMinX(double dScaleFactor)
        {
            double nMinX = StartPoint.x;
            if (EndPoint.x < nMinX)
                nMinX = EndPoint.x;

            return nMinX;
        }

        public override double GetMinY(double dScaleFactor)
        {
            double nMinY = StartPoint.y;
            if (EndPoint.y < nMinY)
                nMinY = EndPoint.y;

            return nMinY;
        }

        /// <summary>
        /// Each endpoint is turned about bypoint separately, which keeps the segment's length.
        /// </summary>
        public override void Rotate(double angle, Point2D bypoint)
        {
            Vector2D temp = (this.StartPoint - bypoint.AsVector2D()).AsVector2D().rotatedBy(angle);
            this.StartPoint = temp.AsPoint2D() + bypoint;

            Vector2D temp2 = (this.EndPoint - bypoint.AsVector2D()).AsVector2D().rotatedBy(angle);
            this.EndPoint = temp2.AsPoint2D() + bypoint;
        }

        public override void Translate(Vector2D translation)
        {
            this.StartPoint = this.StartPoint + translation;
            this.EndPoint = this.EndPoint + translation;
        }

        /// <summary>
        /// Averages each coordinate; for example, (0,0) and (4,2) give (2,1).
        /// </summary>
        public Point2D middlePoint()
        {
            double num = (EndPoint.x + StartPoint.x) / 2;
            double num2 = (EndPoint.y + StartPoint.y) / 2;
            return new Point2D(num, num2);
        }

        /// <summary>
        /// The endpoint nearer the point moves, with ties going to EndPoint, but only if the point
        /// lies on the segment's line, judged by a cross product within 1e-9 of zero. This can also
        /// shorten the segment. Example: Start (0,0), End (10,0) and point (12,0) make EndPoint
        /// (12,0), while (12,1) returns false.
        /// </summary>
        public override bool ExtendTo(Point2D point)
        {
            if (point.distanceTo(StartPoint) < point.distanceTo(EndPoint))
            {
                if (Math.Abs((this.StartPoint - this.EndPoint).Normal().CrossProduct((point - this.EndPoint).Normal())) < 1E-09)
                {
                    this.StartPoint = point;
                    return true;
                }
            }
            else if (Math.Abs((this.EndPoint - this.StartPoint).Normal().CrossProduct((point - this.StartPoint).Normal())) < 1E-09)
            {
                this.EndPoint = point;
                return true;
            }
            return false;
        }
    }
}
