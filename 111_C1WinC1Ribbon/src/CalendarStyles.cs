using System.Xml.Serialization;
using System.Xml.XPath;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Used to provide unique Id for objects stored as resources that offer a high level of customization.
	/// </summary>
	internal enum CalendarStyles
	{
		/// <summary>
		/// Values follow declaration order from zero; keep new members at the end to leave existing
		/// values unchanged.
		/// </summary>
		Day,
		DayTrail,
		DayToday,
		DayCell,
		DayCellFocused,
		DayCellSelected,
		Header,
		DayHeader,
		ImageCell,
		MonthCaption,
		PrevMonth,
		NextMonth,
		PrevYear,
		NextYear,
		BottomCell,
		TodayDemo,

		/// <summary>
		/// Added after the blank line and numbered right after TodayDemo.
		/// </summary>
		PaneGrid,
	}
}
