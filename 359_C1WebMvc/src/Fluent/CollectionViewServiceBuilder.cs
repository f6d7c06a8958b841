using System.Collections.Generic;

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

        /// <summary>
        /// Binds the service to a collection held on the server.
        /// </summary>
        public CollectionViewServiceBuilder<T> Bind(IEnumerable<T> sourceCollection)
        {
            Object.SourceCollection = sourceCollection;
            return this;
        }

        /// <summary>
        /// Binds the service to the action that reads its data.
        /// </summary>
        public CollectionViewServiceBuilder<T> Bind(string readActionUrl)
        {
            Object.ReadActionUrl = readActionUrl;
            return this;
        }
    }
}
