using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
namespace C1.Win.TalleRen.Util
{
    /// <summary>
    /// Class Utils.
    /// Some utility functions.
    /// </summary>
    internal class ValueConverter
    {
        #region IsNumber
        /// <summary>
        /// Check whether the text is a valid number
        /// </summary>
        /// <param name="pszText">text to check</param>
        /// <returns>true if the text is a valid number</returns>
        internal static bool IsNumericString(string pszText)
        {
            // null or emty: non-number
            if (pszText == null || pszText.Length == 0)
                return false;

            // Rules are checked against the current culture's currency symbol and separators,
            // matching the culture ParseNumber parses with.
            const char chPcts = '%';
            System.Globalization.NumberFormatInfo nfmt = System.Globalization.NumberFormatInfo.CurrentInfo;
            string szCurrency  = nfmt.CurrencySymbol;
            string szGroupSep  = nfmt.CurrencyGroupSeparator;
            string szDecimalSep= nfmt.CurrencyDecimalSeparator;

            bool bFirst = true;			// the first character of the number
            bool bSign = false;		// sign already exist
            bool bEndNoDigit = false;	// stop further digit
            bool bFrontParen = false;	// '(' exist
            bool bBackParen  = false;	// ')' exist
            bool bDollar = false;		// currency symbol exists
            bool bPeriod = false;		// decimal separator exists
            bool bExp = false;			// exponetial sign was met
            bool bDigitAfterExp = false;// digit after expenential sign

            bool bDigit = false;		// digit exist

            for( int i=0; i<pszText.Length; i++)
            {
                char ch = pszText[i];
                if( ch>='0' && ch<='9')
                {
                    if( bEndNoDigit)
                        return false;
                    bFirst = false;
                    bDigit = bDigitAfterExp = true;
                }
                else if( szGroupSep.Length > 0 && ch == szGroupSep[0])
                {
                    // A group separator may not lead the number, but its placement between digits
                    // is not checked.
                    if( bFirst || bEndNoDigit)
                        return false;
                }
                else if( szDecimalSep.Length > 0 && ch==szDecimalSep[0])
                {
                    if( bEndNoDigit || bPeriod || bExp)
                        return false;
                    bPeriod = true;
                    // Clearing bFirst forbids a sign or '(' after the decimal separator.
                    bFirst = false; // not allow the followings before decimal separator
                }
                else if( ch=='+' || ch=='-')
                {
                    if( bEndNoDigit || !bFirst || bSign)
                        return false;
                    bSign = true;
                }
                else if( ch == '(')
                {
                    if( bEndNoDigit || !bFirst || bSign)
                        return false;
                    bSign = bFrontParen = true;
                }
                else if( ch == ')')
                {
                    if( !bFrontParen || bBackParen)
                        return false;
                    // After ')' no further digits are allowed, e.g. "(12)" passes but "(12)3"
                    // fails.
                    bBackParen = bEndNoDigit = true;
                }
                else if( ch==' ' || ch=='\t')
                {
                    // Whitespace is allowed before the number, or later only when directly
                    // followed by the currency symbol, e.g. "12 $".
                    if( !bFirst && (szCurrency.Length<=0 || i==pszText.Length-1 || pszText[i+1]!=szCurrency[0]))
                        return false;
                }
                else if( ch=='E' || ch=='e')
                {
                    if( bFirst || bEndNoDigit)
                        return false;
                    if( bExp)
                        return false;
                    bExp = true;
                    bDigitAfterExp = false;
                    // 10E+5
                    if( i<pszText.Length-1 && (pszText[i+1]=='+' || pszText[i+1]=='-'))
                        i++;
                }
                else if( ch==chPcts && i==pszText.Length-1)
                {
                    bEndNoDigit =  true;
                }
                else if( string.Compare( pszText, i, szCurrency, 0, szCurrency.Length, true, System.Globalization.CultureInfo.CurrentCulture)==0)
                {
                    if( bDollar)
                        return false;
                    bDollar = true;
                    if( !bFirst)
                        bEndNoDigit = true;
                    i += szCurrency.Length-1;
                }
                else
                    return false;
            }
            // Not found any digit
            if( !bDigit)
                return false;
            // parenthethis not match
            if( bFrontParen != bBackParen)
                return false;
            // unresolved exponetial sign
            if( bExp && !bDigitAfterExp)
                return false;
            return true;
        }
        #endregion

        #region GetDouble
        /// <summary>
        /// Get the decimal value of text.
        /// Must be used after IsNumericString().
        /// </summary>
        /// <param name="pszText">text of number</param>
        /// <returns>number decimal value</returns>
        internal static double ParseNumber(string pszText)
        {
            if(!IsNumericString(pszText))
                throw new System.InvalidCastException("Not a number");
            // A trailing '%' divides by 100, e.g. "25%" gives 0.25.
            int k = pszText.IndexOf('%');
            // not a percente
            if( k<0)
                return double.Parse( pszText, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture);
            // remove the pcts sign
            pszText = pszText.Substring(0,k);
            return double.Parse( pszText, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture) / (double)100;
        }
        #endregion

        /// <summary>
        /// Compare 2 object's value when they are sorted.
        /// </summary>
        /// <param name="v1">first object to compare</param>
        /// <param name="v2">second object to compare</param>
        /// <returns>
        /// if(v1 is v2)
        ///		return 0;
        /// else if(v1-v2>0)
        ///		return 1;
        /// else if(v1-v2<0)
        ///		return -1;
        /// return -2;
        /// </returns>
        internal static int CompareValues(object v1, object v2)
        {
            // DBNull have the same sort index as string.Empty
            // null equal with string.Empty
            if( v1==System.DBNull.Value || v1==null)
                v1 = string.Empty;
            if( v2==System.DBNull.Value || v2==null)
                v2 = string.Empty;

            try
            {
                if( v1 is System.IComparable)
                    return ((System.IComparable)v1).CompareTo(v2);
            }
            catch
            {
            }
            // -2 signals values that cannot be compared, e.g. a non-comparable v1 or mismatched
            // types.
            return -2;
        }

        /// <summary>
        /// Safety convert a object to specified type (cast like)
        /// </summary>
        /// <param name="val">the original object to convert</param>
        /// <param name="type">the type to cast</param>
        /// <returns>converted value; or null if failure happened</returns>
        internal static object ConvertValue(object val, System.Type type)
        {
            if( val==null || type==null || val.GetType()==type)
                return val;

            // try converter
            System.ComponentModel.TypeConverter tConv = System.ComponentModel.TypeDescriptor.GetConverter(type);
            try
            {
                // A type converter is tried first; the numeric fallback runs only if it throws.
                return tConv.ConvertFrom(val);
            }
            catch
            {
            }
            // try specail conversion
            string vText = val.ToString();
            if( !IsNumericString(vText))
                return null;

            double vDbl = ParseNumber(vText);
            try
            {
                switch( System.Type.GetTypeCode(type))
                {
                    case System.TypeCode.Boolean:
                        // Numbers cast to narrower types are truncated toward zero, e.g. 3.9 to
                        // int gives 3; out-of-range casts are unchecked.
                        return vDbl!=0;
                    case System.TypeCode.Byte:
                        return (byte)vDbl;
                    case System.TypeCode.Char:
                        break;
                    case System.TypeCode.DBNull:
                        break;
                    case System.TypeCode.Decimal:
                        return (decimal)vDbl;
                    case System.TypeCode.Double:
                        return vDbl;
                    case System.TypeCode.Empty:
                        break;
                    case System.TypeCode.Int16:
                        return (short)vDbl;
                    case System.TypeCode.Int32:
                        return (int)vDbl;
                    case System.TypeCode.Int64:
                        return (long)vDbl;
                    case System.TypeCode.Object:
                        break;
                    case System.TypeCode.SByte:
                        return (sbyte)vDbl;
                    case System.TypeCode.Single:
                        return (float)vDbl;
                    case System.TypeCode.String:
                        break;
                    case System.TypeCode.UInt16:
                        return (ushort)vDbl;
                    case System.TypeCode.UInt32:
                        return (uint)vDbl;
                    case System.TypeCode.UInt64:
                        return (ulong)vDbl;
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Convert a object value to double value
        /// </summary>
        /// <param name="val">original value</param>
        /// <returns>double value; return double.Nan if the value cannot be converted to double</returns>
        internal static double ToDouble(object val)
        {
            // Strings go through the numeric text rules, so "1,234" or "50%" are accepted; other
            // non-numeric types give NaN.
            if( val is string)
            {
                string vText = val.ToString();
                if( !IsNumericString(vText))
                    return double.NaN;
                return ParseNumber(vText);
            }

            try
            {
                // A null val throws here, outside the try block.
                switch( System.Type.GetTypeCode( val.GetType()))
                {
                    case System.TypeCode.Boolean: // bool
                        break;
                    case System.TypeCode.Byte:
                        return (byte)val;
                    case System.TypeCode.Char:
                        break;
                    case System.TypeCode.DBNull:
                        break;
                    case System.TypeCode.DateTime:
                        break;
                    case System.TypeCode.Decimal:
                        return (double)(decimal)val;
                    case System.TypeCode.Double:
                        return (double)val;
                    case System.TypeCode.Empty:
                        break;
                    case System.TypeCode.Int16:
                        return (short)val;
                    case System.TypeCode.Int32:
                        return (int)val;
                    case System.TypeCode.Int64:
                        return (long)val;
                    case System.TypeCode.Object:
                        break;
                    case System.TypeCode.SByte:
                        return (sbyte)val;
                    case System.TypeCode.Single:
                        return (float)val;
                    case System.TypeCode.String:
                        break;
                    case System.TypeCode.UInt16:
                        return (ushort)val;
                    case System.TypeCode.UInt32:
                        return (uint)val;
                    case System.TypeCode.UInt64:
                        return (ulong)val;
                }
            }
            catch
            {
            }
            return double.NaN;
        }

        /// <summary>
        /// Safety convert string value to specified type.
        /// </summary>
        /// <param name="text">the original text</param>
        /// <param name="type">type to convert</param>
        /// <returns>converted value; or null if failure happened.</returns>
        internal static object ConvertFromString(string text, System.Type type)
        {
            System.ComponentModel.TypeConverter tConv = System.ComponentModel.TypeDescriptor.GetConverter(type);
            try
            {
                return tConv.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, text);
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Safety convert value to string.
        /// </summary>
        /// <param name="val">original value</param>
        /// <returns>text; null if the value cannot be converted to text</returns>
        static public string ConvertToString(object val)
        {
            // A null val throws here, outside the try block.
            System.ComponentModel.TypeConverter tConv = System.ComponentModel.TypeDescriptor.GetConverter(val.GetType());
            try
            {
                return tConv.ConvertToString(val);
            }
            catch
            {
            }
            return null;
        }
    }
}
