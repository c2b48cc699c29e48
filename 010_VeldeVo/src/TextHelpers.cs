using System;
using System.Text.RegularExpressions;

namespace VeldeVo
{
    public class TextHelpers
    {
        /// <summary>
        /// Converts wildcard string to regex string.
        /// </summary>
        /// <param name="wcstring">Input wildcard string.</param>
        /// <returns>Regex string.</returns>
        [System.Obsolete]
        public static string CreateRegexPatternWithWilcardString(string wcstring)
        {
            // Dots are escaped before '?' becomes '.', otherwise those dots would be escaped too.
            // Other metacharacters pass through unchanged.
            wcstring = wcstring.Replace(".", @"\.");

            wcstring = wcstring.Replace(@"?", @".");

            return wcstring.Replace(@"*", @".*");
        }
    }
}
