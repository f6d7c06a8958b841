namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies or indicates the matching mode when typing text into a control.
	/// </summary>
	public enum MatchEntryEnum
	{
		/// <summary>
		/// Specifies that the control is to do no matching.
		/// </summary>
		None = 0,	// Autofill is off
		/// <summary>
		/// Specifies that the control is to match the beginning characters of a field entry.
		/// </summary>
		Standard = 1,	// Autofill is normal
		/// <summary>
		/// Specifies that the control is to match a phrase in a column's contents.
		/// </summary>
		Extended = 2,	// Autofill is extended
	};
}
