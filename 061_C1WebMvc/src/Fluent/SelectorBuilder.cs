namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a builder for the <see cref="Selector{T}"/> control.
    /// </summary>
    /// <typeparam name="T">Specifies the type of data bound to the <see cref="SelectorBase{T}"/>.</typeparam>
    public class SelectorBuilder<T> : SelectorBaseBuilder<T, Selector<T>, SelectorBuilder<T>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectorBuilder<T>"/> class.
        /// </summary>
        public SelectorBuilder(Selector<T> extender) : base(extender)
        {
        }
    }
}
