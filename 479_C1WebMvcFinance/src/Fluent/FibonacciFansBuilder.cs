using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Finance.Fluent
{
    /// <summary>
    /// The builder of <see cref="FibonacciFans{T}"/> class for fluent api.
    /// </summary>
    public class FibonacciFansBuilder<T> : C1.Web.Mvc.Fluent.ExtraSeriesBuilder<T, FibonacciFans<T>, FibonacciFansBuilder<T>>
    {
        /// <summary>
        /// Creates one <see cref="FibonacciFansBuilder{T}"/> instance.
        /// </summary>
        /// <param name="obj">The <see cref="FibonacciFans{T}"/> object to build upon.</param>
        public FibonacciFansBuilder(FibonacciFans<T> obj) : base(obj)
        {
        }

        /// <summary>
        /// Set the <see cref="FibonacciFans{T}.Start"/> value.
        /// </summary>
        /// <param name="value">The <see cref="DataPoint"/> value.</param>
        /// <returns>Current builder.</returns>
        public FibonacciFansBuilder<T> Start(DataPoint value)
        {
            // Start and End together set the baseline the fans are drawn from.
            Object.Start = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="FibonacciFans{T}.End"/> value.
        /// </summary>
        /// <param name="value">The <see cref="DataPoint"/> value.</param>
        /// <returns>Current builder.</returns>
        public FibonacciFansBuilder<T> End(DataPoint value)
        {
            Object.End = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="FibonacciFans{T}.Levels"/> value.
        /// </summary>
        /// <param name="value">The array value.</param>
        /// <returns>Current builder.</returns>
        public FibonacciFansBuilder<T> Levels(double[] value)
        {
            // The array is stored by reference. Null replaces the default levels.
            Object.Levels = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="FibonacciFans{T}.LabelPosition"/> value.
        /// </summary>
        /// <param name="value">The enum value.</param>
        /// <returns>Current builder.</returns>
        public FibonacciFansBuilder<T> LabelPosition(LabelPosition value)
        {
            Object.LabelPosition = value;
            return this;
        }
    }
}
