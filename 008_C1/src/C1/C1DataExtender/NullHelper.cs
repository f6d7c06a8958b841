// Stands in no part: written from its callers in eomcore.cs (function names kept as "" for null,
// constants converted to an operand's type).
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
	}
}
