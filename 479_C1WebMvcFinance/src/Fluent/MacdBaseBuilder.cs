namespace C1.Web.Mvc.Finance.Fluent
{
    /// <exclude/>
    public abstract class MacdBaseBuilder<T, TControl, TBuilder> : C1.Web.Mvc.Fluent.ExtraSeriesBuilder<T, TControl, TBuilder>
        where TControl : MacdBase<T>
        where TBuilder : MacdBaseBuilder<T, TControl, TBuilder>
    {
        /// <exclude/>
        protected MacdBaseBuilder(TControl obj) : base(obj)
        {
        }

        /// <summary>
        /// Set the <see cref="MacdBase{T}.FastPeriod"/> value.
        /// </summary>
        /// <param name="value">The number value.</param>
        /// <returns>Current builder.</returns>
        public TBuilder FastPeriod(double value)
        {
            // No check is made that FastPeriod stays below SlowPeriod.
            Object.FastPeriod = value;
            // The "as" cast never gives null, because the generic constraint forces TBuilder to
            // derive from this class.
            return this as TBuilder;
        }

        /// <summary>
        /// Set the <see cref="MacdBase{T}.SlowPeriod"/> value.
        /// </summary>
        /// <param name="value">The number value.</param>
        /// <returns>Current builder.</returns>
        public TBuilder SlowPeriod(double value)
        {
            Object.SlowPeriod = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Set the <see cref="MacdBase{T}.SmoothingPeriod"/> value.
        /// </summary>
        /// <param name="value">The number value.</param>
        /// <returns>Current builder.</returns>
        public TBuilder SmoothingPeriod(double value)
        {
            // The same setting is used by both Macd and MacdHistogram.
            Object.SmoothingPeriod = value;
            return this as TBuilder;
        }
    }
}
