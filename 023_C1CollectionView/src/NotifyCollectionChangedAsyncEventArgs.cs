// Written for the build from its callers in this part, after the twin that 324_C1DataCollection keeps
// under C1.DataCollection (this version's factories take no cancellation token): the change
// notification whose handlers may take deferrals, the awaiter that waits for them, the GetDeferral
// extension for plain notifications, the loaded-item pair and the IsOneOf helper of compiled filters.
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;

namespace C1.CollectionView
{
    /// <summary>
    /// Provides <see cref="NotifyCollectionChangedEventArgs"/>, wrapped with deferral awaiter.
    /// </summary>
    public class NotifyCollectionChangedAsyncEventArgs : NotifyCollectionChangedEventArgs
    {
        private NotifyCollectionChangedAsyncEventArgs(NotifyCollectionChangedAction action) : base(action) { }
        private NotifyCollectionChangedAsyncEventArgs(NotifyCollectionChangedAction action, IList changedItems, int startingIndex) : base(action, changedItems, startingIndex) { }
        private NotifyCollectionChangedAsyncEventArgs(NotifyCollectionChangedAction action, object changedItem, int index) : base(action, changedItem, index) { }
        private NotifyCollectionChangedAsyncEventArgs(NotifyCollectionChangedAction action, IList newItems, IList oldItems) : base(action, newItems, oldItems) { }
        private NotifyCollectionChangedAsyncEventArgs(NotifyCollectionChangedAction action, IList newItems, IList oldItems, int startingIndex) : base(action, newItems, oldItems, startingIndex) { }
        private NotifyCollectionChangedAsyncEventArgs(NotifyCollectionChangedAction action, object newItem, object oldItem, int index) : base(action, newItem, oldItem, index) { }
        private NotifyCollectionChangedAsyncEventArgs(NotifyCollectionChangedAction action, IList changedItems, int index, int oldIndex) : base(action, changedItems, index, oldIndex) { }
        private NotifyCollectionChangedAsyncEventArgs(NotifyCollectionChangedAction action, object changedItem, int index, int oldIndex) : base(action, changedItem, index, oldIndex) { }

        public static NotifyCollectionChangedDeferralsAwaiter Create(NotifyCollectionChangedAction action)
            => new NotifyCollectionChangedDeferralsAwaiter(new NotifyCollectionChangedAsyncEventArgs(action));
        public static NotifyCollectionChangedDeferralsAwaiter Create(NotifyCollectionChangedAction action, IList changedItems, int startingIndex)
            => new NotifyCollectionChangedDeferralsAwaiter(new NotifyCollectionChangedAsyncEventArgs(action, changedItems, startingIndex));
        public static NotifyCollectionChangedDeferralsAwaiter Create(NotifyCollectionChangedAction action, object changedItem, int index)
            => new NotifyCollectionChangedDeferralsAwaiter(new NotifyCollectionChangedAsyncEventArgs(action, changedItem, index));
        public static NotifyCollectionChangedDeferralsAwaiter Create(NotifyCollectionChangedAction action, IList newItems, IList oldItems)
            => new NotifyCollectionChangedDeferralsAwaiter(new NotifyCollectionChangedAsyncEventArgs(action, newItems, oldItems));
        public static NotifyCollectionChangedDeferralsAwaiter Create(NotifyCollectionChangedAction action, IList newItems, IList oldItems, int startingIndex)
            => new NotifyCollectionChangedDeferralsAwaiter(new NotifyCollectionChangedAsyncEventArgs(action, newItems, oldItems, startingIndex));
        public static NotifyCollectionChangedDeferralsAwaiter Create(NotifyCollectionChangedAction action, object newItem, object oldItem, int index)
            => new NotifyCollectionChangedDeferralsAwaiter(new NotifyCollectionChangedAsyncEventArgs(action, newItem, oldItem, index));
        public static NotifyCollectionChangedDeferralsAwaiter Create(NotifyCollectionChangedAction action, IList changedItems, int index, int oldIndex)
            => new NotifyCollectionChangedDeferralsAwaiter(new NotifyCollectionChangedAsyncEventArgs(action, changedItems, index, oldIndex));
        public static NotifyCollectionChangedDeferralsAwaiter Create(NotifyCollectionChangedAction action, object changedItem, int index, int oldIndex)
            => new NotifyCollectionChangedDeferralsAwaiter(new NotifyCollectionChangedAsyncEventArgs(action, changedItem, index, oldIndex));

        internal C1.Core.AsyncEventArgsDeferralsAwaiter Awaiter { get; set; }

        /// <summary>
        /// Gets a deferral; the change waits until it is completed.
        /// </summary>
        public C1.Core.AsyncEventArgsDeferral GetDeferral()
        {
            return Awaiter.GetDeferral();
        }
    }

    /// <summary>
    /// Holds a <see cref="NotifyCollectionChangedAsyncEventArgs"/> and waits for the deferrals its handlers take.
    /// </summary>
    public class NotifyCollectionChangedDeferralsAwaiter : C1.Core.AsyncEventArgsDeferralsAwaiter
    {
        public NotifyCollectionChangedAsyncEventArgs EventArgs { get; }

        internal NotifyCollectionChangedDeferralsAwaiter(NotifyCollectionChangedAsyncEventArgs e)
        {
            EventArgs = e;
            e.Awaiter = this;
        }
    }

    public static class NotifyCollectionChangedEventArgsEx
    {
        /// <summary>
        /// Gets a deferral of an async notification; a plain one gets a detached deferral.
        /// </summary>
        public static C1.Core.AsyncEventArgsDeferral GetDeferral(this NotifyCollectionChangedEventArgs args)
        {
            return (args as NotifyCollectionChangedAsyncEventArgs)?.GetDeferral() ?? new C1.Core.AsyncEventArgsDeferral(CancellationToken.None);
        }
    }

    internal class LoadedItem<T> : ILoadedItem<T>
    {
        public LoadedItem(int index, T item)
        {
            Index = index;
            Item = item;
        }

        public int Index { get; private set; }
        public T Item { get; private set; }
    }

    public static class C1CollectionViewEx
    {
        /// <summary>
        /// Whether the array holds the element (two nulls match); called by compiled IsOneOf filters.
        /// </summary>
        public static bool IsOneOf(object[] array, object elem)
        {
            return array != null && array.Any(item => item == null && elem == null || item != null && item.Equals(elem));
        }
    }
}
