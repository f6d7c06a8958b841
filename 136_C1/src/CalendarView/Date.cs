/*
 * Takes the year, month, day and era of a DateTime as the given Calendar computes them. IsValid is
 * false when any of year, month or day is zero or negative, such as the -1 that
 * JapaneseCalendarEx.GetYear returns outside every era.
 */
using System;
using System.Globalization;

namespace C1.CalendarView
{
	internal class Date
	{
		private int _year;
		private int _month;
		private int _day;
		private int _era;

		public Date(DateTime date, Calendar calendar)
		{
			_year = calendar.GetYear(date);
			_month = calendar.GetMonth(date);
			_day = calendar.GetDayOfMonth(date);
			_era = calendar.GetEra(date);
		}

		public bool IsValid { get { return _year > 0 && _month > 0 && _day > 0; } }

		public int Year { get { return _year; } }

		public int Month { get { return _month; } }

		public int Day { get { return _day; } }

		public int Era { get { return _era; } }
	}
}
