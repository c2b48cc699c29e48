/*
 * Axis-aligned ellipse primitive given by a center point, separate horizontal and vertical radii
 * and a fill flag, with bounds that are the center plus or minus each radius. For center (10, 5)
 * with radii 4 and 2, X runs from 6 to 14 and Y from 3 to 7. The scale factor passed to the bound
 * methods does not change the result, and CenterPoint must be set before any bound is read.
 */
using System;

namespace VeldeVo
{
    public class clsDrawingEllipse : DrawingPrimitiveBase
    {
        private Point2D _oCenterPoint;
        private Double _nHorizontalRadius;
        private Double _nVerticalRadius;
        private Boolean _bFill;


        public Point2D CenterPoint
        {
            get
            {
                return _oCenterPoint;
            }
            set
            {
                _oCenterPoint = value;
            }
        }
        public Double HorizontalRadius
        {
            get
            {
                return _nHorizontalRadius;
            }
            set
            {
                _nHorizontalRadius = value;
            }
        }
        public Double VerticalRadius
        {
            get
            {
                return _nVerticalRadius;
            }
            set
            {
                _nVerticalRadius = value;
            }
        }

        public Boolean Fill
        {
            get
            {
                return _bFill;
            }
            set
            {
                _bFill = value;
            }
        }

        public override Double GetMaxX( Double dScaleFactor )
        {
            return _oCenterPoint.x + _nHorizontalRadius;
        }

        public override Double GetMaxY( Double dScaleFactor )
        {
            return _oCenterPoint.y + _nVerticalRadius;
        }

        public override Double GetMinX( Double dScaleFactor )
        {
            return _oCenterPoint.x - _nHorizontalRadius;
        }

        public override Double GetMinY( Double dScaleFactor )
        {
            return _oCenterPoint.y - _nVerticalRadius;
        }

    }
}
