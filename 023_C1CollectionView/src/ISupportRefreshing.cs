using System.Threading;
using System.Threading.Tasks;

namespace C1.CollectionView
{
    /// <summary>
    /// Represents a collection view that can update its items queried from a data source.
    /// </summary>
    public interface ISupportRefreshing
    {
        /// <summary>
        /// Checks whether this collection view can fetch fresh contents from the source collection.
        /// </summary>
        /// <returns>True if the collection view's <see cref="RefreshAsync"/> method can be called.</returns>
        bool CanRefresh();

        /// <summary>
        /// Updates the items of this collection view queried from its source collection.
        /// </summary>
        Task RefreshAsync(CancellationToken cancellationToken = default(CancellationToken));
    }
}
