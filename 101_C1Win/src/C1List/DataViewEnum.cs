namespace C1.Win.C1List
{
	/// <summary>
	/// 
	/// DataViewEnum  Specifies the display mode of the
	/// C1.Win.C1List.C1TrueDBDropdown.ListView property.
	/// </summary>
	public enum DataViewEnum
	{
		/// <summary>
		/// The default display mode, with one line per row.
		/// </summary>
		Normal = 0,

		/// <summary>
		/// Shows list in multiple lines
		/// </summary>
		MultipleLines = 1,
	};
}
