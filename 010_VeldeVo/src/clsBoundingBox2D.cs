namespace VeldeVo
{
    /// <summary>
    /// Axis-aligned 2D hull. Call ResetBounds before the first Evaluate, because until then the
    /// corners are null.
    /// </summary>
    public class clsBoundingBox2D
    {
        #region Properties
        public Point2D MinCorner { get; set; }
        public Point2D MaxCorner { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Evaluate the point, whether it scales the limits or not
        /// </summary>
        /// <param name="oPoint"></param>
        public void Evaluate(Point2D oPoint)
        {
            if (oPoint.x < MinCorner.x)
                MinCorner.x = oPoint.x;
            if (oPoint.y < MinCorner.y)
                MinCorner.y = oPoint.y;
            if (oPoint.x > MaxCorner.x)
                MaxCorner.x = oPoint.x;
            if (oPoint.y > MaxCorner.y)
                MaxCorner.y = oPoint.y;
        }

        /// <summary>
        /// Each axis is scaled by its own unit Factor; Offset is not applied. With an X factor of
        /// 0.001, a point at x = 2500 counts as 2.5.
        /// </summary>
        public void Evaluate(Point2D oPoint, clsUnit oXUnit, clsUnit oYUnit)
        {
            double dX = oXUnit.Factor * oPoint.x;
            double dY = oYUnit.Factor * oPoint.y;

            if (dX < MinCorner.m_x)
                MinCorner.m_x = dX;
            if (dY < MinCorner.m_y)
                MinCorner.m_y = dY;
            if (dX > MaxCorner.m_x)
                MaxCorner.m_x = dX;
            if (dY > MaxCorner.m_y)
                MaxCorner.m_y = dY;
        }

        /// <summary>
        /// Resets the two corner points to extreme values
        /// in order to prepare the calculation of the hull
        /// by either using themselves or the argument of
        /// the Evalate-method.
        /// </summary>
        public void ResetBounds()
        {
            MinCorner = new Point2D(1.0e+11, 1.0e+11);
            MaxCorner = new Point2D(-1.0e+11, -1.0e+11);
        }

        public bool IsCrossingWith(clsBoundingBox2D oBB)
        {
            // Only crossing or touching bounding boxes will deliver true. Otherwise false.
            if (oBB.MinCorner.m_x > MaxCorner.m_x) return false;
            if (oBB.MinCorner.m_y > MaxCorner.m_y) return false;
            if (oBB.MaxCorner.m_x < MinCorner.m_x) return false;
            if (oBB.MaxCorner.m_y < MinCorner.m_y) return false;
            return true;
        }

        #endregion
    }
}
