namespace C1.Web.Mvc.Fluent
{
#if ASPNETCORE
    using Microsoft.AspNetCore.Mvc.Rendering;
#endif

    /// <summary>
    /// Fluent API extension methods for <see cref="HtmlHelper"/>.
    /// </summary>
    public static class HtmlHelperExtension
    {
#if ASPNETCORE
        /// <summary>
        /// Creates a new instance of the <see cref="ControlBuilderFactory" /> class.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper" />.</param>
        /// <returns>A new instance of the <see cref="ControlBuilderFactory" /> class.</returns>
        public static ControlBuilderFactory C1(this IHtmlHelper helper)
        {
            return new ControlBuilderFactory(helper);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ControlBuilderFactory{T}" /> class.
        /// </summary>
        /// <typeparam name="TModel">The type of the model property of the <see cref="HtmlHelper{TModel}" />.</typeparam>
        /// <param name="helper">The <see cref="HtmlHelper{TModel}" />.</param>
        /// <returns>A new instance of the <see cref="ControlBuilderFactory{T}" /> class.</returns>
        public static ControlBuilderFactory<TModel> C1<TModel>(this IHtmlHelper<TModel> helper)
        {
            return new ControlBuilderFactory<TModel>(helper);
        }
#else
        /// <summary>
        /// Creates a new instance of the <see cref="ControlBuilderFactory" /> class for an MVC 5 view's helper.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper" />.</param>
        /// <returns>A new instance of the <see cref="ControlBuilderFactory" /> class.</returns>
        public static ControlBuilderFactory C1(this HtmlHelper helper)
        {
            return new ControlBuilderFactory(helper);
        }
#endif
    }
}
