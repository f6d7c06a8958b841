// Written from the callers in 371_C1WinFlexReport (the report's script engine and its Utils, linked from
// 476_C1XamlFlexReport: UserExpression's property assignment and member lookup, StringParser's identifier match, Core/Utils.FormatValueTalleRen,
// which reaches the formatter by reflection): the document library's value helpers, as 446_C1XamlDocument's Utils
// (the XAML version of this library) states them. The last step of the formatter is the Visual Basic runtime's
// Strings.Format, which the .NET Framework has (446 carries its own port of it for UWP).
using System;
using System.Globalization;
using System.Reflection;

namespace C1.Win.BeldaTor
{
	internal static partial class Utils
	{
		/// <summary>A length in pixels at the resolution dpi, in twips (1/1440 inch).</summary>
		public static double ToTwips(double value, double dpi)
		{
			return value * 1440 / dpi;
		}

		/// <summary>Compares parts of two strings in the current culture.</summary>
		public static int Compare(string strA, int indexA, string strB, int indexB, int length, bool ignoreCase)
		{
			return string.Compare(strA, indexA, strB, indexB, length, ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture);
		}

		public static bool IsEnum(Type type)
		{
			return type.IsEnum;
		}

		public static bool IsValueType(Type type)
		{
			return type.IsValueType;
		}

		/// <summary>The interface of a type with this name (null if none).</summary>
		public static Type GetInterface(Type type, string interfaceName, bool ignoreCase)
		{
			foreach (var iface in type.GetInterfaces())
				if (string.Compare(iface.Name, interfaceName, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) == 0)
					return iface;
			return null;
		}

		/// <summary>The value of a boxed number of any numeric type (false for anything else).</summary>
		public static bool TryAsNumber(object obj, out double v)
		{
			if (obj is byte) v = (byte)obj;
			else if (obj is sbyte) v = (sbyte)obj;
			else if (obj is short) v = (short)obj;
			else if (obj is ushort) v = (ushort)obj;
			else if (obj is int) v = (int)obj;
			else if (obj is uint) v = (uint)obj;
			else if (obj is long) v = (long)obj;
			else if (obj is ulong) v = (ulong)obj;
			else if (obj is decimal) v = (double)(decimal)obj;
			else if (obj is float) v = (float)obj;
			else if (obj is double) v = (double)obj;
			else
			{
				v = 0;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Formats a value with a report (Basic-like) format: the date part names, string sections and case marks,
		/// the '@' character mask, the named formats; the rest goes to the Visual Basic runtime's Format (the format
		/// itself is returned when that fails).
		/// </summary>
		internal static string FormatValueTalleRen(string fmt, CultureInfo cultureInfo, object val)
		{
			if (IsNull(val))
			{
				// a null value shows only through a format's ';' sections, as 0
				if (fmt == null || fmt.IndexOf(';') < 0)
					return string.Empty;
				val = 0;
			}
			if (string.IsNullOrEmpty(fmt))
			{
				if (val is DateTime)
				{
					DateTime dt = (DateTime)val;
					return dt.TimeOfDay == TimeSpan.Zero ? dt.ToShortDateString() : dt.ToString();
				}
				return val.ToString();
			}
			if (val is DateTime)
			{
				DateTime date = (DateTime)val;
				switch (fmt)
				{
					case "d": return date.Day.ToString(cultureInfo);
					case "y": return date.DayOfYear.ToString(cultureInfo);
					case "h": return date.Hour.ToString(cultureInfo);
					case "n": return date.Minute.ToString(cultureInfo);
					case "m": return date.Month.ToString(cultureInfo);
					case "q": return ((date.Month - 1) / 3 + 1).ToString(cultureInfo);
					case "s": return date.Second.ToString(cultureInfo);
					case "w": return date.DayOfWeek.ToString();
					case "ww": return cultureInfo.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstDay, DayOfWeek.Sunday).ToString(cultureInfo);
					case "yyyy": return date.Year.ToString(cultureInfo);
				}
			}
			int splitIdx = fmt.IndexOf(';');
			if (val is string && splitIdx > -1)
			{
				// "A;B": A for a non-empty string, B (literally) for an empty one
				if (((string)val).Length == 0)
					return fmt.Substring(splitIdx + 1);
				fmt = fmt.Substring(0, splitIdx);
			}
			if (val is string)
			{
				if (fmt.IndexOf('>') > -1)
					return val.ToString().ToUpper(cultureInfo);
				if (fmt.IndexOf('<') > -1)
					return val.ToString().ToLower(cultureInfo);
			}
			if (fmt.IndexOf('@') > -1)
			{
				// each '@' takes the next character of the value (a space when it runs out); the rest goes at the end
				var sb = new System.Text.StringBuilder();
				string s = val.ToString();
				int sIdx = 0;
				foreach (char f in fmt)
					sb.Append(f == '@' ? (sIdx < s.Length ? s[sIdx++] : ' ') : f);
				if (sIdx < s.Length)
					sb.Append(s.Substring(sIdx));
				return sb.ToString();
			}
			var ci = cultureInfo.CompareInfo;
			if (ci.Compare(fmt, "Date", CompareOptions.IgnoreCase) == 0)
				fmt = "Short Date";
			if (ci.Compare(fmt, "Time", CompareOptions.IgnoreCase) == 0)
				fmt = "H:mm";
			if (ci.Compare(fmt, "Medium Date", CompareOptions.IgnoreCase) == 0)
				fmt = "dd-MMM-yy";
			if (ci.Compare(fmt, "$", CompareOptions.IgnoreCase) == 0)
				fmt = "Currency";
			if (ci.Compare(fmt, "Percentage", CompareOptions.IgnoreCase) == 0)
				fmt = "Percent";
			if (ci.Compare(fmt, "Yes/No", CompareOptions.IgnoreCase) == 0)
				fmt = "True;False";
			if (fmt.IndexOf(';') > 0 && val is bool)
				val = ((bool)val) ? 1 : -1;
			// a number kept as text takes a number format
			double dval;
			if (fmt.IndexOf("#") > -1 && val is string && double.TryParse((string)val, NumberStyles.Any, cultureInfo, out dval))
				val = dval;
			try
			{
				// the runtime formats in the thread's culture
				var saved = System.Threading.Thread.CurrentThread.CurrentCulture;
				try
				{
					System.Threading.Thread.CurrentThread.CurrentCulture = cultureInfo;
					return Microsoft.VisualBasic.Strings.Format(val, fmt);
				}
				finally
				{
					System.Threading.Thread.CurrentThread.CurrentCulture = saved;
				}
			}
			catch
			{
				return fmt;
			}
		}
	
		// written from 476's report objects (parameter checks, messages, field alignment) and 371's BraneLia

		/// <summary>Null, or an array with no elements.</summary>
		public static bool IsEmpty(object v)
		{
			if (v == null)
				return true;
			var array = v as Array;
			return array != null && array.GetLength(0) <= 0;
		}

		/// <summary>A value with its type for messages: "5(System.Int32)", or "NULL".</summary>
		internal static string ValueToString(object value)
		{
			if (value == null)
				return "NULL";
			return string.Format("{0}({1})", value, value.GetType().FullName);
		}

		/// <summary>The same culture: the same object (both null too) or the same name.</summary>
		public static bool IsCulturesSame(CultureInfo v1, CultureInfo v2)
		{
			if (ReferenceEquals(v1, v2))
				return true;
			if (v1 == null || v2 == null)
				return false;
			return v1.Name == v2.Name;
		}

		public static bool IsNumber(object obj)
		{
			return obj is byte || obj is sbyte || obj is short || obj is int || obj is long ||
				obj is ushort || obj is uint || obj is ulong || obj is decimal || obj is float || obj is double;
		}
	}
}
