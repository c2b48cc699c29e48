using System;
using System.Text.RegularExpressions;
using System.Windows;

namespace VeldeVo {
    /// <summary>
    /// Mask for filtering file names
    /// </summary>
    /// <remarks>
    /// Source http://www.codeproject.com/dotnet/wildcardtoregex.asp
    /// Usage:
    /// Wildcard wildcard = new Wildcard( "*.cs" );
    /// for (int i = 0; i < files.Length; i++)
    /// {
    ///     if ( wildcard.IsMatch( files[i] ) { /* handle file match */ }
    /// }
    /// </remarks>
    public class Wildcard : Regex {

        #region [Constructors]

        /// <summary>
        /// Initializes a new instance of the Wildcard class.
        /// </summary>
        /// <param name="pattern">Wildcard pattern.</param>
        public Wildcard(string pattern)
            : base(WildcardToRegex(pattern)) {
        }

        /// <summary>
        /// Initializes a new instance of the Wildcard class.
        /// </summary>
        /// <param name="pattern">Wildcard pattern.</param>
        /// <param name="options">Regular expression options.</param>
        public Wildcard(string pattern, RegexOptions options)
            : base(WildcardToRegex(pattern), options) {
        }

        #endregion

        #region [Public Methods]

        /// <summary>
        /// Converts a wildcard to a regex.
        /// </summary>
        /// <param name="pattern">Wildcard pattern.</param>
        /// <returns>A regex equivalent of the given wildcard.</returns>
        public static string WildcardToRegex(string pattern) {
            // Escape first so that regex metacharacters in file names match literally, then turn
            // the escaped \* into .* and \? into a single dot; the anchors force a whole-name
            // match, so "*.cs" becomes ^.*\.cs$.
            return "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
        }

        #endregion
    }
}
