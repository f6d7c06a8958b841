namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Represents a MacdHistogram indicator for a <see cref="FlexChart{T}"/>.
    /// </summary>
    public class MacdHistogram<T> : MacdBase<T>
    {
        /// <summary>
        /// The three periods and their defaults come entirely from MacdBase; this class only
        /// supplies the type name.
        /// </summary>
        internal MacdHistogram() // To support object initializer scenario
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MacdHistogram{T}"/> class.
        /// </summary>
        /// <param name="owner">
        /// The <see cref="FlexChartCore{T}"/> that owns the <see cref="ExtraSeries{T}"/> object.
        /// </param>
        public MacdHistogram(FlexChartCore<T> owner) : base(owner)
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
                return "MacdHistogram";
            }
        }
    }
}
