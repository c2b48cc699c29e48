/*
 * Leader annotation running from a target point to an end point with text; both constructors
 * assign a fresh line type, which defaults to Solid.
 */
using System;

namespace VeldeVo
{
    public class clsDrawingLeader : clsDrawingDimension
    {
        public clsDrawingLeader()
        {
            LineType = new clsDrawingLineType();
        }
        public clsDrawingLeader( Point2D oTargetPoint, Point2D oEndPoint )
            : this()
        {
            TargetPoint = oTargetPoint;
            Endpoint = oEndPoint;
        }

        public Point2D TargetPoint { get; set; }
        public Point2D Endpoint { get; set; }
        public String Text { get; set; }
    }
}
