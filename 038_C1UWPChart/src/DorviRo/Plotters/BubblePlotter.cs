using System;
using C1.UWP.Chart;
using C1.UWP.Core;

namespace DorviRo.Plotters
{
    internal class BubblePlotter : LinePlotter
    {
        // a range of possible sizes
        private double _minSize;
        private double _maxSize;
        private double _MIN_SIZE = 5;  // DEFAULT_MIN_SIZE
        private double _MAX_SIZE = 30; // DEFAULT_MAX_SIZE

        // need these to translate values to sizes
        double _minValue;
        double _maxValue;

        public BubblePlotter(IChart chart, DataInfo dataInfo)
            : base(chart, dataInfo)
        {
            // add symbols support
            this.Flags = PlotterFlags.Symbols;
        }

        // calculate data limits
        public override _Rect AdjustLimits(_Rect plotRect)
        {
            var w = this.Chart.GetOption("BubbleMinSize");
            this._minSize = w is double ? (double)w : _MIN_SIZE;
            var v12 = this.Chart.GetOption("BubbleMaxSize");
            this._maxSize = v12 is double ? (double)v12 : _MAX_SIZE;

            // try to find bubble sizes in data

            var series = _chart.Series;
            int num = series.Count;
            double minValue = double.NaN;
            double maxValue = double.NaN;

            for (var i = 0; i < num; ++i)
            {
                IChartSeries s = series[i];
                // Series with no type of their own, or typed as Bubble, add to the shared size
                // range.
                if (!((s.ChartType.HasValue) && (s.ChartType.Value != ChartType.Bubble)))
                {
                    var bubbleValues = s.GetValues(2);
                    if (bubbleValues != null)
                    {
                        var count = bubbleValues.Length;
                        for (int j = 0; j < count; j++)
                        {
                            if (DataUtils.IsValid(bubbleValues[j]))
                            {
                                if (double.IsNaN(minValue) || (bubbleValues[j] < minValue))
                                    minValue = bubbleValues[j];
                                if (double.IsNaN(maxValue) || (bubbleValues[j] > maxValue))
                                    maxValue = bubbleValues[j];
                            }
                        }
                    }
                }
            }

            this._minValue = minValue;
            this._maxValue = maxValue;

            var plotRectOut = base.AdjustLimits(plotRect);

            // make sure the bubble radius doesn't exceed the axis bounding box
            var xAxis = this._chart.AxisX;
            var yAxis = this._chart.AxisY;
            // The plot range grows by the largest bubble size, half on each side, turned from
            // pixels into data units, so edge bubbles are not clipped. A NaN LogBase counts as a
            // linear axis.
            if (!(xAxis.LogBase > 0))
            {
                // scalex is the pixels per data unit left once maxSize is reserved, e.g. 400 px
                // wide, 30 px max and a 100-unit span give 3.7 per unit, so about 8.1 units are
                // added.
                var scalex = (plotRect.Width - this._maxSize) / plotRectOut.Width;
                plotRectOut.Left -= 0.5 * this._maxSize / scalex;
                plotRectOut.Width += this._maxSize / scalex;
            }
            if (!(yAxis.LogBase > 0))
            {
                var scaley = (plotRect.Height - this._maxSize) / plotRectOut.Height;
                plotRectOut.Top -= 0.5 * this._maxSize / scaley;
                plotRectOut.Height += this._maxSize / scaley;
            }

            return plotRectOut;
        }

        public override void Clear()
        {
            base.Clear();
            this._minValue = this._maxValue = double.NaN;
        }

        public override void PlotSeries(IRenderEngine engine, IChartSeries series)
        {
            // When bubbles are mixed into another chart type, the size range comes only from this
            // series, not from all series.
            if (this._chart.ChartType != ChartType.Bubble)
            {
                // try to find bubble sizes in data
                var w = this.Chart.GetOption("BubbleMinSize");
                this._minSize = w is double ? (double)w : _MIN_SIZE;
                var v12 = this.Chart.GetOption("BubbleMaxSize");
                this._maxSize = v12 is double ? (double)v12 : _MAX_SIZE;

                var minValue = double.NaN;
                var maxValue = double.NaN;
                var bubbleValues = series.GetValues(2);
                if (bubbleValues != null)
                {
                    var count = bubbleValues.Length;
                    for (var i = 0; i < count; i++)
                    {
                        if (DataUtils.IsValid(bubbleValues[i]))
                        {
                            if (double.IsNaN(minValue) || (bubbleValues[i] < minValue))
                                minValue = bubbleValues[i];
                            if (double.IsNaN(maxValue) || (bubbleValues[i] > maxValue))
                                maxValue = bubbleValues[i];
                        }
                    }
                }
                this._minValue = minValue;
                this._maxValue = maxValue;
            }

            base.PlotSeries(engine, series);

            // in FlexChart isolated bubble data will not contain value
            // each time we calculate the value it will add to min/max value
            // that being the cause some data to scale larger than it should be...   
            if (this._chart.ChartType != ChartType.Bubble)
            {
                // Reset afterwards so the next series cannot reuse this series' range.
                this._minValue = this._maxValue = double.NaN;
            }
        }

        protected override double GetSymbolSize(IChartSeries series, int i)
        {
            // A point with no size value, or with no known range, gets size 0; an invalid value
            // itself is returned unscaled.
            double sz = 0;
            var bubbleValues = series.GetValues(2);
            if ((bubbleValues != null) && (i < bubbleValues.Length) &&
                !double.IsNaN(_minValue) && !double.IsNaN(_maxValue))
            {
                sz = bubbleValues[i];
                if (DataUtils.IsValid(sz))
                {
                    // Size grows with the square root of the value, so bubble area rather than
                    // diameter follows the data; e.g. min 0, max 100, value 25 gives r 0.5 and
                    // with sizes 5..30 a size of 17.5.
                    var r = (_minValue == _maxValue)
                        ? 1  // avoid div/0
                        : Math.Sqrt((sz - _minValue) / (_maxValue - _minValue));
                    sz = _minSize + (_maxSize - _minSize) * r;
                }
            }
            return sz;
        }

    }
}
