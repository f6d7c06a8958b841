using System;
using System.Linq;

namespace C1.Android.Chart
{
    /// <summary>
    /// Represents a histogram series to visualize when creating a <see cref="FlexChart"/> control.
    /// </summary>
    public class Histogram: ChartSeries, 
        IChartSeries, IStyleProvider, IHistogramSeries, IDataLabelProvider
    {
        private HistogramCalculator _calc;
        /// <summary>
        /// Initializes a new instance of the <see cref="Histogram"/> class.
        /// </summary>
        public Histogram()
        {
            _calc = new HistogramCalculator();
            _calc.PropertyChanged += (s, e) => { this.InvalidateHistogram(); };
        }

        private void InvalidateHistogram()
        {
            if (BinWidthChanging != null)
            {
                BinWidthChanging(this, new EventArgs());
            }

            this.Invalidate();
        }

        /// <summary>
        /// Gets or sets the bin width.
        /// </summary>
        public double BinWidth
        {
            get { return _calc.BinWidth; }
            set { _calc.BinWidth = value; }
        }

        /// <summary>
        /// Gets a Array of data values of the current series along the specified dimension.
        /// </summary>
        /// <param name="dim">Specify the dimension for which to return values. 
        /// Can be either 0 - for Y, or 1 - for X</param>
        /// <returns>
        /// If dim is set to 0, it returns the histogram frequencies.<br />
        /// If dim is set to 1, it returns the histogram data series' binding X / Bins.
        /// </returns>
        public override double[] GetValues(int dim)
        {
            // Bins are computed from the X values only; the same array is passed as both inputs.
            double[] values = base.GetValues(1);
            Calculate(values, values);
            // Dimension 0 returns frequencies, 1 returns bin positions, any other value null.
            return (dim == 0) ? _calc.YVals : (dim == 1) ? _calc.XVals : null;
        }

        private void Calculate(double[] xs, double[] ys)
        {
            _calc.Calculate(xs, ys, C1.Android.Chart.ChartType.Histogram, null);
        }

        protected internal override void OnItemsSourceChanged()
        {
            // Cached bins are cleared so a new source is binned again.
            _calc.ClearCache();
            base.OnItemsSourceChanged();
        }

        /// <summary>
        /// Gets or sets the <see cref="ChartType"/> of the current series.
        /// </summary>
        ChartType? IChartSeries.ChartType
        { 
            get => C1.Android.Chart.ChartType.Histogram;
            // The chart type is fixed to Histogram and assignments are ignored.
            set { }
        }

        bool IDataLabelProvider.IsDataLabel(ChartDataPoint pt)
        {
            var x = GetValues(1);
            // A point gets a label only if its X rounded to six decimals is one of the computed
            // bin positions, rounded alike.
            return x == null ? false : x.Select(v => Math.Round(v, 6)).Contains(Math.Round(pt.DataX, 6));
        }

        /// <summary>
        /// Occurs when the bin width of a current <see cref="Histogram"/> series is changing.
        /// </summary>
        internal event EventHandler<EventArgs> BinWidthChanging;

    }
}
