namespace C1.Win.DorviRo
{
	/// <summary>
	/// Defines how to represent a trend line for a <see cref="ChartDataSeries">Series</see>.
	/// </summary>
	public enum TrendLineTypeEnum
	{
		/// <summary>
		/// Polynomial method.
		/// </summary>
		Polynom,
		/// <summary>
		/// Least squares exponential.
		/// </summary>
		Exponent,
		/// <summary>
		/// Least squares logarithmic.
		/// </summary>
		Logarithmic,
		/// <summary>
		/// Least squares power.
		/// </summary>
		Power,
		/// <summary>
		/// Fourier method.
		/// </summary>
		Fourier,
		/// <summary>
		/// Moving average method.
		/// </summary>
		MovingAverage,
		/// <summary>
		/// Average of ditribution.
		/// </summary>
		Average,
		/// <summary>
		/// To minimum of ditribution.
		/// </summary>
		Minimum,
		/// <summary>
		/// To maximum of ditribution.
		/// </summary>
		Maximum
	}
}
