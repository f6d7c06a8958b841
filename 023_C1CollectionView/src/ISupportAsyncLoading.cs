using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace C1.CollectionView
{
    /// <summary>
    /// Represents a collection view that asynchronously loads its items from a data source.
    /// </summary>
    /// <typeparam name="T">Collection item type.</typeparam>
    public interface ISupportAsyncLoading<out T>
    {
        /// <summary>
        /// Loads items from data source.
        /// </summary>
        Task LoadAsync(int? fromIndex = null, int? toIndex = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Enumerates items that were already loaded before (see <see cref="LoadAsync"/>).
        /// </summary>
        IEnumerable<ILoadedItem<T>> GetLoadedItems();
    }
}
