namespace C1.iOS.Grid
{
	/// <summary>
	/// Defines whether an object can be selected.
	/// </summary>
	public enum GridSelectedState
	{
		/// <summary>
		/// The object cannot be selected.
		/// </summary>
		None,

		/// <summary>
		/// The object can be selected.
		/// </summary>
		Selected,
	}
}
