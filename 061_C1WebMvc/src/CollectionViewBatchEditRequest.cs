using C1.JsonNet;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// <see cref="CollectionViewBatchEditRequest{T}"/> defines the data model for a CollectionView batch editing request data.
    /// </summary>
    /// <typeparam name="T">Specifies the type of items in <see cref="CollectionView"/>.</typeparam>
    public class CollectionViewBatchEditRequest<T>:CollectionViewRequest<T>
    {
        /// <summary>
        /// Never called. OperatingItems is null when the request sends no batch data.
        /// </summary>
        void Initialize()
        {
            
        }
        /// <summary>
        /// Gets or sets the boatch editing data.
        /// </summary>
        public BatchOperatingData<T> OperatingItems { get; set; }
    }
}
