/*
 * Formats a DayOfWeek as text by pattern, using the current culture when no format info is given.
 */
using System;
using System.Globalization;

namespace C1.iOS.Core
{
	internal static class DayOfWeekEx
    {
		public static string ToString(this DayOfWeek dayOfWeek, string format, DateTimeFormatInfo dateTimeFormat = null)
		{
			if (dateTimeFormat == null)
			{
				dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;
			}

			// d takes the first character of the shortest name, dd the shortest name and dddd the
			// full name. Any other format, null included, gives the abbreviated name.
			if ("d".Equals(format))
			{
				return dateTimeFormat.ShortestDayNames[(int)dayOfWeek].Substring(0, 1);
			}

			if ("dd".Equals(format))
			{
				return dateTimeFormat.ShortestDayNames[(int)dayOfWeek];
			}

			if ("dddd".Equals(format))
			{
				return dateTimeFormat.GetDayName(dayOfWeek);
			}

			return dateTimeFormat.GetAbbreviatedDayName(dayOfWeek);
		}
	}
}
