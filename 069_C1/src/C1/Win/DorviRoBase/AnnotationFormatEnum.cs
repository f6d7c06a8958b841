namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Specifies the formatting of an annotation displayed on an axis.
	/// </summary>
	public enum AnnotationFormatEnum
	{
		/// <summary>
		/// Displays annotation with a custom-specified format, as set by <see cref="C1.Win.DorviRo.Axis.AnnotationFormatString">AnnotationFormatString</see>.
		/// </summary>
		NumericManual,
		/// <summary>
		/// Displays annotation with currency formatting.
		/// </summary>
		NumericCurrency,
		/// <summary>
        /// Displays annotation with general formatting.
		/// </summary>
		NumericGeneral,
		/// <summary>
		/// Displays annotation with exponential formatting.
		/// </summary>
		NumericExponential,
		/// <summary>
		/// Displays annotation with percentage formatting.		
		/// </summary>
		NumericPercentage,	
		/// <summary>
		/// Displays annotation with roundtrip formatting.		
		/// </summary>
		NumericRoundtrip,	
		/// <summary>
		/// Displays annotation with hexadecimal formatting.		
		/// </summary>
		NumericHexadecimal,	
		/// <summary>
		/// Displays annotation with custom-specified format, as set by <see cref="C1.Win.DorviRo.Axis.AnnotationFormatString">AnnotationFormatString</see>.
		/// </summary>
		DateManual,
		/// <summary>
		/// Displays annotation with date/time formatting.		
		/// </summary>
		DateShort,
		/// <summary>
		/// Displays annotation with date/time formatting.		
		/// </summary>
		DateLong,
		/// <summary>
		/// Displays annotation with date/time formatting.		
		/// </summary>
		DateFullShortTime,
		/// <summary>
		/// Displays annotation with date/time formatting.		
		/// </summary>
		DateFull			,
		/// <summary>
		/// Displays annotation with date/time formatting.		
		/// </summary>
		DateGeneralShortTime,
		/// <summary>
		/// Displays annotation with date/time formatting.		
		/// </summary>
		DateGeneral,
		/// <summary>
		/// Displays annotation with date/time formatting.		
		/// </summary>
		DateMonth,
		/// <summary>
		/// Displays annotation with date/time formatting.		
		/// </summary>
		DateRFC1123			,
		/// <summary>
		/// Displays annotation with date/time formatting.		
		/// </summary>
		DateSortable,
		/// <summary>
		/// Displays annotation with date/time formatting.		
		/// </summary>
		DateShortTime,
		/// <summary>
		/// Displays annotation with date/time formatting.		
		/// </summary>
		DateLongTime,
		/// <summary>
		/// Displays annotation with date/time formatting.		
		/// </summary>
		DateUniversalSortable,
		/// <summary>
		/// Displays annotation with date/time formatting.		
		/// </summary>
		DateUniversal,
		/// <summary>
		/// Displays annotation with date/time formatting.		
		/// </summary>
		DateYear
	}
}
