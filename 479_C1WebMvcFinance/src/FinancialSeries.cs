using C1.JsonNet;

namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Represents a data series in a <see cref="FinancialChart{T}"/>.
    /// </summary>
    public class FinancialSeries<T> : ChartSeriesBase<T>
    {
        internal FinancialSeries() // To support object initializer scenario
        {
            Initialize();
        }

        /// <summary>
        /// This method is empty, so ChartType starts as null and the series uses the chart-level
        /// FinancialChart.ChartType.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets a per-series value that determines how to draw data for this series (overrides <see cref="FinancialChart{T}.ChartType"/>).
        /// See <see cref="ChartType"/> for more information.
        /// </summary>
        /// <remarks>
        /// Possible values are Area, Bar, Column, Line, LineSymbols, Scatter, and Symbols.
        /// </remarks>
        public ChartType? ChartType { get; set; }

        /// <summary>
        /// Initialize a new instance of the <see cref="FinancialSeries{T}"/> class.
        /// </summary>
        /// <param name="owner">
        /// The <see cref="FinancialChart{T}"/> that owns the <see cref="FinancialSeries{T}"/> object.
        /// </param>
        public FinancialSeries(FinancialChart<T> owner)
            : base(owner)
        {
            Initialize();
        }
    }
}
