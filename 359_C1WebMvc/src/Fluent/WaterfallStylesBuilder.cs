using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Contains settings corresponding to the <see cref="WaterfallStyles" />.
    /// </summary>
    public class WaterfallStylesBuilder : BaseBuilder<WaterfallStyles, WaterfallStylesBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WaterfallStylesBuilder" />
        /// class.
        /// </summary>
        /// <param name="obj">The <see cref="WaterfallStyles" />
        /// object to be configured.</param>
        public WaterfallStylesBuilder(WaterfallStyles obj)
            : base(obj)
        {
        }

        /// <summary>
        /// Sets the property corresponding to the <see cref="WaterfallStyles.Start" />.
        /// </summary>
        /// <param name="build">The function that builds the object assigned to property.</param>
        /// <returns>Current builder.</returns>

        public WaterfallStylesBuilder Start(Action<SVGStyleBuilder> build)
        {
            // The callback edits the existing Start object in place rather than replacing it, so
            // repeated calls add to earlier settings and every holder of that object sees them. A
            // null build throws NullReferenceException.
            build(new SVGStyleBuilder(Object.Start));
            return this;
        }

        /// <summary>
        /// Sets the property corresponding to the <see cref="WaterfallStyles.Total" />.
        /// </summary>
        /// <param name="build">The function that builds the object assigned to property.</param>
        /// <returns>Current builder.</returns>

        public WaterfallStylesBuilder Total(Action<SVGStyleBuilder> build)
        {
            // Same in-place pattern as Start: Total keeps its identity and only its settings
            // change.
            build(new SVGStyleBuilder(Object.Total));
            return this;
        }

        /// <summary>
        /// Sets the property corresponding to the <see cref="WaterfallStyles.IntermediateTotal" />.
        /// </summary>
        /// <param name="build">The function that builds the object assigned to property.</param>
        /// <returns>Current builder.</returns>

        public WaterfallStylesBuilder IntermediateTotal(Action<SVGStyleBuilder> build)
        {
            // Edits IntermediateTotal in place; the property itself is never reassigned here.
            build(new SVGStyleBuilder(Object.IntermediateTotal));
            return this;
        }

        /// <summary>
        /// Sets the property corresponding to the <see cref="WaterfallStyles.Falling" />.
        /// </summary>
        /// <param name="build">The function that builds the object assigned to property.</param>
        /// <returns>Current builder.</returns>

        public WaterfallStylesBuilder Falling(Action<SVGStyleBuilder> build)
        {
            // Edits Falling in place; calling twice applies both callbacks to the same object.
            build(new SVGStyleBuilder(Object.Falling));
            return this;
        }

        /// <summary>
        /// Sets the property corresponding to the <see cref="WaterfallStyles.Rising" />.
        /// </summary>
        /// <param name="build">The function that builds the object assigned to property.</param>
        /// <returns>Current builder.</returns>

        public WaterfallStylesBuilder Rising(Action<SVGStyleBuilder> build)
        {
            // Edits Rising in place; calling twice applies both callbacks to the same object.
            build(new SVGStyleBuilder(Object.Rising));
            return this;
        }

        /// <summary>
        /// Sets the property corresponding to the <see cref="WaterfallStyles.ConnectorLines" />.
        /// </summary>
        /// <param name="build">The function that builds the object assigned to property.</param>
        /// <returns>Current builder.</returns>

        public WaterfallStylesBuilder ConnectorLines(Action<SVGStyleBuilder> build)
        {
            // Edits ConnectorLines in place, like the other style setters.
            build(new SVGStyleBuilder(Object.ConnectorLines));
            return this;
        }
    }
}
