namespace C1.Xaml.Sparkline
{
	/// <summary>
	/// Define the min/max of the axis.
	/// </summary>
	public enum SparklineAxisMinMax
	{
		/// <summary>
		/// Automatically calculates the highest and lowest value of an individual sparkline.
		/// </summary>
		Individual,
		/// <summary>
		/// Group sets a common axis for grouped sparklines in the same directioin.
		/// </summary>
		Group,
		/// <summary>
		/// Custom sets the axis by using the <see cref="C1.Xaml.Sparkline.C1Sparkline.MinMaxValue"/> property.
		/// </summary>
		Custom
	}
}
