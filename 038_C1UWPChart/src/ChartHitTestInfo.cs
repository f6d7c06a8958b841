namespace C1.UWP.Chart
{
    /// <summary>
    /// Provides data returned by the <see cref="ChartBase.HitTest"/> method.
    /// </summary>
    public class ChartHitTestInfo
    {
        private double _dist;
        private IChartBase _chart;
        private _Point _pt;
        private IChartSeries _series;
        private ChartElementType _chartElement = ChartElementType.None;
        private int _pointIndex;
        private object _x = null;
        private object _y = null;
        private string __yfmt = null;
        private string __xfmt = null;
        private object _item;
        private object _percentage;

        /// <summary>
        /// PointIndex starts at -1 and Distance at NaN, which mean no data point and no distance.
        /// </summary>
        internal ChartHitTestInfo(IChartBase chart, _Point point, ChartElementType element = ChartElementType.None)
        {
            _chart = chart;
            _pt = point;
            _chartElement = element;
            _pointIndex = -1;
            _dist = double.NaN;
        }

        internal ChartHitTestInfo(IChartBase chart)
        {
            _chart = chart;
            _pt = new _Point(0, 0);
            _chartElement = ChartElementType.None;
            _pointIndex = -1;
            _dist = double.NaN;
        }


        /// <summary>
        /// Gets the <see cref="IChartBase"/> control.
        /// </summary>
        internal IChartBase Chart
        {
            get { return _chart; }
        }

        /// <summary>
        ///  Gets the position of the mouse, in control coordinates.
        /// </summary>
        public _Point Point
        {
            get { return _pt; }
        }

        /// <summary>
        /// Gets the <see cref="Series"/> object at the mouse point.
        /// </summary>
        public IChartSeries Series
        {
            get { return _series; }
            internal set { _series = value; }
        }

        /// <summary>
        /// Gets the index of data point in DataSource at the mouse position.
        /// </summary>
        public int PointIndex
        {
            get { return _pointIndex; }
            internal set { _pointIndex = value; }
        }

        /// <summary>
        /// Gets the element of chart at the mouse point.
        /// </summary>
        public ChartElementType ChartElement
        {
            get { return _chartElement; }
            internal set { _chartElement = value; }
        }

        /// <summary>
        /// Gets the distance from the mouse position to the center of the
        /// closest data point within the range specified by the minTapRange argument.
        /// </summary>
        public double Distance
        {
            get { return _dist; }
            internal set { _dist = value; }
        }

        /// <summary>
        /// Gets the data item at the mouse point.
        /// </summary>
        public object Item
        {
            // Found on first read and then cached. It stays null while PointIndex is negative.
            get
            {
                if (_item == null && PointIndex >= 0)
                {
                    if (Series != null)
                    {
                        _item = Series.GetItem(PointIndex);
                    }
                    else if (_chart is IPieChart)
                    {
                        _item = ((IPieChart)_chart).GetItem(PointIndex);
                    }
                }
                return _item;
            }
            internal set
            {
                _item = value;
            }
        }

        /// <summary>
        /// Gets the unformatted X value of the data point at the mouse position.
        /// </summary>
        public object X
        {
            // The X and Y getters cache values. A null result is fetched again on the next read,
            // because null also marks "not fetched".
            get
            {
                if (_x == null)
                {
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
        /// Gets the unformatted Y value of the data point at the mouse position.
        /// For a line, scatter or bar chart, this property returns value for the first Y, for a candle or hlc chart,
        /// the high value,for pie charts this property is not initialized (returns null) and for heat map chart 
        /// returns the color value of the item under cursor.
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
        /// Gets the percentage of the pie element(slice) that is at the specified mouse position. 
        /// Works only for pie charts. 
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


        internal ChartDataPoint DataPoint { get; private set; }

        /// <summary>
        /// This method is experimental. You are welcome to experiment with it and send us feedback,
        /// but be aware that it may be changed or removed in the release build. 
        /// Formats the specified string by replacing the keywords of the form {name} with values appropriate
        /// to this object. The list of valid keywords and their substituted values depends on the concrete
        /// <see cref="ChartHitTestInfo"/> object type and the chart type.
        /// </summary> 
        /// <param name="s">The string to format.</param>
        public string Format(string s)
        {
            Keywords kw = new Keywords(this);
            return kw.Replace(s);
        }

        internal object _xfmt
        {
            get
            {
                if (__xfmt == null)
                {
                    object val = _getValue(1, true);
                    if (val != null)
                    {
                        __xfmt = val.ToString();
                    }
                }
                return __xfmt;
            }
        }

        internal object _yfmt
        {
            get
            {
                if (__yfmt == null)
                {
                    object val = _getValue(0, true);
                    if (val != null)
                    {
                        // Floating values show up to two decimals with no padding. For example,
                        // 3.14159 becomes "3.14".
                        if (val is double || val is float)
                        {
                            __yfmt = string.Format("{0:###.##}", val);
                        }
                        else
                        {
                            __yfmt = val.ToString();
                        }
                    }
                }
                return __yfmt;
            }
        }

        /// <summary>
        /// Sets the series and the index of the data point in it.
        /// </summary>
        /// <param name="series"></param>
        /// <param name="pi"></param>
        internal void SetData(IChartSeries series, int pi = -1)
        {
            _series = series;
            _pointIndex = pi;
        }

        /// <summary>
        /// Takes the point index from the data point. The series is set only for a series chart and
        /// an in-range SeriesIndex.
        /// </summary>
        internal void SetDataPoint(ChartDataPoint dataPoint)
        {
            DataPoint = dataPoint;
            if (dataPoint != null)
            {
                _pointIndex = dataPoint.PointIndex;
                var chart = _chart as IChart;
                if (chart != null)
                {
                    int index = dataPoint.SeriesIndex;
                    if (index >= 0 && index < chart.Series.Count)
                    {
                        _series = chart.Series[index];
                    }
                }
            }
        }

        /// <summary>
        /// Gets formatted or unformatted value by the index in the point array.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="formatted"></param>
        private object _getValue(int index, bool formatted)
        {
            // For pie charts the slice value is returned whatever index or formatted is, so X, Y
            // and their formatted forms are the same value.
            var pieChart = _chart as IPieChart;
            if (pieChart != null)
            {
                if (PointIndex < 0)
                    return null;
                return pieChart.GetValues()[PointIndex];
            }
            var chart = _chart as IChart;
            object result = null;
            double? dv = null;
            if (chart != null)
            {
                int pi = PointIndex;
                bool isRotated = chart.IsRotated();
                if (Series != null && pi >= 0)
                {
                    double[] values = Series.GetValues(index);
                    DataType dtype = Series.GetDataType(index);
                    if (values != null && PointIndex < values.Length)
                    {
                        dv = values[PointIndex];
                        if (dtype == DataType.Date && !formatted)
                        {
                            result = DataUtils.FromOADate(dv.Value);
                        }
                        else
                        {
                            result = dv;
                        }
                    }
                    // undefined X? try array of Text values:
                    else if (index == 1)
                    {
                        var list = chart.GetXItems();
                        if (list != null && PointIndex < list.Count)
                        {
                            result = list[PointIndex];
                        }
                    }
                }
                if (dv != null && formatted)
                {
                    // On a rotated chart the axes swap roles, so Y is formatted by the X axis and
                    // X by the Y axis.
                    if (isRotated)
                    {
                        if (index == 0)
                        {
                            result = Series.AxisX != null ? Series.AxisX.FormatValue(dv.Value) : chart.AxisX.FormatValue(dv.Value);
                        }
                        else if (index == 1)
                        {
                            result = Series.AxisY != null ? Series.AxisY.FormatValue(dv.Value) : chart.AxisY.FormatValue(dv.Value);
                        }
                    }
                    else
                    {
                        if (index == 0)
                        {
                            result = Series.AxisY != null ? Series.AxisY.FormatValue(dv.Value) : chart.AxisY.FormatValue(dv.Value);
                        }
                        else if (index == 1)
                        {
                            result = Series.AxisX != null ? Series.AxisX.FormatValue(dv.Value) : chart.AxisX.FormatValue(dv.Value);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the percentage of the pie element 
        /// </summary>
        private object GetPercentage()
        {
            // Returns the slice's share of the total as a percent string, for example 25 of 100
            // gives "25.00 %" in an invariant-style culture. Non-pie charts get the int 0.
            var pieChart = _chart as IPieChart;
            if (pieChart != null)
            {
                if (PointIndex < 0)
                    return null;
                var values = pieChart.GetValues();
                var sum = 0d;
                for (var i = 0; i < values.Length; i++)
                    sum += values[i];
                return (values[PointIndex] / sum).ToString("P");
            }
            return 0;
        }
    }
}
