namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies the match compare style.
	/// </summary>
	public enum MatchCompareEnum
	{
		/// <summary>
		/// 
		/// MatchCompareEnum.LessThan  Use C1TrueDBGrid.CompareFunctions.LessThan match style.
		/// </summary>
		LessThan = 0,

		/// <summary>
		/// 
		/// MatchCompareEnum.LessThanOrEqual  Use C1TrueDBGrid.CompareFunctions.LessThanOrEqual match style.
		///</summary>
		LessThanOrEqual = 1,

		/// <summary>
		/// 
		/// MatchCompareEnum.Equal  Use C1TrueDBGrid.CompareFunctions.Equal match style.
		///</summary>
		Equal = 2,

		/// <summary>
		/// 
		/// MatchCompareEnum.GreaterThanOrEqual  Use C1TrueDBGrid.CompareFunctions.GreaterThanOrEqual match style.
		///</summary>
		GreaterThanOrEqual = 3,
		
		/// <summary>
		/// 
		/// MatchCompareEnum.GreaterThan  Use C1TrueDBGrid.CompareFunctions.GreaterThan match style.
		///</summary>
		GreaterThan = 4,

		/// <summary>
		/// 
		/// MatchCompareEnum.PartiallyEqual  Use C1TrueDBGrid.CompareFunctions.PartiallyEqual match style.
		///</summary>
		PartiallyEqual = 5,

		/// <summary>
		/// MatchCompareEnum.IncludeEqual  Use C1TrueDBGrid.CompareFunctions.IncludeEqual match style.
		/// </summary>
		IncludeEqual = 6,
	};
}
