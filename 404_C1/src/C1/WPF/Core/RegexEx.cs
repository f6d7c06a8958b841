/*
 * Holds word-boundary regex format patterns with a {0} slot and tests whether any regex match's
 * text equals a query.
 */
using System.Text.RegularExpressions;

namespace C1.WPF.Core
{
    internal static class RegexEx
    {
        public const string REGEX_CONTAINS_PATTERN = "\\b{0}\\b";
        public const string REGEX_STARTSWITH_PATTERN = "^(\\b{0}\\b)";
        public const string REGEX_ENDSWITH_PATTERN = "(\\b{0}(\\b|.))$";

        public static bool IsMatchWord(MatchCollection matches, string query)
        {
            var contains = false;
            foreach (Match match in matches)
            {
                // Equals is ordinal and case-sensitive; an empty match collection returns false.
                if (match.Value.Equals(query)) 
                    return true;
            }

            return contains;
        }
    }
}
