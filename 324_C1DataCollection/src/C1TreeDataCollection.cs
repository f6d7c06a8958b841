/*
 * Shows a flat source as a tree in which every item can open a nested collection of child items,
 * read through property paths with one path per depth. Each tree chains three collections:
 * ChildrenDataCollection wraps every source item in a ParentItem, FilterDataCollection filters
 * over it, SortDataCollection sorts over that, and the sorted one becomes Source. A ParentItem
 * builds its children lazily as another C1TreeDataCollection, which shares the selector, sort and
 * filter caches and takes on the top-most tree's current filter and sort. Sorting and filtering
 * recurse into every level reached, and a parent stays visible while any of its children pass the
 * filter.
 */
using C1.Core;
using C1.Core.Expressions;
using C1.DataCollection.Expressions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    /// <summary>
    /// Represents a hierarchical data structure of items containing a collection of child items.
    /// </summary>
    public class C1TreeDataCollection<T> : C1WrapDataCollection<T>, ITreeDataCollection<T> where T : class
    {
        /// <summary>
        /// Represents a cache of selectors.
        /// </summary>
        public class TreeCache
        {
            /// <summary>
            /// Selectors are keyed by item type and path string, so trees over the same type and
            /// path reuse one compiled delegate.
            /// </summary>
            internal bool TryGetValue(Tuple<Type, string> pair, out Func<T, IEnumerable<T>> result)
            {
                return _cache.TryGetValue(pair, out result);
            }

            internal void Add(Tuple<Type, string> pair, Func<T, IEnumerable<T>> selector)
            {
                // Dictionary.Add throws on a key already present; BuildSelectors adds only after
                // TryGetValue has failed.
                _cache.Add(pair, selector);
            }

            private Dictionary<Tuple<Type, string>, Func<T, IEnumerable<T>>> _cache = new Dictionary<Tuple<Type, string>, Func<T, IEnumerable<T>>>();
        }

        /// <summary>
        /// These three collections form the view chain children, then filtering, then sorting, so a
        /// view index must be translated back through sorting and then filtering to reach a child
        /// list.
        /// </summary>
        private ChildrenDataCollection _children;
        private FilterDataCollection _filtering;
        private SortDataCollection _sorting;
        /// <summary>
        /// The ParentItem whose children this tree holds; it is null for the root tree.
        /// </summary>
        private IParentItem<T> _parent;
        /// <summary>
        /// Holds the filter as the caller gave it, before it is combined with the rule that keeps
        /// parents with children.
        /// </summary>
        private FilterExpression _filterExpression;
        /// <summary>
        /// Taken from the tree that owns the parent item when there is one, so nested levels use
        /// the caches of the tree above them.
        /// </summary>
        private C1SortDataCollection<T>.SortCache _sortCache;
        private C1FilterDataCollection<T>.FilterCache _filterCache;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TreeDataCollection{T}"/> class.
        /// </summary>
        /// <param name="source">The source collection.</param>
        /// <param name="childrenPath">The expression for the collection of children.</param>
        public C1TreeDataCollection(IEnumerable source, string childrenPath) : this(source, new[] { childrenPath })
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TreeDataCollection{T}"/> class.
        /// </summary>
        /// <param name="source">The source collection.</param>
        /// <param name="childrenPaths">The expression for the collection of children for each level.</param>
        public C1TreeDataCollection(IEnumerable source, IReadOnlyList<string> childrenPaths) : this(source, childrenPaths, null, null)
        {
        }

        /// <summary>
        /// Builds the chain and then applies the top-most tree's filter and sort without raising a
        /// Reset, so a child level created later matches what the root already shows.
        /// </summary>
        internal C1TreeDataCollection(IEnumerable source, IReadOnlyList<string> childrenPaths, IParentItem<T> parent, TreeCache cache)
        {
            ChildrenPaths = childrenPaths;
            _parent = parent;

            // parent.Parent is the tree holding the parent item. Its caches are reused only when
            // it is a C1TreeDataCollection; otherwise fresh caches are created.
            if(parent?.Parent is C1TreeDataCollection<T> parentTree)
            {
                _sortCache = parentTree._sortCache;
                _filterCache = parentTree._filterCache;
            }
            else
            {
            _sortCache = new C1SortDataCollection<T>.SortCache();
            _filterCache = new C1FilterDataCollection<T>.FilterCache();
            }

            _children = new ChildrenDataCollection(source, childrenPaths, this, _parent, cache);
            _filtering = new FilterDataCollection(_children) { RunSynchronously = true, Cache = _filterCache };

            // When the original source can sort itself, SortDataCollection forwards sorting to its
            // Source instead of sorting locally.
            bool sortSource = source is ISupportSorting;
            _sorting = new SortDataCollection(_filtering, sortSource) { RunSynchronously = true, Cache = _sortCache };

            Source = _sorting;

            var topMostParent = GetTopMostParent(parent);

            var topMostParentFilterExpression = topMostParent?.GetFilterExpression();
            if (topMostParentFilterExpression != null)
            {
                // A constructor cannot await, so the result is waited on through GetResult; the
                // filter and sort collections above were created with RunSynchronously set.
                this.FilterImpl(topMostParentFilterExpression, CancellationToken.None).GetAwaiter().GetResult();
            }

            var topMostParentSortDescriptions = topMostParent?.GetSortDescriptions();
            if (topMostParentSortDescriptions != null && topMostParentSortDescriptions.Count > 0)
            {
                this.SortImpl(topMostParentSortDescriptions.ToArray(), CancellationToken.None).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Walks upward. parent.Parent is the tree that holds the parent item; if that tree has a
        /// parent item of its own, the walk continues from there, and a tree without one is the
        /// root and is returned. When parent.Parent is not a C1TreeDataCollection, it is returned
        /// as is.
        /// </summary>
        private static IDataCollection<T> GetTopMostParent(IParentItem<T> parent)
        {
            if (parent == null)
            {
                return null;
            }
            if (parent.Parent is C1TreeDataCollection<T> tree)
            {
                return tree._parent == null ? tree : GetTopMostParent(tree._parent);
            }
            return parent.Parent;
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // This tree creates the chain collections in its constructor and disposes them here.
            if (disposing)
            {
                _children.Dispose();
                _filtering.Dispose();
                _sorting.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets the expression for the collection of children for each level.
        /// </summary>
        public IReadOnlyList<string> ChildrenPaths { get; }

        /// <inheritdoc />
        public IDataCollection<T> GetChildren(int index)
        {
            // The index is given in the sorted view, so it is mapped through sorting and then
            // filtering to reach the matching entry in ChildrenDataCollection. Skipping or
            // swapping either step would return another item's children.
            index = _sorting.GetSourceIndex(index);
            index = _filtering.GetSourceIndex(index);
            return _children.GetChildren(index);
        }

        #region IDataCollection<T> members

        /// <inheritdoc />
        public override IReadOnlyList<SortDescription> SortDescriptions => base.SortDescriptions;

        /// <inheritdoc />
        public override bool CanSort(params SortDescription[] sortDescriptions)
        {
            return _sorting.CanSort(sortDescriptions);
        }

        /// <inheritdoc />
        public override async Task SortAsync(SortDescription[] sortDescriptions, CancellationToken cancellationToken = default(CancellationToken))
        {
            // SortImpl runs with source notifications suppressed, so a single Reset is raised
            // afterwards for the whole change.
            await SortImpl(sortDescriptions, cancellationToken);

            var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset, cancellationToken);
            OnCollectionChanged(this, args.EventArgs);
            await args.WaitDeferralsAsync();
        }

        private async Task SortImpl(SortDescription[] sortDescriptions, CancellationToken cancellationToken)
        {
            // Source notifications are suppressed while this level and its children change, so
            // listeners see only the Reset raised by the caller, or nothing at construction.
            using (SuppressSourceNotifications())
            {
                await _sorting.SortAsync(sortDescriptions, cancellationToken);

                var tasks = new List<Task>();
                // Children of every item are sorted, including those hidden by the filter, but
                // only those that accept the sort descriptions.
                for (int index = 0; index < _children.Count; index++)
                {
                    // GetChildren builds an item's child tree on first use, and each child tree's
                    // sort recurses the same way. Sorting therefore builds every level below this
                    // one whose collection accepts the sort.
                    var childItems = _children.GetChildren(index);
                    if (childItems.CanSort(sortDescriptions))
                    {
                        tasks.Add(childItems.SortAsync(sortDescriptions, cancellationToken));
                    }
                }

                // The child sorts run concurrently, and all of them finish before notifications
                // resume.
                await Task.WhenAll(tasks);
            }
        }

        /// <inheritdoc />
        public override FilterExpression FilterExpression => _filterExpression;

        /// <inheritdoc />
        public override bool CanFilter(FilterExpression filterExpression)
        {
            return _filtering.CanFilter(filterExpression);
        }

        /// <inheritdoc />
        public override async Task FilterAsync(FilterExpression filterExpression, CancellationToken cancellationToken = default(CancellationToken))
        {
            // As with sorting, FilterImpl raises nothing itself, so one Reset follows it.
            await FilterImpl(filterExpression, cancellationToken);

            var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset, cancellationToken);
            OnCollectionChanged(this, args.EventArgs);
            await args.WaitDeferralsAsync();
        }

        private async Task FilterImpl(FilterExpression filterExpression, CancellationToken cancellationToken)
        {
            using (SuppressSourceNotifications())
            {
                // The old filter is removed first, so the new one is applied to an unfiltered
                // view; a null filterExpression leaves the view unfiltered.
                await _filtering.RemoveFilterAsync();

                var tasks = new List<Task>();
                // Children are filtered before this level because the predicate below counts each
                // item's remaining children.
                for (int index = 0; index < _children.Count; index++)
                {
                    var childItems = _children.GetChildren(index);
                    if (childItems.CanFilter(filterExpression))
                    {
                        tasks.Add(childItems.FilterAsync(filterExpression, cancellationToken));
                    }
                }

                await Task.WhenAll(tasks);

                // An item passes when it matches the filter or when at least one of its children
                // survived. For example, a parent that fails the filter but has one matching child
                // is kept, while a non-matching item with no surviving children is dropped. The
                // predicate's index is used directly as an index into ChildrenDataCollection.
                var combinedFilterExpression = filterExpression == null
                    ? null
                    : FilterExpression.Combine(FilterCombination.Or, filterExpression, new FilterPredicateExpression((value, index) => _children.GetChildren(index).Count > 0));
                await _filtering.FilterAsync(combinedFilterExpression, cancellationToken);

                // The uncombined expression is stored, so FilterExpression returns what the caller
                // passed.
                _filterExpression = filterExpression;
            }
        }

        #endregion IDataCollection<T> members

        /// <summary>
        /// Represents a collection of child items by particular parent's items.
        /// </summary>
        private class ChildrenDataCollection : C1WrapDataCollection<T>, ITreeDataCollection<T>
        {
            private Type _itemType;
            private IDataCollection<T> _parentTree;
            private IParentItem<T> _parent;
            private C1ConvertDataCollection<T, IParentItem<T>> _children;
            private C1SelectDataCollection<IParentItem<T>, T> _select;
            private TreeCache _cache;

            /// <summary>
            /// _children turns every source item into a ParentItem and _select turns those back
            /// into T. This collection therefore lists plain items, while the wrappers that
            /// _children holds carry the child collections. A null cache is replaced by a fresh
            /// TreeCache.
            /// </summary>
            public ChildrenDataCollection(IEnumerable source, IReadOnlyList<string> childrenPaths, C1TreeDataCollection<T> parentTree, IParentItem<T> parent, TreeCache cache)
            {
                ChildrenPaths = childrenPaths;
                _cache = cache ?? new TreeCache();

                // Selectors are built once per collection for the item type reported by the
                // source.
                _itemType = source.GetItemType();
                Selectors = BuildSelectors(_itemType);

                _parentTree = parentTree;
                _parent = parent;

                _children = new C1ConvertDataCollection<T,IParentItem<T>>(source, OnConvert, OnConvertBack);
                _select = new C1SelectDataCollection<IParentItem<T>, T>(_children, OnSelect, OnSelectBack);

                Source = _select;
            }

            private IReadOnlyList<Func<T, IEnumerable<T>>> Selectors { get; }

            /// <summary>
            /// Gets the expression for the collection of children for each level.
            /// </summary>
            public IReadOnlyList<string> ChildrenPaths { get; }

            /// <inheritdoc />
            public IDataCollection<T> GetChildren(int index)
            {
                // index refers to the unfiltered, unsorted list, as
                // C1TreeDataCollection.GetChildren supplies after its translation.
                return _children[index].Children;
            }

            /// <inheritdoc />
            public override Type GetItemType()
            {
                // Child levels report the item type of the collection that holds their parent
                // item, which leads back up to the root. The root uses the type read from its
                // source.
                return _parent?.Parent.GetItemType() ?? _itemType;
            }

            /// <inheritdoc />
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // Each wrapper cached by the conversion has its data item disposed if that
                    // item implements IDisposable.
                    foreach (var parentItem in _children.GetCachedItems())
                    {
                        if (parentItem.Item is IDisposable disposable)
                        {
                            disposable.Dispose();
                        }
                    }

                    _children.Dispose();
                    _select.Dispose();
                }

                base.Dispose(disposing);
            }

            private IParentItem<T> OnConvert(IReadOnlyList<T> list, int index)
            {
                // Every wrapper points to the outer tree as its Parent, so GetTopMostParent and
                // cache sharing can walk upward from it.
                return new ParentItem(_parentTree ?? this, list[index], _parent, ChildrenPaths, Selectors, _cache);
            }

            private T OnConvertBack(IParentItem<T> item)
            {
                return item.Item;
            }

            private T OnSelect(IReadOnlyList<IParentItem<T>> list, int index)
            {
                return list[index].Item;
            }

            private IParentItem<T> OnSelectBack(T t)
            {
                // Items written back through the select layer get a new wrapper that has no child
                // collection yet.
                return new ParentItem(_parentTree ?? this, t, _parent, ChildrenPaths, Selectors, _cache);
            }

            /// <summary>
            /// Each path becomes a compiled delegate that reads the child list from an item. The
            /// parameter is typed T and is converted to itemType when the two differ, so paths can
            /// use members of the concrete type.
            /// </summary>
            private List<Func<T, IEnumerable<T>>> BuildSelectors(Type itemType)
            {
                if (!typeof(T).IsAssignableFrom(itemType))
                {
                    throw new Exception($"The type of the items should be assignable to type{typeof(T)}");
                }
                var parameter = Expression.Parameter(typeof(T), "dataItem");
                var expression = (typeof(T) != itemType) ? (Expression)Expression.Convert(parameter, itemType) : parameter;

                var selectors = new List<Func<T, IEnumerable<T>>>();
                foreach (var path in ChildrenPaths)
                {
                    var key = new Tuple<Type, string>(itemType, path);
                    if (_cache?.TryGetValue(key, out var selector) ?? false)
                    {
                        selectors.Add(selector);
                    }
                    else
                    {
                        var expr = expression.GetPropertyPathExpression(path, false);
                        // The path must yield a sequence whose element type is itemType or derives
                        // from it. A non-generic sequence counts as having object elements, which
                        // passes only when itemType is object. For example, with itemType Folder,
                        // a List<Folder> path passes while a List<string> path throws.
                        if (!expr.Type.IsEnumerableType() || (!itemType.IsAssignableFrom(typeof(IEnumerable<>).FindGenericType(expr.Type)?.GenericTypeArguments.FirstOrDefault() ?? typeof(object))))
                        {
                            throw new Exception($"The type of the path '{path}' must implement IEnumerable<{itemType}>");
                        }

                        // The compiled selector goes into the shared cache, so later levels and
                        // trees over the same type and path skip compilation.
                        selector = Expression.Lambda<Func<T, IEnumerable<T>>>(expr, parameter).Compile();
                        selectors.Add(selector);
                        _cache?.Add(key, selector);
                    }
                }

                return selectors;
            }

            /// <inheritdoc/>
            public override Task<int> ReplaceAsync(int index, T item, CancellationToken cancellationToken = default(CancellationToken))
            {
                return base.ReplaceAsync(index, item, cancellationToken);
            }
        }

        /// <summary>
        /// Represents a collection of filtered items.
        /// </summary>
        private class FilterDataCollection : C1FilterDataCollection<T>
        {
            public FilterDataCollection(IEnumerable source)
                : base(source)
            {
            }

            /// <summary>
            /// Gets the index of a source item from specified view item's index.
            /// </summary>
            internal new int GetSourceIndex(int index)
            {
                // Lets C1TreeDataCollection.GetChildren map a filtered index back to a
                // ChildrenDataCollection index.
                return base.GetSourceIndex(index);
            }
        }

        /// <summary>
        /// Represents a collection of sorted items.
        /// </summary>
        private class SortDataCollection : C1SortDataCollection<T>
        {
            /// <summary>
            /// Set when the tree's original source supports sorting. SortDescriptions, CanSort and
            /// SortAsync then go to Source, the filtered collection, instead of the base sort.
            /// </summary>
            private bool _sortSource;

            public SortDataCollection(IEnumerable<T> source)
                : base(source)
            {
            }

            public SortDataCollection(IEnumerable<T> source, bool sortSource)
                : this(source)
            {
                _sortSource = sortSource;
            }

            /// <summary>
            /// Gets the index of a source item from specified view item's index.
            /// </summary>
            internal new int GetSourceIndex(int index)
            {
                return base.GetSourceIndex(index);
            }

            /// <inheritdoc />
            public override IReadOnlyList<SortDescription> SortDescriptions => _sortSource ? ((ISupportSorting)Source).SortDescriptions : base.SortDescriptions;

            /// <inheritdoc />
            public override bool CanSort(params SortDescription[] sortDescriptions)
            {
                return _sortSource ? ((ISupportSorting)Source).CanSort(sortDescriptions) : base.CanSort(sortDescriptions);
            }

            /// <inheritdoc />
            public override Task SortAsync(SortDescription[] sortDescriptions, CancellationToken cancellationToken = default(CancellationToken))
            {
                return _sortSource ? ((ISupportSorting)Source).SortAsync(sortDescriptions, cancellationToken) : base.SortAsync(sortDescriptions, cancellationToken);
            }
        }

        /// <summary>
        /// Represents a collection item of the items that specifies the child items of it.
        /// </summary>
        private class ParentItem : IParentItem<T>, IDisposable
        {
            /// <summary>
            /// The wrapper one level up, used only to compute Level; it is null for items of the
            /// root tree.
            /// </summary>
            private IParentItem<T> _parent;
            private IDataCollection<T> _parentTree;
            private IReadOnlyList<string> _childItemsPaths;
            /// <summary>
            /// Built on the first read of Children and kept until Dispose.
            /// </summary>
            private IDataCollection<T> _children;
            private IReadOnlyList<Func<T, IEnumerable<T>>> _selectors;
            private TreeCache _cache;

            public ParentItem(IDataCollection<T> parentTree, T item, IParentItem<T> parent, IReadOnlyList<string> childItemsPaths, IReadOnlyList<Func<T, IEnumerable<T>>> selectors, TreeCache cache)
            {
                _parent = parent;
                _parentTree = parentTree;
                _childItemsPaths = childItemsPaths;
                _selectors = selectors;
                _cache = cache;

                Item = item;
            }

            public T Item { get; set; }

            public IDataCollection<T> Parent
            {
                get { return _parentTree; }
            }

            public IDataCollection<T> Children
            {
                get
                {
                    if (_children == null)
                    {
                        // Depth picks the selector. With paths Orders and Lines, root items use
                        // Orders, their children use Lines, and every deeper level keeps using
                        // Lines.
                        int level = Math.Min(Level, _selectors.Count - 1);
                        IEnumerable<T> children = _selectors[level](Item);
                        // A null child list becomes an empty collection. Otherwise the child tree
                        // gets this wrapper as its parent, which sets its depth and lets it share
                        // the caches.
                        _children = children == null ? new T[0].AsDataCollection() : new C1TreeDataCollection<T>(children, _childItemsPaths, this, _cache);
                    }
                    return _children;
                }
            }

            public int Level
            {
                // Computed by walking up the parent wrappers on every read, so root items are 0,
                // their children 1, and so on.
                get { return (_parent == null) ? 0 : _parent.Level + 1; }
            }

            /// <summary>
            /// Only a child collection that has already been built is disposed; Children is not
            /// read here, so disposing never creates one.
            /// </summary>
            public void Dispose()
            {
                (_children as IDisposable)?.Dispose();
            }
        }
    }
}
