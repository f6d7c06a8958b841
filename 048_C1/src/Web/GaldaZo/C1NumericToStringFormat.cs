using System;
using System.Windows.Forms;
using System.Globalization;

namespace C1.Web.GaldaZo
{
	/// <summary>
	/// Provides methods for converting string to number and back using culture information.
	/// </summary>
	internal class C1NumericToStringFormat
	{
		/// <summary>
		/// Converts formatted string to double using culture information.
		/// </summary>
		/// <param name="sValue">The string to convert.</param>
		/// <param name="culture">Culture information.</param>
		/// <param name="type">Type of formatted value(numeric,currency or percent).</param>
		/// <param name="aDegitsPlaces">Number of digits after decimal point.</param>
		/// <returns>The conversion result.</returns>
		public static double	deFormatValue	(string sValue, System.Globalization.CultureInfo culture,C1NumericControlType type, int aDegitsPlaces)
		{
			// NaN is the failure value; callers must test with double.IsNaN, since NaN never
			// equals itself.
			double result = double.NaN;
			bool isNegative = false;
			// detect number is negative
			int indexOfNeg = sValue.IndexOf("-");
			// A leading minus or an opening parenthesis marks a negative value; the sign is
			// recorded before all sign characters are stripped below.
			if (indexOfNeg == -1)
				indexOfNeg = sValue.IndexOf("(");
			if (indexOfNeg != -1)
				isNegative = true;
			// delete the sign
			sValue = sValue.Replace("(", "");
			sValue = sValue.Replace(")", "");
			// All minus signs are removed, wherever they stand, so trailing-sign patterns such as
			// "n-" parse back the same as "-n".
			sValue = sValue.Replace("-", "");
			// delete the percent symbol
			sValue = sValue.Replace(culture.NumberFormat.PercentSymbol, "");
			// delete the currency symbol
			sValue = sValue.Replace(culture.NumberFormat.CurrencySymbol, "");
			// delete group separator;
			string groupStr = culture.NumberFormat.NumberGroupSeparator;
			// Separators default to the number settings; the switch below swaps in the percent or
			// currency settings to match the formatted type.
			string decimalSeparator = culture.NumberFormat.NumberDecimalSeparator;

			switch (type)
			{
				case C1NumericControlType.Percent:
					groupStr = culture.NumberFormat.PercentGroupSeparator;
					decimalSeparator = culture.NumberFormat.PercentDecimalSeparator;
					break;
				case C1NumericControlType.Currency:
					groupStr = culture.NumberFormat.CurrencyGroupSeparator;
					decimalSeparator = culture.NumberFormat.CurrencyDecimalSeparator;
					break;									
			}
			// If the group separator is a non-breaking space, it is removed here; the plain-space
			// Replace after it would not catch it.
			sValue = sValue.Replace(groupStr, "");
			// white spaces
			sValue = sValue.Replace(" ", "");

			// add negative sign
			if (isNegative)
				sValue = "-" + sValue;
			// convert to double
			try
			{
				// The decimal separator is left in place, so double.Parse reads it with the
				// culture's number rules; aDegitsPlaces is not used when parsing.
				result = double.Parse (sValue, culture);
			}
			catch (System.Exception)
			{
				// Any parse failure, including an empty string after stripping, yields NaN rather
				// than an exception.
				result = double.NaN;
			}
			return result;
		}
		/// <summary>
		/// Formats the input double value using parameters.
		/// </summary>
		/// <param name="value">Value to format.</param>
		/// <param name="culture">Culture information which is used for converting value.</param>
		/// <param name="type">Type of formatted value(numeric,currency or percent).</param>
		/// <param name="aDegitsPlaces">Number of digits after decimal point.</param>
		/// <param name="aUseThousandsSeparator">Specifies is thousands separator usage allowed.</param>
		/// <returns>The formatted string.</returns>
		public static string	formatValue (double value,System.Globalization.CultureInfo culture, C1NumericControlType type, int aDegitsPlaces, bool aUseThousandsSeparator)
		{
			// declare degits group separator. 
			string groupSep = " ";
			// declare decimal separator. 
			string decimalSep = ".";
			// declare the number of degits after dp
			int degitsCount = 2;
			// declare sequence of number groups (for thousands: 3,3,3) ; -1 - unlimited
			int[] GroupSizes = new int[1];
			// Fallback grouping of three, used only if type matches none of the cases below.
			GroupSizes[0] = 3;
			// declare pattern describes: negative sign place, percent sign place, currency sign place
			string sFormatPattern ="n";
			
			switch (type)
			{	
				case C1NumericControlType.Numeric:
				    // get culture settings
					if (value < 0)
					{
						sFormatPattern= getNumberNegativePattern(culture.NumberFormat.NumberNegativePattern);
					}
					else
					{
						sFormatPattern= "n";
					}
					groupSep = culture.NumberFormat.NumberGroupSeparator;
					decimalSep = culture.NumberFormat.NumberDecimalSeparator;	
					degitsCount = culture.NumberFormat.NumberDecimalDigits;
					GroupSizes = culture.NumberFormat.NumberGroupSizes ;
					break;
				case C1NumericControlType.Percent:
					// get pattern depending on value sign
					if (value < 0)
					{
						sFormatPattern= getPercentNegativePattern(culture.NumberFormat.PercentNegativePattern);
					}
					else
					{
						sFormatPattern= getPercentPositivePattern(culture.NumberFormat.PercentPositivePattern);
					}
					groupSep = culture.NumberFormat.PercentGroupSeparator;
					decimalSep = culture.NumberFormat.PercentDecimalSeparator;	
					degitsCount = culture.NumberFormat.PercentDecimalDigits;
					GroupSizes = culture.NumberFormat.PercentGroupSizes ;
					break;
				case C1NumericControlType.Currency:
					// get pattern depending on value sign
					if (value < 0)
					{
						sFormatPattern= getCurrencyNegativePattern(culture.NumberFormat.CurrencyNegativePattern);
					}
					else
					{
						sFormatPattern= getCurrencyPositivePattern(culture.NumberFormat.CurrencyPositivePattern);
					}
					groupSep = culture.NumberFormat.CurrencyGroupSeparator;
					decimalSep = culture.NumberFormat.CurrencyDecimalSeparator;	
					degitsCount = culture.NumberFormat.CurrencyDecimalDigits;
					GroupSizes = culture.NumberFormat.CurrencyGroupSizes ;
					break;
			}
			// change number of digits after dp (use user setting) 
			degitsCount = aDegitsPlaces;
			if (!aUseThousandsSeparator)
			{
				// A single group size of 0 turns grouping off, because formatDegits never inserts
				// a separator for a size of 0.
				GroupSizes = new int[1];
				GroupSizes[0] = 0;
			}

			// convert string
			string sDegits = formatDegits(value,groupSep,decimalSep,degitsCount,GroupSizes);
			// apply pattern
			return applyFormatPattern(sFormatPattern, sDegits, culture.NumberFormat.PercentSymbol, culture.NumberFormat.CurrencySymbol);
		}



		/// <summary>
		/// Substitutes the symbols in format pattern: 'n' - degits string, '%' - percent string, '$' - currency string.
		/// </summary>
		/// <param name="sFormatPattern">format pattern</param>
		/// <param name="sDegitsString">number represented as a string</param>
		/// <param name="aPercentSymbol">percent symbol</param>
		/// <param name="aCurrencySymbol">currency symbol</param>
		/// <returns></returns>
		private static string		applyFormatPattern (string sFormatPattern, string sDegitsString, string aPercentSymbol, string aCurrencySymbol)
		{
			// Order matters: 'n' is replaced first; if the currency symbol or the digit string
			// contained "%" or "$", later replacements would alter it.
			string sResult = sFormatPattern;
			sResult = sResult.Replace("n", sDegitsString);
			sResult = sResult.Replace("%", aPercentSymbol);
			sResult = sResult.Replace("$", aCurrencySymbol);
			return sResult;
		}
		/// <summary>
		/// Converts the value to formatted string.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="aGroupSeparator">
		///	Deggits group separator.
		/// </param>
		/// <param name="aDecimalSeparator">
		/// Decimal point.
		/// </param>
		/// <param name="aDecimalDegitsCount">
		/// Specifiy the number of digits to include after the deciamal point.
		///	</param>
		/// <param name="aGroupSizes">
		/// Specifies the number of numbers in group.
		///	Index 0 specifies left degit group, 1 - next group to the left..., 
		///		-1 specifies all degits after the last group
		///</param>
		/// <returns>
		/// Converting result.
		/// </returns>
		private static string formatDegits(double value,string aGroupSeparator, string aDecimalSeparator, int aDecimalDegitsCount, int[] aGroupSizes)
		{
			// convert to string
			string result;
			// Math.Abs(value).ToString() uses the current thread culture, not the target culture,
			// so its decimal point is found by trying the target separator, then '.', then ','.
			string sNumber= Math.Abs(value).ToString();	
			// find decimal separator in .NET string
			int indexOfComma = sNumber.IndexOf(aDecimalSeparator);
			if (indexOfComma == -1)
				indexOfComma = (sNumber.IndexOf("."));
			if (indexOfComma == -1)
				indexOfComma = (sNumber.IndexOf(","));
			if (indexOfComma == -1)
				indexOfComma = sNumber.Length;
			result = "";
			// collect integer degits
			int currGroupIndex = 0;
			int currGroupStartIndex = 0;

			char ch;
			// Digits are walked from right to left so groups are counted from the decimal point
			// outward; characters at or after the separator are skipped here.
			for (int i=sNumber.Length-1; i>=0;i--)
			{
				ch = sNumber[i];
				// 1.32
				if (i < indexOfComma)
				{
					result = ch + result;
					currGroupStartIndex++;
					// Example with sizes {3}: 1234567 gives 1,234,567. The i != 0 test prevents a
					// separator before the leading digit, and a size of 0 disables grouping.
					if (currGroupStartIndex == aGroupSizes[currGroupIndex] && aGroupSizes[currGroupIndex] != 0 && i != 0)
					{
						// move to the next group 
						result = aGroupSeparator + result;
						currGroupStartIndex = 0;
						// The last group size repeats for all remaining digits, as with the
						// culture group sizes.
						if (aGroupSizes.Length-1 > currGroupIndex)
							currGroupIndex++;
					}
				}

			}
			// add separator if result degits
			char newChar;
			if (aDecimalDegitsCount>0)
			{
				result+=aDecimalSeparator;
				for (int i=0; i<aDecimalDegitsCount; i++)
				{
					// add origin only if exists - if not - add 0
					newChar = '0';
					// Fractional digits are truncated, not rounded; missing ones are padded with
					// '0'. Example: 1.5 with 3 places gives "1.500", 1.239 with 2 gives "1.23".
					if ((i+indexOfComma+1)<sNumber.Length)
						newChar = sNumber[i+indexOfComma+1];
					result+=newChar;
					
				}
			}
			// -1 appends the full fractional part as .NET printed it; that text may be exponent
			// notation for very large or very small values.
			if ((aDecimalDegitsCount == -1) && indexOfComma<sNumber.Length-1)
			{
				result = result + aDecimalSeparator + sNumber.Substring(indexOfComma+1);
			}
			return result;
		}
		/// <summary>
		/// Returns string describes currency positive format.
		/// </summary>
		/// <param name="p">
		/// Integer describes input parameter (@see CultureInfo.NumberFormat.CurrencyPositivePattern option).
		/// </param>
		/// <returns></returns>
		private static string getCurrencyPositivePattern(int p)
		{
			// Codes 0-3 match NumberFormatInfo.CurrencyPositivePattern; any other value falls back
			// to "$n".
			string result = "$n";
			switch (p)
			{
				// see CultureInfo.NumberFormat.CurrencyPositivePattern
				case 0:
					result = "$n";break;
				case 1:
					result = "n$";break;
				case 2:
					result = "$ n";break;
				case 3:
					result = "n $";break;
			}
			return result;
		}

		/// <summary>
		/// Returns string describes currency negative number
		/// </summary>
		/// <param name="p">
		///		Integer describes input parameter (@see CultureInfo.NumberFormat.CurrencyNegativePattern option).
		/// </param>
		/// <returns></returns>
		private static string getCurrencyNegativePattern(int p)
		{
			// Codes 0-15 match NumberFormatInfo.CurrencyNegativePattern; any other value falls
			// back to "$-n".
			string result = "$-n";
			switch (p) 
			{
				// see CultureInfo.NumberFormat.CurrencyNegativePattern
				case 0:
					result = "($n)";break;
				case 1:
					result = "-$n";break;
				case 2:
					result = "$-n";break;
				case 3:
					result = "$n-";break;
				case 4:
					result = "(n$)";break;
				case 5:
					result = "-n$";break;
				case 6:
					result = "n-$";break;
				case 7:
					result = "n$-";break;
				case 8:
					result = "-n $";break;
				case 9:
					result = "-$ n";break;
				case 10:
					result = "n $-";break;
				case 11:
					result = "$ n-";break;
				case 12:
					result = "$ -n";break;
				case 13:
					result = "n- $";break;
				case 14:
					result = "($ n)";break;
				case 15:
					result = "(n $)";break;
			}
			return result;
		}
		/// <summary>
		/// Return string describes positive percent value.
		/// </summary>
		/// <param name="p">
		/// Integer describes input parameter.
		/// </param>
		/// <returns></returns>
		private static string getPercentPositivePattern(int p)
		{
			// see CultureInfo.NumberFormat.PercentPositivePattern
			string result = "n%";
			switch (p) 
			{
				// The pattern index follows NumberFormatInfo.PercentPositivePattern: 0 is "n %"
				// and 1 is "n%".
				case 0:
					result = "n %";break;
				case 1:
					result = "n%";break;
				case 2:
					result = "%n";break;
				case 3:
					result = "% n";break;
			}
			return result;
		}

		/// <summary>
		/// Return string describes negative percent value.
		/// </summary>
		/// <param name="p">
		/// Integer describes input parameter.
		/// </param>
		/// <returns></returns>
		private static string getPercentNegativePattern(int p)
		{
			// see CultureInfo.NumberFormat.PercentNegativePattern
			string result = "-n%";
			switch (p) 
			{
				// Codes 0-11 match NumberFormatInfo.PercentNegativePattern; code 7 gives "-%n",
				// the same text as code 2.
				case 0:
					result = "-n %";break;
				case 1:
					result = "-n%";break;
				case 2:
					result = "-%n";break;
				case 3:
					result = "%-n";break;
				case 4:
					result = "%n-";break;
				case 5:
					result = "n-%";break;
				case 6:
					result = "n%-";break;
				case 7:
					result = "-%n";break;
				case 8:
					result = "n %-";break;
				case 9:
					result = "% n-";break;
				case 10:
					result = "% -n";break;
				case 11:
					result = "n- %";break;
			}
			return result;
		}

		/// <summary>
		/// Return string describes negative number value.
		/// </summary>
		/// <param name="p">
		/// Integer describes input parameter.
		/// </param>
		/// <returns></returns>
		public static string getNumberNegativePattern(int p)
		{
			string result = "-n";
			switch (p) 
			{
				// see CultureInfo.NumberFormat.NumberNegativePattern
				case 0:
					// Code 0 puts the value in parentheses, which deFormatValue reads back as
					// negative.
					result = "(n)";break;
				case 1:
					result = "-n";break;
				case 2:
					result = "- n";break;
				case 3:
					result = "n-";break;
				case 4:
					result = "n -";break;
			}
			return result;
		}
	}
}
