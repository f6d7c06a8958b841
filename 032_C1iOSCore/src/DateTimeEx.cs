/*
 * Date helpers covering OLE Automation conversion and truncation to the first day of the month,
 * year or decade.
 */
using System;
using System.Linq;

namespace C1.iOS.Core
{
	internal static class DateTimeEx
    {
		public static DateTime FromOADate(this double d) {
			return DateTime.FromOADate(d);
		}

		public static double ToOADate(this DateTime date) {
			return date.ToOADate();
		}

		public static DateTime GetFirstDayOfMonth(this DateTime date)
		{
			// Time of day is dropped and the result has Unspecified kind.
			return new DateTime(date.Year, date.Month, 1);
		}

		public static DateTime GetFirstDayOfYear(this DateTime date)
		{
			return new DateTime(date.Year, 1, 1);
		}

		public static DateTime GetFirstDayOfDecade(this DateTime date)
		{
			// The year is rounded down to a multiple of ten, e.g. 1987 becomes 1980. Years 1 to 9
			// would give 0, so they are clamped to 1.
			return new DateTime(Math.Max(1, date.Year / 10 * 10), 1, 1);
		}
	}
}
