using C1.Web.Mvc.Serialization;
using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides one method to extend FlexChart to range selector.
    /// </summary>
    public static class RangeSelectorExtension
    {
        /// <summary>
        /// Extends FlexChart to range selector.
        /// </summary>
        /// <typeparam name="T">The type of data source item object.</typeparam>
        /// <param name="flexChartBuilder">The chart builder object.</param>
        /// <param name="rangeSelectorBuilder">The rangeSelector builder.</param>
        /// <example>
        /// <para>Range selector Razor</para>
        /// <code lang="CS">
        /// @(Html.C1().LineChart&lt;SaleData, string&gt;()
        ///     .AddRangeSelector(rs =>
        ///     {
        ///         rs.Orientation(DorviRo.Orientation.Vertical);
        ///         rs.IsVisible(true);
        ///         rs.Min(1);
        ///         rs.Max(3);
        ///     })
        /// )
        /// </code>
        /// </example>
        public static FlexChartBuilder<T> AddRangeSelector<T>(this FlexChartBuilder<T> flexChartBuilder, Action<RangeSelectorBuilder<T>> rangeSelectorBuilder)
        {
            FlexChart<T> chart = flexChartBuilder.Object;
            C1.Web.Mvc.RangeSelector<T> rangeSelector = new C1.Web.Mvc.RangeSelector<T>(chart);
            // The delegate is required here; the parameterless overload adds a selector with
            // defaults.
            rangeSelectorBuilder(new RangeSelectorBuilder<T>(rangeSelector));
            chart.Extenders.Add(rangeSelector);
            return flexChartBuilder;
        }

        /// <summary>
        /// Extends FlexChart to range selector.
        /// </summary>
        /// <typeparam name="T">The type of data source item object.</typeparam>
        /// <param name="flexChartBuilder">The chart builder object.</param>
        /// <example>
        /// <para>Range selector Razor</para>
        /// <code lang="CS">
        /// @(Html.C1().LineChart&lt;SaleData, string&gt;()
        ///    .AddRangeSelector()
        ///)
        /// </code>
        /// </example>
        public static FlexChartBuilder<T> AddRangeSelector<T>(this FlexChartBuilder<T> flexChartBuilder)
        {
            FlexChart<T> chart = flexChartBuilder.Object;
            C1.Web.Mvc.RangeSelector<T> rangeSelector = new C1.Web.Mvc.RangeSelector<T>(chart);
            // Each call adds another selector; no check is made for an existing one.
            chart.Extenders.Add(rangeSelector);
            return flexChartBuilder;
        }
    }
}
