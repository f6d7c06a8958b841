using System;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;

namespace C1.Win.BrateTra.Util
{
    /// <summary>
    /// Utility methods for converting, comparing and parsing values.
    /// </summary>
    internal class GridValues
    {
        internal const string Quote = "\"";
        internal const string DoubleQuote = "\"\"";

        #region ** misc

        /// <summary>
        /// Determines whether a string is a numeric value.
        /// </summary>
        /// <param name="value">String to test.</param>
        /// <returns>True if the string has a valid format for decimal numbers.</returns>
        internal static bool IsNumericText(string value)
        {
            if (value == null || value.Length == 0)
                return false;

            // convert using global settings
            var nfi = CultureInfo.CurrentCulture;

            // handle percentages
            if (value.EndsWith("%")) value = value.Substring(0, value.Length - 1);

            // strip currency symbol
            string symbol = nfi.NumberFormat.CurrencySymbol;
            if (!string.IsNullOrEmpty(symbol))
            {
                // Every occurrence of the currency symbol is removed, not only one at the start or
                // end.
                value = value.Replace(symbol, string.Empty);
            }

            // non-strict
            double dv;
            // NumberStyles.Number is tried first; NumberStyles.Any is the fallback and also
            // accepts exponents and currency formats.
            return double.TryParse(value, NumberStyles.Number, nfi, out dv)
                || double.TryParse(value, NumberStyles.Any, nfi, out dv);
        }

        // get a value indicating whether a type is of a numeric type
        internal static bool IsNumericType(Type type)
        {
            // if type is nullable, get underlying type
            if (IsNullableType(type))
                type = type.GetGenericArguments()[0];

            // work with type codes
            return type == typeof(double) ||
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

        // get a value indicating whether a type is nullable
        internal static bool IsNullableType(Type type)
        {
            return type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }
        #endregion

        #region ** conversion

        /// <summary>
        /// Converts a string into a double value.
        /// </summary>
        /// <param name="value">String to convert.</param>
        /// <returns>String value converted into double.</returns>
        internal static double ParseNumber(string value)
        {
            // Throws NullReferenceException for a null string, unlike IsNumericText, which returns
            // false.
            bool percent = value.EndsWith("%");
            if (percent)
                value = value.Substring(0, value.Length - 1);

            // convert using global settings
            var nfi = CultureInfo.CurrentCulture;

            // strip currency symbol
            string symbol = nfi.NumberFormat.CurrencySymbol;
            if (!string.IsNullOrEmpty(symbol))
            {
                value = value.Replace(symbol, string.Empty);
            }

            // non-strict
            double dv;
            if (!double.TryParse(value, NumberStyles.Number, nfi, out dv)
                && !double.TryParse(value, NumberStyles.Any, nfi, out dv))
            {
                throw new InvalidCastException("Not a number.");
            }

            // "50%" parses as 0.5.
            if (percent) dv /= 100;
            return dv;
        }

        private static readonly decimal HundredDecimal = new decimal(100);

        /// <summary>
        /// Converts a string into a decimal value.
        /// </summary>
        /// <param name="value">String to convert.</param>
        /// <returns>String value converted into decimal.</returns>
        internal static decimal ParseDecimal(string value)
        {
            bool percent = value.EndsWith("%");
            if (percent)
                value = value.Substring(0, value.Length - 1);

            // convert using global settings
            var nfi = CultureInfo.CurrentCulture;

            // strip currency symbol
            string symbol = nfi.NumberFormat.CurrencySymbol;
            if (!string.IsNullOrEmpty(symbol))
            {
                value = value.Replace(symbol, string.Empty);
            }

            decimal dv;
            if (!decimal.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out dv)
                && !decimal.TryParse(value, NumberStyles.Any, null, out dv))
            {
                throw new InvalidCastException("Not a number.");
            }

            if (percent)
                dv /= HundredDecimal;

            return dv;
        }

        // compare two objects
        internal static int CompareValues(object value1, object value2)
        {
            // treat DBNull as null
            if (value1 == DBNull.Value) value1 = null;
            if (value2 == DBNull.Value) value2 = null;

            // easy cases
            if (value1 == null && value2 != null) return -1;
            if (value1 != null && value2 == null) return +1;
            if (value1 == null && value2 == null) return 0;
            // Equal values return 0 here, before IComparable is tried; the null checks above have
            // already returned, so both values are non-null from this point.
            if (value1.Equals(value2)) return 0;

            // reduce nulls to strings
            if (value1 == null) value1 = string.Empty;
            if (value2 == null) value2 = string.Empty;

            // special case: IComparable
            try
            {
                var ic = value1 as IComparable;
                if (ic != null)
                {
                    int result = ic.CompareTo(value2);
                    // Clamps the CompareTo result to -1, 0 or +1 so callers can treat -2 as a
                    // separate value meaning the two values cannot be compared.
                    return result < 0 ? -1 : result > 0 ? +1 : 0;
                }
            }
            catch
            {
                // exception, just continue
            }

            // no comparison
            return -2;
        }

        // convert an object's data type to another data type
        internal static object ConvertValue(object value, Type type)
        {
            // exceptions
            if (value == DBNull.Value && type == typeof(string))
                return null;

            // quick return types
            if (value == null || type == null || type == typeof(object) || value.GetType() == type)
                return value;

            // handle nullable types
            if (IsNullableType(type))
            {
                // convert a null is a null
                if (value == null)
                    return null;

                // convert from nullable to raw type
                type = type.GetGenericArguments()[0];
            }

            // if already valid type (or derived), return it
            Type vtype = value.GetType();
            // A derived value is returned as is and keeps its own runtime type.
            if (vtype == type || vtype.IsSubclassOf(type))
            {
                return value;
            }

            // handle empty strings: turn them into nulls
            var s = value as string;
            // An empty string for a numeric target becomes null instead of a parse failure; for a
            // nullable numeric type this gives a null value.
            if (s != null && s.Length == 0 && IsNumericType(type)) return null;

            // if the value is not an empty string, convert it into the new type
            // this handles dates, and decimal separators
            if (s != null && IsNumericText(s))
            {
                // handle decimals, nulong
                if (IsNumericType(type))
                {
                    // handle special case where we don't want to lose precision
                    if (type == typeof(decimal) || type == typeof(long) || type == typeof(ulong))
                    {
                        value = ParseDecimal(s);
                    }
                    else
                    {
                        value = ParseNumber(s);
                    }
                }
                else if (type == typeof(bool))
                {
                    // Any nonzero number becomes true, so "2" and "0.5" both convert to true.
                    value = ParseNumber(s) != 0;
                }
            }

            // handle IConvertible (this must come first)
            var convertible = value as IConvertible;
            if (convertible != null)
            {
                try
                {
                    return Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
                }
                catch
                {
                    // try another way when direct conversion fails
                }
            }

            // that didn't work,  try using type converters: from string to destination type
            var tc = TypeDescriptor.GetConverter(vtype);
            if (tc.CanConvertTo(type) && tc.IsValid(value))
            {
                try
                {
                    return tc.ConvertTo(value, type);
                }
                catch
                {
                    // try another way when conversion fails
                }
            }

            // that didn't work,  try using type converters: from destination type to string
            tc = TypeDescriptor.GetConverter(type);
            if (tc.CanConvertFrom(vtype))
            {
                try
                {
                    return tc.ConvertFrom(value);
                }
                catch
                {
                    // try another way when conversion fails
                }
            }

            // that didn't work, try to force numeric value
            s = value.ToString();
            if (IsNumericText(s))
            {
                try
                {
                    double d = ParseNumber(s);
                    // The d != 0 test turns a numeric string into a bool; other targets go through
                    // ChangeType with the current culture.
                    return type == typeof(bool)
                        ? (object)(d != 0)
                        : Convert.ChangeType(ParseNumber(s), type);
                }
                catch
                {
                    // try another way when conversion fails
                }
            }

            // that didn't work either, just give up
            return null;
        }

        /// <summary>
        /// Converts a value into another data type using a property descriptor's type info.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="pd">Property descriptor that determines the conversion.</param>
        /// <returns>Value converted into the new data type.</returns>
        internal static object ConvertToPropertyType(object value, PropertyDescriptor pd)
        {
            // exceptions
            if (value == null || pd.PropertyType == null || pd.PropertyType == typeof(object))
                return value;

            // if already valid type (or derived), return it
            Type vtype = value.GetType();
            if (vtype == pd.PropertyType || vtype.IsSubclassOf(pd.PropertyType))
            {
                return value;
            }

            // handle numeric types
            if (IsNumericType(pd.PropertyType))
            {
               try
               {
                   // ConvertValue returns null rather than throwing when it fails; that null is
                   // returned straight away, and the type converter below is reached only if it
                   // throws.
                   return ConvertValue(value, pd.PropertyType);
               }
                catch
                {
                    // try another way when direct conversion fails
                }
            }

            // that failed too, try using type converters (string to destination type)
            try
                {
                    // Uses the property's own converter, which may honour a TypeConverter
                    // attribute set on that property.
                    return pd.Converter.ConvertFrom(value);
            }
                catch
                {
                    // ignore exceptions
                }

            // last thing: general conversion
            return ConvertValue(value, pd.PropertyType);
        }

        // converts an object into a double, NaN if that is not possible
        internal static double ToDouble(object o)
        {
            if (o is string)
            {
                var s = o.ToString();
                // A string that is not numeric gives NaN instead of throwing from ParseNumber.
                if (!IsNumericText(s))
                {
                    return double.NaN;
                }
                return ParseNumber(s);
            }

            try
            {
                switch (Type.GetTypeCode(o.GetType()))
                {
                    case TypeCode.Byte:
                        return (Byte)o;
                    case TypeCode.Decimal:
                        // Very large decimals lose precision when converted to double.
                        return (double)(decimal)o;
                    case TypeCode.Double:
                        return (double)o;
                    case TypeCode.Int16:
                        return (Int16)o;
                    case TypeCode.Int32:
                        return (Int32)o;
                    case TypeCode.Int64:
                        return (Int64)o;
                    case TypeCode.SByte:
                        return (SByte)o;
                    case TypeCode.Single:
                        return (Single)o;
                    case TypeCode.UInt16:
                        return (UInt16)o;
                    case TypeCode.UInt32:
                        return (UInt32)o;
                    case TypeCode.UInt64:
                        return (UInt64)o;
                    case TypeCode.DateTime:
                        // Dates have no numeric value here and give NaN instead of their tick
                        // count.
                        return double.NaN;
                    default:
                        var o2 = o as IConvertible;
                        if (o2 != null)
                        {
                            // Other IConvertible types, such as bool or char, use the invariant
                            // culture; a conversion that throws falls through to NaN.
                            return o2.ToDouble(CultureInfo.InvariantCulture);
                        }
                        break;
                }
            }
            catch
            {
                // if all else fails, ignore
            }
            return double.NaN;
        }
        #endregion

        #region ** serialization

        // parses a string in invariant format into a value of the given type
        internal static object ConvertFromString(string value, Type type)
        {
            try
            {
                if (type == typeof(Type))
                {
                    // Type.GetType only searches the calling assembly and mscorlib for a name
                    // without an assembly, so the entry assembly is tried next.
                    var d = Type.GetType(value);
                    if (d == null)
                    {
                        var asm = Assembly.GetEntryAssembly();
                        if (asm != null)
                        {
                            d = asm.GetType(value);
                        }
                    }
                    return d;
                }
                if (type == typeof(System.Drawing.Image))
                {
                    return DeserializeObject(value);
                }

                var tc = TypeDescriptor.GetConverter(type);
                // The invariant culture keeps the parsed value the same whatever the user's
                // regional settings.
                return tc.ConvertFromInvariantString(value);
            }
            catch
            {
                // conversions sometimes fail -- ok, ignore those
            }
            return null;
        }

        // converts a value into a string in invariant format
        internal static string ConvertToString(object value)
        {
            if(value is System.Drawing.Image)
            {
                return SerializeObject(value);
            }
            // Throws NullReferenceException for a null value, before the try block is reached.
            var tc = TypeDescriptor.GetConverter(value.GetType());
            try
            {
                return tc.ConvertToInvariantString(value);
            }
            catch
            {
                // conversions sometimes fail -- ok, ignore those
            }
            return null;
        }

        static string SerializeObject(object o)
        {
            var ms = new System.IO.MemoryStream();
            ((System.Drawing.Image)o).Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            // GetBuffer can be longer than the data written to it, so only ms.Length bytes are
            // encoded.
            return Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);
        }

        static object DeserializeObject(string s)
        {
            var bytes = Convert.FromBase64String(s);
            // The stream is kept open because Image.FromStream needs it for the lifetime of the
            // image.
            var ms = new System.IO.MemoryStream(bytes);
            return System.Drawing.Image.FromStream(ms);
        }

        // prepares a field for the clipboard: tabs become blanks and the text is quoted
        internal static string QuoteField(string input)
        {
            // remove all tabs, replacing them with blanks (this makes Excel paste things in the right cells)
            input = input.Replace('\t', ' ');

            // if immediately surrounded by quotes, remove quotes
            if (input.Length > 1 && input.StartsWith(Quote) && input.EndsWith(Quote))
            {
                input = input.Substring(1, input.Length - 2);
            }

            // escape remaining quotes
            return Quote + input.Replace(Quote, DoubleQuote) + Quote;
        }

        // extracts the value stored under a key in a serialized string
        internal static string ExtractValue(string data, string reference)
        {
            // find start section
            int io = GridValues.IndexOfUnquoted(data, reference + ":");
            if (io < 0) // not found
            {
                return null;
            }
            // Leaves io on the ':' after the key; the value starts at io + 1 and the ';' search
            // begins at the colon.
            io += reference.Length;

            // find end of section
            int ie = GridValues.IndexOfUnquoted(data, ";", io);
            if (ie < 0) // not found
            {
                return null;
            }

            // copy and normalize string, remove escaping of quotes
            var result = data.Substring(io + 1, ie - io - 1);
            // Only a fully quoted value is unescaped; a value with quotes in the middle is
            // returned with its doubled quotes intact.
            if (result.Length > 1 && result.StartsWith(Quote) && result.EndsWith(Quote))
            {
                result = result.Substring(1, result.Length - 2);
                result = result.Replace(DoubleQuote, Quote);
            }
            return result;
        }

        // used for csv parsing, to handle quotes
        internal static int IndexOfUnquoted(string src, string value)
        {
            return IndexOfUnquoted(src, value, 0);
        }
        internal static int IndexOfUnquoted(string src, string value, int startIndex)
        {
            int io = src.IndexOf(value, startIndex);
            while (io > -1)
            {
                // count how many quote characters before this position
                bool quotes = false;
                // Rescans from the start of the string for every candidate match, so the cost
                // grows with the match position times the number of matches inside quotes.
                for (int i = 0; i < io; i++)
                {
                    // Each quote character toggles the state, so an escaped pair "" toggles twice
                    // and leaves it unchanged.
                    if (src[i] == Quote[0]) quotes = !quotes;
                }

                // are we inside quotes?
                if (!quotes) break;

                // we are inside quotes, so try to find another match
                io = src.IndexOf(value, io + 1);
            }
            return io;
        }
        #endregion
    }
}
