// To use classical System.Drawing rather than WPF System.Windows.Media
using System.Drawing;

namespace VeldeVo
{
    /// <summary>
    /// Represents a 3D Plane by a point and normal vector
    /// </summary>
    public class clsPlane3D
    {
        // Normal vector to the plane
        private Vector3D p_oVectoNormal;
        /// <summary>
        /// Plane constant so that the plane is every X with normal·X == p_D, using the normal as
        /// stored after Initialize.
        /// </summary>
        private double p_D;
        private clsPoint3D p_oPointOnPlane;

        /// <summary>
        /// Constructors 3 vectors (one point + 2 directions)
        /// </summary>
        /// <param name="oOrigin">Origine</param>
        /// <param name="oXaxis">Axes X</param>
        /// <param name="oPointOnYaxis">Direction Y</param>
        public clsPlane3D(Vector3D oOrigin, Vector3D oXaxis, Vector3D oPointOnYaxis)
        {
            Vector3D oVectNormal = oXaxis * oPointOnYaxis;
            Initialize((clsPoint3D)oOrigin, oVectNormal);
        }

        /// <summary>
        /// Constructors point and normal vector
        /// </summary>
        /// <param name="oPoint">Origin</param>
        /// <param name="oVectNormal">Normal vector</param>
        public clsPlane3D(clsPoint3D oPoint, Vector3D oVectNormal)
        {
            Initialize(oPoint, oVectNormal);
        }

        /// <summary>
        /// Clas Initialization
        /// </summary>
        /// <param name="oPoint">Point</param>
        /// <param name="oVectNormal">Normal vector </param>
        private void Initialize(clsPoint3D oPoint, Vector3D oVectNormal)
        {
            // The normal is replaced by its Normal() before p_D is computed, so p_D and
            // signedDistanceFrom are both taken against that stored normal.
            p_oVectoNormal = oVectNormal.Normal();
            p_D = (p_oVectoNormal.i * oPoint.x) + (p_oVectoNormal.j * oPoint.y) + (p_oVectoNormal.k * oPoint.z);
            p_oPointOnPlane = oPoint;
        }

        // Is parallel
        public bool isParallelTo(clsPlane3D oPlane)
        {
            // Opposite-facing normals also give a zero cross product, so they count as parallel
            // too. The test is an exact zero with no tolerance.
            if ((oPlane.p_oVectoNormal.CrossProduct(p_oVectoNormal)).Length() == 0) { return true; }
            return false;
        }

        // Intersection
        public clsLine3D interSectionWith(clsPlane3D oPlane, double u1 = 0, double u2 = 1)
        {
            Vector3D n1xn2;
            Vector3D ar1;
            Vector3D ar2;
            double d1;
            double d2;
            double n1n1;
            double n1n2;
            double n2n1;
            double n2n2;
            double determinant;
            double c1;
            double c2;
            Vector3D p; Vector3D v;
            n1xn2 = (p_oVectoNormal).CrossProduct(oPlane.p_oVectoNormal);

            ar1 = p_oVectoNormal;
            ar2 = oPlane.p_oVectoNormal;
            d1 = p_D;
            d2 = oPlane.p_D;

            n1n1 = ar1.Dot(ar1);
            n1n2 = ar1.Dot(ar2);
            n2n1 = ar2.Dot(ar1);
            n2n2 = ar2.Dot(ar2);

            // For parallel planes the determinant is zero, so c1 and c2 come out infinite or NaN;
            // check isParallelTo first.
            determinant = n1n1 * n2n2 - n1n2 * n2n1;
            c1 = (d1 * n2n2 - d2 * n1n2) / determinant;
            c2 = (d2 * n1n1 - d1 * n1n2) / determinant;

            // c1*n1 + c2*n2 lies on both planes. The line runs along n1 x n2, and u1 and u2 pick
            // its two returned points.
            p = c1 * ar1 + c2 * ar2 + u1 * (n1xn2);
            v = c1 * ar1 + c2 * ar2 + u2 * (n1xn2);

            return new clsLine3D(new clsPoint3D(p.i, p.j, p.k), new clsPoint3D(v.i, v.j, v.k));
        }

        /// <summary>
        /// Returns the coefficients of the plane equation
        /// </summary>
        private double A() { return p_oVectoNormal.i; }
        private double B() { return p_oVectoNormal.j; }
        private double C() { return p_oVectoNormal.k; }
        private double D() { return p_D; }

        /// <summary>
        /// Returns the (normalized) normal of this plane
        /// </summary>
        public Vector3D Normal() { return p_oVectoNormal; }

        /// <summary>
        /// Plane signed distance from point
        /// </summary>
        public double signedDistanceFrom(clsPoint3D oPoint)
        {
            // Equals D - normal·point, so it is positive on the side the normal points away from.
            // With normal (0,0,1) through (0,0,2), the point (0,0,5) gives -3.
            return (-A() * oPoint.x - B() * oPoint.y - C() * oPoint.z + D());
        }

        /// <summary>
        /// Intersection de la droite Line2 avec le plan courant
        /// </summary>
        /// <param name="oLine">Segment de droite sur lequel rechercher l'intersection</param>
        /// <returns>Point d'intersection de la droite avec le plan</returns>
        public clsPoint3D getIntersectionWithRay(clsLine3D oLine)
        {
            double distanceDebut = signedDistanceFrom(oLine.getStartPoint());
            double distanceFin = signedDistanceFrom(oLine.getEndPoint());
            clsPoint3D pPreviousPos = oLine.getStartPoint();
            clsPoint3D pNextPos = oLine.getEndPoint();
            // t = d0/(d0-d1); d0=2, d1=-2 gives t=0.5, the midpoint. t is not clamped, so the
            // result can lie beyond the segment, and equal end distances divide by zero.
            double x = pPreviousPos.x + (pNextPos.x - pPreviousPos.x) * (distanceDebut / (distanceDebut - distanceFin));
            double y = pPreviousPos.y + (pNextPos.y - pPreviousPos.y) * (distanceDebut / (distanceDebut - distanceFin));
            double z = pPreviousPos.z + (pNextPos.z - pPreviousPos.z) * (distanceDebut / (distanceDebut - distanceFin));
            return new clsPoint3D(x, y, z);
        }
    }
}
