// Written for the build from its callers (GroupItem forwards removals and replacements to it;
// C1DataCollection groups through it), after the older twin
// 023_C1CollectionView/src/C1GroupCollectionView.cs: the grouping stage of a data collection. Grouped,
// its items are GroupItem nodes (or, plain, each group node followed by its items); any change of the
// source regroups and raises Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using C1.Core;

namespace C1.DataCollection
{
    /// <summary>
    /// Groups the items of a source by the values at the group descriptions' paths.
    /// </summary>
    public class C1GroupDataCollection<S> : C1WrapDataCollection<S, object> where S : class
    {
        private readonly SemaphoreSlim _refreshSemaphore = new SemaphoreSlim(1);
        private readonly bool _isPlain;
        private GroupDescription[] _groupDescriptions = new GroupDescription[0];
        private Func<S, object>[] _groupSelectors = new Func<S, object>[0];

        public C1GroupDataCollection(IEnumerable source, bool isPlain = false) : base(source)
        {
            _isPlain = isPlain;
        }

        public bool IsGrouped => base.InternalList != Source;

        public override bool IsPlain => _isPlain;

        public override IReadOnlyList<GroupDescription> GroupDescriptions => _groupDescriptions;

        public override bool CanGroup(params GroupDescription[] groupDescriptions)
        {
            try
            {
                BuildGroupSelectors(groupDescriptions ?? new GroupDescription[0]);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public override async Task GroupAsync(GroupDescription[] groupDescriptions, CancellationToken cancellationToken = default)
        {
            groupDescriptions = groupDescriptions ?? new GroupDescription[0];
            var groupSelectors = BuildGroupSelectors(groupDescriptions);
            await _refreshSemaphore.WaitAsync(cancellationToken);
            try
            {
                await RefreshAsync(groupDescriptions, groupSelectors, cancellationToken);
            }
            finally
            {
                _refreshSemaphore.Release();
            }
        }

        protected override IReadOnlyList<object> CreateInternalList(IReadOnlyList<S> source) => source;

        private async Task RefreshAsync(GroupDescription[] groupDescriptions, Func<S, object>[] groupSelectors, CancellationToken cancellationToken)
        {
            base.InternalList = groupDescriptions.Length > 0 ? Group(this, Source, groupSelectors, _isPlain).ToList() : (IReadOnlyList<object>)Source;
            _groupDescriptions = groupDescriptions;
            _groupSelectors = groupSelectors;

            var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset, cancellationToken);
            OnCollectionChanged(this, args.EventArgs);
            await args.WaitDeferralsAsync();
            OnPropertyChanged(nameof(Count));
            OnGroupChanged();
        }

        private Func<S, object>[] BuildGroupSelectors(GroupDescription[] groupDescriptions)
        {
            if (groupDescriptions.Length == 0)
                return new Func<S, object>[0];
            var itemType = GetItemType();
            var dataItem = Expression.Parameter(typeof(S), "dataItem");
            var dataItemConverted = Expression.Convert(dataItem, itemType);
            return groupDescriptions.Select(groupDescription =>
                Expression.Lambda<Func<S, object>>(Expression.Convert(dataItemConverted.GetPropertyPathExpression(groupDescription.GroupPath, true), typeof(object)), dataItem).Compile()).ToArray();
        }

        private static IEnumerable<object> Group(IDataCollection<object> parent, IEnumerable<S> source, IEnumerable<Func<S, object>> groupSelectors, bool isPlain)
        {
            if (!groupSelectors.Any())
                return source;

            var groupSelector = groupSelectors.First();
            var rest = groupSelectors.Skip(1).ToList();
            var groups = source.GroupBy(groupSelector).ToList();
            return groups.SelectMany(g =>
            {
                var groupItem = new GroupItem<object, S>(parent, g.Key);
                var children = Group(groupItem, g, rest, isPlain).ToList();
                foreach (var child in children)
                    groupItem.Add(child);
                return isPlain ? new object[] { groupItem }.Concat(children) : new object[] { groupItem };
            });
        }

        protected override async void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!IsGrouped)
            {
                OnCollectionChanged(sender, e);
                return;
            }

            var deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
            try
            {
                await _refreshSemaphore.WaitAsync(deferral.CancellationToken);
                try
                {
                    await RefreshAsync(_groupDescriptions, _groupSelectors, deferral.CancellationToken);
                }
                finally
                {
                    _refreshSemaphore.Release();
                }
            }
            finally
            {
                deferral.Complete();
            }
        }

        public override bool CanInsert(int index, S item) => !IsGrouped && base.CanInsert(index, item);

        public override async Task<int> InsertAsync(int index, S item, CancellationToken cancellationToken = default)
        {
            if (!IsGrouped)
                return await base.InsertAsync(index, item, cancellationToken);
            await base.InsertAsync(Source.Count, item, cancellationToken);
            return -1;
        }

        public override bool CanRemove(int index) => !IsGrouped && base.CanRemove(index);

        public override Task RemoveAsync(int index, CancellationToken cancellationToken)
        {
            if (!IsGrouped)
                return base.RemoveAsync(index, cancellationToken);
            throw new InvalidOperationException("C1GroupDataCollection does not support removing items directly, instead the items can be removed in each group where they belong.");
        }

        internal Task RemoveAsync(S item, CancellationToken cancellationToken)
        {
            return base.RemoveAsync(Source.IndexOf(item), cancellationToken);
        }

        public override bool CanReplace(int index, S item) => !IsGrouped && base.CanReplace(index, item);

        public override Task<int> ReplaceAsync(int index, S item, CancellationToken cancellationToken = default)
        {
            if (!IsGrouped)
                return base.ReplaceAsync(index, item, cancellationToken);
            throw new InvalidOperationException("C1GroupDataCollection does not support replacing items directly, instead the items can be replaced in each group where they belong.");
        }

        internal Task<int> ReplaceAsync(S oldItem, S newItem, CancellationToken cancellationToken)
        {
            return base.ReplaceAsync(Source.IndexOf(oldItem), newItem, cancellationToken);
        }

        public override bool CanMove(int fromIndex, int toIndex) => !IsGrouped && base.CanMove(fromIndex, toIndex);

        public override Task MoveAsync(int fromIndex, int toIndex, CancellationToken cancellationToken)
        {
            if (!IsGrouped)
                return base.MoveAsync(fromIndex, toIndex, cancellationToken);
            throw new InvalidOperationException("The items in the collection can not be moved because it is grouped.");
        }
    }

    /// <summary>
    /// Filters, sorts and groups a source: a chain of a filter, a sort and a group data collection.
    /// </summary>
    public class C1DataCollection<T> : C1WrapDataCollection<object> where T : class
    {
        private readonly C1FilterDataCollection<T> _filterDataCollection;
        private readonly C1SortDataCollection<T> _sortDataCollection;
        private readonly C1GroupDataCollection<T> _groupDataCollection;

        public C1DataCollection(IEnumerable source)
        {
            _filterDataCollection = new C1FilterDataCollection<T>(source);
            _sortDataCollection = new C1SortDataCollection<T>(_filterDataCollection);
            _groupDataCollection = new C1GroupDataCollection<T>(_sortDataCollection);
            Source = _groupDataCollection;
        }
    }

    /// <summary>
    /// Presents a data collection as a list; edits go through the data collection's editing. Without a source
    /// (null given, or SetSource(null)) the list works on the collection that DataCollection gives.
    /// </summary>
    public class C1DataCollectionList<T> : IList<T>, IReadOnlyList<T>, INotifyCollectionChanged where T : class
    {
        private IDataCollection<T> _collection;

        public C1DataCollectionList(IDataCollection<T> collection)
        {
            Attach(collection);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// The collection the list works on when it has no source.
        /// </summary>
        protected virtual IDataCollection<T> DataCollection => null;

        private IDataCollection<T> Collection
        {
            get
            {
                if (_collection == null)
                    Attach(DataCollection);
                return _collection;
            }
        }

        /// <summary>
        /// Puts the list on another source (null: on DataCollection's) and tells the listeners it was reset.
        /// </summary>
        protected void SetSource(IDataCollection<T> source)
        {
            if (_collection != null)
                _collection.CollectionChanged -= OnSourceCollectionChanged;
            _collection = null;
            Attach(source);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void Attach(IDataCollection<T> collection)
        {
            _collection = collection;
            if (collection != null)
                collection.CollectionChanged += OnSourceCollectionChanged;
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => OnCollectionChanged(e);

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e) => CollectionChanged?.Invoke(this, e);

        public T this[int index]
        {
            get => Collection[index];
            set => Collection.ReplaceAsync(index, value).GetAwaiter().GetResult();
        }

        public int Count => Collection.Count;

        public bool IsReadOnly => false;

        public void Add(T item) => Collection.AddAsync(item).GetAwaiter().GetResult();

        public void Insert(int index, T item) => Collection.InsertAsync(index, item).GetAwaiter().GetResult();

        public void RemoveAt(int index) => Collection.RemoveAsync(index).GetAwaiter().GetResult();

        public bool Remove(T item)
        {
            var index = IndexOf(item);
            if (index < 0)
                return false;
            RemoveAt(index);
            return true;
        }

        public void Move(int fromIndex, int toIndex) => Collection.MoveAsync(fromIndex, toIndex).GetAwaiter().GetResult();

        public void Clear() => Collection.RemoveRangeAsync(0, Count).GetAwaiter().GetResult();

        public int IndexOf(T item) => Collection.IndexOf(item);

        public bool Contains(T item) => IndexOf(item) >= 0;

        public void CopyTo(T[] array, int arrayIndex)
        {
            for (int i = 0; i < Count; i++)
                array[arrayIndex + i] = this[i];
        }

        public IEnumerator<T> GetEnumerator() => Collection.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
