// The calendar's enumerations stand in no part; written here from their callers (C1Calendar and its month view).
using System;

namespace C1.Web.UI.Controls.C1Calendar
{
	/// <summary>What a click selects (flags).</summary>
	[Flags]
	public enum SelectionMode
	{
		/// <summary>Nothing.</summary>
		None = 0,
		/// <summary>A day.</summary>
		Day = 1,
		/// <summary>A whole week, from its row header.</summary>
		WeekNumber = 2,
		/// <summary>Every such weekday, from its column header.</summary>
		WeekDay = 4,
		/// <summary>The whole month.</summary>
		Month = 8,
		/// <summary>Several days at once.</summary>
		Days = 16
	}

	/// <summary>How the weekday names of the column headers are written.</summary>
	public enum WeekDayFormat
	{
		/// <summary>The full name.</summary>
		Full,
		/// <summary>The abbreviated name.</summary>
		Abbreviated,
		/// <summary>The first letter.</summary>
		FirstLetter,
		/// <summary>The first two letters.</summary>
		FirstTwoLetters
	}

	/// <summary>How a day's number is written.</summary>
	public enum MonthDayFormat
	{
		/// <summary>As it is ("1").</summary>
		NoPadding,
		/// <summary>With a leading zero ("01").</summary>
		ZeroPadding
	}

	/// <summary>How the calendar moves to another month.</summary>
	public enum NavigationEffect
	{
		/// <summary>As the client decides.</summary>
		Auto,
		/// <summary>Without animation.</summary>
		None,
		/// <summary>Sliding.</summary>
		Slide,
		/// <summary>Fading.</summary>
		Fade
	}
}
