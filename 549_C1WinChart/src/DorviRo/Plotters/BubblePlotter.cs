using System;

namespace DorviRo.Plotters
{
    /// <summary>
    /// Bubble series: symbols at (x, y) whose size grows with the third value (GetValues(2)) from the chart's
    /// "BubbleMinSize" to its "BubbleMaxSize" option (5 and 30 by default) over the range of the bubble values of
    /// all series. Written from its callers (ChartRenderer) over LinePlotter, which draws the symbols.
    /// </summary>
    internal class BubblePlotter : LinePlotter
    {
        private const double DefaultMinSize = 5, DefaultMaxSize = 30;
        private double _minSize, _maxSize, _minValue, _maxValue;

        public BubblePlotter(IChart chart, DataInfo dataInfo)
            : base(chart, dataInfo)
        {
            Flags = PlotterFlags.Symbols;
        }

        public override _Rect AdjustLimits(_Rect plotRect)
        {
            _minSize = GetOption<double>("BubbleMinSize", DefaultMinSize);
            _maxSize = GetOption<double>("BubbleMaxSize", DefaultMaxSize);
            _minValue = double.NaN;
            _maxValue = double.NaN;
            foreach (var ser in Chart.Series)
            {
                var sizes = ser.GetValues(2);
                if (sizes == null)
                    continue;
                foreach (var v in sizes)
                {
                    if (double.IsNaN(v) || double.IsInfinity(v))
                        continue;
                    if (double.IsNaN(_minValue) || v < _minValue)
                        _minValue = v;
                    if (double.IsNaN(_maxValue) || v > _maxValue)
                        _maxValue = v;
                }
            }
            return base.AdjustLimits(plotRect);
        }

        protected override double GetSymbolSize(ISeries series, int i)
        {
            var sizes = series.GetValues(2);
            if (sizes == null || i >= sizes.Length || double.IsNaN(sizes[i]))
                return base.GetSymbolSize(series, i);
            double range = _maxValue - _minValue;
            double t = range > 0 ? (sizes[i] - _minValue) / range : 1;
            return _minSize + t * (_maxSize - _minSize);
        }
    }
}
