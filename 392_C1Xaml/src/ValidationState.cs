namespace C1.Xaml
{
	/// <summary>
	/// Validation state of the control.
	/// </summary>
	public enum ValidationState
	{
		/// <summary>
		/// Masked content of the control is valid.
		/// </summary>
		Valid = 0,
		/// <summary>
		/// Masked content of the control is invalid and the control currently has keyboard focus.
		/// </summary>
		InvalidFocused = 1,
		/// <summary>
		/// Masked content of the control is invalid and the control doesn't have keyboard focus.
		/// In this state the control display the close brace character at the index of the first character in input sequence that is invalid.
		/// </summary>
		InvalidUnfocused = 2
	}
}
