using System;

namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region enums

	/// <summary>
	/// Specify whether to display the button.
	/// </summary>
	[Serializable]
	internal enum ButtonVisibility
	{
		/// <summary>
		/// Button is not displayed.
		/// </summary>
		NotShown,
		/// <summary>
		/// Button is displayed even if the editor control doesn't currently have the focus.
		/// </summary>
		ShowAlways,
		/// <summary>
		/// Button is displayed only when the editor control has focus.
		/// </summary>
		ShowOnFocus
	}
	#endregion
}
