/*
 * Models a circular arc by center, radius and start and end angles in radians. The four extent
 * methods take the endpoint coordinates and widen them when a left-turning arc sweeps past an
 * angle where cosine or sine peaks. GetEndPoint turns an angle into a point. ExtendTo, Rotate and
 * Translate change the arc in place, while ToPoints samples it into a polyline.
 */
using VeldeVo.Drawing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;

namespace VeldeVo
{
 public   class DrawingArc: DrawingPrimitiveBase
    {
        Point2D _oCenterPoint;
        double p_dRadius;
        double p_dStartAngle;
        double p_dEndAngle;
        /// <summary>
        /// Defaults to true; the extent methods test for swept axis extremes only while it is true.
        /// </summary>
        bool _isLeftTurn = true;
        public Point2D CenterPoint
        {
            get { return _oCenterPoint; }
            set { _oCenterPoint = value; }
        }
        public double Radius
        {
            get { return p_dRadius ; }
            set { p_dRadius = value; }
        }
        public double StartAngle
        {
            get { return p_dStartAngle; }
            set { p_dStartAngle = value; }
        }
        public double EndAngle
        {
            get { return p_dEndAngle; }
            set { p_dEndAngle = value; }
        }
        public bool IsLeftTurn
        {
            get { return _isLeftTurn; }
            set { _isLeftTurn = value; }
        }
        /// <summary>
        /// X peaks at center.x + Radius at angle 0 or 2π. Example: center (0,0), radius 1 and
        /// angles -0.5 to 0.5 give endpoints at x ≈ 0.878, but crossing 0 raises the result to 1.
        /// </summary>
        public override double GetMaxX(double dScaleFactor)
        {
            double yStart = _oCenterPoint.x + p_dRadius * Math.Cos(p_dStartAngle);
            double yEnd = _oCenterPoint.x + p_dRadius * Math.Cos(p_dEndAngle);
            double max = Math.Max(yStart, yEnd);
            if (_isLeftTurn && ((p_dStartAngle < 0 && p_dEndAngle > 0) || (p_dStartAngle < 2 * Math.PI && p_dEndAngle > 2 * Math.PI)))
            {
                max = Math.Max(max, _oCenterPoint.x + p_dRadius);
            }
            return max;
        }
        /// <summary>
        /// Sine peaks at π/2, -3π/2 and 5π/2, which covers angles below zero or past 2π.
        /// </summary>
        public override double GetMaxY(double dScaleFactor)
        {

            double yStart = _oCenterPoint.y + p_dRadius * Math.Sin(p_dStartAngle);
            double yEnd = _oCenterPoint.y + p_dRadius * Math.Sin(p_dEndAngle);
            double max = Math.Max(yStart, yEnd);

            if (_isLeftTurn)
            {
                if ((p_dStartAngle < Math.PI / 2 && p_dEndAngle > Math.PI / 2) || (p_dStartAngle < -3.0 / 2 * Math.PI && p_dEndAngle > -3.0 / 2 * Math.PI) || (p_dStartAngle < 5.0 / 2 * Math.PI && p_dEndAngle > 5.0 / 2 * Math.PI))
                {
                    max = Math.Max(max, _oCenterPoint.y + p_dRadius);
                }
            }

            return max;
        }
        /// <summary>
        /// Cosine bottoms out at π, -π and 3π. An endpoint lying exactly on one of these already
        /// yields center.x - Radius, so the strict comparisons lose nothing.
        /// </summary>
        public override double GetMinX(double dScaleFactor)
        {


            double yStart = _oCenterPoint.x + p_dRadius * Math.Cos(p_dStartAngle);
            double yEnd = _oCenterPoint.x + p_dRadius * Math.Cos(p_dEndAngle);
            double max = Math.Min(yStart, yEnd);
            if (_isLeftTurn)
            {
                if ((p_dStartAngle<Math.PI &&p_dEndAngle>Math.PI)||(p_dStartAngle<-Math.PI&&p_dEndAngle>-Math.PI)||(p_dStartAngle<3*Math.PI&&p_dEndAngle>3*Math.PI))
                {
                    max = Math.Min(max, _oCenterPoint.x - p_dRadius);
                }
            }
            return max;
        }
        /// <summary>
        /// Sine bottoms out at -π/2, 3π/2 and 7π/2.
        /// </summary>
        public override double GetMinY(double dScaleFactor)
        {
            double yStart = _oCenterPoint.y + p_dRadius * Math.Sin(p_dStartAngle);
            double yEnd = _oCenterPoint.y + p_dRadius * Math.Sin(p_dEndAngle);
            double max = Math.Min(yStart, yEnd);
            if (_isLeftTurn)
            {
                if ((p_dStartAngle < -Math.PI / 2 && p_dEndAngle > -Math.PI / 2) || (p_dStartAngle < 3.0 / 2 * Math.PI && p_dEndAngle > 3.0 / 2 * Math.PI) || (p_dStartAngle < 7.0 / 2 * Math.PI && p_dEndAngle > 7.0 / 2 * Math.PI))
                {
                    max = Math.Min(max, _oCenterPoint.y - p_dRadius);
                }
            }
            return max;
        }

        /// <summary>
        /// Adds the rotation to both angles so the arc turns with its center while keeping its
        /// sweep.
        /// </summary>
        public override void Rotate(double angle, Point2D bypoint)
        {
            Vector2D temp = (this.CenterPoint - bypoint.AsVector2D()).AsVector2D().rotatedBy(angle);
            this.CenterPoint = temp.AsPoint2D() + bypoint;
            this.StartAngle += angle;
            this.EndAngle += angle;
        }

        public override void Translate(Vector2D translation)
        {
            this.CenterPoint = this.CenterPoint + translation;
        }
        /// <summary>
        /// Index 0 gives the StartAngle point for a left turn and the EndAngle point otherwise; any
        /// other index acts like 1.
        /// </summary>
        public Point2D GetEndPoint(int index01
            )
        {
            double angle;
            if (this.IsLeftTurn) angle = index01 == 0 ? this.StartAngle : this.EndAngle;
            else angle = index01 == 0 ? this.EndAngle : this.StartAngle;
            Vector2D temp = new Vector2D(this.Radius, 0);
            temp.rotateBy(angle);
            return this.CenterPoint + temp;
        }

        /// <summary>
        /// Averages the two angles without looking at IsLeftTurn.
        /// </summary>
        public Point2D GetMidPoint()
        {
            double angle = (StartAngle + EndAngle) / 2;
            Vector2D temp = new Vector2D(this.Radius, 0);
            temp.rotateBy(angle);
            return CenterPoint + temp;
        }

        /// <summary>
        /// Only points within 1e-9 of the circle are accepted. The zero and one points below are
        /// the StartAngle and EndAngle points for either turn direction.
        /// </summary>
        public override bool ExtendTo(Point2D point)
        {
            if (Math.Abs(point.distanceTo(this.CenterPoint) - Radius) > 1e-9)
                return false;

            double angle = (point - this.CenterPoint).GetAbsoluteAngle();
            if (angle < 0)
                angle += Math.PI * 2;

            Point2D zero = this.GetEndPoint(this.IsLeftTurn ? 0 : 1);
            Point2D one = this.GetEndPoint(this.IsLeftTurn ? 1 : 0);
            if (zero.distanceTo(point) < one.distanceTo(point))
            {
                // Wrapping by 2π keeps StartAngle below EndAngle. For example, start 0.2, end 1.0
                // and a point at angle 6.0 give StartAngle ≈ -0.28.
                if (angle > this.EndAngle)
                    angle -= Math.PI * 2;
                this.StartAngle = angle;
            }
            else
            {
                if (angle < this.StartAngle)
                    angle += Math.PI * 2;
                this.EndAngle = angle;
            }
            return true;
        }

        /// <summary>
        /// The default n comes from the raw angular span divided by the fixed step; any n below 2
        /// ends up as 2.
        /// </summary>
        public List<Point2D> ToPoints(int n = -1)
        {
            if (n == -1)
            {
                n = Math.Max((int)((this.EndAngle - this.StartAngle) / 0.08726646259971647), 2);
            }
            List<Point2D> list = new List<Point2D>();
            double num = DrawingTools.Normalize_0_2PI(this.EndAngle - this.StartAngle);
            // For a right turn, 2π is subtracted so that sampling runs the other way round the
            // circle.
            if (!this.IsLeftTurn)
            {
                num -= Math.PI * 2;
            }
            n = Math.Max(n, 2);
            // Steps of num/(n-1) put the first point at StartAngle and the last at StartAngle +
            // num. With n = 3 and num = 1, the angles are start, start + 0.5 and start + 1.
            for (int i = 0; i < n; i++)
            {
                double angle = DrawingTools.Normalize_0_2PI(this.StartAngle + (double)i * num / (double)(n - 1));
                Vector2D vector2D = new Vector2D(this.Radius, 0.0);
                vector2D.rotateBy(angle);
                Point2D item = this.CenterPoint + vector2D;
                list.Add(item);
            }
            return list;
        }
    }
}
