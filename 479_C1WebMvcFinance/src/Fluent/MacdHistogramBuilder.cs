namespace C1.Web.Mvc.Finance.Fluent
{
    /// <summary>
    /// The builder of <see cref="MacdHistogram{T}"/> class for fluent api.
    /// </summary>
    public class MacdHistogramBuilder<T> : MacdBaseBuilder<T, MacdHistogram<T>, MacdHistogramBuilder<T>>
    {
        /// <summary>
        /// Creates one <see cref="MacdHistogramBuilder{T}"/> instance.
        /// </summary>
        /// <param name="obj">The <see cref="MacdHistogram{T}"/> object to build upon.</param>
        public MacdHistogramBuilder(MacdHistogram<T> obj) : base(obj)
        {
        }
    }
}
