using System;
using System.ComponentModel;
using C1.Web.Mvc.Chart;

#if ASPNETCORE
using C1.Web.Mvc.Serialization;
#else
using C1.Web.Mvc.Serialization;
#endif

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Contains fluent API for <see cref="FlexChart{T}" /> component.
    /// </summary>
    /// <typeparam name="T">Type of a single item.</typeparam>
#if ASPNETCORE
    public class FlexChartBuilder<T> : FlexChartCoreBuilder<T, FlexChart<T>, FlexChartBuilder<T>>
#else
    public class FlexChartBuilder<T> : FlexChartCoreBuilder<T, FlexChart<T>, FlexChartBuilder<T>>
#endif
    {
        /// <summary>
        /// Initializes a new instance of <see cref="FlexChartBuilder{T}" />.
        /// </summary>
        /// <param name="component">Component that is configured with this builder.</param>
        public FlexChartBuilder(FlexChart<T> component) : base(component) { }

        #region fluent methods

        /// <summary>
#if ASPNETCORE
        /// Sets the <see cref="FlexChart{T}.ChartType" /> property.
#else
        /// Sets the <see cref="FlexChart{T}.ChartType" /> property.
#endif
        /// </summary>
        /// <param name="value">New property value.</param>
        /// <returns>Current builder.</returns>
        public FlexChartBuilder<T> ChartType(ChartType value)
        {
            this.Object.ChartType = value;
            return this;
        }

        /// <summary>
#if ASPNETCORE
        /// Sets the <see cref="FlexChart{T}.Rotated" /> property.
#else
        /// Sets the <see cref="FlexChart{T}.Rotated" /> property.
#endif
        /// </summary>
        /// <param name="value">New property value.</param>
        /// <returns>Current builder.</returns>
        public FlexChartBuilder<T> Rotated(bool value)
        {
            this.Object.Rotated = value;
            return this;
        }

        /// <summary>
#if ASPNETCORE
        /// Sets the <see cref="FlexChart{T}.Stacking" /> property.
#else
        /// Sets the <see cref="FlexChart{T}.Stacking" /> property.
#endif
        /// </summary>
        /// <param name="value">New property value.</param>
        /// <returns>Current builder.</returns>
        public FlexChartBuilder<T> Stacking(Stacking value)
        {
            this.Object.Stacking = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FlexChart{T}.Options" /> property.
        /// </summary>
        /// <param name="build">Function containing sequence of fluent API calls on a <see cref="ExtraOptionsBuilder"/> object.</param>
        /// <returns>Current builder.</returns>
        public FlexChartBuilder<T> Options(Action<ExtraOptionsBuilder> build)
        {
            build(new ExtraOptionsBuilder(this.Object.Options));
            return this;
        }

        /// <summary>
#if ASPNETCORE
        /// Sets the <see cref="FlexChart{T}.Series" /> property.
#else
        /// Sets the <see cref="FlexChart{T}.Series" /> property.
#endif
        /// </summary>
        /// <param name="build">Function containing sequence of fluent API calls on a created <see cref="SeriesListFactory{T, TControl, TSeries, TBuilder, TChartAnnoationType}"/> object.</param>
        /// <returns>Current builder.</returns>
        public FlexChartBuilder<T> Series(Action<SeriesListFactory<T, FlexChart<T>, ChartSeries<T>, ChartSeriesBuilder<T>, ChartType>> build)
        {
            build(new SeriesListFactory<T, FlexChart<T>, ChartSeries<T>, ChartSeriesBuilder<T>, ChartType>(this.Object.Series, this.Object));
            return this;
        }

        /// <summary>
#if ASPNETCORE
        /// Sets the <see cref="FlexChart{T}.PlotAreas" /> property.
#else
        /// Sets the <see cref="FlexChart{T}.PlotAreas" /> property.
#endif
        /// </summary>
        /// <param name="build">Function containing sequence of fluent API calls on a created <see cref="PlotAreaListFactory{T, TControl, TPlotArea, TBuilder}"/> object.</param>
        /// <returns>Current builder.</returns>
        public FlexChartBuilder<T> PlotAreas(Action<PlotAreaListFactory<T, FlexChart<T>, PlotArea, PlotAreaBuilder>> build)
        {
            build(new PlotAreaListFactory<T, FlexChart<T>, PlotArea, PlotAreaBuilder>(this.Object.PlotAreas, this.Object));
            return this;
        }

        /// <summary>
#if ASPNETCORE
        /// Obsoleted and use <see cref="WijmoJsonPropertyAttribute" /> attribute on the property <see cref="FlexChart{T}.Extenders" />.
#else
        /// Obsoleted and use <see cref="WijmoJsonPropertyAttribute" /> attribute on the property <see cref="FlexChart{T}.Extenders" />.
#endif
        /// </summary>
        /// <param name="extender">The extender that add to the <see cref="FlexChart{T}.Extenders"/>.</param>
        /// <returns>Current builder.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("This is no longer used, just remove it.  Please use specific extender instead.")]
        public FlexChartBuilder<T> AddExtender(Extender extender)
        {
            this.Object.Extenders.Add(extender);
            return this;
        }

        #endregion fluent methods
    }
}
