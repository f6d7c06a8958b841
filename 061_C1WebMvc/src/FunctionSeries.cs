namespace C1.Web.Mvc
{
    using C1.Web.Mvc.Serialization;
    using System.ComponentModel;

    /// <summary>
    ///  Represents the function series which display the decorative function curve.
    /// </summary>
    /// <typeparam name="T">The typeparam of the source datasource.</typeparam>
    public class FunctionSeries<T>:TrendLineBase<T>
    {
        internal FunctionSeries()
        {
            Initialize();
        }

        private void Initialize()
        {
            // These values match the DefaultValue attributes below; change both together or
            // defaults will be serialized.
            Min = 0.0;
            Max = 1.0;
        }

        /// <summary>
        /// The minimal parameter value.
        /// </summary>
        [DefaultValue(0.0)]
        public double? Min { get; set; }

        /// <summary>
        /// The maximal parameter value.
        /// </summary>
        [DefaultValue(1.0)]
        public double? Max { get; set; }

        /// <summary>
        /// Initializes a new instance of the FunctionSeries class. 
        /// </summary>
        /// <param name="owner">The owner.</param>
        public FunctionSeries(FlexChartCore<T> owner) : base(owner)
        {
            // Min and Max are set again here since this path skips the internal constructor.
            Initialize();
        }
    }
}
