/*
 * Estimates how many decimal places a .NET numeric format string keeps, by formatting test values
 * made only of ones and counting how many ones survive. GetPrecision(format) merges the answers of
 * GetPrecision(double, format) for four such values, and NeedRound and NeedConversionToString both
 * read that merged number. int.MinValue means the format drops no digits or cannot be measured,
 * and int.MaxValue means exponential output, for which NeedConversionToString returns true.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;

namespace C1.DataEngine
{
    internal static partial class Utils
    {
        internal static class FormatToRound
        {
            private static Regex regexQuotesDouble = new Regex("\"[^\"]*\"");
            private static Regex regexQuotesSingle = new Regex("'[^']*'");
            private static Regex regexSlash = new Regex(@"\\.");
            private static Regex regexSpecifiers = new Regex(@"[^cdefgnprx0#.,%‰;]", RegexOptions.IgnoreCase);
            /// <summary>
            /// Matches a run of digits 1 to 9 together with the one character before it, when that
            /// character is neither a digit nor a standard specifier letter.
            /// </summary>
            private static Regex regexDigits = new Regex(@"[^cdefgnprx\d]([1-9]+)", RegexOptions.IgnoreCase);
            private static Regex regexOnlyDigits = new Regex(@"[^\d]", RegexOptions.IgnoreCase);
            private static Regex regexWhitespaces = new Regex(@"\s+");

            /// <summary>
            /// Removes the parts of a format that print literal text, meaning quoted strings,
            /// backslash escapes and such digit runs, leaving the characters that shape the number;
            /// dropping whitespace last also removes the spaces the digit step leaves behind.
            /// </summary>
            private static string CleanFormatString(string format)
            {
                format = regexQuotesDouble.Replace(format, "");
                format = regexQuotesSingle.Replace(format, "");
                format = regexSlash.Replace(format, "");
                format = regexDigits.Replace(format, " ");
                format = regexSlash.Replace(format, "");
                format = regexSlash.Replace(format, "");
                format = regexWhitespaces.Replace(format, "");
                char[] validSpecifiers = new char[]{
                        'c','d','e','f','g', 'n', 'p', 'r', 'x',
                        '0', '#', '.', ',', '%','‰', ';', '+', '-'
                    };
                return format;
            }
            private static bool HasDigits(string s)
            {
                s = regexOnlyDigits.Replace(s, "");
                for (int i = 0; i < s.Length; i++)
                    if (char.IsDigit(s[i])) return true;
                return false;
            }
            private static int CountOnes(string s)
            {
                s = regexOnlyDigits.Replace(s, "");
                int count = 0;
                for (int i = 0; i < s.Length; i++)
                    if (s[i] == '1') count++;
                return count;
            }
            internal static bool IsHexadecimal(string format)
            {
                // Accepts only x or X, optionally followed by an integer, in at most three
                // characters, such as X8.
                if (string.IsNullOrEmpty(format) || format.Length > 3) return false;
                int n;
                if (char.ToLower(format[0]) == 'x' && (format.Length == 1 || int.TryParse(format.Substring(1), out n)))
                    return true;
                return false;
            }
            private static bool IsExponent(string format)
            {
                if (string.IsNullOrEmpty(format) || format.Length > 3) return false;
                int n;
                if (char.ToLower(format[0]) == 'e' && (format.Length == 1 || int.TryParse(format.Substring(1), out n)))
                    return true;
                return false;
            }
            internal static bool NeedRound(Type type, string format)
            {
                var dgs = GetPrecision(format);

                // Integer values have no decimals, so a non-negative precision needs no rounding;
                // a negative one still rounds to tens, hundreds and so on.
                if (Utils.IsInteger(type) && dgs >= 0) return false;
                if (dgs == int.MinValue || dgs == int.MaxValue) return false;
                return true;
            }
            internal static bool NeedConversionToString(string format)
            {
                return GetPrecision(format) == int.MaxValue;
            }
            internal static int GetPrecision(string format)
            {
                double[] testMax = new double[]{
                    11.1111111111111,
                    1111111111111.11,
                    111111111.111111,
                    111111.111111111
                };
                int n, dgs = int.MinValue;

                for (int i = 0; i < testMax.Length; i++)
                {
                    n = GetPrecision(testMax[i], format);
                    if (n == int.MaxValue)
                        return int.MaxValue;
                    if (n == int.MinValue) continue;
                    // Among results of one sign the larger magnitude is kept; when the sign
                    // differs, the later result replaces the earlier one.
                    if (((n >= 0 && n < dgs) || (n <= 0 && n > dgs)) && dgs != int.MinValue)
                        continue;
                    dgs = n;
                }
                return dgs;
            }
            internal static int GetPrecision(double max, string format)
            {
                var invari = CultureInfo.InvariantCulture;

                if (IsHexadecimal(format))
                    return int.MinValue;

                string newformat = CleanFormatString(format);
                string cmpstrN = max.ToString("n99", invari);
                var cmpstr = "";
                try
                {
                    cmpstr = max.ToString(newformat, invari);
                }
                catch (Exception)
                {
                    // Formats valid only for integers, such as D, throw FormatException on a
                    // double, so a 19-digit long made of ones is measured instead.
                    long maxLong = 1111111111111111111;
                    cmpstrN = maxLong.ToString("n99", invari);
                    cmpstr = maxLong.ToString(newformat, invari);
                }

                var nf = invari.NumberFormat;
                var splitN = cmpstrN.Split(new string[] { nf.NumberDecimalSeparator }, StringSplitOptions.None);
                var split = cmpstr.Split(new string[] { nf.NumberDecimalSeparator }, StringSplitOptions.None);
                string synon = splitN.Length > 0 ? splitN[0] : "";
                string zseron = splitN.Length > 1 ? splitN[1] : "";
                string sstr = split.Length > 0 ? split[0] : "";
                string zstr = split.Length > 1 ? split[1] : "";
                
                int ONESn = CountOnes(cmpstrN);
                int ONESFn = CountOnes(synon);
                int ONESF = CountOnes(cmpstr);
                int ONES = CountOnes(sstr);
                int ONESZF = CountOnes(zstr);

                // Exponential text cannot be measured by counting ones.
                if ((split.Length == 1 && sstr.ToLower().Contains("e")) || zstr.ToLower().Contains("e")) // Imprecise but fast
                    return int.MaxValue;
                if (!HasDigits(cmpstr)) return int.MinValue;
                // Equal counts of ones mean the format dropped no digit.
                if (ONESn == ONESF) return int.MinValue;
                // Fraction ones plus the change in integer ones: F2 on 11.1111111111111 gives
                // 11.11, so 2 + (2 - 2) = 2; #,##0,, on 1111111111111.11 gives 1,111,111, so 0 +
                // (7 - 13) = -6, which means rounding to millions.
                return ONESZF + (ONES - ONESFn);
            }
        }
    }
}
