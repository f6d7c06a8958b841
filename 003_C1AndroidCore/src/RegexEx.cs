/*
 * Holds whole-word regex format strings that are filled with an escaped query through
 * string.Format. A helper checks whether any regex match equals the query exactly.
 */
using System.Text.RegularExpressions;

namespace C1.Android.Core
{
    internal static class RegexEx
    {
        #region Constants
        public const string REGEX_CONTAINS_PATTERN = @"\b{0}\b";
        public const string REGEX_STARTSWITH_PATTERN = @"^(\b{0}\b)";
        /// <summary>
        /// The word may be followed by one more character before the end of the text.
        /// </summary>
        public const string REGEX_ENDSWITH_PATTERN = @"(\b{0}(\b|.))$";
        #endregion Constants

        #region Methods
        public static bool IsMatchWord(MatchCollection matches, string query)
        {
            bool result = false;
            foreach (var match in matches)
            {
                if (((Match)match).Value.Equals(query))
                {
                    return true;
                }
            }
            return result;
        }
        #endregion Methods
    }
}
