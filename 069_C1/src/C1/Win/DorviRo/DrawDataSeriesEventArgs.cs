using System;
using System.Drawing;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Event data for the DorviRo.DrawDataSeries event.
	/// </summary>
	/// <remarks>
	/// You should set the Brush property, if you want to change any default colors. 
	/// The chart provides the information about the various properties used to render the series. 
	/// Also, the IsLegend property is read-only and is valuable only for information purposes for the particular event call.
	/// </remarks>
	public class DrawDataSeriesEventArgs : EventArgs
	{
		private int seriesIndex;
		private int groupIndex;
		private Brush brush;
		/// <summary>
		/// Defaults to true: a brush the handler assigns is disposed by the chart unless this is
		/// cleared, so a brush reused across calls needs it set to false.
		/// </summary>
		private bool disposeBrush = true;
		private RectangleF bounds = RectangleF.Empty;
		private bool isLegend;

		/// <summary>
		/// isLegend stays false, so this overload is for plotting the series itself.
		/// </summary>
		internal DrawDataSeriesEventArgs(int group, int series, RectangleF rect)
		{
			groupIndex = group;
			seriesIndex = series;
			bounds = rect;
		}
		/// <summary>
		/// Used when the same series is drawn as a legend sample, with smaller bounds.
		/// </summary>
		internal DrawDataSeriesEventArgs(int group, int series, RectangleF rect, bool legend)
		{
			groupIndex = group;
			seriesIndex = series;
			bounds = rect;
			isLegend = legend;
		}

		
		/// <summary>
		/// Index of ChartGroup
		/// </summary>
		[Summary("Gets index of chart group.")]
		public int GroupIndex
		{
			get { return groupIndex; }
		}

		/// <summary>
		/// Index of ChartDataSeries
		/// </summary>
		[Summary("Gets index of chart data series.")]
		public int SeriesIndex
		{
			get { return seriesIndex; }
		}

		/// <summary>
		/// A Brush that will be used for plotting.
		/// </summary>
		[Summary("Gets or sets a brush that will be used for data plotting.")]
		public Brush Brush
		{
			// Stays null unless a handler sets it; only a set brush replaces the default colours.
			get { return brush; }
			set { brush = value; }
		}

		/// <summary>
		/// Indicates that the Brush should be disposed by chart.
		/// </summary>
		[Summary("Gets or sets a value indicating whether the brush should be disposed by chart.")]
		public bool DisposeBrush
		{
			get { return disposeBrush; }
			set { disposeBrush = value; }
		}

		/// <summary>
		/// Bounding rectangle in that series will be plotted.
		/// </summary>
		[Summary("Gets bounds in that data series will be plotted.")]
		public RectangleF Bounds
		{
			get { return bounds; }
		}

		/// <summary>
		/// A value indicating whether a legend item is drawn.
		/// </summary>
		[Summary("Gets a value indicating whether the legend item is drawing.")]
		public bool IsLegend
		{
			get { return isLegend; }
		}
	}
}
