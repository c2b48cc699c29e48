/*
 * An ordinate dimension in which every constructor gives a fresh line type and the point overload
 * then sets OrdinatePoint; DimensionPoints and DimensionVector stay unset until assigned.
 */
using System.Collections.Generic;

namespace VeldeVo
{
    public class clsDrawingOrdinateDimension : clsDrawingDimension
    {
        public clsDrawingOrdinateDimension() : base()
        {
            LineType = new clsDrawingLineType();
        }

        public clsDrawingOrdinateDimension(Point2D oOrdinatePoint) : this()
        {
            OrdinatePoint = oOrdinatePoint;
        }

        public Point2D OrdinatePoint { get; set; }
        public List<Point2D> DimensionPoints { get; set; }
        public Vector2D DimensionVector { get; set; }
    }
}
