using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.TalleRen.Util
{
	/// <summary>
	/// Provides type-related services.
	/// </summary>
	internal class Types
	{
		/// <summary>
		/// Check whether a string is formated as a number.
		/// </summary>
		internal static bool IsNumeric(string s)
		{
			// check for empty string
			if (s == null || s.Length == 0)
			{
				return false;
			}

			// parse string
			NumberFormatInfo ninfo = NumberFormatInfo.CurrentInfo;
			// Symbols and separators come from the current culture, and only the first character
			// of each separator is compared.
			String sCurSym = ninfo.CurrencySymbol;
			// first stays true until a digit or decimal separator is seen; signs, parentheses and
			// blanks are accepted only while it is true.
			bool first = true;
			bool number = false;
			bool pct = false;
			bool sign = false;
			bool dp = false;
			bool brac = false;
			bool brop = false;
			bool cursym = false;
			bool expn = false;
			bool dig = false;
			for (int i = 0; i < s.Length; i++)
			{
				char ch = s[i];
				if (ch >= '0' && ch <= '9')
				{
					if (pct) { return false; }
					first = false;
					number = dig = true;
					continue;
				}
				if (ch == ninfo.CurrencyGroupSeparator[0])
				{
					if (first || pct) { return false; }
					continue;
				}
				if (ch == ninfo.CurrencyDecimalSeparator[0])
				{
					if (pct || dp || expn) { return false; }
					dp = true;
					first = false;
					continue;
				}
				if (ch == '+' || ch == '-')
				{
					if (pct || !first || sign) { return false; }
					sign = true;
					continue;
				}
				if (ch == '(')
				{
					if (pct || !first || sign) { return false; }
					sign = brac = true;
					continue;
				}
				if (ch == ')')
				{
					if (!brac || brop) { return false; }
					// pct marks the end of the number: after ")", a trailing currency symbol or
					// "%", no digits, separators or signs are accepted.
					brop = pct = true;
					continue;
				}
				if (ch == ' ' || ch == '\t')
				{
					// A blank after the number is accepted only directly before the currency
					// symbol.
					if (!first && (i >= s.Length - 1 || s[i+1] != sCurSym[0])) { return false; }
					continue;
				}
				if (ch == 'E' || ch == 'e')
				{
					if (first || pct) { return false; }
					if (expn) { return false; }
					expn = true;
					// The exponent needs its own digits: "1e5" passes, while "1e" and "1e+" fail.
					dig = false;
					if (i < s.Length - 1)
					{
						if (s[i+1] == '+' || s[i+1] == '-')
						{
							++i;
						}
					}
					continue;
				}
				if (ch == '%' && i == s.Length - 1)
				{
					pct = true;
					continue;
				}
				// The currency symbol is matched case-insensitively and at most once; after the
				// number it ends it.
				if (string.Compare(s, i, sCurSym, 0, sCurSym.Length, true, CultureInfo.CurrentCulture) == 0)
				{
					if (cursym) { return false; }
					cursym = true;
					if (!first) { pct = true; }
					i += (sCurSym.Length - 1);
					continue;
				}
				return false;
			}
			if (!number) { return false; }
			// Parentheses must pair, so "(5" fails while "(5)" passes.
			if (brac != brop) { return false; }
			if (expn && !dig) { return false; }
			return true;
		}

		/// <summary>
		/// Converts a string to a double.
		/// </summary>
		internal static double ParseDouble(string s)
		{
			// must be numeric!
			if (!IsNumeric(s))
			{
                throw new InvalidCastException("Not a number");
			}

			// look for percentages
			int pct = s.IndexOf('%');
			if (pct < 0)
			{
				return double.Parse(s, NumberStyles.Any, CultureInfo.CurrentCulture);
			}

			// remove percentage sign
			s = s.Substring(0, pct);
			// For example "50%" parses as 50 and returns 0.5.
			return double.Parse(s, NumberStyles.Any, CultureInfo.CurrentCulture)/100.0;
		}
		/// <summary>
		/// Compares two objects, handles nulls and DBNulls.
		/// </summary>
		/// <param name="o1">First object to compare.</param>
		/// <param name="o2">Second object to compare.</param>
		/// <returns>Negative value if o1<o2, zero if equal, positive if o1>o2.</returns>
		internal static int Compare(object o1, object o2)
		{
			// convert DBNull and null to ""
			if (o1 == System.DBNull.Value || o1 == null) o1 = string.Empty;
			// null and DBNull both compare as an empty string, so they equal "" and each other.
			if (o2 == System.DBNull.Value || o2 == null) o2 = string.Empty;

			// compare using first object's comparer
			try
			{
				// If the first value is not IComparable or its CompareTo throws, for example a
				// string against an int, the result is -2.
				IComparable comparable = o1 as IComparable;
				if (comparable != null)
                {
					return comparable.CompareTo(o2);
                }
			}
			catch
			{
			}

			// can't compare
			return -2;

		}
		/// <summary>
		/// Coerce a value to a given type.
		/// </summary>
		/// <param name="data">Data to coerce.</param>
		/// <param name="type">Type to coerce to.</param>
		/// <returns>The result of coercion.</returns>
		internal static object Coerce(object data, Type type)
		{
			// special cases
			if (data == null || type == null || data.GetType() == type)
				return data;

			TypeConverter tc = TypeDescriptor.GetConverter(type);
			try
			{
				// The target type's converter is tried first; only if it throws is the value
				// treated as a number.
				return tc.ConvertFrom(data);
			}
			catch
			{
				// try to convert as number
			}

			// must be numeric
			string sd = data.ToString();
			// Non-numeric text yields null rather than an exception.
			if (!IsNumeric(sd))
				return null;

			// convert value to double
			double dd = ParseDouble(sd);

			// handle numeric conversions
			try
			{
				switch (System.Type.GetTypeCode(type))
				{
					// Casts truncate toward zero, e.g. "2.7" becomes 2 as Int32, and any non-zero
					// value is true for Boolean; type codes not listed, such as DateTime, return
					// null.
					case	TypeCode.Boolean:	return (dd != 0);
					case	TypeCode.Byte:		return (byte)dd;
					case	TypeCode.Decimal:	return (decimal)dd;
					case	TypeCode.Double:	return (double)dd;
					case	TypeCode.Int16:		return (short)dd;
					case	TypeCode.Int32:		return (int)dd;
					case	TypeCode.Int64:		return (long)dd;
					case	TypeCode.SByte:		return (sbyte)dd;
					case	TypeCode.Single:	return (float)dd;
					case	TypeCode.UInt16:	return (ushort)dd;
					case	TypeCode.UInt32:	return (uint)dd;
					case	TypeCode.UInt64:	return (ulong)dd;
				}
			}
			catch 
			{
				// return null below
			}

			// could not coerce, return null
			return null;
		}

		/// <summary>
		/// Coerce a value to double.
		/// </summary>
		/// <param name="data">Data to coerce.</param>
		/// <returns>Value as double, or double.NaN.</returns>
		internal static double CoerceDouble(object data)
		{
			// handle strings
			if (data is string)
			{
				string sd = data.ToString();
				return (IsNumeric(sd)) ? ParseDouble(sd) : double.NaN;
			}

			// handle numeric conversions
			try
			{
				// A null value throws inside the try and yields NaN, as do bool and any type not
				// listed.
				switch (System.Type.GetTypeCode(data.GetType()))
				{
					// Each boxed value is unboxed with its exact type before widening, since
					// casting the object straight to double would throw for these types.
					case	TypeCode.Byte:		return (byte)		data;
					case	TypeCode.Decimal:	return (double)		(decimal)data;
					case	TypeCode.Double:	return (double)		data;
					case	TypeCode.Int16:		return (short)		data;
					case	TypeCode.Int32:		return (int)		data;
					case	TypeCode.Int64:		return (long)		data;
					case	TypeCode.SByte:		return (sbyte)		data;
					case	TypeCode.Single:	return (float)		data;
					case	TypeCode.UInt16:	return (ushort)		data;
					case	TypeCode.UInt32:	return (uint)		data;
					case	TypeCode.UInt64:	return (ulong)		data;
				}
			}
			catch 
			{
				// return NaN below
			}

			// everything else, return NaN
			return double.NaN;
		}

		/// <summary>
		/// Converts string representation to a data type.
		/// </summary>
		/// <param name="data">String representation of the data.</param>
		/// <param name="type">Destination data type.</param>
		/// <returns>
		/// An object representing the data or null if conversion
		/// could not be performed.
		/// </returns>
		/// <remarks>
		/// The conversion is to be performed using InvariantCulture.
		/// </remarks>
		internal static object FromString(string data, Type type)
		{
			TypeConverter tc = TypeDescriptor.GetConverter(type);
			try
			{
				// The invariant culture keeps the reading independent of the user's locale; any
				// converter failure returns null.
				return tc.ConvertFromString(null, CultureInfo.InvariantCulture, data);
			}
			catch 
			{
			}
			return null;
		}

		/// <summary>
		/// Converts object to a string representation.
		/// </summary>
		/// <param name="data">Object to convert (type information is preserved).</param>
		/// <returns>
		/// A string representing the data or null if conversion
		/// could not be performed.
		/// </returns>
		public static string ToString(Object data)
		{
			Type type = data.GetType();
			TypeConverter tc = TypeDescriptor.GetConverter(type);
			try
			{
				return tc.ConvertToString(data);
			}
			catch 
			{
			}
			return null;
		}
	}
}
