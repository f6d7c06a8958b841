namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// The builder of a grid's <see cref="FlexGridFilter{T}"/> (written from its callers: the grid's, the group
    /// panel's and the MultiRow's Filterable extensions hand it the filter).
    /// </summary>
    public class FlexGridFilterBuilder<T> : ExtenderBuilder<FlexGridFilter<T>, FlexGridFilterBuilder<T>>
    {
        public FlexGridFilterBuilder(FlexGridFilter<T> filter)
            : base(filter)
        {
        }
    }
}
