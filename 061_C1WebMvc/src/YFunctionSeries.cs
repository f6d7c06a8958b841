namespace C1.Web.Mvc
{
    using C1.Web.Mvc.Serialization;

    /// <summary>
    /// Represents the series shape as Y function series. 
    /// It can display the waveform of oscillations and decay functions such as sine and Cosine.
    /// </summary>
    /// <typeparam name="T">The typeparam of the source datasource.</typeparam>
    public class YFunctionSeries<T> : FunctionSeries<T>
    {
        internal YFunctionSeries()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets JavaScript function string that is used to get the output values by Y function.
        /// </summary>
        public string Func { get; set; }

        /// <summary>
        /// Initializes a new instance of the YFunctionSeries class. 
        /// </summary>
        /// <param name="owner">The owner.</param>
        public YFunctionSeries(FlexChartCore<T> owner) : base(owner)
        {
            Initialize();
        }

        /// <summary>
        /// Gets the name of the series type in client.
        /// </summary>
        public override string ExtraSeriesTypeName
        {
            // Must match the client series type name.
            get { return "YFunctionSeries"; }
        }
    }
}
