/*
 * Holds an XML number-format element and converts between .NET format strings and spreadsheet
 * format codes. SetDotNetFormat runs the .NET-to-spreadsheet conversion into the formatCode
 * attribute, and GetDotNetFormat converts that attribute back. Both directions rewrite tokens only
 * outside quoted text, through IndexOfAnyUnquoted and ReplaceUnquoted. The .NET-to-spreadsheet
 * direction reads the current UI culture's number and date settings, so the same input can give
 * different codes under different cultures.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Text.RegularExpressions;

namespace C1.Silverlight.FlexGridExcel
{
  public class XLNumberFormat
  {
        // ctor
        public XLNumberFormat()
        {
            Element = new XElement(XLWorkbook.SheetNS + "numFmt");
        }
        public XLNumberFormat(XElement element)
        {
            Element = element ?? new XElement(XLWorkbook.SheetNS + "numFmt");
        }

        // expose the underlying element so users can change as needed
        public XElement Element { get; private set; }

        /// <summary>
        /// A missing formatCode attribute reads as an empty string.
        /// </summary>
        internal string FormatCode
        {
            get { return Element.Attribute("formatCode") != null ? Element.Attribute("formatCode").Value : string.Empty; }
            set { Element.SetAttributeValue("formatCode", value); }
        }
        public int? Id
        {
            // A missing numFmtId reads as null; a present value is parsed with the invariant
            // culture and throws if it is not an integer.
            get { return Element.Attribute("numFmtId") != null ? int.Parse(Element.Attribute("numFmtId").Value, CultureInfo.InvariantCulture) : (int?)null; }
            set { Element.SetAttributeValue("numFmtId", value); }
        }

        // custom parse methods
        public void SetDotNetFormat(string fmt, Type dataType)
        {
            // dataType decides whether letters such as "d" or "f" are read as number or date
            // patterns.
            this.FormatCode = FormatDotNetToXL(fmt, dataType);
        }
        public string GetDotNetFormat()
        {
            return FormatXLToDotNet(this.FormatCode);
        }

        // structural equality
        public override bool Equals(object obj)
        {
            var other = obj as XLNumberFormat;
            // Only FormatCode is compared, so two formats with different Ids but the same code are
            // equal.
            return other != null && this.FormatCode.Equals(other.FormatCode);
        }

        #region ** private

        // convert a .NET format to an Excel format
        private static string FormatDotNetToXL(string fmt, System.Type dataType)
        {
            // empty format?
            if (fmt == null || fmt.Length == 0)
            {
                // An empty format gives an empty code except for DateTime columns, which fall back
                // to the short date pattern "d".
                if (dataType != typeof(DateTime)) return string.Empty;
                fmt = "d";
            }

            // figure out if this is a date/number format
            bool needConvert = dataType == null || dataType == typeof(object) || dataType == typeof(DateTime);

            // get info needed to produce custom format
            var nfi = CultureInfo.CurrentUICulture.NumberFormat;
            var dfi = CultureInfo.CurrentUICulture.DateTimeFormat;
            // The default decimal count comes from the culture, and currency formats use the
            // currency decimal count instead.
            var digits = nfi.NumberDecimalDigits;
            if (fmt.StartsWith("c") || fmt.StartsWith("C"))
            {
                digits = nfi.CurrencyDecimalDigits;
            }

            // look for patterns like n2, n0, etc
            if (_rxCharDigits.Match(fmt).Success)
            {
                try
                {
                    // A letter followed by digits, such as "N2", keeps the letter and sets digits
                    // to 2, and is always treated as a number pattern. "N2" therefore gives
                    // "#,##0.00" even for a DateTime column. The catch covers digit strings too
                    // large for int.
                    digits = int.Parse(fmt.Substring(1), CultureInfo.InvariantCulture);
                    fmt = fmt.Substring(0, 1);
                    needConvert = false;
                }
                catch { }
            }

            // build decimals string
            var strDigits = string.Empty;
            if (digits > 0)
            {
                // Zero digits gives no decimal part at all, so "n0" becomes "#,##0".
                strDigits = "." + new string('0', digits);
            }

            // parse the format into an Excel pattern
            switch (fmt)
            {
                case "c":
                case "C":
                    // Currency, n, p, e and x are handled the same way whatever the data type.
                    return GetCurrencyFormat(nfi, strDigits);
                case "n":
                case "N":
                    return string.Format("#,##0{0}", strDigits);
                case "p":
                case "P":
                    // Example: "p1" gives "0.0%".
                    return string.Format("0{0}%", strDigits);
                case "e":
                case "E":
                    // With no decimals this returns a single-digit mantissa pattern.
                    return strDigits.Length > 0 ? string.Format("0{0}E+000", strDigits) : "0E+000";
                case "x":
                case "X":
                    // Hexadecimal has no spreadsheet equivalent, so the cell gets no number
                    // format.
                    return string.Empty; // no valid Excel representation
            }

            // numeric formats
            if (!needConvert)
            {
                switch (fmt)
                {
                    case "d":
                    case "D":
                        // "d" with digits zero-pads the integer: "D3" gives "000". At least one 0
                        // is always produced.
                        return new string('0', Math.Max(1, digits));
                    case "f":
                    case "F":
                        // Example: "f2" gives "0.00".
                        return string.Format("0{0}", strDigits);
                    case "g":
                    case "G":
                        return string.Empty; // no valid Excel representation
                }
            }

            // .NET standard date/time formats
            if (needConvert)
            {
                // For untyped or DateTime columns, single-letter standard formats expand to the
                // current culture's full pattern, which the block below then converts token by
                // token.
                switch (fmt)
                {
                    case "D":
                        fmt = dfi.LongDatePattern;
                        break;
                    case "d":
                        fmt = dfi.ShortDatePattern;
                        break;
                    case "t":
                        fmt = dfi.ShortTimePattern;
                        break;
                    case "T":
                        fmt = dfi.LongTimePattern;
                        break;
                    case "f":
                        fmt = dfi.LongDatePattern + " " + dfi.ShortTimePattern;
                        break;
                    case "F":
                        fmt = dfi.LongDatePattern + " " + dfi.LongTimePattern;
                        break;
                    case "g":
                        fmt = dfi.ShortDatePattern + " " + dfi.ShortTimePattern;
                        break;
                    case "G":
                        fmt = dfi.ShortDatePattern + " " + dfi.LongTimePattern;
                        break;
                    case "m":
                    case "M":
                        fmt = dfi.MonthDayPattern;
                        break;
                    case "r":
                    case "R":
                        fmt = dfi.RFC1123Pattern;
                        break;
                    case "s":
                        fmt = dfi.SortableDateTimePattern;
                        break;
                    case "u":
                        fmt = dfi.UniversalSortableDateTimePattern;
                        break;
                    case "U":
                        fmt = dfi.FullDateTimePattern;
                        break;
                    case "y":
                    case "Y":
                        fmt = dfi.YearMonthPattern;
                        break;
                }
            }

            // convert .NET (ICU) format into Excel format
            if (needConvert)
            {
                // deal with fractional seconds
                var s = fmt.ToLower();
                // The time block runs when s, the lowercased pattern before any rewriting, has an
                // unquoted s, a or colon. Example: "h:mm tt" has a colon and a t, so h becomes H,
                // giving "H:mm tt". It has no d, y or slash, so the date block is skipped, and tt
                // then gives "H:mm AM/PM".
                if (IndexOfAnyUnquoted(s, _timeChars) > -1)
                {
                    // ".ff" must be replaced before ".f", or ".ff" would become ".0f".
                    fmt = ReplaceUnquoted(fmt, ".ff", ".00");
                    fmt = ReplaceUnquoted(fmt, ".f", ".0");
                    if (fmt.IndexOf('t') > -1)
                    {
                        // With an AM/PM marker present, hours are upper-cased; the spreadsheet
                        // code's AM/PM marker sets 12-hour display.
                        fmt = ReplaceUnquoted(fmt, "h", "H");
                    }
                }

                // minutes, months
                if (IndexOfAnyUnquoted(s, _dateChars) > -1)
                {
                    // .NET months (M) become m and days and years are upper-cased. Example:
                    // "yyyy-MM-dd" becomes "YYYY-mm-DD".
                    fmt = ReplaceUnquoted(fmt, "M", "m");
                    fmt = ReplaceUnquoted(fmt, "d", "D");
                    fmt = ReplaceUnquoted(fmt, "y", "Y");
                }

                // am/pm
                fmt = ReplaceUnquoted(fmt, "tt", "AM/PM");
                // tt is replaced first so a double t becomes one AM/PM marker rather than two A/P
                // markers.
                fmt = ReplaceUnquoted(fmt, "t", "A/P");
            }

            // convert quotes
            fmt = fmt.Replace("'", "\"");

            // done!
            return fmt;
        }
        /// <summary>
        /// Both character sets are matched against lowercased strings, so case does not affect
        /// detection.
        /// </summary>
        private static char[] _timeChars = new char[] { 's', 'a', ':' };
        private static char[] _dateChars = new char[] { 'd', 'y', '/' };

        // convert Excel format to .NET format
        private static string FormatXLToDotNet(string fmt)
        {
            // build the format manually
            if (fmt != null && fmt.Length > 0)
            {
                // replace currency with literal string
                fmt = _rxCurrency.Replace(fmt, "'$1'");

                // get rid of brackets except for currency
                fmt = _rxBrackets.Replace(fmt, string.Empty);

                // convert fraction format
                fmt = _rxFraction.Replace(fmt, ".####");

                // remove other unsupported tokens
                fmt = ReplaceUnquoted(fmt, "*", string.Empty);
                // Backslash escapes, repeat-fill stars, underscore padding and the text
                // placeholder @ have no .NET counterpart and are removed outside quotes.
                fmt = ReplaceUnquoted(fmt, "\\", string.Empty);
                // The two-character padding forms are removed before the bare underscore so the
                // padded character goes with it.
                fmt = ReplaceUnquoted(fmt, "_(", string.Empty);
                fmt = ReplaceUnquoted(fmt, "_)", string.Empty);
                fmt = ReplaceUnquoted(fmt, "_-", string.Empty);
                fmt = ReplaceUnquoted(fmt, "_", string.Empty);
                fmt = ReplaceUnquoted(fmt, "@", string.Empty);

                // detect date/time formats
                var s = fmt.ToLower();
                // As in the other direction, detection uses s, the lowercased text before this
                // block's rewrites, so both blocks can run for date-and-time formats.
                if (IndexOfAnyUnquoted(s, _timeChars) > -1)
                {
                    fmt = ReplaceUnquoted(fmt, "h", "H");
                    fmt = ReplaceUnquoted(fmt, "S", "s");
                    // ".00" must be replaced before ".0", or ".00" would become ".f0".
                    fmt = ReplaceUnquoted(fmt, ".00", ".ff");
                    fmt = ReplaceUnquoted(fmt, ".0", ".f");

                    if (IndexOfAnyUnquoted(s, _dateChars) > -1)
                    {
                        // deal with ':mm' format
                        fmt = ReplaceUnquoted(fmt, ":MM", ":mm");
                        // A format with both date and time characters keeps minutes as lower case
                        // after a colon; elsewhere M is left for the date block.
                        fmt = ReplaceUnquoted(fmt, ":M", ":m");
                    }
                    else
                    {
                        // no date chars, assume minutes
                        fmt = ReplaceUnquoted(fmt, "M", "m");
                    }

                    // format am/pm
                    fmt = ReplaceUnquoted(fmt, "am/pm", "tt", true);
                    // Case-insensitive, so "AM/PM", "am/pm" and "A/P" are all recognised.
                    fmt = ReplaceUnquoted(fmt, "a/p", "t", true);
                    if (fmt.IndexOf('t') > -1)
                    {
                        fmt = ReplaceUnquoted(fmt, "H", "h");
                    }

                    // no multi-part format support
                    int formatIndex = fmt.IndexOf(';');
                    if (formatIndex > -1)
                    {
                        // Only the first section of a multi-section date or time format is kept.
                        fmt = fmt.Substring(0, formatIndex);
                    }
                }

                // detect date/time formats
                if (IndexOfAnyUnquoted(s, _dateChars) > -1)
                {
                    // deal with date format
                    fmt = ReplaceUnquoted(fmt, "m", "M");
                    // The date block turns every unquoted m into M, so it also catches minutes.
                    // Example: "h:mm AM/PM" counts as a date because of the slash in AM/PM. It
                    // becomes "h:mm tt" above, then "h:MM tt" here, and the colon rule below
                    // restores "h:mm tt".
                    fmt = ReplaceUnquoted(fmt, "D", "d");
                    fmt = ReplaceUnquoted(fmt, "Y", "y");
                    if (IndexOfAnyUnquoted(s, _timeChars) > -1)
                    {
                        // deal with ':mm' format
                        fmt = ReplaceUnquoted(fmt, ":MM", ":mm");
                        fmt = ReplaceUnquoted(fmt, ":M", ":m");
                    }

                    // no multi-part format support
                    int formatIndex = fmt.IndexOf(';');
                    if (formatIndex > -1)
                    {
                        fmt = fmt.Substring(0, formatIndex);
                    }
                }

                // convert quotes
                fmt = fmt.Replace("\"", "'");
            }

            // all done
            return fmt;
        }
        /// <summary>
        /// Matches a bracketed currency tag starting with a dollar sign and captures its text up to
        /// a hyphen or closing bracket. For example, "[$EUR-1]0.00" becomes "'EUR'0.00". It runs
        /// before bracket removal so the currency text survives.
        /// </summary>
        static System.Text.RegularExpressions.Regex _rxCurrency = new System.Text.RegularExpressions.Regex(@"\[\$([^\-\]]+)[^\]]*\]");
        /// <summary>
        /// Matches a letter followed only by digits, such as "N2" or "p0".
        /// </summary>
        static System.Text.RegularExpressions.Regex _rxCharDigits = new System.Text.RegularExpressions.Regex(@"^[A-Za-z][0-9]+$");
        /// <summary>
        /// Removes any remaining bracketed section, such as colour or condition tags.
        /// </summary>
        static System.Text.RegularExpressions.Regex _rxBrackets = new System.Text.RegularExpressions.Regex(@"\[[^\]]*\]");
        /// <summary>
        /// Matches a trailing fraction such as " ?/?" or " ??/100", which becomes up to four
        /// optional decimals.
        /// </summary>
        static System.Text.RegularExpressions.Regex _rxFraction = new System.Text.RegularExpressions.Regex(@" \?+/[0-9\?]+$");

        // build currency format from currency information
        private static string GetCurrencyFormat(NumberFormatInfo nfi, string strDigits)
        {
            // Builds a two-section code (positive;negative) from the culture's currency patterns,
            // using "$" as a placeholder and replacing it with the culture's quoted symbol at the
            // end.
            string Fmt = string.Empty;
            // The group separator is included only when the culture's first currency group size is
            // positive.
            string numDigits = nfi.CurrencyGroupSizes.Length > 0 && nfi.CurrencyGroupSizes[0] > 0 ? "#,##0" : "0";
            numDigits += strDigits;

            // positive: build based on currency info
            switch (nfi.CurrencyPositivePattern)
            {
                case 1:
                    Fmt = numDigits + "$;";
                    break;
                case 2:
                    Fmt = "$ " + numDigits + ";";
                    break;
                case 3:
                    Fmt = numDigits + " $;";
                    break;
                default:
                    // Pattern 0 lands in the default branch. With pattern 0 for both signs, group
                    // size 3 and ".00", the result is "$#,##0.00;($#,##0.00)".
                    Fmt = "$" + numDigits + ";";
                    break;
            }

            // negative: build based on currency info
            switch (nfi.CurrencyNegativePattern)
            {
                case 1:
                    Fmt += "-$" + numDigits;
                    break;
                case 2:
                    Fmt += "$-" + numDigits;
                    break;
                case 3:
                    Fmt += "$" + numDigits + "-";
                    break;
                case 4:
                    Fmt += "(" + numDigits + "$)";
                    break;
                case 5:
                    Fmt += "-" + numDigits + "$";
                    break;
                case 6:
                    Fmt += numDigits + "-$";
                    break;
                case 7:
                    Fmt += numDigits + "$-";
                    break;
                case 8:
                    Fmt += "-" + numDigits + " $";
                    break;
                case 9:
                    Fmt += "-$ " + numDigits;
                    break;
                case 10:
                    Fmt += numDigits + " $-";
                    break;
                case 11:
                    Fmt += "$ " + numDigits + "-";
                    break;
                case 12:
                    Fmt += "$ -" + numDigits;
                    break;
                case 13:
                    Fmt += numDigits + "- $";
                    break;
                case 14:
                    Fmt += "($ " + numDigits + ")";
                    break;
                case 15:
                    Fmt += "(" + numDigits + " $)";
                    break;
                default:
                    Fmt += "($" + numDigits + ")";
                    break;
            }

            // fix currency sign if different from USD
            if (nfi.CurrencySymbol != "$")
            {
                // The symbol is quoted so its characters are shown as literal text. For a symbol
                // other than "$", every placeholder in both sections is replaced.
                Fmt = Fmt.Replace("$", "\"" + nfi.CurrencySymbol + "\"");
            }

            // done
            return Fmt;
        }

        // find first occurrence of any of a set of characters
        static int IndexOfAnyUnquoted(string s, params char[] chars)
        {
            // Returns the index of the first character from chars that lies outside single quotes,
            // double quotes, bracketed sections and backslash escapes, or -1.
            var inQuote1 = false;
            var inQuote2 = false;
            var escape = false;
            var inBrackets = false;
            for (int i = 0; i < s.Length; i++)
            {
                var chr = s[i];
                if (!inQuote1 && !inQuote2 && !escape && !inBrackets)
                {
                    foreach (var cmp in chars)
                    {
                        if (chr == cmp)
                        {
                            return i;
                        }
                    }
                }
                // escape is true only for the character right after a single backslash, so a
                // double backslash does not escape the next character.
                escape = !escape && chr == '\\';
                if (chr == '\'' && !inQuote1) inQuote2 = !inQuote2;         // 'xxx'
                if (chr == '"' && !inQuote2) inQuote1 = !inQuote1;          // "xxx"
                // Bracket state is tracked only here; ReplaceUnquoted does not skip bracketed
                // text.
                if (chr == '[' && !inQuote1 && !inQuote2) inBrackets = true;
                if (chr == ']' && !inQuote1 && !inQuote2) inBrackets = false;
            }
            return -1;
        }
        // replace unquoted substrings within a string
        static string ReplaceUnquoted(string s, string find, string replace)
        {
            // Default overload uses a case-sensitive comparison.
            return ReplaceUnquoted(s, find, replace, false);
        }
        static string ReplaceUnquoted(string s, string find, string replace, bool ignoreCase)
        {
            // With a case-sensitive search, a string that lacks find is returned unchanged; the
            // case-insensitive path always scans, because IndexOf is case-sensitive.
            if (!ignoreCase && s.IndexOf(find) < 0)
            {
                return s;
            }
            var inQuote1 = false;
            var inQuote2 = false;
            var escape = false;
            var result = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                var chr = s[i];
                if (!inQuote1 && !inQuote2 && !escape)
                {
                    var count = find.Length;
                    // A match can start only at an unquoted, unescaped position. The matched
                    // characters are skipped without updating quote state, so a quote inside find
                    // or replace does not toggle quoting.
                    if (string.Compare(s, i, find, 0, count, ignoreCase ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture) == 0)
                    {
                        i += count - 1;
                        result.Append(replace);
                        continue;
                    }
                }
                result.Append(chr);
                // State is updated after the character is copied, so the opening quote itself is
                // written and quoting starts with the next character.
                escape = !escape && chr == '\\';
                if (chr == '\'' && !inQuote1) inQuote2 = !inQuote2;
                if (chr == '"' && !inQuote2) inQuote1 = !inQuote1;
            }
            return result.ToString();
        }

        #endregion

    }
}
