using System;

namespace C1.Android.Core
{
    /// <summary>
    /// Defines the <see cref="DateTime" /> extension methods.
    /// </summary>
    static class DateTimeEx
    {
        /// <summary>
        /// Gets the first day of month.
        /// </summary>
        /// <param name="date">The date.</param>
        public static DateTime GetFirstDayOfMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }

        /// <summary>
        /// Gets the first day of year.
        /// </summary>
        /// <param name="date">The date.</param>
        public static DateTime GetFirstDayOfYear(this DateTime date)
        {
            return new DateTime(date.Year, 1, 1);
        }

        /// <summary>
        /// Gets the first day of decade.
        /// </summary>
        /// <param name="date">The date.</param>
        public static DateTime GetFirstDayOfDecade(this DateTime date)
        {
            // Rounds the year down to a multiple of ten, e.g. 2017 gives 2010. Math.Max keeps
            // years 1 to 9 at 1, because DateTime has no year 0.
            return new DateTime(Math.Max(1, date.Year / 10 * 10), 1, 1);
        }

        /// <summary>
        /// Java.Util.Date counts milliseconds from this UTC instant.
        /// </summary>
        private static DateTime ZERO_DATE_TIME = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static Java.Util.Date ToAndroid(this DateTime dateTime)
        {
            // A DateTime of Unspecified kind is treated as local time here.
            var utc = dateTime.ToUniversalTime();
            var ticks = utc.Ticks - ZERO_DATE_TIME.Ticks;
            var timeSpan = new TimeSpan(ticks);
            // The cast drops sub-millisecond ticks, e.g. 1970-01-01 00:00:01.0005 UTC gives 1000.
            return new Java.Util.Date((long)timeSpan.TotalMilliseconds);
        }

        public static DateTime FromAndroid(this Java.Util.Date date)
        {
            var ms = date.Time;
            var d = ZERO_DATE_TIME.AddMilliseconds(ms);
            // Only the local calendar date is kept. The time of day is discarded and the result's
            // Kind is Unspecified, so a ToAndroid/FromAndroid round trip loses the time.
            d = d.ToLocalTime();
            d = new DateTime(d.Year, d.Month, d.Day);
            return d;
        }

        public static DateTime FromOADate(this double d)
        {
            return DateTime.FromOADate(d);
        }

        public static double ToOADate(this DateTime date)
        {
            return date.ToOADate();
        }
    }

    /// <summary>
    /// Defines the <see cref="DayOfWeek" /> extension methods.
    /// </summary>
    static class DayOfWeekEx
    {
        /// <summary>
        /// Returns the day of week formatted as string
        /// </summary>
        /// <param name="dayOfWeek">The day of week</param>
        /// <param name="format">The format</param>
        /// <param name="dateTimeFormat">The date and time formatting information</param>
        /// <returns>The day of week formatted as string</returns>
        public static string ToString(this DayOfWeek dayOfWeek, string format, System.Globalization.DateTimeFormatInfo dateTimeFormat = null)
        {
            if (dateTimeFormat == null)
            {
                dateTimeFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
            }

            // ShortestDayNames is indexed by the DayOfWeek value, with Sunday as 0. "d" gives the
            // first character of the shortest name and "dd" the whole shortest name. Any format
            // other than these and "dddd", including null, falls through to the abbreviated name.
            if ("d".Equals(format))
                return dateTimeFormat.ShortestDayNames[(int)dayOfWeek].Substring(0, 1);
            if ("dd".Equals(format))
                return dateTimeFormat.ShortestDayNames[(int)dayOfWeek];
            if ("dddd".Equals(format))
                return dateTimeFormat.GetDayName(dayOfWeek);

            return dateTimeFormat.GetAbbreviatedDayName(dayOfWeek);
        }
    }
}
