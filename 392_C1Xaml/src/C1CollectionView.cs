// Written from its callers (IC1CollectionView and IEditableCollectionView, which the FlexGrid sorts, filters, groups
// and edits through; ViewCurrencyState, which reads its currency and paging): no part holds C1.Xaml's
// C1CollectionView. It serves the XAML controls as a WinRT ICollectionView over any IEnumerable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml.Data;

namespace C1.Xaml
{
    /// <summary>
    /// A view over a collection that filters, sorts and groups its items, keeps a current item, and adds and edits
    /// items in transactions.
    /// </summary>
    public class C1CollectionView : IC1CollectionView, IEditableCollectionView
    {
        readonly IEnumerable _source;
        readonly SortDescriptionCollection _sorts = new SortDescriptionCollection();
        readonly ObservableCollection<GroupDescription> _groupDescriptions = new ObservableCollection<GroupDescription>();
        List<object> _items = new List<object>();
        ObservableVector _groups;
        Predicate<object> _filter;
        int _currentPosition = -1;
        int _deferLevel;
        object _addItem, _editItem;

        /// <summary>Creates a view over a collection.</summary>
        public C1CollectionView(IEnumerable source)
        {
            _source = source ?? new object[0];
            _sorts.CollectionChanged += (s, e) => Refresh();
            _groupDescriptions.CollectionChanged += (s, e) => Refresh();
            var ncc = _source as INotifyCollectionChanged;
            if (ncc != null)
            {
                ncc.CollectionChanged += OnSourceCollectionChanged;
            }
            Refresh();
        }

        /// <summary>Shows a change of the source (outside an add transaction) by filtering, sorting and grouping again;
        /// a derived view calls it for changes it makes to a source that does not notify.</summary>
        protected void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_addItem == null)
            {
                Refresh();
            }
        }

        /// <summary>Gets the source as a list (null when it is not one): where a derived view adds and removes items.</summary>
        internal IList ExposedList { get { return _source as IList; } }

        #region IC1CollectionView

        /// <summary>Gets the collection the view shows.</summary>
        public IEnumerable SourceCollection { get { return _source; } }

        /// <summary>Gets whether the view filters (always).</summary>
        public bool CanFilter { get { return true; } }

        /// <summary>Gets or sets the test an item must pass to show.</summary>
        public Predicate<object> Filter
        {
            get { return _filter; }
            set { _filter = value; Refresh(); }
        }

        /// <summary>Gets whether the view sorts (always).</summary>
        public bool CanSort { get { return true; } }

        /// <summary>Gets the properties the view sorts by, first to last.</summary>
        public SortDescriptionCollection SortDescriptions { get { return _sorts; } }

        /// <summary>Gets whether the view groups (always).</summary>
        public bool CanGroup { get { return true; } }

        /// <summary>Gets the group levels, outermost first.</summary>
        public ObservableCollection<GroupDescription> GroupDescriptions { get { return _groupDescriptions; } }

        /// <summary>Holds refreshing back until the returned object is disposed.</summary>
        public IDisposable DeferRefresh()
        {
            _deferLevel++;
            return new Deferral(this);
        }

        /// <summary>Filters, sorts and groups the source again.</summary>
        public void Refresh()
        {
            if (_deferLevel > 0)
            {
                return;
            }
            var current = CurrentItem;
            IEnumerable<object> items = _source.Cast<object>();
            if (_filter != null)
            {
                items = items.Where(i => _filter(i));
            }
            IOrderedEnumerable<object> sorted = null;
            foreach (var sd in _sorts)
            {
                var path = sd.PropertyName;
                Func<object, object> key = i => string.IsNullOrEmpty(path) ? i : i.GetPropertyValue<object>(path);
                bool desc = sd.Direction == ListSortDirection.Descending;
                sorted = sorted == null
                    ? (desc ? items.OrderByDescending(key, ValueComparer.Instance) : items.OrderBy(key, ValueComparer.Instance))
                    : (desc ? sorted.ThenByDescending(key, ValueComparer.Instance) : sorted.ThenBy(key, ValueComparer.Instance));
            }
            var list = (sorted ?? items).ToList();
            _groups = null;
            if (_groupDescriptions.Count > 0)
            {
                var top = BuildGroups(list, 0);
                _groups = new ObservableVector(top.Cast<object>());
                list = new List<object>();
                foreach (var g in top)
                {
                    g.Flatten(list);
                }
            }
            _items = list;
            _currentPosition = current == null ? (_items.Count > 0 ? 0 : -1) : _items.IndexOf(current);
            if (_currentPosition < 0 && _items.Count > 0)
            {
                _currentPosition = 0;
            }
            OnVectorChanged(CollectionChange.Reset, 0);
            OnCurrentChanged();
        }

        List<ViewGroup> BuildGroups(List<object> items, int level)
        {
            var groups = new List<ViewGroup>();
            var gd = _groupDescriptions[level];
            bool bottom = level == _groupDescriptions.Count - 1;
            foreach (var item in items)
            {
                var name = gd.GroupNameFromItem(item, level, CultureInfo.CurrentCulture);
                var group = groups.FirstOrDefault(g => gd.NamesMatch(g.Name, name));
                if (group == null)
                {
                    group = new ViewGroup(name, bottom);
                    groups.Add(group);
                }
                group.Members.Add(item);
            }
            foreach (var group in groups)
            {
                group.Fill(bottom ? group.Members.Cast<object>() : BuildGroups(group.Members, level + 1).Cast<object>());
            }
            return groups;
        }

        #endregion

        #region ICollectionView

        /// <summary>Gets the groups, or null when the view is not grouped.</summary>
        public IObservableVector<object> CollectionGroups { get { return _groups; } }

        /// <summary>Gets the current item, or null.</summary>
        public object CurrentItem
        {
            get { return _currentPosition > -1 && _currentPosition < _items.Count ? _items[_currentPosition] : null; }
        }

        /// <summary>Gets the position of the current item.</summary>
        public int CurrentPosition { get { return _currentPosition; } }

        /// <summary>Gets whether the current position is past the last item.</summary>
        public bool IsCurrentAfterLast { get { return _currentPosition >= _items.Count; } }

        /// <summary>Gets whether the current position is before the first item.</summary>
        public bool IsCurrentBeforeFirst { get { return _currentPosition < 0; } }

        /// <summary>Gets whether more items can be loaded (never: the whole source is in the view).</summary>
        public bool HasMoreItems { get { return false; } }

        /// <summary>Gets the number of items a page holds; 0: the view is not paged.</summary>
        public int PageSize { get { return 0; } }

        /// <summary>Gets the index of the page shown.</summary>
        public int PageIndex { get { return 0; } }

        /// <summary>Gets the number of pages.</summary>
        public int PageCount { get { return 1; } }

        /// <summary>Occurs after the current item changed.</summary>
        public event EventHandler<object> CurrentChanged;

        /// <summary>Occurs before the current item changes; a handler may cancel.</summary>
        public event CurrentChangingEventHandler CurrentChanging;

        /// <summary>Occurs when the view's items change.</summary>
        public event VectorChangedEventHandler<object> VectorChanged;

        /// <summary>Makes an item current.</summary>
        public bool MoveCurrentTo(object item)
        {
            return MoveCurrentToPosition(_items.IndexOf(item));
        }

        /// <summary>Makes the item at a position current (-1: none).</summary>
        public bool MoveCurrentToPosition(int index)
        {
            if (index < -1 || index > _items.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            if (index != _currentPosition)
            {
                var handler = CurrentChanging;
                if (handler != null)
                {
                    var e = new CurrentChangingEventArgs(true);
                    handler(this, e);
                    if (e.Cancel)
                    {
                        return false;
                    }
                }
                _currentPosition = index;
                OnCurrentChanged();
            }
            return CurrentItem != null;
        }

        /// <summary>Makes the first item current.</summary>
        public bool MoveCurrentToFirst() { return MoveCurrentToPosition(_items.Count > 0 ? 0 : -1); }

        /// <summary>Makes the last item current.</summary>
        public bool MoveCurrentToLast() { return MoveCurrentToPosition(_items.Count - 1); }

        /// <summary>Makes the next item current.</summary>
        public bool MoveCurrentToNext() { return _currentPosition < _items.Count && MoveCurrentToPosition(_currentPosition + 1); }

        /// <summary>Makes the previous item current.</summary>
        public bool MoveCurrentToPrevious() { return _currentPosition > -1 && MoveCurrentToPosition(_currentPosition - 1); }

        /// <summary>Loads no more items: the whole source is in the view.</summary>
        public IAsyncOperation<LoadMoreItemsResult> LoadMoreItemsAsync(uint count)
        {
            return Task.FromResult(new LoadMoreItemsResult { Count = 0 }).AsAsyncOperation();
        }

        void OnCurrentChanged()
        {
            var handler = CurrentChanged;
            if (handler != null)
            {
                handler(this, null);
            }
        }

        void OnVectorChanged(CollectionChange change, int index)
        {
            var handler = VectorChanged;
            if (handler != null)
            {
                handler(this, new VectorChangedArgs(change, (uint)index));
            }
        }

        #endregion

        #region IEditableCollectionView

        /// <summary>Gets whether a new item can be added: the source is a list that grows, of items that can be made.</summary>
        public bool CanAddNew
        {
            get
            {
                var list = _source as IList;
                var type = ItemType;
                return list != null && !list.IsFixedSize && !list.IsReadOnly && !IsEditingItem
                    && type != null && type.GetConstructor(Type.EmptyTypes) != null;
            }
        }

        /// <summary>Creates an item, adds it to the source and shows it last until it is committed.</summary>
        public object AddNew()
        {
            if (!CanAddNew)
            {
                throw new InvalidOperationException("The view cannot add items.");
            }
            CommitNew();
            var item = Activator.CreateInstance(ItemType);
            _addItem = item;
            ((IList)_source).Add(item);
            _items.Add(item);
            OnVectorChanged(CollectionChange.ItemInserted, _items.Count - 1);
            MoveCurrentToPosition(_items.Count - 1);
            return item;
        }

        /// <summary>Keeps the new item: it is filtered and sorted with the others.</summary>
        public void CommitNew()
        {
            if (_addItem != null)
            {
                var item = _addItem;
                _addItem = null;
                Refresh();
                MoveCurrentTo(item);
            }
        }

        /// <summary>Drops the new item from the source and the view.</summary>
        public void CancelNew()
        {
            if (_addItem != null)
            {
                var item = _addItem;
                int index = _items.IndexOf(item);
                ((IList)_source).Remove(item);
                _addItem = null;
                if (index > -1)
                {
                    _items.RemoveAt(index);
                    OnVectorChanged(CollectionChange.ItemRemoved, index);
                    if (_currentPosition >= _items.Count)
                    {
                        MoveCurrentToPosition(_items.Count - 1);
                    }
                }
            }
        }

        /// <summary>Gets whether a new item is being added.</summary>
        public bool IsAddingNew { get { return _addItem != null; } }

        /// <summary>Gets the item being added.</summary>
        public object CurrentAddItem { get { return _addItem; } }

        /// <summary>Starts editing an item (an IEditableObject keeps its values to restore).</summary>
        public void EditItem(object item)
        {
            if (item == _addItem)
            {
                return;
            }
            CommitEdit();
            _editItem = item;
            var eo = item as IEditableObject;
            if (eo != null)
            {
                eo.BeginEdit();
            }
        }

        /// <summary>Keeps the edit: the item is filtered and sorted again.</summary>
        public void CommitEdit()
        {
            if (_editItem != null)
            {
                var eo = _editItem as IEditableObject;
                _editItem = null;
                if (eo != null)
                {
                    eo.EndEdit();
                }
                Refresh();
            }
        }

        /// <summary>Restores the item being edited.</summary>
        public void CancelEdit()
        {
            var eo = _editItem as IEditableObject;
            if (eo == null)
            {
                throw new InvalidOperationException("The item being edited cannot restore its values.");
            }
            _editItem = null;
            eo.CancelEdit();
        }

        /// <summary>Gets whether the edit can be cancelled (the item is an IEditableObject).</summary>
        public bool CanCancelEdit { get { return _editItem is IEditableObject; } }

        /// <summary>Gets whether an item is being edited.</summary>
        public bool IsEditingItem { get { return _editItem != null; } }

        /// <summary>Gets the item being edited.</summary>
        public object CurrentEditItem { get { return _editItem; } }

        Type ItemType
        {
            get
            {
                foreach (var t in _source.GetType().GetInterfaces())
                {
                    if (t.GetTypeInfo().IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                    {
                        return t.GenericTypeArguments[0];
                    }
                }
                var first = _source.Cast<object>().FirstOrDefault();
                return first == null ? null : first.GetType();
            }
        }

        #endregion

        #region IList<object>

        /// <summary>Gets the item at a position of the view.</summary>
        public object this[int index]
        {
            get { return _items[index]; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>Gets the number of items the view shows.</summary>
        public int Count { get { return _items.Count; } }

        /// <summary>Gets false: items are removed through the view.</summary>
        public bool IsReadOnly { get { return false; } }

        /// <summary>Gets the position of an item in the view.</summary>
        public int IndexOf(object item) { return _items.IndexOf(item); }

        /// <summary>Gets whether the view shows an item.</summary>
        public bool Contains(object item) { return _items.Contains(item); }

        /// <summary>Copies the view's items.</summary>
        public void CopyTo(object[] array, int arrayIndex) { _items.CopyTo(array, arrayIndex); }

        /// <summary>Removes an item from the source.</summary>
        public bool Remove(object item)
        {
            int index = _items.IndexOf(item);
            if (index < 0)
            {
                return false;
            }
            RemoveAt(index);
            return true;
        }

        /// <summary>Removes the item at a position of the view from the source.</summary>
        public void RemoveAt(int index)
        {
            var list = _source as IList;
            if (list == null || list.IsFixedSize || list.IsReadOnly)
            {
                throw new NotSupportedException("The source cannot remove items.");
            }
            var item = _items[index];
            _addItem = item == _addItem ? null : _addItem;
            _items.RemoveAt(index);
            // the source's own change notice must not refresh the view again
            _deferLevel++;
            try
            {
                list.Remove(item);
            }
            finally
            {
                _deferLevel--;
            }
            OnVectorChanged(CollectionChange.ItemRemoved, index);
            if (_currentPosition >= _items.Count)
            {
                MoveCurrentToPosition(_items.Count - 1);
            }
        }

        /// <summary>Not supported: items are added with <see cref="AddNew"/>.</summary>
        public void Add(object item) { throw new NotSupportedException(); }

        /// <summary>Not supported: items are added with <see cref="AddNew"/>.</summary>
        public void Insert(int index, object item) { throw new NotSupportedException(); }

        /// <summary>Not supported.</summary>
        public void Clear() { throw new NotSupportedException(); }

        /// <summary>Enumerates the view's items.</summary>
        public IEnumerator<object> GetEnumerator() { return _items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return _items.GetEnumerator(); }

        #endregion

        sealed class Deferral : IDisposable
        {
            C1CollectionView _view;

            internal Deferral(C1CollectionView view) { _view = view; }

            public void Dispose()
            {
                var view = _view;
                _view = null;
                if (view != null && --view._deferLevel == 0)
                {
                    view.Refresh();
                }
            }
        }

        /// <summary>Orders values: nulls first, then by IComparable, else by their text.</summary>
        sealed class ValueComparer : IComparer<object>
        {
            internal static readonly ValueComparer Instance = new ValueComparer();

            public int Compare(object x, object y)
            {
                if (x == null || y == null)
                {
                    return x == null ? (y == null ? 0 : -1) : 1;
                }
                var cx = x as IComparable;
                if (cx != null && x.GetType() == y.GetType())
                {
                    return cx.CompareTo(y);
                }
                return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
            }
        }

        /// <summary>A group of the view: its data items at the bottom level, else its subgroups.</summary>
        sealed class ViewGroup : CollectionViewGroup
        {
            readonly bool _bottom;
            readonly ObservableVector _groupItems = new ObservableVector(new object[0]);
            internal readonly List<object> Members = new List<object>();

            internal ViewGroup(object name, bool bottom) : base(name)
            {
                _bottom = bottom;
            }

            public override bool IsBottomLevel { get { return _bottom; } }

            public override IObservableVector<object> GroupItems { get { return _groupItems; } }

            internal void Fill(IEnumerable<object> items)
            {
                foreach (var item in items)
                {
                    Items.Add(item);
                    _groupItems.Add(item);
                }
                ItemCount = Members.Count;
            }

            internal void Flatten(List<object> list)
            {
                foreach (var item in Items)
                {
                    var sub = item as ViewGroup;
                    if (sub != null && !_bottom)
                    {
                        sub.Flatten(list);
                    }
                    else
                    {
                        list.Add(item);
                    }
                }
            }
        }

        /// <summary>A list that tells WinRT listeners of its changes.</summary>
        sealed class ObservableVector : List<object>, IObservableVector<object>
        {
            internal ObservableVector(IEnumerable<object> items) : base(items)
            {
            }

            public event VectorChangedEventHandler<object> VectorChanged;

            internal void Raise(CollectionChange change, int index)
            {
                var handler = VectorChanged;
                if (handler != null)
                {
                    handler(this, new VectorChangedArgs(change, (uint)index));
                }
            }
        }

        sealed class VectorChangedArgs : IVectorChangedEventArgs
        {
            internal VectorChangedArgs(CollectionChange change, uint index)
            {
                CollectionChange = change;
                Index = index;
            }

            public CollectionChange CollectionChange { get; private set; }

            public uint Index { get; private set; }
        }
    }
}
