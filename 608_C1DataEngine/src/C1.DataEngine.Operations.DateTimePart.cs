/*
 * Extracts calendar and clock components (year, month, day, day of year, day of week, hour,
 * minute, second, millisecond) from buffers of DateTime tick counts and writes them into result
 * buffers of nine numeric types. The static getters read lookup tables that the static constructor
 * builds once. Year and month are found by shifting the tick count down to a coarse interval index
 * and choosing between that interval's start value and end value. Day, the time fields and
 * AddMonths are then derived by subtracting table offsets or by division and remainder. Each Op
 * overload reads long or int ticks, branches once on the selected part and on null handling, and
 * fills the result buffer until count is reached or the operation is cancelled. GetProperties and
 * Deserialize form a round trip that writes the part as "partParam: Name" and reads it back with
 * the static regex.
 */
using SmartAssembly.Attributes;
using System;
using System.CodeDom.Compiler;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Text.RegularExpressions;

#region ## Module: Operations.DateTimePart.cs

namespace C1.DataEngine
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal partial class DateTimePart : UnaryOperation
    {
        #region DateTime deconstructing

        /// <summary>
        /// Divides the ticks down to whole milliseconds and keeps the remainder by 1000, so
        /// sub-millisecond ticks are dropped and only the position within the current second
        /// remains. For example, a value 7 seconds and 245 milliseconds past a minute boundary
        /// gives a millisecond count ending in ...7245, and % 1000 leaves 245. No lookup table is
        /// involved, so any tick value is accepted. A negative value yields zero or a negative
        /// result, because the C# remainder takes the sign of the dividend.
        /// </summary>
        public static int GetMillisecond(long ticks)
        {
            return ((int)(ticks / TicksPerMillisecond % 1000));
        }

        /// <summary>
        /// Uses the same division-then-remainder scheme as GetMillisecond, with seconds and a
        /// modulus of 60. For example, 3,725 whole seconds since tick zero (1 hour, 2 minutes and 5
        /// seconds) gives 3725 % 60 = 5. The result is 0..59 for any non-negative input.
        /// </summary>
        public static int GetSecond(long ticks)
        {
            return (int)(ticks / TicksPerSecond % 60);
        }

        /// <summary>
        /// Counts whole minutes since tick zero and keeps the remainder by 60. For example, 25
        /// hours and 5 minutes is 1,505 minutes, and 1505 % 60 = 5, so the carried hours and days
        /// do not affect the result.
        /// </summary>
        public static int GetMinute(long ticks)
        {
            return (int)(ticks / TicksPerMinute % 60);
        }

        /// <summary>
        /// Counts whole hours since tick zero and keeps the remainder by 24. For example, 2 days
        /// and 5 hours is 53 hours, and 53 % 24 = 5. Like the other time getters it reads no table,
        /// so it also works for values past the range the year tables cover.
        /// </summary>
        public static int GetHour(long ticks)
        {
            return (int)(ticks / TicksPerHour % 24);
        }

        /// <summary>
        /// Counts whole days since tick zero, adds one and takes the remainder by 7. Day zero, 1
        /// January of year 1, is a Monday and maps to 1, and day 6 maps to (6 + 1) % 7 = 0. The
        /// results therefore follow System.DayOfWeek numbering, with Sunday as 0 and Saturday as 6.
        /// </summary>
        public static int GetDayOfWeek(long ticks)
        {
            return (int)((ticks / TicksPerDay + 1) % 7);
        }

        /// <summary>
        /// Looks up the year first, then counts whole days since that year's first tick and adds
        /// one so the count is one-based. For example, any tick on 1 February is 31 days past the
        /// year start and gives 32. The last day of a year gives 365, or 366 in a leap year.
        /// </summary>
        public static int GetDayOfYear(long ticks)
        {
            int year = GetYear(ticks);
            // startYearTicks is zero-based, so year y is stored at index y - 1.
            return (int)((ticks - startYearTicks[year - 1]) / TicksPerDay + 1);
        }

        /// <summary>
        /// Removes the year start and then the month start from the ticks, so what remains is the
        /// time since the first of the month; dividing by a day and adding one gives 1..31. The
        /// month offset comes from the leap or the common table, chosen by the year. For example,
        /// 15 March 10:00 in a leap year is 74 days and 10 hours into the year; removing
        /// startMonthTicksLeap[2] (60 days) leaves 14 days, which gives 15. GetMonth does its own
        /// year lookup, so each call finds the year twice.
        /// </summary>
        public static int GetDay(long ticks)
        {
            // Year and month are turned into zero-based indexes once here, while the other getters
            // subtract one at each array access instead.
            int year = GetYear(ticks) - 1;
            int month = GetMonth(ticks) - 1;
            ticks -= startYearTicks[year];
            // The leap table differs from the common one only from March on, so the choice matters
            // only for dates after February.
            ticks -= isLeapYear[year] ? startMonthTicksLeap[month]
                                           : startMonthTicks[month];
            return (int)(ticks / TicksPerDay + 1);
        }

        /// <summary>
        /// Finds the month in two steps. The offset within the year is turned into an interval
        /// index, and the two interval tables give the month at that interval's first tick and at
        /// its last tick. The end month is returned once the offset has reached that month's first
        /// tick; otherwise the start month is returned. Choosing between two values like this is
        /// correct only while each interval contains at most one month start.
        /// </summary>
        public static int GetMonth(long ticks)
        {
            var year = GetYear(ticks);
            // Working on the offset within the year lets one pair of tables serve every year, with
            // only the leap/common distinction left to handle.
            ticks -= startYearTicks[year - 1];
            // On a non-negative value, >> 44 is integer division by 2^44 = 17,592,186,044,416
            // ticks. With DateTime's 100 ns ticks that is a little over 20 days, which is shorter
            // than any month.
            var interval = ticks >> 44;
            long[] ticksArr;
            int[] fromInterval, toInterval;
            // The leap tables were filled from year 4 and include 29 February, so in a leap year
            // every month boundary from March on falls one day later.
            if (isLeapYear[year - 1])
            {
                ticksArr = startMonthTicksLeap;
                fromInterval = intervalMonth1Leap;
                toInterval = intervalMonth2Leap;
            }
            else
            {
                ticksArr = startMonthTicks;
                fromInterval = intervalMonth1;
                toInterval = intervalMonth2;
            }
            // toInterval[interval] - 1 turns the end month into a zero-based offset index. For
            // example, in a common year an offset of 40 days gives interval 1, which spans roughly
            // days 20 to 40. If that interval runs from January into February, the test compares
            // against startMonthTicks[1] (31 days); 40 days is not below that, so February is
            // returned.
            return ticks < ticksArr[toInterval[interval] - 1]
                      ? fromInterval[interval]
                      : toInterval[interval];
        }

        /// <summary>
        /// Uses the same two-value lookup as GetMonth, but on absolute ticks. intervalYear1 and
        /// intervalYear2 hold the year at the first tick and at the last tick of each interval, and
        /// the later year is returned once ticks reach that year's first tick. For example, when an
        /// interval holds the boundary between years 1 and 2, a tick on 2 January of year 2 lies
        /// 366 days in, which is not below startYearTicks[1] (365 days), so the result is 2.
        /// </summary>
        public static int GetYear(long ticks)
        {
            // >> 47 divides a non-negative value by 2^47 ticks, about 163 days of DateTime ticks.
            // A negative tick value gives a negative index, and the array access then throws
            // IndexOutOfRangeException.
            var interval = ticks >> 47;
            // intervalYear2[interval] - 1 is the zero-based startYearTicks slot of the interval's
            // end year. If the interval does not cross a year boundary, both years are equal and
            // either branch returns the same value.
            return ticks < startYearTicks[intervalYear2[interval] - 1]
                       ? intervalYear1[interval]
                       : intervalYear2[interval];
        }

        /// <summary>
        /// Breaks the value into year, month and day using the getters, moves the month count,
        /// clamps the day to the target month's length and rebuilds the date with DateToTicks. The
        /// original time of day is then added back. For example, 31 January 10:30 plus one month
        /// becomes 28 or 29 February at 10:30. A target year outside 1..9999 makes
        /// DateTime.DaysInMonth throw ArgumentOutOfRangeException.
        /// </summary>
        public static long AddMonths(long ticks, int months)
        {
            int year = GetYear(ticks);
            int month = GetMonth(ticks);
            int day = GetDay(ticks);
            // Holds the zero-based target month counted from January of the current year; it goes
            // negative when months reaches back past January.
            var monthsPlusOne = month - 1 + months;
            // C# integer division and remainder truncate toward zero, so negative totals need
            // their own formulas to borrow whole years.
            if (monthsPlusOne >= 0)
            {
                // For example, March (index 2) plus 11 months gives 13, which is month 13 % 12 + 1
                // = 2 of the next year.
                month = monthsPlusOne % 12 + 1;
                year += (monthsPlusOne / 12);
            }
            else
            {
                // For example, January minus one month gives -1: month = 12 + 0 % 12 = 12 and year
                // += -12 / 12 = -1. January minus 12 months gives -12: month = 12 + (-11 % 12) = 1
                // and year += -23 / 12 = -1.
                month = 12 + (monthsPlusOne + 1) % 12;
                year += (monthsPlusOne - 11) / 12;
            }
            // The day is clamped to the target month's length, so days 29 to 31 collapse onto the
            // last valid day when the target month is shorter.
            int days = DateTime.DaysInMonth(year, month);
            if (day > days)
                day = days;
            // ticks % TicksPerDay is the time within the day for non-negative ticks. Adding it to
            // the rebuilt midnight keeps hours, minutes and sub-second ticks unchanged.
            return DateToTicks(year, month, day) + ticks % TicksPerDay;
        }

        /// <summary>
        /// Adds the year's first tick, the month's offset within the year (from the leap or common
        /// table, chosen by the year) and the day's offset within the month. Nothing is validated.
        /// A year or month outside the table range throws IndexOutOfRangeException. A day past the
        /// month's end, up to 31, rolls into the next month, so 31 April gives 1 May.
        /// </summary>
        internal static long DateToTicks(int year, int month, int day)
        {
            int yearIndex = year - 1;
            int monthIndex = month - 1;
            int dayIndex = day - 1;
            // The three parts are independent table reads, so the result costs three array lookups
            // and no calendar arithmetic.
            return startYearTicks[yearIndex]
                   + (isLeapYear[yearIndex] ? startMonthTicksLeap[monthIndex] : startMonthTicks[monthIndex])
                   + startDayTicks[dayIndex];
        }

        #endregion

        #region initialization

        /// <summary>
        /// Builds every table the getters read, in five passes: year-interval endpoints,
        /// month-interval endpoints for a common year, the same for a leap year, year starts with
        /// leap flags, and month and day offsets. Every value comes from System.DateTime
        /// arithmetic, so the getters agree with DateTime as long as each interval holds at most
        /// one boundary. The static constructor runs once, before the first use of the type.
        /// </summary>
        static DateTimePart()
        {
            // Accepts an optional prefix ending in a comma and a space, then "partParam: "
            // followed by one of nine part names at the very end of the string. This is the shape
            // GetProperties writes, and group 2 captures the name.
            regex = new Regex(@"(.*,\s)?partParam:\s(Year|Month|Day|DayOfYear|DayOfWeek|Hour|Minute|Second|Millisecond)$");
            DaysToMonth365 = new int[13] { 0, 31, 59, 90, 120, 151, 181, 212, 243, 273, 304, 334, 365 };
            DaysToMonth366 = new int[13] { 0, 31, 60, 91, 121, 152, 182, 213, 244, 274, 305, 335, 366 };
            intervalYear1 = new int[Intervals];
            intervalYear2 = new int[Intervals];
            intervalMonth1 = new int[IntervalsMonth];
            intervalMonth2 = new int[IntervalsMonth];
            intervalMonth1Leap = new int[IntervalsMonth];
            intervalMonth2Leap = new int[IntervalsMonth];
            isLeapYear = new bool[YearNumber];
            startYearTicks = new long[YearNumber];
            startMonthTicks = new long[12];
            startMonthTicksLeap = new long[12];
            startDayTicks = new long[31];
            // Walks forward one interval at a time from the first representable date and records
            // the year at each interval's first tick and at its last tick.
            var dt = new DateTime(1, 1, 1);
            for (int i = 0; i < Intervals; i++)
            {
                // Index 22420 is treated as the final interval and is closed at DateTime.MaxValue
                // instead of being advanced. AddTicks throws ArgumentOutOfRangeException when the
                // result would pass MaxValue.
                bool isLast = i == 22420;
                intervalYear1[i] = dt.Year;
                // Adding the interval length and stepping back one tick lands on the interval's
                // last tick, so intervalYear2 records the year of the final instant the interval
                // contains.
                dt = isLast? DateTime.MaxValue : dt.AddTicks(IntervalLen).AddTicks(-1);
                intervalYear2[i] = dt.Year;
                // Moves the single tick forward to the next interval's first tick. This is skipped
                // after the final interval, where dt already sits at MaxValue.
                if (!isLast) dt = dt.AddTicks(1);
            }
            // Repeats the walk with month-length intervals through year 1, a common year, so these
            // endpoints describe months in any non-leap year as offsets from 1 January.
            dt = new DateTime(1, 1, 1);
            for (int i = 0; i < IntervalsMonth; i++)
            {
                // Index 17 is handled as the final month interval. Its end month is read from
                // DateTime.MaxValue, which falls in December.
                bool isLast = i == 17;
                intervalMonth1[i] = dt.Month;
                dt = isLast ? DateTime.MaxValue : dt.AddTicks(IntervalMonthLen).AddTicks(-1);
                intervalMonth2[i] = dt.Month;
                if (!isLast) dt = dt.AddTicks(1);
            }
            // Year 4 is the first leap year, so this pass records month boundaries shifted by 29
            // February. GetMonth switches to these tables whenever isLeapYear marks the year.
            dt = new DateTime(4, 1, 1);
            for (int i = 0; i < IntervalsMonth; i++)
            {
                bool isLast = i == 17;
                intervalMonth1Leap[i] = dt.Month;
                dt = isLast ? DateTime.MaxValue : dt.AddTicks(IntervalMonthLen).AddTicks(-1);
                intervalMonth2Leap[i] = dt.Month;
                if (!isLast) dt = dt.AddTicks(1);
            }
            // Records the first tick of each year from year 1 upward, indexed by year minus one.
            dt = new DateTime(1, 1, 1);
            for (int year = 0; year < YearNumber; year++)
            {
                startYearTicks[year] = dt.Ticks;
                // Advancing stops once index 9998 (year 9999) is reached, because AddYears into
                // year 10000 would throw. Any later slots repeat that year's start.
                if (year < 9998) dt = dt.AddYears(1);
                // DateTime.IsLeapYear takes the calendar year, hence year + 1. GetMonth, GetDay
                // and DateToTicks pick the leap tables using this flag.
                isLeapYear[year] = DateTime.IsLeapYear(year + 1);
            }
            // Month starts are measured from 1 January of year 1, a common year, so they are
            // offsets within any common year.
            dt = new DateTime(1, 1, 1);
            for (int month = 0; month < 12; month++)
            {
                startMonthTicks[month] = dt.Ticks;
                startMonthTicksLeap[month] = dt.Ticks;
                // From March (index 2) on, a leap year's months start one day later because of 29
                // February. January and February offsets are the same in both tables.
                if (month > 1) startMonthTicksLeap[month] += TicksPerDay;
                dt = dt.AddMonths(1);
            }
            // Each entry is the offset of a day's first tick from the first of the month. The 31
            // entries cover the longest month, and DateToTicks indexes them by day minus one.
            for (int day = 0; day < startDayTicks.Length; day++)
                startDayTicks[day] = day * TicksPerDay;
        }

        internal static void Check()
        {
            for (int year = 1; year <= YearNumber; year++)
            {
                for (int month = 1; month <= 12; month++)
                {
                    if (year == YearNumber && month == 12) break;
                    var dt1 = new DateTime(year, month, 1);
                    var dt2 = new DateTime(year, month, 1);
                    dt2 = dt2.AddMonths(1).AddTicks(-1);

                    int y1 = DateTimePart.GetYear(dt1.Ticks);
                    int y2 = DateTimePart.GetYear(dt2.Ticks);
                    int m1 = DateTimePart.GetMonth(dt1.Ticks);
                    int m2 = DateTimePart.GetMonth(dt2.Ticks);
                    int d1 = DateTimePart.GetDayOfYear(dt1.Ticks);
                    int d2 = DateTimePart.GetDayOfYear(dt2.Ticks);
                    int x1 = DateTimePart.GetDay(dt1.Ticks);
                    int x2 = DateTimePart.GetDay(dt2.Ticks);
                }
            }
        }

        /// <summary>
        /// Binds the source column and the result column name through the base class and fixes
        /// which component Op extracts. _part is tested on every Op call to pick a branch.
        /// </summary>
        public DateTimePart(ColumnImpl column, string resultColumn, DateTimeParts part)
            : base(column, resultColumn)
        {
            _name = "DateTimePart";
            _part = part;
        }

        /// <summary>
        /// Sets only the name and the component; this constructor binds no columns.
        /// </summary>
        public DateTimePart(DateTimeParts part)
        {
            _name = "DateTimePart";
            _part = part;
        }

        static Regex regex;

        /// <summary>
        /// Reports long whatever the component. The result buffers the Op overloads fill can still
        /// be any of their nine element types.
        /// </summary>
        public override Type GetResultDisplayType()
        {
            return typeof(long);
        }

        /// <summary>
        /// Appends "partParam: &lt;part&gt;" to the base properties, separated by ", " when the
        /// base string is non-empty. For example, a base of "a" with part Month gives "a,
        /// partParam: Month", and an empty or null base gives "partParam: Month". Deserialize's
        /// regex reads the part name back from this trailing entry.
        /// </summary>
        public override string GetProperties()
        {
            string s = base.GetProperties();
            // A null base string is turned into an empty one so nothing appears before the key.
            if (!string.IsNullOrEmpty(s))
                s = s + ", ";
            else
                s = "";
            return string.Format("{0}partParam: {1}", s, _part);
        }

        /// <summary>
        /// Rebuilds an operation from stored column metadata. It matches OperationProperties
        /// against the regex, converts the captured name to a DateTimeParts value, resolves the
        /// first operation column by full name and uses the described column's full name as the
        /// result column. Returns null when the text does not end in a recognised partParam entry.
        /// </summary>
        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            // The regex is anchored with $, so the part entry must be the last item in the
            // properties string.
            var m = regex.Match(info.OperationProperties);
            DateTimePart op = null;
            // The pattern has two capture groups, so a match always reports three groups; the test
            // on group 2 makes sure the name was captured.
            if (m.Success && m.Groups.Count == 3 && m.Groups[2].Success)
            {
                // Enum.Parse is case-sensitive here and throws ArgumentException for unknown
                // names. The regex admits only the nine names that appear as DateTimeParts members
                // in this file, so any match parses.
                DateTimeParts part = (DateTimeParts)Enum.Parse(typeof(DateTimeParts), m.Groups[2].Value);
                // Only OperationColumns[0] is read, since the operation has a single source
                // column.
                op = new DateTimePart(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, part);
            }
            return op;
        }

        #endregion

        #region Op

#region long - long 
        /// <summary>
        /// Fills res[0..count) with the chosen component of each tick in values. The part test runs
        /// once per call, outside the loops, so each loop body is one getter call. The loop
        /// condition rechecks _cancelled before every element, so a cancellation leaves the rest of
        /// res as it was. Both buffers must hold at least count elements.
        /// </summary>
        internal override unsafe void Op(long* values, long* res, long count)
        {
            // Each branch has a null-aware loop and a plain loop; the branch is chosen once per
            // call, so the plain loop pays no comparison per element.
            if (_part == DateTimeParts.Year)
            {
                // With nulls allowed, an input equal to the source column's null sentinel produces
                // the result column's sentinel instead of a decoded value.
                if (_allowNull)
                {
                    // Both sentinels are read once, before the loop, so the per-element work is
                    // one comparison and at most one getter call.
                    long nullValue1 = _columns[0].NullValue.longValue;
                    long nullValue2 = _resultColumn.NullValue.longValue;
                    // The decoded year is an int and widens to long without change.
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetYear(*(long*)(values + i));
                }
                else
                {
                    // Without the null check, every value, including one that equals the sentinel,
                    // goes through GetYear. A value outside the year tables' range throws
                    // IndexOutOfRangeException from the lookup.
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = GetYear(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Month)
            {
                // GetMonth returns 1..12. For example, any tick in mid-July decodes to 7 whichever
                // year it lies in.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    long nullValue2 = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetMonth(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = GetMonth(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Day)
            {
                // GetDay runs three table reads plus GetMonth's own year lookup, making it the
                // most expensive of the calendar branches per element.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    long nullValue2 = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetDay(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = GetDay(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                // The result counts from 1 on 1 January; for example, 31 December of a leap year
                // yields 366.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    long nullValue2 = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetDayOfYear(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = GetDayOfYear(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                // For example, a tick on day 7 after tick zero gives (7 + 1) % 7 = 1, a Monday,
                // like day zero.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    long nullValue2 = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetDayOfWeek(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = GetDayOfWeek(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Hour)
            {
                // The time-of-day branches read no tables, so any non-negative long, even one past
                // the year tables' range, yields a value in range (0..23 here).
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    long nullValue2 = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetHour(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = GetHour(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Minute)
            {
                // For example, 1,505 whole minutes since tick zero decodes to minute 5.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    long nullValue2 = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetMinute(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = GetMinute(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Second)
            {
                // The second is computed independently of the minute; 3,725 whole seconds decodes
                // to 5.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    long nullValue2 = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetSecond(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = GetSecond(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                // Sub-millisecond ticks are truncated, so a tick 999.9 milliseconds into a second
                // yields 999.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    long nullValue2 = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetMillisecond(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = GetMillisecond(*(long*)(values + i));
                }
            }
        }
        #endregion
#region long - int 
        /// <summary>
        /// Same dispatch as the long-result overload, but the results are written as int. Every
        /// getter already returns int, so nothing is cast or changed, and the result sentinel is
        /// read as intValue.
        /// </summary>
        internal override unsafe void Op(long* values, int* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                // Year stays within 1..9999 because the year tables hold DateTime years, so it
                // always fits in int.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    int nullValue2 = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetYear(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = GetYear(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    int nullValue2 = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetMonth(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = GetMonth(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    int nullValue2 = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetDay(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = GetDay(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                // DayOfYear ranges over 1..366 and is stored unchanged.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    int nullValue2 = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetDayOfYear(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = GetDayOfYear(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                // DayOfWeek values 0..6 are stored as int and follow System.DayOfWeek numbering,
                // so they can be cast to that enum.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    int nullValue2 = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetDayOfWeek(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = GetDayOfWeek(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    int nullValue2 = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetHour(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = GetHour(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    int nullValue2 = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetMinute(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = GetMinute(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    int nullValue2 = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetSecond(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = GetSecond(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                // Millisecond results lie in 0..999 for non-negative input.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    int nullValue2 = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetMillisecond(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = GetMillisecond(*(long*)(values + i));
                }
            }
        }
        #endregion
#region long - short 
        /// <summary>
        /// Writes 16-bit results with an explicit (short) cast. Year peaks at 9999 and every other
        /// component is smaller, so each decoded value fits below short's 32,767 limit and the cast
        /// never alters it.
        /// </summary>
        internal override unsafe void Op(long* values, short* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                // The result sentinel is read as shortValue, while the source sentinel is still
                // compared as a long tick.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    short nullValue2 = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (short)GetYear(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = (short)GetYear(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    short nullValue2 = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (short)GetMonth(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = (short)GetMonth(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    short nullValue2 = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (short)GetDay(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = (short)GetDay(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                // DayOfYear (at most 366) fits comfortably in a short.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    short nullValue2 = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (short)GetDayOfYear(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = (short)GetDayOfYear(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    short nullValue2 = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (short)GetDayOfWeek(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = (short)GetDayOfWeek(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    short nullValue2 = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (short)GetHour(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = (short)GetHour(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    short nullValue2 = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (short)GetMinute(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = (short)GetMinute(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    short nullValue2 = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (short)GetSecond(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = (short)GetSecond(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    short nullValue2 = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (short)GetMillisecond(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = (short)GetMillisecond(*(long*)(values + i));
                }
            }
        }
        #endregion
#region long - sbyte 
        /// <summary>
        /// Writes 8-bit signed results. Month, Day, DayOfWeek, Hour, Minute and Second fit in
        /// −128..127, but Year, DayOfYear above 127 and Millisecond above 127 do not. With C#'s
        /// default unchecked conversion the (sbyte) cast keeps only the low 8 bits, so those values
        /// wrap.
        /// </summary>
        internal override unsafe void Op(long* values, sbyte* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                // For example, year 2024 is 0x7E8; its low byte 0xE8 is stored as -24.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (sbyte)GetYear(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = (sbyte)GetYear(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Month)
            {
                // Months 1..12 are stored unchanged.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (sbyte)GetMonth(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = (sbyte)GetMonth(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (sbyte)GetDay(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = (sbyte)GetDay(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                // For example, day of year 200 (0xC8) is stored as -56, and day 127 is the last
                // one kept unchanged.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (sbyte)GetDayOfYear(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = (sbyte)GetDayOfYear(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                // DayOfWeek 0..6 fits in sbyte unchanged.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (sbyte)GetDayOfWeek(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = (sbyte)GetDayOfWeek(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Hour)
            {
                // Hours 0..23 are stored unchanged.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (sbyte)GetHour(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = (sbyte)GetHour(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (sbyte)GetMinute(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = (sbyte)GetMinute(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (sbyte)GetSecond(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = (sbyte)GetSecond(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                // For example, 999 milliseconds (0x3E7) keeps the low byte 0xE7 and is stored as
                // -25.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (sbyte)GetMillisecond(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = (sbyte)GetMillisecond(*(long*)(values + i));
                }
            }
        }
        #endregion
#region long - byte 
        /// <summary>
        /// Writes unsigned 8-bit results through an explicit (byte) cast. Components up to 255 are
        /// kept; under the default unchecked conversion larger values keep their low 8 bits.
        /// </summary>
        internal override unsafe void Op(long* values, byte* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                // For example, year 2024 is stored as 2024 - 7 * 256 = 232.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    byte nullValue2 = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (byte)GetYear(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = (byte)GetYear(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Month)
            {
                // Month, Day, DayOfWeek, Hour, Minute and Second always fit in 0..255 and are
                // stored unchanged.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    byte nullValue2 = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (byte)GetMonth(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = (byte)GetMonth(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    byte nullValue2 = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (byte)GetDay(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = (byte)GetDay(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                // Days of year 256..366 wrap; for example, 300 is stored as 44.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    byte nullValue2 = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (byte)GetDayOfYear(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = (byte)GetDayOfYear(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    byte nullValue2 = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (byte)GetDayOfWeek(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = (byte)GetDayOfWeek(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    byte nullValue2 = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (byte)GetHour(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = (byte)GetHour(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    byte nullValue2 = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (byte)GetMinute(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = (byte)GetMinute(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    byte nullValue2 = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (byte)GetSecond(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = (byte)GetSecond(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                // For example, 999 milliseconds is stored as 231, and 256 milliseconds as 0.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    byte nullValue2 = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (byte)GetMillisecond(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = (byte)GetMillisecond(*(long*)(values + i));
                }
            }
        }
        #endregion
#region long - char 
        /// <summary>
        /// Writes each component as a UTF-16 code unit. char holds 0..65535, so every component
        /// fits and the char's numeric value equals the component.
        /// </summary>
        internal override unsafe void Op(long* values, char* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    char nullValue2 = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (char)GetYear(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = (char)GetYear(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Month)
            {
                // Month 7 is stored as code unit 7, a control character, not as the digit '7'.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    char nullValue2 = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (char)GetMonth(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = (char)GetMonth(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    char nullValue2 = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (char)GetDay(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = (char)GetDay(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    char nullValue2 = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (char)GetDayOfYear(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = (char)GetDayOfYear(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                // DayOfWeek becomes code units 0..6, so converting the char back to int recovers
                // the weekday number.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    char nullValue2 = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (char)GetDayOfWeek(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = (char)GetDayOfWeek(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    char nullValue2 = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (char)GetHour(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = (char)GetHour(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    char nullValue2 = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (char)GetMinute(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = (char)GetMinute(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    char nullValue2 = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (char)GetSecond(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = (char)GetSecond(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                // Milliseconds become code units 0..999 and are kept unchanged.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    char nullValue2 = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : (char)GetMillisecond(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = (char)GetMillisecond(*(long*)(values + i));
                }
            }
        }
        #endregion
#region long - double 
        /// <summary>
        /// Writes double results through the implicit int-to-double conversion, which is exact for
        /// every component, so each stored value is a whole number. The result sentinel is read as
        /// doubleValue.
        /// </summary>
        internal override unsafe void Op(long* values, double* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                // For example, year 2024 is stored as 2024.0.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    double nullValue2 = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetYear(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = GetYear(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    double nullValue2 = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetMonth(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = GetMonth(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    double nullValue2 = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetDay(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = GetDay(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                // DayOfYear 1..366 converts exactly.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    double nullValue2 = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetDayOfYear(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = GetDayOfYear(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    double nullValue2 = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetDayOfWeek(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = GetDayOfWeek(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    double nullValue2 = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetHour(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = GetHour(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    double nullValue2 = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetMinute(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = GetMinute(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    double nullValue2 = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetSecond(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = GetSecond(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                // Milliseconds stay whole numbers; the fraction of a millisecond is dropped in
                // GetMillisecond before conversion.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    double nullValue2 = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetMillisecond(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = GetMillisecond(*(long*)(values + i));
                }
            }
        }
        #endregion
#region long - float 
        /// <summary>
        /// Writes float results. float represents integers exactly up to 2^24 (16,777,216), and the
        /// largest component, a year of at most 9999, is far below that, so the implicit conversion
        /// is exact.
        /// </summary>
        internal override unsafe void Op(long* values, float* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                // The result sentinel is read as floatValue and written as is for null inputs.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    float nullValue2 = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetYear(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = GetYear(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    float nullValue2 = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetMonth(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = GetMonth(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    float nullValue2 = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetDay(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = GetDay(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    float nullValue2 = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetDayOfYear(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = GetDayOfYear(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    float nullValue2 = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetDayOfWeek(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = GetDayOfWeek(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Hour)
            {
                // Hours 0..23 become 0.0f..23.0f exactly.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    float nullValue2 = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetHour(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = GetHour(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    float nullValue2 = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetMinute(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = GetMinute(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    float nullValue2 = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetSecond(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = GetSecond(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    float nullValue2 = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetMillisecond(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = GetMillisecond(*(long*)(values + i));
                }
            }
        }
        #endregion
#region long - decimal 
        /// <summary>
        /// Writes decimal results through the implicit, exact int-to-decimal conversion. Each
        /// element is 16 bytes, and res + i advances by that size.
        /// </summary>
        internal override unsafe void Op(long* values, decimal* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                // For example, year 2024 is stored as 2024 with scale zero.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetYear(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = GetYear(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetMonth(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = GetMonth(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetDay(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = GetDay(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetDayOfYear(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = GetDayOfYear(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                // Weekday numbers 0..6 are stored exactly.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetDayOfWeek(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = GetDayOfWeek(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetHour(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = GetHour(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetMinute(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = GetMinute(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetSecond(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = GetSecond(*(long*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                // Milliseconds 0..999 are stored exactly as whole decimals.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = nullValue1 == *(long*)(values + i) ? nullValue2 : GetMillisecond(*(long*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = GetMillisecond(*(long*)(values + i));
                }
            }
        }
        #endregion
#region int - long 
        /// <summary>
        /// Each int input is widened to long and read as a DateTime tick count. int.MaxValue ticks
        /// is about 214.7 seconds, so any non-negative int names an instant within the first four
        /// minutes after DateTime.MinValue. A negative int gives negative ticks: the time fields
        /// then come out zero or negative, and the table lookups used by Year, Month, Day and
        /// DayOfYear index out of range.
        /// </summary>
        internal override unsafe void Op(int* values, long* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                // The source sentinel is read as longValue and compared with the int element
                // widened to long. A sentinel outside int's range matches no element, so every
                // element is decoded.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    long nullValue2 = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetYear(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = GetYear(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    long nullValue2 = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetMonth(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = GetMonth(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    long nullValue2 = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetDay(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = GetDay(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    long nullValue2 = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetDayOfYear(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = GetDayOfYear(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                // Non-negative int inputs all fall on day zero, so (0 + 1) % 7 gives 1 for each of
                // them.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    long nullValue2 = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetDayOfWeek(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = GetDayOfWeek(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Hour)
            {
                // An hour is 36,000,000,000 ticks, which is more than int.MaxValue, so this branch
                // yields 0 for every non-negative int input.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    long nullValue2 = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetHour(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = GetHour(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Minute)
            {
                // For example, 1,500,000,000 ticks is 150 seconds, which gives minute 2; with int
                // input the minute never exceeds 3.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    long nullValue2 = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetMinute(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = GetMinute(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Second)
            {
                // The same 1,500,000,000 ticks gives 150 % 60 = 30 seconds.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    long nullValue2 = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetSecond(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = GetSecond(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                // For example, 5,000,000 ticks is 0.5 seconds, which gives 500 milliseconds.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    long nullValue2 = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetMillisecond(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(long*)(res + i) = GetMillisecond(*(int*)(values + i));
                }
            }
        }
        #endregion
#region int - int 
        /// <summary>
        /// Same dispatch with int on both sides; the getters' int results are stored without
        /// conversion, and the result sentinel is read as intValue.
        /// </summary>
        internal override unsafe void Op(int* values, int* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                // Year values stay in the tables' 1..9999 range.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    int nullValue2 = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetYear(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = GetYear(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    int nullValue2 = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetMonth(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = GetMonth(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    int nullValue2 = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetDay(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = GetDay(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    int nullValue2 = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetDayOfYear(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = GetDayOfYear(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    int nullValue2 = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetDayOfWeek(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = GetDayOfWeek(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Hour)
            {
                // As with long results, hours are 0 for non-negative int inputs because they lie
                // within the first hour.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    int nullValue2 = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetHour(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = GetHour(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    int nullValue2 = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetMinute(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = GetMinute(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    int nullValue2 = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetSecond(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = GetSecond(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                // Milliseconds cycle through 0..999 as the tick count crosses each second.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    int nullValue2 = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetMillisecond(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(int*)(res + i) = GetMillisecond(*(int*)(values + i));
                }
            }
        }
        #endregion
#region int - short 
        /// <summary>
        /// Writes short results from int ticks. Every component fits below 32,767, so the explicit
        /// cast does not change any value.
        /// </summary>
        internal override unsafe void Op(int* values, short* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                // The result sentinel is read as shortValue; the source sentinel is compared as
                // long against the widened int element.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    short nullValue2 = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (short)GetYear(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = (short)GetYear(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    short nullValue2 = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (short)GetMonth(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = (short)GetMonth(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    short nullValue2 = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (short)GetDay(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = (short)GetDay(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    short nullValue2 = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (short)GetDayOfYear(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = (short)GetDayOfYear(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    short nullValue2 = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (short)GetDayOfWeek(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = (short)GetDayOfWeek(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    short nullValue2 = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (short)GetHour(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = (short)GetHour(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    short nullValue2 = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (short)GetMinute(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = (short)GetMinute(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    short nullValue2 = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (short)GetSecond(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = (short)GetSecond(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                // Milliseconds at most 999 fit in short unchanged.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    short nullValue2 = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (short)GetMillisecond(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(short*)(res + i) = (short)GetMillisecond(*(int*)(values + i));
                }
            }
        }
        #endregion
#region int - sbyte 
        /// <summary>
        /// Writes sbyte results from int ticks. The time fields other than Millisecond stay below
        /// 60 and fit, while milliseconds above 127 wrap under the default unchecked cast.
        /// </summary>
        internal override unsafe void Op(int* values, sbyte* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                // The (sbyte) cast keeps only the low 8 bits of the year.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (sbyte)GetYear(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = (sbyte)GetYear(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (sbyte)GetMonth(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = (sbyte)GetMonth(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (sbyte)GetDay(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = (sbyte)GetDay(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (sbyte)GetDayOfYear(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = (sbyte)GetDayOfYear(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                // Weekday numbers 0..6 fit unchanged.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (sbyte)GetDayOfWeek(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = (sbyte)GetDayOfWeek(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (sbyte)GetHour(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = (sbyte)GetHour(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (sbyte)GetMinute(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = (sbyte)GetMinute(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Second)
            {
                // Seconds 0..59 fit unchanged.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (sbyte)GetSecond(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = (sbyte)GetSecond(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                // For example, 500 milliseconds (0x1F4) keeps the low byte 0xF4 and is stored as
                // -12.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (sbyte)GetMillisecond(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(sbyte*)(res + i) = (sbyte)GetMillisecond(*(int*)(values + i));
                }
            }
        }
        #endregion
#region int - byte 
        /// <summary>
        /// Writes byte results from int ticks. Values up to 255 are kept and larger ones keep their
        /// low 8 bits.
        /// </summary>
        internal override unsafe void Op(int* values, byte* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                // The result sentinel is read as byteValue.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    byte nullValue2 = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (byte)GetYear(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = (byte)GetYear(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    byte nullValue2 = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (byte)GetMonth(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = (byte)GetMonth(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    byte nullValue2 = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (byte)GetDay(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = (byte)GetDay(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    byte nullValue2 = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (byte)GetDayOfYear(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = (byte)GetDayOfYear(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    byte nullValue2 = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (byte)GetDayOfWeek(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = (byte)GetDayOfWeek(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Hour)
            {
                // Hours of non-negative int inputs are 0 and fit unchanged.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    byte nullValue2 = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (byte)GetHour(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = (byte)GetHour(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    byte nullValue2 = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (byte)GetMinute(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = (byte)GetMinute(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    byte nullValue2 = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (byte)GetSecond(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = (byte)GetSecond(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                // For example, 300 milliseconds is stored as 300 - 256 = 44.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    byte nullValue2 = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (byte)GetMillisecond(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(byte*)(res + i) = (byte)GetMillisecond(*(int*)(values + i));
                }
            }
        }
        #endregion
#region int - char 
        /// <summary>
        /// Writes each component from int ticks as a UTF-16 code unit with the component's numeric
        /// value; all components fit in char's 0..65535 range.
        /// </summary>
        internal override unsafe void Op(int* values, char* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                // The result sentinel is read as charValue.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    char nullValue2 = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (char)GetYear(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = (char)GetYear(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    char nullValue2 = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (char)GetMonth(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = (char)GetMonth(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    char nullValue2 = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (char)GetDay(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = (char)GetDay(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    char nullValue2 = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (char)GetDayOfYear(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = (char)GetDayOfYear(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    char nullValue2 = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (char)GetDayOfWeek(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = (char)GetDayOfWeek(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    char nullValue2 = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (char)GetHour(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = (char)GetHour(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    char nullValue2 = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (char)GetMinute(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = (char)GetMinute(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    char nullValue2 = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (char)GetSecond(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = (char)GetSecond(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                // Milliseconds become code units 0..999, so they are numbers, not digit
                // characters.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    char nullValue2 = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : (char)GetMillisecond(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(char*)(res + i) = (char)GetMillisecond(*(int*)(values + i));
                }
            }
        }
        #endregion
#region int - double 
        /// <summary>
        /// Writes double results from int ticks; the int-to-double conversion is exact, so each
        /// stored value is a whole number.
        /// </summary>
        internal override unsafe void Op(int* values, double* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                // The source sentinel is compared as long, and the result sentinel is read as
                // doubleValue.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    double nullValue2 = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetYear(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = GetYear(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    double nullValue2 = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetMonth(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = GetMonth(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    double nullValue2 = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetDay(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = GetDay(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    double nullValue2 = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetDayOfYear(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = GetDayOfYear(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    double nullValue2 = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetDayOfWeek(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = GetDayOfWeek(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    double nullValue2 = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetHour(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = GetHour(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    double nullValue2 = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetMinute(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = GetMinute(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    double nullValue2 = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetSecond(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = GetSecond(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                // For example, 5,000,000 ticks is stored as 500.0.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    double nullValue2 = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetMillisecond(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(double*)(res + i) = GetMillisecond(*(int*)(values + i));
                }
            }
        }
        #endregion
#region int - float 
        /// <summary>
        /// Writes float results from int ticks. Every component is far below 2^24, so the
        /// conversion to float is exact.
        /// </summary>
        internal override unsafe void Op(int* values, float* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                // The result sentinel is read as floatValue.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    float nullValue2 = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetYear(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = GetYear(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    float nullValue2 = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetMonth(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = GetMonth(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    float nullValue2 = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetDay(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = GetDay(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    float nullValue2 = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetDayOfYear(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = GetDayOfYear(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    float nullValue2 = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetDayOfWeek(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = GetDayOfWeek(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    float nullValue2 = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetHour(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = GetHour(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    float nullValue2 = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetMinute(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = GetMinute(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    float nullValue2 = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetSecond(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = GetSecond(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                // Milliseconds 0..999 convert to float exactly.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    float nullValue2 = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetMillisecond(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(float*)(res + i) = GetMillisecond(*(int*)(values + i));
                }
            }
        }
        #endregion
#region int - decimal 
        /// <summary>
        /// Writes decimal results from int ticks through the exact implicit conversion; each
        /// 16-byte result slot is written in full.
        /// </summary>
        internal override unsafe void Op(int* values, decimal* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                // The result sentinel is read as decimalValue; the source sentinel is compared as
                // long against the widened int element.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetYear(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = GetYear(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetMonth(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = GetMonth(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetDay(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = GetDay(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetDayOfYear(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = GetDayOfYear(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetDayOfWeek(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = GetDayOfWeek(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetHour(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = GetHour(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetMinute(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = GetMinute(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetSecond(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = GetSecond(*(int*)(values + i));
                }
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                // Milliseconds are stored as whole decimals 0..999.
                if (_allowNull)
                {
                    long nullValue1 = _columns[0].NullValue.longValue;
                    decimal nullValue2 = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = nullValue1 == *(int*)(values + i) ? nullValue2 : GetMillisecond(*(int*)(values + i));
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(decimal*)(res + i) = GetMillisecond(*(int*)(values + i));
                }
            }
        }
        #endregion

        #endregion
    }
}

#endregion
