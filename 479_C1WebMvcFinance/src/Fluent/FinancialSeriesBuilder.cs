using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Finance.Fluent
{
    /// <summary>
    /// The builder of <see cref="FinancialSeries{T}"/> class for fluent api.
    /// </summary>
    public class FinancialSeriesBuilder<T> : ChartSeriesBaseBuilder<T, FinancialSeries<T>, FinancialSeriesBuilder<T>>
    {
        /// <summary>
        /// Creates one <see cref="FinancialSeriesBuilder{T}"/> instance.
        /// </summary>
        /// <param name="obj">The <see cref="FinancialSeries{T}"/> object to build upon.</param>
        public FinancialSeriesBuilder(FinancialSeries<T> obj)
            : base(obj)
        {
        }

        /// <summary>
        /// Specifies a per-series value that determines how to draw data for this series.
        /// </summary>
        /// <param name="value">The <see cref="ChartType"/> value.</param>
        /// <returns>Current builder.</returns>
        public FinancialSeriesBuilder<T> ChartType(ChartType value)
        {
            // This overrides the chart type for this series only, and can no longer be reset to
            // null through this builder.
            Object.ChartType = value;
            return this;
        }
    }
}
