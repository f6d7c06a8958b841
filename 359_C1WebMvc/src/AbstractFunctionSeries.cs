using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines an AbstractFunctionSeries.
    /// </summary>
    public class FunctionSeries<T> : TrendLineBase<T>
    {
        /// <summary>
        /// Create new FunctionSeries instance.
        /// </summary>
        public FunctionSeries(FlexChartCore<T> owner)
            : base(owner)
        {
            // Sets Min to 0 and Max to 1 after TrendLineBase has set SampleCount to 100.
            Initialize();
        }

        internal FunctionSeries()
        {
            Initialize();
        }

        private void Initialize()
        {
            //Defaults
            Min = 0;
            // These values match the DefaultValue attributes below; if the two disagree, the value
            // a new instance holds no longer counts as the default.
            Max = 1;
        }

        /// <summary>
        /// Gets or sets a minimum value.
        /// </summary>
        [DefaultValue(0d)]
        public double? Min { get; set; }
        /// <summary>
        /// Gets or sets a maximum value.
        /// </summary>
        [DefaultValue(1d)]
        public double? Max { get; set; }
    }

    /// <summary>
    /// Defines a YFunctionSeries.
    /// </summary>
    public class YFunctionSeries<T> : FunctionSeries<T>
    {
        /// <summary>
        /// Create new YFunctionSeries instance.
        /// </summary>
        public YFunctionSeries(FlexChartCore<T> owner)
            : base(owner)
        {
            // Adds no defaults of its own; Min, Max and SampleCount come from the base
            // constructors.
            Initialize();
        }

        /// <summary>
        /// Gets the extra series type name.
        /// </summary>
        public override string ExtraSeriesTypeName { get { return "YFunctionSeries"; } }

        internal YFunctionSeries()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets a function of x.
        /// </summary>
        public string Func { get; set; }
    }

    /// <summary>
    /// Defines a ParametricFunctionSeries.
    /// </summary>
    public class ParametricFunctionSeries<T> : FunctionSeries<T>
    {
        /// <summary>
        /// Create new ParametricFunctionSeries instance.
        /// </summary>
        public ParametricFunctionSeries(FlexChartCore<T> owner)
            : base(owner)
        {
            // Adds no defaults of its own; the range and sample count come from FunctionSeries and
            // TrendLineBase.
            Initialize();
        }

        /// <summary>
        /// Gets the extra series type name.
        /// </summary>
        public override string ExtraSeriesTypeName { get { return "ParametricFunctionSeries"; } }

        internal ParametricFunctionSeries()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets a function of t for the x coordinates.
        /// </summary>
        public string XFunc { get; set; }

        /// <summary>
        /// Gets or sets a function of t for the y coordinates.
        /// </summary>
        public string YFunc { get; set; }
    }
}
