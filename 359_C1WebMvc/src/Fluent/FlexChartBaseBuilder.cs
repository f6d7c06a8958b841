// Written from its callers (the pie, sunburst, tree map and map builders derive from it; ShowAnimation extends it):
// the fluent base of the charts' builders, over the items-bound control builder; the setters are those of
// FlexChartBase that the project's chart examples chain (header, footer, legend); the
// palette, selection handler and item formatter are virtual: the tree map's builder overrides them.
using System;
using System.Collections.Generic;
using C1.Web.Mvc.Chart;

#if MVC5
// the MVC 5 charts (061) hold their palette as colours
using PaletteColor = System.Drawing.Color;
#else
using PaletteColor = System.String;
#endif

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// The base of the builders of the charts.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    /// <typeparam name="TControl">The type of the chart.</typeparam>
    /// <typeparam name="TBuilder">The type of the builder.</typeparam>
    public abstract class FlexChartBaseBuilder<T, TControl, TBuilder> : ItemsBoundControlBuilder<T, TControl, TBuilder>
        where TControl : FlexChartBase<T>
        where TBuilder : FlexChartBaseBuilder<T, TControl, TBuilder>
    {
        /// <summary>
        /// Creates a builder of the specified chart.
        /// </summary>
        /// <param name="component">The chart to configure.</param>
        protected FlexChartBaseBuilder(TControl component) : base(component)
        {
        }

        /// <summary>
        /// Sets the text shown above the chart.
        /// </summary>
        public TBuilder Header(string value)
        {
            Object.Header = value;
            return (TBuilder)this;
        }

        /// <summary>
        /// Sets the text shown below the chart.
        /// </summary>
        public TBuilder Footer(string value)
        {
            Object.Footer = value;
            return (TBuilder)this;
        }

        /// <summary>
        /// Sets the position of the legend.
        /// </summary>
        public TBuilder Legend(Position position)
        {
            Object.Legend.Position = position;
            return (TBuilder)this;
        }

        /// <summary>
        /// Configures the legend.
        /// </summary>
        public TBuilder Legend(Action<ChartLegendBuilder> build)
        {
            build(new ChartLegendBuilder(Object.Legend));
            return (TBuilder)this;
        }
        /// <summary>
        /// Sets the colors of the chart's palette.
        /// </summary>
        public virtual TBuilder Palette(IEnumerable<PaletteColor> colors)
        {
            Object.Palette = colors;
            return (TBuilder)this;
        }

        /// <summary>
        /// Sets the client event handler called after the selection has changed.
        /// </summary>
        public virtual TBuilder OnClientSelectionChanged(string value)
        {
            Object.OnClientSelectionChanged = value;
            return (TBuilder)this;
        }

        /// <summary>
        /// Sets the client function that formats the chart's items.
        /// </summary>
        public virtual TBuilder ItemFormatter(string value)
        {
            Object.ItemFormatter = value;
            return (TBuilder)this;
        }
    }
}
