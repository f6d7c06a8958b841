namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Represents an Average True Range indicator for a <see cref="FlexChart{T}"/>.
    /// </summary>
    public class ATR<T> : SingleOverlayIndicatorBase<T>
    {
        /// <summary>
        /// The parameterless constructor exists so the type can be created with an object
        /// initializer and no owner. It still runs Initialize, so both constructors start from the
        /// same state.
        /// </summary>
        internal ATR() // To support object initializer scenario
        {
            Initialize();
        }
        private void Initialize()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ATR{T}"/> class.
        /// </summary>
        /// <param name="owner">
        /// The <see cref="FlexChartCore{T}"/> that owns the <see cref="ExtraSeries{T}"/> object.
        /// </param>
        public ATR(FlexChartCore<T> owner) : base(owner)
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
                // The client script looks up the indicator by this name, so changing the string
                // breaks the link to the client-side indicator.
                return "ATR";
            }
        }
    }
}
