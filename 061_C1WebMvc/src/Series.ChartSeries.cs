using C1.Web.Mvc.Chart;



namespace C1.Web.Mvc
{
    /// <summary>
    /// Use <see cref="ChartSeries{T}"/> to create and configure the chart's series.
    /// </summary>
    /// <typeparam name="T">Specifies the type of the object contained in <see cref="FlexChart{T}" />'s <see cref="FlexChart{T}.ItemsSource" /> collection.</typeparam>
    public class ChartSeries<T> : ChartSeriesBase<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartSeries{T}"/> class. 
        /// </summary>
        internal ChartSeries()
        {
            // The public constructor below does not call Initialize; it is empty, so both
            // constructors give the same result.
            Initialize();
        }





        void Initialize()
        {

        }

        /// <summary>
        /// Gets or sets the chart type of chart series.
        /// </summary>
        public ChartType? ChartType { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartSeries{T}"/> class using a specified <see cref="FlexChart{T}"/>.
        /// </summary>
        /// <param name="owner"><see cref="FlexChart{T}" /> object of the series.</param>
        public ChartSeries(FlexChart<T> owner) : base(owner)
        {
        }

    }
}
