/*
 * Models a circle by center and radius, with a Fill flag. Its extents are the center plus or minus
 * the radius on each axis, rotation moves only the center, and ToPoints samples the outline.
 */
using VeldeVo.Drawing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VeldeVo
{
    public class DrawingCircle : DrawingPrimitiveBase
    {
        Point2D _oCenterPoint;
        double _nRadius;
        private bool _bFill;

        public DrawingCircle()
        {

        }

        public Point2D CenterPoint
        {
            get { return _oCenterPoint; }
            set { _oCenterPoint = value; }
        }
        public double Radius
        {
            get { return _nRadius; }
            set { _nRadius = value; }
        }
        public bool Fill
        {
            get { return _bFill; }
            set { _bFill = value; }
        }
        public override double GetMaxX(double dScaleFactor)
        {
            return _oCenterPoint.x + _nRadius;
        }
        public override double GetMaxY(double dScaleFactor)
        {
            return _oCenterPoint.y + _nRadius;
        }
        public override double GetMinX(double dScaleFactor)
        {
            return _oCenterPoint.x - _nRadius;
        }
        public override double GetMinY(double dScaleFactor)
        {
            return _oCenterPoint.y - _nRadius;
        }

        /// <summary>
        /// A circle looks the same at any orientation, so only the center is turned about bypoint.
        /// </summary>
        public override void Rotate(double angle, Point2D bypoint)
        {
            Vector2D temp = (this.CenterPoint - bypoint.AsVector2D()).AsVector2D().rotatedBy(angle);
            this.CenterPoint = temp.AsPoint2D() + bypoint;
        }

        public override void Translate(Vector2D translation)
        {
            this.CenterPoint = this.CenterPoint + translation;
        }
        /// <summary>
        /// The default -1 becomes 0, and any count below 4 is raised to 4, so at least four points
        /// come back.
        /// </summary>
        public List<Point2D> ToPoints(int n = -1)
        {
            if (n == -1)
            {
                n = 0;
            }
            List<Point2D> list = new List<Point2D>();
            n = Math.Max(n, 4);
            // Angles are i·2π/n starting at 0, and the closing point is not repeated: n = 4 gives
            // 0, π/2, π and 3π/2.
            for (int i = 0; i < n; i++)
            {
                double angle = DrawingTools.Normalize_0_2PI((double)i * (Math.PI * 2) / (double)n);
                Vector2D vector2D = new Vector2D(this.Radius, 0.0);
                vector2D.rotateBy(angle);
                Point2D item = this.CenterPoint + vector2D;
                list.Add(item);
            }
            return list;
        }
    }
}
