using C1.WPF.Core;
using System.Threading;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Provides data for the <see cref="GridDetailProvider.LoadDetail"/> event.
    /// </summary>
    /// <typeparam name="TItem">The type of detail item.</typeparam>
    public class GridDetailLoadingEventArgs<TItem> : AsyncEventArgs where TItem : class
    {
        /// <summary>
        /// The token passes to the AsyncEventArgs base, so handlers doing asynchronous loading can
        /// observe cancellation of the request.
        /// </summary>
        internal GridDetailLoadingEventArgs(GridRow parentRow, GridDetailRow<TItem> detailRow, CancellationToken cancellationToken) : base(cancellationToken)
        {
            ParentRow = parentRow;
            // Both rows are fixed at construction; handlers read them but cannot reassign which
            // rows the load targets.
            DetailRow = detailRow;
        }

        /// <summary>
        /// Gets the parent row object for detail loading.
        /// </summary>
        public GridRow ParentRow { get; }

        /// <summary>
        /// Get the detail row object for detail loading.
        /// </summary>
        public GridDetailRow<TItem> DetailRow { get; }
    }
}
