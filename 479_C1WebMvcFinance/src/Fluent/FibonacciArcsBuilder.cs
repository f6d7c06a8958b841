using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Finance.Fluent
{
    /// <summary>
    /// The builder of <see cref="FibonacciArcs{T}"/> class for fluent api.
    /// </summary>
    public class FibonacciArcsBuilder<T> : C1.Web.Mvc.Fluent.ExtraSeriesBuilder<T, FibonacciArcs<T>, FibonacciArcsBuilder<T>>
    {
        /// <summary>
        /// Creates one <see cref="FibonacciArcsBuilder{T}"/> instance.
        /// </summary>
        /// <param name="obj">The <see cref="FibonacciArcs{T}"/> object to build upon.</param>
        public FibonacciArcsBuilder(FibonacciArcs<T> obj) : base(obj)
        {
        }

        /// <summary>
        /// Set the <see cref="FibonacciArcs{T}.Start"/> value.
        /// </summary>
        /// <param name="value">The <see cref="DataPoint"/> value.</param>
        /// <returns>Current builder.</returns>
        public FibonacciArcsBuilder<T> Start(DataPoint value)
        {
            // Null clears the start point.
            Object.Start = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="FibonacciArcs{T}.End"/> value.
        /// </summary>
        /// <param name="value">The <see cref="DataPoint"/> value.</param>
        /// <returns>Current builder.</returns>
        public FibonacciArcsBuilder<T> End(DataPoint value)
        {
            Object.End = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="FibonacciArcs{T}.Levels"/> value.
        /// </summary>
        /// <param name="value">The array value.</param>
        /// <returns>Current builder.</returns>
        public FibonacciArcsBuilder<T> Levels(double[] value)
        {
            // The array is stored by reference, so later changes to it show up in the indicator.
            Object.Levels = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="FibonacciArcs{T}.LabelPosition"/> value.
        /// </summary>
        /// <param name="value">The enum value.</param>
        /// <returns>Current builder.</returns>
        public FibonacciArcsBuilder<T> LabelPosition(LabelPosition value)
        {
            Object.LabelPosition = value;
            return this;
        }
    }
}
