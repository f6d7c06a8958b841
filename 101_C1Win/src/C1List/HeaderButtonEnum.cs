namespace C1.Win.C1List
{
	/// <summary>
	/// Identifies the specific area of the column to get the information about.
	/// </summary>
	internal enum HeaderButtonEnum
	{
		/// <summary>None.</summary>
		None = 0,
		/// <summary>Header.</summary>
		Header = 1,
		/// <summary>Footer.</summary>
		Footer = 2
	}
}
