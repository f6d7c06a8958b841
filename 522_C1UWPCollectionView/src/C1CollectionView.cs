/*
 * Adapts the general C1CollectionView<T> from C1.CollectionView to the UWP XAML ICollectionView
 * and IObservableVector<object> contracts. Current-item navigation, indexing and incremental
 * loading hand off to the base view. The base's OnCurrentChanged, OnCurrentChanging and
 * OnCollectionChanged overrides are redirected to WinRT-style events, whose handlers live in
 * EventRegistrationTokenTable fields. ConvertCollectionChanged turns each .NET collection change
 * into one or more single-index vector notifications, and the group wrappers reuse it.
 * CollectionGroups exposes the groups only while grouping is possible and at least one group
 * description exists.
 */
using C1.CollectionView;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml.Data;

namespace C1.UWP.CollectionView
{
    /// <summary>
    /// Encapsulates a <see cref="ICollectionView{T}"/> object.
    /// </summary>
    /// <typeparam name="T">The type of the elements in the collection.</typeparam>
    public class C1CollectionView<T> : C1.CollectionView.C1CollectionView<T>, ICollectionView, IObservableVector<object>
        where T : class
    {
        /// <summary>
        /// Wraps the source in the filter, sort and group chain of <see cref="C1.CollectionView.C1CollectionView{T}"/>.
        /// </summary>
        public C1CollectionView(IEnumerable source)
            : base(source)
        {
        }

        #region WRC

        /// <summary>
        /// Each table starts null and is created on first use by
        /// GetOrCreateEventRegistrationTokenTable, so every add, remove and raise passes the field
        /// by ref instead of reading it directly.
        /// </summary>
        private EventRegistrationTokenTable<EventHandler<object>> _currentChangedTable;
        private EventRegistrationTokenTable<CurrentChangingEventHandler> _currentChangingTable;

        /// <summary>
        /// Tells WinRT callers that the vector cannot be edited through this interface.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The explicit implementation lets the WinRT interface read the base view's current item.
        /// </summary>
        object ICollectionView.CurrentItem
        {
            get { return base.CurrentItem; }
        }

        /// <summary>
        /// Returns the item at that position in the base view's order.
        /// </summary>
        object IList<object>.this[int index]
        {
            get
            {
                return base[index];
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// A new CollectionGroupsVector is built on every read, and each one subscribes to this
        /// view's CollectionChanged. The result is null when grouping is unavailable or no group
        /// descriptions are set, so callers must check for null.
        /// </summary>
        public IObservableVector<object> CollectionGroups
        {
            get
            {
                if (CanGroup() && this.GetGroupDescriptions().Count > 0)
                {
                    return new CollectionGroupsVector(this);
                }

                return null;
            }
        }

        public bool IsCurrentAfterLast
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public bool IsCurrentBeforeFirst
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Handlers receive the current item, not an EventArgs, as their second argument (see
        /// OnCurrentChanged).
        /// </summary>
        public event EventHandler<object> CurrentChanged
        {
            add
            {
                EventRegistrationTokenTable<EventHandler<object>>.GetOrCreateEventRegistrationTokenTable(ref _currentChangedTable).AddEventHandler(value);
            }

            remove
            {
                EventRegistrationTokenTable<EventHandler<object>>.GetOrCreateEventRegistrationTokenTable(ref _currentChangedTable).RemoveEventHandler(value);
            }
        }

        public event CurrentChangingEventHandler CurrentChanging
        {
            add
            {
                EventRegistrationTokenTable<CurrentChangingEventHandler>.GetOrCreateEventRegistrationTokenTable(ref _currentChangingTable).AddEventHandler(value);
            }

            remove
            {
                EventRegistrationTokenTable<CurrentChangingEventHandler>.GetOrCreateEventRegistrationTokenTable(ref _currentChangingTable).RemoveEventHandler(value);
            }
        }

        /// <summary>
        /// The incoming e is not passed on; CurrentItem is read at raise time and sent instead.
        /// InvocationList is null when nobody subscribed, and ?. then skips the call.
        /// </summary>
        protected override void OnCurrentChanged(EventArgs e)
        {
            EventRegistrationTokenTable<EventHandler<object>>.GetOrCreateEventRegistrationTokenTable(ref _currentChangedTable).InvocationList?.Invoke(this, CurrentItem);
        }

        /// <summary>
        /// A cancelable CurrentChangingEventArgs is built from the incoming Cancel flag, and a cancel
        /// set by a handler is copied back to e.
        /// </summary>
        protected override void OnCurrentChanging(System.ComponentModel.CancelEventArgs e)
        {
            // With no subscribers the list is null, and Raise leaves e untouched.
            CurrentChangingRaiser.Raise(EventRegistrationTokenTable<CurrentChangingEventHandler>
                .GetOrCreateEventRegistrationTokenTable(ref _currentChangingTable).InvocationList, this, e);
        }

        /// <summary>
        /// These explicit navigation members route the WinRT calls to the base view's methods and
        /// return its result unchanged.
        /// </summary>
        bool ICollectionView.MoveCurrentTo(object item)
        {
            return base.MoveCurrentTo(item);
        }

        bool ICollectionView.MoveCurrentToFirst()
        {
            return base.MoveCurrentToFirst();
        }

        bool ICollectionView.MoveCurrentToLast()
        {
            return base.MoveCurrentToLast();
        }

        bool ICollectionView.MoveCurrentToNext()
        {
            return base.MoveCurrentToNext();
        }

        bool ICollectionView.MoveCurrentToPrevious()
        {
            return base.MoveCurrentToPrevious();
        }

        int IList<object>.IndexOf(object item)
        {
            return base.IndexOf(item);
        }

        public void Add(object item)
        {
            throw new NotImplementedException();
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }

        public bool Contains(object item)
        {
            throw new NotImplementedException();
        }

        public void CopyTo(object[] array, int arrayIndex)
        {
            throw new NotImplementedException();
        }

        public void Insert(int index, object item)
        {
            throw new NotImplementedException();
        }

        public bool Remove(object item)
        {
            throw new NotImplementedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// WinRT callers need an IAsyncOperation, so the Task from LoadMoreItems is wrapped with
        /// AsAsyncOperation.
        /// </summary>
        public IAsyncOperation<LoadMoreItemsResult> LoadMoreItemsAsync(uint count)
        {
            return LoadMoreItems(count).AsAsyncOperation();
        }

        /// <summary>
        /// Parity: Called during the implementation of the ISupportIncrementalLoading pattern to initiate an asynchronous request for more items from the collection view's data source.
        /// </summary>
        /// <param name="count">The number of items that are requested by the UI.</param>
        /// <returns>The item count that was actually returned.</returns>
        private async Task<LoadMoreItemsResult> LoadMoreItems(uint count)
        {
            // Count is captured before loading so that the difference gives the number of added
            // items. For example, 20 before and 35 after reports 15.
            var oldCount = Count;
            // CancellationToken.None is passed, so cancelling the returned IAsyncOperation does
            // not reach the base load.
            await base.LoadMoreItemsAsync((int)count, CancellationToken.None);
            return new LoadMoreItemsResult
            {
                Count = (uint)(Count - oldCount)
            };
        }

        public event VectorChangedEventHandler<object> VectorChanged
        {
            add
            {
                EventRegistrationTokenTable<VectorChangedEventHandler<object>>.GetOrCreateEventRegistrationTokenTable(ref _vectorChangedTable).AddEventHandler(value);
            }

            remove
            {
                EventRegistrationTokenTable<VectorChangedEventHandler<object>>.GetOrCreateEventRegistrationTokenTable(ref _vectorChangedTable).RemoveEventHandler(value);
            }
        }

        /// <summary>
        /// Backs VectorChanged and is created lazily like the current-item tables.
        /// </summary>
        private EventRegistrationTokenTable<VectorChangedEventHandler<object>> _vectorChangedTable;

        /// <summary>
        /// Virtual so that a derived view can intercept or extend the vector notifications.
        /// </summary>
        protected virtual void OnVectorChanged(IVectorChangedEventArgs args)
        {
            EventRegistrationTokenTable<VectorChangedEventHandler<object>>.GetOrCreateEventRegistrationTokenTable(ref _vectorChangedTable).InvocationList?.Invoke(this, args);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // The base handling runs first, and the same change is then reported as vector events.
            base.OnCollectionChanged(e);

            ConvertCollectionChanged(e, OnVectorChanged);
        }

        /// <summary>
        /// A WinRT vector notification names only one index, so a multi-item .NET change becomes a
        /// series of calls to vectorChanged. The view, its group list and each group's item list
        /// all use this conversion.
        /// </summary>
        internal static void ConvertCollectionChanged(NotifyCollectionChangedEventArgs e, Action<VectorChangedEventArgs> vectorChanged)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Insertions are reported in ascending order. For example, 3 items at
                    // NewStartingIndex 5 give inserts at 5, 6 and 7, and each index is valid after
                    // the previous insert.
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        vectorChanged(new VectorChangedEventArgs(CollectionChange.ItemInserted, (uint)(e.NewStartingIndex + i)));
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    // A move is reported as a removal followed by an insertion, using only the
                    // starting indices.
                    vectorChanged(new VectorChangedEventArgs(CollectionChange.ItemRemoved, (uint)e.OldStartingIndex));
                    vectorChanged(new VectorChangedEventArgs(CollectionChange.ItemInserted, (uint)e.NewStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Removals are reported in descending order so that each index still points at
                    // its item. For example, 3 items from index 5 give 7, 6 and 5; an ascending
                    // order would shift positions after the first removal.
                    for (int i = e.OldItems.Count - 1; i >= 0; i--)
                    {
                        vectorChanged(new VectorChangedEventArgs(CollectionChange.ItemRemoved, (uint)(e.OldStartingIndex + i)));
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // A replace gives one ItemChanged at NewStartingIndex, whatever the number of
                    // replaced items.
                    vectorChanged(new VectorChangedEventArgs(CollectionChange.ItemChanged, (uint)e.NewStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset carries no meaningful index, so the constructor's default of 0 is
                    // used.
                    vectorChanged(new VectorChangedEventArgs(CollectionChange.Reset));
                    break;
            }
        }

        #endregion WRC
    }

    /// <summary>
    /// Converts between the .NET CancelEventArgs used by the base view and the XAML
    /// CurrentChangingEventArgs expected by subscribers.
    /// </summary>
    internal static class CurrentChangingRaiser
    {
        /// <summary>
        /// Calls the handlers, if any, with cancelable args built from e.Cancel, and copies a cancel
        /// set by a handler back to e.
        /// </summary>
        internal static void Raise(CurrentChangingEventHandler handlers, object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (handlers != null)
            {
                // Passing true makes the args cancelable, and seeding Cancel from e keeps a cancel
                // that was already set.
                var args = new CurrentChangingEventArgs(true) { Cancel = e.Cancel };
                handlers(sender, args);
                // The result is copied back so that the caller of OnCurrentChanging sees a veto
                // from any handler.
                e.Cancel = args.Cancel;
            }
        }
    }
}
