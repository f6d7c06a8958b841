namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// The builder of a <see cref="CollectionViewService{T}"/> (written from its callers).
    /// </summary>
    public class CollectionViewServiceBuilder<T> : BaseCollectionViewServiceBuilder<T, CollectionViewService<T>, CollectionViewServiceBuilder<T>>
    {
        public CollectionViewServiceBuilder(CollectionViewService<T> service)
            : base(service)
        {
        }
    }
}
