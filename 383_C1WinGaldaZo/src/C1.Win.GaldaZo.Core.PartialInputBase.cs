namespace C1.Win.GaldaZo
{
	#region InitialSelectionEnum

	/// <summary>
	/// Specifies the type of behavior to use for the text selection when focus enters
	/// the control.
	/// </summary>
	public enum InitialSelectionEnum
	{
		/// <summary>
		/// If the text of the control is not empty, selects all the characters. Otherwise just 
		/// sets the cursor there.
		/// </summary>
		SelectAll,
		/// <summary>
		/// Set the cursor before the first character.
		/// </summary>
		CaretAtStart,
		/// <summary>
		/// Set the cursor after the last character..
		/// </summary>
		CaretAtEnd,
		/// <summary>
		/// Use the default behaviors. It is the same as SelectAll.
		/// </summary>
		Default
	}

	#endregion
}
