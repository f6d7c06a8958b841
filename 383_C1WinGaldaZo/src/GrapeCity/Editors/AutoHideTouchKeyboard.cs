namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region enums

	/// <summary>
	/// Sets the behavior of the embedded virtual Touch Keyboard when it is shown.
	/// </summary>
	internal enum AutoHideTouchKeyboard
	{
		/// <summary>
		/// Disable the auto-show, auto-hide behavior of the embedded Touch Keyboard.
		/// </summary>
		None,
		/// <summary>
		/// Enables auto-show and auto-hide.
		/// </summary>
		AutoHide,
		/// <summary>
		/// Enables hide and reshow, in which the Touch Keyboard hides briefly when focus is moved to a new input area.
		/// </summary>
		HideAndReshow
	}
	#endregion
}
