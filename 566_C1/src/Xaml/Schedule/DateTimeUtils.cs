using System;
using System.Globalization;
using C1.Util;
using Windows.UI.Xaml.Media;
using C1.MisaVia;
using C1.Xaml;
using XamlDependencyObject = Windows.UI.Xaml.DependencyObject;
using XamlFrameworkElement = Windows.UI.Xaml.FrameworkElement;
using Windows.UI.Xaml;

namespace C1.Xaml.Schedule
{
	/// <summary>
	/// Defines structures with various date and time properties.
	/// </summary>
	internal class DateTimeUtils
	{
		/// <summary>
		/// Days of the week in Monday-based order.
		/// </summary>
		public static readonly DayOfWeek[] MondayBasedDaysOfWeek = new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday };
		
		
		#region Culture
		public static DateTimeFormatInfo GetCurrentDateTimeFormat()
		{
			return GetGregorianCulture(CultureInfo.CurrentCulture).DateTimeFormat;
		}

		public static DateTimeFormatInfo GetCurrentDateTimeFormat(XamlFrameworkElement element)
		{
			return GetGregorianCulture(GetCulture(element)).DateTimeFormat;
		}

		internal static CultureInfo GetCulture(XamlFrameworkElement element)
		{
			// The element is ignored; the current culture is always returned.
			return CultureInfo.CurrentCulture;
		}

		public static CultureInfo GetGregorianCulture(CultureInfo culture)
		{
			// The culture is returned as given, without switching to a Gregorian calendar.
			return culture;
		}
		#endregion

		#region MisaViar
		internal static WeekDaysEnum ToWeekDaysEnum(DayOfWeek weekDay)
		{
			switch (weekDay)
			{
				case DayOfWeek.Monday:
					return WeekDaysEnum.Monday;
				case DayOfWeek.Tuesday:
					return WeekDaysEnum.Tuesday;
				case DayOfWeek.Wednesday:
					return WeekDaysEnum.Wednesday;
				case DayOfWeek.Thursday:
					return WeekDaysEnum.Thursday;
				case DayOfWeek.Friday:
					return WeekDaysEnum.Friday;
				case DayOfWeek.Saturday:
					return WeekDaysEnum.Saturday;
				// Sunday and any value outside the named days both map to Sunday.
				default:
					return WeekDaysEnum.Sunday;
			}
		}
		#endregion

		#region Weekdays (based on first day of a week)
		
		/// <summary>
		/// Gets the days of the week in displaying order, starting with the first day of the week of the culture.
		/// </summary>
		public static DayOfWeek[] GetOrderedWeekDays(CultureInfo culture)
		{
			return GetOrderedWeekDays(culture.DateTimeFormat.FirstDayOfWeek);
		}
	    
		/// <summary>
		/// Gets the days of the week in displaying order, starting with the specified day.
		/// </summary>
		public static DayOfWeek[] GetOrderedWeekDays(DayOfWeek firstDayOfWeek)
		{
			var result = new DayOfWeek[7];

			// IndexOf returns -1 for a value that is not a defined day, and (i - 1) % 7 is then -1
			// when i is 0, which makes the array access below throw.
			var index = Array.IndexOf(MondayBasedDaysOfWeek, firstDayOfWeek);
			for (int i = 0; i < 7; i++)
			{
				// This rotates the Monday-based list. A Sunday start gives index 6, so the result
				// is Sunday, Monday, ..., Saturday.
				var dayOfWeekIndex = (i + index) % 7;
				result[i] = MondayBasedDaysOfWeek[dayOfWeekIndex];
			}
			return result;
		}
		#endregion

		public static DateTime GetFirstWeekDate(DateTime forDate, DayOfWeek firstDayOfWeek)
		{
			var orderedWeekdates = GetOrderedWeekDays(firstDayOfWeek);
			var i = Array.IndexOf(orderedWeekdates, forDate.DayOfWeek);
			// DateTime.MinValue is a Monday. Subtracting days from it would throw, so it is
			// returned unchanged.
			if (forDate == DateTime.MinValue)
				return forDate; // can't subtract
			// The result is the date of the week's first day with the time removed. For example,
			// Thursday 14:30 with a Monday start goes back 3 days to Monday at 00:00.
			return (forDate - TimeSpan.FromDays(i)).Date;
		}

	}
	
}
