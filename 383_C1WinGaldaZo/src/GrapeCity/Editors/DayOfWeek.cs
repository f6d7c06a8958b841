using System;

namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region enums
#pragma warning restore 1591
	/// <summary>
	/// Values mirror System.DayOfWeek, so the two convert by a cast. Sunday is 0 and Saturday is 6.
	/// NotSet is -1, outside that range, and marks an unset day. It must be checked before casting,
	/// because System.DayOfWeek has no member for it.
	/// </summary>
	[Serializable]
	internal enum DayOfWeek
	{
		/// <summary>
		/// A null value. It is used internally in the control.
		/// </summary>
		NotSet = -1,
		/// <summary>
		/// Indicates Sunday.
		/// </summary>
		Sunday = System.DayOfWeek.Sunday,
		/// <summary>
		/// Indicates Monday.
		/// </summary>
		Monday = System.DayOfWeek.Monday,
		/// <summary>
		/// Indicates Tuesday.
		/// </summary>
		Tuesday = System.DayOfWeek.Tuesday,
		/// <summary>
		/// Indicates Wednesday.
		/// </summary>
		Wednesday = System.DayOfWeek.Wednesday,
		/// <summary>
		/// Indicates Thursday.
		/// </summary>
		Thursday = System.DayOfWeek.Thursday,
		/// <summary>
		/// Indicates Friday.
		/// </summary>
		Friday = System.DayOfWeek.Friday,
		/// <summary>
		/// Indicates Saturday.
		/// </summary>
		Saturday = System.DayOfWeek.Saturday
	}
#pragma warning disable 1591
	#endregion
}
