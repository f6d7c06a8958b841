namespace C1.Android.Chart
{
    /// <summary>
    /// Represents a data point of the chart.
    /// </summary>
    public class ChartDataPoint
    {
        private int _seriesIndex;
        private int _pointIndex;
        private double _dataX;
        private double _dataY;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartDataPoint"/> class.
        /// </summary>
        /// <param name="seriesIndex">Series index.</param>
        /// <param name="pointIndex">Point index.</param>
        public ChartDataPoint(int seriesIndex, int pointIndex, double dataX = double.NaN, double dataY = double.NaN)
        {
            _seriesIndex = seriesIndex;
            _pointIndex = pointIndex;
            _dataX = dataX;
            _dataY = dataY;
        }

        /// <summary>
        /// Gets the seriesIndex which identify which <see cref="IChartSeries"/> been hit.
        /// </summary>
        public int SeriesIndex
        {
            get { return _seriesIndex; }
        }

        /// <summary>
        /// Gets the pointIndex which identify which point of the <see cref="IChartSeries"/> been hit.
        /// </summary>
        public int PointIndex { get { return _pointIndex; } }

        /// <summary>
        /// Gets the value of <see cref="ChartSeries.BindingX"/> according to elementIndex.
        /// Remark: It will return double.NaN when binding data is string or date.
        /// </summary>
        public double DataX
        {
            get { return _dataX; }
        }

        /// <summary>
        /// Gets the value of <see cref="ChartSeries.Binding"/> according to elementIndex.
        /// </summary>
        public double DataY { get { return _dataY; } }

        /// <summary>
        /// Gets the size of the bubble at the specified point (available only for bubble charts).
        /// </summary>
        public double BubbleSize { get; internal set; }

        /// <summary>
        /// Gets the high value of the data point for financial chart.
        /// </summary>
        public double High { get; internal set; }

        /// <summary>
        /// Gets the low value of the data point for financial chart.
        /// </summary>
        public double Low { get; internal set; }

        /// <summary>
        /// Gets the open value of the data point for financial chart.
        /// </summary>
        public double Open { get; internal set; }

        /// <summary>
        /// Gets the close value of the data point for financial chart.
        /// </summary>
        public double Close { get; internal set; }

        /// <summary>
        /// Gets the name of the ChartSeries.
        /// </summary>
        public string SeriesName { get; internal set; }

        /// <summary>
        /// Gets the formatted X value.
        /// </summary>
        public string ValueX { get; internal set; }

        /// <summary>
        /// Gets the formatted Y value.
        /// </summary>
        public object ValueY { get; internal set; }

        /// <summary>
        /// Gets the point object related to this data.
        /// </summary>
        public _Point Point { get; internal set; }

        /// <summary>
        /// Gets the name of the series associated with this data point.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Gets the percentage out of the total value of data points in the collection.
        /// This property is applicable only to pie charts.
        /// </summary>
        public object Percentage { get; internal set; }

        /// <summary>
        /// Gets the value of this data point. This property is normally populated only for pie charts.
        /// </summary>
        public object Value { get; internal set; }

        /// <summary>
        /// Gets the data which bind to the current point.
        /// </summary>
        public object DataObject { get; internal set; }
    }

    /// <summary>
    /// Contains information about a hit test result.
    /// </summary>
    public class ChartHitTestInfo
    {
        IChartBase _chart;
        _Point _pt;
        ChartElementType _chartElement = ChartElementType.None;
        IChartSeries _series;
        int _pointIndex;
        double _dist;
        object _item;

        internal ChartHitTestInfo(IChartBase chart, _Point point, ChartElementType element = ChartElementType.None)
        {
            _chart = chart;
            _pt = point;
            _chartElement = element;
            // -1 means no data point was hit; Item and the X and Y values stay unresolved while it
            // holds.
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

        internal IChartBase Chart { get { return _chart; } }

        /// <summary>
        /// Gets coordinates of the hit test point.
        /// </summary>
        public _Point Point { get { return _pt; } }

        /// <summary>
        /// Gets series hit by point.
        /// </summary>
        public IChartSeries Series
        {
            get { return _series; }
            internal set { _series = value; }
        }

        /// <summary>
        /// Gets the index of the data point hit.
        /// </summary>
        public int PointIndex
        {
            get { return _pointIndex; }
            internal set { _pointIndex = value; }
        }

        /// <summary>
        /// Gets chart element hit by point.
        /// </summary>
        public ChartElementType ChartElement
        {
            get { return _chartElement; }
            internal set { _chartElement = value; }
        }

        /// <summary>
        /// Gets the distance between the hit point and the marker or the line hit.
        /// </summary>
        public double Distance
        {
            get { return _dist; }
            internal set { _dist = value; }
        }

        /// <summary>
        /// Gets the item hit off the <see cref="IChartBase.ItemsSource"/>.
        /// </summary>
        public object Item
        {
            get
            {
                // Resolved lazily and cached. Series items are used first, and a pie chart's items
                // when no series is set.
                if (_item == null && PointIndex >= 0)
                {
                    if (Series != null)
                    {
                        _item = Series.GetItem(PointIndex);
                    }
                    else
                    {
                        IPieChart pie = _chart as IPieChart;
                        if (pie != null)
                            _item = pie.GetItem(PointIndex);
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
        /// Gets X value of the data point hit.
        /// </summary>
        public object X
        {
            get
            {
                // The value is cached on first read; a null result is looked up again on each
                // read.
                if (_x == null)
                    _x = _getValue(1, false);
                return _x;
            }
            internal set
            {
                _x = value;
            }
        }
        object _x;

        /// <summary>
        /// Gets Y value of the data point hit.
        /// </summary>
        public object Y
        {
            get
            {
                if (_y == null)
                    _y = _getValue(0, false);
                return _y;
            }
            internal set
            {
                _y = value;
            }
        }
        object _y;

        /// <summary>
        /// Gets point formatted X value.
        /// </summary>
        internal object _xfmt
        {
            get
            {
                if (__xfmt == null)
                {
                    object val = _getValue(1, true);
                    if (val != null)
                        __xfmt = val.ToString();
                }
                return __xfmt;
            }
        }
        string __xfmt;

        /// <summary>
        /// Gets point formatted Y value.
        /// </summary>
        internal object _yfmt
        {
            get
            {
                if (__yfmt == null)
                {
                    object val = _getValue(0, true);
                    if (val != null)
                    {
                        // Doubles and floats get at most two decimals with no padding, so 3.14159
                        // becomes "3.14".
                        if (val is double || val is double || val is float)
                            __yfmt = string.Format("{0:###.##}", val);
                        else
                            __yfmt = val.ToString();
                    }
                }
                return __yfmt;
            }
        }
        string __yfmt;

        /// <summary>
        /// In a PieChart, gets the Percentage corresponded to the value.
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
        object _percentage;

        internal ChartDataPoint DataPoint { get; private set; }

        /// <summary>
        /// Gets a formatted text with point data.
        /// </summary>
        /// <param name="s">The string value representation of point data to format.</param>
        /// <returns>The formatted text.</returns>
        public string Format(string s)
        {
            // replace format fields with point data
            Keywords kw = new Keywords(this);
            return kw.Replace(s);
        }

        internal void SetData(IChartSeries series, int pi = -1)
        {
            _series = series;
            _pointIndex = pi;
        }

        internal void SetDataPoint(ChartDataPoint dataPoint)
        {
            DataPoint = dataPoint;
            if (dataPoint != null)
            {
                _pointIndex = dataPoint.PointIndex;

                IChart ichart = _chart as IChart;
                if (ichart != null)
                {
                    int i = dataPoint.SeriesIndex;
                    // A series index out of range leaves Series as it was, and only the point
                    // index is copied.
                    if (i >= 0 && i < ichart.Series.Count)
                    {
                        _series = ichart.Series[i];
                    }
                }
            }
        }

        // get value according to DataType
        // index=1:x; index=0:y
        private object _getValue(int index, bool formatted)
        {
            IPieChart pie = _chart as IPieChart;
            if (pie != null)
            {
                if (PointIndex < 0)
                    return null;
                var vals = pie.GetValues();
                // A pie has one value per point, so the same value is returned for X and for Y,
                // formatted or not.
                return vals[PointIndex];
            }

            IChart chart = _chart as IChart;
            object val = null;

            double? double_val = null;
            if (chart != null)
            {
                int pi = PointIndex;
                bool rotated = chart.IsRotated();
                if (Series != null && pi >= 0)//XY etc. get x&y
                {
                    var xy = Series.GetValues(index);
                    var dt = Series.GetDataType(index);
                    // Numeric values come first, and the category items are the fallback for X
                    // when the series has no numeric X.
                    if (xy != null && PointIndex < xy.Length)
                    {
                        double_val = xy[PointIndex];
                        // Unformatted dates come back as DateTime; formatted reads keep the raw OA
                        // number for the axis formatter.
                        if (dt == DataType.Date && !formatted)
                            val = DataUtils.FromOADate((double)double_val);
                        else
                            val = double_val;
                    }
                    else if (index == 1)
                    {
                        var items = chart.GetXItems();
                        if (items != null && PointIndex < items.Count)
                            val = items[PointIndex];
                    }
                }

                if (double_val != null && formatted)
                {
                    // On a rotated chart the X axis shows Y values and the reverse, so the
                    // formatters swap; a series axis overrides the chart's.
                    if (rotated)
                    {
                        if (index == 0)
                        {
                            if (Series.AxisX != null)
                                val = Series.AxisX.FormatValue((double)double_val);
                            else
                                val = chart.AxisX.FormatValue((double)double_val);
                        }
                        else if (index == 1)
                        {
                            if (Series.AxisY != null)
                                val = Series.AxisY.FormatValue((double)double_val);
                            else
                                val = chart.AxisY.FormatValue((double)double_val);
                        }
                    }
                    else
                    {
                        // format Y value
                        if (index == 0)
                        {
                            if (Series.AxisY != null)
                                val = Series.AxisY.FormatValue((double)double_val);
                            else
                                val = chart.AxisY.FormatValue((double)double_val);
                        }
                        else if (index == 1)
                        {
                            if (Series.AxisX != null)
                                val = Series.AxisX.FormatValue((double)double_val);
                            else
                                val = chart.AxisX.FormatValue((double)double_val);
                        }
                    }
                }
            }
            return val;
        }

        private object GetPercentage()
        {
            IPieChart pie = _chart as IPieChart;
            if (pie != null)
            {
                if (PointIndex < 0)
                    return null;
                var values = pie.GetValues();
                double total = 0;
                for (int i = 0; i < values.Length; i++)
                {
                    total += values[i];
                }
                // Returned as a percent string, with a format that depends on the culture. A total
                // of 0 gives a non-finite result.
                return (values[PointIndex] / total).ToString("P");
            }

            // A non-pie chart gets the boxed number 0, not a string.
            return 0;
        }
    }
}
