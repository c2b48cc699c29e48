/*
 * Represents rigid 3D placements as 3x4 matrices: the first three columns hold the X, Y and Z axis
 * vectors of a local system and the last column holds its origin, with an implied fourth row of 0
 * 0 0 1 that is never stored. Builders (constructors, Identity, Translation, the axis rotations
 * and TransformationBy3Points) fill the array. The product operator chains matrices, GetInverse
 * undoes one, and the Transform methods and point/vector operators map coordinates. The
 * local/global conversions are built only from the inverse and the product. A smaller 3x3 class
 * carries rotation blocks without translation, and both classes expose their arrays publicly, so
 * callers may change entries directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using log4net;

namespace VeldeVo
{
    public class clsMatrix3D
    {
        // row column
        // the last column holds the translation vector elements
        public double[,] m_arrMatrix = new double[3, 4];
  
        /// <summary>
        /// Leaves every entry at 0.0, so the matrix maps every point to the origin until axes and
        /// translation are set; use Identity() when a neutral start is needed.
        /// </summary>
        public clsMatrix3D() { }
        /// <summary>
        /// Writes the translation into column 3 and the three vectors into columns 0, 1 and 2
        /// exactly as given; nothing is normalized or checked for orthogonality here.
        /// </summary>
        public clsMatrix3D(clsPoint3D oTranslation, Vector3D oXvector, Vector3D oYvector, Vector3D oZvector)
        {
            this.SetTranslation(oTranslation);
            this.SetXvector(oXvector);
            this.SetYvector(oYvector);
            this.SetZvector(oZvector);
        }
        /// <summary>
        /// Same as the point overload; the translation vector is first converted with AsPoint3D and
        /// then stored in column 3.
        /// </summary>
        public clsMatrix3D(Vector3D oTranslation, Vector3D oXvector, Vector3D oYvector, Vector3D oZvector)
        {
            this.SetTranslation(oTranslation.AsPoint3D());
            this.SetXvector(oXvector);
            this.SetYvector(oYvector);
            this.SetZvector(oZvector);
        }
        /// <summary>
        /// The Mrc properties read and write m_arrMatrix[r, c] directly, with r the row and c the
        /// column; M03, M13 and M23 are the translation entries.
        /// </summary>
        public double M00
        {
            get
            {
                return this.m_arrMatrix[0, 0];
            }
            set
            {
                this.m_arrMatrix[0, 0] = value;
            }
        }

        public double M01
        {
            get
            {
                return this.m_arrMatrix[0, 1];
            }
            set
            {
                this.m_arrMatrix[0, 1] = value;
            }
        }

        public double M02
        {
            get
            {
                return this.m_arrMatrix[0, 2];
            }
            set
            {
                this.m_arrMatrix[0, 2] = value;
            }
        }
        public double M03
        {
            get
            {
                return this.m_arrMatrix[0, 3];
            }
            set
            {
                this.m_arrMatrix[0, 3] = value;
            }
        }
        public double M10
        {
            get
            {
                return this.m_arrMatrix[1, 0];
            }
            set
            {
                this.m_arrMatrix[1, 0] = value;
            }
        }

        public double M11
        {
            get
            {
                return this.m_arrMatrix[1, 1];
            }
            set
            {
                this.m_arrMatrix[1, 1] = value;
            }
        }
        public double M12
        {
            get
            {
                return this.m_arrMatrix[1, 2];
            }
            set
            {
                this.m_arrMatrix[1, 2] = value;
            }
        }
        public double M13
        {
            get
            {
                return this.m_arrMatrix[1, 3];
            }
            set
            {
                this.m_arrMatrix[1, 3] = value;
            }
        }
        public double M20
        {
            get
            {
                return this.m_arrMatrix[2, 0];
            }
            set
            {
                this.m_arrMatrix[2, 0]=value;
            }
        }
        public double M21
        {
            get
            {
                return this.m_arrMatrix[2, 1];
            }
            set
            {
                this.m_arrMatrix[2, 1] = value;
            }
        }
        public double M22
        {
            get
            {
                return this.m_arrMatrix[2, 2];
            }
            set
            {
                this.m_arrMatrix[2, 2] = value;
            }
        }
        public double M23
        {
            get
            {
                return this.m_arrMatrix[2, 3];
            }
            set
            {
                this.m_arrMatrix[2, 3] = value;
            }
        }

 
        public void OrthoNormalize()
        {
        }

        /// <summary>
        /// Loops over all 3x4 entries; the column index reaches 3 but the row index stops at 2, so
        /// r == c never holds in column 3 and the translation is always zero. The result has 1 at
        /// [0,0], [1,1] and [2,2].
        /// </summary>
        public static clsMatrix3D Identity()
        {
            clsMatrix3D oIdentity = new clsMatrix3D();
            //identity matrix is 1 at diagonal elements, 0 at non-diagonal elements.
            for (int r = 0; r <= 2; r++)
            {
                for (int c = 0; c <= 3; c++)
                {
                    if (r == c)
                    {
                        oIdentity.m_arrMatrix[r, c] = 1;
                    }
                    else
                    {
                        oIdentity.m_arrMatrix[r, c] = 0;
                    }
                }
            }
            return oIdentity;
        }
 

        /// <summary>
        /// Starts from the identity so the axes are unit vectors and only column 3 carries the
        /// point; for example (2, 3, 4) maps point (1, 1, 1) to (3, 4, 5).
        /// </summary>
        public static clsMatrix3D Translation(clsPoint3D oPoint)
        {
            clsMatrix3D oMatrix = new clsMatrix3D();
            oMatrix = clsMatrix3D.Identity();
            oMatrix.SetTranslation(oPoint);
            return oMatrix;
        }
        public static clsMatrix3D Translation(Vector3D oVector)
        {
            return clsMatrix3D.Translation(oVector.AsPoint3D());
        }

        #region move from one coordinate system to another
        /// <summary>
        /// transformation matrix from global to local coordinate
        /// </summary>
        /// <param name="oLocalCoordinateSystem"></param>
        /// <returns></returns>
        public clsMatrix3D ToLocalCoordinateSystem(clsMatrix3D oLocalCoordinateSystem)
        {
            clsMatrix3D oLocalMatrix = oLocalCoordinateSystem.GetInverse() * this;
            return oLocalMatrix;
        }
       /// <summary>
       /// transformation matrix from local to global
       /// </summary>
       /// <param name="oLocalCoordinateSystem"></param>
       /// <returns></returns>
        public clsMatrix3D FromLocalCoordinateSystem(clsMatrix3D oLocalCoordinateSystem)
        {
            clsMatrix3D oGlobalMatrix = oLocalCoordinateSystem * this;
            return oGlobalMatrix;
        }
        #endregion
 
        

        #region get/set vectors and points
        /// <summary>
        /// Writes one entry with no checks of its own; rows must be 0..2 and columns 0..3, or the
        /// array access throws IndexOutOfRangeException.
        /// </summary>
        public void SetItem(int nRow, int nColumn, double dValue)
        {
            this.m_arrMatrix[nRow, nColumn] = dValue;
        }

        public double GetItem(int nRow, int nColumn)
        {
            return this.m_arrMatrix[nRow, nColumn];
        }

        /// <summary>
        /// Reads values stored in rows 0,1,2 at column 0
        /// </summary>
        /// <returns></returns>
        public Vector3D GetXvector()
        {
            return new Vector3D(this.m_arrMatrix[0, 0], this.m_arrMatrix[1, 0], this.m_arrMatrix[2, 0]);
        }
        public void SetXvector(Vector3D oVector)
        {
            this.m_arrMatrix[0, 0] = oVector.i;
            this.m_arrMatrix[1, 0] = oVector.j;
            this.m_arrMatrix[2, 0] = oVector.k;
        }
        /// <summary>
        /// Reads values from rows 0,1,2 at column 1, the second column from left
        /// </summary>
        /// <returns></returns>
        public Vector3D GetYvector()
        {
            return new Vector3D(this.m_arrMatrix[0, 1], this.m_arrMatrix[1, 1], this.m_arrMatrix[2, 1]);
        }
        public void SetYvector(Vector3D oVector)
        {
            this.m_arrMatrix[0, 1] = oVector.i;
            this.m_arrMatrix[1, 1] = oVector.j;
            this.m_arrMatrix[2, 1] = oVector.k;
        }
        /// <summary>
        /// Reads values from rows 0,1,2 at column 2, the third column from left
        /// </summary>
        /// <returns></returns>
        public Vector3D GetZvector()
        {
            return new Vector3D(this.m_arrMatrix[0, 2], this.m_arrMatrix[1, 2], this.m_arrMatrix[2, 2]);
        }
        public void SetZvector(Vector3D oVector)
        {
            this.m_arrMatrix[0, 2] = oVector.i;
            this.m_arrMatrix[1, 2] = oVector.j;
            this.m_arrMatrix[2, 2] = oVector.k;
        }
        public clsPoint3D GetTranslation()
        {
            return new clsPoint3D(this.m_arrMatrix[0, 3], this.m_arrMatrix[1, 3], this.m_arrMatrix[2, 3]);
        }
       #endregion
 
        #region get/set matrics
        /// <summary>
        /// Copies the upper-left 3x3 block into a new clsMatrix3x3; the translation column is
        /// dropped and later edits to either matrix do not affect the other.
        /// </summary>
        public clsMatrix3x3 GetRotationMatrix()
        {
            clsMatrix3x3 oMatrix = new clsMatrix3x3();
            oMatrix[0, 0] = this.m_arrMatrix[0, 0]; oMatrix[0, 1] = this.m_arrMatrix[0, 1]; oMatrix[0, 2] = this.m_arrMatrix[0, 2];
            oMatrix[1, 0] = this.m_arrMatrix[1, 0]; oMatrix[1, 1] = this.m_arrMatrix[1, 1]; oMatrix[1, 2] = this.m_arrMatrix[1, 2];
            oMatrix[2, 0] = this.m_arrMatrix[2, 0]; oMatrix[2, 1] = this.m_arrMatrix[2, 1]; oMatrix[2, 2] = this.m_arrMatrix[2, 2];
            return oMatrix;
        }
        /// <summary>
        /// Overwrites only the 3x3 axis block; the translation in column 3 stays unchanged.
        /// </summary>
        public void SetRotationMatrix(clsMatrix3x3 oMatrix)
        {
            this.m_arrMatrix[0, 0] = oMatrix[0, 0]; this.m_arrMatrix[0, 1] = oMatrix[0, 1]; this.m_arrMatrix[0, 2] = oMatrix[0, 2];
            this.m_arrMatrix[1, 0] = oMatrix[1, 0]; this.m_arrMatrix[1, 1] = oMatrix[1, 1]; this.m_arrMatrix[1, 2] = oMatrix[1, 2];
            this.m_arrMatrix[2, 0] = oMatrix[2, 0]; this.m_arrMatrix[2, 1] = oMatrix[2, 1]; this.m_arrMatrix[2, 2] = oMatrix[2, 2];
        }

        #endregion
 
        #region invert matrix

        /// <summary>
        /// Inverts a rigid transform as [R | t] -&gt; [R^T | -R^T t], which is valid only when the
        /// three axis columns are orthonormal; scaled or skewed axes give a wrong result. Example:
        /// axes X=(0,1,0), Y=(-1,0,0), Z=(0,0,1) with t=(5,0,0) map local (1,0,0) to (5,1,0); the
        /// inverse has translation (0,5,0) and maps (5,1,0) back to (1,0,0).
        /// </summary>
        public clsMatrix3D GetInverse()
        {
            clsMatrix3D oResult = new clsMatrix3D();
 
            oResult.m_arrMatrix[0, 0] = this.m_arrMatrix[0, 0];
            oResult.m_arrMatrix[0, 1] = this.m_arrMatrix[1, 0];
            oResult.m_arrMatrix[0, 2] = this.m_arrMatrix[2, 0];
            oResult.m_arrMatrix[1, 0] = this.m_arrMatrix[0, 1];
            oResult.m_arrMatrix[1, 1] = this.m_arrMatrix[1, 1];
            oResult.m_arrMatrix[1, 2] = this.m_arrMatrix[2, 1];
            oResult.m_arrMatrix[2, 0] = this.m_arrMatrix[0, 2];
            oResult.m_arrMatrix[2, 1] = this.m_arrMatrix[1, 2];
            oResult.m_arrMatrix[2, 2] = this.m_arrMatrix[2, 2];

            // Each new translation entry is minus the dot product of a transposed row with the old
            // translation, so the rows of oResult written above must be filled first.
            oResult.m_arrMatrix[0, 3] = -(oResult.m_arrMatrix[0, 0] * this.m_arrMatrix[0, 3] +
                     oResult.m_arrMatrix[0, 1] * this.m_arrMatrix[1, 3] +
                     oResult.m_arrMatrix[0, 2] * this.m_arrMatrix[2, 3]);
            oResult.m_arrMatrix[1, 3] = -(oResult.m_arrMatrix[1, 0] * this.m_arrMatrix[0, 3] +
                     oResult.m_arrMatrix[1, 1] * this.m_arrMatrix[1, 3] +
                     oResult.m_arrMatrix[1, 2] * this.m_arrMatrix[2, 3]);
            oResult.m_arrMatrix[2, 3] = -(oResult.m_arrMatrix[2, 0] * this.m_arrMatrix[0, 3] + 
                     oResult.m_arrMatrix[2, 1] * this.m_arrMatrix[1, 3] + 
                     oResult.m_arrMatrix[2, 2] * this.m_arrMatrix[2, 3]);
 
            return oResult;
        }

        /// <summary>
        /// Same arithmetic as GetInverse but written back into this instance. The result is built
        /// in a separate matrix first, because writing in place would overwrite entries such as
        /// [0,1] before [1,0] reads them, and the translation step needs both the transposed block
        /// and the old translation at the same time.
        /// </summary>
        public void Invert()
        {
            clsMatrix3D oResult = new clsMatrix3D();
 
            oResult.m_arrMatrix[0, 0] = this.m_arrMatrix[0, 0];
            oResult.m_arrMatrix[0, 1] = this.m_arrMatrix[1, 0];
            oResult.m_arrMatrix[0, 2] = this.m_arrMatrix[2, 0];
            oResult.m_arrMatrix[1, 0] = this.m_arrMatrix[0, 1];
            oResult.m_arrMatrix[1, 1] = this.m_arrMatrix[1, 1];
            oResult.m_arrMatrix[1, 2] = this.m_arrMatrix[2, 1];
            oResult.m_arrMatrix[2, 0] = this.m_arrMatrix[0, 2];
            oResult.m_arrMatrix[2, 1] = this.m_arrMatrix[1, 2];
            oResult.m_arrMatrix[2, 2] = this.m_arrMatrix[2, 2];

            oResult.m_arrMatrix[0, 3] = -(oResult.m_arrMatrix[0, 0] * this.m_arrMatrix[0, 3] +
                     oResult.m_arrMatrix[0, 1] * this.m_arrMatrix[1, 3] +
                     oResult.m_arrMatrix[0, 2] * this.m_arrMatrix[2, 3]);
            oResult.m_arrMatrix[1, 3] = -(oResult.m_arrMatrix[1, 0] * this.m_arrMatrix[0, 3] +
                     oResult.m_arrMatrix[1, 1] * this.m_arrMatrix[1, 3] +
                     oResult.m_arrMatrix[1, 2] * this.m_arrMatrix[2, 3]);
            oResult.m_arrMatrix[2, 3] = -(oResult.m_arrMatrix[2, 0] * this.m_arrMatrix[0, 3] +
                     oResult.m_arrMatrix[2, 1] * this.m_arrMatrix[1, 3] +
                     oResult.m_arrMatrix[2, 2] * this.m_arrMatrix[2, 3]);

            // Copies all twelve entries back only after every one has been computed from the
            // original values.
            for (int r = 0; r <= 2; r++)
            {
                for (int c = 0; c <= 3; c++)
                {
                    this.m_arrMatrix[r, c] = oResult.m_arrMatrix[r, c];
                }
            }
        }




        #endregion
 
 

        // take out the vector of the translation part of the Matrix3D.
        public Vector3D GetTranslationVector()
        {
            // Same three values as GetTranslation, returned as a Vector3D instead of a clsPoint3D.
            return new Vector3D(this.m_arrMatrix[0, 3], this.m_arrMatrix[1, 3], this.m_arrMatrix[2, 3]);
        }
        public void SetTranslationVector(Vector3D oVector)
        {
            this.m_arrMatrix[0, 3] = oVector.i;
            this.m_arrMatrix[1, 3] = oVector.j;
            this.m_arrMatrix[2, 3] = oVector.k;
        }
        #region transformations of points
        // transform a 2D point to 3D with the z-coordinate assumed to be 0
        // then transform to global
        public clsPoint3D Transform(Point2D oPoint)
        {
            // Lifts the 2D point onto the local z = 0 plane before applying the full transform,
            // translation included.
            clsPoint3D oPoint3d=new clsPoint3D(oPoint.m_x,oPoint.m_y,0);
            return Transform(oPoint3d);
        }
        /// <summary>
        /// Maps each 2D point in order through the z = 0 lift and Transform(clsPoint3D); an empty
        /// list gives a new empty list, and the input list is not changed.
        /// </summary>
        public List<clsPoint3D> Transform(List<Point2D> pts)
        {
            List<clsPoint3D> result = new List<clsPoint3D>();
            foreach (Point2D pt in pts)
            {
                clsPoint3D point3d = new clsPoint3D(pt.m_x, pt.m_y, 0);
                clsPoint3D transpoint = this.Transform(point3d);
                result.Add(transpoint);
            }
            return result;

        }
        // converts local 3d to global 3d
        public clsPoint3D Transform(clsPoint3D oPoint3d)
        {
            // Treats the point as homogeneous with w = 1, which is why column 3 is added. Example:
            // with Identity axes and translation (2,3,4), local (1,0,0) becomes (3,3,4).
            clsPoint3D oResult = new clsPoint3D(0,0,0);
            // the last element of the vector is assumed to be 1
            oResult.m_x = oPoint3d.m_x * this.m_arrMatrix[0, 0] + oPoint3d.m_y * this.m_arrMatrix[0, 1] + oPoint3d.m_z * this.m_arrMatrix[0, 2] + 1 * this.m_arrMatrix[0, 3];
            oResult.m_y = oPoint3d.m_x * this.m_arrMatrix[1, 0] + oPoint3d.m_y * this.m_arrMatrix[1, 1] + oPoint3d.m_z * this.m_arrMatrix[1, 2] + 1 * this.m_arrMatrix[1, 3];
            oResult.m_z = oPoint3d.m_x * this.m_arrMatrix[2, 0] + oPoint3d.m_y * this.m_arrMatrix[2, 1] + oPoint3d.m_z * this.m_arrMatrix[2, 2] + 1 * this.m_arrMatrix[2, 3];
            return oResult;
        }

        // transform vector from local to global
        public Vector3D Transform(Vector3D oVector3d)
        {
            // Transforms the origin and the vector tip as points and subtracts them, so the
            // translation cancels and only the axis block acts on the vector. For a pure
            // Translation matrix every vector comes back unchanged.
            clsPoint3D oPoint_0 = new clsPoint3D(0, 0, 0);
            clsPoint3D oPoint_i = new clsPoint3D(oVector3d.m_i, oVector3d.m_j, oVector3d.m_k);
            clsPoint3D oPoint0_t = this.Transform(oPoint_0);
            return this.Transform(oPoint_i)-oPoint0_t;


        }

        #endregion
 
        /// <summary>
        /// Writes only column 3; the axis columns keep their current values, so on a new instance
        /// they stay zero.
        /// </summary>
        public void SetTranslation(clsPoint3D oPoint)
        {
            this.m_arrMatrix[0, 3] = oPoint.m_x;
            this.m_arrMatrix[1, 3] = oPoint.m_y;
            this.m_arrMatrix[2, 3] = oPoint.m_z;
        }
        /// <summary>
        /// Stores the vectors as given, in the same order as the constructor; despite the parameter
        /// names nothing normalizes them, and GetInverse needs them orthonormal.
        /// </summary>
        public void SetTransformation(clsPoint3D oTranslation, Vector3D oNormalizedXvector, Vector3D oNormalizedYvector, Vector3D oNormlaizedZvector)
        {
            this.SetTranslation(oTranslation);
            this.SetXvector(oNormalizedXvector);
            this.SetYvector(oNormalizedYvector);
            this.SetZvector(oNormlaizedZvector);
        }

        #region rotation matrices
        /// <summary>
        /// Angles are in radians, as Math.Sin and Math.Cos expect. The result turns about the X
        /// axis with no translation; for dAlfa = pi/2 the Y axis (0,1,0) goes to (0,0,1).
        /// </summary>
        public static clsMatrix3D RotationMatrixByX(double dAlfa)
        {
            clsMatrix3D oMatrix = new clsMatrix3D();
            double dSinAlfa = Math.Sin(dAlfa);
            double dCosAlfa = Math.Cos(dAlfa);

            oMatrix.m_arrMatrix[0, 0] = 1;
            oMatrix.m_arrMatrix[0, 1] = 0;
            oMatrix.m_arrMatrix[0, 2] = 0;
            oMatrix.m_arrMatrix[0, 3] = 0;

            oMatrix.m_arrMatrix[1, 0] = 0;
            oMatrix.m_arrMatrix[1, 1] = dCosAlfa;
            oMatrix.m_arrMatrix[1, 2] = -dSinAlfa;
            oMatrix.m_arrMatrix[1, 3] = 0;

            oMatrix.m_arrMatrix[2, 0] = 0;
            oMatrix.m_arrMatrix[2, 1] = dSinAlfa;
            oMatrix.m_arrMatrix[2, 2] = dCosAlfa;
            oMatrix.m_arrMatrix[2, 3] = 0;
            return oMatrix;
        }
        /// <summary>
        /// Rotation about Y with no translation; the sine signs are placed so that for dAlfa = pi/2
        /// the Z axis (0,0,1) goes to (1,0,0).
        /// </summary>
        public static clsMatrix3D RotationMatrixByY(double dAlfa)
        {
            clsMatrix3D oMatrix = new clsMatrix3D();
            double dSinAlfa = Math.Sin(dAlfa);
            double dCosAlfa = Math.Cos(dAlfa);

            oMatrix.m_arrMatrix[0, 0] = dCosAlfa;
            oMatrix.m_arrMatrix[0, 1] = 0;
            oMatrix.m_arrMatrix[0, 2] = dSinAlfa;
            oMatrix.m_arrMatrix[0, 3] = 0;

            oMatrix.m_arrMatrix[1, 0] = 0;
            oMatrix.m_arrMatrix[1, 1] = 1;
            oMatrix.m_arrMatrix[1, 2] = 0;
            oMatrix.m_arrMatrix[1, 3] = 0;

            oMatrix.m_arrMatrix[2, 0] = -dSinAlfa;
            oMatrix.m_arrMatrix[2, 1] = 0;
            oMatrix.m_arrMatrix[2, 2] = dCosAlfa;
            oMatrix.m_arrMatrix[2, 3] = 0;
            return oMatrix;
        }
        /// <summary>
        /// Rotation about Z with no translation; for dAlfa = pi/2 the X axis (1,0,0) goes to
        /// (0,1,0).
        /// </summary>
        public static clsMatrix3D RotationMatrixByZ(double dAlfa)
        {
            clsMatrix3D oMatrix = new clsMatrix3D();
            double dSinAlfa = Math.Sin(dAlfa);
            double dCosAlfa = Math.Cos(dAlfa);

            oMatrix.m_arrMatrix[0, 0] = dCosAlfa;
            oMatrix.m_arrMatrix[0, 1] = -dSinAlfa;
            oMatrix.m_arrMatrix[0, 2] = 0;
            oMatrix.m_arrMatrix[0, 3] = 0;

            oMatrix.m_arrMatrix[1, 0] = dSinAlfa;
            oMatrix.m_arrMatrix[1, 1] = dCosAlfa;
            oMatrix.m_arrMatrix[1, 2] = 0;
            oMatrix.m_arrMatrix[1, 3] = 0;

            oMatrix.m_arrMatrix[2, 0] = 0;
            oMatrix.m_arrMatrix[2, 1] = 0;
            oMatrix.m_arrMatrix[2, 2] = 1;
            oMatrix.m_arrMatrix[2, 3] = 0;

            return oMatrix;
        }
        #endregion

        #region transformation matrix by three points
        /// <summary>
        /// Builds a frame with its origin at oOrigin and its X axis pointing toward oPointOnXaxis;
        /// the third point only picks which side of X the Y axis lies on and need not lie on the Y
        /// axis.
        /// </summary>
        public static clsMatrix3D TransformationBy3Points(clsPoint3D oOrigin, clsPoint3D oPointOnXaxis, clsPoint3D oPointOnYside)
        {
            Vector3D oXvector = new Vector3D(oOrigin, oPointOnXaxis, true);
            // Z is taken from the product of X and this offset and normalized, then Y is derived
            // from Z and X so it lies along the third point's side. The three points must not be
            // collinear, otherwise the offset is parallel to X and Z has no direction.
            Vector3D oWorkyvec = oPointOnYside - oOrigin;
            Vector3D oZvector = oXvector * oWorkyvec;
            oZvector.Normalize();
            Vector3D oYvector = oZvector * oXvector;
            return new clsMatrix3D(oOrigin, oXvector, oYvector, oZvector);
        }
        #endregion
 
        
         
        /// <summary>
        /// Copies all twelve entries into a fresh array, so changes to the clone and to the
        /// original never affect each other.
        /// </summary>
        public clsMatrix3D Clone()
        {
            clsMatrix3D oResult = new clsMatrix3D();
            for (int r = 0; r <= 2; r++)
            {
                for (int c = 0; c <= 3; c++)
                {
                    oResult.m_arrMatrix[r, c] = this.m_arrMatrix[r, c];
                }
            }
            return oResult;
        }

        #region matrix multiplication by matrix or vector
        /// <summary>
        /// Combines two transformation matrices; the result first applies oMatrix2, then oMatrix1.
        /// The last column holds the translation.
        /// </summary>
        /// <param name="oMatrix1"></param>
        /// <param name="oMatrix2"></param>
        /// <returns></returns>
        public static clsMatrix3D operator *(clsMatrix3D oMatrix1, clsMatrix3D oMatrix2)
        {
            // Multiplies the 3x3 blocks as ordinary matrices and forms the translation as
            // oMatrix1's block times oMatrix2's translation plus oMatrix1's translation, which
            // follows from the implied bottom row 0 0 0 1. Example: Translation(1,0,0) *
            // RotationMatrixByZ(pi/2) takes point (1,0,0) first to (0,1,0) and then to (1,1,0).
            // Swapping the operands gives a different result in general.
            clsMatrix3D oTransformed = new clsMatrix3D();
            oTransformed.m_arrMatrix[0, 0] = oMatrix1.m_arrMatrix[0, 0] * oMatrix2.m_arrMatrix[0, 0];
            oTransformed.m_arrMatrix[0, 0] += oMatrix1.m_arrMatrix[0, 1] * oMatrix2.m_arrMatrix[1, 0];
            oTransformed.m_arrMatrix[0, 0] += oMatrix1.m_arrMatrix[0, 2] * oMatrix2.m_arrMatrix[2, 0];

            oTransformed.m_arrMatrix[0, 1] = oMatrix1.m_arrMatrix[0, 0] * oMatrix2.m_arrMatrix[0, 1];
            oTransformed.m_arrMatrix[0, 1] += oMatrix1.m_arrMatrix[0, 1] * oMatrix2.m_arrMatrix[1, 1];
            oTransformed.m_arrMatrix[0, 1] += oMatrix1.m_arrMatrix[0, 2] * oMatrix2.m_arrMatrix[2, 1];
 
            oTransformed.m_arrMatrix[0, 2] = oMatrix1.m_arrMatrix[0, 0] * oMatrix2.m_arrMatrix[0, 2];
            oTransformed.m_arrMatrix[0, 2] += oMatrix1.m_arrMatrix[0, 1] * oMatrix2.m_arrMatrix[1, 2];
            oTransformed.m_arrMatrix[0, 2] += oMatrix1.m_arrMatrix[0, 2] * oMatrix2.m_arrMatrix[2, 2];
 
            oTransformed.m_arrMatrix[0, 3] = oMatrix1.m_arrMatrix[0, 0] * oMatrix2.m_arrMatrix[0, 3];
            oTransformed.m_arrMatrix[0, 3] += oMatrix1.m_arrMatrix[0, 1] * oMatrix2.m_arrMatrix[1, 3];
            oTransformed.m_arrMatrix[0, 3] += oMatrix1.m_arrMatrix[0, 2] * oMatrix2.m_arrMatrix[2, 3];
            // Adds oMatrix1's own translation last; the other two rows end the same way.
            oTransformed.m_arrMatrix[0, 3] += oMatrix1.m_arrMatrix[0, 3];      
 
            oTransformed.m_arrMatrix[1, 0] = oMatrix1.m_arrMatrix[1, 0] * oMatrix2.m_arrMatrix[0, 0];
            oTransformed.m_arrMatrix[1, 0] += oMatrix1.m_arrMatrix[1, 1] * oMatrix2.m_arrMatrix[1, 0];
            oTransformed.m_arrMatrix[1, 0] += oMatrix1.m_arrMatrix[1, 2] * oMatrix2.m_arrMatrix[2, 0];
 
            oTransformed.m_arrMatrix[1, 1] = oMatrix1.m_arrMatrix[1, 0] * oMatrix2.m_arrMatrix[0, 1];
            oTransformed.m_arrMatrix[1, 1] += oMatrix1.m_arrMatrix[1, 1] * oMatrix2.m_arrMatrix[1, 1];
            oTransformed.m_arrMatrix[1, 1] += oMatrix1.m_arrMatrix[1, 2] * oMatrix2.m_arrMatrix[2, 1];
 
            oTransformed.m_arrMatrix[1, 2] = oMatrix1.m_arrMatrix[1, 0] * oMatrix2.m_arrMatrix[0, 2];
            oTransformed.m_arrMatrix[1, 2] += oMatrix1.m_arrMatrix[1, 1] * oMatrix2.m_arrMatrix[1, 2];
            oTransformed.m_arrMatrix[1, 2] += oMatrix1.m_arrMatrix[1, 2] * oMatrix2.m_arrMatrix[2, 2];
 
            oTransformed.m_arrMatrix[1, 3] = oMatrix1.m_arrMatrix[1, 0] * oMatrix2.m_arrMatrix[0, 3];
            oTransformed.m_arrMatrix[1, 3] += oMatrix1.m_arrMatrix[1, 1] * oMatrix2.m_arrMatrix[1, 3];
            oTransformed.m_arrMatrix[1, 3] += oMatrix1.m_arrMatrix[1, 2] * oMatrix2.m_arrMatrix[2, 3];
            oTransformed.m_arrMatrix[1, 3] += oMatrix1.m_arrMatrix[1, 3];
 
            oTransformed.m_arrMatrix[2, 0] = oMatrix1.m_arrMatrix[2, 0] * oMatrix2.m_arrMatrix[0, 0];
            oTransformed.m_arrMatrix[2, 0] += oMatrix1.m_arrMatrix[2, 1] * oMatrix2.m_arrMatrix[1, 0];
            oTransformed.m_arrMatrix[2, 0] += oMatrix1.m_arrMatrix[2, 2] * oMatrix2.m_arrMatrix[2, 0];
 
            oTransformed.m_arrMatrix[2, 1] = oMatrix1.m_arrMatrix[2, 0] * oMatrix2.m_arrMatrix[0, 1];
            oTransformed.m_arrMatrix[2, 1] += oMatrix1.m_arrMatrix[2, 1] * oMatrix2.m_arrMatrix[1, 1];
            oTransformed.m_arrMatrix[2, 1] += oMatrix1.m_arrMatrix[2, 2] * oMatrix2.m_arrMatrix[2, 1];
 
            oTransformed.m_arrMatrix[2, 2] = oMatrix1.m_arrMatrix[2, 0] * oMatrix2.m_arrMatrix[0, 2];
            oTransformed.m_arrMatrix[2, 2] += oMatrix1.m_arrMatrix[2, 1] * oMatrix2.m_arrMatrix[1, 2];
            oTransformed.m_arrMatrix[2, 2] += oMatrix1.m_arrMatrix[2, 2] * oMatrix2.m_arrMatrix[2, 2];

            oTransformed.m_arrMatrix[2, 3] = oMatrix1.m_arrMatrix[2, 0] * oMatrix2.m_arrMatrix[0, 3];
            oTransformed.m_arrMatrix[2, 3] += oMatrix1.m_arrMatrix[2, 1] * oMatrix2.m_arrMatrix[1, 3];
            oTransformed.m_arrMatrix[2, 3] += oMatrix1.m_arrMatrix[2, 2] * oMatrix2.m_arrMatrix[2, 3];
            oTransformed.m_arrMatrix[2, 3] += oMatrix1.m_arrMatrix[2, 3];
  
            return oTransformed;
        }
        /// <summary>
        /// rotate a vector; the translation column is not applied
        /// </summary>
        
        public static Vector3D operator *(clsMatrix3D oMatrix, Vector3D oVector)
        {
            // Only the 3x3 block is used, so the result matches Transform(Vector3D) but is
            // computed directly without building two points.
            Vector3D oTransformed = new Vector3D();// in case of a direction, the last element is 0
            oTransformed.m_i = oMatrix.m_arrMatrix[0, 0] * oVector.m_i + oMatrix.m_arrMatrix[0, 1] * oVector.m_j + oMatrix.m_arrMatrix[0, 2] * oVector.m_k;
            oTransformed.m_j = oMatrix.m_arrMatrix[1, 0] * oVector.m_i + oMatrix.m_arrMatrix[1, 1] * oVector.m_j + oMatrix.m_arrMatrix[1, 2] * oVector.m_k;
            oTransformed.m_k = oMatrix.m_arrMatrix[2, 0] * oVector.m_i + oMatrix.m_arrMatrix[2, 1] * oVector.m_j + oMatrix.m_arrMatrix[2, 2] * oVector.m_k;
            return oTransformed;
        }
        /// <summary>
        /// transform a point; the translation values in the last column are added
        /// </summary>
        public static clsPoint3D operator *(clsMatrix3D oMatrix, clsPoint3D oPoint)
        {
            // Same arithmetic as Transform(clsPoint3D): the axis block times the point plus column
            // 3.
            clsPoint3D oPointAs_3x4 = new clsPoint3D();
            oPointAs_3x4.m_x = oMatrix.m_arrMatrix[0, 0] * oPoint.m_x + oMatrix.m_arrMatrix[0, 1] * oPoint.m_y + oMatrix.m_arrMatrix[0, 2] * oPoint.m_z+oMatrix.m_arrMatrix[0,3];
            oPointAs_3x4.m_y = oMatrix.m_arrMatrix[1, 0] * oPoint.m_x + oMatrix.m_arrMatrix[1, 1] * oPoint.m_y + oMatrix.m_arrMatrix[1, 2] * oPoint.m_z+oMatrix.m_arrMatrix[1,3];
            oPointAs_3x4.m_z = oMatrix.m_arrMatrix[2, 0] * oPoint.m_x + oMatrix.m_arrMatrix[2, 1] * oPoint.m_y + oMatrix.m_arrMatrix[2, 2] * oPoint.m_z+oMatrix.m_arrMatrix[2,3];
            return oPointAs_3x4;
        }
        /// <summary>
        /// Overload for the Point3D type with the same arithmetic as the clsPoint3D operator,
        /// translation included.
        /// </summary>
        public static Point3D operator *(clsMatrix3D oMatrix, Point3D oPoint)
        {
            Point3D oPointAs_3x4 = new Point3D();
            oPointAs_3x4.m_x = oMatrix.m_arrMatrix[0, 0] * oPoint.m_x + oMatrix.m_arrMatrix[0, 1] * oPoint.m_y + oMatrix.m_arrMatrix[0, 2] * oPoint.m_z + oMatrix.m_arrMatrix[0, 3];
            oPointAs_3x4.m_y = oMatrix.m_arrMatrix[1, 0] * oPoint.m_x + oMatrix.m_arrMatrix[1, 1] * oPoint.m_y + oMatrix.m_arrMatrix[1, 2] * oPoint.m_z + oMatrix.m_arrMatrix[1, 3];
            oPointAs_3x4.m_z = oMatrix.m_arrMatrix[2, 0] * oPoint.m_x + oMatrix.m_arrMatrix[2, 1] * oPoint.m_y + oMatrix.m_arrMatrix[2, 2] * oPoint.m_z + oMatrix.m_arrMatrix[2, 3];
            return oPointAs_3x4;
        }

        /// <summary>
        /// Instance form of the Point3D operator above; it returns a new Point3D and leaves the
        /// argument unchanged.
        /// </summary>
        public Point3D Multiply(Point3D oPoint)
        {
            Point3D oPointAs_3x4 = new Point3D();
            oPointAs_3x4.m_x = this.m_arrMatrix[0, 0] * oPoint.m_x + this.m_arrMatrix[0, 1] * oPoint.m_y + this.m_arrMatrix[0, 2] * oPoint.m_z + this.m_arrMatrix[0, 3];
            oPointAs_3x4.m_y = this.m_arrMatrix[1, 0] * oPoint.m_x + this.m_arrMatrix[1, 1] * oPoint.m_y + this.m_arrMatrix[1, 2] * oPoint.m_z + this.m_arrMatrix[1, 3];
            oPointAs_3x4.m_z = this.m_arrMatrix[2, 0] * oPoint.m_x + this.m_arrMatrix[2, 1] * oPoint.m_y + this.m_arrMatrix[2, 2] * oPoint.m_z + this.m_arrMatrix[2, 3];
            return oPointAs_3x4;
        }



        #endregion
    }
    /// <summary>
    /// Holds a pure 3x3 block with no translation column, used for the rotation part exchanged by
    /// clsMatrix3D.GetRotationMatrix and SetRotationMatrix.
    /// </summary>
    public class clsMatrix3x3
    {
        /// <summary>
        /// The values 0, 1 and 2 match the row and column indices of the matrix.
        /// </summary>
        public enum Axis
        {
            Xaxis=0,
            Yaxis=1,
            Zaxis=2,
        }
        public double[,] m_arrMatrix = new double[3, 3];
        public clsMatrix3x3() { }
        /// <summary>
        /// Reads and writes entries directly; indices outside 0..2 throw IndexOutOfRangeException
        /// from the array.
        /// </summary>
        public double this[int nRow,int nColumn]
        {
            get
            {
                return this.m_arrMatrix[nRow, nColumn];
            }
            set
            {
                this.m_arrMatrix[nRow, nColumn] = value;
            }
        }

        public void Transpose()
        {

            // Fills a new array so no entry is overwritten before it is read. Assigning it
            // replaces the array reference, so code that kept the old m_arrMatrix reference still
            // sees the untransposed values.
            double[,] arrResult = new double[3, 3];
            for (int r = 0; r <= 2; r++)
            {
                for (int c = 0; c <= 2; c++)
                {
                    arrResult[c, r] = this.m_arrMatrix[r, c];
                }
            }
            this.m_arrMatrix = arrResult;
        }

        public void SetItem(int nRow, int nColumn, double dValue)
        {
            this.m_arrMatrix[nRow, nColumn] = dValue;
        }

        public double GetItem(int nRow, int nColumn)
        {
            return this.m_arrMatrix[nRow, nColumn];
        }
        /// <summary>
        /// Angles are in radians. The entries equal the X rotation times the Z rotation, so a
        /// vector is turned about Z by rotz first and then about X by rotx. Example: with rotx = 0
        /// only the Z rotation remains, and (1,0,0) with rotz = pi/2 becomes (0,1,0).
        /// </summary>
        public static clsMatrix3x3 GetRotationMatrix(double rotx, double rotz)
        {
            double sinx = Math.Sin(rotx);
            double sinz = Math.Sin(rotz);
            double cosx = Math.Cos(rotx);
            double cosz = Math.Cos(rotz);
            clsMatrix3x3 result = new clsMatrix3x3();
            result[0, 0] = cosz; result[0, 1] = -sinz; result[0, 2] = 0;
            result[1, 0] = cosx * sinz; result[1, 1] = cosx * cosz; result[1, 2] = -sinx;
            result[2, 0] = sinx * sinz; result[2, 1] = sinx * cosz; result[2, 2] = cosx;
            return result;
        }

        public void OrthoNormalize()
        {
        }


        /// <summary>
        /// Sets 1 on the diagonal and 0 elsewhere through the indexer; a new instance without this
        /// call is all zeros.
        /// </summary>
        public static clsMatrix3x3 Identity()
        {
            clsMatrix3x3 oIdentity = new clsMatrix3x3();
            //identity matrix is 1 at diagonal elements, 0 at non-diagonal elements.
            for (int r = 0; r <= 2; r++)
            {
                for (int c = 0; c <= 2; c++)
                {
                    if (r == c)
                    {
                        oIdentity[r, c] = 1;
                    }
                    else
                    {
                        oIdentity[r, c] = 0;
                    }
                }
            }
            return oIdentity;
        }

        /// <summary>
        /// Plain 3x3 product; the result is a new vector and the input is not changed.
        /// </summary>
        public static Vector3D operator *(clsMatrix3x3 oMatrix, Vector3D oVector)
        {
            Vector3D oTransformed = new Vector3D(0,0,0);
            oTransformed.m_i = oMatrix.m_arrMatrix[0, 0] * oVector.m_i + oMatrix.m_arrMatrix[0, 1] * oVector.m_j + oMatrix.m_arrMatrix[0, 2] * oVector.m_k;
            oTransformed.m_j = oMatrix.m_arrMatrix[1, 0] * oVector.m_i + oMatrix.m_arrMatrix[1, 1] * oVector.m_j + oMatrix.m_arrMatrix[1, 2] * oVector.m_k;
            oTransformed.m_k = oMatrix.m_arrMatrix[2, 0] * oVector.m_i + oMatrix.m_arrMatrix[2, 1] * oVector.m_j + oMatrix.m_arrMatrix[2, 2] * oVector.m_k;
            return oTransformed;
        }

        /// <summary>
        /// Applies only the 3x3 block to the point, so no translation is added, unlike the
        /// clsMatrix3D point operator.
        /// </summary>
        public static clsPoint3D operator *(clsMatrix3x3 oMatrix, clsPoint3D oPoint)
        {
            clsPoint3D oTransformed = new clsPoint3D(0,0,0);
            oTransformed.m_x = oMatrix.m_arrMatrix[0, 0] * oPoint.m_x + oMatrix.m_arrMatrix[0, 1] * oPoint.m_y + oMatrix.m_arrMatrix[0, 2] * oPoint.m_z;
            oTransformed.m_y = oMatrix.m_arrMatrix[1, 0] * oPoint.m_x + oMatrix.m_arrMatrix[1, 1] * oPoint.m_y + oMatrix.m_arrMatrix[1, 2] * oPoint.m_z;
            oTransformed.m_z = oMatrix.m_arrMatrix[2, 0] * oPoint.m_x + oMatrix.m_arrMatrix[2, 1] * oPoint.m_y + oMatrix.m_arrMatrix[2, 2] * oPoint.m_z;
            return oTransformed;
        }
    }
}
