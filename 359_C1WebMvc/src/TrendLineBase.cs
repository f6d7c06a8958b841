using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the trend line base type.
    /// </summary>
    /// <typeparam name="T">The type of the wrapped object.</typeparam>
    public abstract class TrendLineBase<T> : ExtraSeries<T>
    {
        /// <summary>
        /// Create new TrendBase instance.
        /// </summary>
        public TrendLineBase(FlexChartCore<T> owner)
            : base(owner)
        {
            // Sets SampleCount after the ExtraSeries constructor has run; derived trend lines then
            // apply their own defaults on top.
            Initialize();
        }

        internal TrendLineBase()
        {
            Initialize();
        }

        private void Initialize()
        {
            //Defaults
            SampleCount = 100;
        }

        /// <summary>
        /// Gets or sets the sample count.
        /// </summary>
        [DefaultValue(100)]
        public int SampleCount { get; set; }

    }
}
