/*
 * Extracts calendar and clock fields (year, month, day, day of year, day of week, hour, minute,
 * second, millisecond) from DateTime tick counts held in raw column buffers, writing one result
 * per input element into a typed output buffer. The static constructor fills lookup tables once:
 * year starts, leap flags, month offsets within a year, and per-block year and month bounds. With
 * those tables, GetYear and GetMonth need only a shift, one comparison and a few array reads
 * instead of DateTime's calendar arithmetic. GetDay, GetDayOfYear and AddMonths build on those two
 * getters, and DateToTicks turns a year, month and day back into ticks with the same tables. Each
 * Op overload reads the part stored in _part, maps the input column's null marker to the result
 * column's null marker when _allowNull is set, and stops as soon as _cancelled is set.
 * GetProperties writes the part as text that Deserialize later matches with the static regex to
 * rebuild the operation.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Each instance holds one extraction part in _part, while every lookup table is static and
    /// shared by all instances once the static constructor has run; the static helpers such as
    /// AddMonths and DateToTicks can therefore be called without an instance.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    internal class DateTimePart : UnaryOperation
    {
        /// <summary>
        /// Whole milliseconds since tick zero, taken modulo 1000, give the millisecond inside the
        /// current second, 0 to 999. DateTime tick counts are never negative, so the truncating
        /// integer division acts as a floor and the remainder is never negative.
        /// </summary>
        public static int GetMillisecond(long ticks)
        {
            return (int)((ticks / TicksPerMillisecond) % 1000);
        }

        /// <summary>
        /// Whole seconds modulo 60 give the second of the minute, 0 to 59. Tick zero is a midnight
        /// and every day holds a whole number of seconds, so no calendar information is needed.
        /// </summary>
        public static int GetSecond(long ticks)
        {
            return (int)((ticks / TicksPerSecond) % 60);
        }

        /// <summary>
        /// Whole minutes modulo 60 give the minute of the hour, 0 to 59; the date portion of the
        /// tick count has no effect on the result.
        /// </summary>
        public static int GetMinute(long ticks)
        {
            return (int)((ticks / TicksPerMinute) % 60);
        }

        /// <summary>
        /// Whole hours modulo 24 give the hour of the day, 0 to 23. Example: a value 3 days, 5
        /// hours and 7 minutes past tick zero holds 77 whole hours, and 77 % 24 is 5.
        /// </summary>
        public static int GetHour(long ticks)
        {
            return (int)((ticks / TicksPerHour) % 24);
        }

        /// <summary>
        /// Counts whole days since tick zero, adds 1 and takes the remainder by 7, giving 0 to 6
        /// with 0 for Sunday, the same numbering as System.DayOfWeek. Day 0 is the first day of
        /// year 1, a Monday, so it maps to 1; day 5 maps to 6 (Saturday) and day 6 wraps to 0
        /// (Sunday).
        /// </summary>
        public static int GetDayOfWeek(long ticks)
        {
            return (int)((ticks / TicksPerDay + 1L) % 7L);
        }

        /// <summary>
        /// Finds the year through the block tables, subtracts the first tick of that year and turns
        /// the rest into whole days plus one, so a year's first day is 1 and its last is 365 or
        /// 366. Example: a value 40 days and 2 hours after its year's start gives 40 whole days, so
        /// day 41.
        /// </summary>
        public static int GetDayOfYear(long ticks)
        {
            int year = GetYear(ticks);
            return (int)((ticks - startYearTicks[year - 1]) / TicksPerDay + 1);
        }

        /// <summary>
        /// Day of month, 1 to 31, found by removing the start of the year and then the start of the
        /// month inside that year, leaving an offset within the month. GetYear is called here and
        /// again inside GetMonth, so the year lookup runs twice per value.
        /// </summary>
        public static int GetDay(long ticks)
        {
            // Both values become zero-based indexes into the per-year and per-month tables.
            int year = GetYear(ticks) - 1;
            int month = GetMonth(ticks) - 1;
            ticks -= startYearTicks[year];
            // The month start depends on whether the year is leap, because every month from March
            // on begins one day later in a leap year. Example: month index 2 starts 59 days into a
            // common year and 60 days into a leap year.
            ticks -= (isLeapYear[year]) ? startMonthTicksLeap[month] : startMonthTicks[month];
            return (int)(ticks / TicksPerDay + 1);
        }

        /// <summary>
        /// Returns the month, 1 to 12, from the tick offset inside the year. The offset is split
        /// into blocks of 2^44 ticks by the shift, and the month tables hold, for each block, the
        /// month at its first tick (inter1) and at its last tick (inter2). The tables only line up
        /// with this shift when the static constructor built them with the same block length.
        /// </summary>
        public static int GetMonth(long ticks)
        {
            int year = GetYear(ticks);
            ticks -= startYearTicks[year - 1];
            // Shifting the non-negative offset right by 44 divides it by 2^44, giving the block
            // index used for both interval tables.
            var interval = (ticks >> 44);
            long[] startMonthTicks;
            int[] inter1;
            int[] inter2;

            // Leap and common years need separate tables because the extra February day moves
            // every later month boundary by one day, which can shift a boundary into a different
            // block.
            if (isLeapYear[year - 1])
            {
                startMonthTicks = startMonthTicksLeap;
                inter1 = intervalMonth1Leap;
                inter2 = intervalMonth2Leap;
            }
            else
            {
                startMonthTicks = DateTimePart.startMonthTicks;
                inter1 = intervalMonth1;
                inter2 = intervalMonth2;
            }

            // The test works because each block is taken to cross at most one month boundary:
            // inter2 names the month at the block's end, and the offset either has reached that
            // month's first tick or still lies in inter1's month. When a block holds no boundary,
            // both tables give the same month and the branch taken does not matter.
            if (ticks >= startMonthTicks[inter2[interval] - 1])
                return inter2[interval];

            return inter1[interval];
        }

        /// <summary>
        /// Same two-candidate lookup as GetMonth, but on the absolute tick count with blocks of
        /// 2^47 ticks. intervalYear1 and intervalYear2 hold the year at the first and last tick of
        /// each block, and comparing the ticks with the start of the later year picks one. Correct
        /// results need every block to contain at most one new year.
        /// </summary>
        public static int GetYear(long ticks)
        {
            // The shift gives the block number directly because tick zero is the start of year 1,
            // the same point from which the static constructor laid out the blocks.
            var interval = ticks >> 47;
            // startYearTicks is indexed by year minus one, so this reads the first tick of the
            // later candidate year; ticks at or past it belong to that year.
            if (ticks >= startYearTicks[intervalYear2[interval] - 1])
                return intervalYear2[interval];
            return intervalYear1[interval];
        }

        /// <summary>
        /// Shifts a tick count by a signed number of months, keeping the time of day and clamping
        /// the day to the target month's length. The date is split with GetYear, GetMonth and
        /// GetDay, the month arithmetic runs on a zero-based month count, and DateToTicks rebuilds
        /// the date before the time of day is added back.
        /// </summary>
        public static long AddMonths(long ticks, int months)
        {
            int year = GetYear(ticks);
            int month = GetMonth(ticks);
            int day = GetDay(ticks);

            // num is the zero-based month after the shift, counted from the start of the current
            // year; it can be negative or 12 and above. Example: month 11 plus 3 months gives num
            // 13.
            int num = (month - 1) + months;
            // Non-negative counts split directly: num 13 gives month 13 % 12 + 1 = 2 and adds 13 /
            // 12 = 1 to the year.
            if (num >= 0)
            {
                month = (num % 12) + 1;
                year += num / 12;
            }
            else
            {
                // C# remainder and division truncate toward zero, so negative counts need these
                // offsets to act like floor operations. Example: month 3 minus 5 months gives num
                // -3; month = 12 + (-2 % 12) = 10 and year += -14 / 12 = -1, landing in month 10
                // of the previous year. num -1 gives month 12 and year -1; num -12 gives month 1
                // and year -1.
                month = 12 + ((num + 1) % 12);
                year += (num - 11) / 12;
            }

            // DateTime.DaysInMonth throws ArgumentOutOfRangeException when the new year lies
            // outside 1 to 9999, so shifts past either end of the calendar fail here instead of
            // producing a wrapped date.
            int days = DateTime.DaysInMonth(year, month);

            // Clamping keeps the day valid for DateToTicks, which does not check it against the
            // month length. Example: day 31 moved into a 30-day month becomes day 30, and moved
            // into a common-year February becomes day 28.
            if (day > days)
                day = days;

            long date = DateToTicks(year, month, day);

            // The remainder by one day of ticks is the input's time of day, so hours, minutes and
            // smaller units carry over unchanged; DateToTicks on its own always returns a
            // midnight.
            return date + (ticks % TicksPerDay);
        }

        /// <summary>
        /// Runs once before the type is first used and fills every static table the getters read.
        /// Each block table walks DateTime values forward one block length at a time, recording the
        /// field at the block's first tick and at its last tick, one tick before the next block;
        /// the final block ends at DateTime.MaxValue so the tables cover the whole representable
        /// range. Year starts, leap flags and month offsets are then taken from DateTime
        /// arithmetic, which keeps the fast getters in step with DateTime's own calendar.
        /// </summary>
        static DateTimePart()
        {
            // Accepts an optional prefix ending in a comma and a space, then 'partParam: ' and one
            // part name at the very end. The greedy prefix takes everything up to the last
            // comma-space, so group 2 is the final name, the one GetProperties appends.
            regex = new Regex("(.*,\\s)?partParam:\\s(Year|Month|Day|DayOfYear|DayOfWeek|Hour|Minute|Second|Millisecond)$");
            DaysToMonth365 = new[] {0, 31, 59, 90, 120, 151, 181, 212, 243, 273, 304, 334, 365};
            DaysToMonth366 = new[] {0, 31, 60, 91, 121, 152, 182, 213, 244, 274, 305, 335, 366};
            // Sized by the number of year blocks; entry i describes the ticks from i block lengths
            // up to the next block's first tick.
            intervalYear1 = new int[Intervals];
            intervalYear2 = new int[Intervals];
            // The month tables are indexed by the tick offset inside a year, not by absolute
            // ticks, and come as a common-year pair and a leap-year pair.
            intervalMonth1 = new int[IntervalsMonth];
            intervalMonth2 = new int[IntervalsMonth];
            intervalMonth1Leap = new int[IntervalsMonth];
            intervalMonth2Leap = new int[IntervalsMonth];
            // Indexed by year minus one, so YearNumber entries describe years 1 through
            // YearNumber.
            isLeapYear = new bool[YearNumber];
            startYearTicks = new long[YearNumber];
            // Month start offsets from the first tick of a year, with index 0 at offset zero; one
            // table for common years and one for leap years.
            startMonthTicks = new long[12];
            startMonthTicksLeap = new long[12];
            // Day offsets inside a month for days 1 to 31, index 0 holding zero; DateToTicks adds
            // one of these to a month start.
            startDayTicks = new long[31];

            DateTime dt = new DateTime(1, 1, 1);
            // Adding the block length and stepping back one tick lands on the block's last tick,
            // whose year goes into intervalYear2; adding the tick back moves to the next block's
            // first tick. On the last block the end is DateTime.MaxValue instead, so that entry
            // covers whatever ticks remain up to the end of the range and the loop never leaves
            // the DateTime range.
            for (int i = 0; i < Intervals; i++)
            {
                var max = i == Intervals - 1;
                intervalYear1[i] = dt.Year;
                dt = max ? DateTime.MaxValue : dt.AddTicks(IntervalLen).AddTicks(-1);
                intervalYear2[i] = dt.Year;
                // Skipped on the last block because dt is already MaxValue, where adding a tick
                // would throw.
                if (!max)
                    dt = dt.AddTicks(1);
            }

            // The common-year month tables are laid out from tick zero, so dt.Ticks equals the
            // offset inside year 1; year 1 is a common year, so these boundaries match the offsets
            // GetMonth computes for any common year.
            dt = new DateTime(1, 1, 1);
            for (int i = 0; i < IntervalsMonth; i++)
            {
                var max = i == IntervalsMonth - 1;
                intervalMonth1[i] = dt.Month;
                dt = max ? DateTime.MaxValue : dt.AddTicks(IntervalMonthLen).AddTicks(-1);
                intervalMonth2[i] = dt.Month;
                if (!max)
                    dt = dt.AddTicks(1);
            }

            // Year 4 is the first leap year, so walking from its first tick gives month boundaries
            // with February 29 included; GetMonth uses these tables for offsets inside every leap
            // year.
            dt = new DateTime(4, 1, 1);
            for (int i = 0; i < IntervalsMonth; i++)
            {
                var max = i == IntervalsMonth - 1;
                intervalMonth1Leap[i] = dt.Month;
                dt = max ? DateTime.MaxValue : dt.AddTicks(IntervalMonthLen).AddTicks(-1);
                intervalMonth2Leap[i] = dt.Month;
                if (!max)
                    dt = dt.AddTicks(1);
            }

            // Records the first tick of each year and whether it is leap; entry i describes year i
            // + 1.
            dt = new DateTime(1, 1, 1);
            for (int i = 0; i < YearNumber; i++)
            {
                startYearTicks[i] = (dt.Ticks);

                // The last AddYears is skipped because its value would never be stored, and
                // AddYears throws if the result would pass year 9999.
                if (i < YearNumber - 1)
                    dt = dt.AddYears(1);

                // DateTime.IsLeapYear takes the year number itself, hence i + 1 for the zero-based
                // entry.
                isLeapYear[i] = DateTime.IsLeapYear(i + 1);
            }

            // Month starts are measured inside year 1, a common year; the leap copy adds one day
            // from index 2 (March) onward. Example: index 1 (February) is 31 days in both tables,
            // while index 2 is 59 days in the common table and 60 in the leap one.
            dt = new DateTime(1, 1, 1);
            for (int i = 0; i < 12; i++)
            {
                startMonthTicks[i] = dt.Ticks;
                startMonthTicksLeap[i] = dt.Ticks;
                if (i > 1)
                    startMonthTicksLeap[i] += TicksPerDay;
                dt = dt.AddMonths(1);
            }

            // Entry i is i whole days, so day d of a month adds d - 1 days to the month's start.
            for (int i = 0; i < startDayTicks.Length; i++)
            {
                startDayTicks[i] = i * TicksPerDay;
            }
        }

        /// <summary>
        /// Builds the midnight tick count of a date as year start plus month offset (leap or
        /// common) plus day offset. The one-based arguments are used as indexes without checks, so
        /// out-of-table values throw IndexOutOfRangeException, and a day beyond the month's length
        /// lands in the next month. Example: year 4, month 3, day 2 gives the first tick of year 4
        /// plus 60 days plus 1 day.
        /// </summary>
        internal static long DateToTicks(int year, int month, int day)
        {
            int index1 = year - 1;
            int index2 = month - 1;
            int index3 = day - 1;

            return DateTimePart.startYearTicks[index1] + (isLeapYear[index1] ?
                DateTimePart.startMonthTicksLeap[index2] :
                DateTimePart.startMonthTicks[index2]) + startDayTicks[index3];
        }

        /// <summary>
        /// Walks each month of each table year and computes year, month, day of year and day of
        /// month at the first and last tick of the month; the results stay in locals and nothing is
        /// compared or returned.
        /// </summary>
        internal static void Check() // place for debug purposes
        {
            var year = YearNumber;
            for (int y = 1; y <= year; y++)
            {
                for (int m = 1; m <= 12; m++)
                {
                    // Skips the last month of the final year, since AddMonths(1) from there would
                    // pass the end of the DateTime range when the final year is 9999.
                    if (y == year && m == 12)
                        continue;
                    var dt = new DateTime(y, m, 1);
                    var dt2 = new DateTime(y, m, 1);
                    // Stepping one tick back from the next month's start gives the last tick of
                    // month m, so each month is probed at both of its edges.
                    dt2 = dt2.AddMonths(1).AddTicks(-1);

                    var year1 = GetYear(dt.Ticks);
                    var year2 = GetYear(dt2.Ticks);
                    var month1 = GetMonth(dt.Ticks);
                    var month2 = GetMonth(dt2.Ticks);
                    int day1 = GetDayOfYear(dt.Ticks);
                    int day2 = GetDayOfYear(dt2.Ticks);
                    int d21 = GetDay(dt.Ticks);
                    int d22 = GetDay(dt2.Ticks);

                }
            }
        }

        /// <summary>
        /// Rebuilds an operation from stored column metadata. The part name is read from
        /// OperationProperties with the static regex, the input column is resolved by the full name
        /// in the first OperationColumns entry, and the result column name is the info's own
        /// FullName. When the text holds no matching part, null is returned and no column lookup is
        /// made.
        /// </summary>
        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            var match = regex.Match(info.OperationProperties);
            DateTimePart r = null;
            // Group 2 holds the part name captured after 'partParam: '; the match must succeed
            // before any lookup happens.
            if (match.Success && match.Groups.Count == 3 && match.Groups[2].Success)
            {
                // Enum.Parse with a Type and a string is case-sensitive and returns object, hence
                // the cast; the regex lets through only the nine part names that Op handles.
                var par = (DateTimeParts)Enum.Parse(typeof(DateTimeParts), match.Groups[2].Value);
                // Only the first operation column is used because the operation has one input;
                // FindByFullname maps the stored name to a column through the metadata.
                r = new DateTimePart(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, par);
            }
            return r;
        }

        /// <summary>
        /// Binds the source column and the result column name through the UnaryOperation
        /// constructor; this is the form Deserialize calls.
        /// </summary>
        public DateTimePart(ColumnImpl column, string resultColumn, DateTimeParts part) : base(column, resultColumn)
        {
            _name = "DateTimePart";
            _part = part;
        }

        /// <summary>
        /// Sets only the name and part. Op's null-aware paths read _columns[0] and _resultColumn,
        /// which this constructor does not supply.
        /// </summary>
        public DateTimePart(DateTimeParts part)
        {
            _name = "DateTimePart";
            _part = part;
        }

        /// <summary>
        /// Results are reported as long for display, whichever buffer type an Op overload writes
        /// into.
        /// </summary>
        public override Type GetResultDisplayType()
        {
            return typeof(long);
        }

        /// <summary>
        /// Appends 'partParam: ' and the enum name of _part to the base properties, joined by a
        /// comma and a space, producing the text Deserialize matches. Example: base text 'a, b'
        /// gives 'a, b, partParam: Month', while an empty or null base gives 'partParam: Month'.
        /// </summary>
        public override string GetProperties()
        {
            var s = base.GetProperties();

            if(!string.IsNullOrEmpty(s))
            {
                s += ", ";
            }
            else
            {
                // A null base result is replaced with an empty string so the part text stands
                // alone.
                s = "";
            }
            return s + "partParam: " + _part;
        }

        /// <summary>
        /// Fills res with the selected part of each tick count in values, for count elements, with
        /// long results. The part is chosen once per call, and each part has a null-aware loop and
        /// a plain loop. The null-aware loop compares each input with the source column's null
        /// marker and writes the result column's marker in its place, so a null input stays null
        /// after extraction. Both loops test _cancelled before each element; once it is set the
        /// loop exits and the remaining res entries keep their previous contents.
        /// </summary>
        internal unsafe override void Op(long* values, long* res, long count)
        {
            // The part is compared once per call, so the per-element work inside a branch is just
            // the getter call and, on nullable columns, one comparison.
            if (_part == DateTimeParts.Year)
            {
                // _allowNull selects the marker-checking loop; without it every input is treated
                // as a real tick count, even one equal to the column's null marker.
                if (_allowNull)
                {
                    // Read once before the loop: the input column's null marker as a long,
                    // compared directly with each raw tick value.
                    var nv1 = _columns[0].NullValue.longValue;
                    // The result column's own null marker, read from the field matching this
                    // overload's output type.
                    var nv = _resultColumn.NullValue.longValue;
                    // Elements are independent, so when _cancelled stops the loop, res holds
                    // results for a leading run of inputs and the rest is left as it was.
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetYear(values[i]);
            }
            else if (_part == DateTimeParts.Month)
            {
                // Month costs a year lookup plus a second block lookup inside the year, so it
                // takes more work per element than Year.
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMonth(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMonth(values[i]);
            }
            else if (_part == DateTimeParts.Day)
            {
                // GetDay runs the year lookup twice (once directly, once inside GetMonth) plus a
                // month lookup, making Day the costliest part per element.
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDay(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDay(values[i]);
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                // GetDayOfYear needs one year lookup and one subtraction, so it is cheaper than
                // Day even though its range, 1 to 366, is larger.
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDayOfYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDayOfYear(values[i]);
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                // Day of week is plain arithmetic on whole days since tick zero and reads no
                // tables.
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDayOfWeek(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDayOfWeek(values[i]);
            }
            else if (_part == DateTimeParts.Hour)
            {
                // Hour, Minute, Second and Millisecond depend only on the tick remainder within a
                // day, not on any calendar table.
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetHour(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetHour(values[i]);
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMinute(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMinute(values[i]);
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetSecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetSecond(values[i]);
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                // Millisecond spans 0 to 999, the widest of the time-of-day parts; like them it
                // reads no tables.
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMillisecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMillisecond(values[i]);
            }
        }

        /// <summary>
        /// int-output form of the long-input extraction. Every part value is an int already, so
        /// results are stored without conversion, and the result column's null marker is read from
        /// intValue; the branching, cancellation and null handling are the same as in the
        /// long-output overload.
        /// </summary>
        internal unsafe override void Op(long* values, int* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                // The marker test comes before GetYear, so a null marker that is not a valid tick
                // count, such as a negative one, never reaches the table lookup, where a negative
                // shift result would be an out-of-range index.
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    // The two markers differ in type: the input marker is always a long because
                    // inputs are ticks, while the output marker matches the int buffer.
                    var nv = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetYear(values[i]);
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMonth(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMonth(values[i]);
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDay(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDay(values[i]);
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDayOfYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDayOfYear(values[i]);
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDayOfWeek(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDayOfWeek(values[i]);
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetHour(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetHour(values[i]);
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMinute(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMinute(values[i]);
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetSecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetSecond(values[i]);
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMillisecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMillisecond(values[i]);
            }
        }

        /// <summary>
        /// short-output form. int does not convert implicitly to short, so each part is cast; every
        /// part value lies between 0 and 9999, the largest year, so it fits the 16-bit signed range
        /// unchanged.
        /// </summary>
        internal unsafe override void Op(long* values, short* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                // The same null-aware and plain loop pair as the other overloads, differing only
                // in the short casts and the shortValue marker.
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    // Both arms of the conditional are short, the marker from shortValue and the
                    // cast part, so the stored value needs no further conversion.
                    var nv = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (short)GetYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (short)GetYear(values[i]);
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (short)GetMonth(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (short)GetMonth(values[i]);
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (short)GetDay(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (short)GetDay(values[i]);
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (short)GetDayOfYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (short)GetDayOfYear(values[i]);
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (short)GetDayOfWeek(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (short)GetDayOfWeek(values[i]);
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (short)GetHour(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (short)GetHour(values[i]);
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (short)GetMinute(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (short)GetMinute(values[i]);
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (short)GetSecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (short)GetSecond(values[i]);
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (short)GetMillisecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (short)GetMillisecond(values[i]);
            }
        }

        /// <summary>
        /// sbyte-output form. The explicit casts are unchecked and keep the low 8 bits as a signed
        /// value; parts whose values stay within 0 to 127, namely month, day, day of week, hour,
        /// minute and second, are stored exactly.
        /// </summary>
        internal unsafe override void Op(long* values, sbyte* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    // sbyteValue gives the result column's null marker in the buffer's 8-bit type,
                    // while the input comparison still uses the 64-bit marker.
                    var nv = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (sbyte)GetYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (sbyte)GetYear(values[i]);
            }
            else if (_part == DateTimeParts.Month)
            {
                // Month, 1 to 12, is stored in an sbyte without change.
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (sbyte)GetMonth(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (sbyte)GetMonth(values[i]);
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (sbyte)GetDay(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (sbyte)GetDay(values[i]);
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (sbyte)GetDayOfYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (sbyte)GetDayOfYear(values[i]);
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (sbyte)GetDayOfWeek(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (sbyte)GetDayOfWeek(values[i]);
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (sbyte)GetHour(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (sbyte)GetHour(values[i]);
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (sbyte)GetMinute(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (sbyte)GetMinute(values[i]);
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (sbyte)GetSecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (sbyte)GetSecond(values[i]);
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (sbyte)GetMillisecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (sbyte)GetMillisecond(values[i]);
            }
        }

        /// <summary>
        /// byte-output form. The unchecked casts keep the low 8 bits, so values 0 to 255 are stored
        /// exactly, which covers month, day, day of week, hour, minute and second.
        /// </summary>
        internal unsafe override void Op(long* values, byte* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    // byteValue supplies the result column's null marker for the 8-bit unsigned
                    // buffer.
                    var nv = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (byte)GetYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (byte)GetYear(values[i]);
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (byte)GetMonth(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (byte)GetMonth(values[i]);
            }
            else if (_part == DateTimeParts.Day)
            {
                // Day of month, 1 to 31, fits a byte exactly.
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (byte)GetDay(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (byte)GetDay(values[i]);
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (byte)GetDayOfYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (byte)GetDayOfYear(values[i]);
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (byte)GetDayOfWeek(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (byte)GetDayOfWeek(values[i]);
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (byte)GetHour(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (byte)GetHour(values[i]);
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (byte)GetMinute(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (byte)GetMinute(values[i]);
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (byte)GetSecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (byte)GetSecond(values[i]);
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (byte)GetMillisecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (byte)GetMillisecond(values[i]);
            }
        }

        /// <summary>
        /// char-output form, treating each char as a 16-bit unsigned number rather than a
        /// character. The plain loops write through a ushort pointer over the same memory, and the
        /// null-aware loops cast through ushort to char; both store the same 16-bit pattern, and
        /// every part value fits in 16 bits.
        /// </summary>
        internal unsafe override void Op(long* values, char* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                // Each part is stored as its numeric code: month 3 becomes the char with code 3,
                // not the digit '3'.
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    // charValue supplies the result column's null marker as a raw 16-bit code.
                    var nv = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (char)(ushort)GetYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(ushort*)(res + i) = (ushort)GetYear(values[i]);
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (char)(ushort)GetMonth(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(ushort*)(res + i) = (ushort)GetMonth(values[i]);
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (char)(ushort)GetDay(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(ushort*)(res + i) = (ushort)GetDay(values[i]);
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (char)(ushort)GetDayOfYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(ushort*)(res + i) = (ushort)GetDayOfYear(values[i]);
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (char)(ushort)GetDayOfWeek(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(ushort*)(res + i) = (ushort)GetDayOfWeek(values[i]);
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (char)(ushort)GetHour(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(ushort*)(res + i) = (ushort)GetHour(values[i]);
            }
            else if (_part == DateTimeParts.Minute)
            {
                // The Minute, Second and Millisecond null-aware loops cast the int straight to
                // char without the ushort step; in an unchecked context this gives the same 16-bit
                // value as the two-step cast.
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (char)GetMinute(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(ushort*)(res + i) = (ushort)GetMinute(values[i]);
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (char)GetSecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(ushort*)(res + i) = (ushort)GetSecond(values[i]);
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (char)GetMillisecond(values[i]);

                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(ushort*)(res + i) = (ushort)GetMillisecond(values[i]);
            }
        }

        /// <summary>
        /// double-output form. Each int part widens to double exactly, and the result column's null
        /// marker comes from doubleValue; no rounding occurs for any part.
        /// </summary>
        internal unsafe override void Op(long* values, double* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    // The conditional's arms are double and int, so the int part is widened to
                    // double before storing.
                    var nv = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetYear(values[i]);
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMonth(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMonth(values[i]);
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDay(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDay(values[i]);
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDayOfYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDayOfYear(values[i]);
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                // Day-of-week results 0 to 6 become the doubles 0.0 to 6.0.
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDayOfWeek(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDayOfWeek(values[i]);
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetHour(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetHour(values[i]);
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMinute(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMinute(values[i]);
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetSecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetSecond(values[i]);
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMillisecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMillisecond(values[i]);
            }
        }

        /// <summary>
        /// float-output form. Every part value is at most 9999 and so is exactly representable in a
        /// float's 24-bit significand; the null marker comes from floatValue.
        /// </summary>
        internal unsafe override void Op(long* values, float* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    // The int part and the float marker meet in the conditional, so the part is
                    // widened to float before it is stored.
                    var nv = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetYear(values[i]);
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMonth(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMonth(values[i]);
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDay(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDay(values[i]);
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDayOfYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDayOfYear(values[i]);
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDayOfWeek(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDayOfWeek(values[i]);
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetHour(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetHour(values[i]);
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMinute(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMinute(values[i]);
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetSecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetSecond(values[i]);
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMillisecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMillisecond(values[i]);
            }
        }

        /// <summary>
        /// decimal-output form. Most branches cast the int part to decimal explicitly; the Hour
        /// branch relies on the implicit int-to-decimal conversion, which yields the same value.
        /// </summary>
        internal unsafe override void Op(long* values, decimal* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    // decimalValue supplies the result column's null marker; each decimal slot in
                    // res takes 16 bytes, so the buffer must hold count such elements.
                    var nv = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (decimal)GetYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (decimal)GetYear(values[i]);
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (decimal)GetMonth(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (decimal)GetMonth(values[i]);
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (decimal)GetDay(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (decimal)GetDay(values[i]);
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (decimal)GetDayOfYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (decimal)GetDayOfYear(values[i]);
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (decimal)GetDayOfWeek(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (decimal)GetDayOfWeek(values[i]);
            }
            else if (_part == DateTimeParts.Hour)
            {
                // No explicit cast here: the int from GetHour converts to decimal implicitly,
                // giving the same result as the casts in the other branches.
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetHour(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetHour(values[i]);
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (decimal)GetMinute(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (decimal)GetMinute(values[i]);
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (decimal)GetSecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (decimal)GetSecond(values[i]);
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (decimal)GetMillisecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (decimal)GetMillisecond(values[i]);
            }
        }

        /// <summary>
        /// Same extraction for an int input buffer with long results. Each int value is widened to
        /// long and passed to the same getters as a tick count, and the branching, null handling
        /// and cancellation follow the long-input overloads.
        /// </summary>
        internal unsafe override void Op(int* values, long* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                // The null-aware loop still compares against the input column's long marker,
                // widening each int for the comparison.
                if (_allowNull)
                {
                    // Because each int is promoted to long before the comparison, a long marker
                    // outside the int range never equals any input.
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetYear(values[i]);
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMonth(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMonth(values[i]);
            }
            else if (_part == DateTimeParts.Day)
            {
                // Day on int input goes through the same year and month lookups as on long input;
                // only the widening of the input differs.
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDay(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDay(values[i]);
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDayOfYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDayOfYear(values[i]);
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDayOfWeek(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDayOfWeek(values[i]);
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetHour(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetHour(values[i]);
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMinute(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMinute(values[i]);
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetSecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetSecond(values[i]);
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMillisecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMillisecond(values[i]);
            }
        }

        /// <summary>
        /// int input and int output; part values are stored without conversion and the null marker
        /// comes from the result column's intValue.
        /// </summary>
        internal unsafe override void Op(int* values, int* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                if (_allowNull)
                {
                    // The input marker is a long even though the inputs are ints, so the
                    // comparison happens in 64-bit arithmetic.
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetYear(values[i]);
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMonth(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMonth(values[i]);
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDay(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDay(values[i]);
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDayOfYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDayOfYear(values[i]);
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDayOfWeek(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDayOfWeek(values[i]);
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetHour(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetHour(values[i]);
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMinute(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMinute(values[i]);
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetSecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetSecond(values[i]);
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.intValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMillisecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMillisecond(values[i]);
            }
        }

        /// <summary>
        /// int input, short output; each part is cast to short, and all part values, at most 9999,
        /// fit the short range.
        /// </summary>
        internal unsafe override void Op(int* values, short* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    // shortValue supplies the result column's marker; both arms of the conditional
                    // are short.
                    var nv = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (short)GetYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (short)GetYear(values[i]);
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (short)GetMonth(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (short)GetMonth(values[i]);
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (short)GetDay(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (short)GetDay(values[i]);
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (short)GetDayOfYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (short)GetDayOfYear(values[i]);
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (short)GetDayOfWeek(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (short)GetDayOfWeek(values[i]);
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (short)GetHour(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (short)GetHour(values[i]);
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (short)GetMinute(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (short)GetMinute(values[i]);
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (short)GetSecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (short)GetSecond(values[i]);
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.shortValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (short)GetMillisecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (short)GetMillisecond(values[i]);
            }
        }

        /// <summary>
        /// int input, sbyte output; the unchecked casts keep the low 8 bits, so only part values
        /// from 0 to 127 are stored exactly.
        /// </summary>
        internal unsafe override void Op(int* values, sbyte* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    // The marker test runs on the widened int, and the stored marker is the 8-bit
                    // signed sbyteValue.
                    var nv = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (sbyte)GetYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (sbyte)GetYear(values[i]);
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (sbyte)GetMonth(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (sbyte)GetMonth(values[i]);
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (sbyte)GetDay(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (sbyte)GetDay(values[i]);
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (sbyte)GetDayOfYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (sbyte)GetDayOfYear(values[i]);
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (sbyte)GetDayOfWeek(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (sbyte)GetDayOfWeek(values[i]);
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (sbyte)GetHour(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (sbyte)GetHour(values[i]);
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (sbyte)GetMinute(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (sbyte)GetMinute(values[i]);
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (sbyte)GetSecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (sbyte)GetSecond(values[i]);
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.sbyteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (sbyte)GetMillisecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (sbyte)GetMillisecond(values[i]);
            }
        }

        /// <summary>
        /// int input, byte output; the unchecked casts keep the low 8 bits, so part values from 0
        /// to 255 are stored exactly.
        /// </summary>
        internal unsafe override void Op(int* values, byte* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    // byteValue supplies the result column's 8-bit unsigned marker.
                    var nv = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (byte)GetYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (byte)GetYear(values[i]);
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (byte)GetMonth(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (byte)GetMonth(values[i]);
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (byte)GetDay(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (byte)GetDay(values[i]);
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (byte)GetDayOfYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (byte)GetDayOfYear(values[i]);
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (byte)GetDayOfWeek(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (byte)GetDayOfWeek(values[i]);
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (byte)GetHour(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (byte)GetHour(values[i]);
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (byte)GetMinute(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (byte)GetMinute(values[i]);
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (byte)GetSecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (byte)GetSecond(values[i]);
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.byteValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (byte)GetMillisecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (byte)GetMillisecond(values[i]);
            }
        }

        /// <summary>
        /// int input, char output, with each char holding a 16-bit numeric code. The null-aware
        /// loops cast through ushort to char in every branch, and the plain loops write through a
        /// ushort pointer; both store the same bits.
        /// </summary>
        internal unsafe override void Op(int* values, char* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    // charValue supplies the result column's marker as a raw 16-bit code.
                    var nv = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (char)(ushort)GetYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(ushort*)(res + i) = (ushort)GetYear(values[i]);
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (char)(ushort)GetMonth(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(ushort*)(res + i) = (ushort)GetMonth(values[i]);
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (char)(ushort)GetDay(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(ushort*)(res + i) = (ushort)GetDay(values[i]);
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (char)(ushort)GetDayOfYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(ushort*)(res + i) = (ushort)GetDayOfYear(values[i]);
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (char)(ushort)GetDayOfWeek(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(ushort*)(res + i) = (ushort)GetDayOfWeek(values[i]);
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (char)(ushort)GetHour(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(ushort*)(res + i) = (ushort)GetHour(values[i]);
            }
            else if (_part == DateTimeParts.Minute)
            {
                // Minute, 0 to 59, is stored as the char with that numeric code.
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (char)(ushort)GetMinute(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(ushort*)(res + i) = (ushort)GetMinute(values[i]);
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (char)(ushort)GetSecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(ushort*)(res + i) = (ushort)GetSecond(values[i]);
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.charValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (char)(ushort)GetMillisecond(values[i]);

                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        *(ushort*)(res + i) = (ushort)GetMillisecond(values[i]);
            }
        }

        /// <summary>
        /// int input, double output; each int part widens to double exactly and the null marker
        /// comes from doubleValue.
        /// </summary>
        internal unsafe override void Op(int* values, double* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    // The conditional widens the int part to double so both arms share one type.
                    var nv = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetYear(values[i]);
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMonth(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMonth(values[i]);
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDay(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDay(values[i]);
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDayOfYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDayOfYear(values[i]);
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDayOfWeek(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDayOfWeek(values[i]);
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetHour(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetHour(values[i]);
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMinute(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMinute(values[i]);
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetSecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetSecond(values[i]);
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.doubleValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMillisecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMillisecond(values[i]);
            }
        }

        /// <summary>
        /// int input, float output; all part values, at most 9999, are exact in float, and the null
        /// marker comes from floatValue.
        /// </summary>
        internal unsafe override void Op(int* values, float* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    // The float marker and the widened int part share the conditional's float
                    // type.
                    var nv = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetYear(values[i]);
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMonth(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMonth(values[i]);
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDay(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDay(values[i]);
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDayOfYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDayOfYear(values[i]);
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetDayOfWeek(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetDayOfWeek(values[i]);
            }
            else if (_part == DateTimeParts.Hour)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetHour(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetHour(values[i]);
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMinute(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMinute(values[i]);
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetSecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetSecond(values[i]);
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.floatValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetMillisecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetMillisecond(values[i]);
            }
        }

        /// <summary>
        /// int input, decimal output; most branches cast explicitly, and the Hour branch uses the
        /// implicit int-to-decimal conversion with the same result.
        /// </summary>
        internal unsafe override void Op(int* values, decimal* res, long count)
        {
            if (_part == DateTimeParts.Year)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (decimal)GetYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (decimal)GetYear(values[i]);
            }
            else if (_part == DateTimeParts.Month)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (decimal)GetMonth(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (decimal)GetMonth(values[i]);
            }
            else if (_part == DateTimeParts.Day)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (decimal)GetDay(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (decimal)GetDay(values[i]);
            }
            else if (_part == DateTimeParts.DayOfYear)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (decimal)GetDayOfYear(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (decimal)GetDayOfYear(values[i]);
            }
            else if (_part == DateTimeParts.DayOfWeek)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (decimal)GetDayOfWeek(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (decimal)GetDayOfWeek(values[i]);
            }
            else if (_part == DateTimeParts.Hour)
            {
                // GetHour's int result converts to decimal implicitly, matching the explicit casts
                // used for the other parts.
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : GetHour(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = GetHour(values[i]);
            }
            else if (_part == DateTimeParts.Minute)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (decimal)GetMinute(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (decimal)GetMinute(values[i]);
            }
            else if (_part == DateTimeParts.Second)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (decimal)GetSecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (decimal)GetSecond(values[i]);
            }
            else if (_part == DateTimeParts.Millisecond)
            {
                if (_allowNull)
                {
                    var nv1 = _columns[0].NullValue.longValue;
                    var nv = _resultColumn.NullValue.decimalValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = nv1 == values[i] ? nv : (decimal)GetMillisecond(values[i]);
                }
                else
                    for (int i = 0; i < count && !_cancelled; i++)
                        res[i] = (decimal)GetMillisecond(values[i]);
            }
        }
    }
}
