using System.ComponentModel;

namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Represents a base class for the indicator that has the one overlay line.
    /// </summary>
    public abstract class SingleOverlayIndicatorBase<T> : ExtraSeries<T>
    {
        /// <summary>
        /// ATR, CCI, RSI and WilliamsR share this single Period setting.
        /// </summary>
        internal SingleOverlayIndicatorBase() // To support object initializer scenario
        {
            Initialize();
        }
        /// <summary>
        /// Subclasses run their own Initialize after this one, so a subclass can change Period or
        /// add its own defaults on top.
        /// </summary>
        private void Initialize()
        {
            Period = 14;
        }

        /// <summary>
        /// Gets or sets the number of periods to use in the indicator calculation.
        /// </summary>
        [DefaultValue(14d)]
        public double Period { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SingleOverlayIndicatorBase{T}"/> class.
        /// </summary>
        /// <param name="owner">
        /// The <see cref="FlexChartCore{T}"/> that owns the <see cref="ExtraSeries{T}"/> object.
        /// </param>
        internal SingleOverlayIndicatorBase(FlexChartCore<T> owner) : base(owner)
        {
            Initialize();
        }
    }
}
