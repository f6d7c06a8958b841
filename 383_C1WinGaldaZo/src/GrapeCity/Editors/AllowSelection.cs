using System;

namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region enums

	/// <summary>
	/// Specifies the behavior of datetime selection in the DatePicker window.
	/// </summary>
	[Serializable]
	internal enum AllowSelection
	{
		/// <summary>
		/// Anyday can be selected.
		/// </summary>
		Anyday,
		/// <summary>
		/// Only Workday can be selected.
		/// </summary>
		Workday,
		/// <summary>
		/// Workday cannot be selected.
		/// </summary>
		Holiday
	}
	#endregion
}
