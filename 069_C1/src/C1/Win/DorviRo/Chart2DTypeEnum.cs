namespace C1.Win.DorviRo
{
	/// <summary>
	/// Defines the different chart 2D types (XYPlot, Pie, Bar...) that can be displayed on the DorviRo.
	/// </summary>
	public enum Chart2DTypeEnum {

		/// <summary>
		/// Default.
		/// </summary>
		XYPlot,
		/// <summary>
		/// Pie.
		/// </summary>
		Pie,
		/// <summary>
		/// Bar.
		/// </summary>
		Bar,
		/// <summary>
		/// Area.
		/// </summary>
		Area,
		/// <summary>
		/// Polar.
		/// </summary>
		Polar,
		/// <summary>
		/// Radar.
		/// </summary>
		Radar,
		/// <summary>
		/// Bubble.
		/// </summary>
		Bubble,
		/// <summary>
		/// HiLo.
		/// </summary>
		HiLo,
		/// <summary>
		/// HiLoOpenClose.
		/// </summary>
		HiLoOpenClose,
		/// <summary>
		/// Candle.
		/// </summary>
		Candle,
		/// <summary>
		/// Gantt chart type.
		/// </summary>
		Gantt,
		// the types the chart groups of 068 also handle
		Step,
		Histogram,
	}
}
