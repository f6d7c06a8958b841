// The UWP form of the Android core's DefaultValueConverter (003_C1AndroidCore/src/DefaultValueConverter.cs), which no UWP
// part holds: a column's default converter, on WinRT's IValueConverter, in this grid's namespace.
using System;
using System.Reflection;
using System.Globalization;
using Windows.UI.Xaml.Data;
using TypeEx = C1.Core.TypeEx;

namespace C1.UWP.Grid
{
    class DefaultValueConverter : IValueConverter
    {
        /// <summary>
        /// Only a string target is converted. Every other target type gets the value unchanged.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            if (targetType == typeof(string))
            {
                return GetFormattedString(value, parameter as string);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return ConvertValue(value, targetType);
        }

        /// <summary>
        /// The format is applied only to IFormattable values, using the current culture. A null
        /// value gives an empty string.
        /// </summary>
        private static string GetFormattedString(object value, string format)
        {
            if (!string.IsNullOrWhiteSpace(format) && value is IFormattable)
            {
                return ((IFormattable)value).ToString(format, CultureInfo.CurrentCulture);
            }

            return value == null ? "" : value.ToString();
        }

        /// <summary>
        /// Converts back to the property type, unwrapping Nullable&lt;T&gt; first. A null value for
        /// a nullable target gives null.
        /// </summary>
        private static object ConvertValue(object value, Type type)
        {
            if (TypeEx.IsNullableType(type) && value == null)
            {
                return null;
            }

            Type targetType = TypeEx.GetNonNullableType(type);
            try
            {
                if (targetType == typeof(string))
                {
                    return System.Convert.ToString(value);
                }
                if (targetType == typeof(double))
                {
                    // NumberStyles.Any accepts currency symbols, thousands separators and
                    // exponents in the current culture, so "$1,234.5" parses.
                    return (value is string) ? double.Parse((string)value, NumberStyles.Any) : System.Convert.ToDouble(value);
                }
                if (targetType == typeof(int))
                {
                    return (value is string) ? int.Parse((string)value, NumberStyles.Any) : System.Convert.ToInt32(value);
                }
                if (targetType == typeof(uint))
                {
                    return (value is string) ? uint.Parse((string)value, NumberStyles.Any) : System.Convert.ToUInt32(value);
                }
                if (targetType == typeof(long))
                {
                    return (value is string) ? long.Parse((string)value, NumberStyles.Any) : System.Convert.ToInt64(value);
                }
                if (targetType == typeof(ulong))
                {
                    return (value is string) ? ulong.Parse((string)value, NumberStyles.Any) : System.Convert.ToUInt64(value);
                }
                if (targetType == typeof(short))
                {
                    return (value is string) ? short.Parse((string)value, NumberStyles.Any) : System.Convert.ToInt16(value);
                }
                if (targetType == typeof(ushort))
                {
                    return (value is string) ? ushort.Parse((string)value, NumberStyles.Any) : System.Convert.ToUInt16(value);
                }
                if (targetType == typeof(decimal))
                {
                    return (value is string) ? decimal.Parse((string)value, NumberStyles.Any) : System.Convert.ToDecimal(value);
                }
                if (targetType == typeof(float))
                {
                    return (value is string) ? float.Parse((string)value, NumberStyles.Any) : System.Convert.ToSingle(value);
                }
                if (targetType == typeof(byte))
                {
                    return (value is string) ? byte.Parse((string)value, NumberStyles.Any) : System.Convert.ToByte(value);
                }
                if (targetType == typeof(sbyte))
                {
                    return (value is string) ? sbyte.Parse((string)value, NumberStyles.Any) : System.Convert.ToSByte(value);
                }
                if (targetType == typeof(DateTime))
                {
                    return System.Convert.ToDateTime(value);
                }
                // Only a string or a DateTime converts to a TimeSpan. Anything else falls through
                // to the later checks and may come back unchanged.
                if (targetType == typeof(TimeSpan))
                {
                    if (value is string)
                    {
                        return TimeSpan.Parse(value as string);
                    }
                    else if(value is DateTime)
                    {
                        return ((DateTime)value).TimeOfDay;
                    }
                }
                if (targetType == typeof(char))
                {
                    return System.Convert.ToChar(value);
                }
                if (targetType == typeof(bool))
                {
                    return System.Convert.ToBoolean(value);
                }
                if (targetType.GetTypeInfo().IsEnum && value is string)
                {
                    return Enum.Parse(targetType, value as string);
                }
                return value;
            }
            catch (Exception)
            {
                var s = value as string;
                if (TypeEx.IsNullableType(type) && string.IsNullOrWhiteSpace(s))
                {
                    return null;
                }
                throw;
            }
        }
    }
}
