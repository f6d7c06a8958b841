#pragma warning disable 1591

using System;
using System.Reflection;
using System.Text.RegularExpressions;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
#if REPEATED_MEMBER
  [DoNotObfuscateType]
#endif
  [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
  internal partial class DateTimePart : UnaryOperation
  {
    /// <summary>
    /// Builds every lookup table once per process. The Get* methods only index these tables, so the
    /// tables must be filled before any tick value is decoded.
    /// </summary>
#if REPEATED_MEMBER
    static DateTimePart()
    {
      // Year buckets: each bucket i covers IntervalLen ticks. For each one, record the year at its
      // first tick (intervalYear1) and at its last tick (intervalYear2).
      DateTime dt = new DateTime(1, 1, 1);
      DateTime dt1;
      bool lastUnit;
      for (int i = 0; i < Intervals; i++)
      {
        // Index 22420 is the final bucket. Its end is clamped to DateTime.MaxValue, because adding
        // IntervalLen there would go past the largest valid DateTime and throw. GetYear finds its
        // bucket with ticks >> 47. 2^47 ticks is about 162.9 days, so DateTime.MaxValue.Ticks >>
        // 47 is 22420, and the bucket count and this index must stay in step with that shift.
        lastUnit = i == 22420;
        intervalYear1[i] = dt.Year;
        // The step is IntervalLen minus one tick, so dt lands on the bucket's last tick. The tick
        // added back below then starts the next bucket with no gap and no overlap.
        dt = lastUnit ? DateTime.MaxValue : dt.AddTicks(IntervalLen).AddTicks(-1);
        intervalYear2[i] = dt.Year;
        if (!lastUnit)
          dt = dt.AddTicks(1);
      }

      // Month buckets inside a common year, counted from the year's first tick. GetMonth shifts by
      // 44, and 2^44 ticks is about 20.4 days, so 366 days need 18 buckets (index 0 to 17). Each
      // bucket is shorter than the 28-day minimum month, so it crosses at most one month boundary.
      // That is why two candidates per bucket are enough.
      dt = new DateTime(1, 1, 1);
      for (int i = 0; i < IntervalsMonth; i++)
      {
        // The final month bucket is clamped to DateTime.MaxValue. Only intervalMonth2[17] then
        // reads December; a plain step from year 1 would already be in the next January.
        lastUnit = i == 17;
        intervalMonth1[i] = dt.Month;
        dt = lastUnit ? DateTime.MaxValue : dt.AddTicks(IntervalMonthLen).AddTicks(-1);
        intervalMonth2[i] = dt.Month;
        if (!lastUnit)
          dt = dt.AddTicks(1);
      }

      // Year 4 is a leap year, so this run gives the month buckets for a 366-day year. The year
      // itself is irrelevant; only the position of February 29 matters.
      dt = new DateTime(4, 1, 1);
      for (int i = 0; i < IntervalsMonth; i++)
      {
        lastUnit = i == 17;
        intervalMonth1Leap[i] = dt.Month;
        dt = lastUnit ? DateTime.MaxValue : dt.AddTicks(IntervalMonthLen).AddTicks(-1);
        intervalMonth2Leap[i] = dt.Month;
        if (!lastUnit)
          dt = dt.AddTicks(1);
      }

      // startYearTicks[i] is the first tick of year i + 1. isLeapYear[i] uses the same one-based
      // year, so both tables share the index year - 1.
      dt = new DateTime(1, 1, 1);
      for (int i = 0; i < YearNumber; i++)
      {
        startYearTicks[i] = dt.Ticks;
        // The step stops at i = 9998 because year 9999 has no successor. AddYears past it would
        // throw, and the last entry only needs its own start.
        if (i < 9998)
          dt = dt.AddYears(1);
        isLeapYear[i] = DateTime.IsLeapYear(i + 1);
      }

      // Month offsets from the start of a year. Year 1 is a common year; the leap copy adds one
      // day from March onward (i > 1), after February 29.
      dt = new DateTime(1, 1, 1);
      for (int i = 0; i < 12; i++)
      {
        startMonthTicks[i] = dt.Ticks;
        startMonthTicksLeap[i] = dt.Ticks;
        if (i > 1)
          startMonthTicksLeap[i] += TicksPerDay;
        dt = dt.AddMonths(1);
      }

      // startDayTicks[d] is the offset of day d + 1 within a month. DateToTicks adds it, so its 31
      // entries cover days 1 to 31.
      for (int i = 0; i < startDayTicks.Length; i++)
        startDayTicks[i] = i * TicksPerDay;
    }
#endif

    /// <summary>
    /// Time-of-day parts use only integer division and modulo. They need no tables and work for any
    /// non-negative tick count.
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
    /// Tick 0 is Monday, 1 January 0001. Adding 1 before taking modulo 7 gives Sunday = 0 through
    /// Saturday = 6, the numbering of System.DayOfWeek. For example, day 0 gives (0 + 1) % 7 = 1,
    /// Monday.
    /// </summary>
#if REPEATED_MEMBER
    public static int GetDayOfWeek(long ticks)
    {
      return (int)(((ticks / TicksPerDay) + 1) % 7);
    }
#endif

    /// <summary>
    /// One-based day within the year. For example, ticks at 1 February of a year give 31 whole days
    /// since the year start, and 31 + 1 = 32.
    /// </summary>
#if REPEATED_MEMBER
    public static int GetDayOfYear(long ticks)
    {
      int year = GetYear(ticks);

      return (int)(((ticks - startYearTicks[year - 1]) / TicksPerDay) + 1);
    }
#endif

    /// <summary>
    /// One-based day of the month. Subtract the year start, then the month start from the leap or
    /// common table, then count whole days. Any time of day is dropped by the division.
    /// </summary>
#if REPEATED_MEMBER
    public static int GetDay(long ticks)
    {
      int yearIndex = GetYear(ticks) - 1;
      int monthIndex = GetMonth(ticks) - 1;

      ticks -= startYearTicks[yearIndex];
      ticks -= isLeapYear[yearIndex] ? startMonthTicksLeap[monthIndex] : startMonthTicks[monthIndex];

      return (int)(ticks / TicksPerDay + 1);
    }
#endif

    /// <summary>
    /// Looks up the month in two steps. First find the year, then take the tick offset inside that
    /// year and shift it by 44 to get its month bucket. The bucket's two candidate months are told
    /// apart by comparing against the start tick of the later candidate.
    /// </summary>
#if REPEATED_MEMBER
    public static int GetMonth(long ticks)
    {
      long index;
      int[] intervals1, intervals2;
      long[] startTicks;
      int result;

      int year = GetYear(ticks);
      ticks -= startYearTicks[year - 1];
      // The offset is below 366 days, so the index is at most 17. It always fits the
      // IntervalsMonth tables built in the static constructor.
      index = ticks >> 44;
      if (isLeapYear[year - 1])
      {
        startTicks = startMonthTicksLeap;
        intervals1 = intervalMonth1Leap;
        intervals2 = intervalMonth2Leap;
      }
      else
      {
        startTicks = startMonthTicks;
        intervals1 = intervalMonth1;
        intervals2 = intervalMonth2;
      }

      // If the bucket lies within one month, both candidates are equal and either branch returns
      // the same month.
      if (ticks < startTicks[intervals2[index] - 1])
        result = intervals1[index];
      else
        result = intervals2[index];

      return result;
    }
#endif

    /// <summary>
    /// ticks &gt;&gt; 47 picks a bucket that spans less than a year. If ticks comes before the
    /// start of the bucket's later candidate year, it is the earlier year. Ticks must be in the
    /// DateTime range: a negative value gives a negative index and throws.
    /// </summary>
#if REPEATED_MEMBER
    public static int GetYear(long ticks)
    {
      long index = ticks >> 47;

      if (ticks < startYearTicks[intervalYear2[index] - 1])
        return intervalYear1[index];
      else
        return intervalYear2[index];
    }
#endif

    /// <summary>
    /// Adds a number of months and keeps the time of day. When the target month is shorter, the day
    /// is clamped to its last day. For example, 31 January plus 1 month gives 28 or 29 February.
    /// </summary>
#if REPEATED_MEMBER
    public static long AddMonths(long ticks, int months)
    {
      int year = GetYear(ticks);
      int month = GetMonth(ticks);
      int day = GetDay(ticks);

      // mm is the zero-based month count after the shift, and it can be negative.
      int mm = (month - 1) + months;
      if (mm >= 0) 
      {
        month = (mm % 12) + 1;
        year = year + mm / 12;
      }
      else 
      {
        // C# division and modulo truncate toward zero, so negative mm needs its own formula. For
        // mm = -1 the month is 12 + (0 % 12) = 12 and the year changes by (-12) / 12 = -1, so the
        // result is December of the previous year. For mm = -13 the result is December two years
        // back.
        month = 12 + ((mm + 1) % 12);
        year = year + (mm - 11) / 12;
      }

      // The year must stay within 1 to 9999. Otherwise DaysInMonth throws
      // ArgumentOutOfRangeException.
      int days = System.DateTime.DaysInMonth(year, month);
      if (day > days) 
        day = days;

      // ticks % TicksPerDay is the time of day, carried over unchanged from the input.
      return DateToTicks(year, month, day) + ticks % TicksPerDay;
    }
#endif

    /// <summary>
    /// Tick count at midnight of a one-based date. It is built from the three offset tables, with
    /// no DateTime involved. Month and day are not checked against the month's length.
    /// </summary>
#if REPEATED_MEMBER
    internal static long DateToTicks(int year, int month, int day)
    {
      int i = year - 1;
      int m = month - 1;
      int d = day - 1;
      return startYearTicks[i] + (isLeapYear[i] ? startMonthTicksLeap[m] : startMonthTicks[m]) + startDayTicks[d];
    }
#endif

    /// <summary>
    /// Decodes the first and last tick of every month in the supported range and ignores the
    /// results. Any table or index mismatch shows up as an exception, for example an
    /// IndexOutOfRangeException.
    /// </summary>
#if REPEATED_MEMBER
    internal static void Check()
    {
      for (int y = 1; y <= YearNumber; y++)
      {
        for (int m = 1; m <= 12; m++)
        {
          // December of the last year is skipped because AddMonths(1) from its first day would go
          // past DateTime.MaxValue and throw.
          if (y != YearNumber || m != 12)
          {
            DateTime d1 = new DateTime(y, m, 1);
            DateTime d2 = new DateTime(y, m, 1); d2 = d2.AddMonths(1).AddTicks(-1);

            GetYear(d1.Ticks); GetYear(d2.Ticks);
            GetMonth(d1.Ticks); GetMonth(d2.Ticks);
            GetDayOfYear(d1.Ticks); GetDayOfYear(d2.Ticks);
            GetDay(d1.Ticks); GetDay(d2.Ticks);
          }
        }
      }
    }
#endif

#if REPEATED_MEMBER
    public DateTimePart(ColumnImpl column, string resultColumn, DateTimeParts part)
      : base(column, resultColumn)
    {
      _name = "DateTimePart";
      _part = part;
    }
#endif

    /// <summary>
    /// Sets only the part. The source and result columns come from the base class's parameterless
    /// constructor.
    /// </summary>
#if REPEATED_MEMBER
    public DateTimePart(DateTimeParts part)
    {
      _name = "DateTimePart";
      _part = part;
    }
#endif

    /// <summary>
    /// The displayed type is always long, whatever numeric result type the Op overload writes.
    /// </summary>
#if REPEATED_MEMBER
    public override System.Type GetResultDisplayType()
    {
      return typeof(long);
    }
#endif

    /// <summary>
    /// Appends "partParam: &lt;part&gt;" to the base descriptor, with ", " as the separator when
    /// the base part is not empty. The regex in Deserialize expects exactly this form, with the
    /// part name at the end.
    /// </summary>
#if REPEATED_MEMBER
    public override string GetProperties()
    {
      string str = base.GetProperties();
      if (!string.IsNullOrEmpty(str))
        str += ", ";
      else
        str = "";

      return str + "partParam: " + _part;
    }
#endif

    /// <summary>
    /// Rebuilds the operation from a saved descriptor. It returns null when the text does not end
    /// in a known partParam value. The source column is the first entry in OperationColumns.
    /// </summary>
#if REPEATED_MEMBER
    public static IOperation Deserialize(Metadata.ColumnInfo info)
    {
      Match match = regex.Match(info.OperationProperties);
      DateTimePart result = null;
      if (match.Success && match.Groups.Count == 3 && match.Groups[2].Success)
      {
        // The regex allows only DateTimeParts names in group 2, so Enum.Parse is given a name it
        // can match.
        DateTimeParts part = (DateTimeParts)System.Enum.Parse(typeof(DateTimeParts), match.Groups[2].Value);
        result = new DateTimePart(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, part);
      }

      return result;
    }
#endif

    /// <summary>
    /// Writes one part per source value into res, for count elements. The source null marker is
    /// compared against the raw ticks before any decoding, so the marker never reaches the table
    /// lookups. It is mapped to the result column's own null marker. The other Op overloads do the
    /// same, each written for one result element type.
    /// </summary>
#if REPEATED_MEMBER
    internal override unsafe void Op(long* values, long* res, long count)
    {
      long ticks;
      long nullSrc;
      long nullRes;

      switch ((DateTimeParts)_part)
      {
        case DateTimeParts.Year:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetYear(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetYear(ticks);
            }
          }
          break;

        case DateTimeParts.Month:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetMonth(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetMonth(ticks);
            }
          }
          break;

        case DateTimeParts.Day:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetDay(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetDay(ticks);
            }
          }
          break;

        case DateTimeParts.DayOfYear:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetDayOfYear(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetDayOfYear(ticks);
            }
          }
          break;

        case DateTimeParts.DayOfWeek:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetDayOfWeek(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetDayOfWeek(ticks);
            }
          }
          break;

        case DateTimeParts.Hour:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetHour(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetHour(ticks);
            }
          }
          break;

        case DateTimeParts.Minute:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetMinute(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetMinute(ticks);
            }
          }
          break;

        case DateTimeParts.Second:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetSecond(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetSecond(ticks);
            }
          }
          break;

        case DateTimeParts.Millisecond:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetMillisecond(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetMillisecond(ticks);
            }
          }
          break;
      }
    }
#endif

    /// <summary>
    /// Same as the long overload, but the result column's null marker is read as an int.
    /// </summary>
#if REPEATED_MEMBER
    internal override unsafe void Op(long* values, int* res, long count)
    {
      long ticks;
      long nullSrc;
      int nullRes;

      switch ((DateTimeParts)_part)
      {
        case DateTimeParts.Year:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetYear(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetYear(ticks);
            }
          }
          break;

        case DateTimeParts.Month:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetMonth(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetMonth(ticks);
            }
          }
          break;

        case DateTimeParts.Day:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetDay(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetDay(ticks);
            }
          }
          break;

        case DateTimeParts.DayOfYear:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetDayOfYear(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetDayOfYear(ticks);
            }
          }
          break;

        case DateTimeParts.DayOfWeek:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetDayOfWeek(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetDayOfWeek(ticks);
            }
          }
          break;

        case DateTimeParts.Hour:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetHour(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetHour(ticks);
            }
          }
          break;

        case DateTimeParts.Minute:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetMinute(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetMinute(ticks);
            }
          }
          break;

        case DateTimeParts.Second:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetSecond(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetSecond(ticks);
            }
          }
          break;

        case DateTimeParts.Millisecond:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetMillisecond(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetMillisecond(ticks);
            }
          }
          break;
      }
    }
#endif

    /// <summary>
    /// The decoded part is narrowed to short. Every part, including years up to 9999, fits.
    /// </summary>
#if REPEATED_MEMBER
    internal override unsafe void Op(long* values, short* res, long count)
    {
      long ticks;
      long nullSrc;
      short nullRes;

      switch ((DateTimeParts)_part)
      {
        case DateTimeParts.Year:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.shortValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (short)GetYear(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (short)GetYear(ticks);
            }
          }
          break;

        case DateTimeParts.Month:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.shortValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (short)GetMonth(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (short)GetMonth(ticks);
            }
          }
          break;

        case DateTimeParts.Day:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.shortValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (short)GetDay(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (short)GetDay(ticks);
            }
          }
          break;

        case DateTimeParts.DayOfYear:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.shortValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (short)GetDayOfYear(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (short)GetDayOfYear(ticks);
            }
          }
          break;

        case DateTimeParts.DayOfWeek:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.shortValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (short)GetDayOfWeek(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (short)GetDayOfWeek(ticks);
            }
          }
          break;

        case DateTimeParts.Hour:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.shortValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (short)GetHour(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (short)GetHour(ticks);
            }
          }
          break;

        case DateTimeParts.Minute:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.shortValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (short)GetMinute(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (short)GetMinute(ticks);
            }
          }
          break;

        case DateTimeParts.Second:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.shortValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (short)GetSecond(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (short)GetSecond(ticks);
            }
          }
          break;

        case DateTimeParts.Millisecond:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.shortValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (short)GetMillisecond(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (short)GetMillisecond(ticks);
            }
          }
          break;
      }
    }
#endif

    /// <summary>
    /// The result is narrowed to sbyte with an unchecked cast, so values above 127 wrap.
    /// </summary>
#if REPEATED_MEMBER
    internal override unsafe void Op(long* values, sbyte* res, long count)
    {
      long ticks;
      long nullSrc;
      sbyte nullRes;

      switch ((DateTimeParts)_part)
      {
        case DateTimeParts.Year:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.sbyteValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (sbyte)GetYear(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (sbyte)GetYear(ticks);
            }
          }
          break;

        case DateTimeParts.Month:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.sbyteValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (sbyte)GetMonth(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (sbyte)GetMonth(ticks);
            }
          }
          break;

        case DateTimeParts.Day:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.sbyteValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (sbyte)GetDay(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (sbyte)GetDay(ticks);
            }
          }
          break;

        case DateTimeParts.DayOfYear:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.sbyteValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (sbyte)GetDayOfYear(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (sbyte)GetDayOfYear(ticks);
            }
          }
          break;

        case DateTimeParts.DayOfWeek:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.sbyteValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (sbyte)GetDayOfWeek(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (sbyte)GetDayOfWeek(ticks);
            }
          }
          break;

        case DateTimeParts.Hour:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.sbyteValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (sbyte)GetHour(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (sbyte)GetHour(ticks);
            }
          }
          break;

        case DateTimeParts.Minute:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.sbyteValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (sbyte)GetMinute(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (sbyte)GetMinute(ticks);
            }
          }
          break;

        case DateTimeParts.Second:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.sbyteValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (sbyte)GetSecond(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (sbyte)GetSecond(ticks);
            }
          }
          break;

        case DateTimeParts.Millisecond:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.sbyteValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (sbyte)GetMillisecond(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (sbyte)GetMillisecond(ticks);
            }
          }
          break;
      }
    }
#endif

    /// <summary>
    /// The result is narrowed to byte with an unchecked cast, so values above 255 wrap.
    /// </summary>
#if REPEATED_MEMBER
    internal override unsafe void Op(long* values, byte* res, long count)
    {
      long ticks;
      long nullSrc;
      byte nullRes;

      switch ((DateTimeParts)_part)
      {
        case DateTimeParts.Year:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (byte)GetYear(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (byte)GetYear(ticks);
            }
          }
          break;

        case DateTimeParts.Month:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (byte)GetMonth(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (byte)GetMonth(ticks);
            }
          }
          break;

        case DateTimeParts.Day:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (byte)GetDay(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (byte)GetDay(ticks);
            }
          }
          break;

        case DateTimeParts.DayOfYear:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (byte)GetDayOfYear(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (byte)GetDayOfYear(ticks);
            }
          }
          break;

        case DateTimeParts.DayOfWeek:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (byte)GetDayOfWeek(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (byte)GetDayOfWeek(ticks);
            }
          }
          break;

        case DateTimeParts.Hour:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (byte)GetHour(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (byte)GetHour(ticks);
            }
          }
          break;

        case DateTimeParts.Minute:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (byte)GetMinute(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (byte)GetMinute(ticks);
            }
          }
          break;

        case DateTimeParts.Second:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (byte)GetSecond(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (byte)GetSecond(ticks);
            }
          }
          break;

        case DateTimeParts.Millisecond:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (byte)GetMillisecond(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (byte)GetMillisecond(ticks);
            }
          }
          break;
      }
    }
#endif

    /// <summary>
    /// Each part is stored as a char holding its numeric code, not as a digit character.
    /// </summary>
#if REPEATED_MEMBER
    internal override unsafe void Op(long* values, char* res, long count)
    {
      long ticks;
      long nullSrc;
      char nullRes;

      switch ((DateTimeParts)_part)
      {
        case DateTimeParts.Year:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (char)GetYear(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (char)GetYear(ticks);
            }
          }
          break;

        case DateTimeParts.Month:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (char)GetMonth(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (char)GetMonth(ticks);
            }
          }
          break;

        case DateTimeParts.Day:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (char)GetDay(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (char)GetDay(ticks);
            }
          }
          break;

        case DateTimeParts.DayOfYear:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (char)GetDayOfYear(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (char)GetDayOfYear(ticks);
            }
          }
          break;

        case DateTimeParts.DayOfWeek:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (char)GetDayOfWeek(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (char)GetDayOfWeek(ticks);
            }
          }
          break;

        case DateTimeParts.Hour:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (char)GetHour(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (char)GetHour(ticks);
            }
          }
          break;

        case DateTimeParts.Minute:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (char)GetMinute(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (char)GetMinute(ticks);
            }
          }
          break;

        case DateTimeParts.Second:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (char)GetSecond(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (char)GetSecond(ticks);
            }
          }
          break;

        case DateTimeParts.Millisecond:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (char)GetMillisecond(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (char)GetMillisecond(ticks);
            }
          }
          break;
      }
    }
#endif

    /// <summary>
    /// int parts convert implicitly to double with no loss.
    /// </summary>
#if REPEATED_MEMBER
    internal override unsafe void Op(long* values, double* res, long count)
    {
      long ticks;
      long nullSrc;
      double nullRes;

      switch ((DateTimeParts)_part)
      {
        case DateTimeParts.Year:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetYear(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetYear(ticks);
            }
          }
          break;

        case DateTimeParts.Month:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetMonth(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetMonth(ticks);
            }
          }
          break;

        case DateTimeParts.Day:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetDay(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetDay(ticks);
            }
          }
          break;

        case DateTimeParts.DayOfYear:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetDayOfYear(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetDayOfYear(ticks);
            }
          }
          break;

        case DateTimeParts.DayOfWeek:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetDayOfWeek(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetDayOfWeek(ticks);
            }
          }
          break;

        case DateTimeParts.Hour:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetHour(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetHour(ticks);
            }
          }
          break;

        case DateTimeParts.Minute:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetMinute(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetMinute(ticks);
            }
          }
          break;

        case DateTimeParts.Second:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetSecond(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetSecond(ticks);
            }
          }
          break;

        case DateTimeParts.Millisecond:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetMillisecond(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetMillisecond(ticks);
            }
          }
          break;
      }
    }
#endif

#if REPEATED_MEMBER
    internal override unsafe void Op(long* values, float* res, long count)
    {
      long ticks;
      long nullSrc;
      float nullRes;

      switch ((DateTimeParts)_part)
      {
        case DateTimeParts.Year:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetYear(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetYear(ticks);
            }
          }
          break;

        case DateTimeParts.Month:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetMonth(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetMonth(ticks);
            }
          }
          break;

        case DateTimeParts.Day:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetDay(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetDay(ticks);
            }
          }
          break;

        case DateTimeParts.DayOfYear:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetDayOfYear(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetDayOfYear(ticks);
            }
          }
          break;

        case DateTimeParts.DayOfWeek:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetDayOfWeek(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetDayOfWeek(ticks);
            }
          }
          break;

        case DateTimeParts.Hour:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetHour(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetHour(ticks);
            }
          }
          break;

        case DateTimeParts.Minute:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetMinute(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetMinute(ticks);
            }
          }
          break;

        case DateTimeParts.Second:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetSecond(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetSecond(ticks);
            }
          }
          break;

        case DateTimeParts.Millisecond:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetMillisecond(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetMillisecond(ticks);
            }
          }
          break;
      }
    }
#endif

    /// <summary>
    /// Hour and Minute rely on implicit int-to-decimal conversion, which gives the same value as
    /// the explicit casts used in the other cases.
    /// </summary>
#if REPEATED_MEMBER
    internal override unsafe void Op(long* values, decimal* res, long count)
    {
      long ticks;
      long nullSrc;
      decimal nullRes;

      switch ((DateTimeParts)_part)
      {
        case DateTimeParts.Year:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (decimal)GetYear(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (decimal)GetYear(ticks);
            }
          }
          break;

        case DateTimeParts.Month:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (decimal)GetMonth(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (decimal)GetMonth(ticks);
            }
          }
          break;

        case DateTimeParts.Day:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (decimal)GetDay(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (decimal)GetDay(ticks);
            }
          }
          break;

        case DateTimeParts.DayOfYear:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (decimal)GetDayOfYear(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (decimal)GetDayOfYear(ticks);
            }
          }
          break;

        case DateTimeParts.DayOfWeek:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (decimal)GetDayOfWeek(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (decimal)GetDayOfWeek(ticks);
            }
          }
          break;

        case DateTimeParts.Hour:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetHour(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetHour(ticks);
            }
          }
          break;

        case DateTimeParts.Minute:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : GetMinute(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = GetMinute(ticks);
            }
          }
          break;

        case DateTimeParts.Second:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (decimal)GetSecond(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (decimal)GetSecond(ticks);
            }
          }
          break;

        case DateTimeParts.Millisecond:
          if (_allowNull)
          {
            nullSrc = _columns[0].NullValue.longValue;
            nullRes = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (nullSrc == ticks) ? nullRes : (decimal)GetMillisecond(ticks);
            }
          }
          else
          {
            for (int i = 0; i < count; i++)
            {
              ticks = values[i];
              res[i] = (decimal)GetMillisecond(ticks);
            }
          }
          break;
      }
    }
#endif

    /// <summary>
    /// Group 1 takes an optional base-property prefix that ends in ", ". Group 2 must be one of the
    /// nine part names, followed by the end of the string.
    /// </summary>
#if REPEATED_MEMBER
    private static Regex regex = new Regex(@"(.*,\s)?partParam:\s(Year|Month|Day|DayOfYear|DayOfWeek|Hour|Minute|Second|Millisecond)$");
#endif

    private static int[] DaysToMonth365 = { 0, 31, 59, 90, 120, 151, 181, 212, 243, 273, 304, 334, 365 };
    private static int[] DaysToMonth366 = { 0, 31, 60, 91, 121, 152, 182, 213, 244, 274, 305, 335, 366 };

    /// <summary>
    /// Two candidate years per 2^47-tick bucket: the year at the bucket's first tick and the year
    /// at its last tick.
    /// </summary>
    private static int[] intervalYear1 = new int[Intervals];
    private static int[] intervalYear2 = new int[Intervals];

    private static int[] intervalMonth1 = new int[IntervalsMonth];
    private static int[] intervalMonth2 = new int[IntervalsMonth];

    /// <summary>
    /// Same as the common-year month tables, but for a 366-day year, so every month from March
    /// onward starts one day later.
    /// </summary>
    private static int[] intervalMonth1Leap = new int[IntervalsMonth];
    private static int[] intervalMonth2Leap = new int[IntervalsMonth];

    private static bool[] isLeapYear = new bool[YearNumber];

    private static long[] startYearTicks = new long[YearNumber];
    private static long[] startMonthTicks = new long[12];
    private static long[] startMonthTicksLeap = new long[12];
    /// <summary>
    /// There are 31 entries because DateToTicks indexes this table with day - 1, and days run from
    /// 1 to 31.
    /// </summary>
    private static long[] startDayTicks = new long[31];
  }
}
