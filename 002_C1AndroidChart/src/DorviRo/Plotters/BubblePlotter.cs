/*
 * Sizes bubble symbols from each series' third value array. Values are mapped onto a diameter
 * between a minimum and a maximum by square root, so bubble area tracks the value. AdjustLimits
 * reads the size options, finds the value range over all bubble series and pads the plot limits by
 * half the largest bubble; GetSymbolSize then uses that stored range. When the chart itself is not
 * a bubble chart, PlotSeries computes the range from just the series being drawn and clears it
 * afterwards, so each bubble series is scaled on its own values.
 */
using System;
using C1.Android.Chart;
using C1.Android.Core;

namespace DorviRo.Plotters
{
    internal class BubblePlotter : LinePlotter
    {
        public BubblePlotter(IChart chart, DataInfo dataInfo)
            :base(chart, dataInfo)
        {
            Flags = PlotterFlags.Symbols;
        }

        private double _minSize;
        private double _maxSize;
        private double _minValue;
        private double _maxValue;

        double _MIN_SIZE = 5;	// default size (diameter) for minimum bubble
        double _MAX_SIZE = 30;	// default size (diameter) for maximum bubble

        public override _Rect AdjustLimits(_Rect plotRect)
        {
            // get minimum size for bubbles
            var sizeMin = _chart.GetOption("BubbleMinSize");
            // Option values that are not doubles fall back to the default diameters.
            _minSize = (sizeMin is double) ? (double)sizeMin : _MIN_SIZE;

            // get maximum size for bubbles
            var sizeMax = _chart.GetOption("BubbleMaxSize");
            _maxSize = (sizeMax is double) ? (double)sizeMax : _MAX_SIZE;

            // find bubble value range
            var list = _chart.Series;
            int count = list.Count;
            double minValue = double.NaN;
            double maxValue = double.NaN;
            for (int ks = 0; ks < count; ks++)
            {
                var series = list[ks];
                // A series without its own ChartType inherits the chart's and is included; series
                // set to any other type are skipped.
                if (series.ChartType != null && series.ChartType != ChartType.Bubble)
                    continue;

                // Index 2 holds the bubble size values. Invalid entries are ignored, and if none
                // is valid both bounds stay NaN.
                var vv = series.GetValues(2);
                if (vv != null)
                {
                    for (int i = 0, cnt = vv.Length; i < cnt; i++)
                    {
                        if (DataUtils.IsValid(vv[i]))
                        {
                            if (double.IsNaN(minValue) || vv[i] < minValue)
                                minValue = vv[i];
                            if (double.IsNaN(maxValue) || vv[i] > maxValue)
                                maxValue = vv[i];
                        }
                    }
                }
            }

            _minValue = minValue;
            _maxValue = maxValue;

            var rect = base.AdjustLimits(plotRect);
            var ax = Chart.AxisX;
            var ay = Chart.AxisY;
            // Padding is skipped on log axes; a LogBase of NaN counts as a linear axis.
            if (!(ax.LogBase > 0))
            {
                // Widens the base rectangle by one bubble diameter in screen terms. With
                // plotRect.Width 330, _maxSize 30 and rect.Width 10, w1 = 300 / 10 = 30 per unit.
                // Left then moves back 0.5 and Width grows by 1, leaving half a bubble of room on
                // each side.
                double w0 = plotRect.Width - _maxSize;
                double w1 = w0 / rect.Width;
                rect.Left -= _maxSize * 0.5 / w1;
                rect.Width += _maxSize / w1;
            }
            if (!(ay.LogBase > 0))
            {
                double h0 = plotRect.Height - _maxSize;
                double h1 = h0 / rect.Height;
                rect.Top -= _maxSize * 0.5 / h1;
                rect.Height += _maxSize / h1;
            }
            return rect;
        }

        public override void Clear()
        {
            base.Clear();

            // NaN bounds make GetSymbolSize return 0 until the range is found again.
            _minValue = _maxValue = double.NaN;
        }

        public override void PlotSeries(IRenderEngine engine, IChartSeries series)
        {
            // In a bubble chart the range found by AdjustLimits spans all bubble series; otherwise
            // only this series' values set the scale.
            if (_chart.ChartType != ChartType.Bubble)
            {
                // get minimum size for bubbles
                var sizeMin = _chart.GetOption("BubbleMinSize");
                _minSize = (sizeMin is double) ? (double)sizeMin : _MIN_SIZE;

                // get maximum size for bubbles
                var sizeMax = _chart.GetOption("BubbleMaxSize");
                _maxSize = (sizeMax is double) ? (double)sizeMax : _MAX_SIZE;

                // find bubble value range
                double minValue = double.NaN;
                double maxValue = double.NaN;
                var vv = series.GetValues(2);
                if (vv != null)
                {
                    for (int i = 0, cnt = vv.Length; i < cnt; i++)
                    {
                        if (DataUtils.IsValid(vv[i]))
                        {
                            if (double.IsNaN(minValue) || vv[i] < minValue)
                                minValue = vv[i];
                            if (double.IsNaN(maxValue) || vv[i] > maxValue)
                                maxValue = vv[i];
                        }
                    }
                }

                _minValue = minValue;
                _maxValue = maxValue;
            }

            base.PlotSeries(engine, series);

            // Resetting after drawing keeps this series' range out of the next series' sizing.
            if (_chart.ChartType != ChartType.Bubble)
            {
                _minValue = _maxValue = double.NaN;
            }
        }

        protected override double GetSymbolSize(IChartSeries series, int i)
        {
            double v = 0.0;
            var vv = series.GetValues(2);
            // The size is 0 when there are no size values, the index is past them, or no range is
            // known. An invalid value is returned as it is.
            if (vv != null && i < vv.Length && !(double.IsNaN(_minValue) || double.IsNaN(_maxValue)))
            {
                v = vv[i];
                if (DataUtils.IsValid(v))
                {
                    // Equal bounds give every bubble the maximum size. Otherwise, with a range of
                    // 0..100 and a value of 25, sqrt(0.25) = 0.5, and the default sizes give 5 +
                    // 25 * 0.5 = 17.5.
                    double adjustedV = _minValue == _maxValue ? 1 : Math.Sqrt((v - _minValue) / (_maxValue - _minValue));
                    v = _minSize + (_maxSize - _minSize) * adjustedV;
                }
            }
            return v;
        }
    }
}
