// Written from its caller (GridSaveLoad, which saves and loads the grid through the workbook library): turns the
// grid's .NET format strings into Excel number formats and back. Standard .NET specifiers become the Excel format
// they stand for; in custom formats the date and time parts are translated and the rest is kept.
using System;
using System.Globalization;
using System.Text;

namespace C1.Win.BrateTra
{
    internal static class ExcelFormat
    {
        /// <summary>The Excel number format for a .NET format string applied to values of the given type.</summary>
        internal static string FromDotNet(string format, Type dataType)
        {
            if (string.IsNullOrEmpty(format))
                return string.Empty;
            bool isDate = dataType == typeof(DateTime) || dataType == typeof(DateTime?);
            DateTimeFormatInfo dtf = CultureInfo.CurrentCulture.DateTimeFormat;
            if (format.Length == 1 && isDate)
            {
                switch (format[0])
                {
                    case 'd': return DatePart(dtf.ShortDatePattern);
                    case 'D': return DatePart(dtf.LongDatePattern);
                    case 't': return DatePart(dtf.ShortTimePattern);
                    case 'T': return DatePart(dtf.LongTimePattern);
                    case 'g': return DatePart(dtf.ShortDatePattern + " " + dtf.ShortTimePattern);
                    case 'G': return DatePart(dtf.ShortDatePattern + " " + dtf.LongTimePattern);
                    default: return DatePart(format);
                }
            }
            if (!isDate && format.Length <= 3 && char.IsLetter(format[0]) && (format.Length == 1 || char.IsDigit(format[1])))
            {
                int digits;
                if (!int.TryParse(format.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out digits))
                    digits = -1;
                string dec = digits > 0 ? "." + new string('0', digits) : string.Empty;
                switch (char.ToUpperInvariant(format[0]))
                {
                    case 'N': return "#,##0" + (digits < 0 ? ".00" : dec);
                    case 'F': return "0" + (digits < 0 ? ".00" : dec);
                    case 'C': return "\"" + CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol + "\"#,##0" + (digits < 0 ? ".00" : dec);
                    case 'P': return "0" + (digits < 0 ? ".00" : dec) + "%";
                    case 'E': return "0" + (digits < 0 ? ".000000" : dec) + "E+00";
                    case 'D': return digits > 0 ? new string('0', digits) : "0";
                    case 'G': return "General";
                }
            }
            return isDate ? DatePart(format) : format;
        }

        /// <summary>The .NET format string for an Excel number format ("General" and text give none).</summary>
        internal static string ToDotNet(string format)
        {
            if (string.IsNullOrEmpty(format) || string.Equals(format, "General", StringComparison.OrdinalIgnoreCase) || format == "@")
                return string.Empty;
            int semi = format.IndexOf(';');
            if (semi >= 0)
                format = format.Substring(0, semi);
            bool isDate = format.IndexOfAny("dyhs".ToCharArray()) >= 0 && format.IndexOf('#') < 0 && format.IndexOf('0') < 0;
            if (!isDate)
                return format.Replace("\"", "'");
            // months are M in .NET; Excel writes m for both months and minutes (minutes follow h or precede s)
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < format.Length; i++)
            {
                char c = format[i];
                if (c == 'm')
                {
                    string before = sb.ToString().TrimEnd(':', ' ');
                    bool minutes = before.EndsWith("h", StringComparison.OrdinalIgnoreCase) || before.EndsWith("H")
                        || format.IndexOf(":s", i, StringComparison.OrdinalIgnoreCase) >= 0;
                    sb.Append(minutes ? 'm' : 'M');
                }
                else if (string.Compare(format, i, "AM/PM", 0, 5, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    sb.Append("tt");
                    i += 4;
                }
                else
                    sb.Append(c == '"' ? '\'' : c);
            }
            string result = sb.ToString();
            return result.Contains("tt") ? result : result.Replace('h', 'H');
        }

        // a .NET date pattern as an Excel date format: M (month) -> m, H (24 hours) -> h, tt -> AM/PM
        static string DatePart(string pattern)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < pattern.Length; i++)
            {
                char c = pattern[i];
                if (c == 't')
                {
                    while (i + 1 < pattern.Length && pattern[i + 1] == 't') i++;
                    sb.Append("AM/PM");
                }
                else if (c == 'M') sb.Append('m');
                else if (c == 'H') sb.Append('h');
                else if (c == '\'') sb.Append('"');
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
