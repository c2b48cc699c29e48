/*
 * Pairs a Point2D with a Vector2D normal. The constructor and setters store the given references
 * as they are, so changes made to those objects elsewhere show through the vertex.
 */
namespace VeldeVo
{
    public class clsVertex2D
    {
        private Point2D p_oPoint;
        private Vector2D p_oNormal;

        public clsVertex2D()
        {
        }

        public clsVertex2D(Point2D oPoint, Vector2D oStartNormal)
        {
            p_oPoint = oPoint;
            p_oNormal = oStartNormal;
        }

        public Point2D Point
        {
            get
            {
                return p_oPoint;
            }

            set
            {
                p_oPoint = value;
            }
        }

        public Vector2D Normal
        {
            get
            {
                return p_oNormal;
            }

            set
            {
                p_oNormal = value;
            }
        }
    }
}
