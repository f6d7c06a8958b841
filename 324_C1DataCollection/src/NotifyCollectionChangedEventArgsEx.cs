using System.Collections.Specialized;
using System.Threading;

namespace C1.DataCollection
{
    /// <summary>
    /// Provides <see cref="NotifyCollectionChangedEventArgs"/> extension methods for compatibility with awaiter-based event handlers that need to await for a method before event is handled. The extension methods are used automatically.
    /// </summary>
    public static class NotifyCollectionChangedEventArgsEx
    {
        /// <summary>
        /// Gets a new instance of the <see cref="C1.Core.AsyncEventArgsDeferral"/> helper class.
        /// Call this method any time you must call asynchronous methods before completing event handler.
        /// </summary>
        /// <returns>A new instance of the <see cref="C1.Core.AsyncEventArgsDeferral"/> helper class.</returns>
        public static C1.Core.AsyncEventArgsDeferral GetDeferral(this NotifyCollectionChangedEventArgs args)
        {
            // Plain args have no awaiter, so a detached deferral with no cancellation is returned;
            // completing it delays nothing, which lets handlers call GetDeferral whether or not
            // the event is async.
            return (args as NotifyCollectionChangedAsyncEventArgs)?.GetDeferral() ?? new C1.Core.AsyncEventArgsDeferral(CancellationToken.None);
        }
    }
}
