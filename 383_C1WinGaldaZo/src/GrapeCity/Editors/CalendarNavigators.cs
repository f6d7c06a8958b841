using System;

namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region enums


	/// <summary>
	/// Specifies whether and in which visual style the previous and next buttons and the scroll bar are shown in the drop-down calendar.
	/// </summary>
	[Serializable]
	internal enum CalendarNavigators
	{
		/// <summary>
		/// The previous and next buttons and scroll bars are not displayed.
		/// </summary>
		None,
		/// <summary>
		/// The previous and next buttons and scroll bars are displayed as buttons.
		/// </summary>
		Buttons,
		/// <summary>
		/// The previous and next buttons and scroll bars are displayed as a scroll bar.
		/// </summary>
		ScrollBar,
		/// <summary>
		/// The previous and next buttons and scroll bars are displayed Outlook style.
		/// </summary>
		Outlook
	}
	#endregion
}
