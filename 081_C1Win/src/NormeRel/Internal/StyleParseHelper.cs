namespace C1.Win.NormeRel.Internal
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// A helper methods for style and length string parsing.
    /// </summary>
    internal static class StyleParseHelper
    {
        // A valid CSS length regex. We use a regex for this case, because 
        // it's easier to use it rather than to create a character parser.
        private static readonly Regex rxCssLength = new Regex(
            @"(?<css_length>(?<![\d.])(?<number>[-]?\d{1,3})(?<unit_identifier>em|ex|px|in|cm|mm|pt|pc|%))",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Compiled);

        /// <summary>
        /// Parses a valid CSS length and returns its combonent values.
        /// </summary>
        /// <param name="text">A CSS length string to parse.</param>
        /// <param name="number">The number in the CSS length.</param>
        /// <param name="unitIdentifier">The unit identifier in the CSS length.</param>
        /// <returns>True if <paramref name="text" /> was successfully parsed into a valid CSS
        /// length, false otherwise.</returns>
        public static bool ParseCssLength(string text, out int number, out string unitIdentifier)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            number = 0;
            unitIdentifier = null;

            bool result = false;

            Match match = rxCssLength.Match(text);
            if (match != null && match.Success &&
                match.Groups["css_length"].Success &&
                match.Groups["number"].Success &&
                match.Groups["unit_identifier"].Success &&
                match.Groups["css_length"].Captures.Count == 1)
            {
                unitIdentifier = match.Groups["unit_identifier"].Value.Trim().ToLowerInvariant();
                // Parsing with a null provider uses the current culture's sign symbols, while the
                // regex matches only '-'.
                result = Int32.TryParse(match.Groups["number"].Value.Trim(), NumberStyles.AllowLeadingSign, null, out number);
            }

            return result;
        }

        /// <summary>
        /// Parses and returns the style hashtable from a given style string.
        /// </summary>
        /// <param name="styleString">The CSS style string to parse.</param>
        /// <returns>A Hashtable, where the Key is the CSS property and the Value is
        /// the value of that property.</returns>
        public static Hashtable ParseStyleString(string styleString)
        {
            Hashtable hashtable = new Hashtable();

            if (styleString != null)
            {
                char[] del = new char[] { ';' };
                string[] lines = styleString.Split(del, StringSplitOptions.RemoveEmptyEntries);

                foreach (string line in lines)
                {
                    try
                    {
                        string temp = line.Trim();
                        if (temp != String.Empty)
                        {
                            int len = temp.Length;
                            int pos = temp.IndexOf(':');
                            if (pos >= 0)
                            {
                                string name = temp.Substring(0, pos).Trim().ToLowerInvariant();
                                // Everything after the first ':' is the value, so
                                // "background:url(a:b)" keeps "url(a:b)".
                                string setting = temp.Substring(pos + 1, len - (pos + 1)).TrimStart();

                                if (!String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(setting))
                                {
                                    // A property that appears more than once keeps its last value.
                                    hashtable[name] = setting;
                                }
                            }
                        }
                    }
                    catch
                    {
                        // Ignore invalid style property text
                    }
                }
            }

            return hashtable;
        }

        /// <summary>
        /// Gets the Style string from the given CSS properties hashtable.
        /// </summary>
        /// <param name="properties">A Hashtable containing CSS properties to output.</param>
        /// <returns>A Style string based on <paramref name="properties" />.</returns>
        public static string GetStyleString(Hashtable properties)
        {
            if (properties == null)
                return "";
            StringBuilder sb = new StringBuilder();

            // Hashtable order is not defined, so the output property order may differ from the
            // input.
            foreach (DictionaryEntry entry in properties)
            {
                string name = ((string)entry.Key).Trim().ToLowerInvariant();

                if (entry.Value != null)
                {
                    string val = ((string)entry.Value).Trim();
                    if (!String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(val))
                    {
                        // The untrimmed value is written; trimming only decides whether the entry
                        // is skipped.
                        sb.AppendFormat("{0}:{1};", name, entry.Value);
                    }
                }
            }

            return sb.ToString();
        }
    }
}
