using System;
using System.IO;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing;
using System.Windows.Forms;


namespace C1.Win.BrateTra.Util
{
	internal class ValueConverter
	{
		#region string/double conversions

		// divisor for percent values
		static readonly decimal cx100 = new decimal(100);

		// constant strings
		internal const string Quote = "\"";
		internal const string DoubleQuote = "\"\"";

		// check whether a string holds a number (optionally followed by '%')
		internal static bool IsNumericText(string s)
		{
			// Null and empty text are never numeric.
			if (s == null || s.Length == 0)
				return false;
			// One trailing '%' is allowed, matching ParseDouble and ParseDecimal.
			if (s.EndsWith("%")) s = s.Substring(0, s.Length - 1);
			double d;
			// A null provider means the current culture's number format.
			return double.TryParse(s, 
				NumberStyles.Any,
				null, out d);
		}

		// check whether a type is numeric
		internal static bool IsNumericType(Type type)
		{
			return
				type == typeof(double) ||
				type == typeof(float) ||
				type == typeof(int) ||
				type == typeof(uint) ||
				type == typeof(long) ||
				type == typeof(ulong) ||
				type == typeof(short) ||
				type == typeof(ushort) ||
				type == typeof(sbyte) ||
				type == typeof(byte) ||
				type == typeof(decimal);
		}

		// parse string to double
		internal static double ParseDouble(string s)
		{
			bool pct = s.EndsWith("%");
			if (pct) s = s.Substring(0, s.Length - 1);
			double d;
			if (!double.TryParse(s, 
				NumberStyles.Any,
				null, out d))
				throw new InvalidCastException("Not a number.");
			// A percent string is stored as a fraction: "25%" parses to 0.25.
			if (pct) d /= 100;
			return d;
		}

		// parse string to decimal
		internal static decimal ParseDecimal(string s)
		{
			bool pct = s.EndsWith("%");
			if (pct) s = s.Substring(0, s.Length - 1);
			decimal d;
			if (!decimal.TryParse(s,
				NumberStyles.Any,
				null, out d))
				throw new InvalidCastException("Not a number.");
			// Decimal division keeps percent values exact, so "12.5%" gives 0.125.
			if (pct) d /= cx100;
			return d;
		}
		#endregion

		#region property conversions

		/// <summary>
		/// Compares two objects and returns a value that expresses the relationship (-1, 0, 1).
		/// </summary>
		/// <param name="a">Left operand.</param>
		/// <param name="b">Right operand.</param>
		internal static int CompareValues(object a, object b)
		{
			// DBNull is treated the same as null, so both sort before every value.
			if (a == DBNull.Value) a = null;
			if (b == DBNull.Value) b = null;

			// check nulls (null < everything)
			if (a == null && b != null) return -1;
			if (a != null && b == null) return +1;
			if (a == null && b == null) return +0;

			// handle standard comparison cases
			if (a.Equals(b)) return 0;

			// here things are more complicated...

			// handle nulls
			if (a == null) a = string.Empty;
			if (b == null) b = string.Empty;

			// try the IComparable interface on a
			try
			{
				if (a is IComparable)
				{
					int res = ((IComparable)a).CompareTo(b);
					// The result is clamped to -1, 0 or +1 whatever magnitude CompareTo returns.
					return res == 0 ? 0 : res < 0 ? -1 : +1;
				}
			}
			catch (Exception)
			{
			}

			// can't compare
			return -2;
		}

		/// <summary>
		/// Tries to convert a value to a given data type.
		/// WARNING: this method has no knowledge of cells/rows/columns, so
		/// no other code but the cell system should call it.
		/// </summary>
		internal static object ConvertValue(object o, Type toType)
		{
            // handle nulls, no conversion, or general cases
            if (o == null || toType == null || (toType == typeof(object) || o.GetType() == toType || o.GetType().IsSubclassOf(toType)))
            {
                return o;
            }
			Type fromType = o.GetType();


			// converting from an empty string to numeric always returns null
            string str = o as string;
            // An empty string becomes null, not zero, for numeric targets.
            if (str != null && str.Length == 0 && IsNumericType(toType))
            {
                return null;
            }

			// convert % strings to numbers
            if (str != null && IsNumericText(str))
			{
				if (IsNumericType(toType))
				{
					// Decimal, long and ulong go through decimal parsing so large integer values
					// keep their digits that a double would lose.
					if (toType == typeof(decimal) || toType == typeof(long) || toType == typeof(ulong))
						o = ParseDecimal(str);
					else
						o = ParseDouble(str); 
				}
				else if (toType == typeof(bool))
				{
					// A numeric string becomes a bool by being non-zero: "0" is false, "2%" is
					// true.
					o = ParseDouble(str) != 0;
				}
			}

            // try casting first, this is frequently successful
            IConvertible ic = o as IConvertible;
            if (ic != null)
            {
                try
                {
                    // Failure here is expected and falls through to the type converters.
                    return Convert.ChangeType(o, toType);
                }
                catch
                {
                    // try general conversions
                }
            }


            // try TypeConverters
            // from the source type
            TypeConverter tc = TypeDescriptor.GetConverter(fromType);
            // The source-type converter is tried before the target-type converter.
            if (tc.CanConvertTo(toType) && tc.IsValid(o))
            {
                try
                {
                    return tc.ConvertTo(o, toType);
                }
                catch { }
            }

            // to the target type
            tc = TypeDescriptor.GetConverter(toType);
            if (tc.CanConvertFrom(fromType))
            {
                try
                {
                    return tc.ConvertFrom(o);
                }
                catch { }
            }

            // last resort: parse the string representation as a number
            str = o.ToString();
            // Last resort: a numeric ToString of the value is parsed and converted, with bool
            // taken as non-zero.
            if (IsNumericText(str))
            {
                try
                {
                    double d = ParseDouble(str);
                    return toType == typeof(bool) ? (object)(d != 0) : Convert.ChangeType(d, toType);
                }
                catch { }
            }

			// cannot convert, return null
            return null;
		}

		// same as ConvertValue, but tries the PropertyDescriptor's converter first
		internal static object ConvertValueByDescriptor(object o, PropertyDescriptor prop)
		{
			//first, try using the property's converter.
			try
			{
				// Any exception, including a null converter, falls back to ConvertValue.
				return prop.Converter.ConvertFrom(o);
			}
			catch { }

			// fall back to a general conversion
			return ConvertValue(o, prop.PropertyType);
		}

		/// <summary>
		/// Converts a value to a double precision floating-point number (NaN if it can't be converted).
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		internal static double ToDouble(object o)
		{
			// Non-numeric strings give NaN rather than throwing.
			if (o is string)
			{
				string s = o as string;
				if (!IsNumericText(s))
					return double.NaN;
				else
					return ParseDouble(s);
			}

			// try converting to double
			try
			{
				switch (Type.GetTypeCode(o.GetType()))
				{
					case TypeCode.Byte: return (byte)o;
					case TypeCode.Decimal: return (double)(decimal)o;
					case TypeCode.Double: return (double)o;
					case TypeCode.Int16: return (short)o;
					case TypeCode.Int32: return (int)o;
					case TypeCode.Int64: return (long)o;
					case TypeCode.SByte: return (sbyte)o;
					case TypeCode.Single: return (float)o;
					case TypeCode.UInt16: return (ushort)o;
					case TypeCode.UInt32: return (uint)o;
					case TypeCode.UInt64: return (ulong)o;
					// Dates are never treated as numbers.
					case TypeCode.DateTime: return double.NaN;
					default:
						IConvertible ic = o as IConvertible;
						if (ic != null)
							return ic.ToDouble(CultureInfo.InvariantCulture);
						break;
				}
			}
			catch { }

			// return NaN
			return double.NaN;
		}
		#endregion

		#region parsing/serialization

        /// <summary>
        /// Converts the specified <see cref="String"/> object to an <see cref="Object"/>.
        /// </summary>
        /// <param name="value">A <see cref="System.String"/>.</param>
        /// <param name="destinationType">A <see cref="System.Type"/> that represents the type you want to convert to.</param>
        internal static object ConvertFromString(string value, Type destinationType)
        {
            try
            {
                if ((destinationType == typeof(Type)))
                {
                    Type result = Type.GetType(value);
                    // Type.GetType finds only types in mscorlib and loaded assemblies by simple
                    // name, so the entry assembly is tried next.
                    if (result == null)
                    {
                        Assembly asm = Assembly.GetEntryAssembly();
                        if (asm != null)
                        {
                            result = asm.GetType(value);
                        }
                    }
                    return result;
                }
                else if (destinationType == typeof(System.Drawing.Image))
                {
                    // Images are stored as Base64 of binary-serialized data, the format
                    // ObjectToBinary writes.
                    return BinaryToObject(value);
                }
                else
                {
                    TypeConverter converter = TypeDescriptor.GetConverter(destinationType);
                    return converter.ConvertFromInvariantString(value);
                }
            }
            catch { }
            // Any failure to convert gives null rather than an exception.
            return null;
        }
		#endregion

		#region general serialization
        private static string ObjectToBinary(object o)
        {
            MemoryStream ms = new MemoryStream();
            BinaryFormatter sw = new BinaryFormatter();
            sw.Serialize(ms, o);
            // GetBuffer can be longer than the data, so only ms.Length bytes are encoded.
            return Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);
        }

        private static object BinaryToObject(string s)
        {
            byte[] b = Convert.FromBase64String(s);
            MemoryStream ms = new MemoryStream(b);
            BinaryFormatter sw = new BinaryFormatter();
            // The binder limits deserialization to Image-derived types; any other type throws.
            sw.Binder = new ImageOnlyBinder();
            return sw.Deserialize(ms);
        }

        // only lets image types through when reading serialized data
        private sealed class ImageOnlyBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type != null && typeof(Image).IsAssignableFrom(type))
                    return type;
                throw new SerializationException("Type not allowed: " + typeName);
            }
        }

		/// <summary>
		/// Serializes an object to a string.
		/// </summary>
		/// <param name="o">A <see cref="Image"/> to serialize.</param>
		internal static string ToInvariantString(object o)
		{
			if (o is Image)
			{
				return ObjectToBinary(o);
			}

			TypeConverter converter = TypeDescriptor.GetConverter(o.GetType());
			try
			{
				return converter.ConvertToInvariantString(o);
			}
			catch {}
			return null;
		}
		#endregion

		#region quoted strings serialization

		// escape quotes
		internal static string QuoteString(string s)
		{
			// Tabs become spaces, and one pair of outer quotes is stripped before escaping so the
			// value is not quoted twice.
			s = s.Replace('\t', ' ');
			if (s.Length > 1 && s.StartsWith(Quote) && s.EndsWith(Quote))
				s = s.Substring(1, s.Length - 2); // strip outer quotes
			// Inner quotes are doubled: a"b becomes "a""b".
			return Quote + s.Replace(Quote, DoubleQuote) + Quote;
		}

		// find KEY:"VALUE" in string and return VALUE
		internal static string GetNamedValue(string s, string key)
		{
			int iStart = ValueConverter.IndexOfUnquoted(s, key + ":");
			if (iStart < 0)
				return null;
			// iStart now points at the ':' after the key, so the value starts at iStart+1.
			iStart += key.Length;
			int iEnd = ValueConverter.IndexOfUnquoted(s, ";", iStart);
			// A value must end with ';', or no value is returned.
			if (iEnd < 0)
				return null;
			s = s.Substring(iStart+1, iEnd-iStart-1);
			if (s.Length > 1 && s.StartsWith(Quote) && s.EndsWith(Quote))
			{
				s = s.Substring(1, s.Length-2); // strip outer quotes
				// Doubled quotes are only unescaped when the value was quoted.
				s = s.Replace(DoubleQuote, Quote);		// unescape
			}

			return s;
		}

		// search for substring outside quotes
		internal static int IndexOfUnquoted(string s, string find)
		{
			return IndexOfUnquoted(s, find, 0);
		}
		internal static int IndexOfUnquoted(string s, string find, int start)
		{
			// A match counts only when an even number of quote characters precedes it; for an odd
			// count the search moves on one character.
			for (int pos = s.IndexOf(find, start);
				pos > -1;
				pos = s.IndexOf(find, pos + 1))
			{
				bool isQuote = false;
				for (int i = 0; i < pos; i++)
					if (s[i] == Quote[0])
						isQuote = !isQuote;
				if (!isQuote)
				{
					return pos;
				}
			}
			return -1;
		}
		#endregion
	}
}
