/*
 * Converts and compares the loosely typed values held in grid cells and style strings. The numeric
 * helpers accept one trailing percent sign, read as a division by 100, and parse with any number
 * style. Coerce tries a chain of conversions, from direct conversion through type converters to a
 * final numeric parse, and returns null when all of them fail. FromString and ToString use
 * invariant-culture converters and store images as base64 of binary-serialized data. The CSS
 * helpers quote and unquote values and look up name:value; pairs while ignoring text inside double
 * quotes.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.BrateTra.Util
{
	#region Types

	/// <summary>
	/// Various type utilities.
	/// </summary>
	internal class Types
	{
		internal const string QUOTE = @"""";
		internal const string QUOTEQUOTE = @"""""";
		private static readonly decimal _dec100 = new decimal(100);

		internal static bool IsNumeric(string s)
		{
			if (s == null || s.Length == 0) return false;
			// Only one trailing percent sign is removed, so 50% counts as numeric.
			if (s.EndsWith("%")) s = s.Substring(0, s.Length - 1);

			double d;
			// A null provider means the current culture's separators apply.
			bool success = double.TryParse(s, System.Globalization.NumberStyles.Any, null, out d);
			return success;
		}

		internal static bool IsNumeric(System.Type type)
		{
			return type == typeof(double) || type == typeof(float) || type == typeof(int) ||
				type == typeof(uint) || type == typeof(long) || type == typeof(ulong) ||
				type == typeof(short) || type == typeof(ushort) || type == typeof(sbyte) ||
				type == typeof(byte) || type == typeof(decimal);
		}

		internal static double ParseDouble(string s)
		{
			bool isPercent = s.EndsWith("%");
			if (isPercent) s = s.Substring(0, s.Length - 1);
			double d;
			if (!double.TryParse(s, System.Globalization.NumberStyles.Any, null, out d)) throw new InvalidCastException("Not a number.");
			// Example: 50% parses to 0.5. Text that does not parse throws InvalidCastException.
			if (isPercent) d /= 100.0;
			return d;
		}
		internal static decimal ParseDecimal(string s)
		{
			bool isPercent = s.EndsWith("%");
			if (isPercent) s = s.Substring(0, s.Length - 1);
			decimal d;
			if (!decimal.TryParse(s, System.Globalization.NumberStyles.Any, null, out d)) throw new InvalidCastException("Not a number.");
			if (isPercent) d /= _dec100;
			return d;
		}
		internal static int Compare(object o1, object o2)
		{
			if (o1 == System.DBNull.Value) o1 = null;
			if (o2 == System.DBNull.Value) o2 = null;
			// DBNull counts as null, and null sorts before any value.
			if (o1 == null && o2 != null) return -1;
			if (o1 != null && o2 == null) return 1;
			if (o1 == null && o2 == null) return 0;
			if (o1.Equals(o2)) return 0;
			if (o1 == null) o1 = string.Empty;
			if (o2 == null) o2 = string.Empty;
			try
			{
				if (o1 is IComparable)
				{
					int i = ((IComparable)o1).CompareTo(o2);
					// CompareTo results are clamped to -1, 0 or 1. The value -2 is kept for values
					// that are not IComparable or whose CompareTo throws, and GridRowComparer
					// reacts to it.
					return i < 0 ? -1 : i > 0 ? 1 : 0;
				}
			}
			catch { }
			return -2;
		}
		internal static object Coerce(object value, System.Type targetType)
		{
			// Values that need no conversion come back unchanged, including instances of a
			// subclass of the target type.
			if (value == null || targetType == null || targetType == typeof(object) ||
				value.GetType() == targetType) return value;

			System.Type valueType;
			valueType = value.GetType();
			if (valueType.IsSubclassOf(targetType)) return value;

			string s = value as string;
			// An empty string becomes null for numeric targets instead of failing.
			if (s != null && s.Length == 0 && IsNumeric(targetType)) return null;

			// Numeric text is parsed first. For a bool target any nonzero number means true, so
			// 0.0 gives false.
			if (s != null && IsNumeric(s))
			{
				if (IsNumeric(targetType))
				{
					// get around precision problems 
					if (targetType == typeof(decimal) || targetType == typeof(long) || targetType == typeof(ulong))
						value = ParseDecimal(s);
					else
						value = ParseDouble(s);
				}
				else if (targetType == typeof(bool)) value = ParseDouble(s) != 0;
			}

			IConvertible c = value as IConvertible;
			if (c != null)
			{
				// Conversion failures are swallowed so the next strategy gets a chance.
				try { return Convert.ChangeType(value, targetType); }
				catch { }
			}

			// handle enums
			TypeConverter tc = TypeDescriptor.GetConverter(valueType);
			// The converter of the original value type is tried first and then the target type's
			// converter, which covers enums.
			if (tc.CanConvertTo(targetType) && tc.IsValid(value))
			{
				try { return tc.ConvertTo(value, targetType); }
				catch { }
			}
			tc = TypeDescriptor.GetConverter(targetType);
			if (tc.CanConvertFrom(valueType))
			{
				try
				{
					return tc.ConvertFrom(value);
				}
				catch { }
			}

			// casting doesn't work
			// check if the source object is numeric
			s = value.ToString();
			double d;
			// As a last resort, the value's text is parsed as a number.
			if (IsNumeric(s))
			{
				try
				{
					d = ParseDouble(s);

					return targetType == typeof(bool) ? (object)(d != 0) : Convert.ChangeType(ParseDouble(s), targetType);
				}
				catch { }
			}
			// Null means no conversion worked.
			return null;
		}

		internal static object Coerce(object value, PropertyDescriptor pd)
		{
			try
			{
				// The property's own converter wins; any exception falls back to coercion by
				// property type.
				return pd.Converter.ConvertFrom(value);
			}
			catch { }
			return Coerce(value, pd.PropertyType);
		}

		internal static double CoerceDouble(object data)
		{
			// Non-numeric text gives NaN rather than throwing, and percent text is scaled, so 25%
			// gives 0.25.
			if (data is string)
			{
				string s = data.ToString();
				if (!IsNumeric(s)) return double.NaN;
				return ParseDouble(s);
			}

			try
			{
				// might crash because of overflow
				switch (Type.GetTypeCode(data.GetType()))
				{
					// Unboxing needs the exact boxed type, hence one case per type code.
					case TypeCode.Byte: return (byte)data;
					case TypeCode.Decimal: return (double)(decimal)data;
					case TypeCode.Double: return (double)data;
					case TypeCode.Int16: return (short)data;
					case TypeCode.Int32: return (int)data;
					case TypeCode.Int64: return (long)data;
					case TypeCode.SByte: return (sbyte)data;
					case TypeCode.Single: return (float)data;
					case TypeCode.UInt16: return (ushort)data;
					case TypeCode.UInt32: return (uint)data;
					case TypeCode.UInt64: return (ulong)data;
					// Dates are not treated as numbers.
					case TypeCode.DateTime: return double.NaN;
					default:
						{
							IConvertible convert = data as IConvertible;
							if (convert != null)
								return convert.ToDouble(System.Globalization.CultureInfo.InvariantCulture);
						}
						break;
				}
			}
			catch { }
			// NaN covers failures and unknown types. A null argument also ends here, because
			// GetType throws inside the try.
			return double.NaN;
		}

		internal static object FromString(string data, Type type)
		{
			try
			{
				if (type == typeof(Type))
				{
					// special data types
					object o = Type.GetType(data);
					// A name that Type.GetType cannot resolve is looked up in the entry assembly,
					// which can be null, hence the check.
					if (o == null)
					{
						Assembly a = Assembly.GetEntryAssembly();
						if (a != null) o = a.GetType(data);
					}
					return o;
				}

				if (type == typeof(Image))
					return BinaryObjectFromString(data);	// images

				TypeConverter converter = TypeDescriptor.GetConverter(type);
				// Invariant culture keeps stored text independent of the user's locale; any
				// failure returns null.
				return converter.ConvertFromInvariantString(data);
			}
			catch { }
			return null;
		}

		internal static string ToString(object data)
		{
			if (data is Image)
				return BinaryObjectToString(data);
			TypeConverter converter = TypeDescriptor.GetConverter(data.GetType());
			try
			{
				return converter.ConvertToInvariantString(data);
			}
			catch { }
			return null;
		}
		#region private									
		private static string BinaryObjectToString(object obj)
		{
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			bf.Serialize(stream, obj);
			// GetBuffer can be longer than the data written, so only stream.Length bytes are
			// encoded.
			return Convert.ToBase64String(stream.GetBuffer(), 0, (int)stream.Length);
		}

		private static object BinaryObjectFromString(string data)
		{
			byte[] bytes = Convert.FromBase64String(data);
			System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes);
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			// The binder limits which types Deserialize will create. Any other type throws, and
			// FromString turns that into null.
			bf.Binder = new ImageBinder();
			return bf.Deserialize(stream);
		}

		// only image types may be restored from serialized data
		private sealed class ImageBinder : System.Runtime.Serialization.SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (typeName == "System.Drawing.Bitmap") return typeof(Bitmap);
				if (typeName == "System.Drawing.Imaging.Metafile") return typeof(System.Drawing.Imaging.Metafile);
				throw new System.Runtime.Serialization.SerializationException("Type not allowed.");
			}
		}
		#endregion

		// For style template conversion
		internal static string EncodeCSSValue(string value)
		{
			// Fix tab characters as those will cause file corruption
			value = value.Replace('\t', ' ');

			// remove the external quotation if any
			if (value.Length > 1 && value.StartsWith(QUOTE) && value.EndsWith(QUOTE)) value = value.Substring(1, value.Length - 2);
			// Example: the text say "hi" becomes "say ""hi""", with inner quotes doubled and one
			// surrounding pair added.
			return QUOTE + value.Replace(QUOTE, QUOTEQUOTE) + QUOTE;
		}
		internal static string GetCSSValue(string str, string propName)
		{
			// Example: for color:red; and color, n is 0 and then 5 at the colon, n2 is 9, and red
			// is returned. Spaces are not trimmed, and a missing ; gives null.
			int n = IndexOfUnquoted(str, propName + ":");
			if (n < 0) return null;
			n += propName.Length;
			int n2 = IndexOfUnquoted(str, ";", n);
			if (n2 < 0) return null;

			str = str.Substring(n + 1, n2 - n - 1);
			// A quoted value loses its outer quotes and has its doubled quotes undone, reversing
			// EncodeCSSValue.
			if (str.Length > 1 && str.StartsWith(QUOTE) && str.EndsWith(QUOTE))
			{
				str = str.Substring(1, str.Length - 2);
				str = str.Replace(QUOTEQUOTE, QUOTE);
			}
			return str;
		}

		internal static int IndexOfUnquoted(string str, string strFind)
		{
			return IndexOfUnquoted(str, strFind, 0);
		}

		internal static int IndexOfUnquoted(string str, string strFind, int start)
		{
			int n, n1 = str.IndexOf(strFind, start);
			for (; ; )
			{
				if (n1 <= -1) break;
				bool quoted = false;
				// An odd number of quote characters before a match puts it inside a quoted
				// section, so the search moves on. Example: in a:"x;y"; the ; at 4 follows one
				// quote and is skipped, while the one at 7 follows two and is returned.
				for (n = 0; n < n1; n++)
				{
					if (str[n] == QUOTE[0])
						quoted = !quoted;
				}
				if (!quoted) break;
				n1 = str.IndexOf(strFind, n1 + 1);
			}
			return n1;
		}
	}
	#endregion Types
}
