/*
 * Culture and week-day helpers for the schedule. Both format lookups resolve to the current
 * culture's DateTimeFormat, because GetCulture ignores its element and GetGregorianCulture returns
 * its argument unchanged. The week helpers rotate a fixed Monday-first array so it starts at a
 * chosen first day. GetFirstWeekDate uses that rotation to find the start of the week that
 * contains a date.
 */
using System;
using System.Globalization;
using C1.MisaVia;
using Windows.UI.Xaml;

namespace C1.Xaml.Schedule
{
    internal class DateTimeUtils
    {
        public static DateTimeFormatInfo GetCurrentDateTimeFormat()
        {
            return GetGregorianCulture(CultureInfo.CurrentCulture).DateTimeFormat;
        }

        public static DateTimeFormatInfo GetCurrentDateTimeFormat(FrameworkElement element)
        {
            return GetGregorianCulture(GetCulture(element)).DateTimeFormat;
        }

        /// <summary>
        /// Returns CultureInfo.CurrentCulture for any element, including null, since the element
        /// parameter is never read.
        /// </summary>
        internal static CultureInfo GetCulture(FrameworkElement element)
        {
            return CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// The culture comes back as passed, so callers get its calendar and format settings
        /// unchanged.
        /// </summary>
        public static CultureInfo GetGregorianCulture(CultureInfo culture)
        {
            return culture;
        }

        internal static WeekDaysEnum ToWeekDaysEnum(DayOfWeek weekDay)
        {
            switch (weekDay)
            {
                case DayOfWeek.Monday: return WeekDaysEnum.Monday;
                case DayOfWeek.Tuesday: return WeekDaysEnum.Tuesday;
                case DayOfWeek.Wednesday: return WeekDaysEnum.Wednesday;
                case DayOfWeek.Thursday: return WeekDaysEnum.Thursday;
                case DayOfWeek.Friday: return WeekDaysEnum.Friday;
                case DayOfWeek.Saturday: return WeekDaysEnum.Saturday;
                // The default branch handles Sunday, and also any cast integer outside the named
                // DayOfWeek values.
                default: return WeekDaysEnum.Sunday;
            }
        }

        /// <summary>
        /// Monday-first reference order; GetOrderedWeekDays rotates this array by the index of the
        /// requested first day.
        /// </summary>
        public static readonly DayOfWeek[] MondayBasedDaysOfWeek = new DayOfWeek[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday };
        public static DayOfWeek[] GetOrderedWeekDays(CultureInfo culture)
        {
            return GetOrderedWeekDays(culture.DateTimeFormat.FirstDayOfWeek);
        }
        public static DayOfWeek[] GetOrderedWeekDays(DayOfWeek firstDayOfWeek)
        {
            var column = new DayOfWeek[7];
            // This is the rotation offset; for example Sunday is at index 6 and Monday at 0.
            var mondayIdx = Array.IndexOf(MondayBasedDaysOfWeek, firstDayOfWeek);
            for (int i = 0; i < 7; ++i)
            {
                // With Sunday first, mondayIdx is 6, so i=0 maps to index 6 (Sunday), i=1 to index
                // 0 (Monday), and so on up to Saturday.
                var srcIdx = (i + mondayIdx) % 7;
                column[i] = MondayBasedDaysOfWeek[srcIdx];
            }
            return column;
        }

        public static DateTime GetFirstWeekDate(DateTime forDate, DayOfWeek firstDayOfWeek)
        {
            // dayIndex is how many days forDate falls after the week start; for example, a
            // Wednesday with Sunday first gives 3.
            var dayIndex = Array.IndexOf(DateTimeUtils.GetOrderedWeekDays(firstDayOfWeek), forDate.DayOfWeek);
            // MinValue is returned as is, because subtracting days from it could go below the
            // minimum DateTime and throw.
            if (forDate == DateTime.MinValue)
            {
                return forDate;
            }
            // Date drops the time of day, so the result is midnight on the week's first day.
            return (forDate - TimeSpan.FromDays(dayIndex)).Date;
        }
    }
}
