namespace C1.Win.DorviRo
{
	/// <summary>
	/// Flags selecting one or more axes.
	/// </summary>
	[System.Flags]
	public enum AxisFlagEnum
	{
		AxisX = 1,
		AxisY = 2,
		/// <summary>
		/// Combined values are bitwise ORs of the single-axis flags, e.g. AxesXY2 = AxisX|AxisY2 =
		/// 1|4 = 5.
		/// </summary>
		AxesXY = 3,
		AxisY2 = 4,
		AxesXY2 = 5,
		AxesYY2 = 6,
		AxesAll = 7,
	}

	/// <summary>
	/// Identifies an axis.
	/// </summary>
	public enum AxisIdEnum
	{
		X = 0,
		Y = 1,
		Y2 = 2,
	}

	/// <summary>
	/// Source of the axis labels.
	/// </summary>
	public enum AxisLabelsSourceEnum
	{
		SeriesLabels = 0,
		XValues = 1,
		None = 2,
	}

	/// <summary>
	/// Buttons shown on an axis scroll bar.
	/// </summary>
	[System.Flags]
	public enum AxisScrollBarButtonFlags
	{
		NoButtons = 0,
		ScrollButtons = 1,
		ScaleButton = 2,
		/// <summary>
		/// ScaleAndScrollButtons = ScrollButtons|ScaleButton = 3.
		/// </summary>
		ScaleAndScrollButtons = 3,
	}

	/// <summary>
	/// Regions of the chart.
	/// </summary>
	public enum ChartRegionEnum
	{
		None = 0,
		Control = 1,
		Header = 2,
		Footer = 3,
		Legend = 4,
		ChartArea = 5,
		XAxis = 6,
		YAxis = 7,
		Y2Axis = 8,
		PlotArea = 9,
		ChartLabel = 10,
	}

	/// <summary>
	/// Coordinates taken into account.
	/// </summary>
	public enum CoordinateFocusEnum
	{
		XCoord = 0,
		YCoord = 1,
		XandYCoord = 2,
	}
}
