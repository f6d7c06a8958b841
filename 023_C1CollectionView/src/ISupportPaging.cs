using System;
using System.Threading;
using System.Threading.Tasks;

namespace C1.CollectionView
{
    /// <summary>
    /// Provides methods for paging collection view items.
    /// </summary>
    public interface ISupportPaging
    {
        /// <summary>
        /// Gets or sets the number of items to display on a page (per-page).
        /// This change must be immediately reflected in this collection view,
        /// the client should not need to invoke <see cref="ISupportPaging.MoveToPageAsync"/> or anything of the sort.
        /// </summary>
        int PageSize { get; set; }

        /// <summary>
        /// Gets current page index.
        /// </summary>
        int CurrentPage { get; }

        /// <summary>
        /// Gets total count.
        /// </summary>
        int TotalCount { get; }

        /// <summary>
        /// Move to the specified page index.
        /// This change must be immediately reflected in this collection view,
        /// the client should not need to invoke a refresh or anything of the sort.
        /// </summary>
        Task MoveToPageAsync(int pageIndex, CancellationToken cancellationToken);

        /// <summary>
        /// Occurs when the paging info changes (page size, page index or total count).
        /// </summary>
        event EventHandler PageChanged;
    }
}
