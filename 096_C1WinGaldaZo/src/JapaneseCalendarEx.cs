using System;
using System.Globalization;
using System.Reflection;

namespace C1.Win.GaldaZo
{
    // Calendar wrapper in which the developer could redefine Japanese eras
    // by calling AddJapaneseEra and ClearEras methods.
    internal class JapaneseCalendarEx : CalendarEx
    {
        /// <summary>
        /// Month, day, week and leap rules all come from this Gregorian calendar. Only year
        /// numbering is era-relative.
        /// </summary>
        private Calendar _pcal;

        /// <summary>
        /// Eras are first loaded from GlobalErasInfo. The fifth era's names are then taken from the
        /// runtime when it knows more than four eras.
        /// </summary>
        internal JapaneseCalendarEx()
        {
            _pcal = new GregorianCalendar();

            // set calendar eras and its info
            foreach (EraInfo era in GlobalErasInfo)
                AddEraInfo(era);

            JapaneseCalendar cal = new JapaneseCalendar();
            DateTimeFormatInfo fi = new CultureInfo("ja-JP").DateTimeFormat;
            fi.Calendar = cal;

            // Era numbers are 1-based for GetEraName, while ErasInfo and the English name array
            // are 0-based. That is why 5 and 4 both point at the fifth era.
            if (cal.Eras.Length > 4)
            {
                this.ErasInfo[4].EraName = fi.GetEraName(5);
                this.ErasInfo[4].AbbreviatedEraName = fi.GetAbbreviatedEraName(5);
                this.ErasInfo[4].SymbolEraName = GetAbbreviatedEnglishEraNames(fi, 4);
            }
        }
        internal static string GetAbbreviatedEnglishEraNames(DateTimeFormatInfo fi, int era)
        {
            // The name array is a non-public instance property. If it is absent, pi is null and
            // GetValue throws NullReferenceException.
            PropertyInfo pi = fi.GetType().GetProperty("AbbreviatedEnglishEraNames", BindingFlags.Instance | BindingFlags.NonPublic);
            string[] str = (string[])pi.GetValue(fi, null);
            return str[era];
        }

        private static JapaneseCalendarEx _instance;
        /// <summary>
        /// Created on first access and shared. Eras added or cleared through JapaneseEraHelper
        /// change it for every caller.
        /// </summary>
        internal static JapaneseCalendarEx DefaultInstance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new JapaneseCalendarEx();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Each era ends one tick before the next one starts, so ranges never overlap. For example,
        /// era 1 ends at 1912-07-29 23:59:59.9999999.
        /// </summary>
        internal static readonly EraInfo[] GlobalErasInfo = new EraInfo[] 
        { 
            new EraInfo(1, new DateTime(1868, 9, 8), new DateTime(1912, 7, 30).AddTicks(-1), "明治", "明", "Meiji", "M"),
            new EraInfo(2, new DateTime(1912, 7, 30), new DateTime(1926, 12, 25).AddTicks(-1), "大正", "大", "Taisho", "T"),
            new EraInfo(3, new DateTime(1926, 12, 25), new DateTime(1989, 1, 8).AddTicks(-1), "昭和", "昭", "Showa", "S"),
            new EraInfo(4, new DateTime(1989, 1, 8), new DateTime(2019, 5, 1).AddTicks(-1), "平成", "平", "Heisei", "H"),
            new EraInfo(5, new DateTime(2019, 5, 1), new DateTime(2088, 1, 1).AddTicks(-1), "令和", "令", "Reiwa", "R")
        };

        internal override EraInfo[] DefaultErasInfo
        {
            get
            {
                return GlobalErasInfo;
            }
        }

        const int UpperLimitYear = 99;

        #region Calendar members

        /// <summary>
        /// Gets the Calendar instance being wrapped.
        /// </summary>
        public Calendar PrototypeCalendar
        {
            get { return _pcal; }
        }

        /// <summary>
        /// Returns the solar calendar algorithm type.
        /// </summary>
        public override CalendarAlgorithmType AlgorithmType
        {
            get
            {
                return CalendarAlgorithmType.SolarCalendar;
            }
        }

        /// <summary>
        /// Returns TwoDigitYearMax from wrapped calendar.
        /// </summary>
        public override int TwoDigitYearMax
        {
            get
            {
                return PrototypeCalendar.TwoDigitYearMax;
            }
            set
            {
                PrototypeCalendar.TwoDigitYearMax = value;
            }
        }

        /// <summary>
        /// Read-only here; subclasses may override it.
        /// </summary>
        internal virtual int ID
        {
            get { return 3; }
        }

        /// <summary>
        /// Returns AddMonths from in wrapped calendar.
        /// </summary>
        public override DateTime AddMonths(DateTime time, int months)
        {
            // Adding works on Gregorian dates, so results may cross into another era without
            // clamping.
            return PrototypeCalendar.AddMonths(time, months);
        }

        /// <summary>
        /// Returns AddYears from wrapped calendar.
        /// </summary>
        public override DateTime AddYears(DateTime time, int years)
        {
            return PrototypeCalendar.AddYears(time, years);
        }

        /// <summary>
        /// Returns GetDayOfMonth from wrapped calendar.
        /// </summary>
        public override int GetDayOfMonth(DateTime time)
        {
            return PrototypeCalendar.GetDayOfMonth(time);
        }

        /// <summary>
        /// Returns GetDayOfWeek from wrapped calendar.
        /// </summary>
        public override DayOfWeek GetDayOfWeek(DateTime time)
        {
            return PrototypeCalendar.GetDayOfWeek(time);
        }

        /// <summary>
        /// Returns GetDayOfYear from wrapped calendar.
        /// </summary>
        public override int GetDayOfYear(DateTime time)
        {
            return PrototypeCalendar.GetDayOfYear(time);
        }

        /// <summary>
        /// Returns GetDaysInMonth from wrapped calendar.
        /// </summary>
        public override int GetDaysInMonth(int year, int month, int era)
        {
            // Year is counted within the era and is turned into a Gregorian year before
            // delegating. The same applies to the other (year, era) overloads.
            int gy = GetGregorianYear(year, era);
            return PrototypeCalendar.GetDaysInMonth(gy, month);
        }

        /// <summary>
        /// Returns GetDaysInYear from wrapped calendar.
        /// </summary>
        public override int GetDaysInYear(int year, int era)
        {
            return PrototypeCalendar.GetDaysInYear(GetGregorianYear(year, era));
        }

        /// <summary>
        /// Returns the era of the specified time, or -1 if no era contains it.
        /// </summary>
        public override int GetEra(DateTime dateTime)
        {
            // Dates outside every era give -1. With the default table, anything before 1868-09-08
            // does.
            EraInfo era = this.GetEraInfo(dateTime);
            return (era == null ? -1 : era.Era);
        }

        /// <summary>
        /// Returns GetLeapMonth from wrapped calendar.
        /// </summary>
        public override int GetLeapMonth(int year, int era)
        {
            return PrototypeCalendar.GetLeapMonth(GetGregorianYear(year, era));
        }

        /// <summary>
        /// Returns GetMonth from wrapped calendar.
        /// </summary>
        public override int GetMonth(DateTime time)
        {
            return PrototypeCalendar.GetMonth(time);
        }

        /// <summary>
        /// Returns GetMonthsInYear from wrapped calendar.
        /// </summary>
        public override int GetMonthsInYear(int year, int era)
        {
            return PrototypeCalendar.GetMonthsInYear(GetGregorianYear(year, era));
        }

        /// <summary>
        /// Returns GetWeekOfYear from wrapped calendar.
        /// </summary>
        public override int GetWeekOfYear(DateTime time, CalendarWeekRule rule, DayOfWeek firstDayOfWeek)
        {
            return PrototypeCalendar.GetWeekOfYear(time, rule, firstDayOfWeek);
        }

        /// <summary>
        /// Returns year in the era relative to start of the era.
        /// </summary>
        /// <param name="dateTime">DateTime to get era.</param>
        /// <returns>Returns year in the era relative to start of the era, or -1 if no era is found.</returns>
        public override int GetYear(DateTime dateTime)
        {
            EraInfo era = this.GetEraInfo(dateTime);
            // Counting starts at the era's start year, so a partial first year is year 1.
            // 1926-12-25 is year 1 of era 3, and 1927-01-01 is year 2. Era number 0 also gives -1.
            return (era == null || era.Era == 0) ? -1 : dateTime.Year - era.StartTime.Year + 1;
        }

        /// <summary>
        /// Returns IsLeapDay from wrapped calendar.
        /// </summary>
        public override bool IsLeapDay(int year, int month, int day, int era)
        {
            return PrototypeCalendar.IsLeapDay(GetGregorianYear(year, era), month, day);
        }

        /// <summary>
        /// Returns IsLeapMonth from wrapped calendar.
        /// </summary>
        public override bool IsLeapMonth(int year, int month, int era)
        {
            return PrototypeCalendar.IsLeapMonth(GetGregorianYear(year, era), month);
        }

        /// <summary>
        /// Returns IsLeapYear from wrapped calendar.
        /// </summary>
        public override bool IsLeapYear(int year, int era)
        {
            return PrototypeCalendar.IsLeapYear(GetGregorianYear(year, era));
        }

        /// <summary>
        /// Returns ToDateTime from wrapped calendar.
        /// </summary>
        public override DateTime ToDateTime(int year, int month, int day, int hour, int minute, int second, int millisecond, int era)
        {
            int gregerianYear = GetGregorianYear(year, era);
            return PrototypeCalendar.ToDateTime(gregerianYear, month, day, hour, minute, second, millisecond);
        }

        #endregion

        #region Japanese Calendar
        /// <summary>
        /// Adds to this instance only; other instances, including DefaultInstance, are not
        /// affected.
        /// </summary>
        public void AddJapaneseEra(int era, DateTime startTime, DateTime endTime, string eraName,
          string abbreviatedEraName, string englishEraName, string symbolEraName)
        {
            EraInfo eraInfo = new EraInfo(era, startTime, endTime, eraName,
              abbreviatedEraName, englishEraName, symbolEraName);

            AddEraInfo(eraInfo);
        }
        #endregion
    }
}
