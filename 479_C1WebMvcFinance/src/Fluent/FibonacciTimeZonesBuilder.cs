using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Finance.Fluent
{
    /// <summary>
    /// The builder of <see cref="FibonacciTimeZones{T}"/> class for fluent api.
    /// </summary>
    public class FibonacciTimeZonesBuilder<T> : C1.Web.Mvc.Fluent.ExtraSeriesBuilder<T, FibonacciTimeZones<T>, FibonacciTimeZonesBuilder<T>>
    {
        /// <summary>
        /// Creates one <see cref="FibonacciTimeZonesBuilder{T}"/> instance.
        /// </summary>
        /// <param name="obj">The <see cref="FibonacciTimeZones{T}"/> object to build upon.</param>
        public FibonacciTimeZonesBuilder(FibonacciTimeZones<T> obj) : base(obj)
        {
        }

        /// <summary>
        /// Set the <see cref="FibonacciTimeZones{T}.StartX"/> value.
        /// </summary>
        /// <param name="value">The object value.</param>
        /// <returns>Current builder.</returns>
        public FibonacciTimeZonesBuilder<T> StartX(object value)
        {
            // A number or a date can be given. Null means the minimum of the range is used.
            Object.StartX = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="FibonacciTimeZones{T}.EndX"/> value.
        /// </summary>
        /// <param name="value">The object value.</param>
        /// <returns>Current builder.</returns>
        public FibonacciTimeZonesBuilder<T> EndX(object value)
        {
            Object.EndX = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="FibonacciTimeZones{T}.Levels"/> value.
        /// </summary>
        /// <param name="value">The array value.</param>
        /// <returns>Current builder.</returns>
        public FibonacciTimeZonesBuilder<T> Levels(double[] value)
        {
            // The values are x-step offsets from StartX, not percentages. The array is stored by
            // reference.
            Object.Levels = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="FibonacciTimeZones{T}.LabelPosition"/> value.
        /// </summary>
        /// <param name="value">The enum value.</param>
        /// <returns>Current builder.</returns>
        public FibonacciTimeZonesBuilder<T> LabelPosition(LabelPosition value)
        {
            Object.LabelPosition = value;
            return this;
        }
    }
}
