/*
 * Extension methods that split a camel-case string into spaced words and lower-case a string's
 * first letter.
 */
using System.Text;

namespace C1.WPF.Core
{
    internal static class StringEx
    {
        public static string SplitCamel(this string s, bool capitalizeFirst = true)
        {
            // see https://stackoverflow.com/questions/155303/net-how-can-you-split-a-caps-delimited-string-into-an-array#155486
            var builder = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(s))
            {
                var wasLower = false;
                for (var i = 0; i < s.Length; i++)
                {
                    var ch = s[i];
                    // A space goes in only where an upper-case letter follows a lower-case one:
                    // "FirstName" becomes "First Name" but "HTMLParser" stays unchanged.
                    if (char.IsUpper(ch) && wasLower)
                    {
                        builder.Append(' ');
                    }
                    wasLower = char.IsLower(ch);
                    // Only the first appended character is upper-cased; null or whitespace input
                    // yields an empty string.
                    if (capitalizeFirst && builder.Length == 0)
                    {
                        ch = char.ToUpper(ch);
                    }
                    builder.Append(ch);
                }
            }
            return builder.ToString();
        }

        // returns a string with its first character in lower case
        public static string ToCamel(this string s)
        {
            // Null, whitespace or a string not starting upper-case comes back unchanged.
            return (string.IsNullOrWhiteSpace(s) || !char.IsUpper(s[0]))
                ? s
                : char.ToLowerInvariant(s[0]) + s.Substring(1);
        }
    }
}
