namespace C1.Web.Mvc
{
    using C1.Web.Mvc.Chart;
    using C1.Web.Mvc.Serialization;

    /// <summary>
    /// Represents a series in the shape of a parametric function.
    /// </summary>
    /// <typeparam name="T">The typeparam of the data source.</typeparam>
    public class ParametricFunctionSeries<T> : FunctionSeries<T>
    {
        internal ParametricFunctionSeries()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// The X-parametric function defined as a JavaScript string. 
        /// This function should take a double as input and return a double as result.
        /// </summary>
        public string XFunc { get; set; }

        /// <summary>
        /// The Y-parametric function defined as a JavaScript string. 
        /// This function should take a double as input argument and return a double result.
        /// </summary>
        public string YFunc { get; set; }

        /// <summary>
        /// Initializes a new instance of the ParametricFunctionSeries class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public ParametricFunctionSeries(FlexChartCore<T> owner) : base(owner)
        {
            // Min 0 and Max 1 from FunctionSeries bound the parameter passed to XFunc and YFunc.
            Initialize();
        }

        /// <summary>
        /// Gets the name of the series type in client.
        /// </summary>
        public override string ExtraSeriesTypeName
        {
            // Must match the client series type name.
            get { return "ParametricFunctionSeries"; }
        }
    }
}
