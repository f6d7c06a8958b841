/*
 * Small DateTime helpers: clamping to a calendar's supported range, finding a day's column in a
 * week, and getting a month's first and last days. FirstDayInMonth and LastDayInMonth use
 * DateTime's own Gregorian year and month and drop the time.
 */
using System;

namespace C1.CalendarView.Extensions
{   
	internal static class DateTimeExtension
	{
        #region public api
        internal static DateTime DateInRange(this DateTime date, System.Globalization.Calendar c)
        {
            // Dates outside the range come back as the calendar's boundary value, while dates
            // inside it lose their time part.
            return (date < c.MinSupportedDateTime) ? c.MinSupportedDateTime : (date > c.MaxSupportedDateTime) ? c.MaxSupportedDateTime : date.Date;
        }
        
        /// <summary>
        /// Gives the column of the day in a week starting on WeekStarts, from 0 to 6. For example,
        /// Sunday with a Monday start gives 0 - 1 = -1, which wraps to 6.
        /// </summary>
        internal static int DayOfWeekOffset(this DateTime day, DayOfWeek WeekStarts)
        {
            int off = (int)day.DayOfWeek - (int)WeekStarts;
            if (off < 0)
                off = 7 + off;
            return off;
        }

        internal static DateTime LastDayInMonth(this DateTime date)
        {
            int year = date.Year;
            int month = date.Month;
            return new DateTime(year, month, DateTime.DaysInMonth(year, month));
        }

        internal static DateTime FirstDayInMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }
        #endregion public api
	}
}
