namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies the conditions under which you can change a row height.
	/// </summary>
	public enum RowSizingEnum
	{
		/// <summary>
		/// Row heights cannot be resized.
		/// </summary>
		None = 0,
		/// <summary>
		/// Row heights can only be resized all at once.
		/// </summary>
		AllRows = 1,
		/// <summary>
		/// Each row height can be sized individually.
		/// </summary>
		IndividualRows = 2,
	};
}
