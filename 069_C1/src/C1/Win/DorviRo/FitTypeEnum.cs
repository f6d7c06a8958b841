namespace C1.Win.DorviRo
{
	/// <summary>
	/// Defines the type of a fitted line.
	/// </summary>
	public enum FitTypeEnum
	{
		/// <summary>
		/// Lines
		/// </summary>
		Line = 0,
		/// <summary>
		/// Spline
		/// </summary>
		Spline = 1,
		/// <summary>
		/// Beziers
		/// </summary>
		Beziers = 2
	}
	/// <summary>
	/// Defines the formats available for numeric and date values.
	/// </summary>
	public enum FormatEnum
	{
		/// <summary>
		/// NumericManual
		/// </summary>
		NumericManual = 0,
		/// <summary>
		/// NumericCurrency
		/// </summary>
		NumericCurrency = 1,
		/// <summary>
		/// NumericGeneral
		/// </summary>
		NumericGeneral = 2,
		/// <summary>
		/// NumericExponential
		/// </summary>
		NumericExponential = 3,
		/// <summary>
		/// NumericPercentage
		/// </summary>
		NumericPercentage = 4,
		/// <summary>
		/// NumericRoundtrip
		/// </summary>
		NumericRoundtrip = 5,
		/// <summary>
		/// NumericHexadecimal
		/// </summary>
		NumericHexadecimal = 6,
		/// <summary>
		/// DateManual
		/// </summary>
		DateManual = 7,
		/// <summary>
		/// DateShort
		/// </summary>
		DateShort = 8,
		/// <summary>
		/// DateLong
		/// </summary>
		DateLong = 9,
		/// <summary>
		/// DateFullShortTime
		/// </summary>
		DateFullShortTime = 10,
		/// <summary>
		/// DateFull
		/// </summary>
		DateFull = 11,
		/// <summary>
		/// DateGeneralShortTime
		/// </summary>
		DateGeneralShortTime = 12,
		/// <summary>
		/// DateGeneral
		/// </summary>
		DateGeneral = 13,
		/// <summary>
		/// DateMonth
		/// </summary>
		DateMonth = 14,
		/// <summary>
		/// DateRFC1123
		/// </summary>
		DateRFC1123 = 15,
		/// <summary>
		/// DateSortable
		/// </summary>
		DateSortable = 16,
		/// <summary>
		/// DateShortTime
		/// </summary>
		DateShortTime = 17,
		/// <summary>
		/// DateLongTime
		/// </summary>
		DateLongTime = 18,
		/// <summary>
		/// DateUniversalSortable
		/// </summary>
		DateUniversalSortable = 19,
		/// <summary>
		/// DateUniversal
		/// </summary>
		DateUniversal = 20,
		/// <summary>
		/// DateYear
		/// </summary>
		DateYear = 21,
		/// <summary>
		/// UserDefined: the numeric format string of AnnoFormatString (the OLAP chart's name for NumericManual)
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		UserDefined = NumericManual
	}
}
