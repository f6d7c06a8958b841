namespace C1.Web.Mvc
{
    using C1.Web.Mvc.Chart;
    using C1.Web.Mvc.Serialization;
    using System.ComponentModel;

    /// <summary>
    /// Represents the moving average for data.
    /// </summary>
    /// <typeparam name="T">The type of datasource.</typeparam>
    public class MovingAverage<T> : TrendLineBase<T>
    {
        internal MovingAverage()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Period 2 averages each value with the one before it, e.g. 4 and 6 give 5; keep equal
            // to DefaultValue(2).
            Period = 2;
        }

        /// <summary>
        /// Gets or sets the moving average type.
        /// </summary>
        public MovingAverageType Type { get; set; }

        /// <summary>
        /// Gets or sets the number of series values used to calculate each moving average value. Default value is 2.
        /// </summary>
        [DefaultValue(2)]
        public int Period { get; set; }

        /// <summary>
        /// Initializes a new instance of the MovingAverage class. 
        /// </summary>
        /// <param name="owner">The owner.</param>
        public MovingAverage(FlexChartCore<T> owner) : base(owner)
        {
            // Needed here as this constructor bypasses the internal one; SampleCount is set by
            // TrendLineBase.
            Initialize();
        }

        /// <summary>
        /// Gets the name of the series type in client.
        /// </summary>
        public override string ExtraSeriesTypeName
        {
            // Must match the client series type name.
            get { return "MovingAverage"; }
        }
    }
}
