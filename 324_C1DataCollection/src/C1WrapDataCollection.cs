/*
 * Wraps a source collection of S items and exposes T items through an internal list built by the
 * subclass from a typed view of that source. SetSource turns any IEnumerable into that
 * IReadOnlyList<S> view, subscribes to the source's change events and records whether it is a
 * list. Sorting, filtering, grouping, paging, refresh, connection and loading are passed to the
 * source when it implements the matching interface, with fixed defaults otherwise. Each edit first
 * tries the source's own editing interface, then IDataCollection<object>, and otherwise changes a
 * list source through reflection inside a suppression scope. After such a reflective edit, it
 * raises one synthesized change event and waits for its deferrals before returning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using C1.Core;

namespace C1.DataCollection
{
    public abstract partial class C1WrapDataCollection<S, T> : C1DataCollectionBase<T>,
                                                               ISupportSorting,
                                                               ISupportFiltering,
                                                               ISupportGrouping,
                                                               ISupportVirtualization,
                                                               ISupportConnection,
                                                               ISupportAsyncLoading<T>,
                                                               ISupportIncrementalLoading,
                                                               ISupportRefreshing,
                                                               ISupportRangeEditing<S>,
                                                               ISupportEditing<S>,
                                                               ISupportCreateNewItem<S>,
                                                               ISupportPaging,
                                                               ISupportSource
       where S : class
       where T : class
    {
        /// <summary>
        /// Typed view of the source: the source object itself, a live delegate list over a
        /// non-generic IList, or a copied List&lt;S&gt;.
        /// </summary>
        private IReadOnlyList<S> _source;
        /// <summary>
        /// The object exactly as passed in; event subscriptions, reflective edits and the read-only
        /// check all target it rather than the typed view.
        /// </summary>
        private IEnumerable _originalSource;
        /// <summary>
        /// Lazily computed; null means not yet checked for the current source, and SetSource resets
        /// it.
        /// </summary>
        private bool? _sourceIsObservableCollection;
        private bool? _sourceIsDataCollectionList;
        private bool _isUpdating;

        protected C1WrapDataCollection()
        {
        }

        /// <summary>
        /// SetSource must run first because CreateInternalList reads the Source view that it fills.
        /// </summary>
        protected C1WrapDataCollection(IEnumerable source)
        {
            SetSource(source);
            InternalList = CreateInternalList(Source);
        }

        /// <summary>
        /// When the wrapped source is itself an ISupportSource, its own source is returned, so
        /// nested wrappers unwrap down to the innermost object.
        /// </summary>
        IEnumerable ISupportSource.Source => this.Source is ISupportSource supportSource ? supportSource.Source : _originalSource;
        /// <summary>
        /// The setter rebuilds the internal list and then raises a Reset plus a Count change,
        /// because every index may now differ.
        /// </summary>
        protected virtual IReadOnlyList<S> Source
        {
            get { return _source; }
            set
            {
                SetSource(value);
                InternalList = CreateInternalList(Source);
                OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                OnPropertyChanged(nameof(Count));
            }
        }

        /// <summary>
        /// True only when the source already is an IReadOnlyList&lt;S&gt;; reflective edits then
        /// look up IList&lt;&gt; on its runtime type.
        /// </summary>
        protected bool SourceIsGeneric { get; private set; }
        /// <summary>
        /// True for both list branches of SetSource; every reflective edit path and every Can*
        /// fallback needs it.
        /// </summary>
        protected bool SourceIsList { get; private set; }
        protected bool SourceIsObservableCollection
        {
            // For IList and non-list sources, SetSource stores false directly, so this lazy type
            // check only runs for IReadOnlyList<S> sources, which are never null there.
            get
            {
                if (_sourceIsObservableCollection == null)
                {
                    // Treated as an ObservableCollection when TypeEx finds that generic type for
                    // the source's runtime type; MoveAsync then uses its native Move.
                    _sourceIsObservableCollection = TypeEx.FindGenericType(typeof(ObservableCollection<>), _originalSource.GetType()) != null;
                }

                return (bool)_sourceIsObservableCollection;
            }
            private set { _sourceIsObservableCollection = value; }
        }

        protected bool SourceIsDataCollectionList
        {
            get
            {
                if (_sourceIsDataCollectionList == null)
                {
                    _sourceIsDataCollectionList = TypeEx.FindGenericType(typeof(C1DataCollectionList<>), _originalSource.GetType()) != null;
                }

                return (bool)_sourceIsDataCollectionList;
            }
            private set { _sourceIsDataCollectionList = value; }
        }

        protected bool SourceNotifiesChanges { get; private set; }

        /// <summary>
        /// Builds the T list the wrapper exposes from the typed source view; it is called from the
        /// constructor and again from the Source setter.
        /// </summary>
        protected abstract IReadOnlyList<T> CreateInternalList(IReadOnlyList<S> source);

        /// <summary>
        /// False when the source has no virtualization support.
        /// </summary>
        public bool IsVirtualizing => Source is ISupportVirtualization supportVirtualization && supportVirtualization.IsVirtualizing;

        /// <summary>
        /// Order matters: handlers are detached from the old source object before any field is
        /// overwritten, otherwise the old source would keep calling this instance.
        /// </summary>
        private void SetSource(IEnumerable source)
        {
            DetachFromSource(_originalSource);

            // Computed from the new source before subscribing, so it describes the object whose
            // events are about to be attached.
            SourceNotifiesChanges = source is INotifyCollectionChanged;
            AttachToSource(source);

            _originalSource = source;
            // Both type caches are cleared so that the next read checks the new source and not the
            // previous one.
            _sourceIsObservableCollection = null;
            _sourceIsDataCollectionList = null;
            // A typed source is used as is, so reads through Source see its current contents
            // directly.
            if (source is IReadOnlyList<S> typedSource)
            {
                SourceIsList = true;
                SourceIsGeneric = true;
                _source = typedSource;
                return;
            }

            if (source is IList list)
            {
                SourceIsList = true;
                SourceIsGeneric = false;
                // IList isn't observable, even though it might be INotifyCollectionChanged
                SourceIsObservableCollection = false;
                // Reads the list live on every access; each item is cast to S only when read, so
                // an item of another type fails at that point.
                _source = new C1DelegateList<S>(
                    getCount: () => list.Count,
                    getItem: index => (S)list[index]);
            }
            else
            {
                SourceIsList = false;
                SourceIsObservableCollection = false;
                // Any other enumerable is copied into a List<S> at this moment, and a null source
                // becomes an empty list.
                _source = source?.Cast<S>().ToList() ?? new List<S>();
            }
        }

        /// <summary>
        /// Subscribes once per interface the source implements; DetachFromSource must remove
        /// exactly the same handlers.
        /// </summary>
        private void AttachToSource(IEnumerable source)
        {
            if (source is INotifyCollectionChanged notifyCollectionChanged)
            {
                notifyCollectionChanged.CollectionChanged += OnSourceCollectionChangedInternal;
            }

            if (source is ISupportSorting supportSorting)
            {
                supportSorting.SortChanged += OnSourceSortChanged;
            }

            if (source is ISupportFiltering supportFiltering)
            {
                supportFiltering.FilterChanged += OnSourceFilterChanged;
            }

            if (source is ISupportGrouping supportGrouping)
            {
                supportGrouping.GroupChanged += OnSourceGroupChanged;
            }

            if (source is ISupportPaging supportPaging)
            {
                supportPaging.PageChanged += OnSourcePageChanged;
            }
        }

        /// <summary>
        /// On a null source every type test fails, so nothing happens; this is what makes the first
        /// SetSource call harmless.
        /// </summary>
        private void DetachFromSource(IEnumerable source)
        {
            if (source is INotifyCollectionChanged notifyCollectionChanged)
            {
                notifyCollectionChanged.CollectionChanged -= OnSourceCollectionChangedInternal;
            }

            if (source is ISupportSorting supportSorting)
            {
                supportSorting.SortChanged -= OnSourceSortChanged;
            }

            if (source is ISupportFiltering supportFiltering)
            {
                supportFiltering.FilterChanged -= OnSourceFilterChanged;
            }

            if (source is ISupportGrouping supportGrouping)
            {
                supportGrouping.GroupChanged -= OnSourceGroupChanged;
            }

            if (source is ISupportPaging supportPaging)
            {
                supportPaging.PageChanged -= OnSourcePageChanged;
            }
        }


        /// <summary>
        /// Reports false rather than throwing when the source cannot sort.
        /// </summary>
        public virtual bool CanSort(params SortDescription[] sortDescriptions) => (Source as ISupportSorting)?.CanSort(sortDescriptions) == true;
        public virtual IReadOnlyList<SortDescription> SortDescriptions => (Source as ISupportSorting)?.SortDescriptions ?? Array.Empty<SortDescription>();
        public event EventHandler SortChanged;
        protected virtual void OnSortChanged()
        {
            SortChanged?.Invoke(this, new EventArgs());
        }
        /// <summary>
        /// Re-raised with this wrapper as sender, so listeners never see the source object.
        /// </summary>
        private void OnSourceSortChanged(object sender, EventArgs e)
        {
            OnSortChanged();
        }
        public Task SortAsync(params SortDescription[] sortDescriptions) => SortAsync(sortDescriptions, CancellationToken.None);
        /// <summary>
        /// Completes without doing anything when the source lacks sorting support.
        /// </summary>
        public virtual async Task SortAsync(SortDescription[] sortDescriptions, CancellationToken cancellationToken = default)
        {
            if (Source is ISupportSorting supportSorting)
            {
                await supportSorting.SortAsync(sortDescriptions, cancellationToken);
            }
        }


        public virtual bool CanFilter(FilterExpression filterExpression) => (Source as ISupportFiltering)?.CanFilter(filterExpression) == true;
        public virtual FilterExpression FilterExpression => (Source as ISupportFiltering)?.FilterExpression;
        public event EventHandler FilterChanged;
        protected virtual void OnFilterChanged()
        {
            FilterChanged?.Invoke(this, new EventArgs());
        }
        private void OnSourceFilterChanged(object sender, EventArgs e)
        {
            OnFilterChanged();
        }
        public virtual async Task FilterAsync(FilterExpression filterExpression, CancellationToken cancellationToken = default)
        {
            if (Source is ISupportFiltering supportFiltering)
            {
                await supportFiltering.FilterAsync(filterExpression, cancellationToken);
            }
        }

        /// <summary>
        /// Reports false when the source has no grouping support.
        /// </summary>
        public virtual bool CanGroup(params GroupDescription[] groupDescriptions) => (Source as ISupportGrouping)?.CanGroup(groupDescriptions) == true;
        /// <summary>
        /// Reports true, meaning not grouped, when the source has no grouping support.
        /// </summary>
        public virtual bool IsPlain => (Source as ISupportGrouping)?.IsPlain ?? true;
        public virtual IReadOnlyList<GroupDescription> GroupDescriptions => (Source as ISupportGrouping)?.GroupDescriptions ?? Array.Empty<GroupDescription>();
        public event EventHandler GroupChanged;
        protected virtual void OnGroupChanged()
        {
            GroupChanged?.Invoke(this, new EventArgs());
        }
        private void OnSourceGroupChanged(object sender, EventArgs e)
        {
            OnGroupChanged();
        }
        public Task GroupAsync(params GroupDescription[] groupDescriptions) => GroupAsync(groupDescriptions, CancellationToken.None);
        public virtual async Task GroupAsync(GroupDescription[] groupDescriptions, CancellationToken cancellationToken = default)
        {
            if (Source is ISupportGrouping supportGrouping)
            {
                await supportGrouping.GroupAsync(groupDescriptions, cancellationToken);
            }
        }

        public bool IsUpdating
        {
            get { return _isUpdating; }
            // Raises PropertyChanged on every set, even when the value stays the same.
            protected set
            {
                _isUpdating = value;
                OnPropertyChanged(nameof(IsUpdating));
            }
        }

        public bool CanRefresh() => (Source as ISupportRefreshing)?.CanRefresh() == true;
        public async Task RefreshAsync(CancellationToken cancellationToken = default)
        {
            if (Source is ISupportRefreshing supportRefreshing)
            {
                await supportRefreshing.RefreshAsync(cancellationToken);
            }
        }


        /// <summary>
        /// A source without connection support is reported as already connected.
        /// </summary>
        public ConnectionState ConnectionState => (Source as ISupportConnection)?.ConnectionState ?? ConnectionState.Connected;
        public virtual async Task ConnectAsync(CancellationToken cancellationToken = default)
        {
            if (Source is ISupportConnection supportConnection)
            {
                await supportConnection.ConnectAsync(cancellationToken);
            }
        }

        public virtual async Task DisconnectAsync(CancellationToken cancellationToken = default)
        {
            if (Source is ISupportConnection supportConnection)
            {
                await supportConnection.DisconnectAsync(cancellationToken);
            }
        }

        public virtual async Task LoadAsync(int? fromIndex = null, int? toIndex = null, CancellationToken cancellationToken = default)
        {
            // The check is for the S-typed interface, because loading acts on the source's own
            // items.
            if (Source is ISupportAsyncLoading<S> supportAsyncLoading)
            {
                await supportAsyncLoading.LoadAsync(fromIndex, toIndex, cancellationToken);
            }
        }

        public IEnumerable<ILoadedItem<T>> GetLoadedItems() => GetLoadedItems(null, null);

        /// <summary>
        /// Indexes come from the source, but each item is read through this wrapper's indexer, so
        /// the caller gets T values at those positions.
        /// </summary>
        public virtual IEnumerable<ILoadedItem<T>> GetLoadedItems(int? fromIndex = null, int? toIndex = null)
        {
            if (Source is ISupportAsyncLoading<S> supportAsyncLoading)
            {
                foreach (var item in supportAsyncLoading.GetLoadedItems(fromIndex, toIndex))
                {
                    yield return new LoadedItem<T>(item.Index, this[item.Index]);
                }
            }
            else
            {
                // Without loading support, every index in the range counts as loaded, and toIndex
                // is inclusive: with Count 3 and no arguments it yields 0, 1 and 2, and with Count
                // 0 the bound is -1, so nothing is yielded.
                for (int i = fromIndex ?? 0; i <= (toIndex ?? Count - 1); i++)
                {
                    yield return new LoadedItem<T>(i, this[i]);
                }
            }
        }


        public bool HasMoreItems => Source is ISupportIncrementalLoading supportIncrementalLoading && supportIncrementalLoading.HasMoreItems;
        public async Task LoadMoreItemsAsync(int? count = null, CancellationToken cancellationToken = default)
        {
            if (Source is ISupportIncrementalLoading supportIncrementalLoading)
            {
                await supportIncrementalLoading.LoadMoreItemsAsync(count, cancellationToken);
            }
        }


        public virtual int PageSize
        {
            // -1 signals that the source does not page, and setting a value on such a source has
            // no effect.
            get { return (Source as ISupportPaging)?.PageSize ?? -1; }
            set
            {
                if (Source is ISupportPaging supportPaging)
                {
                    supportPaging.PageSize = value;
                }
            }
        }

        /// <summary>
        /// Both fall back to -1 when the source does not page.
        /// </summary>
        public virtual int CurrentPage => (Source as ISupportPaging)?.CurrentPage ?? -1;
        public virtual int TotalCount => (Source as ISupportPaging)?.TotalCount ?? -1;
        public event EventHandler PageChanged;
        protected void OnPageChanged() => PageChanged?.Invoke(this, new EventArgs());

        public virtual Task MoveToPageAsync(int pageIndex, CancellationToken cancellationToken) => Task.FromResult(true);

        private void OnSourcePageChanged(object sender, EventArgs e) => OnPageChanged();

        /// <summary>
        /// Read through reflection on the original object: an ICollection&lt;&gt; implementation
        /// answers first, a source that is not an IList counts as read-only, and otherwise
        /// IList.IsReadOnly decides.
        /// </summary>
        private bool IsSourceReadOnly
        {
            get
            {
                var type = TypeEx.FindGenericType(typeof(ICollection<>), _originalSource.GetType());
                if (type != null)
                {
                    return (bool)type.GetProperty(nameof(IList.IsReadOnly)).GetValue(_originalSource);
                }

                return _originalSource?.GetType().Implements(typeof(IList)) != true ||
                       (bool)typeof(IList).GetProperty(nameof(IList.IsReadOnly)).GetValue(_originalSource);
            }
        }

        /// <summary>
        /// Same fallback chain as every Can* method here: the source's editing interface, then
        /// IDataCollection&lt;object&gt;, then a writable list source; any other source cannot be
        /// edited.
        /// </summary>
        public virtual bool CanInsert(int index, S item)
        {
            if (Source is ISupportEditing<S> supportEditingSource)
            {
                return supportEditingSource.CanInsert(index, item);
            }

            if (Source is IDataCollection<object> supportEditing)
            {
                return supportEditing.CanInsert(index, item);
            }

            return SourceIsList && !IsSourceReadOnly;
        }

        public virtual bool CanInsertRange(int startingIndex, IEnumerable<S> items)
        {
            if (Source is ISupportRangeEditing<S> supportRangeEditingSource)
            {
                return supportRangeEditingSource.CanInsertRange(startingIndex, items);
            }

            if (Source is IDataCollection<object> supportEditing)
            {
                return supportEditing.CanInsertRange(startingIndex, items);
            }

            return SourceIsList && !IsSourceReadOnly;
        }

        /// <summary>
        /// Returns the index the item ended up at, or -1 when the source offers no way to insert.
        /// </summary>
        public virtual async Task<int> InsertAsync(int index, S item, CancellationToken cancellationToken = default)
        {
            if (Source is ISupportEditing<S> supportEditingSource)
            {
                return await supportEditingSource.InsertAsync(index, item, cancellationToken);
            }

            if (Source is IDataCollection<object> supportEditing)
            {
                return await supportEditing.InsertAsync(index, item);
            }

            if (SourceIsList)
            {
                MethodInfo listInsert;
                // Stays null on the generic path, which therefore always inserts instead of
                // appending.
                MethodInfo listAdd = null;
                MethodInfo listIndexOf;

                if (SourceIsGeneric)
                {
                    // Insert and IndexOf are looked up with the list's own element type, so the
                    // reflective call matches the typed overload.
                    var type = TypeEx.FindGenericType(typeof(IList<>), _originalSource.GetType());
                    var argType = type.GenericTypeArguments[0];
                    listInsert = type.GetMethod(nameof(IList.Insert), new[] { typeof(int), argType });
                    listIndexOf = type.GetMethod(nameof(IList.IndexOf), new[] { argType });
                }
                else
                {
                    listInsert = typeof(IList).GetMethod(nameof(IList.Insert), new[] { typeof(int), typeof(object) });
                    listAdd = typeof(IList).GetMethod(nameof(IList.Add), new[] { typeof(object) });
                    listIndexOf = typeof(IList).GetMethod(nameof(IList.IndexOf), new[] { typeof(object) });
                }

                // The source's own change event for this insert is kept only in the suppression
                // context and dropped when the scope closes, so listeners see only the single
                // event raised below.
                using (SuppressSourceNotifications())
                {
                    // An insert at the end uses Add on a non-generic list: with Count 5 and index
                    // 5, Add is called instead of Insert(5, item).
                    if (index == Count && listAdd != null)
                    {
                        listAdd.Invoke(_originalSource, new object[] { item });
                    }
                    else
                    {
                        listInsert.Invoke(_originalSource, new object[] { index, item });
                    }
                }

                // IndexOf returns the first equal item, so if an equal item already sits earlier,
                // that earlier position is both returned and reported in the event.
                int newIndex = (int)listIndexOf.Invoke(_originalSource, new object[] { item });
                var eventArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add,
                    item,
                    newIndex,
                    cancellationToken);
                // Routed through the internal handler so that an enclosing suppression scope still
                // captures it; awaiting the deferrals lets handlers finish before the index is
                // returned.
                OnSourceCollectionChangedInternal(this, eventArgs.EventArgs);
                await eventArgs.WaitDeferralsAsync();
                return newIndex;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Returns startingIndex after a reflective insert, not the individual positions, and -1
        /// when the source cannot be edited.
        /// </summary>
        public virtual async Task<int> InsertRangeAsync(int startingIndex, IEnumerable<S> items, CancellationToken cancellationToken = default)
        {
            if (Source is ISupportRangeEditing<S> supportRangeEditingSource)
            {
                return await supportRangeEditingSource.InsertRangeAsync(startingIndex, items, cancellationToken);
            }

            if (Source is IDataCollection<object> supportEditing)
            {
                return await supportEditing.InsertRangeAsync(startingIndex, items);
            }

            if (SourceIsList)
            {
                MethodInfo listInsert;

                if (SourceIsGeneric)
                {
                    var type = TypeEx.FindGenericType(typeof(IList<>), _originalSource.GetType());
                    var argType = type.GenericTypeArguments[0];
                    listInsert = type.GetMethod(nameof(IList.Insert), new[] { typeof(int), argType });
                }
                else
                {
                    listInsert = typeof(IList).GetMethod(nameof(IList.Insert), new[] { typeof(int), typeof(object) });
                }

                // Copied once so that the loop and the event carry the same items even if the
                // sequence would enumerate differently twice.
                var itemList = items.ToList();
                using (SuppressSourceNotifications())
                {
                    int itemIndex = startingIndex;
                    foreach (var item in itemList)
                    {
                        // Items go into consecutive slots: with startingIndex 2 and items a, b, a
                        // lands at 2 and b at 3.
                        listInsert.Invoke(_originalSource, new object[] { itemIndex, item });
                        itemIndex++;
                    }
                }

                // One Add event carries the whole block at its start index instead of one event
                // per item.
                var eventArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add,
                    (IList)itemList,
                    startingIndex,
                    cancellationToken);
                OnSourceCollectionChangedInternal(this, eventArgs.EventArgs);
                await eventArgs.WaitDeferralsAsync();
                return startingIndex;
            }
            else
            {
                return -1;
            }
        }

        public virtual bool CanRemove(int index)
        {
            if (Source is ISupportEditing<S> supportEditingSource)
            {
                return supportEditingSource.CanRemove(index);
            }

            if (Source is IDataCollection<object> supportEditing)
            {
                return supportEditing.CanRemove(index);
            }

            return SourceIsList && !IsSourceReadOnly;
        }

        public virtual bool CanRemoveRange(int index, int count)
        {
            if (Source is ISupportRangeEditing<S> supportRangeEditingSource)
            {
                return supportRangeEditingSource.CanRemoveRange(index, count);
            }

            if (Source is IDataCollection<object> supportEditing)
            {
                return supportEditing.CanRemoveRange(index, count);
            }

            return SourceIsList && !IsSourceReadOnly;
        }

        /// <summary>
        /// Removes through the same fallback chain as the other edits, and does nothing when no
        /// branch applies.
        /// </summary>
        public virtual async Task RemoveAsync(int index, CancellationToken cancellationToken)
        {
            if (Source is ISupportEditing<S> supportEditingSource)
            {
                await supportEditingSource.RemoveAsync(index, cancellationToken);
            }
            else if (Source is IDataCollection<object> supportEditing)
            {
                await supportEditing.RemoveAsync(index, cancellationToken);
            }
            else if (SourceIsList)
            {
                MethodInfo listRemoveAt;
                PropertyInfo propertyInfo;

                if (SourceIsGeneric)
                {
                    var type = TypeEx.FindGenericType(typeof(IList<>), _originalSource.GetType());
                    var argType = type.GenericTypeArguments[0];
                    propertyInfo = type.GetProperty("Item");
                    listRemoveAt = type.GetMethod(nameof(IList.RemoveAt), new[] { typeof(int) });
                }
                else
                {
                    propertyInfo = typeof(IList).GetProperty("Item");
                    listRemoveAt = typeof(IList).GetMethod(nameof(IList.RemoveAt), new[] { typeof(int) });
                }

                // The item is read before it is removed so that the Remove event can carry it.
                var item = propertyInfo.GetValue(_originalSource, new object[] { index });

                using (SuppressSourceNotifications())
                {
                    listRemoveAt.Invoke(_originalSource, new object[] { index });
                }
                var eventArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove,
                    item,
                    index,
                    cancellationToken);
                OnSourceCollectionChangedInternal(this, eventArgs.EventArgs);
                await eventArgs.WaitDeferralsAsync();
            }
        }

        /// <summary>
        /// Does nothing when the source offers no way to remove.
        /// </summary>
        public virtual async Task RemoveRangeAsync(int startingIndex, int count, CancellationToken cancellationToken = default)
        {
            if (Source is ISupportRangeEditing<S> supportRangeEditingSource)
            {
                await supportRangeEditingSource.RemoveRangeAsync(startingIndex, count, cancellationToken);
            }
            else if (Source is IDataCollection<object> supportEditing)
            {
                await supportEditing.RemoveRangeAsync(startingIndex, count, cancellationToken);
            }
            else if (SourceIsList)
            {
                MethodInfo listRemoveAt;
                PropertyInfo propertyInfo;

                if (SourceIsGeneric)
                {
                    var type = TypeEx.FindGenericType(typeof(IList<>), _originalSource.GetType());
                    var argType = type.GenericTypeArguments[0];
                    propertyInfo = type.GetProperty("Item");
                    listRemoveAt = type.GetMethod(nameof(IList.RemoveAt), new[] { typeof(int) });
                }
                else
                {
                    propertyInfo = typeof(IList).GetProperty("Item");
                    listRemoveAt = typeof(IList).GetMethod(nameof(IList.RemoveAt), new[] { typeof(int) });
                }

                var itemsRemoved = new List<object>();
                using (SuppressSourceNotifications())
                {
                    // Removes at the same index count times because later items shift down: with
                    // [a, b, c, d], startingIndex 1 and count 2, b and then c are taken, leaving
                    // [a, d].
                    for (int i = 0; i < count; i++)
                    {
                        var item = propertyInfo.GetValue(_originalSource, new object[] { startingIndex });
                        itemsRemoved.Add(item);
                        listRemoveAt.Invoke(_originalSource, new object[] { startingIndex });
                    }
                }

                // A single Remove event lists the removed items in order at startingIndex.
                var eventArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove,
                    (IList)itemsRemoved,
                    startingIndex,
                    cancellationToken);
                OnSourceCollectionChangedInternal(this, eventArgs.EventArgs);
                await eventArgs.WaitDeferralsAsync();
            }
        }

        public virtual bool CanReplace(int index, S item)
        {
            if (Source is ISupportEditing<S> supportEditingSource)
            {
                return supportEditingSource.CanReplace(index, item);
            }

            if (Source is IDataCollection<object> supportEditing)
            {
                return supportEditing.CanReplace(index, item);
            }

            return SourceIsList && !IsSourceReadOnly;
        }

        public virtual bool CanReplaceRange(int startingIndex, IEnumerable<S> items)
        {
            if (Source is ISupportRangeEditing<S> supportRangeEditingSource)
            {
                return supportRangeEditingSource.CanReplaceRange(startingIndex, items);
            }

            if (Source is IDataCollection<object> supportEditing)
            {
                return supportEditing.CanReplaceRange(startingIndex, items);
            }

            return SourceIsList && !IsSourceReadOnly;
        }

        /// <summary>
        /// Returns the item's index after the replacement, or -1 when the source cannot be edited.
        /// </summary>
        public virtual async Task<int> ReplaceAsync(int index, S item, CancellationToken cancellationToken = default)
        {
            if (Source is ISupportEditing<S> supportEditingSource)
            {
                return await supportEditingSource.ReplaceAsync(index, item, cancellationToken);
            }

            if (Source is IDataCollection<object> supportEditing)
            {
                return await supportEditing.ReplaceAsync(index, item, cancellationToken);
            }

            if (SourceIsList)
            {
                PropertyInfo itemProperty;
                MethodInfo listIndexOf;

                if (SourceIsGeneric)
                {
                    var type = TypeEx.FindGenericType(typeof(IList<>), _originalSource.GetType());
                    var argType = type.GenericTypeArguments[0];
                    itemProperty = type.GetProperty("Item");
                    listIndexOf = type.GetMethod(nameof(IList.IndexOf), new[] { argType });
                }
                else
                {
                    itemProperty = typeof(IList).GetProperty("Item");
                    listIndexOf = typeof(IList).GetMethod(nameof(IList.IndexOf), new[] { typeof(object) });
                }

                // The old value is captured first, because the Replace event needs both the new
                // and the previous item.
                var oldItem = itemProperty.GetValue(_originalSource, new object[] { index });
                using (SuppressSourceNotifications())
                {
                    itemProperty.SetValue(_originalSource, item, new object[] { index });
                }

                // The reported index comes from IndexOf, so an equal item earlier in the list
                // makes it differ from index.
                int newIndex = (int)listIndexOf.Invoke(_originalSource, new object[] { item });


                var eventArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace,
                    item,
                    oldItem,
                    newIndex,
                    cancellationToken);
                OnSourceCollectionChangedInternal(this, eventArgs.EventArgs);
                await eventArgs.WaitDeferralsAsync();
                return newIndex;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Does nothing when the source offers no way to replace.
        /// </summary>
        public virtual async Task ReplaceRangeAsync(int startingIndex, IEnumerable<S> items, CancellationToken cancellationToken = default)
        {
            if (Source is ISupportRangeEditing<S> supportRangeEditingSource)
            {
                await supportRangeEditingSource.ReplaceRangeAsync(startingIndex, items, cancellationToken);
            }
            else if (Source is IDataCollection<object> supportEditing)
            {
                await supportEditing.ReplaceRangeAsync(startingIndex, items, cancellationToken);
            }
            else if (SourceIsList)
            {
                PropertyInfo itemProperty;

                if (SourceIsGeneric)
                {
                    var type = TypeEx.FindGenericType(typeof(IList<>), _originalSource.GetType());
                    itemProperty = type.GetProperty("Item");
                }
                else
                {
                    itemProperty = typeof(IList).GetProperty("Item");
                }

                // Materialized once, so the same items fill the list and the notification.
                var itemList = items.ToList();

                var oldItems = new List<object>();
                using (SuppressSourceNotifications())
                {
                    int itemIndex = startingIndex;
                    foreach (var item in itemList)
                    {
                        // Each slot is overwritten in place, so the list length stays the same:
                        // with startingIndex 1 and two items, slots 1 and 2 change.
                        var oldItem = itemProperty.GetValue(_originalSource, new object[] { itemIndex });
                        oldItems.Add(oldItem);
                        itemProperty.SetValue(_originalSource, item, new object[] { itemIndex });
                        itemIndex++;
                    }
                }

                // The new and old items stay paired by position in one Replace event.
                var eventArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace,
                    (IList)itemList,
                    (IList)oldItems,
                    startingIndex,
                    cancellationToken);
                OnSourceCollectionChangedInternal(this, eventArgs.EventArgs);
                await eventArgs.WaitDeferralsAsync();
            }
        }

        public virtual bool CanMove(int fromIndex, int toIndex)
        {
            if (Source is ISupportEditing<S> supportEditingSource)
            {
                return supportEditingSource.CanMove(fromIndex, toIndex);
            }

            if (Source is IDataCollection<object> supportEditing)
            {
                return supportEditing.CanMove(fromIndex, toIndex);
            }

            return SourceIsList && !IsSourceReadOnly;
        }

        public virtual bool CanMoveRange(int fromIndex, int count, int toIndex)
        {
            if (Source is ISupportRangeEditing<S> supportRangeEditingSource)
            {
                return supportRangeEditingSource.CanMoveRange(fromIndex, count, toIndex);
            }

            if (Source is IDataCollection<object> supportEditing)
            {
                return supportEditing.CanMoveRange(fromIndex, count, toIndex);
            }

            return SourceIsList && !IsSourceReadOnly;
        }

        /// <summary>
        /// Does nothing when the source offers no way to move.
        /// </summary>
        public virtual async Task MoveAsync(int fromIndex, int toIndex, CancellationToken cancellationToken)
        {
            if (Source is ISupportEditing<S> supportEditingSource)
            {
                await supportEditingSource.MoveAsync(fromIndex, toIndex, cancellationToken);
            }
            else if (Source is IDataCollection<object> supportEditing)
            {
                await supportEditing.MoveAsync(fromIndex, toIndex, cancellationToken);
            }
            else if (SourceIsList)
            {
                // The item is read through the typed view before anything changes; a null item
                // ends the call with no move and no event.
                var item = Source[fromIndex];
                if (item == null)
                {
                    return;
                }

                // Collections with their own Move are moved in one call, so the source performs a
                // single move.
                if (SourceIsObservableCollection)
                {
                    using (SuppressSourceNotifications())
                    {
                        var type = TypeEx.FindGenericType(typeof(ObservableCollection<>), _originalSource.GetType());
                        if (type == null)
                        {
                            // Thrown when the cached flag says the collection has a Move method
                            // but the type lookup finds none.
                            throw new InvalidOperationException();
                        }

                        var method = type.GetMethod(nameof(ObservableCollection<object>.Move), new[] { typeof(int), typeof(int) });
                        method.Invoke(_originalSource, new object[] { fromIndex, toIndex });
                    }
                }
                else if (SourceIsDataCollectionList)
                {
                    using (SuppressSourceNotifications())
                    {
                        var type = TypeEx.FindGenericType(typeof(C1DataCollectionList<>), _originalSource.GetType());
                        if (type == null)
                        {
                            throw new InvalidOperationException();
                        }

                        var method = type.GetMethod(nameof(C1DataCollectionList<object>.Move), new[] { typeof(int), typeof(int) });
                        method.Invoke(_originalSource, new object[] { fromIndex, toIndex });
                    }
                }
                else
                {
                    MethodInfo listRemoveAt;
                    MethodInfo listInsert;

                    if (SourceIsGeneric)
                    {
                        var type = TypeEx.FindGenericType(typeof(IList<>), _originalSource.GetType());
                        var argType = type.GenericTypeArguments[0];
                        listRemoveAt = type.GetMethod(nameof(IList.RemoveAt), new[] { typeof(int) });
                        listInsert = type.GetMethod(nameof(IList.Insert), new[] { typeof(int), argType });
                    }
                    else
                    {
                        listRemoveAt = typeof(IList).GetMethod(nameof(IList.RemoveAt), new[] { typeof(int) });
                        listInsert = typeof(IList).GetMethod(nameof(IList.Insert), new[] { typeof(int), typeof(object) });
                    }

                    using (SuppressSourceNotifications())
                    {
                        // In this fallback toIndex applies to the list after removal: [a, b, c]
                        // moved from 0 to 2 becomes [b, c] and then [b, c, a].
                        listRemoveAt.Invoke(_originalSource, new object[] { fromIndex });
                        listInsert.Invoke(_originalSource, new object[] { toIndex, item });
                    }
                }

                // The event reports toIndex as the new position and fromIndex as the old one.
                var eventArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move,
                    item,
                    toIndex,
                    fromIndex,
                    cancellationToken);
                OnSourceCollectionChangedInternal(this, eventArgs.EventArgs);
                await eventArgs.WaitDeferralsAsync();
            }
        }

        /// <summary>
        /// Does nothing when the source offers no way to move a range.
        /// </summary>
        public virtual async Task MoveRangeAsync(int fromIndex, int count, int toIndex, CancellationToken cancellationToken = default)
        {
            if (Source is ISupportRangeEditing<S> supportRangeEditingSource)
            {
                await supportRangeEditingSource.MoveRangeAsync(fromIndex, count, toIndex, cancellationToken);
            }
            else if (Source is IDataCollection<object> supportEditing)
            {
                await supportEditing.MoveRangeAsync(fromIndex, count, toIndex, cancellationToken);
            }
            else if (SourceIsList)
            {
                MethodInfo listRemoveAt;
                MethodInfo listInsert;

                if (SourceIsGeneric)
                {
                    var type = TypeEx.FindGenericType(typeof(IList<>), _originalSource.GetType());
                    var argType = type.GenericTypeArguments[0];
                    listRemoveAt = type.GetMethod(nameof(IList.RemoveAt), new[] { typeof(int) });
                    listInsert = type.GetMethod(nameof(IList.Insert), new[] { typeof(int), argType });
                }
                else
                {
                    listRemoveAt = typeof(IList).GetMethod(nameof(IList.RemoveAt), new[] { typeof(int) });
                    listInsert = typeof(IList).GetMethod(nameof(IList.Insert), new[] { typeof(int), typeof(object) });
                }

                // operations must be perfomed directly on list otherwise remove/insert events will fire

                var itemList = new List<object>();

                // All count items are taken out at fromIndex first, then reinserted from toIndex
                // onward, so toIndex refers to the shortened list: [a, b, c, d, e] with fromIndex
                // 0, count 2 and toIndex 1 becomes [c, d, e] and then [c, a, b, d, e].
                using (SuppressSourceNotifications())
                {
                    // remove block items
                    for (int i = 0; i < count; i++)
                    {
                        // Read through the typed view, which for list sources reflects the
                        // removals already made in this loop.
                        var item = Source[fromIndex];
                        listRemoveAt.Invoke(_originalSource, new object[] { fromIndex });
                        itemList.Add(item);
                    }

                    // insert block at new position
                    for (int i = 0; i < count; i++)
                    {
                        listInsert.Invoke(_originalSource, new object[] { toIndex + i, itemList[i] });
                    }
                }

                // One Move event carries the whole block with its new and old start indexes.
                var eventArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move,
                    (IList)itemList,
                    toIndex,
                    fromIndex,
                    cancellationToken);
                OnSourceCollectionChangedInternal(this, eventArgs.EventArgs);
                await eventArgs.WaitDeferralsAsync();
            }
        }

        /// <summary>
        /// Without source support, a new instance of the type GetItemType reports is built through
        /// TypeEx and cast to S.
        /// </summary>
        public virtual S CreateNewItem()
        {
            if (Source is ISupportCreateNewItem<S> supportCreateNewItem)
            {
                return supportCreateNewItem.CreateNewItem();
            }

            return (S)TypeEx.New(GetItemType());
        }

        /// <summary>
        /// Every source change, whether raised by the source or synthesized by an edit method,
        /// passes here; during suppression it is stored in the innermost context, otherwise it is
        /// forwarded.
        /// </summary>
        private void OnSourceCollectionChangedInternal(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_suppressionContext != null)
            {
                (_suppressionContext.GetTopMostContext()).OnSourceCollectionChanged(sender, e);
            }
            else
            {
                OnSourceCollectionChanged(sender, e);
            }
        }

        /// <summary>
        /// Override point for reacting to source changes; the base forwards the event unchanged as
        /// this collection's own change.
        /// </summary>
        protected virtual void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnCollectionChanged(sender, e);
        }



        /// <summary>
        /// Detaching removes this instance from the source's event lists, and clearing the typed
        /// view drops the wrapper's reference to the source data.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DetachFromSource(_originalSource);
                _source = null;
            }
            base.Dispose(disposing);
        }
    }

}
