/*
 * Holds a segment's two end points and derives its direction and length from them; the get methods
 * return the same points as the properties.
 */
namespace VeldeVo
{
    /// <summary>
    /// Straight line segment in space between two points.
    /// </summary>
    public class clsLine3D
    {
        public clsLine3D(clsPoint3D oStartPoint, clsPoint3D oEndPoint)
        {
            StartPoint = oStartPoint;
            EndPoint = oEndPoint;
        }

        public clsPoint3D StartPoint { get; set; }
        public clsPoint3D EndPoint { get; set; }

        public clsPoint3D getStartPoint() { return StartPoint; }
        public clsPoint3D getEndPoint() { return EndPoint; }

        public Vector3D GetDirectionVector()
        {
            return new Vector3D(StartPoint, EndPoint);
        }

        /// <summary>
        /// Nothing is cached, so changing StartPoint or EndPoint changes the next result at once.
        /// </summary>
        public double Length()
        {
            return StartPoint.DistanceTo(EndPoint);
        }
    }
}
