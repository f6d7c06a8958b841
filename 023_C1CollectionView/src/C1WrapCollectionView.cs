/*
 * Wraps a source sequence as an IReadOnlyList<S>, using it directly when it already is one and
 * copying it otherwise, and derives the exposed list of T through CreateInternalList. It
 * subscribes to the source's change, sort, filter, group and page events and re-raises them as its
 * own. Capability calls are forwarded to Source when it implements the matching interface, with
 * defaults otherwise. Edits go to an editing-capable source or are applied by reflection with
 * source notifications suppressed, raising one event through the same path as genuine source
 * changes.
 */
using C1.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace C1.CollectionView
{
    /// <summary>
    /// Represents a collection view that wraps a collection of source items into collection of <typeparamref name="T"/> items.
    /// </summary>
    /// <typeparam name="S">A type of source items.</typeparam>
    /// <typeparam name="T">A type of items returned by this collection.</typeparam>
    public abstract class C1WrapCollectionView<S, T> : C1CollectionViewBase<T>, ISupportSorting, ISupportFiltering, ISupportGrouping, ISupportAsyncLoading<T>, ISupportIncrementalLoading, ISupportRefreshing, ISupportEditing, ISupportPaging
        where S : class
        where T : class
    {
        #region object model

        /// <summary>
        /// The normalized list that members read; when the source is not an IReadOnlyList&lt;S&gt;,
        /// this is a private List&lt;S&gt; copy.
        /// </summary>
        private IReadOnlyList<S> _source;
        /// <summary>
        /// The object originally passed in, kept so its events can be unsubscribed and, for a
        /// copied source, so it can be re-read on change.
        /// </summary>
        private IEnumerable _originalSource;

        /// <summary>
        /// Gets a source collection.
        /// </summary>
        protected virtual IReadOnlyList<S> Source
        {
            get => _source;
            set
            {
                // SetSource runs first so CreateInternalList receives the new list; listeners then
                // get a Reset and a Count change.
                SetSource(value);

                InternalList = CreateInternalList(Source);

                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                OnPropertyChanged("Count");
            }
        }

        /// <summary>
        /// Creates a list to store items loaded by this collection view.
        /// </summary>
        /// <param name="source">The source collection.</param>
        /// <returns>The internal list.</returns>
        protected abstract IReadOnlyList<T> CreateInternalList(IReadOnlyList<S> source);

        #endregion

        #region ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="C1WrapCollectionView{S, T}"/> class.
        /// </summary>
        protected C1WrapCollectionView() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1WrapCollectionView{S, T}"/> class.
        /// </summary>
        /// <param name="source">The source collection.</param>
        protected C1WrapCollectionView(IEnumerable source)
        {
            // Unlike the Source setter, the constructor raises no Reset or Count notification.
            SetSource(source);

            InternalList = CreateInternalList(Source);
        }
        #endregion

        #region implementation

        /// <summary>
        /// Gets a value indicating whether the source collection is <see cref="IList{T}"/>.
        /// </summary>
        protected bool SourceIsList { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the source collection is <see cref="ObservableCollection{T}"/>.
        /// </summary>
        protected bool SourceIsObservableCollection { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the source collection is <see cref="INotifyCollectionChanged"/>.
        /// </summary>
        protected bool SourceNotifiesChanges { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the source collection is read-only.
        /// </summary>
        bool IsSourceReadOnly
        {
            get
            {
                // Looks up the ICollection<> that the source type implements and reads IsReadOnly
                // by reflection. A source with no such interface counts as read-only, which
                // disables the list-based edit fallbacks.
                var collType = TypeEx.FindGenericType(typeof(ICollection<>), Source.GetType());
                return collType != null ? (bool)collType.GetProperty("IsReadOnly").GetValue(Source) : true;
            }
        }

        /// <summary>
        /// Gets a value indicating the source's notifications have been disabled.
        /// </summary>
        int SourceNotificationsDisabledCount { get; set; }

        /// <summary>
        /// A counter rather than a flag, so suppression scopes can nest: two nested scopes give 2,
        /// and forwarding resumes only when both are disposed.
        /// </summary>
        bool SourceNotificationsDisabled => SourceNotificationsDisabledCount > 0;

        /// <summary>
        /// Disables sources' notifications.
        /// </summary>
        /// <returns>The notificationds handler.</returns>
        protected IDisposable SuppressSourceNotifications()
        {
            SourceNotificationsDisabledCount++;

            // Every Dispose call on the returned handler decrements the counter once.
            return new NotificationsHandler(() => SourceNotificationsDisabledCount--);
        }

        /// <summary>
        /// Detaches from the previous original source before attaching to the new one, so replacing
        /// Source leaves no handlers on the old object. A null source matches none of the is checks
        /// and reaches Cast, which throws ArgumentNullException.
        /// </summary>
        void SetSource(IEnumerable source)
        {
            // unsubscribe from old source events
            if (_originalSource is INotifyCollectionChanged notifyOldSource)
                notifyOldSource.CollectionChanged -= OnSourceCollectionChangedInternal;
            if (_originalSource is ISupportSorting sortingOldSource)
                sortingOldSource.SortChanged -= OnSourceSortChanged;
            if (_originalSource is ISupportFiltering filteringOldSource)
                filteringOldSource.FilterChanged -= OnSourceFilterChanged;
            if (_originalSource is ISupportGrouping groupingOldSource)
                groupingOldSource.GroupChanged -= OnSourceGroupChanged;
            if (_originalSource is ISupportPaging pagingOldSource)
                pagingOldSource.PageChanged -= OnSourcePageChanged;

            // subscribe to new source events
            _originalSource = source;
            // Records only whether the original source raises CollectionChanged.
            SourceNotifiesChanges = source is INotifyCollectionChanged;
            if (source is INotifyCollectionChanged notifyNewSource)
                notifyNewSource.CollectionChanged += OnSourceCollectionChangedInternal;
            if (source is ISupportSorting sortingNewSource)
                sortingNewSource.SortChanged += OnSourceSortChanged;
            if (source is ISupportFiltering filteringNewSource)
                filteringNewSource.FilterChanged += OnSourceFilterChanged;
            if (source is ISupportGrouping groupingNewSource)
                groupingNewSource.GroupChanged += OnSourceGroupChanged;
            if (source is ISupportPaging pagingNewSource)
                pagingNewSource.PageChanged += OnSourcePageChanged;
            
            // create new source
            if (source is IReadOnlyList<S>)
            {
                SourceIsList = true;
                // Set when TypeEx finds ObservableCollection<> for the source type; this alone
                // enables the Move fallback.
                SourceIsObservableCollection = TypeEx.FindGenericType(typeof(ObservableCollection<>), source.GetType()) != null;
                _source = (IReadOnlyList<S>)source;
            }
            else 
            {
                SourceIsList = false;
                SourceIsObservableCollection = false;
                _source = source.Cast<S>()
                    .ToList();
            }
        }
        #endregion

        #region IItemsSource

        /// <inheritdoc />
        public override Type GetItemType()
        {
            // A wrapped collection view reports its own item type; other sources defer to
            // GetItemType on the list itself.
            if (Source is ICollectionView<object> collectionView)
                return collectionView.GetItemType();

            return Source.GetItemType();
        }
        #endregion

        #region ISupportSorting

        /// <inheritdoc />
        public virtual bool CanSort(params SortDescription[] sortDescriptions) => Source is ISupportSorting sortable && sortable.CanSort(sortDescriptions);

        /// <inheritdoc />
        public virtual IReadOnlyList<SortDescription> SortDescriptions => ((Source as ISupportSorting)?.SortDescriptions) ?? new SortDescription[0];

        /// <inheritdoc />
        public event EventHandler SortChanged;

        /// <inheritdoc />
        protected virtual void OnSortChanged() => SortChanged?.Invoke(this, new EventArgs());
        /// <summary>
        /// Relays the source's SortChanged with this view as sender; the filter, group and page
        /// handlers follow the same pattern.
        /// </summary>
        void OnSourceSortChanged(object sender, EventArgs e) => OnSortChanged();

        /// <inheritdoc />
        public virtual async Task SortAsync(params SortDescription[] sortDescriptions)
        {
            // With a source that cannot sort, the call completes without doing anything.
            if (Source is ISupportSorting sortable)
                await sortable.SortAsync(sortDescriptions);
        }
        #endregion

        #region ISupportFiltering

        /// <inheritdoc />
        public virtual bool CanFilter(FilterExpression filterExpression)
            => Source is ISupportFiltering filterable && filterable.CanFilter(filterExpression);

        /// <inheritdoc />
        public virtual FilterExpression FilterExpression => (Source as ISupportFiltering)?.FilterExpression;

        /// <inheritdoc />
        public event EventHandler FilterChanged;

        /// <inheritdoc />
        protected virtual void OnFilterChanged() => FilterChanged?.Invoke(this, new EventArgs());
        private void OnSourceFilterChanged(object sender, EventArgs e) => OnFilterChanged();

        /// <inheritdoc />
        public virtual async Task FilterAsync(FilterExpression filterExpression)
        {
            // Same forwarding as sorting: a no-op when the source does not filter.
            if (Source is ISupportFiltering filterable)
                await filterable.FilterAsync(filterExpression);
        }
        #endregion

        #region ISupportGrouping

        /// <inheritdoc />
        public virtual bool CanGroup(params GroupDescription[] groupDescriptions)
            => Source is ISupportGrouping groupable && groupable.CanGroup(groupDescriptions);

        /// <inheritdoc />
        public virtual bool IsPlain => !(Source is ISupportGrouping groupable) || groupable.IsPlain;

        /// <inheritdoc />
        public virtual IReadOnlyList<GroupDescription> GroupDescriptions => ((Source as ISupportGrouping)?.GroupDescriptions) ?? new GroupDescription[0];

        /// <inheritdoc />
        public event EventHandler GroupChanged;

        /// <inheritdoc />
        protected virtual void OnGroupChanged() => GroupChanged?.Invoke(this, new EventArgs());
        void OnSourceGroupChanged(object sender, EventArgs e) => OnGroupChanged();

        /// <inheritdoc />
        public virtual async Task GroupAsync(params GroupDescription[] groupDescriptions)
        {
            // A no-op when the source does not group.
            if (Source is ISupportGrouping groupable)
                await groupable.GroupAsync(groupDescriptions);
        }
        #endregion

        #region ISupportAsyncLoading

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        bool _isUpdating;
        /// <inheritdoc />
        public bool IsUpdating
        {
            get => _isUpdating;
            protected set
            {
                _isUpdating = value;
                OnPropertyChanged(nameof(IsUpdating));
            }
        }
        #endregion

        #region ISupportRefreshing

        /// <inheritdoc />
        public bool CanRefresh() => Source is ISupportRefreshing isr && isr.CanRefresh();

        /// <inheritdoc />
        public async Task RefreshAsync(CancellationToken cancellationToken = default)
        {
            // Forwarded only; a source without ISupportRefreshing makes this a no-op.
            if (Source is ISupportRefreshing sourceRefresher)
                await sourceRefresher.RefreshAsync(cancellationToken);
        }
        #endregion

        #region ISupportAsyncLoading

        /// <inheritdoc />
        public virtual async Task LoadAsync(int? fromIndex = null, int? toIndex = null, CancellationToken cancellationToken = default)
        {
            // Forwarded only when the source loads asynchronously with the same item type T;
            // otherwise the call returns at once.
            if (Source is ISupportAsyncLoading<T> sourceAsyncLoading)
                await sourceAsyncLoading.LoadAsync(fromIndex, toIndex, cancellationToken);
        }

        /// <inheritdoc />
        public virtual IEnumerable<ILoadedItem<T>> GetLoadedItems()
        {
            // Lazy iterator. With an async-loading source, it takes indexes from the source but
            // items from this view's indexer, so each item is the T this view exposes. Otherwise
            // it scans InternalList up to Count and treats null entries as not loaded, so [a,
            // null, c] yields indexes 0 and 2.
            if (Source is ISupportAsyncLoading<T> sourceAsyncLoading)
            {
                foreach (var item in sourceAsyncLoading.GetLoadedItems())
                {
                    yield return new LoadedItem<T>(item.Index, this[item.Index]);
                }
            }
            else
            {
                // return all loaded items
                for (int i = 0; i < Count; i++)
                {
                    var item = InternalList[i];
                    if (item != null)
                        yield return new LoadedItem<T>(i, item);
                }
            }
        }
        #endregion

        #region ISupportIncrementalLoading

        /// <inheritdoc />
        public bool HasMoreItems => Source is ISupportIncrementalLoading && ((ISupportIncrementalLoading)Source).HasMoreItems;

        /// <inheritdoc />
        public async Task LoadMoreItemsAsync(int? count = null, CancellationToken cancellationToken = default)
        {
            // A no-op when the source does not load incrementally; HasMoreItems then reports
            // false.
            if (Source is ISupportIncrementalLoading sourceIncrementalLoading)
                await sourceIncrementalLoading.LoadMoreItemsAsync(count, cancellationToken);
        }
        #endregion

        #region ISupportPaging

        /// <inheritdoc />
        public virtual int PageSize
        {
            // -1 marks a source without paging support, and the setter is then ignored;
            // CurrentPage and TotalCount use the same marker.
            get => Source is ISupportPaging paging ? paging.PageSize : -1;
            set { if (Source is ISupportPaging paging) paging.PageSize = value; }
        }
        /// <inheritdoc />
        public virtual int CurrentPage => Source is ISupportPaging paging ? paging.CurrentPage : -1;

        /// <inheritdoc />
        public virtual int TotalCount => Source is ISupportPaging paging ? paging.TotalCount : -1;

        /// <inheritdoc />
        public event EventHandler PageChanged;

        /// <inheritdoc />
        protected void OnPageChanged() => PageChanged?.Invoke(this, new EventArgs());

        /// <inheritdoc />
        public virtual Task MoveToPageAsync(int pageIndex, CancellationToken cancellationToken)
            => Task.FromResult(true);

        void OnSourcePageChanged(object sender, EventArgs e) => OnPageChanged();
        #endregion

        #region ISupportEditing

        /// <inheritdoc />
        public virtual bool CanInsert(int index)
        {
            // An editing-capable source decides. Otherwise only a list used directly and not
            // read-only can be edited, so a copied source never accepts edits here; remove and
            // replace use the same rule.
            if (Source is ISupportEditing editableSource) 
                return editableSource.CanInsert(index);
            return SourceIsList && !IsSourceReadOnly;
        }

        /// <inheritdoc />
        public virtual bool CanRemove(int index)
        {
            if (Source is ISupportEditing editableSource)
                return editableSource.CanRemove(index);
            return SourceIsList && !IsSourceReadOnly;
        }

        /// <inheritdoc />
        public virtual bool CanReplace(int index)
        {
            if (Source is ISupportEditing editableSource)
                return editableSource.CanReplace(index);
            return SourceIsList && !IsSourceReadOnly;
        }

        /// <inheritdoc />
        public virtual bool CanMove(int fromIndex, int toIndex)
        {
            if (Source is ISupportEditing editableSource)
                return editableSource.CanMove(fromIndex, toIndex);
            // Requires ObservableCollection because the fallback calls its Move method, which a
            // plain list does not offer.
            return SourceIsObservableCollection && !IsSourceReadOnly;
        }

        /// <inheritdoc />
        public virtual async Task<int> InsertAsync(int index, object item)
        {
            // The source's own result is returned, which can differ from the requested index.
            if (Source is ISupportEditing editableSource)
                return await editableSource.InsertAsync(index, item);

            if (SourceIsList)
            {
                NotifyCollectionChangedDeferralsAwaiter deferrals;
                // Source notifications are suppressed during the reflective insert, so the
                // source's own CollectionChanged is not forwarded. A single Add event is raised
                // next, with this view as sender.
                using (SuppressSourceNotifications())
                {
                    // Finds the source's IList<> by reflection and takes the item type from its
                    // generic argument to select the matching Insert overload.
                    var type = TypeEx.FindGenericType(typeof(IList<>), Source.GetType());
                    var itemType = type.GenericTypeArguments[0];
                    var method = type.GetMethod("Insert", new[] { typeof(int), itemType });
                    // MethodInfo.Invoke throws if the item cannot be passed as that item type.
                    method.Invoke(Source, new[] { (object)index, item });
                }
                deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, item, index);
                // Routed through the same handler as real source events, so
                // OnSourceCollectionChanged overrides update their lists. The copy refresh there
                // is skipped because the sender is this view.
                OnSourceCollectionChangedInternal(this, deferrals.EventArgs);
                await deferrals.WaitDeferralsAsync();
                return index;
            }

            // Neither an editing source nor a usable list: nothing is inserted and -1 is returned
            // without an exception.
            return -1;
        }
        /// <inheritdoc />
        public virtual async Task RemoveAsync(int index)
        {
            // When the source handles editing, no event is raised here; any notice arrives through
            // the CollectionChanged subscription made in SetSource. With neither an editing source
            // nor a list, the call does nothing.
            if (Source is ISupportEditing editableSource)
                await editableSource.RemoveAsync(index);

            else if (SourceIsList)
            {
                var type = TypeEx.FindGenericType(typeof(IList<>), Source.GetType());
                var prop = type.GetProperty("Item");
                // Read before RemoveAt so the Remove event can carry the removed item.
                var removedItem = prop.GetValue(Source, new object[] { index });
                NotifyCollectionChangedDeferralsAwaiter deferrals;
                using (SuppressSourceNotifications())
                {
                    var method = type.GetMethod("RemoveAt", new[] { typeof(int) });
                    method.Invoke(Source, new[] { (object)index });
                }
                deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, removedItem, index);
                OnSourceCollectionChangedInternal(this, deferrals.EventArgs);
                await deferrals.WaitDeferralsAsync();
            }
        }

        /// <inheritdoc />
        public virtual async Task ReplaceAsync(int index, object item)
        {
            if (Source is ISupportEditing editableSource)
                await editableSource.ReplaceAsync(index, item);

            else if (SourceIsList)
            {
                var type = TypeEx.FindGenericType(typeof(IList<>), Source.GetType());
                var prop = type.GetProperty("Item");
                // The old item is read first so the Replace event carries both values; the new
                // value is then written through the IList<> indexer.
                var removedItem = prop.GetValue(Source, new object[] { index });
                using (SuppressSourceNotifications())
                {
                    prop.SetValue(Source, item, new object[] { index });
                }
                var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace, item, removedItem, index);
                OnSourceCollectionChangedInternal(this, deferrals.EventArgs);
                await deferrals.WaitDeferralsAsync();
            }
        }

        /// <inheritdoc />
        public virtual async Task MoveAsync(int fromIndex, int toIndex)
        {
            if (Source is ISupportEditing editableSource)
                await editableSource.MoveAsync(fromIndex, toIndex);

            else if (SourceIsObservableCollection)
            {
                // Read before the move so the event can report the item with its new and old
                // indexes.
                var item = Source[fromIndex];
                NotifyCollectionChangedDeferralsAwaiter deferrals;
                using (SuppressSourceNotifications())
                {
                    var type = TypeEx.FindGenericType(typeof(ObservableCollection<>), Source.GetType());
                    var method = type.GetMethod("Move", new[] { typeof(int), typeof(int) });
                    method.Invoke(Source, new object[] { fromIndex, toIndex });
                }
                deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move, item, toIndex, fromIndex);
                OnSourceCollectionChangedInternal(this, deferrals.EventArgs);
                await deferrals.WaitDeferralsAsync();
            }
        }
        #endregion

        #region Collection changed events

        /// <summary>
        /// Every source CollectionChanged and every edit-fallback event passes through here. The
        /// re-copy runs even while notifications are suppressed, so the copy keeps pace with the
        /// source; only forwarding depends on the counter.
        /// </summary>
        void OnSourceCollectionChangedInternal(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A source held as a copy is copied again in place, so Source matches the event's indexes.
            if (!SourceIsList && sender == _originalSource && _source is List<S> copy)
            {
                copy.Clear();
                copy.AddRange(_originalSource.Cast<S>());
            }
            if (!SourceNotificationsDisabled)
                OnSourceCollectionChanged(sender, e);
        }

        /// <summary>
        /// Derived classes should override this method to react to source collection changed events.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The original event arguments.</param>
        protected virtual void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The default forwards the event unchanged; an override that does not call base raises
            // nothing for source changes.
            OnCollectionChanged(e);
        }
        #endregion

        #region nested types

        /// <summary>
        /// Runs the given callback on each Dispose, so a using block ends a suppression scope even
        /// when its body throws.
        /// </summary>
        class NotificationsHandler : IDisposable
        {
            Action _disposed;

            public NotificationsHandler(Action disposed)
            {
                _disposed = disposed;
            }

            public void Dispose()
            {
                _disposed?.Invoke();
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents a collection view that wraps a collection of source items.
    /// </summary>
    /// <typeparam name="T">A type of items returned by this collection.</typeparam>
    public class C1WrapCollectionView<T> : C1WrapCollectionView<T,T>
        where T : class
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1WrapCollectionView{T}"/> class.
        /// </summary>
        protected C1WrapCollectionView() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1WrapCollectionView{T}"/> class.
        /// </summary>
        /// <param name="source">The source collection.</param>
        public C1WrapCollectionView(IEnumerable source) : base(source) { }

        /// <summary>
        /// Creates a list to store items loaded by this collection view.
        /// </summary>
        /// <param name="source">The source collection.</param>
        /// <returns>The internal list.</returns>
        protected override IReadOnlyList<T> CreateInternalList(IReadOnlyList<T> source)
        {
            // The source list itself becomes the internal list. For a copied source, the in-place
            // re-copy in OnSourceCollectionChangedInternal therefore also updates the items this
            // view exposes.
            return source;
        }
    }
}
