/*
 * Models a polygon as an ordered list of points, filled by default and optionally named or
 * textured. The extent methods scan every point, starting from the first.
 */
using System.Collections.Generic;

namespace VeldeVo
{
    public class clsDrawingPolygon : DrawingPrimitiveBase
    {
        /// <summary>
        /// Fill starts true here, unlike the rectangle and circle, whose flags start false.
        /// </summary>
        private bool _bFill = true;
        private string _szName = "";
        private List<Point2D> _colPoints = new List<Point2D>();
        private string _szTextureFile = "";

        public clsDrawingPolygon()
        {
        }

        /// <summary>
        /// Stores the caller's list itself, so later changes to that list show up in the polygon.
        /// </summary>
        public clsDrawingPolygon(List<Point2D> colPoints)
        {
            _colPoints = colPoints;
        }

        /// <summary>
        /// Passing no fourth point builds a triangle; a null point4 is skipped rather than stored.
        /// </summary>
        public clsDrawingPolygon(Point2D point1, Point2D point2, Point2D point3, Point2D point4 = null, string sName = "")
        {
            _colPoints.Add(point1);
            _colPoints.Add(point2);
            _colPoints.Add(point3);
            if(point4 != null)
                _colPoints.Add(point4);

            _szName = sName;
        }

        public bool Fill
        {
            get { return _bFill; }
            set { _bFill = value; }
        }

        public string Name
        {
            get { return _szName; }
            set { _szName = value; }
        }

        public List<Point2D> Points
        {
            get { return _colPoints; }
            set { _colPoints = value; }
        }

        public string TextureFile
        {
            get { return _szTextureFile; }
            set { _szTextureFile = value; }
        }

        /// <summary>
        /// An empty list makes the index throw ArgumentOutOfRangeException, and a null list throws
        /// NullReferenceException. The first point is compared with itself, which is harmless.
        /// Example: points (1,2), (4,0) and (3,5) give MaxX 4, MaxY 5, MinX 1 and MinY 0.
        /// </summary>
        public override double GetMaxX(double dScaleFactor)
        {
            double nMaxX = _colPoints[0].x;
            foreach (Point2D point in _colPoints)
            {
                if (point.x > nMaxX)
                    nMaxX = point.x;
            }

            return nMaxX;
        }
        public override double GetMaxY(double dScaleFactor)
        {
            double nMaxY = _colPoints[0].y;
            foreach (Point2D point in _colPoints)
            {
                if (point.y > nMaxY)
                    nMaxY = point.y;
            }

            return nMaxY;
        }
        public override double GetMinX(double dScaleFactor)
        {
            double nMinX = _colPoints[0].x;
            foreach (Point2D point in _colPoints)
            {
                if (point.x < nMinX)
                    nMinX = point.x;
            }

            return nMinX;
        }
        public override double GetMinY(double dScaleFactor)
        {
            double nMinY = _colPoints[0].y;
            foreach (Point2D point in _colPoints)
            {
                if (point.y < nMinY)
                    nMinY = point.y;
            }

            return nMinY;
        }
    }
}
