using System;
using System.Linq;
using System.Reflection;

namespace C1.Web.Mvc.Serialization
{
    /// <summary>
    /// The reflection and text helpers of the serializers; written from their callers. A member is given as its
    /// PropertyInfo or FieldInfo (or a Type, for the attributes of a class).
    /// </summary>
    internal static class Utility
    {
        public static T GetAttribute<T>(object memberInfo) where T : Attribute
        {
            var member = memberInfo as MemberInfo;
            if (member == null)
            {
                return null;
            }
            return Attribute.GetCustomAttributes(member, typeof(T), true).OfType<T>().FirstOrDefault();
        }

        // The member's own attribute first, else the one on the class of its value.
        public static T GetAttribute<T>(object memberInfo, object value) where T : Attribute
        {
            return GetAttribute<T>(memberInfo) ?? (value == null ? null : GetAttribute<T>(value.GetType()));
        }

        public static string GetName(object memberInfo)
        {
            var member = memberInfo as MemberInfo;
            return member == null ? null : member.Name;
        }

        public static Type GetType(object memberInfo)
        {
            var pi = memberInfo as PropertyInfo;
            if (pi != null)
            {
                return pi.PropertyType;
            }
            var fi = memberInfo as FieldInfo;
            if (fi != null)
            {
                return fi.FieldType;
            }
            return memberInfo as Type;
        }

        public static object GetValue(object memberInfo, object parent)
        {
            var pi = memberInfo as PropertyInfo;
            if (pi != null)
            {
                return pi.CanRead && pi.GetIndexParameters().Length == 0 ? pi.GetValue(parent) : null;
            }
            var fi = memberInfo as FieldInfo;
            return fi == null ? null : fi.GetValue(parent);
        }

        public static T GetInstance<T>(Type type, params object[] args) where T : class
        {
            if (type == null || type.IsAbstract || type.IsInterface)
            {
                return null;
            }
            return Activator.CreateInstance(type, args == null || args.Length == 0 ? null : args) as T;
        }

        public static void ValidNullParameter(object value, string name, string message = null)
        {
            if (value == null)
            {
                throw message == null ? new ArgumentNullException(name) : new ArgumentNullException(name, message);
            }
        }

        public static bool IsValueType(Type type)
        {
            return type.IsValueType;
        }

        public static bool IsPrimitive(Type type)
        {
            return type.IsPrimitive;
        }

        public static bool IsGenericType(Type type)
        {
            return type.IsGenericType;
        }

        public static bool IsNullableType(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        public static bool IsInteger(object value)
        {
            return value is sbyte || value is byte || value is short || value is ushort
                || value is int || value is uint || value is long || value is ulong;
        }

        // The text of a JavaScript string literal, without its quotes.
        public static string QuoteJScriptString(string value)
        {
            return System.Web.HttpUtility.JavaScriptStringEncode(value);
        }

        // A whole number written for a floating-point value keeps a decimal place ("1" becomes "1.0").
        public static string EnsureDecimalPlace(double value, string text)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return text;
            }
            return EnsureDecimalPlace(text);
        }

        public static string EnsureDecimalPlace(string text)
        {
            return text.IndexOfAny(new[] { '.', 'E', 'e' }) >= 0 ? text : text + ".0";
        }

        // HtmlColorConverter (061): a colour as HTML text ("#RRGGBB" or its name) and back
        public static string ColorToHtml(System.Drawing.Color color)
        {
            return System.Drawing.ColorTranslator.ToHtml(color);
        }

        public static System.Drawing.Color ColorFromHtml(string text)
        {
            return System.Drawing.ColorTranslator.FromHtml(text);
        }
    }
}
