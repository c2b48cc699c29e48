using System;

namespace VeldeVo
{
    /// <summary>
    /// Affine 2D transform: the columns are the local x axis, the local y axis and the origin,
    /// so M * p = origin + p.x * xAxis + p.y * yAxis.
    /// </summary>
    public class clsMatrix2D
    {
        private double m_a11, m_a12, m_a13;
        private double m_a21, m_a22, m_a23;

        private clsMatrix2D(double a11, double a12, double a13, double a21, double a22, double a23)
        {
            m_a11 = a11; m_a12 = a12; m_a13 = a13;
            m_a21 = a21; m_a22 = a22; m_a23 = a23;
        }

        public clsMatrix2D(Point2D oOrigin, Vector2D oXAxis, Vector2D oYAxis)
            : this(oXAxis.i, oYAxis.i, oOrigin.x, oXAxis.j, oYAxis.j, oOrigin.y)
        {
        }

        public static clsMatrix2D Identity()
        {
            return new clsMatrix2D(1, 0, 0, 0, 1, 0);
        }

        /// <summary>
        /// Rotation about the origin by dAngle radians, counter-clockwise.
        /// </summary>
        public static clsMatrix2D GetRotationMatrix(double dAngle)
        {
            double dCos = Math.Cos(dAngle);
            double dSin = Math.Sin(dAngle);
            return new clsMatrix2D(dCos, -dSin, 0, dSin, dCos, 0);
        }

        public clsMatrix2D GetInverse()
        {
            double dDet = m_a11 * m_a22 - m_a12 * m_a21;
            double b11 = m_a22 / dDet, b12 = -m_a12 / dDet;
            double b21 = -m_a21 / dDet, b22 = m_a11 / dDet;
            return new clsMatrix2D(b11, b12, -(b11 * m_a13 + b12 * m_a23), b21, b22, -(b21 * m_a13 + b22 * m_a23));
        }

        public static Point2D operator *(clsMatrix2D oMatrix, Point2D oPoint)
        {
            return new Point2D(oMatrix.m_a11 * oPoint.x + oMatrix.m_a12 * oPoint.y + oMatrix.m_a13,
                               oMatrix.m_a21 * oPoint.x + oMatrix.m_a22 * oPoint.y + oMatrix.m_a23);
        }
    }
}
