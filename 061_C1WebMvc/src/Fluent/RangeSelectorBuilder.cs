using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides a configuration-building API based on the fluent interface-design pattern.
    /// </summary>
    /// <typeparam name="T">The data source type</typeparam>
    public class RangeSelectorBuilder<T> : ExtenderBuilder<RangeSelector<T>, RangeSelectorBuilder<T>>
    {
        /// <summary>
        /// Sets the <see cref="RangeSelector{T}.IsVisible" /> property of the <see cref="RangeSelector{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="RangeSelector{T}.IsVisible"/> to set.</param>
        public RangeSelectorBuilder<T> IsVisible(bool value)
        {
            Object.IsVisible = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="RangeSelector{T}.Min" /> property of the <see cref="RangeSelector{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="RangeSelector{T}.Min"/> to set.</param>
        public RangeSelectorBuilder<T> Min(float? value)
        {
            // A null Min or Max is stored as null, which leaves that bound unset rather than zero.
            // Min is not checked against Max here.
            Object.Min = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="RangeSelector{T}.Max" /> property of the <see cref="RangeSelector{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="RangeSelector{T}.Max"/> to set.</param>
        public RangeSelectorBuilder<T> Max(float? value)
        {
            Object.Max = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="RangeSelector{T}.OnClientRangeChanged" /> property of the <see cref="RangeSelector{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="RangeSelector{T}.OnClientRangeChanged"/> to set.</param>
        public RangeSelectorBuilder<T> OnClientRangeChanged(string value)
        {
            Object.OnClientRangeChanged = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="RangeSelector{T}.Seamless" /> property of the <see cref="RangeSelector{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="RangeSelector{T}.Seamless"/> to set.</param>
        public RangeSelectorBuilder<T> Seamless(bool value)
        {
            Object.Seamless = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="RangeSelector{T}.MinScale" /> property of the <see cref="RangeSelector{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="RangeSelector{T}.MinScale"/> to set.</param>
        public RangeSelectorBuilder<T> MinScale(double value)
        {
            // MinScale and MaxScale are stored separately and are not checked against each other.
            Object.MinScale = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="RangeSelector{T}.MaxScale" /> property of the <see cref="RangeSelector{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="RangeSelector{T}.MaxScale"/> to set.</param>
        public RangeSelectorBuilder<T> MaxScale(double value)
        {
            Object.MaxScale = value;
            return this;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="RangeSelectorBuilder{T}"/> class.
        /// </summary>
        /// <param name="extender">The <see cref="RangeSelector{T}"/> object you want to build.</param>
        public RangeSelectorBuilder(RangeSelector<T> extender) : base(extender)
        {
        }

        /// <summary>
        /// Sets the <see cref="RangeSelector{T}.Orientation" /> property of the <see cref="RangeSelector{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="RangeSelector{T}.Orientation"/> to set.</param>
        public RangeSelectorBuilder<T> Orientation(Chart.Orientation value)
        {
            Object.Orientation = value;
            return this;
        }
    }
}
