using C1.Web.Mvc.Chart;
using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a builder for the <see cref="ChartSeries`1"/> object.
    /// </summary>
	public class ChartSeriesBuilder<T> : ChartSeriesBaseBuilder<T, ChartSeries<T>, ChartSeriesBuilder<T>>
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartSeriesBuilder`1"/> class.
        /// </summary>
        /// <param name="obj">The <see cref="ChartSeries`1"/> object to be extended.</param>
        public ChartSeriesBuilder(ChartSeries<T> obj) : base(obj) { }

        /// <summary>
        /// Sets the value of the <see cref="ChartSeriesBuilder`1.ChartType"/> property for the <see cref="ChartSeries`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the visualization type for the <see cref="ChartSeries`1"/>.</param>
        public ChartSeriesBuilder<T> ChartType(ChartType value)
        {
            // Sets the chart type for this series only; it is stored on the series object as
            // given.
            Object.ChartType = value;
            return this;
        }
    }
}
