using System;
using System.Text;

namespace C1.Android.Core
{
    /// <summary>
    /// Defines the extension methods for <see cref="string"/>
    /// </summary>
    static class StringEx
    {
        /// <summary>
        /// A space goes in only where a lower-case letter is followed by an upper-case one, so
        /// capital runs stay joined: "myHTMLParser" gives "My HTMLParser". Null or whitespace input
        /// returns an empty string.
        /// </summary>
        public static string SplitCamel(this string s, bool capitalizeFirst = true)
        {
            // Adds any needed spaces between words for the specified string.
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(s))
            {
                bool lower = false;
                for (int i = 0; i < s.Length; i++)
                {
                    // get char
                    char ch = s[i];

                    // add space if last was lower and char is upper case
                    if (char.IsUpper(ch) && lower)
                        sb.Append(' ');
                    // Digits, spaces and upper-case letters all reset the flag, so "a1B" gets no
                    // space.
                    lower = char.IsLower(ch);

                    // capitalize first
                    if (capitalizeFirst && sb.Length == 0)
                        ch = char.ToUpper(ch);

                    // append modified char
                    sb.Append(ch);
                }
            }
            return sb.ToString();
        }

        public static string ToCamel(this string s)
        {
            // Converts a string from Pascal to Camel
            if (string.IsNullOrWhiteSpace(s) || !char.IsUpper(s[0]))
                return s;
            // Only the first character is lowered, e.g. "FooBar" gives "fooBar". Null, blank or
            // lower-first input is returned unchanged.
            return char.ToLowerInvariant(s[0]) + s.Substring(1);
        }
    }
}
