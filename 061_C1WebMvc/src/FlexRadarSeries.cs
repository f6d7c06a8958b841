namespace C1.Web.Mvc
{
    using C1.Web.Mvc.Chart;
    using C1.Web.Mvc.Serialization;



    /// <summary>
    ///  Represents a series shown on the FlexRadar control.
    /// </summary>
    /// <typeparam name="T">The type of the data source</typeparam>
    public class FlexRadarSeries<T> : ChartSeriesBase<T> 
    {
        internal FlexRadarSeries()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// the radar chart type e.g. Line, LineSymbols, Area, Column, Scatter.
        /// </summary>
        public RadarChartType? ChartType { get; set; }

        /// <summary>
        /// Initializes a new instance of the FlexRadarSeries class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public FlexRadarSeries(FlexRadar<T> owner) : base(owner)
        {
            // Initialize is repeated because this constructor goes through the owner-taking base,
            // not the internal one.
            Initialize();
        }

    }
}
