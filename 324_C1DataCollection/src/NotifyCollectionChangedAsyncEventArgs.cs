using System.Collections;
using System.Collections.Specialized;
using System.Threading;

namespace C1.DataCollection
{
    /// <summary>
    /// Provides <see cref="NotifyCollectionChangedEventArgs"/>, wrapped with deferral awaiter.
    /// </summary>
    public class NotifyCollectionChangedAsyncEventArgs : NotifyCollectionChangedEventArgs
    {
        #region OBJECT MODEL

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyCollectionChangedAsyncEventArgs" /> class that describes a Reset change.
        /// </summary>
        /// <param name="action">The action that caused the event (must be Reset).</param>
        /// <exception cref="System.ArgumentException"><paramref name="action"/> is not Reset.</exception>
        private NotifyCollectionChangedAsyncEventArgs(NotifyCollectionChangedAction action) : base(action) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyCollectionChangedAsyncEventArgs" /> class that describes an Add, Remove, or Reset change.
        /// </summary>
        /// <param name="action">
        /// The action that caused the event.
        /// This can be any of the following actions: Add, Remove, or Reset.
        /// </param>
        /// <param name="changedItems">The items that are affected by the change.</param>
        private NotifyCollectionChangedAsyncEventArgs(NotifyCollectionChangedAction action, IList changedItems) : base(action, changedItems) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyCollectionChangedAsyncEventArgs" /> class that describes an Add, Remove, or Reset change for a single item.
        /// </summary>
        /// <param name="action">
        /// The action that caused the event.
        /// This can be any of the following actions: Add, Remove, or Reset.
        /// </param>
        /// <param name="changedItem">The item that is affected by the change.</param>
        private NotifyCollectionChangedAsyncEventArgs(NotifyCollectionChangedAction action, object changedItem) : base(action, changedItem) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyCollectionChangedAsyncEventArgs" /> class that describes a Replace change.
        /// </summary>
        /// <param name="action">The action that caused the event. This can only be set to Replace.</param>
        /// <param name="newItems">The new items that are replacing the original items.</param>
        /// <param name="oldItems">The original items that are replaced.</param>
        private NotifyCollectionChangedAsyncEventArgs(NotifyCollectionChangedAction action, IList newItems, IList oldItems) : base(action, newItems, oldItems) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyCollectionChangedAsyncEventArgs" /> class that describes an Add, Remove, or Reset change for multiple items.
        /// </summary>
        /// <param name="action">
        /// The action that caused the event.
        /// This can be any of the following actions: Add, Remove, or Reset.
        /// </param>
        /// <param name="changedItems">The items affected by the change.</param>
        /// <param name="startingIndex">The index where the change occurred.</param>
        private NotifyCollectionChangedAsyncEventArgs(NotifyCollectionChangedAction action, IList changedItems, int startingIndex) : base(action, changedItems, startingIndex) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyCollectionChangedAsyncEventArgs" /> class that describes an Add, Remove, or Reset change for a single item.
        /// </summary>
        /// <param name="action">
        /// The action that caused the event.
        /// This can be any of the following actions: Add, Remove, or Reset.
        /// </param>
        /// <param name="changedItem">The item that is affected by the change.</param>
        /// <param name="index">The index where the change occurred.</param>
        private NotifyCollectionChangedAsyncEventArgs(NotifyCollectionChangedAction action, object changedItem, int index) : base(action, changedItem, index) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyCollectionChangedAsyncEventArgs" /> class that describes a one-item Replace change.
        /// </summary>
        /// <param name="action">The action that caused the event. This can only be set to Replace.</param>
        /// <param name="newItem">The new item that is replacing the original item.</param>
        /// <param name="oldItem">The original item that is replaced.</param>
        private NotifyCollectionChangedAsyncEventArgs(NotifyCollectionChangedAction action, object newItem, object oldItem) : base(action, newItem, oldItem) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyCollectionChangedAsyncEventArgs" /> class that describes a multi-item Replace change.
        /// </summary>
        /// <param name="action">The action that caused the event. This can only be set to Replace.</param>
        /// <param name="newItems">The new items that are replacing the original items.</param>
        /// <param name="oldItems">The original items that are replaced.</param>
        /// <param name="startingIndex">The starting index.</param>
        private NotifyCollectionChangedAsyncEventArgs(NotifyCollectionChangedAction action, IList newItems, IList oldItems, int startingIndex) : base(action, newItems, oldItems, startingIndex) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyCollectionChangedAsyncEventArgs" /> class that describes a Move change.
        /// </summary>
        /// <param name="action">The action that caused the event. This can only be set to Move.</param>
        /// <param name="changedItems">The items affected by the change.</param>
        /// <param name="index">The new index for the changed items.</param>
        /// <param name="oldIndex">The old index for the changed items.</param>
        private NotifyCollectionChangedAsyncEventArgs(NotifyCollectionChangedAction action, IList changedItems, int index, int oldIndex) : base(action, changedItems, index, oldIndex) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyCollectionChangedAsyncEventArgs" /> class that describes a one-item Move change.
        /// </summary>
        /// <param name="action">The action that caused the event. This can only be set to Move.</param>
        /// <param name="changedItem">The item affected by the change.</param>
        /// <param name="index">The new index for the changed item.</param>
        /// <param name="oldIndex">The old index for the changed item.</param>
        private NotifyCollectionChangedAsyncEventArgs(NotifyCollectionChangedAction action, object changedItem, int index, int oldIndex) : base(action, changedItem, index, oldIndex) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyCollectionChangedAsyncEventArgs" /> class that describes a one-item Replace change.
        /// </summary>
        /// <param name="action">The action that caused the event. This can only be set to Replace.</param>
        /// <param name="newItem">The new item that is replacing the original item.</param>
        /// <param name="oldItem">The original item that is replaced.</param>
        /// <param name="index">The index of the item being replaced.</param>
        private NotifyCollectionChangedAsyncEventArgs(NotifyCollectionChangedAction action, object newItem, object oldItem, int index) : base(action, newItem, oldItem, index) { }

        #region Factories

        /// <summary>
        /// Creates instance of <see cref="NotifyCollectionChangedEventArgs"/>, wrapped in <see cref="NotifyCollectionChangedDeferralsAwaiter"/>.
        /// </summary>
        /// <param name="action">The action that caused the event.
        /// This can be any of the following actions: Reset.</param>
        /// <param name="cancellationToken">Token that could be used to cancel asynchronous operations.</param>
        public static NotifyCollectionChangedDeferralsAwaiter Create(NotifyCollectionChangedAction action, CancellationToken cancellationToken)
        {
            // The Reset-only base constructor rejects any other action, so this overload is usable
            // for Reset alone.
            return new NotifyCollectionChangedDeferralsAwaiter(new NotifyCollectionChangedAsyncEventArgs(action), cancellationToken);
        }

        /// <summary>
        /// Creates instance of <see cref="NotifyCollectionChangedEventArgs"/>, wrapped in <see cref="NotifyCollectionChangedDeferralsAwaiter"/>.
        /// </summary>
        /// <param name="action">The action that caused the event.
        /// This can be any of the following actions: Add, Remove, or Reset.</param>
        /// <param name="changedItems">The items that are affected by the change.</param>
        /// <param name="cancellationToken">Token that could be used to cancel asynchronous operations.</param>
        public static NotifyCollectionChangedDeferralsAwaiter Create(NotifyCollectionChangedAction action, IList changedItems, CancellationToken cancellationToken)
        {
            // The event args are built first and then handed to the awaiter, whose constructor
            // links them back to it.
            return new NotifyCollectionChangedDeferralsAwaiter(new NotifyCollectionChangedAsyncEventArgs(action, changedItems), cancellationToken);
        }

        /// <summary>
        /// Creates instance of <see cref="NotifyCollectionChangedEventArgs"/>, wrapped in <see cref="NotifyCollectionChangedDeferralsAwaiter"/>.
        /// </summary>
        /// <param name="action">The action that caused the event.
        /// This can be any of the following actions: Add, Remove, or Reset.</param>
        /// <param name="changedItem">The item that is affected by the change.</param>
        /// <param name="cancellationToken">Token that could be used to cancel asynchronous operations.</param>
        public static NotifyCollectionChangedDeferralsAwaiter Create(NotifyCollectionChangedAction action, object changedItem, CancellationToken cancellationToken)
        {
            // Single-item form; the base class wraps the item in a one-element list for listeners.
            return new NotifyCollectionChangedDeferralsAwaiter(new NotifyCollectionChangedAsyncEventArgs(action, changedItem), cancellationToken);
        }

        /// <summary>
        /// Creates instance of <see cref="NotifyCollectionChangedEventArgs"/>, wrapped in <see cref="NotifyCollectionChangedDeferralsAwaiter"/>.
        /// </summary>
        /// <param name="action">The action that caused the event. This can only be set to Replace.</param>
        /// <param name="newItems">The new items that are replacing the original items.</param>
        /// <param name="oldItems">The original items that are replaced.</param>
        /// <param name="cancellationToken">Token that could be used to cancel asynchronous operations.</param>
        public static NotifyCollectionChangedDeferralsAwaiter Create(NotifyCollectionChangedAction action, IList newItems, IList oldItems, CancellationToken cancellationToken)
        {
            // Replace needs both the new and the old items; the base constructor rejects other
            // actions here.
            return new NotifyCollectionChangedDeferralsAwaiter(new NotifyCollectionChangedAsyncEventArgs(action, newItems, oldItems), cancellationToken);
        }

        /// <summary>
        /// Creates instance of <see cref="NotifyCollectionChangedEventArgs"/>, wrapped in <see cref="NotifyCollectionChangedDeferralsAwaiter"/>.
        /// </summary>
        /// <param name="action">The action that caused the event.
        /// This can be any of the following actions: Add, Remove, or Reset.</param>
        /// <param name="changedItems">The items affected by the change.</param>
        /// <param name="startingIndex">The index where the change occurred.</param>
        /// <param name="cancellationToken">Token that could be used to cancel asynchronous operations.</param>
        public static NotifyCollectionChangedDeferralsAwaiter Create(NotifyCollectionChangedAction action, IList changedItems, int startingIndex, CancellationToken cancellationToken)
        {
            // The starting index lets listeners update only the affected range instead of
            // rereading everything.
            return new NotifyCollectionChangedDeferralsAwaiter(new NotifyCollectionChangedAsyncEventArgs(action, changedItems, startingIndex), cancellationToken);
        }

        /// <summary>
        /// Creates instance of <see cref="NotifyCollectionChangedEventArgs"/>, wrapped in <see cref="NotifyCollectionChangedDeferralsAwaiter"/>.
        /// </summary>
        /// <param name="action">The action that caused the event.
        /// This can be any of the following actions: Add, Remove, or Reset.</param>
        /// <param name="changedItem">The item that is affected by the change.</param>
        /// <param name="index">The index where the change occurred.</param>
        /// <param name="cancellationToken">Token that could be used to cancel asynchronous operations.</param>
        public static NotifyCollectionChangedDeferralsAwaiter Create(NotifyCollectionChangedAction action, object changedItem, int index, CancellationToken cancellationToken)
        {
            // Single item at a known index, the usual shape for one insertion or removal.
            return new NotifyCollectionChangedDeferralsAwaiter(new NotifyCollectionChangedAsyncEventArgs(action, changedItem, index), cancellationToken);
        }

        /// <summary>
        /// Creates instance of <see cref="NotifyCollectionChangedEventArgs"/>, wrapped in <see cref="NotifyCollectionChangedDeferralsAwaiter"/>.
        /// </summary>
        /// <param name="action">The action that caused the event. This can only be set to Replace.</param>
        /// <param name="newItem">The new item that is replacing the original item.</param>
        /// <param name="oldItem">The original item that is replaced.</param>
        /// <param name="cancellationToken">Token that could be used to cancel asynchronous operations.</param>
        public static NotifyCollectionChangedDeferralsAwaiter Create(NotifyCollectionChangedAction action, object newItem, object oldItem, CancellationToken cancellationToken)
        {
            // One-item Replace without a position, so listeners get no index to work from.
            return new NotifyCollectionChangedDeferralsAwaiter(new NotifyCollectionChangedAsyncEventArgs(action, newItem, oldItem), cancellationToken);
        }

        /// <summary>
        /// Creates instance of <see cref="NotifyCollectionChangedEventArgs"/>, wrapped in <see cref="NotifyCollectionChangedDeferralsAwaiter"/>.
        /// </summary>
        /// <param name="action">The action that caused the event. This can only be set to Replace.</param>
        /// <param name="newItems">The new items that are replacing the original items.</param>
        /// <param name="oldItems">The original items that are replaced.</param>
        /// <param name="startingIndex">The starting index.</param>
        /// <param name="cancellationToken">Token that could be used to cancel asynchronous operations.</param>
        public static NotifyCollectionChangedDeferralsAwaiter Create(NotifyCollectionChangedAction action, IList newItems, IList oldItems, int startingIndex, CancellationToken cancellationToken)
        {
            // Multi-item Replace with a starting index, which the Replace branch of the converter
            // above relies on.
            return new NotifyCollectionChangedDeferralsAwaiter(new NotifyCollectionChangedAsyncEventArgs(action, newItems, oldItems, startingIndex), cancellationToken);
        }

        /// <summary>
        /// Creates instance of <see cref="NotifyCollectionChangedEventArgs"/>, wrapped in <see cref="NotifyCollectionChangedDeferralsAwaiter"/>.
        /// </summary>
        /// <param name="action">The action that caused the event. This can only be set to Move.</param>
        /// <param name="changedItems">The items affected by the change.</param>
        /// <param name="index">The new index for the changed items.</param>
        /// <param name="oldIndex">The old index for the changed items.</param>
        /// <param name="cancellationToken">Token that could be used to cancel asynchronous operations.</param>
        public static NotifyCollectionChangedDeferralsAwaiter Create(NotifyCollectionChangedAction action, IList changedItems, int index, int oldIndex, CancellationToken cancellationToken)
        {
            // Move requires both indexes; the base class checks that the action is Move.
            return new NotifyCollectionChangedDeferralsAwaiter(new NotifyCollectionChangedAsyncEventArgs(action, changedItems, index, oldIndex), cancellationToken);
        }

        /// <summary>
        /// Creates instance of <see cref="NotifyCollectionChangedEventArgs"/>, wrapped in <see cref="NotifyCollectionChangedDeferralsAwaiter"/>.
        /// </summary>
        /// <param name="action">The action that caused the event. This can only be set to Move.</param>
        /// <param name="changedItem">The item affected by the change.</param>
        /// <param name="index">The new index for the changed item.</param>
        /// <param name="oldIndex">The old index for the changed item.</param>
        /// <param name="cancellationToken">Token that could be used to cancel asynchronous operations.</param>
        public static NotifyCollectionChangedDeferralsAwaiter Create(NotifyCollectionChangedAction action, object changedItem, int index, int oldIndex, CancellationToken cancellationToken)
        {
            // One-item Move form of the overload above.
            return new NotifyCollectionChangedDeferralsAwaiter(new NotifyCollectionChangedAsyncEventArgs(action, changedItem, index, oldIndex), cancellationToken);
        }

        /// <summary>
        /// Creates instance of <see cref="NotifyCollectionChangedEventArgs"/>, wrapped in <see cref="NotifyCollectionChangedDeferralsAwaiter"/>.
        /// </summary>
        /// <param name="action">The action that caused the event. This can only be set to Replace.</param>
        /// <param name="newItem">The new item that is replacing the original item.</param>
        /// <param name="oldItem">The original item that is replaced.</param>
        /// <param name="index">The index of the item being replaced.</param>
        /// <param name="cancellationToken">Token that could be used to cancel asynchronous operations.</param>
        public static NotifyCollectionChangedDeferralsAwaiter Create(NotifyCollectionChangedAction action, object newItem, object oldItem, int index, CancellationToken cancellationToken)
        {
            // One-item Replace that also carries the index of the replaced item.
            return new NotifyCollectionChangedDeferralsAwaiter(new NotifyCollectionChangedAsyncEventArgs(action, newItem, oldItem, index), cancellationToken);
        }

        /// <summary>
        /// Rebuilds an existing notification as a deferrable one, keeping each action's items and
        /// indexes so handlers see the same change.
        /// </summary>
        internal static NotifyCollectionChangedDeferralsAwaiter Create(NotifyCollectionChangedEventArgs notification, CancellationToken cancellationToken)
        {
            // The action decides which factory overload runs, because each action carries a
            // different set of items and indexes.
            switch (notification.Action)
            {
                // Add carries only new items, positioned at the new starting index.
                case NotifyCollectionChangedAction.Add:
                    // If the incoming notification had no index, NewStartingIndex is -1 and that
                    // value is passed on unchanged.
                    return Create(NotifyCollectionChangedAction.Add, notification.NewItems, notification.NewStartingIndex, cancellationToken);

                // Remove carries only old items, positioned where they used to be.
                case NotifyCollectionChangedAction.Remove:
                    // OldItems and OldStartingIndex describe the removed range, so the new-item
                    // fields are not read here.
                    return Create(NotifyCollectionChangedAction.Remove, notification.OldItems, notification.OldStartingIndex, cancellationToken);

                // Replace keeps both item lists; the position is taken from the old starting
                // index, since the replaced range sits where the old items were.
                case NotifyCollectionChangedAction.Replace:
                    // The argument order is new items, then old items, matching the base Replace
                    // constructor.
                    return Create(NotifyCollectionChangedAction.Replace, notification.NewItems, notification.OldItems, notification.OldStartingIndex, cancellationToken);

                // Move uses the same items for both sides, so NewItems is passed along with the
                // new index first and the old index second.
                case NotifyCollectionChangedAction.Move:
                    // Swapping the two indexes would report the move in the opposite direction.
                    return Create(NotifyCollectionChangedAction.Move, notification.NewItems, notification.NewStartingIndex, notification.OldStartingIndex, cancellationToken);

                // Reset and any unrecognized action fall back to a Reset, which carries no items
                // and tells listeners to reread the whole collection.
                case NotifyCollectionChangedAction.Reset:
                default:
                    // This keeps the method total: every input yields an awaiter and nothing is
                    // thrown for an unknown action.
                    return Create(NotifyCollectionChangedAction.Reset, cancellationToken);
            }
        }
        #endregion Factories

        #endregion OBJECT MODEL

        /// <summary>
        /// Set only by the awaiter's constructor, so every instance made through the factories has
        /// an awaiter before any handler runs.
        /// </summary>
        internal C1.Core.AsyncEventArgsDeferralsAwaiter Awaiter { get; set; }
        
        /// <summary>
        /// Gets a new instance of the <see cref="C1.Core.AsyncEventArgsDeferral"/> helper class.
        /// Call this method any time you must call asynchronous methods before NotifyCollectionChanged completes.
        /// </summary>
        /// <returns>A new instance of the <see cref="C1.Core.AsyncEventArgsDeferral"/> helper class.</returns>
        public C1.Core.AsyncEventArgsDeferral GetDeferral()
        {
            // Each deferral is registered with the shared awaiter, which holds the change open
            // until all deferrals taken by handlers complete.
            return Awaiter.GetDeferral();
        }
    }
}
