using System.Threading;

namespace C1.DataCollection
{
    /// <summary>
    /// Helper class used by awaiter-based <see cref="System.Collections.Specialized.INotifyCollectionChanged.CollectionChanged"/> event handlers. This type is created automatically.
    /// </summary>
    public class NotifyCollectionChangedDeferralsAwaiter : C1.Core.AsyncEventArgsDeferralsAwaiter
    {
        /// <summary>
        /// Gets the event data for the event the DeferralsAwaiter represents.
        /// </summary>
        public NotifyCollectionChangedAsyncEventArgs EventArgs { get; }

        internal NotifyCollectionChangedDeferralsAwaiter(NotifyCollectionChangedAsyncEventArgs e, CancellationToken cancellationToken) : base(cancellationToken)
        {
            // Storing the args and setting their back-reference in the constructor ensures
            // GetDeferral on the args never finds a null awaiter.
            EventArgs = e;
            // The args and the awaiter refer to each other, so one can always reach the other.
            e.Awaiter = this;
        }
    }
}
