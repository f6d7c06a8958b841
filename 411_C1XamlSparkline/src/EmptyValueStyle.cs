namespace C1.Xaml.Sparkline
{
	/// <summary>
	/// The options of how to handle empty value in the staring data source.
	/// </summary>
	/// <remarks>When there is an empty value in the data source you can instruct Sparkline to treat the value as zero, set the empty value as a gap,
	/// or connect the values on either side of the gap.</remarks>
	public enum EmptyValueStyle
	{
		/// <summary>
		/// Renders a data marker as a GaP.
		/// </summary>
		Gaps,
		/// <summary>
		/// Treats an empty value as zero.
		/// </summary>
		Zero,
		/// <summary>
		/// Points in the gap are omitted and the remaining data points are connected by a line.
		/// </summary>
		Connect
	}
}
