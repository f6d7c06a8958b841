/*
 * Extension methods that supply older-style reflection, date, boolean and string members. They
 * forward to TypeInfo, runtime reflection, standard format strings or CultureInfo.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace System
{
	internal static class TypeExtensions
	{
		internal static bool IsAssignableFrom(this Type t, Type type)
		{
			return t.GetTypeInfo().IsAssignableFrom(type.GetTypeInfo());
		}
		/// <summary>
		/// Walks the BaseType chain. A type is never its own subclass, and reaching a null base
		/// ends the walk with false.
		/// </summary>
		internal static bool IsSubclassOf(this Type t, Type type)
		{
			if (t == type)
				return false;
			while (t != null) {
				if (t == type)
					return true;
				t = t.GetTypeInfo().BaseType;
			}
			return false;
		}
		internal static PropertyInfo GetProperty(this Type t, string propName)
		{
			return t.GetRuntimeProperty(propName);
		}
		internal static PropertyInfo GetProperty(this Type t, string propName, Type propType)
		{
			// Returns the property only when its type equals propType exactly; a derived or
			// nullable type gives null.
			var prop = t.GetRuntimeProperty(propName);
			if (prop != null && prop.PropertyType == propType)
				return prop;
			return null;
		}
		internal static IEnumerable<PropertyInfo> GetAllProperties(this TypeInfo type)
		{
			// Collects declared properties recursively up the base chain, derived type first. A
			// property redeclared at several levels appears once for each level.
			var list = new List<PropertyInfo>(type.DeclaredProperties);
			var baseType = type.BaseType;
			if (baseType != null)
				list.AddRange(baseType.GetTypeInfo().GetAllProperties());
			return list.ToArray();
		}
	}

	internal static class DateTimeExtensions
	{
		/// <summary>
		/// "d" is the short date pattern and "t" the short time pattern of the current culture.
		/// </summary>
		internal static string ToShortDateString(this DateTime var)
		{
			return var.ToString("d");
		}
		internal static string ToShortTimeString(this DateTime var)
		{
			return var.ToString("t");
		}
	}

	internal static class BooleanExtensions
	{
		/// <summary>
		/// The culture is ignored, so the text is always True or False.
		/// </summary>
		public static string ToString(this bool var, System.Globalization.CultureInfo culture)
		{
			return var.ToString();
		}

		public static int CompareTo(this bool var, object obj)
		{
			// Follows the order false < true. Null gives 1, true against false gives 1, false
			// against true gives -1, equal values give 0, and a non-bool argument throws.
			if (obj != null)
			{
				if (!(obj is bool))
				{
					throw new ArgumentException("Arg_MustBeBoolean");
				}
				if (var == ((bool)obj))
				{
					return 0;
				}
				if (!var)
				{
					return -1;
				}
			}
			return 1;
		}
	}

	internal static class StringExtensions
	{
		public static string ToUpper(this string This, System.Globalization.CultureInfo culture)
		{
			// A null culture falls back to invariant casing.
			if (culture == null)
				return This.ToUpperInvariant();
			return culture.TextInfo.ToUpper(This);
		}

		public static string ToLower(this string This, System.Globalization.CultureInfo culture)
		{
			if (culture == null)
				return This.ToLowerInvariant();
			return culture.TextInfo.ToLower(This);
		}

		public static bool InvariantEquals(this string This, string to, System.Globalization.CompareOptions options)
		{
			// Options such as IgnoreCase decide what counts as equal, under invariant culture
			// rules.
			return System.Globalization.CultureInfo.InvariantCulture.CompareInfo.Compare(This, to, options) == 0;
		}

	}

}
