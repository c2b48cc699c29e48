using System;

namespace VeldeVo
{
    /// <summary>
    /// Straight line through two points. Used as a bounded segment or as an infinite line (ray),
    /// as the caller asks.
    /// </summary>
    public class clsLine2D
    {
        private Point2D m_oStartPoint;
        private Point2D m_oEndPoint;

        public clsLine2D(Point2D oStartPoint, Point2D oEndPoint)
        {
            m_oStartPoint = oStartPoint;
            m_oEndPoint = oEndPoint;
        }

        public Point2D getStartPoint() { return m_oStartPoint; }
        public Point2D getEndPoint() { return m_oEndPoint; }
        public double getDx() { return m_oEndPoint.x - m_oStartPoint.x; }
        public double getDy() { return m_oEndPoint.y - m_oStartPoint.y; }

        /// <summary>
        /// Intersection with oLine, or null. Each flag asks the point to lie on that segment
        /// (this one, then oLine); without it the line is taken as infinite. Parallel lines give null.
        /// </summary>
        public Point2D getIntersectionWith(clsLine2D oLine, bool bMustBeOnThisSegment, bool bMustBeOnOtherSegment)
        {
            const double dEpsilon = 1e-10;
            double dDenominator = getDx() * oLine.getDy() - getDy() * oLine.getDx();
            if (Math.Abs(dDenominator) < 1e-15) return null;
            double dX = oLine.m_oStartPoint.x - m_oStartPoint.x;
            double dY = oLine.m_oStartPoint.y - m_oStartPoint.y;
            double dU = (dX * oLine.getDy() - dY * oLine.getDx()) / dDenominator;
            double dV = (dX * getDy() - dY * getDx()) / dDenominator;
            if (bMustBeOnThisSegment && (dU < -dEpsilon || dU > 1.0 + dEpsilon)) return null;
            if (bMustBeOnOtherSegment && (dV < -dEpsilon || dV > 1.0 + dEpsilon)) return null;
            return new Point2D(m_oStartPoint.x + dU * getDx(), m_oStartPoint.y + dU * getDy());
        }

        /// <summary>
        /// Intersection of the two infinite lines, or null when they are parallel.
        /// </summary>
        public Point2D getIntersectionPointOnRay(clsLine2D oLine)
        {
            return getIntersectionWith(oLine, false, false);
        }
    }
}
