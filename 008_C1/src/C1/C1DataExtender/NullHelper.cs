// Stands in no part: written from its callers in eomcore.cs (function names kept as "" for null,
// constants converted to an operand's type), commonexpression.cs and VDLExprFuncImpl.cs.
using System;
using System.Globalization;

namespace C1.C1DataExtender
{
	internal static class NullHelper
	{
		/// <summary>The text, or "" for null.</summary>
		public static string Normalize(string value)
		{
			return value ?? "";
		}

		/// <summary>
		/// Converts value to targetType in place; null and DBNull stay as they are. Returns the
		/// exception of a failed conversion (value then unchanged), or null.
		/// </summary>
		public static Exception TryConvert(ref object value, Type targetType, CultureInfo culture)
		{
			if (value == null || value is DBNull || targetType == null || targetType.IsInstanceOfType(value))
				return null;
			try
			{
				Type t = Nullable.GetUnderlyingType(targetType) ?? targetType;
				value = t.IsEnum ? Enum.Parse(t, Convert.ToString(value, culture)) : Convert.ChangeType(value, t, culture);
				return null;
			}
			catch (Exception e)
			{
				return e;
			}
		}
		/// <summary>Whether the text is null or "".</summary>
		/// <summary>Whether the value is null, DBNull or an empty text.</summary>
		public static bool IsNullOrEmpty(object value)
		{
			return value == null || value is DBNull || (value is string && ((string)value).Length == 0);
		}

		public static bool IsNullOrEmpty(string value)
		{
			return string.IsNullOrEmpty(value);
		}

		/// <summary>Whether the text is null, "" or only white space.</summary>
		public static bool IsNullOrEmptyTrimmed(string value)
		{
			return value == null || value.Trim().Length == 0;
		}

		/// <summary>Converts value to targetType in place, as TryConvert does, and throws if it fails.</summary>
		public static void ChangeType(ref object value, Type targetType, CultureInfo culture)
		{
			Exception e = TryConvert(ref value, targetType, culture);
			if (e != null)
				throw e;
		}
		// The callers name the same two rules under several names; each is one of them.
		public static string CanonString(string value) { return Normalize(value); }
		public static string GetNonNull(string value) { return Normalize(value); }
		public static string GetString(string value) { return Normalize(value); }
		public static string ToNotNullString(string value) { return Normalize(value); }
		public static bool IsEmptyObject(string value) { return IsNullOrEmpty(value); }
		public static bool IsEmptyString(string value) { return IsNullOrEmpty(value); }
		public static bool IsNothingOrEmpty(string value) { return IsNullOrEmpty(value); }
		public static bool IsNullOrEmptyString(string value) { return IsNullOrEmpty(value); }
		public static bool c(string value) { return IsNullOrEmpty(value); }
	}
}
