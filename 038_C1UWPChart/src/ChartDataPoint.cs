using C1.UWP.Core;

namespace C1.UWP.Chart
{
    /// <summary>
    /// Provides access to the rendering information for individual data points in a chart series.
    /// </summary>
    public class ChartDataPoint
    {
        private int _seriesIndex;
        private int _pointIndex;
        private double _dataX;
        private double _dataY;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartDataPoint"/> class.
        /// Creates a new ChartDataPoint object for specified series and point indexes.
        /// </summary>
        /// <param name="seriesIndex">Index of a series rendered.</param>
        /// <param name="pointIndex">Index of a data point rendered in the specified series.</param>
        /// <param name="dataX">The x value of data point. If x value is not a number, it should be double.NaN.</param>
        /// <param name="dataY">The y value of data point. If y value is not a number, it should be double.NaN.</param>
        public ChartDataPoint(int seriesIndex, int pointIndex, double dataX = double.NaN, double dataY = double.NaN)
        {
            _seriesIndex = seriesIndex;
            _pointIndex = pointIndex;
            _dataX = dataX;
            _dataY = dataY;
        }

        /// <summary>
        /// Gets the zero-based index of the chart series this data point belongs to.
        /// </summary>
        /// <remarks>The chart renderer may be rendering only a part of a chart (for example, data points inside plotting rectangle) 
        /// or may not render some data points at all, because the calculated size of a data point is zero
        /// (too many data points with regard to the count of pixels on X axis in this case;
        /// due to rounding often the last data point is not rendered), the location is outside view boundaries,
        /// or scrolling is used and the data point is not within current scroll position.
        /// </remarks>
        public int SeriesIndex
        {
            get
            {
                return _seriesIndex;
            }
        }

        /// <summary>
        /// Gets the zero-based index of the chart data point in a chart series.
        /// </summary>
        /// <remarks>
        /// The chart renderer may be rendering only a part of a chart (for example, data points inside plotting rectangle) 
        /// or may not render some data points at all, because the calculated size of a data point is zero
        /// (too many data points with regard to the count of pixels on X axis in this case; due to rounding often the last data point
        /// is not rendered), the location is outside view boundaries, or scrolling is used and the data point is not within current scroll position.
        /// </remarks>
        public int PointIndex
        {
            get
            {
                return _pointIndex;
            }
        }

        /// <summary>
        /// Gets the data point x value set by user.
        /// </summary>
        public double DataX
        {
            get
            {
                return _dataX;
            }
        }

        /// <summary>
        /// Gets the data point y value set by user.
        /// </summary>
        public double DataY
        {
            get
            {
                return _dataY;
            }
        }

        /// <summary>
        /// The size of bubble data point item.
        /// </summary>
        public double BubbleSize { get; internal set; }

        /// <summary>
        /// The high value of financial data point item.
        /// </summary>
        public double High { get; internal set; }

        /// <summary>
        /// The low value of financial data point item.
        /// </summary>
        public double Low { get; internal set; }

        /// <summary>
        /// The open value of financial data point item.
        /// </summary>
        public double Open { get; internal set; }

        /// <summary>
        /// The close value of financial data point item.
        /// </summary>
        public double Close { get; internal set; }

        /// <summary>
        /// Gets the series name of data point item.
        /// </summary>
        public string SeriesName { get; internal set; }

        /// <summary>
        /// Gets the x value of data point item.
        /// </summary>
        public string ValueX { get; internal set; }

        /// <summary>
        /// Gets the y value of data point item.
        /// </summary>
        public object ValueY { get; internal set; }

        /// <summary>
        /// Gets a <see cref="_Point"/> class that represents the rendering information of data point item.
        /// </summary>
        /// <remarks>Refer to x and y of this element to learn the pixel coordinates of a data point in the chart render area.
        /// ChartElement will be set to ChartElementType.DataPoint.
        /// </remarks>
        public _Point Point { get; internal set; }

        /// <summary>
        /// Gets the data point name for pie chart and heat map.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Gets the data point percentage in all values for pie chart.
        /// </summary>
        public object Percentage { get; internal set; }

        /// <summary>
        /// Gets the data point value for pie chart and heat map.
        /// </summary>
        public object Value { get; internal set; }

        /// <summary>
        /// Gets the data object. 
        /// </summary>
        public object DataObject { get; internal set; }
    }
}
