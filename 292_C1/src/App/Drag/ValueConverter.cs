/*
 * Converts and compares loosely typed cell values such as strings, boxed numbers, nullables and
 * DBNull, and reads and writes quoted text fields. Number handling goes through IsNumericText and
 * ParseNumber, both of which accept a trailing percent sign. Most conversions catch their own
 * exceptions and return null, NaN or -2 instead of throwing. ReadKeyValue depends on
 * IndexOfUnquoted to ignore separators inside double-quoted values.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace App.Drag
{
	/// <summary>
	/// Encapsulates utility methods and helpers.
	/// </summary>
	internal class ValueConverter
	{
		// Methods
		internal static object ConvertValue(object value, Type conversionType, IFormatProvider provider)
		{
			if (conversionType == null)
			{
				throw new ArgumentNullException("conversionType");
			}

			if (conversionType.IsGenericType && conversionType.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
			{
				// For a nullable target, null or an empty string converts to null; any other value
				// converts to the underlying type.
				if ((value == null) || ((value is string) && string.IsNullOrEmpty((string) value)))
				{
					return null;
				}
				NullableConverter converter = new NullableConverter(conversionType);
				conversionType = converter.UnderlyingType;
			}

			// TimeSpan text without a '.' is parsed as a date-time and only the time of day is
			// kept, so "10:30" yields 10:30:00; all other targets go straight to
			// Convert.ChangeType.
			if ((conversionType != typeof(TimeSpan)) || ((string) value).Contains("."))
			{
				return Convert.ChangeType(value, conversionType, provider);
			}
			DateTime time = (DateTime) Convert.ChangeType(value, typeof(DateTime), provider);
			return time.TimeOfDay;
		}

		internal static bool IsNumericText(string text)
		{
			if ((text == null) || (text.Length == 0))
			{
				return false;
			}
			// A single trailing '%' is stripped before parsing, so "50%" counts as numeric.
			if (text.EndsWith("%"))
			{
				text = text.Substring(0, text.Length - 1);
			}
			double number;
			return double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out number);
		}

		internal static bool IsNumericType(Type type)
		{
			if (ValueConverter.IsNullableType(type))
			{
				type = type.GetGenericArguments()[0];
			}
			// Nullable types are unwrapped first, so int? counts as numeric; the eleven primitive
			// numeric types and decimal count, while char and bool do not.
			return (((((((type == typeof(double)) || (type == typeof(float))) || ((type == typeof(int)) || (type == typeof(uint)))) || (((type == typeof(long)) || (type == typeof(ulong))) || ((type == typeof(short)) || (type == typeof(ushort))))) || ((type == typeof(sbyte)) || (type == typeof(byte)))) || (type == typeof(decimal))));
		}

		internal static bool IsNullableType(Type type)
		{
			return (((type != null) && type.IsGenericType) && (type.GetGenericTypeDefinition() == typeof(Nullable<>)));
		}

		internal static double ParseNumber(string text)
		{
			bool isPercent = text.EndsWith("%");
			if (isPercent)
			{
				text = text.Substring(0, text.Length - 1);
			}
			double number;
			if (!double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out number))
			{
				// Text that is not numeric throws InvalidCastException with a localized message.
				throw new InvalidCastException(C1.Util.Localization.C1Localizer.GetString("Not a number"));
			}
			if (isPercent)
			{
				// Percent text is scaled down, so "50%" returns 0.5.
				number /= 100;
			}
			return number;
		}

		internal static int CompareValues(object first, object second)
		{
			// DBNull is treated like null, and null sorts before any non-null value.
			if (first == DBNull.Value)
			{
				first = null;
			}
			if (second == DBNull.Value)
			{
				second = null;
			}
			if ((first == null) && (second != null))
			{
				return -1;
			}
			if ((first != null) && (second == null))
			{
				return 1;
			}
			if ((first == null) && (second == null))
			{
				return 0;
			}
			if (first.Equals(second))
			{
				return 0;
			}
			if (first == null)
			{
				first = "";
			}
			if (second == null)
			{
				second = "";
			}
			try
			{
				// Results from IComparable are reduced to -1, 0 or 1. A value of -2 means the pair
				// could not be ordered, either because first is not IComparable or because
				// CompareTo threw.
				if (first is IComparable)
				{
					int result = ((IComparable) first).CompareTo(second);
					if (result < 0)
					{
						return -1;
					}
					if (result > 0)
					{
						return 1;
					}
					return 0;
				}
			}
			catch
			{
			}
			return -2;
		}

		internal static object ConvertToType(object value, System.Type type)
		{
			// The value is returned unchanged when it is null, when there is no target type, when
			// the target is object, or when the value already has the target type.
			if (((value == null) || (type == null)) || ((type == typeof(object)) || (value.GetType() == type)))
			{
				return value;
			}
			// The source type's converter is tried first, then the target type's converter. Each
			// failure is swallowed so that the next strategy can run.
			TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
			if (converter.CanConvertTo(type))
			{
				try
				{
					return converter.ConvertTo(value, type);
				}
				catch
				{
				}
			}
			converter = TypeDescriptor.GetConverter(type);
			if (converter.CanConvertFrom(value.GetType()))
			{
				try
				{
					return converter.ConvertFrom(value);
				}
				catch
				{
				}
			}
			string text = value.ToString();
			if (!ValueConverter.IsNumericText(text))
			{
				return null;
			}
			// Last resort for numeric text: the parsed double is cast to the target type. For
			// example, "12.7" to Int32 gives 12, "50%" to Double gives 0.5, and any non-zero
			// number to Boolean gives true.
			double number = ValueConverter.ParseNumber(text);
			try
			{
				switch (Type.GetTypeCode(type))
				{
					case TypeCode.Boolean:
						return (number != 0);

					case TypeCode.Byte:
						return (byte) number;

					case TypeCode.Decimal:
						return (decimal) number;

					case TypeCode.Double:
						return number;

					case TypeCode.Int16:
						return (short) number;

					case TypeCode.Int32:
						return (int) number;

					case TypeCode.Int64:
						return (long) number;

					case TypeCode.SByte:
						return (sbyte) number;

					case TypeCode.Single:
						return (float) number;

					case TypeCode.UInt16:
						return (ushort) number;

					case TypeCode.UInt32:
						return (uint) number;

					case TypeCode.UInt64:
						return (ulong) number;
				}
			}
			catch
			{
			}
			// Target types not in the switch, such as String or DateTime, get null here.
			return null;
		}

		internal static double ToDouble(object value)
		{
			// Non-numeric strings give NaN instead of throwing.
			if (value is string)
			{
				string text = value.ToString();
				if (!ValueConverter.IsNumericText(text))
				{
					return double.NaN;
				}
				return ValueConverter.ParseNumber(text);
			}
			try
			{
				// Boxed values are unboxed by their exact type. A null value throws inside the try
				// and, like any unlisted type, ends as NaN.
				switch (Type.GetTypeCode(value.GetType()))
				{
					case TypeCode.Byte:
						return (byte) value;

					case TypeCode.Decimal:
						return (double) ((decimal) value);

					case TypeCode.Double:
						return (double) value;

					case TypeCode.Int16:
						return (short) value;

					case TypeCode.Int32:
						return (int) value;

					case TypeCode.Int64:
						return (long) value;

					case TypeCode.SByte:
						return (sbyte) value;

					case TypeCode.Single:
						return (float) value;

					case TypeCode.UInt16:
						return (ushort) value;

					case TypeCode.UInt32:
						return (uint) value;

					case TypeCode.UInt64:
						return (ulong) value;
				}
			}
			catch
			{
			}
			return double.NaN;
		}

		internal static object ConvertFromString(string text, System.Type type)
		{
			try
			{
				// Type names are resolved with Type.GetType; all other types use their converter
				// with invariant culture. Any failure returns null.
				if (type == typeof(Type))
				{
					return Type.GetType(text);
				}
				return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
			}
			catch
			{
			}
			return null;
		}

		internal static string ConvertToString(object value)
		{
			TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
			try
			{
				// Uses the invariant culture, so the result can be read back by ConvertFromString;
				// a converter failure gives null.
				return converter.ConvertToInvariantString(value);
			}
			catch
			{
			}
			return null;
		}

		internal static string QuoteField(string field)
		{
			// Tabs become spaces and one surrounding pair of quotes is removed before inner quotes
			// are doubled, so say "hi" becomes "say ""hi""" and an already quoted "x" stays "x".
			string text = field.Replace('\t', ' ');
			if (((text.Length > 1) && text.StartsWith("\"")) && text.EndsWith("\""))
			{
				text = text.Substring(1, text.Length - 2);
			}
			return ("\"" + text.Replace("\"", "\"\"") + "\"");
		}

		internal static string ReadKeyValue(string text, string key)
		{
			// Finds "key:" outside quotes and reads up to the next unquoted ';'. Example: in
			// name:"a;b";size:3; the ';' inside quotes is skipped and key name returns a;b. A
			// missing key or a missing ';' gives null.
			int start = ValueConverter.IndexOfUnquoted(text, key + ":");
			if (start < 0)
			{
				return null;
			}
			// After this step, start points at the ':', which is why the substring begins at start
			// + 1.
			start += key.Length;
			int end = ValueConverter.IndexOfUnquoted(text, ";", start);
			if (end < 0)
			{
				return null;
			}
			text = text.Substring(start + 1, end - start - 1);
			// A quoted value loses its outer quotes, and doubled quotes inside it go back to
			// single quotes, which undoes the escaping QuoteField applies.
			if (((text.Length > 1) && text.StartsWith("\"")) && text.EndsWith("\""))
			{
				text = text.Substring(1, text.Length - 2);
				text = text.Replace("\"\"", "\"");
			}
			return text;
		}

		private static int IndexOfUnquoted(string text, string value)
		{
			return ValueConverter.IndexOfUnquoted(text, value, 0);
		}

		private static int IndexOfUnquoted(string text, string value, int startIndex)
		{
			// Each match counts as quoted when an odd number of '"' characters come before it, and
			// searching resumes one character after a quoted match; -1 means there is no unquoted
			// match.
			int index = text.IndexOf(value, startIndex);
			while (index > -1)
			{
				bool inQuotes = false;
				for (int i = 0; i < index; i++)
				{
					if (text[i] == '"')
					{
						inQuotes = !inQuotes;
					}
				}
				if (!inQuotes)
				{
					break;
				}
				index = text.IndexOf(value, index + 1);
			}
			return index;
		}

		// Fields
		internal const string QuoteMark = "\"";
		/// <summary>
		/// A literal quote inside a quoted field is written as two quotes, the same escaping
		/// QuoteField produces and ReadKeyValue undoes.
		/// </summary>
		internal const string EscapedQuote = "\"\"";
	}
}
