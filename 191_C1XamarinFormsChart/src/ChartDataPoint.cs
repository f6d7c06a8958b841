using System;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart
{
	/// <summary>
	/// The data point with in a series
	/// </summary>
	public class ChartDataPoint
	{
		/// <summary>
		/// These are set only in the constructor. All other members have internal setters and are
		/// filled by the chart.
		/// </summary>
		private int _seriesIndex;
		private int _pointIndex;
		private double _dataX;
		private double _dataY;

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartDataPoint"/> class.
		/// </summary>
		/// <param name="seriesIndex">Series Index</param>
		/// <param name="pointIndex">Point Index</param>
		/// <param name="dataX">X data value</param>
		/// <param name="dataY">Y data value</param>
		public ChartDataPoint(int seriesIndex, int pointIndex, double dataX = Double.NaN, double dataY = Double.NaN)
		{
			// An omitted X or Y stays NaN, which marks it as absent. The numeric properties below
			// default to 0 instead.
			_seriesIndex = seriesIndex;
			_pointIndex = pointIndex;
			_dataX = dataX;
			_dataY = dataY;
		}

		/// <summary>
		/// index of series
		/// </summary>
		public int SeriesIndex { get { return _seriesIndex; } }

		/// <summary>
		/// index of point in series
		/// </summary>
		public int PointIndex { get { return _pointIndex; } }

		/// <summary>
		/// X value at point in series
		/// </summary>
		public double DataX { get { return _dataX; } }

		/// <summary>
		/// Y value at point in series
		/// </summary>
		public double DataY { get { return _dataY; } }

		/// <summary>
		/// for Bubble chart say so
		/// </summary>
		public double BubbleSize { get; internal set; }

		/// <summary>
		/// High of candlestick chart
		/// </summary>
		public double High { get; internal set; }

		/// <summary>
		/// low of candlestick chart
		/// </summary>
		public double Low { get; internal set; }

		/// <summary>
		/// Open of candlestick chart
		/// </summary>
		public double Open { get; internal set; }

		/// <summary>
		/// close
		/// </summary>
		public double Close { get; internal set; }
		
		/// <summary>
		/// This and the members below start as null until the chart fills them.
		/// </summary>
		public string SeriesName { get; internal set; }

		/// <summary>
		/// Labels for X-axis
		/// </summary>
		public string ValueX { get; internal set; }

		/// <summary>
		/// Current value
		/// </summary>
		public object ValueY { get; internal set; }

		public _Point Point { get; internal set; }

		public string Name { get; internal set; }

		public object Percentage { get; internal set; }

		public object Value { get; internal set; }

		/// <summary>
		/// Gets the DataObject. Refer to the DataPoint in the itemsource corresponding to the mouse point.
		/// </summary>
		public object DataObject { get; internal set; }
	}
}
