using C1.Web.Mvc.Serialization;
using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// <see cref="RangeSelectorBuilder{T}" /> configures the <see cref="RangeSelector{T}" />.
    /// </summary>
    public class RangeSelectorBuilder<T> : ExtenderBuilder<C1.Web.Mvc.RangeSelector<T>, RangeSelectorBuilder<T>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RangeSelectorBuilder{T}"/> class.
        /// </summary>
        /// <param name="extender">The <see cref="C1.Web.Mvc.RangeSelector{T}" /> instance.</param>
        public RangeSelectorBuilder(C1.Web.Mvc.RangeSelector<T> extender) : base(extender)
        {
        }

        /// <summary>
        /// Gets or sets a value that determines position of the selector on the chart.
        /// </summary>
        /// <param name="value">The position of the selector.</param>
        public RangeSelectorBuilder<T> Orientation(C1.Web.Mvc.Chart.Orientation value)
        {
            Object.Orientation = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the selector is visible.
        /// </summary>
        /// <param name="value">The visibility value.</param>
        public RangeSelectorBuilder<T> IsVisible(bool value)
        {
            Object.IsVisible = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value that determines the min value of selector.
        /// </summary>
        /// <param name="value">The minimum value.</param>
        public RangeSelectorBuilder<T> Min(float? value)
        {
            // Min and Max are not checked against each other here.
            Object.Min = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value that determines the max value of selector.
        /// </summary>
        /// <param name="value">The maximum value.</param>
        public RangeSelectorBuilder<T> Max(float? value)
        {
            Object.Max = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the javascript function that will be executed after the selector range changed.
        /// </summary>
        /// <param name="value">The javascript function string.</param>
        public RangeSelectorBuilder<T> OnClientRangeChanged(string value)
        {
            Object.OnClientRangeChanged = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a Boolean value that determines whether the range selector should act as a navigator.
        /// </summary>
        /// <param name="value">The use navigator value.</param>
        /// <remarks>
        /// This option determines the ability of argument - based navigation, when the zoom and
        /// pan by the arguments are allowed. This option realized as slider at the bottom the chart.Set 0.1 to the difference between Min and Max properties to enable navigation.
        /// </remarks>
        public RangeSelectorBuilder<T> Seamless(bool value)
        {
            // The remark ties navigation to a Min to Max gap of 0.1; this setter itself enforces
            // nothing.
            Object.Seamless = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the minimum scale factor for the Range Selector. 
        /// </summary>
        /// <param name="value">A double value that sets the minimum scale factor.</param>
        public RangeSelectorBuilder<T> MinScale(double value)
        {
            Object.MinScale = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the maximum scale factor for the Range Selector.
        /// </summary>
        /// <param name="value">A double value that sets the maximum scale factor.</param>
        public RangeSelectorBuilder<T> MaxScale(double value)
        {
            Object.MaxScale = value;
            return this;
        }
    }
}
