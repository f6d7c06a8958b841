/*
 * Converts between CSS text and values: TryParseLength pulls the first length with a known unit
 * out of a string, and ParseStyle and FormatStyle turn an inline style string into a Hashtable of
 * lowercase property names and back. The three methods share only the static regex and keep no
 * other state.
 */
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;

namespace C1.Win.NormeRel.Internal
{
    internal static class CssStyleHelper
    {
        /// <summary>
        /// Matches an optional minus sign, 1 to 3 digits and a unit, without regard to case. For
        /// example, "12PX" gives 12 and "px". Digits that follow another digit or a dot, as in
        /// "1000px" or "1.5px", are not taken as a length.
        /// </summary>
        private static readonly Regex regexCssLength = new Regex(@"(?<css_length>(?<![\d.])(?<number>[-]?\d{1,3})(?<unit_identifier>em|ex|px|in|cm" +
                                                               @"|mm|pt|pc|%))", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>
        /// Returns true only when a match is found and its number parses; otherwise number stays 0,
        /// unit stays null and the result is false. Only the first match counts, so "-12PX 4em"
        /// gives -12 and "px", while "auto" gives false.
        /// </summary>
        public static bool TryParseLength(string text, out int number, out string unit)
        {
            // Null input throws; an empty string just returns false.
            if (text == null)
            {
                throw new System.ArgumentNullException("text");
            }
            
            number = 0;
            unit = null;
            bool ret = false;

            Match match = regexCssLength.Match(text);
            if ((match != null) && match.Success
                && match.Groups["css_length"].Success
                && match.Groups["number"].Success
                && match.Groups["unit_identifier"].Success
                && (match.Groups["css_length"].Captures.Count == 1))
            {
                // Unit is lowercased so callers can compare against "px", "em" and the like
                // without regard to case.
                unit = match.Groups["unit_identifier"].Value.Trim().ToLowerInvariant();
                ret = int.TryParse(match.Groups["number"].Value.Trim(), System.Globalization.NumberStyles.AllowLeadingSign, null, out number);
            }

            return ret;
        }

        /// <summary>
        /// Never returns null: null input gives an empty table. Entries with no colon, an empty
        /// name or an empty value are dropped, and a repeated name keeps its last value, so "Color:
        /// Red; ;color:blue" gives one key "color" with "blue".
        /// </summary>
        public static Hashtable ParseStyle(string style)
        {
            Hashtable ret = new Hashtable();

            if (style != null)
            {
                char[] delimiter = {';'};
                string[] styleList = style.Split(delimiter, System.StringSplitOptions.RemoveEmptyEntries);

                foreach (string p in styleList)
                {
                    try
                    {
                        string s = p.Trim();
                        if (s != string.Empty)
                        {
                            int l = s.Length;
                            // Only the first colon splits, so "a:b:c" gives key "a" and value
                            // "b:c".
                            int d = s.IndexOf(':');
                            if (d >= 0)
                            {
                                string styleKey = s.Substring(0, d).Trim().ToLowerInvariant();
                                // The segment was already trimmed, so trimming the start here
                                // leaves the value with no outer whitespace.
                                string styleValue = s.Substring(d + 1, l - d - 1).TrimStart();
                                if (!string.IsNullOrEmpty(styleKey) && !string.IsNullOrEmpty(styleValue))
                                {
                                    ret[styleKey] = styleValue;
                                }
                            }

                        }
                    }
                    catch
                    {
                        // due to any reason the style could not be parsed so just drop it
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Null gives an empty string. Pairs come out in Hashtable enumeration order, not insertion
        /// order, each written as "name:value;" with no space, and entries whose value is null or
        /// blank are skipped.
        /// </summary>
        public static string FormatStyle(Hashtable style)
        {
            if (style == null)
            {
                return "";
            }

            StringBuilder result = new StringBuilder();

            foreach (DictionaryEntry entry in style)
            {
                // Keys are cast to string, so the table is expected to hold string keys and
                // values, as ParseStyle builds it.
                string styleKey = ((string)entry.Key).Trim().ToLowerInvariant();
                if (entry.Value != null)
                {
                    string styleValue = ((string)entry.Value).Trim();
                    if (!string.IsNullOrEmpty(styleKey) && !string.IsNullOrEmpty(styleValue))
                    {
                        result.AppendFormat("{0}:{1};", styleKey, entry.Value);
                    }
                }
            }

            return result.ToString();
        }  
    }
}
