using System;

namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region enums

	/// <summary>
	/// Specifies how the year is displayed.
	/// </summary>
	[Serializable]
	internal enum CalendarYear
	{
		/// <summary>
		/// Display a normal year value.
		/// </summary>
		Normal,
		/// <summary>
		/// Display a fiscal year value.
		/// </summary>
		Fiscal
	}
	#endregion
}
