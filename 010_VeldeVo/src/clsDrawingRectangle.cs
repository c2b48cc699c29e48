
/*
 * Models a rectangle given by two corners, with a texture file name and a Fill flag that starts
 * false.
 */
namespace VeldeVo
{
    public class clsDrawingRectangle : DrawingPrimitiveBase
    {
        private Point2D _oStartPoint;
        private Point2D _oEndPoint;
        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        private string _szTextureFile = "";
        private bool _bFill;

        public clsDrawingRectangle()
        {
        }

        public Point2D StartPoint
        {
            get { return _oStartPoint; }
            set { _oStartPoint = value; }
        }

        public Point2D EndPoint
        {
            get { return _oEndPoint; }
            set { _oEndPoint = value; }
        }

        public string TextureFile
        {
            get { return _szTextureFile; }
            set { _szTextureFile = value; }
        }

        public bool Fill
        {
            get { return _bFill; }
            set { _bFill = value; }
        }

        /// <summary>
        /// The corners may be given in any order: Start (5,1) and End (2,4) give MaxX 5, MinX 2,
        /// MaxY 4 and MinY 1. An unset corner is null, since Point2D is a reference type, and
        /// throws NullReferenceException here.
        /// </summary>
        public override double GetMaxX(double dScaleFactor)
        {
            double nMaxX = _oStartPoint.x;
            if (_oEndPoint.x > nMaxX)
                nMaxX = _oEndPoint.x;

            return nMaxX;
        }
        public override double GetMaxY(double dScaleFactor)
        {
            double nMaxY = _oStartPoint.y;
            if (_oEndPoint.y > nMaxY)
                nMaxY = _oEndPoint.y;

            return nMaxY;
        }
        public override double GetMinX(double dScaleFactor)
        {
            double nMinX = _oStartPoint.x;
            if (_oEndPoint.x < nMinX)
                nMinX = _oEndPoint.x;

            return nMinX;
        }
        public override double GetMinY(double dScaleFactor)
        {
            double nMinY = _oStartPoint.y;
            if (_oEndPoint.y < nMinY)
                nMinY = _oEndPoint.y;

            return nMinY;
        }
    }
}
