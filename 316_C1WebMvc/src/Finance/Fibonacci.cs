using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Tag helper element for Fibonacci retracements. Every setting is left null or default, so the
    /// client's own defaults apply.
    /// </summary>
    [C1TagHelperName("c1-flex-chart-fibonacci")]
    public class Fibonacci<T> : ExtraSeries<T>
    {
        internal Fibonacci()
        {
            Initialize();
        }

        /// <summary>
        /// Nothing is set here. High, Low and Levels stay null and Uptrend stays false until the
        /// caller assigns them.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the maximum value for the retracements.
        /// </summary>
        [C1Ignore]
        public double? High { get; set; }

        /// <summary>
        /// Gets or sets the minimum value for the retracements.
        /// </summary>
        [C1Ignore]
        public double? Low { get; set; }

        /// <summary>
        /// Gets or sets the retracements levels.
        /// </summary>
        [C1Ignore]
        public double[] Levels { get; set; }

        /// <summary>
        /// Gets or sets the x value where levels are displayed from.
        /// </summary>
        [C1Ignore]
        public object MaxX { get; set; }

        /// <summary>
        /// Gets or sets the x value where levels are displayed to.
        /// </summary>
        [C1Ignore]
        public object MinX { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to display the lines like an uptrend.
        /// </summary>
        [C1Ignore]
        public bool Uptrend { get; set; }

        /// <summary>
        /// Gets or sets the position of the labels that display the retracement values
        /// and percentages.
        /// </summary>
        [C1Ignore]
        public LabelPosition LabelPosition { get; set; }

        #region ** constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Fibonacci{T}"/> class.
        /// </summary> 
        /// <param name="owner">FlexChart object who's Series collection this series will belong to.</param>
        public Fibonacci(FlexChartCore<T> owner) : base(owner)
        {
            Initialize();
        }
        #endregion

        /// <summary>
        /// Gets the name of the indicator.
        /// </summary>
        public override string ExtraSeriesTypeName
        {
            // Identifies the series type; it must match the name the client expects.
            get { return "Fibonacci"; }
        }
    }
}
