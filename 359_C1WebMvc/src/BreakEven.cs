using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the FlexChart's BreakEven.
    /// </summary>
    public class BreakEven<T> : ExtraSeries<T>
    {
        /// <summary>
        /// Created on first read of Styles; setting null makes the next read create a fresh one.
        /// </summary>
        private BreakEvenStyles _style;

        /// <summary>
        /// Create new BreakEven instance.
        /// </summary>
        public BreakEven(FlexChartCore<T> owner)
            : base(owner)
        {
            // Initialize adds nothing, so FixedCost, VariableCost and SalesPrice all start at 0.
            Initialize();
        }

        /// <summary>
        /// Gets the extra series type name.
        /// </summary>
        public override string ExtraSeriesTypeName { get { return "BreakEven"; } }

        private BreakEvenStyles _GetStyles()
        {
            return _style ?? (_style = new BreakEvenStyles());
        }

        private void _SetStyles(BreakEvenStyles value)
        {
            _style = value;
        }

        internal BreakEven()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the fixed cost of the target.
        /// </summary>
        public int FixedCost { get; set; }

        /// <summary>
        /// Gets or sets the variable cost of the target.
        /// </summary>
        public int VariableCost { get; set; }

        /// <summary>
        /// Gets or sets the sales price of the target.
        /// </summary>
        public int SalesPrice { get; set; }

        /// <summary>
        /// Gets the custom styles settings applied to the FlexChart.
        /// </summary>
        public BreakEvenStyles Styles { get { return _GetStyles(); } set { _SetStyles(value); } }
    }
}
