/*
 * Builds a table that maps short format ids to number-format strings, once per process, and hands
 * that same table to callers through GetFormats. The static constructor fills the table on first
 * use of the type. Only entry 14 depends on the environment: it takes the short date pattern of
 * the current UI culture at that moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace C1.Xaml.Excel
{
    internal class BuiltInFormats
    {
        /// <summary>
        /// Only the static constructor assigns this field. It is typed as a non-generic IDictionary
        /// but holds a Dictionary keyed by short.
        /// </summary>
        static IDictionary _formats;
        static BuiltInFormats()
        {
            // A neutral UI culture borrows its parent's date format, or the invariant one when it
            // has no parent; a specific culture uses its own.
            var fmt = CultureInfo.CurrentUICulture.IsNeutralCulture ? (CultureInfo.CurrentUICulture.Parent != null ? CultureInfo.CurrentUICulture.Parent.DateTimeFormat : CultureInfo.InvariantCulture.DateTimeFormat) : CultureInfo.CurrentUICulture.DateTimeFormat;
            var list = new Dictionary<short, string>();
            // The keys skip some ranges, such as 23 to 29. Adding a repeated key would throw and
            // make type initialization fail.
            list.Add(0, String.Empty);
            list.Add(1, "0");
            list.Add(2, "0.00");
            list.Add(3, "#,##0");
            list.Add(4, "#,##0.00");
            list.Add(5, "\"$\"#,##0_);(\"$\"#,##0)");
            list.Add(6, "\"$\"#,##0_);[Red](\"$\"#,##0)");
            list.Add(7, "\"$\"#,##0.00_);(\"$\"#,##0.00)");
            list.Add(8, "\"$\"#,##0.00_);[Red](\"$\"#,##0.00)");
            list.Add(9, "0%");
            list.Add(10, "0.00%");
            list.Add(11, "0.00E+00");
            list.Add(12, "# ?/?");
            list.Add(13, "# ??/??");
            // This is a snapshot of the culture's pattern, so later culture changes do not update
            // it.
            list.Add(14, fmt.ShortDatePattern);
            list.Add(15, "D-MMM-YY");
            list.Add(16, "D-MMM");
            list.Add(17, "MMM-YY");
            list.Add(18, "h:mm AM/PM");
            list.Add(19, "h:mm:ss AM/PM");
            list.Add(20, "H:mm");
            list.Add(21, "H:mm:ss");
            list.Add(22, "M/D/YY H:mm");
            list.Add(37, "_(#,##0_);(#,##0)");
            list.Add(38, "_(#,##0_);[Red](#,##0)");
            list.Add(39, "_(#,##0.00_);(#,##0.00)");
            list.Add(40, "_(#,##0.00_);[Red](#,##0.00)");
            list.Add(41, "_(\"$\"* #,##0_);_(\"$\"* (#,##0);_(\"$\"* \"-\"_);_(@_)");
            list.Add(42, "_(* #,##0_);_(* (#,##0);_(* \"-\"_);_(@_)");
            list.Add(43, "_(* #,##0.00_);_(* \\(#,##0.00\\);_(* \"-\"??_);_(@_)");
            list.Add(44, "_(\"$\"* #,##0.00_);_(\"$\"* \\(#,##0.00\\);_(\"$\"* \"-\"??_);_(@_)");
            list.Add(45, "mm:ss");
            list.Add(46, "[h]:mm:ss");
            list.Add(47, "mm:ss.0");
            list.Add(48, "##0.0E+0");
            list.Add(49, "@");
            list.Add(30, "M/D/YY");
            list.Add(31, "YYYY\"年\"M\"月\"D\"日\"");
            list.Add(32, "hh\"時\"mm\"分\";@");
            list.Add(33, "hh\"時\"mm\"分\"ss\"秒\";@");
            list.Add(55, "YYYY\"年\"M\"月\"");
            list.Add(56, "M\"月\"D\"日\";@");
            list.Add(57, "ge.M.D;@");
            list.Add(58, "ggge\"年\"M\"月\"D\"日\";@");
            _formats = list;
        }

        /// <summary>
        /// Returns the shared instance, so any change a caller makes is seen by every later caller.
        /// </summary>
        internal static IDictionary GetFormats()
        {
            return _formats;
        }
    }
}
