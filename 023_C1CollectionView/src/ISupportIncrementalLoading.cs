using System.Threading;
using System.Threading.Tasks;

namespace C1.CollectionView
{
    /// <summary>
    /// Provides information and mechanisms for incremental loading of data into a view.
    /// </summary>
    public interface ISupportIncrementalLoading
    {
        /// <summary>
        /// Gets a value that indicates whether there are more items available.
        /// </summary>
        bool HasMoreItems { get; }

        /// <summary>
        /// Appends a specified number of items to the view. 
        /// </summary>
        Task LoadMoreItemsAsync(int? count = null, CancellationToken cancellationToken = default(CancellationToken));
    }
}
