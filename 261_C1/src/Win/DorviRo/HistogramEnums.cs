// Written from their callers (no part declares them): the histogram settings of a series (ChartHistogram) and the
// older renderers name these values.
namespace C1.Win.DorviRo
{
	/// <summary>
	/// Specifies how the intervals of a histogram are made.
	/// </summary>
	public enum IntervalMethodEnum
	{
		/// <summary>IntervalNumber intervals over the data's mean plus or minus 3.5 standard deviations.</summary>
		Automatic,
		/// <summary>IntervalNumber intervals of IntervalWidth from IntervalStart.</summary>
		SemiAutomatic,
		/// <summary>The interval boundaries are the series' X values.</summary>
		XDataBoundaries
	}

	/// <summary>
	/// Specifies how a histogram shows its frequencies.
	/// </summary>
	public enum DisplayTypeEnum
	{
		/// <summary>Bars over the intervals.</summary>
		Histogram,
		/// <summary>A line through the interval frequencies.</summary>
		FrequencyGraph,
		/// <summary>A stepped line over the intervals.</summary>
		SteppedFrequencyGraph
	}
}
