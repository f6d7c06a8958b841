namespace C1.Web.Mvc
{
    using C1.JsonNet;
    using C1.Web.Mvc.Chart;
    using C1.Web.Mvc.Serialization;
    using System.ComponentModel;

    /// <summary>
    /// Represents an object that defines how a data series (points) are filtered by specific conditions.
    /// </summary>
    /// <typeparam name="T">The typeparam of the source datasource.</typeparam>
    public class TrendLine<T> : TrendLineBase<T>
    {
        internal TrendLine()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Order 2 means a quadratic fit; matches DefaultValue(2).
            TrendLineOrder = 2;
        }

        /// <summary>
        /// Gets or sets the trendline type.
        /// </summary>
        public TrendLineFitType FitType { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates the order of the polynomial used to calculate the trendline. default value is 2.
        /// </summary>
        [Json("order")]
        [DefaultValue(2)]
        public int TrendLineOrder { get; set; }

        /// <summary>
        /// Initializes a new instance of the TrendLine class. 
        /// </summary>
        /// <param name="owner">The owner.</param>
        public TrendLine(FlexChartCore<T> owner) : base(owner)
        {
            Initialize();
        }

        /// <summary>
        /// Gets the name of the series type in client.
        /// </summary>
        public override string ExtraSeriesTypeName
        {
            // Must match the client series type name.
            get { return "TrendLine"; }
        }
    }
}
