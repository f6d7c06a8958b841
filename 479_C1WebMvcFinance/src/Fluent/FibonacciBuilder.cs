using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Finance.Fluent
{
    /// <summary>
    /// The builder of <see cref="Fibonacci{T}"/> class for fluent api.
    /// </summary>
    public class FibonacciBuilder<T> : C1.Web.Mvc.Fluent.ExtraSeriesBuilder<T, Fibonacci<T>, FibonacciBuilder<T>>
    {
        /// <summary>
        /// Creates one <see cref="FibonacciBuilder{T}"/> instance.
        /// </summary>
        /// <param name="obj">The <see cref="Fibonacci{T}"/> object to build upon.</param>
        public FibonacciBuilder(Fibonacci<T> obj) : base(obj)
        {
        }

        /// <summary>
        /// Set the <see cref="Fibonacci{T}.High"/> value.
        /// </summary>
        /// <param name="value">The nullable number value.</param>
        /// <returns>Current builder.</returns>
        public FibonacciBuilder<T> High(double? value)
        {
            // Passing null clears the bound, so the client falls back to the maximum of the chart
            // range.
            Object.High = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="Fibonacci{T}.Low"/> value.
        /// </summary>
        /// <param name="value">The nullable number value.</param>
        /// <returns>Current builder.</returns>
        public FibonacciBuilder<T> Low(double? value)
        {
            // Passing null makes the client use the minimum of the chart range.
            Object.Low = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="Fibonacci{T}.Levels"/> value.
        /// </summary>
        /// <param name="value">The array value.</param>
        /// <returns>Current builder.</returns>
        public FibonacciBuilder<T> Levels(double[] value)
        {
            // The array is stored by reference, so changing it afterwards also changes the
            // indicator. Null brings back the client default levels.
            Object.Levels = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="Fibonacci{T}.MaxX"/> value.
        /// </summary>
        /// <param name="value">The object value.</param>
        /// <returns>Current builder.</returns>
        public FibonacciBuilder<T> MaxX(object value)
        {
            // An object is accepted so a number or a date can be given. Null means the chart range
            // is used.
            Object.MaxX = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="Fibonacci{T}.MinX"/> value.
        /// </summary>
        /// <param name="value">The object value.</param>
        /// <returns>Current builder.</returns>
        public FibonacciBuilder<T> MinX(object value)
        {
            Object.MinX = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="Fibonacci{T}.Uptrend"/> value.
        /// </summary>
        /// <param name="value">The boolean value.</param>
        /// <returns>Current builder.</returns>
        public FibonacciBuilder<T> Uptrend(bool value)
        {
            // When false, the levels are measured as pullback from High down to Low.
            Object.Uptrend = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="Fibonacci{T}.LabelPosition"/> value.
        /// </summary>
        /// <param name="value">The enum value.</param>
        /// <returns>Current builder.</returns>
        public FibonacciBuilder<T> LabelPosition(LabelPosition value)
        {
            Object.LabelPosition = value;
            return this;
        }
    }
}
