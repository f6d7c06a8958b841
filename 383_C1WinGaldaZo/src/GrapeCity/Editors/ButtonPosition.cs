using System;

namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region enums

	/// <summary>
	/// Specifies the button location displayed in the control.
	/// </summary>
	[Serializable]
	internal enum ButtonPosition
	{
		/// <summary>
		/// Display inside the left border.
		/// </summary>
		LeftInside,
		/// <summary>
		/// Display outside the left border.
		/// </summary>
		LeftOutside,
		/// <summary>
		/// Display inside the right border.
		/// </summary>
		RightInside,
		/// <summary>
		/// Display outside the right border.
		/// </summary>
		RightOutside
	}
	#endregion
}
