namespace C1.Web.Mvc.Finance.Fluent
{
    /// <summary>
    /// The builder of <see cref="CCI{T}"/> class for fluent api.
    /// </summary>
    public class CCIBuilder<T> : SingleOverlayIndicatorBaseBuilder<T, CCI<T>, CCIBuilder<T>>
    {
        /// <summary>
        /// Creates one <see cref="CCIBuilder{T}"/> instance.
        /// </summary>
        /// <param name="obj">The <see cref="CCI{T}"/> object to build upon.</param>
        public CCIBuilder(CCI<T> obj) : base(obj)
        {
        }

        /// <summary>
        /// Set the <see cref="CCI{T}.Constant"/> value.
        /// </summary>
        /// <param name="value">The number value.</param>
        /// <returns>Current builder.</returns>
        public CCIBuilder<T> Constant(double value)
        {
            // The value is stored unchanged; the default is 0.015.
            Object.Constant = value;
            return this;
        }
    }
}
