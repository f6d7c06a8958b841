/*
 * Two-way IValueConverter for bindings. Toward a string target it formats the value; back toward
 * the source it coerces the value into the target type and lets blank input become null for
 * nullable targets.
 */
using System;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
	internal class DefaultValueConverter : IValueConverter
	{
		public object Convert(
			object value, Type targetType, object parameter, CultureInfo language)
		{
			if (targetType == typeof(string))
			{
				return GetFormattedString(value, parameter as string);
			}
			return value;
		}

		public object ConvertBack(
			object value, Type targetType, object parameter, CultureInfo language)
		{
			return ConvertValue(value, targetType);
		}

		/// <summary>
		/// A non-blank format applies only to IFormattable values, using the current culture, so
		/// 3.5 with "F2" gives "3.50" under en-US and "3,50" under de-DE. Null becomes "", and
		/// anything else uses ToString().
		/// </summary>
		private static string GetFormattedString(object value, string format)
		{
			if (!string.IsNullOrWhiteSpace(format) && value is IFormattable)
				return ((IFormattable)value).ToString(format, CultureInfo.CurrentCulture);
			if (value == null)
				return "";
			return value.ToString();
		}

		/// <summary>
		/// The target type is unwrapped first, so int? takes the int branch. String sources are
		/// parsed with NumberStyles.Any in the current culture, and other sources go through
		/// System.Convert. A type outside the listed ones, or an enum target with a non-string
		/// source, gets the value back unchanged.
		/// </summary>
		private static object ConvertValue(object value, Type type)
		{
			// handle nullable types
			if (TypeEx.IsNullableType(type) && value == null)
				return null;
			var t = TypeEx.GetNonNullableType(type);
			try
			{
				if (t == typeof(string))
				{
					return System.Convert.ToString(value);
				}
				if (t == typeof(double))
				{
					if (value is string)
						return double.Parse((string)value, NumberStyles.Any);
					return System.Convert.ToDouble(value);
				}
				if (t == typeof(int))
				{
					if (value is string)
						return int.Parse((string)value, NumberStyles.Any);
					return System.Convert.ToInt32(value);
				}
				if (t == typeof(uint))
				{
					if (value is string)
						return uint.Parse((string)value, NumberStyles.Any);
					return System.Convert.ToUInt32(value);
				}
				if (t == typeof(long))
				{
					if (value is string)
						return long.Parse((string)value, NumberStyles.Any);
					return System.Convert.ToInt64(value);
				}
				if (t == typeof(ulong))
				{
					if (value is string)
						return ulong.Parse((string)value, NumberStyles.Any);
					return System.Convert.ToUInt64(value);
				}
				if (t == typeof(short))
				{
					if (value is string)
						return short.Parse((string)value, NumberStyles.Any);
					return System.Convert.ToInt16(value);
				}
				if (t == typeof(ushort))
				{
					if (value is string)
						return ushort.Parse((string)value, NumberStyles.Any);
					return System.Convert.ToUInt16(value);
				}
				if (t == typeof(decimal))
				{
					if (value is string)
						return decimal.Parse((string)value, NumberStyles.Any);
					return System.Convert.ToDecimal(value);
				}
				if (t == typeof(float))
				{
					if (value is string)
						return float.Parse((string)value, NumberStyles.Any);
					return System.Convert.ToSingle(value);
				}
				if (t == typeof(byte))
				{
					if (value is string)
						return byte.Parse((string)value, NumberStyles.Any);
					return System.Convert.ToByte(value);
				}
				if (t == typeof(sbyte))
				{
					if (value is string)
						return sbyte.Parse((string)value, NumberStyles.Any);
					return System.Convert.ToSByte(value);
				}
				if (t == typeof(DateTime))
				{
					return System.Convert.ToDateTime(value);
				}
				// A DateTime source keeps only its time of day. Any other non-string source falls
				// through the remaining checks and is returned as is.
				if (t == typeof(TimeSpan))
				{
					if (value is string)
						return TimeSpan.Parse(value as string);
					if (value is DateTime)
						return ((DateTime)value).TimeOfDay;
				}
				if (t == typeof(char))
				{
					return System.Convert.ToChar(value);
				}
				if (t == typeof(bool))
				{
					return System.Convert.ToBoolean(value);
				}
				// look for enumerations
				if (t.GetTypeInfo().IsEnum && value is string)
				{
					return Enum.Parse(t, value as string);
				}
				return value;
			}
			catch (Exception)
			{
				// special case for empty strings and nullable values
				var str = value as string;
				// For a nullable target, a blank string becomes null: "" to int? makes int.Parse
				// throw, and this returns null. For plain int the same input rethrows the
				// FormatException.
				if (TypeEx.IsNullableType(type) && string.IsNullOrWhiteSpace(str))
					return null;
				// all other types throw exceptions
				throw;
			}
		}
	}
}
