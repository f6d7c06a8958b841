/*
 * Works out how many decimal places a .NET numeric format string keeps, so callers can decide
 * whether to round values or show them as strings. GetPrecision(format) strips literals from the
 * format, formats four probe values made of ones, and compares how many ones survive. The result
 * is a digit count, negative when integer digits are dropped. Int32.MaxValue means exponential
 * output and Int32.MinValue means nothing was learned. NeedRound and NeedConversionToString read
 * those two sentinels.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace C1.DataEngine
{
	internal static partial class Utils
	{
		internal static class FormatToRound
		{
			private static readonly Regex regexQuotesDouble = new Regex("\"[^\"]*\"");
			private static readonly Regex regexQuotesSingle = new Regex("'[^']*'");
			private static readonly Regex regexSlash = new Regex("\\\\.");
			/// <summary>
			/// Matches a run of digits 1-9 with the character before it, unless that character is a
			/// standard format letter or a digit, so "N2" keeps its precision while literal digits
			/// are replaced.
			/// </summary>
			private static readonly Regex regexDigits = new Regex("[^cdefgnprx\\d]([1-9]+)", RegexOptions.IgnoreCase);
			private static readonly Regex regexOnlyDigits = new Regex("[^\\d]", RegexOptions.IgnoreCase);
			private static readonly Regex regexWhitespaces = new Regex("\\s+");

			#region Private methods
			private static string CleanFormatString(string format)
			{
				format = regexQuotesDouble.Replace(format, "");
				format = regexQuotesSingle.Replace(format, "");
				format = regexSlash.Replace(format, "");
				format = regexDigits.Replace(format, " ");
				format = regexSlash.Replace(format, "");
				format = regexSlash.Replace(format, "");
				format = regexWhitespaces.Replace(format, "");
				return format;
			}
			private static bool HasDigits(string s)
			{
				s = regexOnlyDigits.Replace(s, "");
				for (int i = 0; i < s.Length; i++)
				{
					if (char.IsDigit(s[i]))
						return true;
				}
				return false;
			}
			private static int CountOnes(string s)
			{
				s = regexOnlyDigits.Replace(s, "");
				var count = 0;
				for (int i = 0; i < s.Length; i++)
				{
					if (s[i] == '1')
						count++;
				}
				return count;
			}
			internal static bool IsHexadecimal(string format)
			{
				if (string.IsNullOrEmpty(format) || format.Length > 3)
				{
					return false;
				}
				if (char.ToLower(format[0]) == 'x')
				{
					int i;
					if (format.Length == 1 || int.TryParse(format.Substring(1), out i))
					{
						return true;
					}
				}
				return false;
			}
			private static bool IsExponent(string format)
			{
				if (string.IsNullOrEmpty(format) || format.Length > 3)
				{
					return false;
				}
				if (char.ToLower(format[0]) == 'e')
				{
					int i;
					if (format.Length == 1 || int.TryParse(format.Substring(1), out i))
					{
						return true;
					}
				}
				return false;
			}
			#endregion Private methods
			#region Internal methods
			internal static bool NeedRound(Type type, string format)
			{
				var precision = GetPrecision(format);
				// Integer columns skip rounding unless the format drops integer digits; hex or
				// uninformative formats (MinValue) and exponential ones (MaxValue) never round.
				return ((Utils.IsInteger(type) && precision >= 0)
						 || precision == Int32.MinValue
						 || precision == Int32.MaxValue) == false;
			}
			internal static bool NeedConversionToString(string format)
			{
				return GetPrecision(format) == Int32.MaxValue;
			}
			internal static int GetPrecision(string format)
			{
				// Each probe splits its ones differently around the point, so dropped integer or
				// decimal digits show up as missing ones.
				double[] maximuns = { 11.1111111111111, 1111111111111.11, 111111111.111111, +111111.111111111 };
				int maxPrecision = Int32.MinValue;
				foreach (var item in maximuns)
				{
					int precision = GetPrecision(item, format);
					if (precision == Int32.MaxValue)
					{
						return Int32.MaxValue;
					}
					if (precision != Int32.MinValue)
					{
						// The first usable result is taken; later a positive result replaces a
						// smaller one and a negative result replaces a larger one.
						if (((precision < 0) && (precision < maxPrecision)) ||
								((precision > 0) && (precision > maxPrecision)) ||
								(maxPrecision == Int32.MinValue))
						{
							maxPrecision = precision;
						}
					}
				}

				return maxPrecision;
			}
			internal static int GetPrecision(double max, string format)
			{
				if (IsHexadecimal(format))
				{
					return Int32.MinValue;
				}
				var culture = CultureInfo.InvariantCulture;
				var justFormat = CleanFormatString(format);
				string originalMax = max.ToString("n99", culture);
				string formatedMax = "";
				try
				{
					formatedMax = max.ToString(justFormat, culture);
				}
				catch (Exception)
				{
					// Formats that do not apply to double, such as "D", throw, so the probe is
					// redone with a 19-digit long of ones.
					const long bigInt = 1111111111111111111;
					originalMax = bigInt.ToString("n99", culture);
					formatedMax = bigInt.ToString(justFormat, culture);
				}

				var sepDecimal = culture.NumberFormat.NumberDecimalSeparator;
				var iniArray = originalMax.Split(new string[] { sepDecimal }, StringSplitOptions.None);
				var endArray = formatedMax.Split(new string[] { sepDecimal }, StringSplitOptions.None);
				var iniInt = iniArray.Length != 0 ? iniArray[0] : "";
				var endInt = endArray.Length != 0 ? endArray[0] : "";
				var endDec = endArray.Length > 1 ? endArray[1] : "";
				var countIni1 = CountOnes(originalMax);
				var countInt1 = CountOnes(iniInt);
				var countEnd1 = CountOnes(formatedMax);
				var countIniInt1 = CountOnes(endInt);
				var countIniDec1 = CountOnes(endDec);
				// Exponent notation cannot be expressed as a digit count.
				if (
					(endArray.Length == 1 && (endInt.ToLower()).Contains("e")) ||
					(endDec.ToLower()).Contains("e")
				)
				{
					return Int32.MaxValue;
				}
				if (!HasDigits(formatedMax))
				{
					return Int32.MinValue;
				}
				// Every one survived, so the format loses nothing.
				if (countIni1 == countEnd1)
				{
					return Int32.MinValue;
				}
				// Decimal ones kept plus integer ones lost: "N2" on 11.111… gives "11.11", 2 + (2
				// - 2) = 2; "#,##0," on 1111111111111.11 gives "1,111,111,111", 0 + (10 - 13) =
				// -3.
				return countIniDec1 + (countIniInt1 - countInt1);
			}
			#endregion Internal methods
		}
	}
}
