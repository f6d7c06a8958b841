/*
 * Converts a boxed value to a requested type, mapping between null and DBNull. It tries several
 * strategies in order: an exact or derived type, special TimeSpan handling, the source type's
 * TypeConverter, the target type's TypeConverter, and finally Convert.ChangeType. ConvertToType
 * throws any failure, while TryConvertToType returns it. The converted value is written back
 * through the ref parameter.
 */
using System;
using System.Globalization;
using System.ComponentModel;

namespace C1.WPF.Schedule
{
    internal static class DataValueUtils
    {
        #region Strings

        internal static bool EmptyOrSpaceString(string s)
        {
            // True for null, empty or whitespace-only text; for example, "  " trims to "" and
            // gives true.
            return string.IsNullOrEmpty(s) || string.IsNullOrEmpty(s.Trim());
        }


        #endregion


        #region Converting values

        internal static void ConvertToType(ref object value, Type type, CultureInfo cultureInfo)
        {
            Exception ex = TryConvertToType(ref value, type, cultureInfo);
            if (ex != null)
                throw ex;
        }

        internal static Exception TryConvertToType(ref object value, Type type, CultureInfo cultureInfo)
        {
            // By default null becomes DBNull.Value, and DBNull is left as it is.
            return TryConvertToType(ref value, type, cultureInfo, true, false);
        }

        internal static Exception TryConvertToType(ref object value, Type type, CultureInfo cultureInfo, bool nullToDbNull, bool dbNullToNull)
        {
            Exception res = null;
            try
            {
                if (value == null)
                {
                    if (nullToDbNull)
                        value = Convert.DBNull;
                    return null;
                }
                if (value.Equals(Convert.DBNull))
                {
                    if (dbNullToNull)
                        value = null;
                    return null;
                }
                Type fromType = value.GetType();
                // IsSubclassOf is false for interfaces, so a value whose target type is an
                // interface it implements goes on to the converters.
                if (fromType == type || (fromType.IsSubclassOf(type)))
                    return null;

                // hack: convert ticks to TimeSpan
                if (type == typeof(TimeSpan))
                {
                    if (fromType == typeof(string))
                    {
                        // A string that fails to parse throws into the outer catch, and the
                        // exception is returned.
                        value = TimeSpan.Parse((string)value);
                        return null;
                    }
                    try
                    {
                        // Other values are read as a tick count; for example, 10000000 becomes one
                        // second. If this fails, the value stays unchanged and null is still
                        // returned.
                        object res1 = Convert.ToInt64(value, CultureInfo.InvariantCulture);
                        value = TimeSpan.FromTicks((long)res1);
                    }
                    catch
                    {
                    }
                    return null;
                }
                TypeConverter t = TypeDescriptor.GetConverter(fromType);
                if (t != null && t.CanConvertTo(type))
                {
                    value = t.ConvertTo(null, cultureInfo, value, type);
                    return null;
                }
                t = TypeDescriptor.GetConverter(type);
                if (t != null && t.CanConvertFrom(fromType))
                {
                    value = t.ConvertFrom(null, cultureInfo, value);
                    return null;
                }
                // If no strategy applies and the value is not IConvertible, it stays unchanged and
                // null is returned.
                if (value is System.IConvertible)
                    value = Convert.ChangeType(value, type, cultureInfo);
            }
            catch (Exception ex)
            {
                res = ex;
            }
            return res;
        }

        #endregion
    }
}
