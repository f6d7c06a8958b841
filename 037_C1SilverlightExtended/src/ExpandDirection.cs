namespace C1.Silverlight.Extended
{
	/// <summary>
	/// Specifies the direction in which an expander expands.
	/// </summary>
	public enum ExpandDirection
	{
		/// <summary>
		///The Expander content area expands in a downward direction.
		/// </summary>
		Down,
		/// <summary>
		/// The Expander content area expands in an upward direction.
		/// </summary>
		Up,
		/// <summary>
		/// The Expander content area expands in a left direction.
		/// </summary>
		Left,
		/// <summary>
		/// The Expander content area expands in a right direction.
		/// </summary>
		Right
	}
}
