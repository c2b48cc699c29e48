/*
 * Converts values between display units and the foot-based internal units. ToInternalUnits
 * multiplies by a per-unit factor and FromInternalUnits divides by the same factor, so the two
 * undo each other for each listed unit. Both methods default to millimetres.
 */
namespace RevitUtils
{
    public static class Units
    {
        public enum UnitType
        {
            UT_METERS = 0,
            UT_MILLIMETERS = 2,
            UT_SQUARE_METERS = 12,
            UT_OHM_METERS = 230,
        }
        /// <summary>
        /// Equals 1/304.8 because a foot is 304.8 mm; for example, 1000 mm becomes about 3.2808
        /// feet.
        /// </summary>
        private static double MM_TO_FEET = 0.0032808398950131233;
        private static double SQ_M_TO_SQ_FEET = 10.763910416709722;
        private static double M_TO_FEET = 3.280839895013123;
        private static double OHM_M_TO_IDK_WHAT = 35.314666721488585;
        /// <summary>
        /// Example: ToInternalUnits(2, UT_SQUARE_METERS) gives 2 × 10.7639, about 21.53.
        /// </summary>
        public static double ToInternalUnits(double value, UnitType displayUnit = UnitType.UT_MILLIMETERS)
        {
            double ret = 0;
            // Any UnitType value not matched by a case leaves ret at 0, so the method returns 0.
            switch (displayUnit)
            {
                case UnitType.UT_OHM_METERS:
                    ret = value * OHM_M_TO_IDK_WHAT;
                    break;
                case UnitType.UT_MILLIMETERS:
                    ret = value * MM_TO_FEET;
                    break;
                case UnitType.UT_SQUARE_METERS:
                    ret = value * SQ_M_TO_SQ_FEET;
                    break;
                case UnitType.UT_METERS:
                    ret = value * M_TO_FEET;
                    break;
            }            
            return ret;
        }
        /// <summary>
        /// Example: 3.2808 with the default unit gives 3.2808 / 0.0032808, about 1000.
        /// </summary>
        public static double FromInternalUnits(double value, UnitType displayUnit = UnitType.UT_MILLIMETERS)
        {
            double ret = 0;
            // As in ToInternalUnits, an unmatched unit leaves ret at 0, so the method returns 0.
            switch (displayUnit)
            {
                case UnitType.UT_OHM_METERS:
                    ret = value / OHM_M_TO_IDK_WHAT;
                    break;
                case UnitType.UT_MILLIMETERS:                    
                    ret = value / MM_TO_FEET;
                    break;
                case UnitType.UT_SQUARE_METERS:
                    ret = value / SQ_M_TO_SQ_FEET;
                    break;
                case UnitType.UT_METERS:
                    ret = value / M_TO_FEET;
                    break;
            }
            return ret;
        }
    }
}
