using System;
using System.Drawing;


namespace C1.Win.DorviRo
{
	/// <summary>
	/// Arguments passed to the ChartDataSeries.PostDrawSeries event.
	/// </summary>
	public class PostDrawSeriesEventArgs : EventArgs
	{
		/// <summary>
		/// Creates a new PostDrawSeriesEventArgs 
		/// object.
		/// </summary>
		/// <param name="Series">Chart data series object.</param>
		/// <param name="Graphics">Graphics object used for drawing.</param>
		internal PostDrawSeriesEventArgs(ChartDataSeries Series, Graphics Graphics)
		{
			_series = Series;
			_graphics = Graphics;
		}

		/// <summary>
		/// Both are set in the constructor and are read-only, so handlers cannot replace them.
		/// </summary>
		Graphics _graphics;
		ChartDataSeries _series;

		/// <summary>
		/// Gets the graphics object used for drawing.
		/// </summary>
		public Graphics Graphics
		{
			get
			{
				return(_graphics);
			}
		}

		/// <summary>
		/// Gets the chart data series object that was drawn.
		/// </summary>
		public ChartDataSeries Series
		{
			get
			{
				return(_series);
			}
		}
	}

	/// <summary>
	/// Arguments passed before a chart data series is drawn.
	/// </summary>
	public class DrawSeriesEventArgs : PostDrawSeriesEventArgs
	{
		/// <summary>
		/// Creates a new DrawSeriesEventArgs 
		/// object.
		/// </summary>
		/// <param name="Series">Chart data series object.</param>
		/// <param name="Graphics">Graphics object used for drawing.</param>
		internal DrawSeriesEventArgs(ChartDataSeries Series, Graphics Graphics) : base(Series, Graphics)
		{
		}

		/// <summary>
		/// Starts false, so the series is drawn unless a handler sets Cancel.
		/// </summary>
		bool _cancel;

		/// <summary>
		/// Gets or sets the value that determines whether the series will
		/// be drawn by the control.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return(_cancel);
			}
			set
			{
				_cancel = value;
			}
		}
	}
}
