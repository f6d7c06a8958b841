using System;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
    public partial class ChartSeriesBaseBuilder<T, TControl, TBuilder>
    {
        /// <summary>
        /// Sets <see cref="ChartSeriesBase{T}.SymbolSize "/> property.
        /// </summary>
        /// <param name="value">The <see cref="ChartSeriesBase{T}.SymbolSize "/> value.</param>
        public TBuilder SymbolSize(int value)
        {
            // The size is stored as given, with no range check. A later Symbol call overwrites it.
            this.Object.SymbolSize = value;
            // The cast succeeds only because derived builders pass themselves as TBuilder, as the
            // class constraint requires; a mismatched TBuilder fails here at run time.
            return (TBuilder)this;
        }

		/// <summary>
        /// Sets <see cref="ChartSeriesBase{T}.BindingX "/> property.
        /// </summary>
        /// <param name="value">The <see cref="ChartSeriesBase{T}.BindingX "/> value.</param>
        public TBuilder BindingX(string value)
        {
            // Only the field name is stored; the data source is not checked for a matching field.
            this.Object.BindingX = value;
            return (TBuilder)this;
        }
		
		/// <summary>
        /// Sets <see cref="ChartSeriesBase{T}.Binding "/> property.
        /// </summary>
        /// <param name="value">The <see cref="ChartSeriesBase{T}.Binding "/> value.</param>
        public TBuilder Binding(string value)
        {
            // Only the value field name is stored. The Bind overloads that take a value field name
            // call this method.
            this.Object.Binding = value;
            return (TBuilder)this;
        }
		
		/// <summary>
        /// Sets <see cref="ChartSeriesBase{T}.Name "/> property.
        /// </summary>
        /// <param name="value">The <see cref="ChartSeriesBase{T}.Name "/> value.</param>
        public TBuilder Name(string value)
        {
            this.Object.Name = value;
            return (TBuilder)this;
        }

        /// <summary>
        /// Sets <see cref="ChartSeriesBase{T}.CssClass "/> property.
        /// </summary>
        /// <param name="value">The <see cref="ChartSeriesBase{T}.CssClass "/> value.</param>
        public TBuilder CssClass(string value)
        {
            this.Object.CssClass = value;
            return (TBuilder)this;
        }

        /// <summary>
        /// Sets <see cref="ChartSeriesBase{T}.Style "/> property.
        /// </summary>
        /// <param name="build">The <see cref="ChartSeriesBase{T}.Style "/> action builder.</param>
        /// <returns>Current builder.</returns>
        public TBuilder Style(Action<SVGStyleBuilder> build)
        {
            // The builder is built from the series' current Style value, and no new style object
            // is assigned here. A null build delegate throws NullReferenceException.
            build(new SVGStyleBuilder(Object.Style));
            return (TBuilder)this;
        }

        /// <summary>
        /// Sets <see cref="ChartSeriesBase{T}.SymbolStyle "/> property.
        /// </summary>
        /// <param name="build">The <see cref="ChartSeriesBase{T}.SymbolStyle "/> action builder.</param>
        /// <returns>Current builder.</returns>
        public TBuilder SymbolStyle(Action<SVGStyleBuilder> build)
        {
            // Symbol(marker, size, style) reaches the same SymbolStyle value, so both routes
            // configure one style.
            build(new SVGStyleBuilder(Object.SymbolStyle));
            return (TBuilder)this;
        }

        /// <summary>
        /// Sets <see cref="ChartSeriesBase{T}.OnClientRendering "/> property.
        /// </summary>
        /// <param name="value">The <see cref="ChartSeriesBase{T}.OnClientRendering "/> value.</param>
        public TBuilder OnClientRendering(string value)
        {
            // The string is stored unchanged, and a later call replaces it.
            this.Object.OnClientRendering = value;
            return (TBuilder)this;
        }

        /// <summary>
        /// Sets <see cref="ChartSeriesBase{T}.AltStyle "/> property.
        /// </summary>
        /// <param name="build">The <see cref="ChartSeriesBase{T}.AltStyle "/> action builder.</param>
        /// <returns>Current builder.</returns>
        public TBuilder AltStyle(Action<SVGStyleBuilder> build)
        {
            // This follows the same pattern as Style, but it wraps AltStyle.
            build(new SVGStyleBuilder(Object.AltStyle));
            return (TBuilder)this;
        }

        /// <summary>
        /// Sets <see cref="ChartSeriesBase{T}.OnClientRendered "/> property.
        /// </summary>
        /// <param name="value">The <see cref="ChartSeriesBase{T}.OnClientRendered "/> value.</param>
        public TBuilder OnClientRendered(string value)
        {
            this.Object.OnClientRendered = value;
            return (TBuilder)this;
        }

        /// <summary>
        /// Sets <see cref="ChartSeriesBase{T}.InterpolateNulls "/> property.
        /// </summary>
        /// <param name="value">The <see cref="ChartSeriesBase{T}.InterpolateNulls "/> value.</param>
        public TBuilder InterpolateNulls(bool value)
        {
            // A bool, so passing false is also stored.
            this.Object.InterpolateNulls = value;
            return (TBuilder)this;
        }

        /// <summary>
        /// Sets <see cref="ChartSeriesBase{T}.TooltipContent "/> property.
        /// </summary>
        /// <param name="value">The <see cref="ChartSeriesBase{T}.TooltipContent "/> value.</param>
        public TBuilder TooltipContent(string value)
        {
            this.Object.TooltipContent = value;
            return (TBuilder)this;
        }

        /// <summary>
        /// Sets <see cref="ChartSeriesBase{T}.ItemFormatter "/> property.
        /// </summary>
        /// <param name="value">The <see cref="ChartSeriesBase{T}.ItemFormatter "/> value.</param>
        public TBuilder ItemFormatter(string value)
        {
            // The string is stored unchanged. Calling this again replaces the earlier value.
            this.Object.ItemFormatter = value;
            return (TBuilder)this;
        }
    }
}
