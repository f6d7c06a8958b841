using System;
using System.Windows.Forms;

namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region enums
	/// <summary>
	/// Determines how a date is displayed.
	/// </summary>
	[Serializable]
	internal enum DayType
	{
		/// <summary>
		/// Specifies that DateTime value is a normal business day.
		/// </summary>
		Normal,
		/// <summary>
		/// Specifies that DateTime value is a holiday day.
		/// </summary>
		Holiday,
		/// <summary>
		/// Specifies that DateTime value is a forced workday day.
		/// </summary>
		ForcedWorkday,
		/// <summary>
		/// Specifies that DateTime value is a forced holiday day.
		/// </summary>
		ForcedHoliday,
		/// <summary>
		/// Specifies that DateTime value is forced to holiday during the period.
		/// </summary>
		OverriddenHoliday,
		/// <summary>
		/// Specifies that DateTime value is a holiday by default on some certain day of week.
		/// </summary>
		DayOfWeekHoliday
	}
	#endregion
}
