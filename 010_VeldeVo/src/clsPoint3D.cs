using System;
using System.Linq;
using VeldeVo;

namespace VeldeVo
{
    /// <summary>
    /// 3D Punkt.
    /// </summary>
    public class clsPoint3D
    {
        /// <summary>
        /// Fields are public and read directly by the operators and other classes, so the x/y/z
        /// properties are only a second way to reach the same storage.
        /// </summary>
        public double m_x;
        public double m_y;
        public double m_z;

        /// <summary>
        /// Leaves all three coordinates at 0.
        /// </summary>
        public clsPoint3D()
        {

        }

        public clsPoint3D(double dx, double dy, double dz)
        {
            this.m_x = dx;
            this.m_y = dy;
            this.m_z = dz;
        }

        public double x
        {
            get
            {
                return this.m_x;
            }
            set
            {
                this.m_x = value;
            }
        }

        public double y
        {
            get
            {
                return this.m_y;
            }
            set
            {
                this.m_y = value;
            }
        }

        public double z
        {
            get
            {
                return this.m_z;
            }
            set
            {
                this.m_z = value;
            }
        }

        /// <summary>
        /// Konvertiert eine 3D-Punkt in einen 2D-Punkt, in dem der Z-Koordinate entfällt.
        /// </summary>
        public Point2D AsPoint2D()
        {
            // The Z value is dropped without checking it, so points at different heights can map
            // to the same 2D point.
            return new Point2D(this.m_x, this.m_y);
        }

        /// <summary>
        /// Konvertiert einen - in globale Koordinaten angegebenen - Punkt in lokale Koordinaten, 
        /// d.h. in Koordinaten bezogen auf ein vom Benutzer definiertes Koordinatensystem.
        /// <param name="oLocalCoordinateSystem">Local coordinate system to convert point from global to local coordinates</param>
        /// </summary>
        public clsPoint3D ToLocalCoordinateSystem(clsMatrix3D oLocalCoordinateSystem)
        {
            // The point is multiplied by the inverse of the system matrix. The matrix must be
            // invertible for this conversion to work.
            return oLocalCoordinateSystem.GetInverse() * this;
        }

        /// <summary>
        /// Convert a local point to global coordinates.
        /// </summary>
        public clsPoint3D FromLocalCoordinateSystem(clsMatrix3D oLocalCoordinateSystem)
        {
            // Counterpart of ToLocalCoordinateSystem: the same matrix without inversion maps local
            // back to global.
            return oLocalCoordinateSystem * this;
        }


        /// <summary>
        /// Compare two <c>clsPoint3D</c> for identity.
        /// </summary>
        /// <param name="oPoint1">The first <c>clsPoint3D</c> to be compare to the second <c>clsPoint3D</c>.</param>
        /// <param name="oPoint2">The 2nd <c>clsPoint3D</c> to be compared to the first <c>clsPoint3D</c>.</param>
        /// <returns>True if the compared <c>clsPoint3D</c> are identical, otherwise false.</returns>
        public static bool operator ==(clsPoint3D oPoint1, clsPoint3D oPoint2)
        {
            // Equality is per coordinate within dIsEqualTolerance (1e-9), not exact; null equals
            // only null. This tolerance is not transitive: a==b and b==c do not imply a==c.
            if (ReferenceEquals(oPoint1, oPoint2))
            {
                return true;
            }
            if ((object)oPoint1 == null || (object)oPoint2 == null)
            {
                return false;
            }
            if (!clsAccuracy.IsEqual(oPoint1.m_x, oPoint2.m_x, clsPoint3D.dIsEqualTolerance))
            {
                return false;
            }
            if (!clsAccuracy.IsEqual(oPoint1.m_y, oPoint2.m_y, clsPoint3D.dIsEqualTolerance))
            {
                return false;
            }
            if (!clsAccuracy.IsEqual(oPoint1.m_z, oPoint2.m_z, clsPoint3D.dIsEqualTolerance))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compare two <c>clsPoint3D</c> for non-identity.
        /// </summary>
        /// <param name="oPoint1">The first <c>clsPoint3D</c> to be compare to the second <c>clsPoint3D</c>.</param>
        /// <param name="oPoint2">The 2nd <c>clsPoint3D</c> to be compared to the first <c>clsPoint3D</c>.</param>
        /// <returns>True if the compared <c>clsPoint3D</c> not identical, otherwise false.</returns>
        public static bool operator !=(clsPoint3D oPoint1, clsPoint3D oPoint2)
        {
            // Must stay the exact negation of operator ==, with the same tolerance and coordinate
            // order.
            if (ReferenceEquals(oPoint1, oPoint2))
            {
                return false;
            }
            if ((object)oPoint1 == null || (object)oPoint2 == null)
            {
                return true;
            }
            if (!clsAccuracy.IsEqual(oPoint1.m_x, oPoint2.m_x, clsPoint3D.dIsEqualTolerance))
            {
                return true;
            }
            if (!clsAccuracy.IsEqual(oPoint1.m_y, oPoint2.m_y, clsPoint3D.dIsEqualTolerance))
            {
                return true;
            }
            if (!clsAccuracy.IsEqual(oPoint1.m_z, oPoint2.m_z, clsPoint3D.dIsEqualTolerance))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Negate a <c>clsPoint3D</c>.
        /// </summary>
        /// <param name="oPoint">A <c>clsPoint3D</c> to be negated.</param>
        /// <returns>Negated <c>clsPoint3D</c>.</returns>
        public static clsPoint3D operator -(clsPoint3D oPoint)
        {
            return new clsPoint3D(-oPoint.m_x, -oPoint.m_y, -oPoint.m_z);
        }

        /// <summary>
        /// Find a vector between two <c>clsPoint3D</c>.
        /// </summary>
        /// <param name="oPoint1">A <c>clsPoint3D</c> two substract from.</param>
        /// <param name="oPoint2">The <c>clsPoint3D</c> to be substracted from the first <c>clsPoint3D</c>.</param>
        /// <returns>The <c>Vector3D</c> defining the distance from the first <c>clsPoint3D</c> to the second <c>clsPoint3D</c> in terms of 3D difference and direction.</returns>
        public static Vector3D operator -(clsPoint3D oPoint1, clsPoint3D oPoint2)
        {
            // The result is the vector from oPoint2 to oPoint1. For example, (5,2,0) - (1,1,0) =
            // (4,1,0).
            return new Vector3D(oPoint1.m_x - oPoint2.m_x, oPoint1.m_y - oPoint2.m_y, oPoint1.m_z - oPoint2.m_z);
        }

        /// <summary>
        /// Addition of two <c>clsPoint3D</c>.
        /// </summary>
        /// <param name="oPoint1">First <c>clsPoint3D</c>.</param>
        /// <param name="oPoint2">Second <c>clsPoint3D</c>.</param>
        /// <returns>Sum of the two <c>clsPoint3D</c> as a <c>clsPoint3D</c>.</returns>
        public static clsPoint3D operator +(clsPoint3D oPoint1, clsPoint3D oPoint2)
        {
            return new clsPoint3D(oPoint1.m_x + oPoint2.m_x, oPoint1.m_y + oPoint2.m_y, oPoint1.m_z + oPoint2.m_z);
        }

        /// <summary>
        /// Dividing a <c>clsPoint3D</c> by a given number.
        /// </summary>
        /// <param name="oPoint">First <c>clsPoint3D</c>.</param>
        /// <param name="dDenominator">Number to divide by.</param>
        /// <returns>The quotien of the division as a <c>clsPoint3D</c>.</returns>
        public static clsPoint3D operator /(clsPoint3D oPoint, double dDenominator)
        {
            // Dividing by 0 yields infinities or NaN rather than an exception, because the
            // arithmetic is double.
            return new clsPoint3D(oPoint.m_x / dDenominator, oPoint.m_y / dDenominator, oPoint.m_z / dDenominator);
        }

        /// <summary>
        /// Dividing a <c>clsPoint3D</c> by a given number.
        /// </summary>
        /// <param name="oPoint">First <c>clsPoint3D</c>.</param>
        /// <param name="nDenominator">Number to divide by.</param>
        /// <returns>The quotien of the division as a <c>clsPoint3D</c>.</returns>
        public static clsPoint3D operator /(clsPoint3D oPoint, int nDenominator)
        {
            // The int is promoted to double, so (1,1,1)/2 gives (0.5,0.5,0.5), not integer
            // division.
            return new clsPoint3D(oPoint.m_x / nDenominator, oPoint.m_y / nDenominator, oPoint.m_z / nDenominator);
        }

        /// <summary>
        /// Konvertiert eine <c>Vector3D</c> in einen <c>clsPoint3D</c>.
        /// </summary>
        /// <param name="oVector">The <c>Vector3D</c> to be converted.</param>
        /// <returns>The converted 3D-vector as a <c>clsPoint3D</c>.</returns>
        public static implicit operator clsPoint3D(Vector3D oVector)
        {
            return new clsPoint3D(oVector.m_i, oVector.m_j, oVector.m_k);
        }

        /// <summary>
        /// Konvertiert einen <c>clsPoint3D</c> in eine <c>Vector3D</c>.
        /// </summary>
        /// <returns>The converted vector as a <c>Vector3D</c>.</returns>
        public Vector3D AsVector3D()
        {
            return new Vector3D(this.m_x, this.m_y, this.m_z);
        }

        /// <summary>
        /// Gibt die Entfernung von diesem Punkt zu einem anderen 3D-Punkt entlang den Koordinatenachsen an.
        /// </summary>
        public double DistanceTo(clsPoint3D oPoint)
        {
            // Straight-line Euclidean distance. For example, (0,0,0) to (3,4,0) gives 5.
            return Math.Sqrt(Math.Pow(oPoint.m_x - this.m_x, 2) + Math.Pow(oPoint.m_y - this.m_y, 2) + Math.Pow(oPoint.m_z - this.m_z, 2));
        }

        /// <summary>
        /// Gibt die Entfernung von diesem Punkt im Raum zu der als "clsLine3D" angegebenen Geraden zurück.
        /// Falls der berechnete Punkt außerhalb des als Gerade angegebenen Vectors liegt, so wird die Entfernung von 
        /// diesem Punkt im Raum zu dem nächstgelegenen Endpunkt des "clsLine3D" zurückgegeben.
        /// </summary>
        public double DistanceTo(clsLine3D oLine)
        {
            // Distance to the segment, not the infinite line. The projection of the start-to-point
            // vector onto the direction decides whether the start point, the end point or the
            // perpendicular foot is nearest.
            Vector3D oDirection = oLine.GetDirectionVector();
            Vector3D oDeltaVector = new Vector3D(this.m_x - oLine.StartPoint.m_x, this.m_y - oLine.StartPoint.m_y, this.m_z - oLine.StartPoint.m_z);
            double dProjLength = clsAnalyticGeometry.VectorProjectionLengthOnVector(oDeltaVector, oDirection);
            //Wenn der Projektionslänge kleiner als 0 ist, liegt der Projektionspunkt hinter dem Startpunkt der Geraden.
            //In diesem Falle wird die Entfernung zum Startpunkt berechnet und zurückgegeben.
            if (dProjLength < 0)
            {
                return Math.Sqrt(Math.Pow(this.m_x - oLine.StartPoint.m_x, 2) + Math.Pow(this.m_y - oLine.StartPoint.m_y, 2) + Math.Pow(this.m_z - oLine.StartPoint.m_z, 2));
            }

            //Wenn der Projektionslänge größer als die Länge des Vectors ist, liegt der Projektionspunkt hinter dem Endpunkt der Geraden.
            //In diesem Falle wird die Entfernung zum Endpunkt berechnet und zurückgegeben.
            if (dProjLength > oLine.Length())
            {
                return Math.Sqrt(Math.Pow(this.m_x - oLine.EndPoint.m_x, 2) + Math.Pow(this.m_y - oLine.EndPoint.m_y, 2) + Math.Pow(this.m_z - oLine.EndPoint.m_z, 2));
            }

            // Pythagoras: the perpendicular distance is sqrt(|delta|² - proj²). Math.Abs keeps
            // rounding from producing a tiny negative under the root when the point lies on the
            // line. Example: line (0,0,0)-(10,0,0), point (5,3,0): proj 5, |delta|²=34, result
            // sqrt(34-25)=3. For point (13,4,0), proj 13 > 10, so the distance to the end point
            // (10,0,0) is returned, which is 5.
            return Math.Sqrt(Math.Abs(Math.Pow(oDeltaVector.Length(), 2) - Math.Pow(dProjLength, 2)));
        }

        /// <summary>
        /// Gibt die Entfernung und die Richtung von diesem Punkt im Raum zu der als "clsPlane3D" angegebenen Ebene.
        /// </summary>
        public double signedDistanceTo(clsPlane3D oPlane)
        {
            // The sign convention comes entirely from clsPlane3D.signedDistanceFrom.
            return oPlane.signedDistanceFrom(this);
        }

        /// <summary>
        /// Gibt den Projektionspunkt dieses Punktes am als "clsPlane3D" angegebenen Ebene.
        /// </summary>
        public clsPoint3D projectedTo(clsPlane3D oPlane)
        {
            // The point is moved along the plane normal, scaled by the signed distance. The result
            // lands on the plane only if that normal has unit length and the sign matches the
            // distance convention.
            double dDistance = this.signedDistanceTo(oPlane);
            Vector3D oPlaneNormal = oPlane.Normal();
            Vector3D oDirection = oPlaneNormal * dDistance;
            return this + oDirection;
        }

        /// <summary>
        /// Convert the <c>clsPoint3D</c> value to its string equivalent.
        /// </summary>
        /// <returns>String equivalent of the <c>clsPoint3D</c> value.</returns>
        public override string ToString()
        {
            // Always three decimals. Commas are replaced by dots so the text is the same under
            // cultures that use a decimal comma, e.g. 1.23456 gives "x=1.235".
            return "x=" + String.Format("{0:0.000}", this.m_x).Replace(',', '.') + ", y=" + String.Format("{0:0.000}", this.m_y).Replace(',', '.') + ", z=" + String.Format("{0:0.000}", this.m_z).Replace(',', '.');
        }

        /// <summary>
        /// Determines whether the specified Object is equal to current Object. (Inherits from Object)
        /// </summary>
        public override bool Equals(object obj)
        {
            // Equals and GetHashCode stay reference-based. Two points that are == within tolerance
            // are therefore still different keys in hash-based collections.
            return base.Equals(obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. GetHashCode() is suitable for
        /// use in hashing algorithms and data structures like a hash table. (Inherits
        /// from Object)
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        //Toleranz beim Vergleichen von "clsPoint3D"
        private const double dIsEqualTolerance = 0.000000001;
    }
}
