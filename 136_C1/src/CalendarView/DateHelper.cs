/*
 * Answers calendar questions about dates for one Calendar and CultureInfo: names of months and
 * eras, the first and last day of a month, and moving a date to another year, era or month. The
 * owner assigns Culture and Calendar through the internal setters, and every answer depends on
 * their current values. Era members only produce data when the calendar is a Japanese calendar,
 * and era data always comes from JapaneseCalendarEx.DefaultInstance, not from the held calendar
 * instance. Dates outside the calendar's supported range are mostly clamped to its first or last
 * supported day instead of raising errors.
 */
using C1.CalendarView.Extensions;
using C1.Globalization;
using C1.Win.Calendar.Localization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace C1.CalendarView
{
    internal class DateHelper
    {
        /// <summary>
        /// Receives the AltName just built and returns the string that GetEraNames and
        /// GetMonthNames store with SetFormattedName.
        /// </summary>
        public delegate string ChooseFormattedName(AltName name);

        private Calendar _calendar;
        private CultureInfo _culture;

        public DateHelper(CultureInfo culture, Calendar calendar)
        {
            Culture = culture;
            Calendar = calendar;
        }

        /// <summary>
        /// A new AltName is created on every read, so callers may change it freely.
        /// </summary>
        public AltName UnknownEraName
            => new AltName("UnknownEra", "Non", "-");

        public CultureInfo Culture
        {
            get { return _culture; }
            internal set { _culture = value; }
        }

        public Calendar Calendar
        {
            get { return _calendar; }
            internal set { _calendar = value; }
        } 

        /// <summary>
        /// Null whenever the current calendar is not era-based; GetEraInfo, PriorNearestEra and
        /// GetEraNames all depend on this list.
        /// </summary>
        internal EraInfo[] ErasInfo
        {
            get
            {
                if (!IsEraSupported)
                    return null;
                return JapaneseCalendarEx.DefaultInstance.ErasInfo;
            }
        }

        private bool IsEraSupported => IsEraSupportedCalendar(_calendar);

        public bool IsInMonth(DateTime month, DateTime date)
        {
            // Returning false first keeps GetYear, GetMonth and GetEra from being called with
            // dates the calendar cannot represent.
            if (month < _calendar.MinSupportedDateTime
                || month > _calendar.MaxSupportedDateTime
                || date < _calendar.MinSupportedDateTime
                || date > _calendar.MaxSupportedDateTime)
                return false;
            // The era is compared as well because era-based calendars restart year numbers in each
            // era, so equal year and month values can fall in different eras.
            return _calendar.GetYear(month) == _calendar.GetYear(date)
                   && _calendar.GetMonth(month) == _calendar.GetMonth(date)
                   && _calendar.GetEra(month) == _calendar.GetEra(date);
        }

        /// <summary>
        /// Returns a dictionary keyed by era number, or null when the calendar has no eras or the
        /// era list is empty.
        /// </summary>
        public Dictionary<int, AltName> GetEraNames(ChooseFormattedName formatter = null)
        {
            if (!IsEraSupported)
                return null;
            var eraInfo = JapaneseCalendarEx.DefaultInstance.ErasInfo;
            if (eraInfo == null || eraInfo.Count() == 0)
                return null;
            Dictionary<int, AltName> result = new Dictionary<int, AltName>();
            foreach (var item in eraInfo)
            {
                AltName name = new AltName(item.EraName, item.AbbreviatedEraName, item.SymbolEraName);
                if (formatter != null)
                    name.SetFormattedName(formatter(name));
                result.Add(item.Era, name);
            }
            return result;
        }

        /// <summary>
        /// Names come from the culture's DateTimeFormat, not from the calendar; the third name is
        /// the plain number, so month 3 gives "3".
        /// </summary>
        public AltName GetMonthName(int month)
            => new AltName(_culture.DateTimeFormat.GetMonthName(month), _culture.DateTimeFormat.GetAbbreviatedMonthName(month), month.ToString());

        public AltName GetMonthName(DateTime month)
            => GetMonthName(_calendar.GetMonth(month));

        /// <summary>
        /// Array index m holds month m + 1, so index 0 is month 1 and index 11 is month 12.
        /// </summary>
        public AltName[] GetMonthNames(ChooseFormattedName formatter = null)
        {
            AltName[] result = new AltName[12];
            for (int m = 0; m < 12; m++)
            {
                result[m] = GetMonthName(m + 1);
                if (formatter != null)
                    result[m].SetFormattedName(formatter(result[m]));
            }
            return result;
        }

        public DateTime LastDayInMonth(DateTime date)
        {
            // A date past the range gives the last supported day itself.
            if (date > _calendar.MaxSupportedDateTime)
                return _calendar.MaxSupportedDateTime.Date;
            if (date < _calendar.MinSupportedDateTime)
                return FirstDayInMonth(_calendar.AddMonths(_calendar.MinSupportedDateTime, 1)).AddDays(-1);
            Date d;
            // Rebuilding from era, year and month with GetDaysInMonth keeps the answer correct for
            // era-based calendars.
            if (ParseDate(date, out d))
                return ToDateTime(d.Year, d.Month, _calendar.GetDaysInMonth(d.Year, d.Month, d.Era), d.Era);
            return date.LastDayInMonth();
        }

        public DateTime FirstDayInMonth(DateTime date)
        {
            if (date > _calendar.MaxSupportedDateTime)
                return FirstDayInMonth(_calendar.MaxSupportedDateTime);
            Date d;
            // The month that holds MinSupportedDateTime may begin before it, so day 1 of that
            // month cannot be built; the minimum day is returned instead.
            if (date < _calendar.MinSupportedDateTime || IsInMonth(_calendar.MinSupportedDateTime.Date, date))
                return _calendar.MinSupportedDateTime.Date;
            if (ParseDate(date, out d))
                return ToDateTime(d.Year, d.Month, 1, d.Era);
            return date.FirstDayInMonth();
        }

        /// <summary>
        /// Throws when the era is not known, which includes any calendar without eras.
        /// </summary>
        public DateTime FirstMonthInEra(int era)
        {
            EraInfo eraInfo = GetEraInfo(era);
            if(eraInfo!=null)
            {
                var temp = eraInfo.StartTime;
                // An era starting on, say, day 8 begins part-way through a month, so the following
                // month counts as its first full month.
                if(!(GetDay(temp) == 1))
                {
                    temp = _calendar.AddMonths(temp, 1);
                }
                return FirstDayInMonth(temp);
            }            
            throw new ArgumentOutOfRangeException(Strings.Errors.NoEra);
        }

        /// <summary>
        /// Years below 1 throw. Dates outside the range come back clamped and unchanged otherwise;
        /// a valid date keeps its month, day and era.
        /// </summary>
        public DateTime ChangeYear( DateTime date, int year)
        {
            if (year < 1)
                throw new ArgumentOutOfRangeException(Strings.Errors.InvalidYearValue + year);
            DateTime result;
            if (IsValidDate(date, out result))
            {
                var parsedDate = new Date(date, _calendar);
                bool isValid = parsedDate.IsValid;
                // A negative era that GetEraNames does not list is treated like an unparseable
                // date.
                if (isValid && parsedDate.Era < 0 && !GetEraNames().ContainsKey(parsedDate.Era))
                    isValid = false;
                if (isValid)
                    return ToDateTime(year, parsedDate.Month, parsedDate.Day, parsedDate.Era);
                else
                {
                    EraInfo eraToChange = PriorNearestEra(date);
                    if (eraToChange == null)
                        throw new ArgumentOutOfRangeException(Strings.Errors.UnsupportedDate);
                    // The year is counted from the day after the prior era ends, using the input's
                    // Gregorian month and day: if that day falls in year 11 and year is 3, the
                    // result lies in year 13.
                    return new DateTime(eraToChange.EndTime.AddDays(1).Year + year - 1, date.Month, date.Day);
                }
            }
            else
                return result;
        }

        /// <summary>
        /// Keeps the date's year, month and day numbers and swaps only the era; numbers that do not
        /// fit the new era resolve through ToDateTime.
        /// </summary>
        public DateTime ChangeEra(DateTime date, int era)
        {
            var eraInfo = GetEraInfo(era);
            if (eraInfo == null)
                throw new ArgumentOutOfRangeException(Strings.Errors.NoEra);
            DateTime result;
            if (IsValidDate(date, out result))
            {
                var parsedDate = new Date(date, _calendar);
                bool isValid = parsedDate.IsValid;
                if (isValid && parsedDate.Era < 0 && !GetEraNames().ContainsKey(parsedDate.Era))
                    isValid = false;
                if (isValid)
                    return ToDateTime(parsedDate.Year, parsedDate.Month, parsedDate.Day, era);
                else
                    return ToDateTime(GetUnknownYear(date), date.Month, date.Day, era);
            }
            else
                return result;
        }

        public int GetYear(DateTime date)
            => _calendar.GetYear(date);

        public int GetUnknownYear(DateTime date)
        {
            var era = PriorNearestEra(date);
            // Example: the prior era ends on the last day of year 10, so the next day is in year
            // 11; a date in year 13 gives 13 - 11 + 1 = 3. Without a prior era the result is -1.
            return era == null ? -1 : date.Year - era.EndTime.AddDays(1).Year + 1;
        }

        public int GetMonth(DateTime date) 
            => _calendar.GetMonth(date);

        public int GetDay(DateTime date) 
            => _calendar.GetDayOfMonth(date);

        public int GetEra(DateTime date)
            => _calendar.GetEra(date);

        public DateTime AddMonths(DateTime date, int months)
        {
            try
            {
                // Calendar.AddMonths throws when the result leaves the supported range, and
                // IsValidDate clamps a result at the edge; its return flag is ignored because the
                // clamped value is wanted in both cases.
                IsValidDate(_calendar.AddMonths(date, months), out DateTime result);
                return result;
            }
            catch (Exception)
            {
                // The sign of months decides which edge of the range the overflow reached.
                if (months > 0)
                    return _calendar.MaxSupportedDateTime.Date;
                return _calendar.MinSupportedDateTime.Date;
            }
        }

        internal EraInfo GetEraInfo(int era)
        {
            var erasInfo = ErasInfo;
            if(erasInfo!=null)
            {
                foreach (var item in erasInfo)
                    if (item.Era == era)
                        return item;
            }            
            return null;
        }

        public bool IsValidDate(DateTime date, out DateTime result)
        {
            // Out-of-range dates give false and the nearest supported day; dates in range are
            // returned as given, time of day included.
            if (date < _calendar.MinSupportedDateTime)
            {
                result = _calendar.MinSupportedDateTime.Date;
                return false;
            }
            if (date > _calendar.MaxSupportedDateTime)
            {
                result = _calendar.MaxSupportedDateTime.Date;
                return false;
            }
            result = date;
            return true;
        }

        public static bool IsEraSupportedCalendar(Calendar calendar) 
            => calendar is System.Globalization.JapaneseCalendar || calendar is JapaneseCalendarEx;

        internal DateTime ToDateTime(int year, int month, int day, int era)
        {
            try
            {
                // For era calendars the numbers are read within the given era.
                return _calendar.ToDateTime(year, month, day, 0, 0, 0, 0, era);
            }
            catch (ArgumentOutOfRangeException)
            {
                // Numbers that do not fit the era, such as a year past its end, yield the era's
                // last day instead of an error.
                if (IsEraSupportedCalendar(_calendar))
                    return GetEraInfo(era).EndTime.Date;
                throw new ArgumentOutOfRangeException(Strings.Errors.UnsupportedDate);
            }
        }

        private EraInfo PriorNearestEra(DateTime date)
        {
            var eras = ErasInfo;
            EraInfo result = null;
            // Picks the era with the latest EndTime that is still strictly earlier than the date;
            // null when every era ends on or after it.
            foreach (var item in eras)
                if (item.EndTime < date && (result == null || result.EndTime < item.EndTime))
                    result = item;
            return result;
        }

        private EraInfo NextNearestEra(DateTime date)
        {
            var eras = ErasInfo;
            EraInfo result = null;
            foreach (var item in eras)
                if (item.StartTime > date)
                    result = item;
            return result;
        }

        private bool ParseDate(DateTime date, out Date result)
        {
            // Splits the date into era, year, month and day of the current calendar and reports
            // whether that succeeded.
            result = new Date(date, _calendar);
            return result.IsValid;
        }
    }
}
