using C1.Web.Mvc.Chart;
using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a builder for the <see cref="ChartLegend"/> object.
    /// </summary>
    public class ChartLegendBuilder : BaseBuilder<ChartLegend, ChartLegendBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartLegendBuilder"/> class.
        /// </summary>
        /// <param name="obj">The <see cref="ChartLegend"/> object to be extended.</param>
        public ChartLegendBuilder(ChartLegend obj) : base(obj) { }

        /// <summary>
        /// Sets the value of the <see cref="ChartLegendBuilder.Position"/> property for the <see cref="ChartLegend"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the position of the legend.</param>
        public virtual ChartLegendBuilder Position(Position value)
        {
            // Virtual, so derived legend builders can override how the position is set.
            Object.Position = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartLegendBuilder.Title"/> property for the <see cref="ChartLegend"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the legend's title.</param>
        public ChartLegendBuilder Title(string value)
        {
            Object.Title = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartLegendBuilder.TitleAlign"/> property for the <see cref="ChartLegend"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the alignment of legend title.</param>
        public ChartLegendBuilder TitleAlign(string value)
        {
            Object.TitleAlign = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartLegendBuilder.Orientation"/> property for the <see cref="ChartLegend"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the orientation of legend items.</param>
        public virtual ChartLegendBuilder Orientation(LegendOrientation value)
        {
            // Virtual for the same reason as Position.
            Object.Orientation = value;
            return this;
        }
    }
}
