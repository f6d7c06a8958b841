namespace C1.Web.Mvc.Finance.Fluent
{
    /// <summary>
    /// The builder of <see cref="BollingerBands{T}"/> class for fluent api.
    /// </summary>
    public class BollingerBandsBuilder<T> : C1.Web.Mvc.Fluent.ExtraSeriesBuilder<T, BollingerBands<T>, BollingerBandsBuilder<T>>
    {
        /// <summary>
        /// Creates one <see cref="BollingerBandsBuilder{T}"/> instance.
        /// </summary>
        /// <param name="obj">The <see cref="BollingerBands{T}"/> object to build upon.</param>
        public BollingerBandsBuilder(BollingerBands<T> obj) : base(obj)
        {
        }

        /// <summary>
        /// Set the <see cref="BollingerBands{T}.Period"/> value.
        /// </summary>
        /// <param name="value">The number value.</param>
        /// <returns>Current builder.</returns>
        public BollingerBandsBuilder<T> Period(double value)
        {
            // No range check is done here. The value is passed on as given, including zero or a
            // negative number.
            Object.Period = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="BollingerBands{T}.Multiplier"/> value.
        /// </summary>
        /// <param name="value">The number value.</param>
        /// <returns>Current builder.</returns>
        public BollingerBandsBuilder<T> Multiplier(double value)
        {
            // The value is stored without validation. A multiplier of 0 makes the bands sit on the
            // average.
            Object.Multiplier = value;
            return this;
        }
    }
}
