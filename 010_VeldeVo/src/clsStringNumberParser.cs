/*
 * Static helpers for numeric text: parsing a decimal string that may use a comma or a dot as
 * separator, checking that a string holds only digits, and removing trailing fractional zeros.
 */
using System;
using System.Globalization;
using System.Linq;

namespace VeldeVo
{
    public class clsStringNumberParser
    {
        /// <summary>
        /// Null or white-space-only input gives 0.0, and unparseable input gives NaN. Commas become
        /// dots first, so "1,5" gives 1.5 but "1,234.5" becomes "1.234.5" and gives NaN. The
        /// trimmed text is only tested, not parsed, and the styles allow no surrounding white
        /// space, so " 1.5" gives NaN.
        /// </summary>
        public static double StringToDouble(string sValue)
        {
            if(sValue == null)
            {
                return 0.0;
            }

            if(string.IsNullOrEmpty(sValue.Trim()))
            {
                return 0.0;
            }

            sValue = sValue.Replace(',', '.');
            double dVal = 0;
            if(double.TryParse(sValue, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out dVal))
            {
                return dVal;
            }

            return double.NaN;
        }

        /// <summary>
        /// An empty string returns true, and char.IsDigit also accepts non-ASCII decimal digits.
        /// </summary>
        public static bool AreAllValidDigitChars(string str)
        {
            bool bValid = true;
            int nLength = str.Length;
            for(int i = 0; i <= (nLength - 1); i++)
            {
                char chLetter = str[i];
                bValid &= char.IsDigit(chLetter);
            }

            return bValid;
        }

        /// <summary>
        /// Changes only strings containing a comma or a dot. Zeros are dropped from the end, and a
        /// separator left at the end goes too, so "12.500" gives "12.5", "12.000" gives "12", and
        /// "100" stays as it is.
        /// </summary>
        public static string TrimTrailingZeros(string sNumber)
        {
            int nSubLength = sNumber.Length - 1;
            if(sNumber.Contains(",") || sNumber.Contains("."))
            {
                nSubLength = sNumber.Length - 1;
                for(; nSubLength >= 0; nSubLength += -1)
                {
                    string sLetter = sNumber.Substring(nSubLength, 1);
                    if(sLetter != "0")
                    {
                        if(sLetter == "," || sLetter == ".")
                        {
                            nSubLength--;
                        }

                        break;
                    }
                }
            }

            return sNumber.Substring(0, nSubLength + 1);
        }
    }
}
