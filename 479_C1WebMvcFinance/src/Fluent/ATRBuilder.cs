namespace C1.Web.Mvc.Finance.Fluent
{
    /// <summary>
    /// The builder of <see cref="ATR{T}"/> class for fluent api.
    /// </summary>
    public class ATRBuilder<T> : SingleOverlayIndicatorBaseBuilder<T, ATR<T>, ATRBuilder<T>>
    {
        /// <summary>
        /// Creates one <see cref="ATRBuilder{T}"/> instance.
        /// </summary>
        /// <param name="obj">The <see cref="ATR{T}"/> object to build upon.</param>
        public ATRBuilder(ATR<T> obj) : base(obj)
        {
        }
    }
}
