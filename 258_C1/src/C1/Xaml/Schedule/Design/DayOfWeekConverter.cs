/*
 * Converts between DayOfWeek values and day-name strings for the designer. Parsing trims and
 * lowercases the input, then compares it with the given culture's day names and then with en-US
 * names. Formatting writes the culture's day name.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace C1.Xaml.Schedule.Design
{
	internal class DayOfWeekConverter : EnumConverter
	{

		public static DayOfWeek[] AllWeekDays = new DayOfWeek[]{
			DayOfWeek.Sunday, DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday
		};

		public DayOfWeekConverter() : base(typeof(DayOfWeek))
		{}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string s = value as string;
			if (s != null)
			{
				var str = s.Trim().ToLower();
				foreach (var day in AllWeekDays)
				{
					if (culture.DateTimeFormat.GetDayName(day).ToLower() == str)
					{
						return day;
					}
				}
				// Example: with culture de-DE, "monday" matches no German name, so this en-US pass
				// returns DayOfWeek.Monday.
				culture = new CultureInfo("en-US");
                foreach (var day in AllWeekDays)
                {
                    if (culture.DateTimeFormat.GetDayName(day).ToLower() == str)
                    {
                        return day;
                    }
                }
			}
			// Non-string values, and strings that match no name in either culture, go to
			// EnumConverter, which parses enum member names.
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is DayOfWeek)
			{
				return culture.DateTimeFormat.GetDayName((DayOfWeek)value);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
