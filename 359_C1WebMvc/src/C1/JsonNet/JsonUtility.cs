/*
 * Helpers for the JSON writer and its converters: naming members by JsonAttribute and the
 * camel-case setting, formatting dates as ISO 8601 text, mapping integers to enum values, setting
 * members through reflection, and testing whether a type behaves as a list. The date helpers build
 * every part with FillByZero instead of format strings. GetSerializedName starts from
 * GetAdjustedName and only then applies camel casing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using C1.Web.Mvc.Serialization;

namespace C1.JsonNet
{
    internal static class JsonUtility
    {
        internal static string GetSerializedName(object pd, string oldName, JsonSetting js)
        {
            var name = GetAdjustedName(pd, oldName);
            // A null setting or camel casing turned off returns the adjusted name unchanged; when
            // camel casing is on it applies even to a name taken from JsonAttribute.
            if (js == null || js.IsPropertyNameCamel == false)
            {
                return name;
            }

            return name.ToCamelCase();
        }

        internal static string ConvertFromHexUnicode(string result)
        {
            //maybe \u0014、\u00E9(lower format)
            //an escaped backslash is kept, and an escaped quote or backslash stays escaped
            result = new Regex(@"\\(?:\\|[uU]([0-9A-F]{4}))", RegexOptions.IgnoreCase).Replace(
                   result,
                   match =>
                   {
                       if (!match.Groups[1].Success)
                           return match.Value;
                       char c = (char)Int32.Parse(match.Groups[1].Value, NumberStyles.HexNumber);
                       return c == '"' || c == '\\' ? "\\" + c : c.ToString();
                   });
            return result;
        }

        internal static string GetAdjustedName(object descriptor, string displayName = null)
        {
            // An explicit JsonAttribute name wins over both the supplied display name and the
            // member's own name.
            JsonAttribute attr = Utility.GetAttribute<JsonAttribute>(descriptor);
            if (attr != null && attr.Name != null)
            {
                return attr.Name;
            }
            if (displayName == null)
            {
                displayName = Utility.GetName(descriptor);
            }
            return displayName;
        }

        internal static object GetEnumValue(object currentValue, Type type)
        {
            if (Utility.IsInteger(currentValue))
            {
                // Integers are converted even when they match no declared member; any other value,
                // including a member name as a string, yields null.
                return Enum.ToObject(type, currentValue);
            }

            return null;
        }

        internal static string GetDateTimeText(DateTime dt, DateTimeKind? kind = null)
        {
            var result = FillByZero(dt.Year, 4) + "-" +
                FillByZero(dt.Month, 2) + "-" + FillByZero(dt.Day, 2) +
                "T" + FillByZero(dt.Hour, 2) + ":" +
                FillByZero(dt.Minute, 2) + ":" +
                FillByZero(dt.Second, 2);
            // A value with no sub-second ticks gets no fraction part at all.
            var nanosecond = GetNanosecondText(dt);
            if (!string.IsNullOrEmpty(nanosecond))
            {
                result += "." + nanosecond;
            }
            // An explicit kind overrides dt.Kind: Utc appends Z, Local appends the local offset,
            // Unspecified appends nothing.
            switch (kind ?? dt.Kind)
            {
                case DateTimeKind.Utc:
                    result += "Z";
                    break;
                case DateTimeKind.Local:
                    result += GetTimeOffsetText(dt);
                    break;
                case DateTimeKind.Unspecified:
                    break;
            }
            return result;
        }

        private static string GetNanosecondText(DateTime date)
        {
            // The remainder is below TicksPerSecond (10,000,000), so the int cast cannot overflow;
            // each tick is 100 ns, giving at most seven fraction digits.
            var ticks = (int)(date.Ticks % TimeSpan.TicksPerSecond);
            var suffix = 7;
            if (ticks != 0)
            {
                // Trailing zeros are stripped while the width shrinks with them: 5,000,000 ticks
                // becomes 5 with width 1, giving "5"; 120,000 becomes 12 with width 3, giving
                // "012".
                while (ticks % 10 == 0)
                {
                    ticks = ticks / 10;
                    suffix--;
                }
                return FillByZero(ticks, suffix);
            }

            return string.Empty;
        }

        internal static string GetTimeOffsetText(DateTime date)
        {
            // The offset is taken from the local time zone at that instant, so daylight saving is
            // reflected; hours and minutes print as absolute values after the sign, so a -5:30
            // offset becomes "-05:30".
            var offset = TimeZoneInfo.Local.GetUtcOffset(date);
            var result = "" + (offset.Ticks >= 0 ? "+" : "-") +
                FillByZero(Math.Abs(offset.Hours), 2) + ":" + FillByZero(Math.Abs(offset.Minutes), 2);
            return result;
        }

        private static string FillByZero(int val, int k)
        {
            var res = val.ToString();
            // Pads on the left only; a value already k digits or longer is returned unchanged, and
            // (7, 2) gives "07".
            while (res.Length < k)
            {
                res = "0" + res;
            }
            return res;
        }

        public static void SetValue(object descriptor, object parent, object newValue)
        {
            Utility.ValidNullParameter(descriptor, "descriptor");
            Utility.ValidNullParameter(parent, "parent");

            // A read-only property is not written, and since it is not a field the call then does
            // nothing; descriptors of any other kind are ignored too.
            PropertyInfo pi = descriptor as PropertyInfo;
            if (pi != null && pi.CanWrite)
            {
                pi.SetValue(parent, newValue);
                return;
            }
            FieldInfo field = descriptor as FieldInfo;
            if (field != null)
            {
                field.SetValue(parent, newValue);
                return;
            }
        }

        public static bool HasImplementIList(Type valueType, object value)
        {
            if (valueType == null)
            {
                return false;
            }
            if (typeof(IList).IsAssignableFrom(valueType))
            {
                return true;
            }

            Func<List<Type>> getInterfaces = () =>
              {
                  var interfaces = new List<Type>
                  {
                      valueType
                  };
                  interfaces.AddRange(valueType.GetInterfaces());
                  return interfaces;
              };

            // When a value is given, only the non-generic IList on its runtime type counts; the
            // IList<> scan below runs only when value is null.
            if (value != null)
            {
                return typeof(IList).IsInstanceOfType(value);
            }

            // The list starts with valueType itself, so a type that is IList<T> matches as well as
            // one that implements it.
            foreach (var t in getInterfaces())
            {
                if (Utility.IsGenericType(t) && t.GetGenericTypeDefinition() == typeof(IList<>))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
