namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Represents a Relative Strength Index (RSI) indicator for a <see cref="FlexChart{T}"/>.
    /// </summary>
    public class RSI<T> : SingleOverlayIndicatorBase<T>
    {
        /// <summary>
        /// The period of 14 comes from SingleOverlayIndicatorBase.
        /// </summary>
        internal RSI() // To support object initializer scenario
        {
            Initialize();
        }
        private void Initialize()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RSI{T}"/> class.
        /// </summary>
        /// <param name="owner">
        /// The <see cref="FlexChartCore{T}"/> that owns the <see cref="ExtraSeries{T}"/> object.
        /// </param>
        public RSI(FlexChartCore<T> owner) : base(owner)
        {
            Initialize();
        }

        /// <summary>
        /// Get the <see cref="ExtraSeries{T}.ExtraSeriesTypeName"/> value.
        /// </summary>
        public override string ExtraSeriesTypeName
        {
            get
            {
                // This string must match the name of the client-side indicator.
                return "RSI";
            }
        }
    }
}
