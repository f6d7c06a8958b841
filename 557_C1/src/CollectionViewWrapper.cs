/*
 * Wraps a replaceable inner ICollectionView and paginator behind one stable object, so a bound
 * control keeps the same instance while the data underneath is swapped. ChangeView calls the
 * stored _callback to detach the previous view and paginator, then attaches the new ones through
 * SwitchInnerView, JoinPaging and Sync, carrying over filter, current item, culture, page size and
 * page index. Events from the inner objects are re-raised with _sender as their sender. Sort and
 * group descriptions belong to the wrapper and are kept in step one way with each inner view,
 * while the inner view's Groups are mirrored into the cached _groups. List, editing, paging and
 * binding-list members forward to the inner view, falling back to stub objects or a lazily built
 * CollectionViewBindingList when the view lacks an interface.
 */
using C1;
using C1.Data;
using C1.Data.Util;
using C1.LiveLinq;
using C1.LiveLinq.Metadata;
using C1.LiveLinq.Utils;
using C1.LiveLinq.Utils.DataBinding;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

internal class CollectionViewWrapper : ViewBase, ICollectionView, IEnumerable, INotifyCollectionChanged, IEditableCollectionView, IPageCounted, IPaginator, INotifyPropertyChanged, IItemProperties, IList, ICollection, IBindingListView, IBindingList, ITypedList, ICancelAddNew
{
    /// <summary>
    /// Sender passed to every re-raised event; it is the wrapper itself when the constructor gets
    /// null.
    /// </summary>
    private object _sender;
    /// <summary>
    /// Multicast detach action built by ChangeView; calling it unhooks the handlers and disposes
    /// the syncs of the current inner view and paginator. It is null until the first ChangeView.
    /// </summary>
    private Action _callback;
    /// <summary>
    /// The raw (view, paging) arguments of the last successful ChangeView, kept before null
    /// substitution so that a repeated call with the same references returns at once.
    /// </summary>
    private Tuple<ICollectionView, IPaginator> _join;
    /// <summary>
    /// Disposable that ends the outstanding deferred refresh; it is set only while a DeferRefresh
    /// scope is open, and ChangeView may swap it for the new view's defer.
    /// </summary>
    private IDisposable _sync;
    /// <summary>
    /// Nesting depth of DeferRefresh scopes; only the transitions 0 to 1 and 1 to 0 touch _sync.
    /// </summary>
    private int _deferLevel;
    // cache the groups to preserve item containers across delegation
    private ObservableCollection<object> _groups;
    /// <summary>
    /// Created on first access to SourceCollection and reused afterwards.
    /// </summary>
    private SourceCollectionDecorator _sourceCollectionDecorator;
    private IPaginator _pagingFallback;
    private IPaginator _paging;
    private CollectionViewBindingList _bindingList;
    /// <summary>
    /// Holds the inner view as its Base, so View and this list always agree; it also serves as the
    /// IList when the view is not one.
    /// </summary>
    private CollectionViewList _list = new CollectionViewList((ICollectionView)null);

    /// <summary>
    /// Each event starts with an empty handler, so raising it needs no null check.
    /// </summary>
    public event EventHandler CurrentChanged = (s, e) => { };
    public event CurrentChangingEventHandler CurrentChanging = (s, e) => { };
    public event NotifyCollectionChangedEventHandler CollectionChanged = (s, e) => { };
    public event PropertyChangedEventHandler PropertyChanged = (s, e) => { };
    public event EventHandler<EventArgs> PageChanged = (s, e) => { };
    public event EventHandler<PageChangingEventArgs> PageChanging = (s, e) => { };

    public CollectionViewWrapper(object sender = null)
    {
        // View is still null here, so CreateDefaultView asks GetItemType, gets object, and builds
        // a ListCollectionView over an empty List<object>. SwitchInnerView later relies on this
        // view existing as the "old" one.
        View = CreateDefaultView();
        // Gives JoinPaging a non-null old paginator to read page size and index from on the first
        // ChangeView.
        _paging = PagingFallback;
        _sender = sender ?? this;
        SortDescriptions = new SortDescriptionCollection();
        GroupDescriptions = new ObservableCollection<GroupDescription>();
        _groups = new ObservableCollection<object>();
        Groups = new ReadOnlyObservableCollection<object>(_groups);
    }

    /// <summary>
    /// The Cast sequence is lazy but bound to the view current at call time, so ChangeView can
    /// enumerate the old view's items after it has been swapped out.
    /// </summary>
    internal IEnumerable<object> ItemsAsEnumerable()
    {
        if (View != null) return View.Cast<object>();
        return Enumerable.Empty<object>();
    }

    public void ChangeView(ICollectionView view, IPaginator paging = null)
    {
        Action onUndefer;
        var join = Tuple.Create(view, paging);
        // Compared by reference on the arguments as passed; repeating the same pair raises
        // nothing. Note that null arguments are compared before substitution.
        if (_join != null && _join.Item1 == view && _join.Item2 == paging) return;

        // Taken before the switch so AssertObserver can compare old and new contents.
        var source = ItemsAsEnumerable();
        if (_callback != null) _callback();

        view = view ?? CreateDefaultView();
        // Paging falls back first to the view itself if it is an IPaginator, then to the shared
        // stub paginator.
        paging = paging ?? view as IPaginator ?? PagingFallback;
        // Defers refresh on the new view and, if the paginator is also an ICollectionView, on it
        // too; Distinct stops the same object from being deferred twice.
        var deferRefresh = CreateDeferRefresh(view, paging);
        try
        {
            // If any attach step throws, the new defer is ended and the exception propagates with
            // _join unchanged.
            _callback = SwitchInnerView(view, out onUndefer);
            _callback += JoinPaging(paging);
            _callback += Sync(new object[] { view, paging });
            _join = join;
        }
        catch
        {
            deferRefresh.Dispose();
            throw;
        }

        AssertObserver
        (
            source, 
            () =>
            {
                // if some operation underlying called RefreshInternal, CollectionChanged 
                // will be raised to let control refresh. 
                if (_sync == null)
                {
                    // Ending the defer refreshes the new view first; the current item is restored
                    // afterwards because a WPF CollectionView rejects MoveCurrentTo while a
                    // refresh is deferred.
                    deferRefresh.Dispose();
                    onUndefer();
                }
                else
                {
                    // else, we keep the defer going until _sync is disposed, which will cause the control
                    // to refresh with the expectation that CollectionChanged has been raised.
                    _sync.Dispose();
                    // The open DeferRefresh scope now ends the new view's defer instead of the old
                    // one. onUndefer is not called on this path, so the old current item is not
                    // restored.
                    _sync = deferRefresh;
                }
            }
        );
        // A null property name tells listeners that every property may have changed.
        OnPropertyChanged(new PropertyChangedEventArgs(null));
    }

    /// <summary>
    /// Runs operation while watching the wrapper's own CollectionChanged. If no Reset was raised
    /// and the items differ, it raises one so bound controls reload. Example: old items [a, b], new
    /// [a, b] and no event gives nothing; new [a, c] gives a Reset.
    /// </summary>
    private void AssertObserver(IEnumerable<object> source, Action operation)
    {
        var raisedReset = false;
        NotifyCollectionChangedEventHandler onChanged =
        (s, e) => 
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
                raisedReset = true;
        };
        CollectionChanged += onChanged;
        try
        {
            operation();

            // source is enumerated here, after operation, and compared with default equality in
            // order.
            if (raisedReset || source.SequenceEqual(ItemsAsEnumerable()))
                return;

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        finally
        {
            // Removed in finally so the temporary handler never outlives the call, even if
            // operation throws.
            CollectionChanged -= onChanged;
        }
    }

    private void OnViewCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
    {
        OnCollectionChanged(args);
    }

    private void OnViewCurrentChanged(object sender, EventArgs args)
    {
        RaiseCurrentChanged();
    }

    private void OnViewCurrentChanging(object sender, CurrentChangingEventArgs args)
    {
        OnCurrentChanging(args);
    }

    private void OnViewPropertyChanged(object sender, PropertyChangedEventArgs args)
    {
        OnPropertyChanged(args);
    }

    /// <summary>
    /// Views that are not IList are reached through _list, which wraps the same view.
    /// </summary>
    private IList ListImpl { get { return View as IList ?? _list; } }

    public virtual int Count { get { return ListImpl.Count; } }

    public int IndexOf(object value) { return ListImpl.IndexOf(value); }

    public void CopyTo(Array array, int index) { ListImpl.CopyTo(array, index); }

    public object SyncRoot { get { return ListImpl.SyncRoot; } }

    public bool IsSynchronized { get { return ListImpl.IsSynchronized; } }

    public int Add(object value) { return ListImpl.Add(value); }
    public void Clear() { ListImpl.Clear(); }
    public void Insert(int index, object value) { ListImpl.Insert(index, value); }
    void IList.Remove(object value) { ListImpl.Remove(value); }
    void IList.RemoveAt(int index) { ListImpl.RemoveAt(index); }
    public object this[int index]
    {
        get { return ListImpl[index]; }
        set { ListImpl[index] = value; }
    }

    public bool IsReadOnly { get { return ListImpl.IsReadOnly; } }
    
    public bool IsFixedSize { get { return ListImpl.IsFixedSize; } }

    internal ICollectionView View
    {
        get { return _list.Base; }
        private set { _list.Base = value; }
    }


    /// <summary>
    /// Builds an empty List&lt;T&gt; through reflection, where T comes from GetItemType at call
    /// time, so a view created after a switch keeps the previous view's element type.
    /// </summary>
    private ICollectionView CreateDefaultView() =>
        new ListCollectionView((IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(GetItemType())));

    protected virtual Type GetItemType()
    {
        if (View != null)
        {
            // The element type found on the view's runtime type is used when one exists; otherwise
            // the result is object.
            var itemType = View.GetType().GetSequenceElementType();
            if (itemType != null) return itemType;
        }
        return typeof(object);
    }

    /// <summary>
    /// Attaches the wrapper to view and returns the action that detaches it again. The old View
    /// must be non-null, which the constructor ensures. Restoring the current item is handed back
    /// through setCurrentItem so the caller can run it once the refresh defer has ended.
    /// </summary>
    internal Action SwitchInnerView(ICollectionView view, out Action setCurrentItem)
    {
        var old = View;
        var @new = view;
        setCurrentItem = new Action(() => { });

        View = @new;
        @new.CollectionChanged += OnViewCollectionChanged;
        @new.CurrentChanging += OnViewCurrentChanging;
        @new.CurrentChanged += OnViewCurrentChanged;
        // The filter is copied only if the new view can filter, and the culture only when the old
        // view had one.
        if (@new.CanFilter) @new.Filter = old.Filter;
        var curItem = old.CurrentItem;
        if (curItem != null) setCurrentItem = () => @new.MoveCurrentTo(curItem);
        if (old.Culture != null) @new.Culture = old.Culture;

        var sortDescriptionSync = SortDescriptions.SyncOneWay(@new.SortDescriptions, null, false);
        var groupDescriptionSync = GroupDescriptions.SyncOneWay(@new.GroupDescriptions, null, false);
        // Reassigned by onGroupsChanged; the detach action disposes whichever sync is current at
        // that moment, captured through the closure.
        var groupSync = Disposable.Empty;
        var onGroupsChanged = new Action(() =>
        {
            groupSync.Dispose();
            // _groups is never null
            if (@new.Groups != null)
                groupSync = @new.Groups.SyncOneWay(_groups, null, true);
        });
        // Mirrors the new view's groups into _groups right away; the same _groups instance
        // survives across views so item containers are kept.
        onGroupsChanged();

        var propertyChanged = @new as INotifyPropertyChanged;
        PropertyChangedEventHandler onPropertyChanged = null;
        if (propertyChanged != null)
        {
            // A null property name or Groups means the view may have replaced its Groups
            // collection, so the mirror is rebuilt from the new instance.
            onPropertyChanged = (s, e) => { if (e.PropertyName == null || e.PropertyName == "Groups") onGroupsChanged(); };
            propertyChanged.PropertyChanged += onPropertyChanged;
        }

        return () =>
            {
                @new.CollectionChanged -= OnViewCollectionChanged;
                @new.CurrentChanging -= OnViewCurrentChanging;
                @new.CurrentChanged -= OnViewCurrentChanged;
                if (propertyChanged != null) propertyChanged.PropertyChanged -= onPropertyChanged;
                sortDescriptionSync.Dispose();
                groupDescriptionSync.Dispose();
                groupSync.Dispose();
            };
    }

    public bool CanFilter { get { return View.CanFilter; } }

    public bool CanGroup { get { return View.CanGroup; } }

    public virtual bool CanSort { get { return View.CanSort; } }

    public bool Contains(object item) { return View.Contains(item); }

    public CultureInfo Culture
    {
        get { return View.Culture; }
        set { View.Culture = value; }
    }

    public void RaiseCurrentChanged()
    {
        CurrentChanged(_sender, EventArgs.Empty);
    }

    private void OnCurrentChanging(CurrentChangingEventArgs args) { CurrentChanging(_sender, args); }

    public object CurrentItem { get { return View.CurrentItem; } }

    public int CurrentPosition { get { return View.CurrentPosition; } }

    /// <summary>
    /// Only the outermost call creates the defer on the current view and paginator. Example: two
    /// nested calls raise the level to 2; the first dispose lowers it to 1, and the second lowers
    /// it to 0 and ends the defer.
    /// </summary>
    public virtual IDisposable DeferRefresh()
    {
        if (_deferLevel == 0)
            _sync = CreateDeferRefresh(View, _paging);
        _deferLevel++;
        return Disposable.Create(() =>
        {
            _deferLevel--;
            if (_deferLevel == 0)
            {
                _sync.Dispose();
                _sync = null;
            }
        });
    }

    /// <summary>
    /// Items that are not ICollectionView are ignored, and duplicates are deferred once. All defers
    /// are joined into one disposable.
    /// </summary>
    private static IDisposable CreateDeferRefresh(params object[] controls) =>
        controls
            .OfType<ICollectionView>()
            .Distinct()
            .Select(v => v.DeferRefresh())
            .Aggregate(Disposable.Empty, Disposable.Concat);

    public Predicate<object> Filter
    {
        get { return View.Filter; }
        set { View.Filter = value; }
    }

    // make sure it's never null for Linq to grab, nor is the instance ever changed
    public ObservableCollection<GroupDescription> GroupDescriptions { get; private set; }

    /// <summary>
    /// Read-only view over _groups; the instance never changes, and its contents follow the inner
    /// view's groups.
    /// </summary>
    public virtual ReadOnlyObservableCollection<object> Groups { get; private set; }

    public bool IsCurrentAfterLast { get { return View.IsCurrentAfterLast; } }

    public bool IsCurrentBeforeFirst { get { return View.IsCurrentBeforeFirst; } }

    public virtual bool IsEmpty { get { return View.IsEmpty; } }

    public bool MoveCurrentTo(object item) { return View.MoveCurrentTo(item); }

    public bool MoveCurrentToFirst() { return View.MoveCurrentToFirst(); }

    public bool MoveCurrentToLast() { return View.MoveCurrentToLast(); }

    public bool MoveCurrentToNext() { return View.MoveCurrentToNext(); }

    public bool MoveCurrentToPosition(int position) { return View.MoveCurrentToPosition(position); }

    public bool MoveCurrentToPrevious() { return View.MoveCurrentToPrevious(); }

    public virtual void Refresh() { View.Refresh(); }

    /// <summary>
    /// One instance for the wrapper's lifetime, kept in step one way with each inner view's
    /// SortDescriptions.
    /// </summary>
    public virtual SortDescriptionCollection SortDescriptions { get; private set; }
    
    /// <summary>
    /// The decorator gets a delegate that reads View on every call, so it keeps following later
    /// view switches.
    /// </summary>
    public virtual IEnumerable SourceCollection
    {
        get 
        {
            if (_sourceCollectionDecorator == null) 
                _sourceCollectionDecorator = new SourceCollectionDecorator(() => View.SourceCollection, this);
            return _sourceCollectionDecorator.SourceCollection;
        }
    }

    public virtual IEnumerator GetEnumerator() { return View.GetEnumerator(); }

    private void OnCollectionChanged(NotifyCollectionChangedEventArgs args) { CollectionChanged(_sender, args); }

    /// <summary>
    /// Forwards PropertyChanged from each distinct notifying object and returns the combined
    /// unsubscribe action. With no notifying object the seed stays null, which ChangeView's +=
    /// accepts. When the view is also the paginator, Distinct keeps it from being forwarded twice.
    /// </summary>
    private Action Sync(params object[] oss) =>
        oss
            .OfType<INotifyPropertyChanged>()
            .Distinct()
            .Where(n => n != null)
            .Select
            (
                n =>
                {
                    PropertyChangedEventHandler onChanged = (s, e) => OnPropertyChanged(e);
                    n.PropertyChanged += onChanged;
                    return (Action)(() => n.PropertyChanged -= onChanged);
                }
            )
            .Aggregate((Action)null, (a, b) => a + b);

    private void OnPropertyChanged(PropertyChangedEventArgs args) { PropertyChanged(_sender, args); }

    private IEditableCollectionView EditableCollectionView
    {
        // Views without IEditableCollectionView get the shared stub, so editing members never face
        // a null.
        get { return View as IEditableCollectionView ?? StubEditableCollectionView.Instance; }
    }
    
    public object AddNew() { return EditableCollectionView.AddNew(); }

    public void CommitNew() { EditableCollectionView.CommitNew(); }

    public void CancelNew() { EditableCollectionView.CancelNew(); }

    public void RemoveAt(int index) { EditableCollectionView.RemoveAt(index); }

    public void Remove(object item) { EditableCollectionView.Remove(item); }

    public void EditItem(object item) { EditableCollectionView.EditItem(item); }

    public void CommitEdit() { EditableCollectionView.CommitEdit(); }

    public void CancelEdit() { EditableCollectionView.CancelEdit(); }

    public NewItemPlaceholderPosition NewItemPlaceholderPosition
    {
        get { return EditableCollectionView.NewItemPlaceholderPosition; }
        set { EditableCollectionView.NewItemPlaceholderPosition = value; }
    }

    public bool CanAddNew { get { return EditableCollectionView.CanAddNew; } }

    public bool IsAddingNew { get { return EditableCollectionView.IsAddingNew; } }

    public object CurrentAddItem { get { return EditableCollectionView.CurrentAddItem; } }

    public bool CanRemove { get { return EditableCollectionView.CanRemove; } }

    public bool CanCancelEdit { get { return EditableCollectionView.CanCancelEdit; } }

    public bool IsEditingItem { get { return EditableCollectionView.IsEditingItem; } }

    public object CurrentEditItem { get { return EditableCollectionView.CurrentEditItem; } }

    private IPaginator PagingFallback
    {
        // One StubPageView bound to this wrapper, created on first use and reused on every later
        // fallback.
        get { return _pagingFallback ?? (_pagingFallback = new StubPageView(this)); }
    }
    
    /// <summary>
    /// Moves the page state of the current paginator onto the new one, then subscribes to its
    /// events. Example: old size 20 on page 3, new size 10 on page 0: the new size becomes 20, then
    /// MoveToPage(3) runs.
    /// </summary>
    private Action JoinPaging(IPaginator paging)
    {
        var old = _paging;
        var @new = paging;
        // Read through the wrapper before _paging is replaced, so this is the old paginator's page
        // size.
        var pageSize = PageSize;

        _paging = @new;
        if (@new.PageSize != pageSize) @new.PageSize = pageSize;
        if (@new.PageIndex != old.PageIndex)
        {
            // If the move fails, PageChanged is still raised so listeners re-read the page state.
            if (!@new.MoveToPage(old.PageIndex)) OnPageChanged(this, EventArgs.Empty);
        }

        // Handlers are attached only after the state is copied, so events the adjustments above
        // raise on the new paginator are not forwarded.
        @new.PageChanged += OnPageChanged;
        @new.PageChanging += OnPageChanging;

        return () =>
            {
                @new.PageChanged -= OnPageChanged;
                @new.PageChanging -= OnPageChanging;
            };
    }        

    public bool MoveToFirstPage() { return _paging.MoveToFirstPage(); }

    public bool MoveToLastPage() { return _paging.MoveToLastPage(); }

    public bool MoveToNextPage() { return _paging.MoveToNextPage(); }

    public bool MoveToPreviousPage() { return _paging.MoveToPreviousPage(); }

    public bool MoveToPage(int index) { return _paging.MoveToPage(index); }

    public bool CanChangePage { get { return _paging.CanChangePage; } }

    public bool IsPageChanging { get { return _paging.IsPageChanging; } }

    public int PageItemCount { get { return _paging.PageItemCount; } }

    public int PageIndex { get { return _paging.PageIndex; } }

    public virtual int PageSize { get { return _paging.PageSize; } set { _paging.PageSize = value; } }

    public int TotalItemCount { get { return _paging.TotalItemCount; } }

    private void OnPageChanged(object sender, EventArgs args) { PageChanged(_sender, args); }

    private void OnPageChanging(object sender, PageChangingEventArgs args) { PageChanging(_sender, args); }

    public int PageCount
    {
        get
        {
            // A paginator that counts its own pages is trusted; otherwise the count is computed
            // from TotalItemCount and PageSize by Misc.CalcPageCount.
            var p = _paging as IPageCounted;
            return p != null
                ? p.PageCount
                : Misc.CalcPageCount(TotalItemCount, PageSize);
        }
    }

    /// <summary>
    /// Picks descriptors in order of preference: the view's ITypedList, then descriptors from its
    /// IItemProperties, then the properties of the item type. With IItemProperties but no
    /// descriptors and an item type of object, it returns an empty collection.
    /// </summary>
    public virtual PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
    {
        var typedList = View as ITypedList;
        if (typedList != null) return typedList.GetItemProperties(listAccessors).GetExposedProperties();

        var type = GetItemType();
        var itemProperties = View as IItemProperties;
        if (itemProperties != null)
        {
            PropertyDescriptorCollection descriptors = null;
            var properties = itemProperties.ItemProperties;
            if (properties != null && properties.Any())
            {
                var descriptorsFromItemProperties = 
                    properties
                        .Select(p => p.Descriptor)
                        .OfType<PropertyDescriptor>().ToArray();

                // ItemPropertyInfo entries whose Descriptor is not a PropertyDescriptor are
                // dropped; if none remain, the item type is used instead.
                if (descriptorsFromItemProperties.Any()) 
                    descriptors = new PropertyDescriptorCollection(descriptorsFromItemProperties);
            }
            if (descriptors == null)
            {
                if (type == typeof(object) || type == null)
                    return PropertyDescriptorCollection.Empty;
                descriptors = type.GetItemProperties(null);
            }
            // Applied after choosing, because these descriptors were built without list accessors.
            return descriptors.ApplyListAccessors(listAccessors);
        }

        return type.GetItemProperties(listAccessors);
    }

    public string GetListName(PropertyDescriptor[] listAccessors)
    {
        var typedList = View as ITypedList;
        if (typedList != null) return typedList.GetListName(listAccessors);
        // Views that are not ITypedList have no list name, so the result is an empty string.
        return String.Empty;
    }

    public virtual ReadOnlyCollection<ItemPropertyInfo> ItemProperties
    {
        get
        {
            var itemProperties = View as IItemProperties;
            // Without IItemProperties the infos are built from GetItemProperties(null), so they
            // follow the same fallback chain.
            return itemProperties != null
                ? itemProperties.ItemProperties.GetExposedProperties()
                : BindingHelper.ToItemPropertyInfos(GetItemProperties(null));
        }
    }

    private CollectionViewBindingList BindingList
    {
        get
        {
            // Built on first use over this wrapper, with _sender as its sender, so binding-list
            // calls see the wrapper's current view.
            return _bindingList ?? (_bindingList = new CollectionViewBindingList(this, (Func<object, string, object>)null, _sender));
        }
    }
    public bool SupportsSearching { get { return BindingList.SupportsSearching; } }

    public void AddIndex(PropertyDescriptor property) { BindingList.AddIndex(property); }

    public void RemoveIndex(PropertyDescriptor property) { BindingList.RemoveIndex(property); }

    public int Find(PropertyDescriptor property, object key) { return BindingList.Find(property, key); }

    public bool AllowNew { get { return BindingList.AllowNew; } }

    object IBindingList.AddNew() { return BindingList.AddNew(); }

    /// <summary>
    /// Maps to the binding list's EndNew, in contrast to the ICancelAddNew members below, which go
    /// straight to the view.
    /// </summary>
    public void CommitPendingAdd(int itemIndex) { BindingList.EndNew(itemIndex); }

    public void CancelPendingAdd(int itemIndex) { BindingList.CancelNew(itemIndex); }

    public bool AllowEdit { get { return BindingList.AllowEdit; } }

    public bool AllowRemove { get { return BindingList.AllowRemove; } }

    public bool SupportsSorting { get { return BindingList.SupportsSorting; } }

    public bool SupportsAdvancedSorting { get { return BindingList.SupportsAdvancedSorting; } }

    public void ApplySort(PropertyDescriptor property, ListSortDirection direction) { BindingList.ApplySort(property, direction); }

    public void ApplySort(ListSortDescriptionCollection sorts) { BindingList.ApplySort(sorts); }

    public bool IsSorted { get { return BindingList.IsSorted; } }

    public void RemoveSort() { BindingList.RemoveSort(); }

    public ListSortDirection SortDirection { get { return BindingList.SortDirection; } }

    public PropertyDescriptor SortProperty { get { return BindingList.SortProperty; } }

    ListSortDescriptionCollection IBindingListView.SortDescriptions { get { return BindingList.SortDescriptions; } }
    
    public bool SupportsFiltering { get { return BindingList.SupportsFiltering; } }

    public void RemoveFilter() { BindingList.RemoveFilter(); }

    string IBindingListView.Filter { get { return BindingList.Filter; } set { BindingList.Filter = value; } }
    
    public bool SupportsChangeNotification { get { return BindingList.SupportsChangeNotification; } }

    /// <summary>
    /// Subscribing creates the binding list if needed; handlers live on it, not on the wrapper.
    /// </summary>
    public event ListChangedEventHandler ListChanged { add { BindingList.ListChanged += value; } remove { BindingList.ListChanged -= value; } }

    /// <summary>
    /// Goes directly to the inner view and does nothing when the view lacks ICancelAddNew.
    /// </summary>
    void ICancelAddNew.EndNew(int itemIndex)
    {
        var cancelAddNew = View as ICancelAddNew;
        if (cancelAddNew != null) cancelAddNew.EndNew(itemIndex);
    }

    void ICancelAddNew.CancelNew(int itemIndex)
    {
        var cancelAddNew = View as ICancelAddNew;
        if (cancelAddNew != null) cancelAddNew.CancelNew(itemIndex);
    }
}
