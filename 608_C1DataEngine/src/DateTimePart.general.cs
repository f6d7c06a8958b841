#pragma warning disable CS0078 // The 'l' suffix is easily confused with the digit '1'
namespace C1.DataEngine
{
	using System;

	internal partial class DateTimePart : ColumnOperation2
	{
		/// <summary>
		/// Gets the "Millisecond" of a TimeSpan
		/// </summary>
		/// <param name="ticks">The Ticks.</param>
		/// <returns>The millisecond</returns>
		public static int GetMillisecond(long ticks)
		{
			// Ticks count from midnight, 1 January of year 1, so whole seconds drop out of the
			// division; the result runs 0 to 999.
			return (int)((ticks / TicksPerMillisecond) % 1000);
		}

		/// <summary>
		/// Gets the "Second" of a TimeSpan
		/// </summary>
		/// <param name="ticks">The Ticks.</param>
		/// <returns>The second</returns>
		public static int GetSecond(long ticks)
		{
			return (int)((ticks / TicksPerSecond) % 60);
		}

		/// <summary>
		/// Gets the "Minute" of a TimeSpan
		/// </summary>
		/// <param name="ticks">The Ticks.</param>
		/// <returns>The minute</returns>
		public static int GetMinute(long ticks)
		{
			return (int)((ticks / TicksPerMinute) % 60);
		}

		/// <summary>
		/// Gets the "Hour" of a TimeSpan
		/// </summary>
		/// <param name="ticks">The Ticks.</param>
		/// <returns>The Hour</returns>
		public static int GetHour(long ticks)
		{
			return (int)((ticks / TicksPerHour) % 24);
		}

		/// <summary>
		/// Gets the "DayOfWeek" of a DateTime
		/// </summary>
		/// <param name="ticks">The Ticks.</param>
		/// <returns>The DayOfWeek</returns>
		public static int GetDayOfWeek(long ticks)
		{
			// Tick 0 is Monday, 1 January of year 1, so adding 1 before the modulo gives
			// System.DayOfWeek numbering with Sunday as 0: tick 0 yields 1, and six days later
			// yields 0.
			return (int)((ticks / TicksPerDay + 1) % 7);
		}

		/// <summary>
		/// Gets the "DayOfYear" of a DateTime
		/// </summary>
		/// <param name="ticks">The Ticks.</param>
		/// <returns>The DayOfYear</returns>
		public static int GetDayOfYear(long ticks)
		{
			int year = GetYear(ticks);
			return (int)((ticks - startYearTicks[year - 1]) / TicksPerDay + 1);
		}

		/// <summary>
		/// Gets the "Day" of a DateTime
		/// </summary>
		/// <param name="ticks">The Ticks.</param>
		/// <returns>The Day</returns>
		public static int GetDay(long ticks)
		{
			int year = GetYear(ticks) - 1;
			int month = GetMonth(ticks) - 1;
			ticks -= startYearTicks[year];
			ticks -= isLeapYear[year] ? startMonthTicksLeap[month] : startMonthTicks[month];
			return (int)((ticks / TicksPerDay) + 1);
		}

		/// <summary>
		/// Gets the "Month" of a DateTime
		/// </summary>
		/// <param name="ticks">The Ticks.</param>
		/// <returns>The Month</returns>
		public static int GetMonth(long ticks)
		{
			int year = GetYear(ticks);
			ticks -= startYearTicks[year - 1];
			// Ticks are year-relative here, so one table pair serves every common year and another
			// every leap year. Each slot must be shorter than the shortest month so it holds at
			// most one month start.
			long idx = ticks >> 44;

			long[] startMonthTicksC;
			int[] intervalMonth1C, intervalMonth2C;
			if (isLeapYear[year - 1])
			{
				startMonthTicksC = startMonthTicksLeap;
				intervalMonth1C = intervalMonth1Leap;
				intervalMonth2C = intervalMonth2Leap;
			}
			else
			{
				startMonthTicksC = startMonthTicks;
				intervalMonth1C = intervalMonth1;
				intervalMonth2C = intervalMonth2;
			}

			// This compares against the start of the later candidate month. When no month starts
			// inside the slot, both entries are equal and either branch gives the same month.
			if (ticks >= startMonthTicksC[intervalMonth2C[idx] - 1])
				return intervalMonth2C[idx];
			else
				return intervalMonth1C[idx];
		}

		/// <summary>
		/// Gets the "Year" of a DateTime
		/// </summary>
		/// <param name="ticks">The Ticks.</param>
		/// <returns>The Year</returns>
		public static int GetYear(long ticks)
		{
			// Each slot of the year tables covers the ticks that share these high bits. A slot
			// must be shorter than a year so it holds at most one New Year: intervalYear1 is the
			// year at its start and intervalYear2 the year at its last tick.
			long idx = ticks >> 47;

			if (ticks >= startYearTicks[intervalYear2[idx] - 1])
				return intervalYear2[idx];
			else
				return intervalYear1[idx];
		}

		/// <summary>
		/// Add the specified number of months to the value.
		/// </summary>
		/// <param name="ticks">The tiks to add to.</param>
		/// <param name="months">The number of months to add; a positive value will add months, a negative value will substruct months.</param>
		/// <returns>New ticks</returns>
		public static long AddMonths(long ticks, int months)
		{
			int year = GetYear(ticks);
			int month = GetMonth(ticks);
			int day = GetDay(ticks);
			int absoluteNumberOfMonth = (month - 1) + months;
			
			if (absoluteNumberOfMonth >= 0)
			{
				month = (absoluteNumberOfMonth % 12) + 1;
				year += absoluteNumberOfMonth / 12;
			}
			else
			{
				// C# division and remainder truncate toward zero, so negative totals are moved to
				// floor: -1 gives December of the year before, and -12 gives January of the year
				// before.
				month = 12 + ((absoluteNumberOfMonth + 1) % 12);
				year += (absoluteNumberOfMonth - 11) / 12;
			}

			// Clamps the day, so 31 January plus one month gives the last day of February. A year
			// outside 1 to 9999 makes DaysInMonth throw.
			int daysInMonth = DateTime.DaysInMonth(year, month);
			if (day > daysInMonth)
				day = daysInMonth;

			return DateToTicks(year, month, day) + (ticks % TicksPerDay);
		}

		#region Constructors

		static DateTimePart()
		{
			startYearTicks = new long[YearNumber];
			startMonthTicks = new long[12];
			startMonthTicksLeap = new long[12];
			startDayTicks = new long[31];

			DateTime time = new DateTime(1, 1, 1);
			for (int idx = 0; idx < Intervals; idx++)
			{
				// AddTicks past DateTime.MaxValue throws, so the final slot ends at MaxValue
				// instead.
				bool lastItem = (idx == 22420);
				intervalYear1[idx] = time.Year;

				time = lastItem ? DateTime.MaxValue : time.AddTicks(IntervalLen).AddTicks(-1);
				intervalYear2[idx] = time.Year;
				if (!lastItem)
					time = time.AddTicks(1);
			}

			time = new DateTime(1, 1, 1);
			for (int idx = 0; idx < IntervalsMonth; idx++)
			{
				bool lastItem = (idx == 17);
				intervalMonth1[idx] = time.Month;
				// The last slot runs past the end of the year. MaxValue gives it December rather
				// than the next January, which the year-relative lookup needs.
				time = lastItem ? DateTime.MaxValue : time.AddTicks(IntervalMonthLen).AddTicks(-1);
				intervalMonth2[idx] = time.Month;
				if (!lastItem)
					time = time.AddTicks(1);
			}

			time = new DateTime(4, 1, 1); // year 4 is leap year
			for (int idx = 0; idx < IntervalsMonth; idx++)
			{
				bool lastItem = (idx == 17);
				intervalMonth1Leap[idx] = time.Month;
				time = lastItem ? DateTime.MaxValue : time.AddTicks(IntervalMonthLen).AddTicks(-1);
				intervalMonth2Leap[idx] = time.Month;
				if (!lastItem)
					time = time.AddTicks(1);
			}

			time = new DateTime(1, 1, 1);
			for (int idx = 0; idx < YearNumber; idx++)
			{
				startYearTicks[idx] = time.Ticks;
				// Stops advancing at year 9999, the last year DateTime can hold. IsLeapYear also
				// throws above 9999.
				if(idx < 9998)
					time = time.AddYears(1);
				isLeapYear[idx] = DateTime.IsLeapYear(idx + 1);
			}

			time = new DateTime(1, 1, 1);
			for (int idx = 0; idx < 12; idx++)
			{
				startMonthTicks[idx] = time.Ticks;
				startMonthTicksLeap[idx] = time.Ticks;
				// From March on, a leap year is one day later: March starts at day 59 in a common
				// year and at day 60 in a leap year.
				if (idx > 1)
					startMonthTicksLeap[idx] += TicksPerDay;
				time = time.AddMonths(1);
			}
			for (int idx = 0; idx < startDayTicks.Length; idx++)
				startDayTicks[idx] = idx * TicksPerDay;
		}

		/// <summary>
		/// Only exercises the lookups at the first and last tick of every month, so a bad table
		/// index throws; the results are discarded. The last month of YearNumber is skipped because
		/// for year 9999 its AddMonths(1) would pass DateTime.MaxValue.
		/// </summary>
		internal static void Check()
		{
			for (int i = 1; i <= YearNumber; i++)
				for (int j = 1; j <= 12; j++)
				{
					if (i == YearNumber && j == 12)
						continue;

					DateTime t1 = new DateTime(i, j, 1);
					DateTime t2 = new DateTime(i, j, 1);
					t2 = t2.AddMonths(1).AddTicks(-1);

					GetYear(t1.Ticks);
					GetYear(t2.Ticks);
					GetMonth(t1.Ticks);
					GetMonth(t2.Ticks);
					GetDayOfYear(t1.Ticks);
					GetDayOfYear(t2.Ticks);
					GetDay(t1.Ticks);
					GetDay(t2.Ticks);
				}
		}

		#endregion

		#region Helpers
		internal static long DateToTicks(int year, int month, int day)
		{
			int idxYear = year - 1;
			int idxMonth = month - 1;
			int idxDay = day - 1;

			return startYearTicks[idxYear] +
				(isLeapYear[idxYear] ? startMonthTicksLeap[idxMonth] : startMonthTicks[idxMonth]) +
				startDayTicks[idxDay];
		}

		static readonly int[] DaysToMonth365 =
			{ 0, 31, 59, 90, 120, 151, 181, 212, 243, 273, 304, 334, 365 };
		static readonly int[] DaysToMonth366 =
			{ 0, 31, 60, 91, 121, 152, 182, 213, 244, 274, 305, 335, 366 };

		static readonly int[] intervalYear1 = new int[Intervals];
		static readonly int[] intervalYear2 = new int[Intervals];

		static readonly int[] intervalMonth1 = new int[IntervalsMonth];
		static readonly int[] intervalMonth2 = new int[IntervalsMonth];
		static readonly int[] intervalMonth1Leap = new int[IntervalsMonth];
		static readonly int[] intervalMonth2Leap = new int[IntervalsMonth];

		static readonly bool[] isLeapYear = new bool[YearNumber];

		// ticks of begin of year
		static readonly long[] startYearTicks;
		// ticks of begin of month, zero-based
		static readonly long[] startMonthTicks, startMonthTicksLeap;
		// ticks of begin of day
		static readonly long[] startDayTicks;

		#endregion
	}
}
#pragma warning restore CS0078 // The 'l' suffix is easily confused with the digit '1'
