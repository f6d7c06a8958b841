namespace C1.Xaml
{
	/// <summary>
	/// Enumerates flags that indicate when a <see cref="C1MaskedTextBox"/> control should select its text content when it receives focus.
	/// </summary>
	public enum SelectOnFocusCondition
	{
		/// <summary>
		/// The text content is never selected when the control receives focus.
		/// </summary>
		Never = 0,
		/// <summary>
		/// The text content is always selected when the control receives focus.
		/// </summary>
		Always = 1,
		/// <summary>
		/// The text content is selected when the control receives focus and contains a default value.
		/// </summary>
		OnDefaultSelection = 2
	}
}
