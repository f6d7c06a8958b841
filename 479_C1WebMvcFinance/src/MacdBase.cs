using System.ComponentModel;

namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Represents a base class for the <see cref="Macd{T}"/> and the <see cref="MacdHistogram{T}"/> indicators.
    /// </summary>
    public abstract class MacdBase<T> : ExtraSeries<T>
    {
        /// <summary>
        /// Macd and MacdHistogram both inherit these three periods.
        /// </summary>
        internal MacdBase() // To support object initializer scenario
        {
            Initialize();
        }

        /// <summary>
        /// The defaults are 12, 26 and 9. The fast period should stay below the slow one, but this
        /// class does not check that.
        /// </summary>
        private void Initialize()
        {
            FastPeriod = 12;
            SlowPeriod = 26;
            SmoothingPeriod = 9;
        }

        /// <summary>
        /// Gets or sets the number of periods that the Macd uses for the fast moving average.
        /// </summary>
        [DefaultValue(12d)]
        public double FastPeriod { get; set; }

        /// <summary>
        /// Gets or sets the number of periods for the slow moving average.
        /// </summary>
        [DefaultValue(26d)]
        public double SlowPeriod { get; set; }

        /// <summary>
        /// Gets or sets the number of periods for the smoothing moving average.
        /// </summary>
        [DefaultValue(9d)]
        public double SmoothingPeriod { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MacdBase{T}"/> class.
        /// </summary>
        /// <param name="owner">
        /// The <see cref="FlexChartCore{T}"/> that owns the <see cref="ExtraSeries{T}"/> object.
        /// </param>
        internal MacdBase(FlexChartCore<T> owner) : base(owner)
        {
            Initialize();
        }
    }
}
