namespace C1.Web.Mvc
{
    using System.ComponentModel;

    /// <summary>
    /// Represents the base class of TrendLine 、FunctionSeries and MovingAverage used to display a trendline of best fit for data series.
    /// </summary>
    /// <typeparam name="T">The type of the data source.</typeparam>
    public abstract class TrendLineBase<T> : ExtraSeries<T>
    {
        internal TrendLineBase()
        {
            Initialize();
        }

        private void Initialize()
        {
            // 100 samples for each drawn curve; matches DefaultValue(100).
            SampleCount = 100;
        }

        /// <summary>
        /// Gets or sets the number of samples used to draw the trendline.
        /// </summary>
        [DefaultValue(100)]
        public int SampleCount { get; set; }

        /// <summary>
        /// Initializes a new instance of the TrendLineBase class. 
        /// </summary>
        /// <param name="owner">The owner.</param>
        public TrendLineBase(FlexChartCore<T> owner) : base(owner)
        {
            // Runs again here because this constructor bypasses the internal one.
            Initialize();
        }
    }
}
