/*
 * Type converters that turn day-of-week names, and comma-separated lists of them, into values and
 * back. DayOfWeekConverter first matches a name against the given culture's day names, then
 * against en-US names, and only then falls back to the enum converter. WorkDaysConverter splits a
 * string on commas and converts each piece through DayOfWeekConverter with the invariant culture.
 * It collects the results in an instance of a list type looked up by name, and its ToString joins
 * the names back with commas.
 */
namespace C1.Silverlight.Schedule.Design
{
	using System.ComponentModel;
	using System;
	using System.Globalization;

	class DayOfWeekConverter : EnumConverter
	{
		public DayOfWeekConverter()
			: base(typeof(DayOfWeek))
		{
		}


		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string s = value as string;
			if (s != null)
			{
				// Both sides are lowercased and the input is trimmed, so " MONDAY " matches
				// Monday.
				string text = s.Trim().ToLower();
				foreach (DayOfWeek d in AllWeekDays)
				{
					if (culture.DateTimeFormat.GetDayName(d).ToLower() == text)
					{
						return d;
					}
				}
				// This second pass with en-US names lets English names parse under any culture.
				// Because culture is reassigned, the fallback below also receives en-US whenever a
				// string reached this point.
				culture = new CultureInfo("en-US");
				foreach (DayOfWeek d in AllWeekDays)
				{
					if (culture.DateTimeFormat.GetDayName(d).ToLower() == text)
					{
						return d;
					}
				}
			}
			// Non-strings, and strings that match no day name, go to EnumConverter, which parses
			// enum member names.
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is DayOfWeek)
			{
				// Output uses the given culture's day name, so it parses back through the first
				// pass with that same culture.
				return culture.DateTimeFormat.GetDayName((DayOfWeek)value);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public static DayOfWeek[] AllWeekDays =
			new DayOfWeek[] { DayOfWeek.Sunday, DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday };
	}

	class WorkDaysConverter : TypeConverter
	{
		/// <summary>
		/// Set by the static constructor from the assembly that defines MisaViar. FromString
		/// creates its result from this type.
		/// </summary>
		static public System.Type workDaysType;
		public WorkDaysConverter()
		{
		}

		static WorkDaysConverter()
		{
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetAssembly(typeof(C1.Silverlight.Schedule.MisaViar));
			workDaysType = assembly.GetType("C1.MisaVia.WorkDays");
		}
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
			return false;
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				return FromString((string)value);
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// InstanceDescriptor is reported as supported, but ConvertTo handles only string
			// itself and passes every other target to the base converter.
			if (destinationType != typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) &&
				destinationType != typeof(string))
			{
				return false;
			}
			return true;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
			  Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				return ToString(value);
			}
			return base.ConvertTo(context, culture, value, destinationType);

		}

		internal static System.Collections.Generic.List<DayOfWeek> FromString(string s)
		{
			// The new object is used through the as-cast to List<DayOfWeek>, so workDaysType must
			// be that list type or derive from it, or wd is null.
			System.Collections.Generic.List<DayOfWeek> wd = System.Activator.CreateInstance(workDaysType) as System.Collections.Generic.List<DayOfWeek>;
			DayOfWeekConverter conv = new DayOfWeekConverter();
			char c1 = ',';
			// The invariant culture has English day names, so stored strings do not depend on the
			// user's culture.
			CultureInfo ci = CultureInfo.InvariantCulture;
			// Example: "Monday, Friday,Monday" splits into three parts. Each part is trimmed and
			// converted, and the repeated Monday is skipped, giving [Monday, Friday].
			string[] ss = s.Split(new char[] { c1 });
			foreach (string s1 in ss)
			{
				DayOfWeek dw = (DayOfWeek)conv.ConvertFrom(null, ci, s1.Trim());
				if (!wd.Contains(dw))
				{
					wd.Add(dw);
				}
			}
			return wd;
		}

		internal static string ToString(object value)
		{
			System.Collections.Generic.List<DayOfWeek> wd = value as System.Collections.Generic.List<DayOfWeek>;
			char c1 = ',';
			DayOfWeekConverter converter = new DayOfWeekConverter();
			CultureInfo ci = CultureInfo.InvariantCulture;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Each name is written with a trailing comma, and the final comma is removed after the
			// loop. An empty list gives an empty string.
			foreach (DayOfWeek d in wd)
			{
				sb.Append(converter.ConvertTo(null, ci, d, typeof(string)));
				sb.Append(c1);
			}
			if (sb.Length > 0)
			{
				sb.Remove(sb.Length - 1, 1);
			}
			return sb.ToString();
		}
	}
}
