using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a builder for the <see cref="BooleanChecker{T}"/> control.
    /// </summary>
    /// <typeparam name="T">Specifies the type of data bound to the <see cref="SelectorBase{T}"/>.</typeparam>
    public class BooleanCheckerBuilder<T> : SelectorBaseBuilder<T, BooleanChecker<T>, BooleanCheckerBuilder<T>>
    {
        /// <summary>
        /// Only hands the extender to the base builder; every fluent setter comes from
        /// SelectorBaseBuilder.
        /// </summary>
        public BooleanCheckerBuilder(BooleanChecker<T> extender) : base(extender)
        {
        }
    }
}
