/*
 * Converts between doubles and display strings for the numeric, currency and percent inputs using
 * a CultureInfo's NumberFormat. formatValue takes the culture's separators, group sizes and a
 * positive or negative template for the type. formatDegits builds the unsigned digit string, and
 * applyFormatPattern puts it and the symbols into the template. deFormatValue reverses this: it
 * strips signs, symbols, group separators and spaces, restores one leading minus, and parses,
 * returning NaN on failure. Values are never scaled, so a percent value of 12.5 is shown as 12.5,
 * not 1250.
 */
using System;
using System.Globalization;

namespace C1.Web.UI.Controls.GaldaZo
{
    class C1NumericToStringFormat
    {
        /// <summary>
        /// Returns NaN instead of throwing for unparseable text, so callers test with Double.IsNaN.
        /// Example, for a culture whose currency symbol is $ and group separator a comma:
        /// "($1,234.50)" is negative, becomes "1234.50", then "-1234.50", and parses to -1234.5.
        /// </summary>
        public static double deFormatValue(
            string sValue, CultureInfo culture, C1NumericControlType type,
            int aDegitsPlaces, bool aExplictDeformat)
        {
            double result = Double.NaN;
            
            // A '-' or '(' anywhere marks the number negative, whatever position the culture's
            // pattern gave the sign, so "1,234.50-" is negative too.
            bool bIsNegative = false;
            int index = sValue.IndexOf("-");
            if (index == -1)
                index = sValue.IndexOf("(");
            if (index != -1)
                bIsNegative = true;
            // All sign characters are removed and a single leading minus is added back later, so
            // bracketed or trailing signs parse like a leading one.
            sValue = sValue.Replace("(", "");
            sValue = sValue.Replace(")", "");
            sValue = sValue.Replace("-", "");
            
            // Both symbols are removed whatever the type, so a currency amount typed into a
            // percent input still parses.
            sValue = sValue.Replace(culture.NumberFormat.PercentSymbol, "");            
            sValue = sValue.Replace(culture.NumberFormat.CurrencySymbol, "");
            // Number separators are the default and are replaced for the percent and currency
            // types. decSep is only used by the explicit filter below.
            string groupSep = culture.NumberFormat.NumberGroupSeparator, decSep = culture.NumberFormat.NumberDecimalSeparator;
            switch (type)
            {
                case C1NumericControlType.Percent:
                    groupSep = culture.NumberFormat.PercentGroupSeparator;
                    decSep = culture.NumberFormat.PercentDecimalSeparator;
                    break;
                case C1NumericControlType.Currency:
                    groupSep = culture.NumberFormat.CurrencyGroupSeparator;
                    decSep = culture.NumberFormat.CurrencyDecimalSeparator;
                    break;
            
            }
            // Removing group separators and spaces lets Double.Parse see plain digits, e.g. "1
            // 234,5" under a culture with a space group separator becomes "1234,5".
            sValue = sValue.Replace(groupSep, "");            
            sValue = sValue.Replace(" ", "");
            if (bIsNegative)
                sValue = "-" + sValue;            
            try
            {
                if (aExplictDeformat)
                {//firstly fix any error in sValue
                    // Keeps only digits, '.', ',', space, '-' and the culture's separators;
                    // letters and any other characters are dropped.
                    string s = "";
                    for (int i = 0; i < sValue.Length; i++)
                    {
                        char ch = sValue[i];
                        bool Digit = Char.IsDigit(ch);
                        bool Separator = ch == '.' || ch == ',' || ch == ' ' || ch == '-' || ("" + ch) == groupSep || ("" + ch) == decSep;
                        if (Digit || Separator)
                        {
                            s += ch;
                        }

                    }
                    sValue = s;
                }
                // Uses the culture's decimal separator; empty or malformed text throws here and is
                // turned into NaN by the catch.
                result = Double.Parse(sValue, culture);
            }
            catch (Exception)
            {
                return Double.NaN;
            }

            return result;
        }

        /// <summary>
        /// Example, for a culture whose negative currency pattern is 0 and currency symbol is $:
        /// -1234.5 with 2 places and separators on gives the template "($n)", the digits
        /// "1,234.50", and the result "($1,234.50)".
        /// </summary>
        public static string formatValue(
            double value, CultureInfo culture, C1NumericControlType type,
            int aDegitsPlaces, bool aUseThousandsSeparator)
        {
            // These fallbacks only apply if type matches none of the three cases.
            string 
                GroupSeparator = " ",
                DecimalSeparator = ".",
                numberFormatPattern = "n";
            int 
                DecimalDigitsCount = 2;
            int[] 
                GroupSizes = { 3 };
            string 
                FormatPattern = "n";

            switch (type)
            {
                case C1NumericControlType.Numeric:
                    // The sign lives in the template only; formatDegits always works on the
                    // absolute value, and a non-negative number uses the plain "n" template.
                    if (value < 0)
                        numberFormatPattern = getNumberNegativePattern(culture.NumberFormat.NumberNegativePattern);
                    else
                        numberFormatPattern = "n";
                    
                    GroupSeparator = culture.NumberFormat.NumberGroupSeparator;
                    DecimalSeparator = culture.NumberFormat.NumberDecimalSeparator;
                    DecimalDigitsCount = culture.NumberFormat.NumberDecimalDigits;
                    GroupSizes = culture.NumberFormat.NumberGroupSizes;
                    break;
                case C1NumericControlType.Percent:
                    if (value < 0)
                        numberFormatPattern = getPercentNegativePattern(culture.NumberFormat.PercentNegativePattern);
                    else
                        numberFormatPattern = getPercentPositivePattern(culture.NumberFormat.PercentPositivePattern);
                    
                    GroupSeparator = culture.NumberFormat.PercentGroupSeparator;
                    DecimalSeparator = culture.NumberFormat.PercentDecimalSeparator;
                    DecimalDigitsCount = culture.NumberFormat.PercentDecimalDigits;
                    GroupSizes = culture.NumberFormat.PercentGroupSizes;
                    break;
                case C1NumericControlType.Currency:
                    if (value < 0)
                        numberFormatPattern = getCurrencyNegativePattern(culture.NumberFormat.CurrencyNegativePattern);
                    else
                        numberFormatPattern = getCurrencyPositivePattern(culture.NumberFormat.CurrencyPositivePattern);
                    GroupSeparator = culture.NumberFormat.CurrencyGroupSeparator;
                    DecimalSeparator = culture.NumberFormat.CurrencyDecimalSeparator;
                    DecimalDigitsCount = culture.NumberFormat.CurrencyDecimalDigits;
                    GroupSizes = culture.NumberFormat.CurrencyGroupSizes;
                    break;
            } 
            {
                // This block runs for every type: the caller's decimal places replace the
                // culture's digit count. With separators off, a single zero group size disables
                // grouping in formatDegits.
                DecimalDigitsCount = aDegitsPlaces;
                if (!aUseThousandsSeparator)
                {
                    GroupSizes = new int[1];
                    GroupSizes[0] = 0;
                }
            }


            FormatPattern = formatDegits(value, GroupSeparator, DecimalSeparator, DecimalDigitsCount, GroupSizes);
            return applyFormatPattern(numberFormatPattern, FormatPattern, culture.NumberFormat.PercentSymbol, culture.NumberFormat.CurrencySymbol);
 
            
        }
        /// <summary>
        /// Replaces n with the digit string first, then % and $ with the culture's symbols. E.g.
        /// "-n %" with "12.50" gives "-12.50 %" when the percent symbol is %.
        /// </summary>
        private static string applyFormatPattern(string sFormatPattern, string sDegitsString, string aPercentSymbol, string aCurrencySymbol)
        {
            string result = sFormatPattern;
            result = result.Replace("n", sDegitsString);
            result = result.Replace("%", aPercentSymbol);
            result = result.Replace("$", aCurrencySymbol);
            return result;
        }
        private static string formatDegits(
            double value, 
            string aGroupSeparator,
            string aDecimalSeparator,
            int aDecimalDegitsCount,
            int[] aGroupSizes)
        {
            double absValue = Math.Abs(value);
            // Rounds half away from zero, so 2.5 with 0 places becomes 3, not the banker's 2.
            // Counts outside 0 to 15, which Math.Round rejects, skip rounding.
            if (aDecimalDegitsCount >= 0 && aDecimalDegitsCount <= 15)
                absValue = Math.Round(absValue, aDecimalDegitsCount, MidpointRounding.AwayFromZero);
            // The default ToString adds no group separators. Its decimal mark is looked up as the
            // given separator, then '.', then ','; with none found, the whole string is the
            // integer part.
            string sValue = absValue.ToString();
            int decimalSepIndex = sValue.IndexOf(aDecimalSeparator);
            if(decimalSepIndex==-1)
                decimalSepIndex = sValue.IndexOf(".");
            if(decimalSepIndex==-1)
                decimalSepIndex = sValue.IndexOf(",");
            if(decimalSepIndex==-1)
                decimalSepIndex = sValue.Length;
            string sIntPart = "";
            int groupSizeIndex = 0, degitsCount = 0;
            // Walks right to left over the integer part, prepending digits and a separator at each
            // full group. Example: "1234567.89" with sizes {3} becomes 1,234,567.
            for (int i = sValue.Length - 1; i >= 0; i--)
            {
                char ch = sValue[i];
                if (i < decimalSepIndex)
                {
                    sIntPart = ch + sIntPart;
                    degitsCount++;
                    // A zero size never matches, which turns grouping off. No separator is put
                    // before the first digit, and the last size repeats for the rest, so {3,2}
                    // gives 1,23,45,678 for 12345678.
                    if(degitsCount==aGroupSizes[groupSizeIndex] && aGroupSizes[groupSizeIndex]!=0)
                        if (i != 0)
                        {
                            sIntPart = aGroupSeparator + sIntPart;
                            degitsCount = 0;
                            if (aGroupSizes.Length - 1 > groupSizeIndex)
                                groupSizeIndex++;
                        }
                }
            }
            
            // Emits exactly the requested number of fraction digits, padding with zeros, so 5 with
            // 2 places becomes 5.00.
            if (aDecimalDegitsCount > 0)
            {
                sIntPart += aDecimalSeparator;
                for (int i = 0; i < aDecimalDegitsCount; i++)
                {
                    char ch = '0';
                    if (i + decimalSepIndex + 1 < sValue.Length)
                    {
                        ch = sValue[i + decimalSepIndex + 1];
                    }
                    sIntPart = sIntPart + ch;
                }
            }
            // A count of -1 copies every fraction digit as it is, unrounded and unpadded.
            if (aDecimalDegitsCount == -1 && decimalSepIndex < sValue.Length-1)
            {
                sIntPart += aDecimalSeparator;
                sIntPart += sValue.Substring(decimalSepIndex + 1);
            }
            
            return sIntPart;
        }
        /// <summary>
        /// Turns the culture's positive currency pattern code into a template with n for the digits
        /// and $ for the symbol; other codes fall back to $n.
        /// </summary>
        private static string getCurrencyPositivePattern(int p)
        {
            //Currency positive patterns
            //0 $n
            //1 n$
            //2 $ n
            //3 n $
            string result = "$n";
            switch (p)
            {
                case 0:
                    result = "$n";
                    break;
                case 1:
                    result = "n$";
                    break;
                case 2:
                    result = "$ n";
                    break;
                case 3:
                    result = "n $";
                    break;
            }
            return result;
        }
        /// <summary>
        /// Codes outside 0 to 15 fall back to the $-n template.
        /// </summary>
        private static string getCurrencyNegativePattern(int p)
        {      
            //Currency negative patterns
            //0     ($n)
            //1     -$n
            //2     $-n
            //3     $n-
            //4     (n$)
            //5     -n$
            //6     n-$
            //7     n$-
            //8     -n $
            //9     -$ n
            //10    n $-
            //11    $ n-
            //12    $ -n
            //13    n- $
            //14    ($ n)
            //15    (n $)
            string result = "$-n";
            switch (p)
            {
                case 0:
                    result = "($n)";
                    break;
                case 1:
                    result = "-$n";
                    break;
                case 2:
                    result = "$-n";
                    break;
                case 3:
                    result = "$n-";
                    break;
                case 4:
                    result = "(n$)";
                    break;
                case 5:
                    result = "-n$";
                    break;
                case 6:
                    result = "n-$";
                    break;
                case 7:
                    result = "n$-";
                    break;
                case 8:
                    result = "-n $";
                    break;
                case 9:
                    result = "-$ n";
                    break;
                case 10:
                    result = "n $-";
                    break;
                case 11:
                    result = "$ n-";
                    break;
                case 12:
                    result = "$ -n";
                    break;
                case 13:
                    result = "n- $";
                    break;
                case 14:
                    result = "($ n)";
                    break;
                case 15:
                    result = "(n $)";
                    break;
            }
            return result;
        }
        /// <summary>
        /// Codes outside 0 to 3 fall back to n%.
        /// </summary>
        private static string getPercentPositivePattern(int p)
        {
            //Percent positive patterns
            //0    n %
            //1    n%
            //2    %n
            //3    % n
            string result = "n%";
            switch (p)
            {
                case 0:
                    result = "n %";
                    break;
                case 1:
                    result = "n%";
                    break;
                case 2:
                    result = "%n";
                    break;
                case 3:
                    result = "% n";
                    break;
            }
            return result;
        }
        /// <summary>
        /// Codes outside 0 to 11 fall back to -n%.
        /// </summary>
        private static string getPercentNegativePattern(int p)
        {
            //Percent negative patterns
            //0    -n %
            //1    -n%
            //2    -%n
            //3    %-n
            //4    %n-
            //5    n-%
            //6    n%-
            //7    -% n
            //8    n %-
            //9    % n-
            //10   % -n
            //11   n- %
            string result = "-n%";
            switch (p)
            {
                case 0:
                    result = "-n %";
                    break;
                case 1:
                    result = "-n%";
                    break;
                case 2:
                    result = "-%n";
                    break;
                case 3:
                    result = "%-n";
                    break;
                case 4:
                    result = "%n-";
                    break;
                case 5:
                    result = "n-%";
                    break;
                case 6:
                    result = "n%-";
                    break;
                case 7:
                    result = "-% n";
                    break;
                case 8:
                    result = "n %-";
                    break;
                case 9:
                    result = "% n-";
                    break;
                case 10:
                    result = "% -n";
                    break;
                case 11:
                    result = "n- %";
                    break;
            }
            return result;
        }
        /// <summary>
        /// Codes outside 0 to 4 fall back to -n; unlike the other pattern helpers this one is
        /// public.
        /// </summary>
        public static string getNumberNegativePattern(int p)
        {
        //    Number negative patterns
        //    0    (n)
        //    1    -n
        //    2    - n
        //    3    n-
        //    4    n -
            string result = "-n";
            switch (p)
            {
                case 0:
                    result = "(n)";
                    break;
                case 1:
                    result = "-n";
                    break;
                case 2:
                    result = "- n";
                    break;
                case 3:
                    result = "n-";
                    break;
                case 4:
                    result = "n -";
                    break;
            }
            return result;
        }
    }
}
