/*
 * Provides two value converters for bindings. DefaultValueConverter turns values into display
 * strings and parses or coerces them back to a property's type. DelegateConverter wraps
 * caller-supplied functions. Conversion to a string applies an optional format string. Converting
 * back handles the numeric types, DateTime, TimeSpan, char, bool and enums. When parsing a blank
 * string for a nullable target fails, the result is null instead of an error.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace C1.iOS.Core
{
    internal class DefaultValueConverter : C1.iOS.Core.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // Only string targets are formatted, with the parameter as format string; every other
            // target type gets the value unchanged.
            if (targetType == typeof(string))
            {
                return GetFormattedString(value, parameter as string);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            // targetType is the type of the bound source property, which decides the parse or
            // coercion below.
            return ConvertValue(value, targetType);
        }

        private static string GetFormattedString(object value, string format)
        {
            // A format is applied only when it is not blank and the value is IFormattable.
            // Example: 3.14159 with "F2" gives "3.14" under the current culture's separators.
            // Otherwise null becomes an empty string and other values use ToString().
            if (!string.IsNullOrWhiteSpace(format) && value is IFormattable)
            {
                return (value as IFormattable).ToString(format, CultureInfo.CurrentCulture);
            }
            else if (value == null)
            {
                return string.Empty;
            }
            else
            {
                return value.ToString();
            }
        }

        private static object ConvertValue(object value, Type type)
        {
            // A null value for a nullable target comes back as null. For a non-nullable target,
            // null reaches System.Convert, which gives 0 for numeric types.
            if (type.IsNullableType() && value == null)
            {
                return null;
            }
            // The branches below test t, the type returned by GetNonNullableType, rather than the
            // requested type.
            var t = type.GetNonNullableType();
            try
            {
                if (t == typeof(string))
                {
                    return System.Convert.ToString(value);
                }
                else if (t == typeof(double))
                {
                    if (value is string)
                    {
                        // Strings are parsed with NumberStyles.Any in the current culture, so
                        // currency symbols, group separators and exponents are accepted. Example:
                        // "1,234.5" gives 1234.5 under an en-US culture. Non-strings go through
                        // System.Convert.
                        return double.Parse(value as string, NumberStyles.Any);
                    }
                    return System.Convert.ToDouble(value);
                }
                else if (t == typeof(int))
                {
                    if (value is string)
                    {
                        return int.Parse(value as string, NumberStyles.Any);
                    }
                    return System.Convert.ToInt32(value);
                }
                else if (t == typeof(uint))
                {
                    if (value is string)
                    {
                        return uint.Parse(value as string, NumberStyles.Any);
                    }
                    return System.Convert.ToUInt32(value);
                }
                else if (t == typeof(long))
                {
                    if (value is string)
                    {
                        return long.Parse(value as string, NumberStyles.Any);
                    }
                    return System.Convert.ToInt64(value);
                }
                else if (t == typeof(ulong))
                {
                    if (value is string)
                    {
                        return ulong.Parse(value as string, NumberStyles.Any);
                    }
                    return System.Convert.ToUInt64(value);
                }
                else if (t == typeof(short))
                {
                    if (value is string)
                    {
                        return short.Parse(value as string, NumberStyles.Any);
                    }
                    return System.Convert.ToInt16(value);
                }
                else if (t == typeof(ushort))
                {
                    if (value is string)
                    {
                        return ushort.Parse(value as string, NumberStyles.Any);
                    }
                    return System.Convert.ToUInt16(value);
                }
                else if (t == typeof(decimal))
                {
                    if (value is string)
                    {
                        return decimal.Parse(value as string, NumberStyles.Any);
                    }
                    return System.Convert.ToDecimal(value);
                }
                else if (t == typeof(float))
                {
                    if (value is string)
                    {
                        return float.Parse(value as string, NumberStyles.Any);
                    }
                    return System.Convert.ToSingle(value);
                }
                else if (t == typeof(byte))
                {
                    if (value is string)
                    {
                        return byte.Parse(value as string, NumberStyles.Any);
                    }
                    return System.Convert.ToByte(value);
                }
                else if (t == typeof(sbyte))
                {
                    if (value is string)
                    {
                        return sbyte.Parse(value as string, NumberStyles.Any);
                    }
                    return System.Convert.ToSByte(value);
                }
                else if (t == typeof(DateTime))
                {
                    // Strings are read by Convert.ToDateTime using the current culture.
                    return System.Convert.ToDateTime(value);
                }
                else if (t == typeof(TimeSpan))
                {
                    if (value is string)
                    {
                        // A string is parsed as a TimeSpan and a DateTime gives its time of day;
                        // any other value drops out of this branch and is returned unchanged.
                        return TimeSpan.Parse(value as string);
                    }
                    else if (value is DateTime)
                    {
                        return ((DateTime)value).TimeOfDay;
                    }
                }
                else if (t == typeof(char))
                {
                    return System.Convert.ToChar(value);
                }
                else if (t == typeof(bool))
                {
                    return System.Convert.ToBoolean(value);
                }
                else if (t.GetTypeInfo().IsEnum && value is string)
                {
                    // Enums are parsed only from their name as a string; other values for an enum
                    // target are returned as they are.
                    return Enum.Parse(t, value as string);
                }

                // Target types not listed above get the value unchanged.
                return value;
            }
            catch (Exception)
            {
                //  in case of nullable types, parse errors due to empty string will be resolved to null
                var s = value as string;
                // Example: "" for an int? target makes int.Parse throw, and the result is null.
                // The same input for an int target rethrows the original exception.
                if (type.IsNullableType() && string.IsNullOrWhiteSpace(s))
                {
                    return null;
                }
                throw;
            }
        }
    }

    /// <summary>
    /// Wraps caller-supplied functions and passes them only the value; targetType, parameter and
    /// language are ignored.
    /// </summary>
    internal class DelegateConverter : C1.iOS.Core.IValueConverter
    {
        private Func<object, object> _convertFunc;
        private Func<object, object> _convertBackFunc;

        public DelegateConverter(Func<object, object> convertFunc)
        {
            _convertFunc = convertFunc;
        }

        public DelegateConverter(Func<object, object> convertFunc, Func<object, object> convertBackFunc)
        {
            _convertFunc = convertFunc;
            _convertBackFunc = convertBackFunc;
        }

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            return _convertFunc(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            // Without a back function, ConvertBack returns the value unchanged.
            if (_convertBackFunc != null)
            {
                return _convertBackFunc(value);
            }
            return value;
        }
    }
}
