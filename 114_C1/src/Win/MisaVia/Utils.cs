/*
 * Helpers for the MisaVia controls. GetImage caches images loaded from assembly resources, the
 * Parse methods expand empty or one-letter date and time format strings into culture patterns, and
 * GetCharFromString reads a char from text either literally or as a numeric code point. Both
 * GetImage overloads fill one static dictionary lazily.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using System.Globalization;

namespace C1.Win.MisaVia
{
    internal static class Utils
    {
        /// <summary>
        /// Keyed by resource name only, so whichever assembly first loads a name supplies that
        /// image to every later lookup of the name, through either overload.
        /// </summary>
        static Dictionary<string, Image> _imageCollection;

        static Utils()
        {
            _imageCollection = new Dictionary<string, Image>();
        }

        internal static Image GetImage(string name)
        {
            if (_imageCollection.ContainsKey(name))
                return _imageCollection[name];

            Image image = C1.Framework.ResourceLoader.GetImage(typeof(Utils).Assembly, name);
            // A failed load is not cached, so a missing resource is looked up again on each call.
            if (image != null)
            {
                _imageCollection.Add(name, image);
                return image;
            }

            return null;
        }

        internal static Image GetImage(Assembly asm, string name)
        {
            if (_imageCollection.ContainsKey(name))
                return _imageCollection[name];

            Image image = C1.Framework.ResourceLoader.GetImage(asm, name);
            if (image != null)
            {
                _imageCollection.Add(name, image);
                return image;
            }

            return null;
        }
       
        /// <summary>
        /// Converts string with date format e.g. "g"(or "") to string with date pattern
        /// </summary>
        /// <param name="sDateFormat">string with date format</param>
        /// <returns>string with date pattern</returns>
        internal static string ParseDateFormatIntoDatePattern(string sDateFormat, CultureInfo culture)
        {
            DateTimeFormatInfo dtInfo = culture.DateTimeFormat;
            string pattern = sDateFormat;

            // Only an empty or one-character string is treated as a standard format; longer
            // strings are custom patterns and pass through unchanged. Null input throws here.
            if (sDateFormat.Length <= 1)
            {
                switch (sDateFormat)
                {
                    case "":
                    case "d":
                    // g and G keep only the date part, so they map to the short date pattern, for
                    // example M/d/yyyy under en-US.
                    case "g":
                    case "G":
                        pattern = dtInfo.ShortDatePattern;
                        break;
                    case "D":
                    case "f":
                    case "F":
                    case "U":
                        pattern = dtInfo.LongDatePattern;
                        break;
                }
            }
            // Single letters outside the cases above, such as M or y, are returned as given.
            return pattern;
        }
        internal static string ParseDateFormatIntoDatePattern(string sDateFormat)
        {
            return ParseDateFormatIntoDatePattern(sDateFormat, C1.MisaVia.CalendarInfo.Culture);
        }

        /// <summary>
        /// Converts string with time format e.g. "t"(or "") to string with time pattern
        /// </summary>
        /// <param name="sTimeFormat">string with time format</param>
        /// <returns>string with time pattern</returns>
        internal static string ParseTimeFormatIntoTimePattern(string sTimeFormat, CultureInfo culture)
        {
            DateTimeFormatInfo dtInfo = culture.DateTimeFormat;
            string pattern = sTimeFormat;

            // As with dates, only an empty string, t or T is expanded; anything else is returned
            // unchanged.
            if (sTimeFormat.Length <= 1)
            {
                switch (sTimeFormat)
                {
                    case "":
                    case "t":
                        pattern = dtInfo.ShortTimePattern;
                        break;
                    case "T":
                        pattern = dtInfo.LongTimePattern;
                        break;
                }
            }
            return pattern;
        }
        internal static string ParseTimeFormatIntoTimePattern(string sTimeFormat)
        {
            return ParseTimeFormatIntoTimePattern(sTimeFormat, C1.MisaVia.CalendarInfo.Culture);
        }

        /// <summary>
        /// Getting char from string
        /// Parses string as char number if it is possible
        /// </summary>
        /// <param name="source">source string</param>
        /// <returns>nullable char</returns>
        internal static char? GetCharFromString(string source)
        {
            if (source.Length > 0)
            {
                int v = 0;

                // A string of two or more characters that parses as an integer is read as a code
                // point, so "65" gives 'A', while a single digit such as "7" stays the literal
                // '7'.
                if (source.Length > 1 && int.TryParse(source, out v))
                {
                    try
                    {
                        // Above 0xFFFF the string is a surrogate pair and only its high surrogate
                        // is returned. Negative or out-of-range numbers throw, and the fallback
                        // below then gives the first character, so "-1" yields '-'.
                        return char.ConvertFromUtf32(v)[0];
                    }
                    catch { }
                }
                return source[0];
            }

            // Empty input yields null rather than a char.
            return null;
        }
    }
}
