using System;
using System.Text.RegularExpressions;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Column operation that turns DateTime ticks into one numeric date part, chosen by _part;
    /// results are written as plain integers into the result column's storage type.
    /// </summary>
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]   
    internal partial class DateTimePart : UnaryOperation
    {
        #region Fields

        // copy from DateTime
        public const long TicksPerMillisecond = 10000; // DateTime.TicksPerMillisecond
        public const long TicksPerSecond = TicksPerMillisecond * 1000;
        public const long TicksPerMinute = TicksPerSecond * 60;
        public const long TicksPerHour = TicksPerMinute * 60;
        public const long TicksPerDay = TicksPerHour * 24; // DateTime.TicksPerDay
        internal const int YearNumber = 9999;
        internal const int MonthNumber = 119988; // YearNumber * 12;
        internal const int DaysNumber = 3652059; // Days in 9999 years. YearNumber * AvgDaysInYear;
        internal const long TicksNumber = 3155378976000000000; // TicksPerDay * DaysNumber
        /// <summary>
        /// 2^47 ticks, about 163 days, so one interval never holds more than one year boundary and
        /// a lookup needs at most one comparison.
        /// </summary>
        internal const long IntervalLen = 140737488355328; // 47 bit
        /// <summary>
        /// 3155378976000000000 / 140737488355328 rounds down to 22420; one more interval covers the
        /// rest up to DateTime.MaxValue, so ticks &gt;&gt; 47 is always a valid index.
        /// </summary>
        internal const long Intervals = 22421; // (long)TicksNumber / IntervalLen;  
        /// <summary>
        /// 2^44 ticks, about 20 days, shorter than any month, so each interval spans at most one
        /// month boundary.
        /// </summary>
        internal const long IntervalMonthLen = 17592186044416; // 44 bit
        /// <summary>
        /// Only 18 intervals are needed because month lookup uses ticks counted from the start of
        /// the year, and 18 * 2^44 covers a whole leap year.
        /// </summary>
        internal const long IntervalsMonth = 18; // (long)TicksNumber / IntervalMonthLen;
        /// <summary>
        /// Parses the text made by GetProperties; the part name must be the last item and must
        /// match a DateTimeParts member name exactly.
        /// </summary>
#if REPEATED_MEMBER
        private static Regex regex = new Regex("(.*,\\s)?partParam:\\s(Year|Month|Day|DayOfYear|DayOfWeek|Hour|Minute|Second|Millisecond)$");
#endif
        /// <summary>
        /// Cumulative day counts at the start of each month; these tables are not read in this
        /// file, where startMonthTicks is used instead.
        /// </summary>
#if REPEATED_MEMBER
        private static readonly int[] DaysToMonth365 = { 0, 31, 59, 90, 120, 151, 181, 212, 243, 273, 304, 334, 365 };
#endif
#if REPEATED_MEMBER
        private static readonly int[] DaysToMonth366 = { 0, 31, 60, 91, 121, 152, 182, 213, 244, 274, 305, 335, 366 };
#endif
        // Arrays to cache begins and ends of intervals
#if REPEATED_MEMBER
        private static int[] intervalYear1 = new int[Intervals];        
#endif
#if REPEATED_MEMBER
        private static int[] intervalYear2 = new int[Intervals];
#endif
#if REPEATED_MEMBER
        private static int[] intervalMonth1 = new int[IntervalsMonth];       
#endif
#if REPEATED_MEMBER
        private static int[] intervalMonth2 = new int[IntervalsMonth];
#endif
#if REPEATED_MEMBER
        private static int[] intervalMonth1Leap = new int[IntervalsMonth];
#endif
#if REPEATED_MEMBER
        private static int[] intervalMonth2Leap = new int[IntervalsMonth];
#endif
        /// <summary>
        /// Index is year - 1, so isLeapYear[0] refers to year 1.
        /// </summary>
#if REPEATED_MEMBER
        private static bool[] isLeapYear = new bool[YearNumber];
#endif
        // Arrays to cache begins of intervals in ticks
#if REPEATED_MEMBER
        private static long[] startYearTicks = new long[YearNumber];
#endif
        /// <summary>
        /// Ticks from the start of a common year to the first day of each month, index month - 1.
        /// </summary>
#if REPEATED_MEMBER
        private static long[] startMonthTicks = new long[12];
#endif
        /// <summary>
        /// Same as startMonthTicks, with one extra day from March onward for leap years.
        /// </summary>
#if REPEATED_MEMBER
        private static long[] startMonthTicksLeap = new long[12];
#endif
        /// <summary>
        /// Ticks of day offsets 0..30 inside a month, index day - 1.
        /// </summary>
#if REPEATED_MEMBER
        private static long[] startDayTicks = new long[31];
#endif

#if REPEATED_MEMBER
        internal DateTimeParts _part;
#endif

        #endregion
        
        #region Constructors

        /// <summary>
        /// Builds every lookup table once per process; all static Get methods depend on these
        /// tables and never call DateTime themselves.
        /// </summary>
#if REPEATED_MEMBER
        static DateTimePart()
        {
			// Make cache for years
			// Years are gathered in such way fill the 47 bit width   
			DateTime d = new DateTime(1, 1, 1);
            for (int i = 0; i < Intervals; i++)
			{                
				bool isLast = (i == Intervals - 1);
				intervalYear1[i] = d.Year;
				// The last interval is cut at DateTime.MaxValue because adding a full IntervalLen
				// would go past the DateTime range and throw.
				d = isLast ? DateTime.MaxValue : d.AddTicks(IntervalLen - 1);
				intervalYear2[i] = d.Year;
				// The step of IntervalLen - 1 then 1 puts d on the first tick of the next
				// interval, so [i] holds the year at the interval start and intervalYear2[i] the
				// year at its last tick.
				if (!isLast) d = d.AddTicks(1);
			}

			// Make cache for month
			// Months are gathered in such way fill the 44 bit width   
			d = new DateTime(1, 1, 1);
			for (int i = 0; i < IntervalsMonth; i++)
			{
				bool isLast = (i == IntervalsMonth - 1);
				intervalMonth1[i] = d.Month;
				d = isLast ? DateTime.MaxValue : d.AddTicks(IntervalMonthLen - 1);
				intervalMonth2[i] = d.Month;
				if (!isLast) d = d.AddTicks(1);
			}
			// Year 4 is the first leap year, so this pass records month boundaries inside a
			// 366-day year.
			d = new DateTime(4, 1, 1);
			for (int i = 0; i < IntervalsMonth; i++)
			{
				bool isLast = (i == IntervalsMonth - 1);
				intervalMonth1Leap[i] = d.Month;
				d = isLast ? DateTime.MaxValue : d.AddTicks(IntervalMonthLen - 1);
				intervalMonth2Leap[i] = d.Month;
				if (!isLast) d = d.AddTicks(1);
			}

            // Fill year and month cache
			d = new DateTime(1, 1, 1);
			for (int i = 0; i < YearNumber; i++)
			{
				startYearTicks[i] = d.Ticks;
				// Stepping past year 9999 would throw, so the last iteration leaves d unchanged.
				if (i < YearNumber - 1) d = d.AddYears(1);
				isLeapYear[i] = DateTime.IsLeapYear(i + 1);
			}
            d = new DateTime(1, 1, 1);
			for (int i = 0; i < 12; i++)
            {
                startMonthTicks[i] = d.Ticks;
                startMonthTicksLeap[i] = d.Ticks;
                // From March on (i > 1) a leap year is one day later than the common-year value.
                if (i > 1) startMonthTicksLeap[i] += TicksPerDay;
                d = d.AddMonths(1);
            }
            for (int i = 0; i < startDayTicks.Length; i++)
				startDayTicks[i] = i * TicksPerDay;
		}
#endif
        
#if REPEATED_MEMBER
        public DateTimePart(Column column, Column resultColumn, DateTimeParts part)
            :
            base(column, resultColumn)
        {
            _name = "DateTimePart";
            _part = part;
        } 
#endif

#if REPEATED_MEMBER
        public DateTimePart(string column, string resultColumn, DateTimeParts part)
            :
            base(column, resultColumn)
        {
            _name = "DateTimePart";
            _part = part;
        }
#endif

        #endregion

        #region Public methods
        /// <summary>
        /// All time-of-day getters need ticks &gt;= 0; a negative value gives negative parts
        /// because % keeps the sign.
        /// </summary>
#if REPEATED_MEMBER
        public static int GetMillisecond(long ticks)
        {
            return (int)((ticks / TicksPerMillisecond) % 1000);
        }        
#endif

#if REPEATED_MEMBER
        public static int GetSecond(long ticks)
        {
            return (int)((ticks / TicksPerSecond) % 60);
        }
#endif

#if REPEATED_MEMBER
        public static int GetMinute(long ticks)
        {
            return (int)((ticks / TicksPerMinute) % 60);              
        }
#endif

#if REPEATED_MEMBER
        public static int GetHour(long ticks)
        {
            return (int)((ticks / TicksPerHour) % 24);                        
        }
#endif

        /// <summary>
        /// Tick 0 is Monday, 1 Jan of year 1, so adding 1 maps it to 1 and Sunday to 0, as in
        /// System.DayOfWeek. Example: ticks = 6 * TicksPerDay gives (6 + 1) % 7 = 0, Sunday.
        /// </summary>
#if REPEATED_MEMBER
        public static int GetDayOfWeek(long ticks)
        {
            // 0 for Sunday
            return (int)(((ticks / TicksPerDay) + 1) % 7);
        }
#endif

#if REPEATED_MEMBER
        public static int GetDayOfYear(long ticks)
        {
            int year = GetYear(ticks);
            // Days counted from the start of the year, plus 1 so 1 January gives 1.
            return (int)((ticks - startYearTicks[year - 1]) / TicksPerDay + 1);
        }
#endif

        // Extract day number from DateTime node.
        // Day is number in interval 1..31
#if REPEATED_MEMBER
        public static int GetDay(long ticks)
        {
            int year = GetYear(ticks) - 1;
            int month = GetMonth(ticks) - 1;
            // Subtracting the year and month start leaves ticks within the month; full days plus 1
            // gives 1..31.
            ticks -= startYearTicks[year];
            ticks -= isLeapYear[year] ? startMonthTicksLeap[month] : startMonthTicks[month];
            return (int)(ticks / TicksPerDay + 1);
        }
#endif

#if REPEATED_MEMBER
        public static int GetMonth(long ticks)
        {                        
            // Find the year, then search in cache array for binary
            // intervals 2^44 ticks inside the year
            int year = GetYear(ticks);
            ticks -= startYearTicks[year - 1];
            // Offset within the year divided by 2^44 gives an index 0..17 into the month tables.
            long interval = ticks >> 44;
            long[] ticksArr;
            int[] begin, end;
            if (isLeapYear[year - 1])
            {
                ticksArr = startMonthTicksLeap;
                begin = intervalMonth1Leap;
                end = intervalMonth2Leap;
            }
            else
            {
                ticksArr = startMonthTicks;
                begin = intervalMonth1;
                end = intervalMonth2;
            }
            // end[interval] - 1 is the zero-based index of the month in force at the interval end;
            // reaching that month's start means the value is already in it.
            if (ticks >= ticksArr[end[interval] - 1])
                return end[interval];
            else
                return begin[interval];            
        }
#endif
        

        /// <summary>
        /// Only ticks from 0 to DateTime.MaxValue.Ticks are valid; anything outside gives an index
        /// outside intervalYear1/2 and throws.
        /// </summary>
#if REPEATED_MEMBER
        public static int GetYear(long ticks)
        {            
            // * search in cache array for binary intervals 2^47 ticks
            long index = ticks >> 47;
            // If ticks reach the start of the year shown at the interval end, that later year is
            // the answer; otherwise it is the year at the interval start.
            if (ticks >= startYearTicks[intervalYear2[index] - 1])
                return intervalYear2[index];
            else
                return intervalYear1[index];            
        }
#endif

        /// <summary>
        /// Moves a tick value by a signed number of months, keeping the time of day and clamping
        /// the day to the last day of the target month.
        /// </summary>
#if REPEATED_MEMBER
        public static long AddMonths(long ticks, int months)
        {
            int year = GetYear(ticks);
            int month = GetMonth(ticks);
            int day = GetDay(ticks);
            // Make (int) (signed) division
            // (m - 1) in ((sign) year - 1)
            int iMonth = month - 1 + months;
            if (iMonth >= 0)
            {
                month = iMonth % 12 + 1;
                year = year + iMonth / 12;
            }
            else
            {
                // Negative totals are floored by hand since C# division truncates toward zero.
                // Example: month 1 with months = -1 gives iMonth = -1, so month = 12 + 0 = 12 and
                // year = year + (-12 / 12) = year - 1.
                month = 12 + (iMonth + 1) % 12;
                year = year + (iMonth - 11) / 12;
            }
            // DateTime.DaysInMonth throws if year falls outside 1..9999.
            int daysInMonth = DateTime.DaysInMonth(year, month);
            if (day > daysInMonth) day = daysInMonth;
            // ticks % TicksPerDay carries the original time of day over to the new date.
            return DateToTicks(year, month, day) + ticks % TicksPerDay;
        }
#endif

        /// <summary>
        /// Needs year 1..9999, month 1..12 and day 1..31; out-of-range values cause an array index
        /// error, and a day beyond the month's length moves into the next month.
        /// </summary>
#if REPEATED_MEMBER
        internal static long DateToTicks(int year, int month, int day)
        {
            int y = year - 1;
            int m = month - 1;
            int d = day - 1;
            return startYearTicks[y] +
                (isLeapYear[y] ? startMonthTicksLeap[m] : startMonthTicks[m]) +
                startDayTicks[d];
        }
#endif

		// Check correctness of DateParts:
		// year's begin, year's end, month's begin, month's end
#if REPEATED_MEMBER
        internal static void Check()
        {
			// Runs every Get method on the first and last tick of each month; any failure appears
			// as an exception, because return values are discarded.
			for (int year = 1; year <= YearNumber; year++)
				for (int month = 1; month <= 12; month++)
				{
					// December 9999 is skipped because AddMonths(1) from it would go past
					// DateTime.MaxValue.
					if (year == YearNumber && month == 12) continue;
					DateTime d1 = new DateTime(year, month, 1);
					DateTime d2 = new DateTime(year, month, 1);
					d2 = d2.AddMonths(1).AddTicks(-1);
					GetYear(d1.Ticks);
					GetYear(d2.Ticks);
					GetMonth(d1.Ticks);
					GetMonth(d2.Ticks);
					GetDayOfYear(d1.Ticks);
					GetDayOfYear(d2.Ticks);
					GetDay(d1.Ticks);
					GetDay(d2.Ticks);
				}
        }
#endif

        #endregion

        #region Overrides
#if REPEATED_MEMBER
        public override Type GetResultDisplayType()
        {
            return typeof(Int64);
        }
#endif

#if REPEATED_MEMBER
        public override string GetProperties()
        {
            string props = base.GetProperties();
            if (!String.IsNullOrEmpty(props))
                props += ", ";
            else
                props = "";

            // The output form "..., partParam: Year" is what the Deserialize regex expects.
            return String.Format("{0}partParam: {1}", props, _part);
        }
#endif

#if REPEATED_MEMBER
        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            Match match = regex.Match(info.OperationProperties);
            DateTimePart operation = null;
            // Returns null when the text does not match, so callers must check for null.
            if (match.Success && match.Groups.Count == 3 && match.Groups[2].Success)
            {
                DateTimeParts part = (DateTimeParts)Enum.Parse(typeof(DateTimeParts), match.Groups[2].Value);
                operation = new DateTimePart(info.OperationColumns[0], info.FullName, part);                
            }
            return operation;
        }
#endif
		#endregion

		#region Operator ()

		/// <summary>
		/// Each Op overload checks _part once, outside the loop, and then runs a tight loop; a
		/// _part value not listed leaves res unwritten.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override void Op(Int64* values, Int64* res, Int64 count)
        {
            if (_part == DateTimeParts.Year)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetYear(values[i]);
            }
            else if (_part == DateTimeParts.Month)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetMonth(values[i]);
            }
            else if (_part == DateTimeParts.Day)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetDay(values[i]);
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetDayOfYear(values[i]);
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetDayOfWeek(values[i]);
            }
            else if (_part == DateTimeParts.Hour)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetHour(values[i]);
            }
            else if (_part == DateTimeParts.Minute)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetMinute(values[i]);
            }
            else if (_part == DateTimeParts.Second)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetSecond(values[i]);
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetMillisecond(values[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        unsafe internal override void Op(Int64* values, Int32* res, Int64 count)
        {
			if (_part == DateTimeParts.Year)
			{
				for (int i = 0; i < count; i++)
					res[i] = GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				for (int i = 0; i < count; i++)
					res[i] = GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				for (int i = 0; i < count; i++)
					res[i] = GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				for (int i = 0; i < count; i++)
					res[i] = GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				for (int i = 0; i < count; i++)
					res[i] = GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				for (int i = 0; i < count; i++)
					res[i] = GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				for (int i = 0; i < count; i++)
					res[i] = GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				for (int i = 0; i < count; i++)
					res[i] = GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				for (int i = 0; i < count; i++)
					res[i] = GetMillisecond(values[i]);
			}
		}
#endif

#if REPEATED_MEMBER
        unsafe internal override void Op(Int64* values, Int16* res, Int64 count)
        {
			if (_part == DateTimeParts.Year)
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)GetMillisecond(values[i]);
			}
		}
#endif

        /// <summary>
        /// A Byte result keeps only the low 8 bits, so for example the Year part does not fit.
        /// </summary>
#if REPEATED_MEMBER
        unsafe internal override void Op(Int64* values, Byte* res, Int64 count)
        {
			if (_part == DateTimeParts.Year)
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)GetMillisecond(values[i]);
			}
		}
#endif

#if REPEATED_MEMBER
        unsafe internal override void Op(Int64* values, Char* res, Int64 count)
        {
			if (_part == DateTimeParts.Year)
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)GetMillisecond(values[i]);
			}
		}
#endif

#if REPEATED_MEMBER
        unsafe internal override void Op(Int64* values, Double* res, Int64 count)
        {
            if (_part == DateTimeParts.Year)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetYear(values[i]);
            }
            else if (_part == DateTimeParts.Month)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetMonth(values[i]);
            }
            else if (_part == DateTimeParts.Day)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetDay(values[i]);
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetDayOfYear(values[i]);
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetDayOfWeek(values[i]);
            }
            else if (_part == DateTimeParts.Hour)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetHour(values[i]);
            }
            else if (_part == DateTimeParts.Minute)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetMinute(values[i]);
            }
            else if (_part == DateTimeParts.Second)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetSecond(values[i]);
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetMillisecond(values[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        unsafe internal override void Op(Int64* values, Single* res, Int64 count)
        {
            if (_part == DateTimeParts.Year)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetYear(values[i]);
            }
            else if (_part == DateTimeParts.Month)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetMonth(values[i]);
            }
            else if (_part == DateTimeParts.Day)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetDay(values[i]);
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetDayOfYear(values[i]);
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetDayOfWeek(values[i]);
            }
            else if (_part == DateTimeParts.Hour)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetHour(values[i]);
            }
            else if (_part == DateTimeParts.Minute)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetMinute(values[i]);
            }
            else if (_part == DateTimeParts.Second)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetSecond(values[i]);
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                for (int i = 0; i < count; i++)
                    res[i] = GetMillisecond(values[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        unsafe internal override void Op(Int64* values, Decimal* res, Int64 count)
        {
            if (_part == DateTimeParts.Year)
			{
				for (int i = 0; i < count; i++)
					res[i] = GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				for (int i = 0; i < count; i++)
					res[i] = GetMonth(values[i]);
            }
			else if (_part == DateTimeParts.Day)
			{
				for (int i = 0; i < count; i++)
					res[i] = GetDay(values[i]);
            }
			else if (_part == DateTimeParts.DayOfYear)
			{
				for (int i = 0; i < count; i++)
					res[i] = GetDayOfYear(values[i]);
            }
			else if (_part == DateTimeParts.DayOfWeek)
			{
				for (int i = 0; i < count; i++)
					res[i] = GetDayOfWeek(values[i]);
            }
			else if (_part == DateTimeParts.Hour)
			{
				for (int i = 0; i < count; i++)
					res[i] = GetHour(values[i]);
            }
			else if (_part == DateTimeParts.Minute)
			{
				for (int i = 0; i < count; i++)
					res[i] = GetMinute(values[i]);
            }
			else if (_part == DateTimeParts.Second)
			{
				for (int i = 0; i < count; i++)
					res[i] = GetSecond(values[i]);
            }
			else if (_part == DateTimeParts.Millisecond)
			{
				for (int i = 0; i < count; i++)
					res[i] = GetMillisecond(values[i]);
            }
        }
#endif

		#endregion
    }
}
