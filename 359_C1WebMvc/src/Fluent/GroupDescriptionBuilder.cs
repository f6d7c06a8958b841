namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// The base of the builders of group descriptions (written from its callers).
    /// </summary>
    public abstract class GroupDescriptionBuilder<TControl, TBuilder> : BaseBuilder<TControl, TBuilder>
        where TControl : GroupDescription
        where TBuilder : GroupDescriptionBuilder<TControl, TBuilder>
    {
        protected GroupDescriptionBuilder(TControl obj)
            : base(obj)
        {
        }
    }
}
