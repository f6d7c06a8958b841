namespace C1.Web.Mvc.Finance.Fluent
{
    /// <summary>
    /// The builder of <see cref="Envelopes{T}"/> class for fluent api.
    /// </summary>
    public class EnvelopesBuilder<T> : C1.Web.Mvc.Fluent.ExtraSeriesBuilder<T, Envelopes<T>, EnvelopesBuilder<T>>
    {
        /// <summary>
        /// Creates one <see cref="EnvelopesBuilder{T}"/> instance.
        /// </summary>
        /// <param name="obj">The <see cref="Envelopes{T}"/> object to build upon.</param>
        public EnvelopesBuilder(Envelopes<T> obj) : base(obj)
        {
        }

        /// <summary>
        /// Set the <see cref="Envelopes{T}.Period"/> value.
        /// </summary>
        /// <param name="value">The number value.</param>
        /// <returns>Current builder.</returns>
        public EnvelopesBuilder<T> Period(double value)
        {
            Object.Period = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="Envelopes{T}.Type"/> value.
        /// </summary>
        /// <param name="value">The enum value.</param>
        /// <returns>Current builder.</returns>
        public EnvelopesBuilder<T> Type(MovingAverageType value)
        {
            // This chooses the kind of moving average the envelope is built on.
            Object.Type = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="Envelopes{T}.Size"/> value.
        /// </summary>
        /// <param name="value">The number value.</param>
        /// <returns>Current builder.</returns>
        public EnvelopesBuilder<T> Size(double value)
        {
            // Size is a fraction: pass 0.05 for 5%, not 5.
            Object.Size = value;
            return this;
        }
    }
}
