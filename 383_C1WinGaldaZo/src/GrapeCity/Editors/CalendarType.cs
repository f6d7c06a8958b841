using System;

namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region enums

	/// <summary>
	/// Specifies the display format in calendar control part of DatePicker.
	/// </summary>
	[Serializable]
	internal enum CalendarType
	{
		/// <summary>
		/// The calendar window first displays month and day and date can be selected by month and day.
		/// </summary>
		MonthDay,
		/// <summary>
		/// The calendar window first displays year and month and date can be selected by year and month.
		/// </summary>
		YearMonth
	}
	#endregion
}
