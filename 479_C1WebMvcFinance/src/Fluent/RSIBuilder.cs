namespace C1.Web.Mvc.Finance.Fluent
{
    /// <summary>
    /// The builder of <see cref="RSI{T}"/> class for fluent api.
    /// </summary>
    public class RSIBuilder<T> : SingleOverlayIndicatorBaseBuilder<T, RSI<T>, RSIBuilder<T>>
    {
        /// <summary>
        /// Creates one <see cref="RSIBuilder{T}"/> instance.
        /// </summary>
        /// <param name="obj">The <see cref="RSI{T}"/> object to build upon.</param>
        public RSIBuilder(RSI<T> obj) : base(obj)
        {
        }
    }
}
