using System;
using System.ComponentModel;
using System.Data; // DBNull
using C1.Util.Localization;

namespace C1.Win.C1TrueDBGrid.Util
{
	/// <summary>
	/// Data type conversion helper methods.
	/// </summary>
	internal class ValueConverter
	{
		// quoting constants
		internal const string Quote = "\"";
		internal const string EscapedQuote = "\"\"";

		/// <summary>
		/// Check whether the given string is a number.
		/// </summary>
		/// <param name="value">The string to check.</param>
		/// <returns>True if the given string is a valid number.</returns>
		internal static bool IsNumber(string value)
		{
			// Null and empty are rejected up front; TryParse would reject them too, but ToNumber
			// would not be reached for them.
			if (value == null || value.Length == 0)
				return false;

			// A single trailing percent sign is accepted so that "50%" counts as a number; "%"
			// alone becomes empty and fails.
			if (value.EndsWith("%"))
				value = value.Substring(0, value.Length - 1);

			double result;
			// NumberStyles.Any with the current culture accepts thousands separators, currency
			// symbols and parentheses, so what counts as a number differs by culture.
			return double.TryParse(value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out result);
		}

		/// <summary>
		/// Convert a string to a number (divide by 100 if percentage).
		/// </summary>
		/// <param name="value">The string to convert.</param>
		/// <returns>The numeric value.</returns>
		/// <exception cref="System.InvalidCastException">Conversion failed.</exception>
		internal static double ToNumber(string value)
		{
			// No null check: callers must pass a non-null string, normally one already accepted by
			// IsNumber.
			bool percent = value.EndsWith("%");

			if (percent)
				value = value.Substring(0, value.Length - 1);

			double result;
			if (!double.TryParse(value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out result))
				throw new InvalidCastException(Localizer.GetString("Not a number"));

			if (percent)
				result /= 100;

			return result;
		}

		/// <remarks>
		/// While less reusable than a straight IComparable check, this method does include 
		/// special handling for DBNull.Value. This allows, for instance, a correct 
		/// comparison between Null and a date.
		/// </remarks>
		internal static int Compare(object x, object y)
		{
			// DBNull is treated as null so that database nulls sort first, before any non-null
			// value.
			if (x == DBNull.Value)
				x = null;
			if (y == DBNull.Value)
				y = null;

			if (x == null && y != null)
				return -1;
			if (x != null && y == null)
				return 1;
			if (x == null && y == null)
				return 0;

			// Equal values short-circuit before CompareTo, which matters for types that are not
			// IComparable.
			if (x.Equals(y))
				return 0;

			try
			{
				if (x is IComparable)
				{
					int result = ((IComparable)x).CompareTo(y);
					// The result is normalised to -1, 0 or 1.
					return result < 0 ? -1 : (result > 0 ? 1 : 0);
				}
			}
			catch {}

			// -2 signals that the values could not be ordered, either because x is not IComparable
			// or because CompareTo threw, for instance on mismatched types.
			return -2;
		}

		/// <summary>
		/// Converts the given object to the specified type.
		/// </summary>
		/// <param name="value">The object to convert.</param>
		/// <param name="type">The type to convert the object to.
		/// If null or typeof(System.Object), no conversion is made.</param>
		/// <returns>The converted object or null if conversion failed.</returns>
		internal static object ConvertTo(object value, Type type)
		{
			// Null passes through unconverted, and so does any value already of the target type.
			if (value == null || type == null || type == typeof(System.Object) || value.GetType() == type)
				return value;

			// The source type's converter is tried first, then the target type's, and a numeric
			// parse of the text form last.
			TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
			if (converter.CanConvertTo(type))
			{
				try
				{
					return converter.ConvertTo(value, type);
				}
				catch {}
			}

			converter = TypeDescriptor.GetConverter(type);
			if (converter.CanConvertFrom(value.GetType()))
			{
				try
				{
					return converter.ConvertFrom(value);
				}
				catch {}
			}

			// The fallback goes through the text form, so percentages apply here too: "50%"
			// converted to Int32 gives 0.
			string text = value.ToString();

			if (!IsNumber(text))
				return null;

			double number = ToNumber(text);

			try
			{
				switch (Type.GetTypeCode(type))
				{
					case TypeCode.Boolean:
						// Any nonzero number becomes true, including fractions such as 0.1.
						return (number != 0) ? true : false;
					case TypeCode.Byte:
						// Numeric casts truncate toward zero, so 2.9 becomes 2; out-of-range
						// values give unspecified results, because the code runs in the default
						// unchecked context and no exception is raised.
						return (byte)number;
					case TypeCode.Decimal:
						return (decimal)number;
					case TypeCode.Double:
						return (double)number;
					case TypeCode.Int16:
						return (short)number;
					case TypeCode.Int32:
						return (int)number;
					case TypeCode.Int64:
						return (long)number;
					case TypeCode.SByte:
						return (sbyte)number;
					case TypeCode.Single:
						return (float)number;
					case TypeCode.UInt16:
						return (ushort)number;
					case TypeCode.UInt32:
						return (uint)number;
					case TypeCode.UInt64:
						return (ulong)number;
				}
			}
			catch {}

			// Reached for non-numeric target types such as DateTime or String, when all three
			// routes fail.
			return null;
		}
		
		/// <summary>
		/// Returns the data converted to <b>double</b>.
		/// </summary>
		/// <param name="data">The data to convert.</param>
		/// <returns>The converted value, or NaN if conversion failed.</returns>
		internal static double ToDouble(object data)
		{
			// Strings are parsed in the current culture and honour percentages; other types are
			// cast by their exact type code.
			if (data is string)
			{
				string text = data.ToString();
				if (!IsNumber(text))
					return double.NaN;
				return ToNumber(text);
			}

			try
			{
				// A null data throws NullReferenceException here, outside the try block.
				switch (Type.GetTypeCode(data.GetType()))
				{
					case TypeCode.Byte:
						// Unboxing needs the exact boxed type, which the type code guarantees;
						// Boolean, Char and DateTime fall through to NaN.
						return (byte)data;
					case TypeCode.Decimal:
						return (double)(decimal)data;
					case TypeCode.Double:
						return (double)data;
					case TypeCode.Int16:
						return (short)data;
					case TypeCode.Int32:
						return (int)data;
					case TypeCode.Int64:
						return (long)data;
					case TypeCode.SByte:
						return (sbyte)data;
					case TypeCode.Single:
						return (float)data;
					case TypeCode.UInt16:
						return (ushort)data;
					case TypeCode.UInt32:
						return (uint)data;
					case TypeCode.UInt64:
						return (ulong)data;
				}
			}
			catch {}

			return double.NaN;
		}

		/// <summary>
		/// Converts the given <i>string</i> to the specified type.
		/// </summary>
		/// <param name="s">The <i>string</i> to convert.</param>
		/// <param name="type">The type to convert the object to.</param>
		/// <returns>The converted object or null if failed.</returns>
		internal static object FromInvariantString(string s, Type type)
		{
			try
			{
				// Type values are resolved by name through Type.GetType, which returns null for a
				// name it cannot find.
				if (type == typeof(System.Type))
					return System.Type.GetType(s);
				else
				{
					TypeConverter converter = TypeDescriptor.GetConverter(type);
					return converter.ConvertFromInvariantString(s);
				}
			}
			catch {}

			return null;
		}

		/// <summary>
		/// Gets the string representation of the given object by using
		/// its <see cref="System.ComponentModel.TypeConverter"/>.
		/// </summary>
		/// <param name="o">The object to get the string representation of</param>
		/// <returns>The formatted string or null if the conversion could not be done.</returns>
		internal static string ToInvariantString(object o)
		{
			// A null o throws here, before the try block.
			TypeConverter converter = TypeDescriptor.GetConverter(o.GetType());
			try
			{
				return converter.ConvertToInvariantString(o);
			}
			catch {}
			return null;
		}

		/// <summary>
		/// Wrap the given string in quotes, doubling any embedded quotes.
		/// </summary>
		/// <param name="s">The string to quote.</param>
		/// <returns>The quoted string.</returns>
		internal static string QuoteString(string s)
		{
			// Tabs become spaces before quoting.
			s = s.Replace('\t', ' ');

			// Outer quotes already present are stripped first so that quoting is not applied
			// twice; a lone quote character is kept and escaped.
			if (s.Length > 1 && s.StartsWith(Quote) && s.EndsWith(Quote))
				s = s.Substring(1, s.Length - 2);

			// Embedded quotes are doubled, so a"b becomes "a""b".
			return Quote + s.Replace(Quote, EscapedQuote) + Quote;
		}

		/// <summary>
		/// Searches a data string (typically from a <b>Style</b>).
		/// </summary>
		/// <param name="data">The data to search.</param>
		/// <param name="item">The name of an item.</param>
		/// <returns>The data or null if the item was not found.</returns>
		internal static string GetItem(string data, string item)
		{
			// The item name is matched with its colon, outside quotes, so a name appearing inside
			// a quoted value is skipped; "Font" would still match inside "BackFont:".
			int start = IndexOfUnquoted(data, item + ":");
			if (start < 0)
				return null;
			// start now points at the colon; the value begins one character later.
			start += item.Length;
			int end = IndexOfUnquoted(data, ";", start);
			// A value must end with a semicolon; the last item without one is reported as not
			// found.
			if (end < 0)
				return null;
			// Example: data "A:1;B:x;" with item "B" gives start 4 after the match at index 2, end
			// 7, value "x".
			data = data.Substring(start + 1, end - start - 1);
			if (data.Length > 1 && data.StartsWith(Quote) && data.EndsWith(Quote))
			{
				data = data.Substring(1, data.Length - 2);
				// This reverses QuoteString: the outer quotes are removed and doubled quotes
				// collapse back to single ones.
				data = data.Replace(EscapedQuote, Quote);
			}
			return data;
      	}

		/// <summary>
		/// Returns the first occurrence of 'value' in 's' starting at position 0.
		/// Occurrences within quotes are ignored.
		/// </summary>
		private static int IndexOfUnquoted(string s, string value)
		{
			return IndexOfUnquoted(s, value, 0);
		}

		/// <summary>
		/// Returns the first occurrence of 'value' in 's' starting at position 'start'.
		/// Occurrences within quotes are ignored.
		/// </summary>
		private static int IndexOfUnquoted(string s, string value, int start)
		{
			int index = s.IndexOf(value, start);

			// Each candidate counts quote characters before it; an odd count means it lies inside
			// quotes. The rescan is quadratic in the string length.
			for (; index > -1; index = s.IndexOf(value, index + 1))
			{
				bool inQuotes = false;
				for (int i = 0; i < index; i++)
				{
					if (s[i] == Quote[0])
						inQuotes = !inQuotes;
				}
				if (!inQuotes)
					break;
			}

			return index;
		}

	}
}
