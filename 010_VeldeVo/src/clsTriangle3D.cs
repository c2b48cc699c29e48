/*
 * Spatial triangle built on DrawingPrimitiveBase that keeps three clsPoint3D corners and three
 * Vector3D normals in arrays. p1 to p3 and n1 to n3 read and write slots 0 to 2, while Points and
 * Normals expose or replace the arrays themselves.
 */
namespace VeldeVo
{
    public class clsTriangle3D : DrawingPrimitiveBase
    {
        /// <summary>
        /// Slots start null, and the parameterless and three-point constructors leave any unset
        /// slots null.
        /// </summary>
        public clsPoint3D[] m_arrPoints = new clsPoint3D[3];
        public Vector3D[] m_arrNormals = new Vector3D[3];
        #region Constructors

        public clsTriangle3D()
        {
        }

        public clsTriangle3D(clsPoint3D p1, clsPoint3D p2, clsPoint3D p3)
        {
            m_arrPoints[0] = p1;
            m_arrPoints[1] = p2;
            m_arrPoints[2] = p3;
        }

        public clsTriangle3D(clsPoint3D p1, clsPoint3D p2, clsPoint3D p3, Vector3D n1, Vector3D n2, Vector3D n3)
        {
            m_arrPoints[0] = p1;
            m_arrPoints[1] = p2;
            m_arrPoints[2] = p3;
            m_arrNormals[0] = n1;
            m_arrNormals[1] = n2;
            m_arrNormals[2] = n3;
        }

        #endregion

        #region "Properties"

        /// <summary>
        /// Indexes whatever array Points currently holds, so after assigning an array of fewer than
        /// three elements the higher-numbered accessors throw IndexOutOfRangeException.
        /// </summary>
        public clsPoint3D p1
        {
            get
            {
                return m_arrPoints[0];
            }

            set
            {
                m_arrPoints[0] = value;
            }
        }

        public clsPoint3D p2
        {
            get
            {
                return m_arrPoints[1];
            }

            set
            {
                m_arrPoints[1] = value;
            }
        }

        public clsPoint3D p3
        {
            get
            {
                return m_arrPoints[2];
            }

            set
            {
                m_arrPoints[2] = value;
            }
        }

        /// <summary>
        /// Exposes the normal as a point: the getter casts the stored Vector3D, and the setter goes
        /// through Vector3D's implicit conversion from clsPoint3D, which stores a new vector rather
        /// than the given object.
        /// </summary>
        public clsPoint3D n1
        {
            get
            {
                return (clsPoint3D)m_arrNormals[0];
            }

            set
            {
                m_arrNormals[0] = value;
            }
        }

        public clsPoint3D n2
        {
            get
            {
                return (clsPoint3D)m_arrNormals[1];
            }

            set
            {
                m_arrNormals[1] = value;
            }
        }

        public clsPoint3D n3
        {
            get
            {
                return (clsPoint3D)m_arrNormals[2];
            }

            set
            {
                m_arrNormals[2] = value;
            }
        }

        /// <summary>
        /// Returns and accepts the array itself, so changes made through it alter this triangle.
        /// </summary>
        public clsPoint3D[] Points
        {
            get
            {
                return m_arrPoints;
            }

            set
            {
                m_arrPoints = value;
            }
        }

        public Vector3D[] Normals
        {
            get
            {
                return m_arrNormals;
            }

            set
            {
                m_arrNormals = value;
            }
        }

        #endregion
    }
}
