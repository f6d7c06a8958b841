/*
 * Adapts the shared cursor-based collection view to the UWP interfaces ICollectionView and
 * IObservableVector<object>, so XAML controls can bind to it and page in data. Reads and
 * current-item moves go to the base class, while the IList members that would change contents
 * throw NotImplementedException. The CurrentChanged, CurrentChanging and VectorChanged events keep
 * their handlers in WinRT token tables, and the protected overrides raise them when the base view
 * signals a change. Collection-change notices are also turned into vector-change notices, and
 * LoadMoreItemsAsync reports how many items a base load actually added.
 */
using C1.CollectionView;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;

namespace C1.UWP.CollectionView
{
    /// <summary>
    /// Represents a base class for UWP-based collection views with single pass enumeration use cases.
    /// </summary>
    /// <typeparam name="T">Underlying data type</typeparam>
    public abstract class C1CursorCollectionView<T> : C1.CollectionView.C1CursorCollectionView<T>, ICollectionView, IObservableVector<object>
        where T : class
    {
        #region ICollection<T> / IList<T>
        /// <summary>
        /// Explicit IList&lt;object&gt; indexer used by the vector interface. The getter returns
        /// the base item at that index, and the setter throws, so WinRT consumers can only read by
        /// index.
        /// </summary>
        object IList<object>.this[int index]
        {
            get => base[index];
            set => throw new NotImplementedException();
        }
        #endregion ICollection<T> / IList<T>

        #region ICollectionView

        /// <summary>
        /// ICollectionView interfqce provides CollectionGroups
        /// </summary>
        public IObservableVector<object> CollectionGroups => null;

        /// <summary>
        /// MoveCurrentTo not implemented for ICollectionView interface
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        /// <exception cref="NotImplementedException"></exception>
        public bool MoveCurrentTo(object item) => throw new NotImplementedException();

        /// <summary>
        /// IsCurrentAfterLast not implemented for ICollectionView interface
        /// </summary>
        /// <exception cref="NotImplementedException"></exception>
        public bool IsCurrentAfterLast => throw new NotImplementedException();

        /// <summary>
        /// IsCurrentBeforeFirst not implemented for ICollectionView interface
        /// </summary>
        /// <exception cref="NotImplementedException"></exception>
        public bool IsCurrentBeforeFirst => throw new NotImplementedException();

        /// <summary>
        /// Returns the inherited typed CurrentItem as object, so the ICollectionView caller sees
        /// the same current item as the base view.
        /// </summary>
        object ICollectionView.CurrentItem => this.CurrentItem;

        /// <summary>
        /// The four MoveCurrentTo* methods forward to the base cursor logic, which decides whether
        /// the move succeeds and is expected to call OnCurrentChanging and OnCurrentChanged.
        /// </summary>
        bool ICollectionView.MoveCurrentToFirst() => base.MoveCurrentToFirst();

        bool ICollectionView.MoveCurrentToLast() => base.MoveCurrentToLast();

        bool ICollectionView.MoveCurrentToNext() => base.MoveCurrentToNext();

        bool ICollectionView.MoveCurrentToPrevious() => base.MoveCurrentToPrevious();
        #endregion ICollectionView

        #region ICollection

        /// <summary>
        /// ICollection doesn't support IsReadOnly=false
        /// </summary>
        public bool IsReadOnly => true;

        #endregion ICollection

        #region ICollectionView events

        /// <summary>
        /// Stays null until the first add, remove or raise, because
        /// GetOrCreateEventRegistrationTokenTable creates the table through the ref argument on
        /// first use.
        /// </summary>
        private System.Runtime.InteropServices.WindowsRuntime.EventRegistrationTokenTable<EventHandler<object>> _currentChangedTokenTable;
        public event EventHandler<object> CurrentChanged
        {
            // Handlers are stored in the token table instead of a plain delegate field, so they
            // can be added and removed through WinRT event registration.
            add => System.Runtime.InteropServices.WindowsRuntime.EventRegistrationTokenTable<EventHandler<object>>.GetOrCreateEventRegistrationTokenTable(ref this._currentChangedTokenTable).AddEventHandler(value);
            remove => System.Runtime.InteropServices.WindowsRuntime.EventRegistrationTokenTable<EventHandler<object>>.GetOrCreateEventRegistrationTokenTable(ref this._currentChangedTokenTable).RemoveEventHandler(value);
        }
        private System.Runtime.InteropServices.WindowsRuntime.EventRegistrationTokenTable<CurrentChangingEventHandler> _currentChangingTokenTable;
        public event CurrentChangingEventHandler CurrentChanging
        {
            add => System.Runtime.InteropServices.WindowsRuntime.EventRegistrationTokenTable<CurrentChangingEventHandler>.GetOrCreateEventRegistrationTokenTable(ref this._currentChangingTokenTable).AddEventHandler(value);
            remove => System.Runtime.InteropServices.WindowsRuntime.EventRegistrationTokenTable<CurrentChangingEventHandler>.GetOrCreateEventRegistrationTokenTable(ref this._currentChangingTokenTable).RemoveEventHandler(value);
        }
        #endregion ICollectionView events

        #region ICollectionView abstract methods inherited from C1CollectionView

        /// <summary>
        /// Raises the <see cref="ICollectionView.CurrentChanged">CurrentChanged</see> event if current item changed
        /// </summary>
        /// <param name="e">Always EventArgs.Empty</param>
        protected override void OnCurrentChanged(EventArgs e)
        {
            // The null-conditional call skips raising when no handler is registered. The sender is
            // this and the argument is base.CurrentItem, so the parameter e is not passed on.
            EventRegistrationTokenTable<EventHandler<object>>
                .GetOrCreateEventRegistrationTokenTable(ref this._currentChangedTokenTable)
                .InvocationList?.Invoke(this, base.CurrentItem);
        }

        /// <summary>
        /// Raises the <see cref="ICollectionView.CurrentChanging">CurrentChanging</see> event if current item changed
        /// </summary>
        /// <param name="e">Pass CancellableEventArgs.Cancel=true to cancel operation</param>
        protected override void OnCurrentChanging(System.ComponentModel.CancelEventArgs e)
        {
            // Passes the current invocation list, which may be null, together with the same
            // CancelEventArgs instance that the caller created.
            CurrentChangingRaiser.Raise(EventRegistrationTokenTable<CurrentChangingEventHandler>
                .GetOrCreateEventRegistrationTokenTable(ref this._currentChangingTokenTable).InvocationList, this, e);
        }

        #endregion ICollectionView abstract methods inherited from C1CollectionView

        #region IList<T>
        /// <summary>
        /// The cast to T lets null pass through as null. A non-null item of another type throws
        /// InvalidCastException.
        /// </summary>
        public int IndexOf(object item) => base.IndexOf((T)item);

        public void Insert(int index, object item) => throw new NotImplementedException();

        public void RemoveAt(int index) => throw new NotImplementedException();
        #endregion IList<T>

        #region ICollection<T>

        public void Add(object item) => throw new NotImplementedException();

        public void Clear() => throw new NotImplementedException();

        public bool Contains(object item) => throw new NotImplementedException();

        public void CopyTo(object[] array, int arrayIndex) => throw new NotImplementedException();

        public bool Remove(object item) => throw new NotImplementedException();

        /// <summary>
        /// Works because T is constrained to class, so the base IEnumerator&lt;T&gt; converts
        /// covariantly to IEnumerator&lt;object&gt;.
        /// </summary>
        System.Collections.Generic.IEnumerator<object> IEnumerable<object>.GetEnumerator() => base.GetEnumerator();

        #endregion ICollection<T>

        #region ISupportIncrementalLoading
        /// <inheritdoc />
        public IAsyncOperation<LoadMoreItemsResult> LoadMoreItemsAsync(uint count)
        {
            // The private Task-based method does the work, and AsAsyncOperation wraps it in the
            // WinRT async type that ISupportIncrementalLoading callers await.
            return LoadMoreItems(count).AsAsyncOperation();
        }
        private async Task<LoadMoreItemsResult> LoadMoreItems(uint count)
        {
            // Count is read before and after the base load, and the difference is reported. For
            // example, 20 items before and 35 after gives a result Count of 15. If nothing was
            // loaded, the result is 0.
            var count0 = Count;
            await base.LoadMoreItemsAsync((int?)count);
            var add = Count - count0;
            return new LoadMoreItemsResult { Count = (uint)add };
        }

        #endregion ISupportIncrementalLoading

        #region IVectorChangedEventHandler

        /// <summary>
        /// Created lazily in the same way as the current-item tables, and it backs VectorChanged,
        /// which UWP list controls listen to.
        /// </summary>
        private System.Runtime.InteropServices.WindowsRuntime.EventRegistrationTokenTable<VectorChangedEventHandler<object>> _vectorChangedTokenTable;
        public event VectorChangedEventHandler<object> VectorChanged
        {
            add => System.Runtime.InteropServices.WindowsRuntime.EventRegistrationTokenTable<VectorChangedEventHandler<object>>.GetOrCreateEventRegistrationTokenTable(ref this._vectorChangedTokenTable).AddEventHandler(value);
            remove => System.Runtime.InteropServices.WindowsRuntime.EventRegistrationTokenTable<VectorChangedEventHandler<object>>.GetOrCreateEventRegistrationTokenTable(ref this._vectorChangedTokenTable).RemoveEventHandler(value);
        }
        /// <summary>
        /// Raises the <see cref="VectorChanged"/> event
        /// </summary>
        /// <param name="args">VectorChangedEventArgs</param>
        protected virtual void OnVectorChanged(IVectorChangedEventArgs args)
        {
            // Virtual, so a derived view can change how vector notifications are raised. With no
            // registered handler the invocation list is null and nothing is called.
            EventRegistrationTokenTable<VectorChangedEventHandler<object>>
                .GetOrCreateEventRegistrationTokenTable(ref this._vectorChangedTokenTable)
                .InvocationList?.Invoke(this, args);
        }
        #endregion IVectorChangedEventHandler

        /// <summary>
        /// Raises the <see cref="System.Collections.Specialized.INotifyCollectionChanged.CollectionChanged"/> event
        /// </summary>
        /// <param name="e">NotifyCollectionChangedEventArgs</param>
        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // The base handling runs first, so everything it does happens before any VectorChanged
            // handler runs.
            base.OnCollectionChanged(e);

            // Converts the .NET collection-change arguments into vector-change form and hands each
            // result to OnVectorChanged, so bound UWP controls follow the same changes.
            C1CollectionView<object>.ConvertCollectionChanged(e, OnVectorChanged);
        }
    }
}
