/*
 * Turns raw text from a data source into display text for a named format, and sets a DataColumn's
 * type and default value to match that same format name. Both methods share one static table that
 * maps each entry of NumberFormatOptions.formatList to the FormatEnum value at the same index;
 * whichever method runs first builds it. A name found in that table selects a fixed conversion.
 * Any other string is used as a .NET format pattern. Conversion errors are caught and shown as
 * "???" instead of being thrown.
 */
namespace C1.Win.C1List.Util
{
  internal class NumberFormat
  {
    /// <summary>
    /// Null until DoFormat or InitDataColumnType first runs, then kept for the process; maps a
    /// format name to its FormatEnum value.
    /// </summary>
    internal static System.Collections.Hashtable m_formats = default(System.Collections.Hashtable);
    internal static string DoFormat(string Source, string fmt, System.ComponentModel.PropertyDescriptor pd)
    {
      if (m_formats == null)
      {
        m_formats = new System.Collections.Hashtable();
        // Entry i maps to (FormatEnum)i, so the order of formatList must match the order of the
        // FormatEnum members or names select the wrong conversion.
        for (int i = 0; i < NumberFormatOptions.formatList.GetLength(0); i++)
        {
          m_formats.Add(NumberFormatOptions.formatList[i], (NumberFormatOptions.FormatEnum)i);
        }
      }
      if (m_formats.Contains(fmt))
      {
        // Empty input returns empty text rather than reaching Convert, which would throw and show
        // "???" for a blank cell.
        if (Source.Length == 0)
        {
          return "";
        }
        try
        {
          switch ((NumberFormatOptions.FormatEnum)m_formats[fmt])
          {
            case NumberFormatOptions.FormatEnum.Currency:
              // Parsing and the standard numeric formats use the current culture, so "1234.5"
              // comes out with that culture's currency symbol and separators.
              return System.Convert.ToDouble(Source).ToString("c");
            case NumberFormatOptions.FormatEnum.Fixed:
              return System.Convert.ToDouble(Source).ToString("f");
            case NumberFormatOptions.FormatEnum.Standard:
              return System.Convert.ToDouble(Source).ToString("n");
            case NumberFormatOptions.FormatEnum.Percent:
              return System.Convert.ToDouble(Source).ToString("p");
            case NumberFormatOptions.FormatEnum.Scientific:
              return System.Convert.ToDouble(Source).ToString("e");
            case NumberFormatOptions.FormatEnum.Yes_No:
              // Convert.ToBoolean on a string accepts only "True" or "False", ignoring case; "1"
              // or "Y" throws and yields "???".
              return System.Convert.ToBoolean(Source) ? "Yes" : "No";
            case NumberFormatOptions.FormatEnum.True_False:
              return System.Convert.ToBoolean(Source) ? "True" : "False";
            case NumberFormatOptions.FormatEnum.On_Off:
              return System.Convert.ToBoolean(Source) ? "On" : "Off";
            case NumberFormatOptions.FormatEnum.GeneralDate:
              // For a DateTime, "f" is the full date with short time, unlike the fixed-point "f"
              // used for numbers above.
              return System.Convert.ToDateTime(Source).ToString("f");
            case NumberFormatOptions.FormatEnum.LongDate:
              return System.Convert.ToDateTime(Source).ToLongDateString();
            case NumberFormatOptions.FormatEnum.MediumDate:
              // Day, abbreviated month name and two-digit year, joined by hyphens, with month
              // names from the current culture.
              return System.Convert.ToDateTime(Source).ToString("dd-MMM-yy");
            case NumberFormatOptions.FormatEnum.ShortDate:
              return System.Convert.ToDateTime(Source).ToShortDateString();
            case NumberFormatOptions.FormatEnum.LongTime:
              return System.Convert.ToDateTime(Source).ToLongTimeString();
            case NumberFormatOptions.FormatEnum.MediumTime:
              // 12-hour clock with the AM/PM designator.
              return System.Convert.ToDateTime(Source).ToString("hh:mm tt");
            case NumberFormatOptions.FormatEnum.ShortTime:
              return System.Convert.ToDateTime(Source).ToShortTimeString();
            case NumberFormatOptions.FormatEnum.ZeroPercent:
              // The "%" specifier multiplies by 100, and "0" rounds to a whole number, so 0.256
              // shows as "26%".
              return System.Convert.ToDouble(Source).ToString("0%");
            case NumberFormatOptions.FormatEnum.ZerozeroPercent:
              // 0.256 shows as "25.60%".
              return System.Convert.ToDouble(Source).ToString("0.00%");
            default:
              // FormatEnum values without a case of their own leave the source text unchanged.
              return Source;
          }
        }
        catch (System.Exception)
        {
          // Any parse or format exception from the cases above ends here.
          return "???";
        }
      }
      try
      {
        if (Source == "")
        {
          return "";
        }
        // A property descriptor's TypeConverter parses the text into the property's own type, so
        // fmt can be a date or other non-numeric pattern applied through the composite "{0:fmt}".
        if (pd != null)
        {
          object converted = pd.Converter.ConvertFrom(Source);
          return string.Format("{0:" + fmt + "}", converted);
        }
        // With no descriptor, the text is treated as a number, so fmt "0.0" on "3.14159" gives
        // "3.1".
        return System.Convert.ToDouble(Source).ToString(fmt);
      }
      catch (System.Exception)
      {
        return "???";
      }
    }
    /// <summary>
    /// Sets the column's storage type from the format's category so stored values suit the
    /// conversion DoFormat will apply later.
    /// </summary>
    internal static void InitDataColumnType(System.Data.DataColumn dc, string fmt)
    {
      // Builds the same table as DoFormat, in case this method runs first.
      if (m_formats == null)
      {
        m_formats = new System.Collections.Hashtable();
        for (int i = 0; i < NumberFormatOptions.formatList.GetLength(0); i++)
        {
          m_formats.Add(NumberFormatOptions.formatList[i], (NumberFormatOptions.FormatEnum)i);
        }
      }
      if (m_formats.Contains(fmt))
      {
        // If assigning DataType or DefaultValue throws, the exception is swallowed and the column
        // keeps whatever was set before the throw.
        try
        {
          switch ((NumberFormatOptions.FormatEnum)m_formats[fmt])
          {
            case NumberFormatOptions.FormatEnum.Standard:
            case NumberFormatOptions.FormatEnum.Currency:
            case NumberFormatOptions.FormatEnum.Fixed:
            case NumberFormatOptions.FormatEnum.Percent:
            case NumberFormatOptions.FormatEnum.Scientific:
            case NumberFormatOptions.FormatEnum.ZeroPercent:
            case NumberFormatOptions.FormatEnum.ZerozeroPercent:
              dc.DataType = System.Type.GetType("System.Decimal");
              dc.DefaultValue = 0;
              break;
            case NumberFormatOptions.FormatEnum.GeneralDate:
            case NumberFormatOptions.FormatEnum.LongDate:
            case NumberFormatOptions.FormatEnum.MediumDate:
            case NumberFormatOptions.FormatEnum.ShortDate:
            case NumberFormatOptions.FormatEnum.LongTime:
            case NumberFormatOptions.FormatEnum.MediumTime:
            case NumberFormatOptions.FormatEnum.ShortTime:
              dc.DataType = System.Type.GetType("System.DateTime");
              dc.DefaultValue = System.DateTime.MinValue;
              break;
            case NumberFormatOptions.FormatEnum.Yes_No:
            case NumberFormatOptions.FormatEnum.True_False:
            case NumberFormatOptions.FormatEnum.On_Off:
              dc.DataType = System.Type.GetType("System.Boolean");
              dc.DefaultValue = false;
              break;
            default:
              dc.DataType = System.Type.GetType("System.String");
              dc.DefaultValue = "";
              break;
          }
        }
        catch (System.Exception)
        {
        }
      }
      else
      {
        // Names outside the table, such as custom patterns, get a String column with an empty
        // default.
        dc.DataType = System.Type.GetType("System.String");
        dc.DefaultValue = "";
      }
    }
  }
}
