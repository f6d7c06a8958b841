namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Specifies a Williams %R indicator for a <see cref="FlexChart{T}"/>.
    /// </summary>
    public class WilliamsR<T> : SingleOverlayIndicatorBase<T>
    {
        /// <summary>
        /// Period comes from SingleOverlayIndicatorBase, with a default of 14.
        /// </summary>
        internal WilliamsR() // To support object initializer scenario
        {
            Initialize();
        }
        private void Initialize()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WilliamsR{T}"/> class.
        /// </summary>
        /// <param name="owner">
        /// The <see cref="FlexChartCore{T}"/> that owns the <see cref="ExtraSeries{T}"/> object.
        /// </param>
        public WilliamsR(FlexChartCore<T> owner) : base(owner)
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
                return "WilliamsR";
            }
        }
    }
}
