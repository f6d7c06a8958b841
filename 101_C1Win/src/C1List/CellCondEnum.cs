namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies the way to conditionaly format a cell.
	/// </summary>
	internal enum CellCondEnum
	{
		/// <summary>The conditional formatting is based on the spreadsheet style formula for conditional formatting.</summary>
		CCOND_STATUS,
		/// <summary>The conditional formatting is based on regular expression match.</summary>
		CCOND_REGEX
	}
}
