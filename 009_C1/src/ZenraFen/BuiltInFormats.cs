/*
 * Builds, once for the type, a table mapping built-in number format index to format string. It
 * also keeps era names that FormatJapaneseDateTime uses to turn era and era-year tokens into text
 * before a DateTime is formatted. Index 14 takes the short date pattern of the current UI culture,
 * so it depends on the thread culture when the type is first used; every other entry is a fixed
 * string. The fifth era's names are refreshed from the runtime's Japanese calendar when it has
 * more than four eras; otherwise the built-in strings stay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace C1.ZenraFen
{
    internal class BuiltInFormats
    {
        static private IDictionary _builtInFormats;
        static private string[] _japanEraNames;
        static private string[] _japanAbbrEraNames;
        static private string[] _japanAbbrEnEraNames;
        static System.DateTime firstJapaneseDate;
        static Calendar _japaneseCalendar;

        static BuiltInFormats()
        {
            _japanEraNames = new string[] { "明治", "大正", "昭和", "平成", "令和" };
            _japanAbbrEraNames = new string[] { "明", "大", "昭", "平", "令" };
            _japanAbbrEnEraNames = new string[] { "'M'", "'T'", "'S'", "'H'", "'R'" };
            firstJapaneseDate = new System.DateTime(1868, 9, 8);

            DateTimeFormatInfo fi;
            // A neutral UI culture is replaced by its parent, or by the invariant culture when it
            // has none, before its date format is read.
            if (System.Globalization.CultureInfo.CurrentUICulture.IsNeutralCulture)
            {
                if (System.Globalization.CultureInfo.CurrentUICulture.Parent != null)
                {
                    fi = System.Globalization.CultureInfo.CurrentUICulture.Parent.DateTimeFormat;
                }
                else
                {
                    fi = System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat;
                }
            }
            else
            {
                fi = System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat;
            }

            // Keys must be distinct, since Add throws on a duplicate. Indices 23 to 29, 34 to 36
            // and 50 to 54 have no entry.
            Dictionary<short, string> dic = new Dictionary<short, string>();

            dic.Add(0, string.Empty);
            dic.Add(1, "0");
            dic.Add(2, "0.00");
            dic.Add(3, "#,##0");
            dic.Add(4, "#,##0.00");
            dic.Add(5, "\"$\"#,##0_);(\"$\"#,##0)");
            dic.Add(6, "\"$\"#,##0_);[Red](\"$\"#,##0)");
            dic.Add(7, "\"$\"#,##0.00_);(\"$\"#,##0.00)");
            dic.Add(8, "\"$\"#,##0.00_);[Red](\"$\"#,##0.00)");
            dic.Add(9, "0%");
            dic.Add(10, "0.00%");
            dic.Add(11, "0.00E+00");
            dic.Add(12, "# ?/?");
            dic.Add(13, "# ??/??");
            dic.Add(14, fi.ShortDatePattern);
            dic.Add(15, "D-MMM-YY");
            dic.Add(16, "D-MMM");
            dic.Add(17, "MMM-YY");
            dic.Add(18, "h:mm AM/PM");
            dic.Add(19, "h:mm:ss AM/PM");
            dic.Add(20, "H:mm");
            dic.Add(21, "H:mm:ss");
            dic.Add(22, "M/D/YY H:mm");
            dic.Add(37, "_(#,##0_);(#,##0)");
            dic.Add(38, "_(#,##0_);[Red](#,##0)");
            dic.Add(39, "_(#,##0.00_);(#,##0.00)");
            dic.Add(40, "_(#,##0.00_);[Red](#,##0.00)");
            dic.Add(41, "_(\"$\"* #,##0_);_(\"$\"* (#,##0);_(\"$\"* \"-\"_);_(@_)");
            dic.Add(42, "_(* #,##0_);_(* (#,##0);_(* \"-\"_);_(@_)");
            dic.Add(43, "_(* #,##0.00_);_(* \\(#,##0.00\\);_(* \"-\"??_);_(@_)");
            dic.Add(44, "_(\"$\"* #,##0.00_);_(\"$\"* \\(#,##0.00\\);_(\"$\"* \"-\"??_);_(@_)");
            dic.Add(45, "mm:ss");
            dic.Add(46, "[h]:mm:ss");
            dic.Add(47, "mm:ss.0");
            dic.Add(48, "##0.0E+0");
            dic.Add(49, "@");

            // Indices 30 to 33 and 55 to 58 hold date and time formats with Japanese text; the g
            // and e letters in 57 and 58 are era tokens for FormatJapaneseDateTime.
            dic.Add(30, "M/D/YY");
            dic.Add(31, "YYYY\"年\"M\"月\"D\"日\"");
            dic.Add(32, "hh\"時\"mm\"分\";@");
            dic.Add(33, "hh\"時\"mm\"分\"ss\"秒\";@");
            dic.Add(55, "YYYY\"年\"M\"月\"");
            dic.Add(56, "M\"月\"D\"日\";@");
            dic.Add(57, "ge.M.D;@");
            dic.Add(58, "ggge\"年\"M\"月\"D\"日\";@");

            JapaneseCalendar jcal = new JapaneseCalendar();
            if (jcal.Eras.Length > 4)
            {
                DateTimeFormatInfo diFormatInfo = new System.Globalization.CultureInfo("ja-JP").DateTimeFormat;
                diFormatInfo.Calendar = jcal;
                // GetEraName takes the 1-based era 5, which goes into array slot 4 because the
                // arrays are zero-based.
                _japanEraNames[4] = diFormatInfo.GetEraName(5);
                _japanAbbrEraNames[4] = diFormatInfo.GetAbbreviatedEraName(5);
                _japanAbbrEnEraNames[4] = GetAbbreviatedEnglishEraNames(diFormatInfo, 4);
            }

            _builtInFormats = dic;
        }

        /// <summary>
        /// Reads the non-public AbbreviatedEnglishEraNames property of DateTimeFormatInfo by
        /// reflection and returns the entry at the zero-based era index.
        /// </summary>
        internal static string GetAbbreviatedEnglishEraNames(DateTimeFormatInfo fi, int era)
        {
            return ((string[])fi.GetType().GetProperty("AbbreviatedEnglishEraNames", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fi, null))[era];
        }

        internal static IDictionary GetFormats()
        {
            return _builtInFormats;
        }

        /// <summary>
        /// For dates on or after firstJapaneseDate, GetEra returns a 1-based era, so era - 1 picks
        /// the array entry. ggg becomes the full era name, gg the short name, g the quoted letter,
        /// and ee or e the year within the era. Longer tokens are replaced first so that the g and
        /// e rules don't split them. Example: year 2 of an era turns ee into 02 and e into 2.
        /// </summary>
        internal static string FormatJapaneseDateTime(string fmt, DateTime value)
        {
            if (value >= firstJapaneseDate)
            {
                if (_japaneseCalendar == null)
                {
                    _japaneseCalendar = new JapaneseCalendar();
                }
                int era = _japaneseCalendar.GetEra(value);
                fmt = XLStyle.ReplaceUnquoted(fmt, "ggg", _japanEraNames[era -1]);
                fmt = XLStyle.ReplaceUnquoted(fmt, "gg", _japanAbbrEraNames[era - 1]);
                fmt = XLStyle.ReplaceUnquoted(fmt, "g", _japanAbbrEnEraNames[era - 1]);

                fmt = XLStyle.ReplaceUnquoted(fmt, "ee", _japaneseCalendar.GetYear(value).ToString("00"));
                fmt = XLStyle.ReplaceUnquoted(fmt, "e", _japaneseCalendar.GetYear(value).ToString());

                return value.ToString(fmt);
            }
            else
            {
                // Earlier dates have no era, so ee and e both become the four-digit Gregorian
                // year, and plain Replace is used without regard to quoting.
                fmt = fmt.Replace("ee", "yyyy");
                fmt = fmt.Replace("e", "yyyy");

                return value.ToString(fmt);
            }
        }
    }
}
