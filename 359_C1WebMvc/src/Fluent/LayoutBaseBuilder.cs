/*
 * Common base for the layout builders; it only adds the LayoutBase constraint to ServiceBuilder,
 * which holds the wrapped layout.
 */
namespace C1.Web.Mvc.Fluent
{
    public abstract class LayoutBaseBuilder<TControl, TBuilder> : ServiceBuilder<TControl, TBuilder> where TControl : LayoutBase where TBuilder : LayoutBaseBuilder<TControl, TBuilder>
    {

        protected LayoutBaseBuilder(TControl service) : base(service) { }

    }
}
