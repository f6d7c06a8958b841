// Written from its callers (the FlexChart and FlexRadar builders derive from it; SupportGestures extends it): the
// fluent base of the builders of the charts with series and axes; its setters are those the project's chart examples
// chain (BindingX, Binding, AxisX, AxisY).
using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// The base of the builders of the charts with series and axes.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    /// <typeparam name="TControl">The type of the chart.</typeparam>
    /// <typeparam name="TBuilder">The type of the builder.</typeparam>
    public abstract class FlexChartCoreBuilder<T, TControl, TBuilder> : FlexChartBaseBuilder<T, TControl, TBuilder>
        where TControl : FlexChartCore<T>
        where TBuilder : FlexChartCoreBuilder<T, TControl, TBuilder>
    {
        /// <summary>
        /// Creates a builder of the specified chart.
        /// </summary>
        /// <param name="component">The chart to configure.</param>
        protected FlexChartCoreBuilder(TControl component) : base(component)
        {
        }

        /// <summary>
        /// Sets the name of the property that holds the X values.
        /// </summary>
        public TBuilder BindingX(string value)
        {
            Object.BindingX = value;
            return (TBuilder)this;
        }

        /// <summary>
        /// Sets the name of the property that holds the Y values.
        /// </summary>
        public TBuilder Binding(string value)
        {
            Object.Binding = value;
            return (TBuilder)this;
        }

        /// <summary>
        /// Binds the chart to a collection and names the X and Y properties.
        /// </summary>
        public TBuilder Bind(string xDataFieldName, string valueProperty, System.Collections.Generic.IEnumerable<T> sourceCollection)
        {
            BindingX(xDataFieldName);
            Binding(valueProperty);
            return Bind(sourceCollection);
        }

        /// <summary>
        /// Configures the X axis.
        /// </summary>
        public TBuilder AxisX(Action<ChartAxisBuilder<T>> build)
        {
            build(new ChartAxisBuilder<T>(Object.AxisX));
            return (TBuilder)this;
        }

        /// <summary>
        /// Configures the Y axis.
        /// </summary>
        public TBuilder AxisY(Action<ChartAxisBuilder<T>> build)
        {
            build(new ChartAxisBuilder<T>(Object.AxisY));
            return (TBuilder)this;
        }
    }
}
