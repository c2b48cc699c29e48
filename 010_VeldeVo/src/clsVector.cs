/*
 * Planar and spatial vector types used alongside Point2D and clsPoint3D. Both can be built from
 * components or from two points, optionally normalised, and offer length, dot and cross products,
 * angles and arithmetic operators. Vector2D adds perpendiculars, rotation and projection. Vector3D
 * adds a signed angle measured in a plane given by a reference vector, worked out through
 * clsMatrix3D. Operators return new objects, while Normalize and rotateBy change the vector in
 * place.
 */
using System;

namespace VeldeVo
{
    public class Vector2D
    {
        public double m_i;
        public double m_j;

        public Vector2D()
        {
        }

        public Vector2D(double di, double dj)
        {
            m_i = di;
            m_j = dj;
        }

        public Vector2D(double di, double dj, bool bNormalize)
        {
            m_i = di;
            m_j = dj;
            if(bNormalize)
            {
                Normalize();
            }
        }

        /// <summary>
        /// Points from oStartPoint to oEndPoint: start (1,1) and end (4,5) give (3,4).
        /// </summary>
        public Vector2D(Point2D oStartPoint, Point2D oEndPoint)
        {
            m_i = oEndPoint.m_x - oStartPoint.m_x;
            m_j = oEndPoint.m_y - oStartPoint.m_y;
        }

        public Vector2D(Point2D oStartPoint, Point2D oEndPoint, bool bNormalize)
        {
            m_i = oEndPoint.m_x - oStartPoint.m_x;
            m_j = oEndPoint.m_y - oStartPoint.m_y;
            if(bNormalize)
            {
                Normalize();
            }
        }

        public double i
        {
            get
            {
                return m_i;
            }

            set
            {
                m_i = value;
            }
        }

        public double j
        {
            get
            {
                return m_j;
            }

            set
            {
                m_j = value;
            }
        }

        public clsLine2D AsLineFromOrigin2D()
        {
            return new clsLine2D(new Point2D(0.0d, 0.0d), new Point2D(m_i, m_j));
        }

        public Point2D AsPoint2D()
        {
            return new Point2D(m_i, m_j);
        }

        /// <summary>
        /// Divides by the length in place without a zero check, so a zero vector ends with NaN
        /// components, whereas Normal returns (0,0).
        /// </summary>
        public void Normalize()
        {
            double dLength = Length();
            m_i = m_i / dLength;
            m_j = m_j / dLength;
        }

        /// <summary>
        /// The z component of the 3D cross product; it is positive when oVector lies
        /// counter-clockwise of this vector within π, e.g. (1,0) with (0,1) gives 1.
        /// </summary>
        public double CrossProduct(Vector2D oVector)
        {
            return m_i * oVector.m_j - m_j * oVector.m_i;
        }

        public bool isParallelOrOpposite(Vector2D oVector)
        {
            // Compares exactly with zero, so nearly parallel vectors with rounding noise count as
            // not parallel, and a zero vector counts as parallel to any vector.
            if(CrossProduct(oVector) == 0.0d)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public double Length()
        {
            return Math.Sqrt(m_i * m_i + m_j * m_j);
        }

        public Vector2D OppositeVector()
        {
            return new Vector2D(-m_i, -m_j, false);
        }

        /// <summary>
        /// Quarter turn clockwise: (1,0) gives (0,-1), while the left-side version gives (0,1).
        /// </summary>
        public Vector2D GetRightSidePerpendicularVector()
        {
            return new Vector2D(m_j, -m_i);
        }

        public Vector2D GetLeftSidePerpendicularVector()
        {
            return new Vector2D(-m_j, m_i);
        }

        /// <summary>
        /// Signed angle in radians from the positive x axis, negative below the axis: (0,-1) gives
        /// -π/2 and (-1,0) gives π.
        /// </summary>
        public double GetAbsoluteAngle()
        {
            double dAngle = AngleTo(new Vector2D(1.0d, 0.0d));
            if(m_j < 0.0d)
            {
                dAngle = -dAngle;
            }

            return dAngle;
        }

        /// <summary>
        /// Rotation matrix that turns counter-clockwise for a positive angle in radians: rotating
        /// (1,0) by π/2 gives about (0,1).
        /// </summary>
        public Vector2D rotatedBy(double dAngle)
        {
            double dSin = Math.Sin(dAngle);
            double dCos = Math.Cos(dAngle);
            return new Vector2D(dCos * m_i - dSin * m_j, dSin * m_i + dCos * m_j);
        }

        public void rotateBy(double dAngle)
        {
            double dSin = Math.Sin(dAngle);
            double dCos = Math.Cos(dAngle);
            // Both new components are computed before either field is written, because the second
            // formula needs the old m_i.
            double dI = dCos * m_i - dSin * m_j;
            double dJ = dSin * m_i + dCos * m_j;
            m_i = dI;
            m_j = dJ;
        }

        /// <summary>
        /// Scales the target's unit vector by the length that
        /// clsAnalyticGeometry.VectorProjectionLengthOnVector returns; a zero target gives a zero
        /// vector because Normal returns (0,0).
        /// </summary>
        public Vector2D ProjectTo(Vector2D oProjectToVector)
        {
            double dProjectionLength = clsAnalyticGeometry.VectorProjectionLengthOnVector(this, oProjectToVector);
            return oProjectToVector.Normal() * dProjectionLength;
        }

        public Vector2D Normal()
        {
            double dLength = Length();
            var oOutput = new Vector2D();
            if(dLength > 0.0d)
            {
                oOutput.m_i = m_i / dLength;
                oOutput.m_j = m_j / dLength;
            }

            return oOutput;
        }

        public double Dot(Vector2D oVector)
        {
            return m_i * oVector.m_i + m_j * oVector.m_j;
        }

        public double AngleTo(Vector2D oVector)
        {
            // Rounding can push the cosine slightly past ±1, where Acos would return NaN, so such
            // values are clamped to 0 or π. A zero-length vector makes the cosine NaN, which fails
            // both tests, so the result is NaN.
            double dCosAngle = Dot(oVector) / (Length() * oVector.Length());
            if(dCosAngle > 1.0d)
            {
                return 0.0d;
            }
            else if(dCosAngle < -1.0d)
            {
                return Math.PI;
            }
            else
            {
                return Math.Acos(dCosAngle);
            }
        }

        public double CosineAngleTo(Vector2D oVector)
        {
            // Clamps the same way as AngleTo but returns the cosine itself, without Acos.
            double dCosAngle = Dot(oVector) / (Length() * oVector.Length());
            if(dCosAngle > 1.0d)
            {
                return 1.0d;
            }
            else if(dCosAngle < -1.0d)
            {
                return -1.0d;
            }
            else
            {
                return dCosAngle;
            }
        }

        public static Vector2D operator *(Vector2D oVector, double dScalar)
        {
            return new Vector2D(oVector.m_i * dScalar, oVector.m_j * dScalar);
        }

        public static Vector2D operator /(Vector2D oVector, double dScalar)
        {
            return new Vector2D(oVector.m_i / dScalar, oVector.m_j / dScalar);
        }

        /// <summary>
        /// Multiplying two vectors gives the same scalar as CrossProduct, not the dot product.
        /// </summary>
        public static double operator *(Vector2D oVector1, Vector2D oVector2)
        {
            return oVector1.m_i * oVector2.m_j - oVector2.m_i * oVector1.m_j;
        }

        public static Vector2D operator +(Vector2D oVector1, Vector2D oVector2)
        {
            return new Vector2D(oVector1.i + oVector2.i, oVector1.j + oVector2.j);
        }

        public static Vector2D operator -(Vector2D vector1, Vector2D vector2)
        {
            return new Vector2D(vector1.i - vector2.i, vector1.j - vector2.j);
        }
    }

    /// <summary>
    /// Spatial vector whose x, y and z properties are aliases for i, j and k.
    /// </summary>
    public class Vector3D : ICloneable
    {
        public double m_i;
        public double m_j;
        public double m_k;

        public Vector3D()
        {
        }

        public Vector3D(double di, double dj, double dk)
        {
            m_i = di;
            m_j = dj;
            m_k = dk;
        }

        public Vector3D(double di, double dj, double dk, bool bNormalize)
        {
            m_i = di;
            m_j = dj;
            m_k = dk;
            if(bNormalize)
            {
                Normalize();
            }
        }

        public Vector3D(clsPoint3D op1, clsPoint3D op2)
        {
            m_i = op2.x - op1.x;
            m_j = op2.y - op1.y;
            m_k = op2.z - op1.z;
        }

        public Vector3D(clsPoint3D op1, clsPoint3D op2, bool bNormalize)
        {
            m_i = op2.x - op1.x;
            m_j = op2.y - op1.y;
            m_k = op2.z - op1.z;
            if(bNormalize)
            {
                Normalize();
            }
        }

        public double i
        {
            get
            {
                return m_i;
            }

            set
            {
                m_i = value;
            }
        }

        public double j
        {
            get
            {
                return m_j;
            }

            set
            {
                m_j = value;
            }
        }

        public double k
        {
            get
            {
                return m_k;
            }

            set
            {
                m_k = value;
            }
        }

        public double x
        {
            get
            {
                return m_i;
            }

            set
            {
                m_i = value;
            }
        }

        public double y
        {
            get
            {
                return m_j;
            }

            set
            {
                m_j = value;
            }
        }

        public double z
        {
            get
            {
                return m_k;
            }

            set
            {
                m_k = value;
            }
        }

        /// <summary>
        /// Treats both vectors as positions and returns the distance between their tips.
        /// </summary>
        public double DistanceTo(Vector3D oVector)
        {
            return Math.Sqrt(Math.Pow(oVector.i - i, 2.0d) + Math.Pow(oVector.j - j, 2.0d) + Math.Pow(oVector.k - k, 2.0d));
        }

        public clsLine3D AsLine3D()
        {
            return new clsLine3D(new clsPoint3D(0.0d, 0.0d, 0.0d), AsPoint3D());
        }

        public clsPoint3D AsPoint3D()
        {
            return new clsPoint3D(m_i, m_j, m_k);
        }

        public double Length()
        {
            // Takes the square root only of a positive sum; a zero sum, and also NaN components,
            // give a length of 0.
            double dValue = m_i * m_i + m_j * m_j + m_k * m_k;
            if(dValue > 0.0d)
            {
                dValue = Math.Sqrt(dValue);
                return dValue;
            }
            else
            {
                return 0.0d;
            }
        }

        public void Normalize()
        {
            double dLength = Length();
            // Leaves a zero vector as it is instead of dividing by zero.
            if(dLength > 0.0d)
            {
                m_i = m_i / dLength;
                m_j = m_j / dLength;
                m_k = m_k / dLength;
            }
        }

        public Vector3D Normal()
        {
            double dLength = Length();
            var oOutput = new Vector3D();
            if(dLength > 0.0d)
            {
                oOutput.m_i = m_i / dLength;
                oOutput.m_j = m_j / dLength;
                oOutput.m_k = m_k / dLength;
            }

            return oOutput;
        }

        public Vector3D OppositeVector()
        {
            return new Vector3D(-m_i, -m_j, -m_k, false);
        }

        public double Dot(Vector3D oVector)
        {
            return oVector.m_i * m_i + oVector.m_j * m_j + oVector.m_k * m_k;
        }

        public Vector3D CrossProduct(Vector3D oVector)
        {
            // Right-handed cross product, so (1,0,0) × (0,1,0) = (0,0,1); the * operator for two
            // vectors computes the same result.
            return new Vector3D(m_j * oVector.m_k - m_k * oVector.m_j, m_k * oVector.m_i - m_i * oVector.m_k, m_i * oVector.m_j - m_j * oVector.m_i);
        }

        public bool isParallelWith(Vector3D oVector)
        {
            // Tests the cross product's length for exact zero, so a zero vector counts as parallel
            // to any vector.
            if(CrossProduct(oVector).Length() == 0.0d)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public clsPoint3D ToPoint3D()
        {
            return new clsPoint3D(m_i, m_j, m_k);
        }

        public double AngleTo(Vector3D oVector)
        {
            double dCosAngle = Dot(oVector) / (Length() * oVector.Length());
            if(dCosAngle > 1.0d)
            {
                return 0.0d;
            }
            else if(dCosAngle < -1.0d)
            {
                return Math.PI;
            }
            else
            {
                return Math.Acos(dCosAngle);
            }
        }

        /// <summary>
        /// Returns the angle of oVector in [0, 2π), measured in the plane perpendicular to
        /// oRelativeToVector from the first axis of the frame built below.
        /// </summary>
        public double DirectionalAbsoluteAngleTo(Vector3D oVector, Vector3D oRelativeToVector)
        {
            // oXAxis is perpendicular to both the reference and this vector, oYAxis is
            // perpendicular to oXAxis and the reference, and oZAxis is the reference itself. If
            // this vector is parallel to the reference, the cross product is zero and Normal
            // returns a zero axis.
            Vector3D oXAxis = (oRelativeToVector * this).Normal();
            Vector3D oYAxis = (oXAxis * oRelativeToVector).Normal();
            Vector3D oZAxis = oRelativeToVector.Normal();
            var oTransformationMatrix = new clsMatrix3D(new clsPoint3D(0.0d, 0.0d, 0.0d), oYAxis, oXAxis, oZAxis);
            // Multiplying by the inverse expresses oVector in the frame given to clsMatrix3D; only
            // i and j are kept, which drops the component along the reference.
            Vector3D oVectorInNewCoordinates = oTransformationMatrix.GetInverse() * oVector;
            var oVectActual = new Vector2D(oVectorInNewCoordinates.i, oVectorInNewCoordinates.j);
            var oVectOrigin = new Vector2D(1.0d, 0.0d);
            double dAngle = oVectOrigin.AngleTo(oVectActual);
            // Acos gives only 0 to π, so a negative j maps the angle to 2π minus it; for example,
            // π/2 below the axis becomes 3π/2.
            if(oVectActual.j < 0.0d)
            {
                dAngle = Math.PI + (Math.PI - dAngle);
            }

            return dAngle;
        }

        public static Vector3D operator *(Vector3D oVector1, Vector3D oVector2)
        {
            return new Vector3D()
            {
                m_i = oVector1.m_j * oVector2.m_k - oVector1.m_k * oVector2.m_j,
                m_j = -oVector1.m_i * oVector2.m_k + oVector1.m_k * oVector2.m_i,
                m_k = oVector1.m_i * oVector2.m_j - oVector1.m_j * oVector2.m_i
            };
        }

        public static Vector3D operator *(Vector3D oVector, double dMultiPlier)
        {
            return new Vector3D()
            {
                m_i = oVector.m_i * dMultiPlier,
                m_j = oVector.m_j * dMultiPlier,
                m_k = oVector.m_k * dMultiPlier
            };
        }

        public static Vector3D operator *(double dValue, Vector3D oVector)
        {
            return new Vector3D(oVector.m_i * dValue, oVector.m_j * dValue, oVector.m_k * dValue);
        }

        /// <summary>
        /// Moves a clsPoint3D by the vector into a new point; a Point3D operand picks the next,
        /// more specific overload and stays a Point3D.
        /// </summary>
        public static clsPoint3D operator +(clsPoint3D oPoint, Vector3D oVector)
        {
            return new clsPoint3D(oPoint.m_x + oVector.m_i, oPoint.m_y + oVector.m_j, oPoint.m_z + oVector.m_k);
        }

        public static Point3D operator +(Point3D oPoint, Vector3D oVector)
        {
            return new Point3D(oPoint.m_x + oVector.m_i, oPoint.m_y + oVector.m_j, oPoint.m_z + oVector.m_k);
        }

        public static Vector3D operator +(Vector3D oVector1, Vector3D oVector2)
        {
            return new Vector3D(oVector1.m_i + oVector2.m_i, oVector1.m_j + oVector2.m_j, oVector1.m_k + oVector2.m_k);
        }

        public static Vector3D operator -(Vector3D oVector1, Vector3D oVector2)
        {
            return new Vector3D(oVector1.m_i - oVector2.m_i, oVector1.m_j - oVector2.m_j, oVector1.m_k - oVector2.m_k);
        }

        public static Vector3D operator -(Vector3D oVector)
        {
            return new Vector3D(-oVector.m_i, -oVector.m_j, -oVector.m_k);
        }

        /// <summary>
        /// Lets any clsPoint3D, including Point3D, be used where a Vector3D is expected; the
        /// coordinates are copied into a new vector.
        /// </summary>
        public static implicit operator Vector3D(clsPoint3D oPoint)
        {
            return new Vector3D(oPoint.m_x, oPoint.m_y, oPoint.m_z);
        }

        /// <summary>
        /// Returns a new Vector3D with the same components, typed as object, so callers must cast
        /// the result.
        /// </summary>
        public object Clone()
        {
            return new Vector3D(m_i, m_j, m_k);
        }
    }
}
