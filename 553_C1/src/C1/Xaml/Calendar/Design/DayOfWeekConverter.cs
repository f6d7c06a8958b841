/*
 * Converts between day names and DayOfWeek for the designer. A string is trimmed and lowercased,
 * then matched against the given culture's day names and then against en-US names. If neither
 * matches, it is handed to the enum converter. Output uses the culture's day name.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Xaml.Calendar.Design
{
	internal class DayOfWeekConverter : EnumConverter
	{
		public DayOfWeekConverter()
			:base(typeof(DayOfWeek))
		{
		}
		
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			var stringValue = value as string;
			if(stringValue != null)
			{
				stringValue = stringValue.Trim().ToLower();
				foreach(DayOfWeek day in AllWeekDays)
				{
					if(culture.DateTimeFormat.GetDayName(day).ToLower() == stringValue)
						return day;
				}

				// For example, " Monday " under a French culture fails the first loop and matches
				// here. The base call below then gets en-US rather than the caller's culture.
				culture = new CultureInfo("en-US");

				foreach(DayOfWeek day in AllWeekDays)
				{
					if(culture.DateTimeFormat.GetDayName(day).ToLower() == stringValue)
						return day;
				}
			}

			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if(destinationType == typeof(string) && value is DayOfWeek)
				return culture.DateTimeFormat.GetDayName((DayOfWeek)value);

			return base.ConvertTo(context, culture, value, destinationType);
		}

		#region Fields
		public static DayOfWeek[] AllWeekDays = {DayOfWeek.Sunday, DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday};
		#endregion
	}
}
