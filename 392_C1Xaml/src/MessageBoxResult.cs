namespace C1.Xaml
{
	/// <summary>
	/// Specifies that identifies which button was clicked by the user.
	/// </summary>
	public enum MessageBoxResult
	{
		/// <summary>
		/// Nothing is returned from the message box.
		/// </summary>
		None = 0,
		/// <summary>
		/// The message box return value is OK.
		/// </summary>
		OK = 1,
		/// <summary>
		/// The message box return value is Cancel.
		/// </summary>
		Cancel = 2
	}
}
