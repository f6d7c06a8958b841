using System;
using System.Linq;


namespace C1.Xamarin.Forms.Chart
{
	/// <summary>
	/// Describes the result of a call to <see cref="C1BaseChart.HitTest"/>. 
	/// Returns the information of current <see cref="ChartElementType"/>, <see cref="IChartSeries"/>, <see cref="ChartDataPoint"/>, and distance from the mouse to the element.
	/// </summary>
	public class ChartHitTestInfo
	{
		private IChartBase _chart;
		
		private ChartElementType _chartElement = ChartElementType.None;
		private _Point _pt;
        private IChartSeries _series;
        private int _pointIndex;
		private double _dist;
		private object _item;
		private object _x;
		private string __xfmt;
		private object _y;
		private string __yfmt;
		private object _percentage;

		/// <summary>
		/// A point index of -1 and a distance of NaN mean that no point has been resolved.
		/// </summary>
		internal ChartHitTestInfo(IChartBase chart, _Point point, ChartElementType element = ChartElementType.None)
		{
			_chart = chart;
			_pt = point;
			_chartElement = element;
			_pointIndex = -1;
			_dist = Double.NaN;
		}

		/// <summary>
		/// internal Constructor
		/// </summary>
		/// <param name="chart">
		/// Chart
		/// </param>
		internal ChartHitTestInfo(IChartBase chart)
		{
			_chart = chart;
			_pt = new _Point(0, 0);
			_chartElement = ChartElementType.None;
			_pointIndex = -1;
			_dist = Double.NaN;
		}

		/// <summary>
		/// chart
		/// </summary>
		internal IChartBase Chart
		{
			get { return _chart; }
		}

		/// <summary>
		/// Gets the mouse point
		/// </summary>
		public _Point Point
		{
			get { return _pt; }
		}

		/// <summary>
		/// Gets the <see cref="IChartSeries"/>.
		/// </summary>
		public IChartSeries Series 
		{
			get { return _series; }
			internal set { _series = value; }
		}

		/// <summary>
		/// Gets the index of target point in <see cref="IChartSeries"/>.
		/// </summary>
		public int PointIndex 
		{
			get { return _pointIndex; }
			internal set { _pointIndex = value; }
		}

		/// <summary>
		/// Gets the part of chart at hit test point.
		/// </summary>
		public ChartElementType ChartElement 
		{
			get { return _chartElement; }
			internal set { _chartElement = value; }
		}

		/// <summary>
		/// Gets the distance in pixels from the mouse to the element
		/// </summary>
		public double Distance 
		{
			get { return _dist; }
			internal set { _dist = value; }
		}
		
		public object Item
		{
            get
            {
                // Resolved on first read and cached. The series takes precedence over a pie chart.
                // A null result is not cached, so the lookup repeats on the next read.
                if (_item == null && PointIndex >= 0)
                {
                    if (Series != null)
                        _item = Series.GetItem(PointIndex);
                    else if (_chart is IPieChart)
                        _item = ((IPieChart)_chart).GetItem(PointIndex);
                }
                return _item;
            }
            internal set
            {
                _item = value;
            }
		}

		/// <summary>
		/// X data, or YData in case chart rotation is true
		/// </summary>
		public object X
		{
			get
			{
				if (_x == null)
				{
					// X reads dimension 1 and Y reads dimension 0, the same dimension order that
					// series use for values. Null results are retried on every read.
					_x = _getValue(1, false);
				}
				return _x;
			}
			internal set
			{
				_x = value;
			}
		}

		/// <summary>
		/// Y data, or XData in case chart rotation is true
		/// </summary>
		public object Y
		{
			get
			{
				if (_y == null)
				{
					_y = _getValue(0, false);
				}
				return _y;
			}
			internal set
			{
				_y = value;
			}
		}

		/// <summary>
		/// Percentage for pie chart or flexpie
		/// </summary>
		public object Percentage
		{
			get
			{
				if (_percentage == null)
				{
					_percentage = GetPercentage();
				}
				return _percentage;
			}
			internal set
			{
				_percentage = value;
			}
		}

        /// <summary>
		/// Gets the data point (X and Y values). If the index or the series is not determined, it will be null
		/// </summary>
		internal ChartDataPoint DataPoint { get; private set; }

        // load x or y data from the associated series
        private object _getValue(int index, bool formatted)
        {
            // check pie chart
            var p = _chart as IPieChart;
            // A pie chart has no separate X and Y, so both return the slice value at PointIndex.
            if (p != null)
            {
                // pie chart does not have x,y data so just return the value
                if (PointIndex < 0)
                    return null;
                var values = p.GetValues();
                return values[PointIndex];
            }

            // check regular chart
            var cp = _chart as IChart;
            object ret = null;
            double? v = null;
            if (cp != null)
            {
                var ptIdx = PointIndex;
                var rotated = cp.IsRotated();
                
                if(Series != null && ptIdx >= 0)
                {
                    // load data from associated series
                    var values = Series.GetValues(index);
                    var type = Series.GetDataType(index);

                    // Series values take precedence. X items are used for X only when the series
                    // has no values there, or when the index is past the end of those values.
                    if (values != null && PointIndex < values.Length)
                    {
                        v = values[PointIndex];
                        // Date values are stored as OLE automation numbers and are converted back
                        // to DateTime unless a formatted result is wanted.
                        if (type == DataType.Date && !formatted)
                        {
                            ret = DataUtils.FromOADate(v.Value);
                        }
                        else
                        {
                            ret = v;
                        }
                    }
                    else if (index == 1)
                    {
                        // load the x axis value
                        var xItems = cp.GetXItems();
                        if (xItems != null && PointIndex < xItems.Count)
                        {
                            ret = xItems[PointIndex];
                        }
                    }
                }
                // Formatting applies only when a numeric value was found. When the chart is
                // rotated, dimension 0 is formatted by the X axis and dimension 1 by the Y axis.
                if(v.HasValue && formatted)
                {
                    // get the formated string
                    if (rotated)
                    {
                        if (index == 0) // xaxis
                        {
							// An axis set on the series overrides the chart's axis.
							if (Series.AxisX != null)
								ret = Series.AxisX.FormatValue(v.Value);
							else
								ret = cp.AxisX.FormatValue(v.Value);
                        }
                        else if (index == 1) // yaxis
                        {
                            if (Series.AxisY != null)
								ret = Series.AxisY.FormatValue(v.Value);
							else
								ret = cp.AxisY.FormatValue(v.Value);
						}
                    }
                    else
                    {
                        if (index == 0) // yaxis
                        {
                            if (Series.AxisY != null)
								ret = Series.AxisY.FormatValue(v.Value);
							else
								ret = cp.AxisY.FormatValue(v.Value);
						}
                        else if (index == 1) // xaxis
                        {
                            if (Series.AxisX != null)
								ret = Series.AxisX.FormatValue(v.Value);
							else
								ret = cp.AxisX.FormatValue(v.Value);
						}
                    }
                }
            }
            return ret;
        }

		private object GetPercentage()
		{
			// check pie chart
			var p = _chart as IPieChart;
			if (p != null)
			{
				// pie chart does not have x,y data so just return the value
				if (PointIndex < 0)
					return null;
				var values = p.GetValues();
                // The share of the total is formatted with "P". For example, values 1, 1 and 2 at
                // index 2 give 0.5, which shows as fifty percent in the current culture's style.
                double sum = 0;
				for (int i = 0; i < values.Length; i++)
				{
                    sum += values[i];
				}
				return (values[PointIndex] / sum).ToString("P");
			}
			// Charts that are not pie charts get a boxed int 0, not a string.
			return 0;
		}
	}
}
