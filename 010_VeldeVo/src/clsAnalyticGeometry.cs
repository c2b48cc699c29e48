namespace VeldeVo
{
    public static class clsAnalyticGeometry
    {
        /// <summary>
        /// Signed length of the projection of oVector onto the direction of oOnVector.
        /// </summary>
        public static double VectorProjectionLengthOnVector(Vector2D oVector, Vector2D oOnVector)
        {
            return oVector.Dot(oOnVector) / oOnVector.Length();
        }

        public static double VectorProjectionLengthOnVector(Vector3D oVector, Vector3D oOnVector)
        {
            return oVector.Dot(oOnVector) / oOnVector.Length();
        }
    }
}
