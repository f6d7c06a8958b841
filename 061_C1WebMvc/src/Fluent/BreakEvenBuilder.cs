using C1.Web.Mvc.Chart;
using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a builder for the <see cref="BreakEven`1"/> object.
    /// </summary>
    public class BreakEvenBuilder<T> : ExtraSeriesBuilder<T, BreakEven<T>, BreakEvenBuilder<T>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BreakEvenBuilder`1"/> class.
        /// </summary>
        /// <param name="obj">The <see cref="BreakEven`1"/> object to be extended.</param>
        public BreakEvenBuilder(BreakEven<T> obj) : base(obj) { }

        /// <summary>
        /// Sets the value of the <see cref="BreakEvenBuilder`1.FixedCost"/> property for the <see cref="BreakEven`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the total of all non-variable expenses regardless of the number of units sold in 
        /// the accounting period</param>
        public BreakEvenBuilder<T> FixedCost(int value)
        {
            // The cost and price setters accept int, so fractional amounts cannot be passed
            // through this builder.
            Object.FixedCost = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="BreakEvenBuilder`1.VariableCost"/> property for the <see cref="BreakEven`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the total of all non-variable expenses regardless of the number of units sold in 
        /// the accounting period.</param>
        public BreakEvenBuilder<T> VariableCost(int value)
        {
            Object.VariableCost = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="BreakEvenBuilder`1.SalesPrice"/> property for the <see cref="BreakEven`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the amount of sales revenue (required for calculating the safety margin).</param>
        public BreakEvenBuilder<T> SalesPrice(int value)
        {
            Object.SalesPrice = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="BreakEvenBuilder`1.Styles"/> property for the <see cref="BreakEven`1"/> object being constructed.
        /// </summary>
        /// <param name="build">The <see cref="System.Action"/> to build the <see cref="BreakEvenStyles"/>.</param>
        public BreakEvenBuilder<T> Styles(Action<BreakEvenStylesBuilder> build)
        {
            // The action works on the Styles object already held by the series, so each sub-style
            // is edited in place.
            build(new BreakEvenStylesBuilder(Object.Styles));
            return this;
        }
    }

    /// <summary>
    /// Defines a builder for the <see cref="BreakEvenStyles"/> object.
    /// </summary>
    public class BreakEvenStylesBuilder : BaseBuilder<BreakEvenStyles, BreakEvenStylesBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BreakEvenStylesBuilder"/> class.
        /// </summary>
        /// <param name="obj">The <see cref="BreakEvenStyles"/> to be extended.</param>
        public BreakEvenStylesBuilder(BreakEvenStyles obj) : base(obj) { }

        /// <summary>
        /// Sets the value of the <see cref="BreakEvenStylesBuilder.FixedCost"/> property for the <see cref="BreakEvenStyles"/> object being constructed.
        /// </summary>
        /// <param name="build">The <see cref="System.Action"/> to build the <see cref="SVGStyle"/>.</param>
        public BreakEvenStylesBuilder FixedCost(Action<SVGStyleBuilder> build)
        {
            // Each method here edits the existing style object for its line instead of assigning a
            // new one, so unset parts keep their defaults.
            build(new SVGStyleBuilder(Object.FixedCost));
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="BreakEvenStylesBuilder.VariableCost"/> property for the <see cref="BreakEvenStyles"/> object being constructed.
        /// </summary>
        /// <param name="build">The <see cref="System.Action"/> to build the <see cref="SVGStyle"/>.</param>
        public BreakEvenStylesBuilder VariableCost(Action<SVGStyleBuilder> build)
        {
            build(new SVGStyleBuilder(Object.VariableCost));
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="BreakEvenStylesBuilder.TotalCost"/> property for the <see cref="BreakEvenStyles"/> object being constructed.
        /// </summary>
        /// <param name="build">The <see cref="System.Action"/> to build the <see cref="SVGStyle"/>.</param>
        public BreakEvenStylesBuilder TotalCost(Action<SVGStyleBuilder> build)
        {
            build(new SVGStyleBuilder(Object.TotalCost));
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="BreakEvenStylesBuilder.SalesRevenue"/> property for the <see cref="BreakEvenStyles"/> object being constructed.
        /// </summary>
        /// <param name="build">The <see cref="System.Action"/> to build the <see cref="SVGStyle"/>.</param>
        public BreakEvenStylesBuilder SalesRevenue(Action<SVGStyleBuilder> build)
        {
            build(new SVGStyleBuilder(Object.SalesRevenue));
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="BreakEvenStylesBuilder.SafetyMargin"/> property for the <see cref="BreakEvenStyles"/> object being constructed.
        /// </summary>
        /// <param name="build">The <see cref="System.Action"/> to build the <see cref="SVGStyle"/>.</param>
        public BreakEvenStylesBuilder SafetyMargin(Action<SVGStyleBuilder> build)
        {
            build(new SVGStyleBuilder(Object.SafetyMargin));
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="BreakEvenStylesBuilder.MarginalProfit"/> property for the <see cref="BreakEvenStyles"/> object being constructed.
        /// </summary>
        /// <param name="build">The <see cref="System.Action"/> to build the <see cref="SVGStyle"/>.</param>
        public BreakEvenStylesBuilder MarginalProfit(Action<SVGStyleBuilder> build)
        {
            build(new SVGStyleBuilder(Object.MarginalProfit));
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="BreakEvenStylesBuilder.BreakEven"/> property for the <see cref="BreakEvenStyles"/> object being constructed.
        /// </summary>
        /// <param name="build">The <see cref="System.Action"/> to build the <see cref="SVGStyle"/>.</param>
        public BreakEvenStylesBuilder BreakEven(Action<SVGStyleBuilder> build)
        {
            build(new SVGStyleBuilder(Object.BreakEven));
            return this;
        }
    }
}
