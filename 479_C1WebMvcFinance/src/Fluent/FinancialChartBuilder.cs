using System;
using System.ComponentModel;

namespace C1.Web.Mvc.Finance.Fluent
{
    /// <summary>
    /// The builder of <see cref="FinancialChart{T}"/> class for fluent api.
    /// </summary>
    public class FinancialChartBuilder<T> : C1.Web.Mvc.Fluent.FlexChartCoreBuilder<T, FinancialChart<T>, FinancialChartBuilder<T>>
    {
        /// <summary>
        /// Creates one <see cref="FinancialChartBuilder{T}"/> instance.
        /// </summary>
        /// <param name="component">The <see cref="FinancialChart{T}"/> object to build upon.</param>
        public FinancialChartBuilder(FinancialChart<T> component) : base(component)
        {
        }

        /// <summary>
        /// Configure Financial Chart Type.
        /// </summary>
        /// <param name="value">The chart type value.</param>
        /// <returns>Current builder.</returns>
        public FinancialChartBuilder<T> ChartType(ChartType value)
        {
            // This sets the chart-wide type. A series whose own ChartType is set keeps its own
            // value.
            Object.ChartType = value;
            return this;
        }

        /// <summary>
        /// Configure extra financial options for Fibonacci/Renko/Kagi/LineBreak/PAndF.
        /// </summary>
        /// <param name="build">The build action.</param>
        /// <returns>Current builder.</returns>
        public FinancialChartBuilder<T> Options(Action<FinancialExtraOptionsBuilder> build)
        {
            // The action edits Object.Options in place, so the options object must already exist
            // and nothing new is assigned to it.
            build(new FinancialExtraOptionsBuilder(Object.Options));
            return this;
        }

        /// <summary>
        /// Creates one <see cref="FinancialSeries{T}"/> and add to the <see cref="FinancialChart{T}"/>.
        /// </summary>
        /// <param name="build">The build action.</param>
        /// <returns>Current builder.</returns>
        public FinancialChartBuilder<T> Series(
            Action<FinanceSeriesListFactory<T, FinancialChart<T>, FinancialSeries<T>, FinancialSeriesBuilder<T>, ChartType>> build)
        {
            // The factory adds series to Object.Series and receives the chart as their owner, so
            // series built here belong to this chart.
            build(new FinanceSeriesListFactory<T, FinancialChart<T>, FinancialSeries<T>, FinancialSeriesBuilder<T>, ChartType>(Object.Series, Object));
            return this;
        }

        #region "Obsolete"

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("This is no longer used, just remove it.  Please use specific extender instead.")]
        public FinancialChartBuilder<T> AddExtender(Extender extender)
        {
            // Extenders are added in the order given, and duplicates are not filtered out.
            Object.Extenders.Add(extender);
            return this;
        }

        #endregion
    }
}
