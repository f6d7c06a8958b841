/*
 * Builds, once per process, a fixed lookup from short numeric format ids to format-code strings,
 * and hands the same table to every caller through GetFormats. The static constructor fills the
 * table before first use, so callers never see it partly built.
 */
namespace C1.ZenraFen
{
  internal class BuiltInFormats
  {
    /// <summary>
    /// Set only by the static constructor; keys are boxed short values, so a lookup with an int key
    /// such as 14 finds nothing, because a boxed int never equals a boxed short.
    /// </summary>
    private static System.Collections.IDictionary _formats;

    static BuiltInFormats()
        {
            // The culture is read when the type is first initialized, so a later change to the
            // thread's culture does not alter entry 14.
            System.Globalization.DateTimeFormatInfo dateTimeFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
            // ListDictionary searches its entries one by one and enumerates them in the order they
            // were added.
            var dictionary = new System.Collections.Specialized.ListDictionary();
            dictionary.Add((short) 0, string.Empty);
            dictionary.Add((short) 1, "0");
            dictionary.Add((short) 2, "0.00");
            dictionary.Add((short) 3, "#,##0");
            dictionary.Add((short) 4, "#,##0.00");
            dictionary.Add((short) 5, "\"$\"#,##0_);(\"$\"#,##0)");
            dictionary.Add((short) 6, "\"$\"#,##0_);[Red](\"$\"#,##0)");
            dictionary.Add((short) 7, "\"$\"#,##0.00_);(\"$\"#,##0.00)");
            dictionary.Add((short) 8, "\"$\"#,##0.00_);[Red](\"$\"#,##0.00)");
            dictionary.Add((short) 9, "0%");
            dictionary.Add((short) 10, "0.00%");
            dictionary.Add((short) 11, "0.00E+00");
            dictionary.Add((short) 12, "# ?/?");
            dictionary.Add((short) 13, "# ??/??");
            // Only this entry depends on the culture; the others are constant strings.
            dictionary.Add((short) 14, dateTimeFormat.ShortDatePattern);
            dictionary.Add((short) 15, "D-MMM-YY");
            dictionary.Add((short) 16, "D-MMM");
            dictionary.Add((short) 17, "MMM-YY");
            dictionary.Add((short) 18, "h:mm AM/PM");
            dictionary.Add((short) 19, "h:mm:ss AM/PM");
            dictionary.Add((short) 20, "H:mm");
            dictionary.Add((short) 21, "H:mm:ss");
            dictionary.Add((short) 22, "M/D/YY H:mm");
            // Ids 23 to 29 and 34 to 36 have no entry, so a lookup for them returns null.
            dictionary.Add((short) 37, "_(#,##0_);(#,##0)");
            dictionary.Add((short) 38, "_(#,##0_);[Red](#,##0)");
            dictionary.Add((short) 39, "_(#,##0.00_);(#,##0.00)");
            dictionary.Add((short) 40, "_(#,##0.00_);[Red](#,##0.00)");
            dictionary.Add((short) 41, "_(\"$\"* #,##0_);_(\"$\"* (#,##0);_(\"$\"* \"-\"_);_(@_)");
            dictionary.Add((short) 42, "_(* #,##0_);_(* (#,##0);_(* \"-\"_);_(@_)");
            dictionary.Add((short) 43, "_(* #,##0.00_);_(* \\(#,##0.00\\);_(* \"-\"??_);_(@_)");
            dictionary.Add((short) 44, "_(\"$\"* #,##0.00_);_(\"$\"* \\(#,##0.00\\);_(\"$\"* \"-\"??_);_(@_)");
            dictionary.Add((short) 45, "mm:ss");
            dictionary.Add((short) 46, "[h]:mm:ss");
            dictionary.Add((short) 47, "mm:ss.0");
            dictionary.Add((short) 48, "##0.0E+0");
            dictionary.Add((short) 49, "@");
            // Ids 30 to 33 come after 49 here, so enumeration is not sorted by id; adding an id
            // already present throws.
            dictionary.Add((short) 30, "M/D/YY");
            dictionary.Add((short) 31, "YYYY\"年\"M\"月\"D\"日\"");
            dictionary.Add((short) 32, "hh\"時\"mm\"分\";@");
            dictionary.Add((short) 33, "hh\"時\"mm\"分\"ss\"秒\";@");
            dictionary.Add((short) 55, "YYYY\"年\"M\"月\"");
            dictionary.Add((short) 56, "M\"月\"D\"日\";@");
            dictionary.Add((short) 57, "YYYY.M.D;@");
            dictionary.Add((short) 58, "YYYY\"年\"M\"月\"D\"日\";@");
            _formats = (System.Collections.IDictionary) dictionary;
        }

    /// <summary>
    /// Returns the shared instance itself, not a copy.
    /// </summary>
    internal static System.Collections.IDictionary GetFormats()
    {
      return _formats;
    }
  }
}
