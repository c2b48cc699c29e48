using System;

namespace VeldeVo
{
    public static class clsAccuracy
    {
        /// <summary>
        /// True when the two values differ by no more than dTolerance.
        /// </summary>
        public static bool IsEqual(double dValue1, double dValue2, double dTolerance)
        {
            return Math.Abs(dValue1 - dValue2) <= dTolerance;
        }
    }
}
