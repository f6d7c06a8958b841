/*
 * Presents a source list of S either as it is or grouped by one or more property paths, and keeps
 * the grouped form in step with later source changes. GroupAsync compiles each GroupDescription
 * path into a key selector. RefreshAsync then rebuilds the whole internal list on a worker thread
 * and raises a Reset; an empty description set makes the source itself the internal list again. In
 * plain mode the list is flat, with each group header followed by its contents, and any source
 * change rebuilds it. Otherwise the list holds nested GroupItem collections that OnSourceItemAdded
 * and OnSourceItemRemoved patch one item at a time, ordering groups and items by their positions
 * in the source. Edits through the view by flat index work only while ungrouped; GroupItem passes
 * remove and replace requests up its Parent chain to the view, which applies them by source index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using C1.Core;

namespace C1.CollectionView
{
    /// <summary>
    /// Implements a ICollectionView interface that groups items according to the GroupDescriptions passed on the GroupAsync method.
    /// </summary>
    /// <typeparam name="S">The type of the collection items.</typeparam>
    /// <seealso cref="ICollectionView" />
    /// <seealso cref="IEditableView" />
    /// <seealso cref="INotifyCollectionView" />
    /// <seealso cref="INotifyDataErrorInfo" />
    /// <seealso cref="INotifyPropertyChanged" />
    /// <seealso cref="ISortableView" />
    /// <seealso cref="IGroupableView" />
    public class C1GroupCollectionView<S> : C1WrapCollectionView<S, object> where S : class
    {
        /// <summary>
        /// Set at construction and never changed afterwards. True builds one flat list of group
        /// headers and items; false builds nested GroupItem collections and enables the per-item
        /// updates in OnSourceCollectionChanged.
        /// </summary>
        private bool _isPlain;

        /// <summary>
        /// Descriptions of the current grouping. RefreshAsync replaces this and _groupSelectors
        /// together, so the two arrays keep the same length and order, one selector per level.
        /// </summary>
        GroupDescription[] _groupDescriptions = new GroupDescription[0];

        /// <summary>
        /// Compiled key selectors, with index 0 for the outermost level; OnSourceItemAdded and
        /// ComputeGroups walk them in that order.
        /// </summary>
        Func<S, IComparable>[] _groupSelectors = new Func<S, IComparable>[0];

        /// <summary>
        /// Initial and maximum count of one, so it works as an async lock around RefreshAsync.
        /// </summary>
        private SemaphoreSlim _refreshSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Initializes a new instance of the <see cref="C1GroupCollectionView{T}"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="isPlain">if set to <c>true</c> [is plain].</param>
        public C1GroupCollectionView(IEnumerable<S> source, bool isPlain)
            : base(source)
        {
            _isPlain = isPlain;
        }
        /// <summary>
        /// Gets or sets a value indicating whether grouping should be run in parallel in multiple threads
        /// by using the Parallel CPU's. Keep in mind that a dictionary is used to group items together that use locking. Running grouping
        /// on the Parallel CPU's may result in a slow down for large collections.
        /// </summary>
        public bool UseCPUsInParallel { get; set; }

        /// <summary>
        /// Grouped lists come from ToList, so this is a List&lt;object&gt; while grouped; when the
        /// base list is the source, the result is the source cast with as, which can be null.
        /// </summary>
        protected new List<object> InternalList => base.InternalList as List<object>;

        /// <summary>
        /// When overridden in a derived class, gets a value that indicates whether the collection view is displaying items in flat mode or grouped mode.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is plain; otherwise, <c>false</c>.
        /// </value>
        public override bool IsPlain => _isPlain;

        /// <summary>
        /// Determines whether this instance can group by the specified distinct group prop names.
        /// </summary>
        /// <param name="groupDescriptions"></param>
        /// <returns>
        ///   <c>true</c> if this instance can group by the specified propertyName; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanGroup(params GroupDescription[] groupDescriptions)
        {
            // Accepts any set of descriptions, including none, which ungroups the view.
            return true;
        }

        /// <summary>
        /// Gets the group descriptions.
        /// </summary>
        /// <value>
        /// The group descriptions.
        /// </value>
        public override IReadOnlyList<GroupDescription> GroupDescriptions => _groupDescriptions;

        /// <summary>
        /// Runs the group by as an asynchronous operation.
        /// </summary>
        /// <param name="groupDescriptions">The group prop names.</param>
        /// <returns>
        /// A <see cref="T:System.Threading.Tasks.Task" /> object representing the asynchronous group operation.
        /// </returns>
        public override async Task GroupAsync(params GroupDescription[] groupDescriptions)
        {
            // A null argument is treated like an empty one, so GroupAsync(null) removes the
            // grouping.
            groupDescriptions = groupDescriptions ?? new GroupDescription[0];

            // Selectors are compiled on the calling thread before RefreshAsync waits for the lock.
            Func<S, IComparable>[] groupSelectors = BuildGroupSelectors(groupDescriptions);

            await RefreshAsync(groupDescriptions, groupSelectors);
        }

        /// <summary>
        /// Create the internal list of the specified source list.
        /// </summary>
        /// <param name="source">The source list.</param>
        /// <returns>The internal list.</returns>
        protected override IReadOnlyList<object> CreateInternalList(IReadOnlyList<S> source) => source;

        /// <summary>
        /// Replaces the internal list and the stored grouping, then notifies listeners. It is also
        /// used to rebuild with the current grouping when the source is reset, or when a plain view
        /// sees any source change.
        /// </summary>
        private async Task RefreshAsync(GroupDescription[] groupDescriptions, Func<S, IComparable>[] groupSelectors)
        {
            // The semaphore lets only one refresh run at a time, so two calls cannot
            // overwrite each other's list and selectors.
            await _refreshSemaphore.WaitAsync();
            try
            {
                // Grouping runs on the thread pool and is materialised there with ToList, because
                // Group returns a lazy sequence. Without descriptions the source becomes the
                // internal list; other members test base.InternalList == Source to detect this
                // ungrouped state.
                if (!IsNullOrEmpty(groupDescriptions))
                    base.InternalList = await Task.Run(() => Group(this, Source, groupSelectors, IsPlain, UseCPUsInParallel).ToList());
                else base.InternalList = Source;
                // The new grouping is stored only after the list is built, so if Group throws, the
                // previous descriptions, selectors and list all stay in place.
                _groupDescriptions = groupDescriptions;
                _groupSelectors = groupSelectors;

                // Listeners first learn that the grouping changed, then get a Reset; Count is
                // raised only after every deferral taken by Reset handlers has completed.
                OnGroupChanged();
                var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset);
                OnCollectionChanged(args.EventArgs);
                await args.WaitDeferralsAsync();
                OnPropertyChanged("Count");
            }
            finally
            {
                // Released in finally so that a failed regroup does not block later refreshes.
                _refreshSemaphore.Release();
            }
        }

        /// <summary>
        /// Each selector takes the item as object, casts it to the view's item type, follows the
        /// description's GroupPath, and converts the result to IComparable, boxing value types. A
        /// value that does not implement IComparable fails that conversion when the selector runs,
        /// not here.
        /// </summary>
        private Func<S, IComparable>[] BuildGroupSelectors(IReadOnlyList<GroupDescription> groupDescriptions)
        {
            Type itemType = GetItemType();
            ParameterExpression dataItem = Expression.Parameter(typeof(object), "dataItem");
            UnaryExpression dataItemConverted = Expression.Convert(dataItem, itemType);

            List<Func<S, IComparable>> groupSelectors = new List<Func<S, IComparable>>();
            foreach (var groupDescription in groupDescriptions)
            {
                Expression propertyExpression = dataItemConverted.GetPropertyPathExpression(groupDescription.GroupPath);
                var propertyValue = Expression.Convert(propertyExpression, typeof(IComparable));
                var groupLambda = Expression.Lambda<Func<object, IComparable>>(propertyValue, dataItem);
                var groupSelector = groupLambda.Compile();
                // The Func<object, IComparable> delegate can be cast to Func<S, IComparable>
                // through delegate parameter contravariance, which holds because S is constrained
                // to reference types.
                groupSelectors.Add((Func<S, IComparable>)groupSelector);
            }

            return groupSelectors.ToArray();
        }

        /// <summary>
        /// Recursively groups source by the first selector and hands each group's elements to the
        /// remaining selectors, building GroupItem objects whose Parent is the enclosing group or
        /// the view. With no selectors left it returns the elements unchanged, which ends the
        /// recursion at the item level.
        /// </summary>
        private static IEnumerable<object> Group<I>(ICollectionView<object> parent, IEnumerable<I> source, IEnumerable<Func<I, IComparable>> groupSelectors, bool isPlain, bool useParallelCPUS) where I : class
        {
            if (groupSelectors.Count() == 0)
                return source;

            Func<I, IComparable> groupSelector = groupSelectors.First();

            // Materialised once, so every group's recursive call sees the same remaining
            // selectors.
            List<Func<I, IComparable>> rest = groupSelectors.Skip(1).ToList();

            IEnumerable<IGrouping<IComparable, I>> group;
            // Both branches call ToList so that GroupBy runs once here, not every time the result
            // is enumerated. The sequential GroupBy yields groups in the order their keys first
            // appear in the source and keeps source order inside each group.
            if (useParallelCPUS)
            {
                group = source.AsParallel().AsOrdered().GroupBy(groupSelector).ToList();
            }
            else
            {
                group = source.GroupBy(groupSelector).ToList();
            }

            // Plain mode flattens the tree: each group header is followed by its whole flattened
            // subtree, and that same subtree is also added to the header. For keys A, then x and
            // y, the result is A, A/x, its items, A/y, its items, and A holds A/x, its items, A/y
            // and its items.
            if (isPlain)
            {
                return group.SelectMany(g =>
                {
                    var newGroupItem = new GroupItem<object, S>(parent, g.Key);
                    var groupChildren = Group(newGroupItem, g, rest, isPlain, useParallelCPUS).ToList();
                    foreach (var item in groupChildren)
                    {
                        newGroupItem.Add(item);
                    }
                    return new object[] { newGroupItem }.Concat(groupChildren);
                });
            }
            else
            {
                // Nested mode returns only the top-level groups; each group holds its subgroups,
                // or its items at the last level.
                return group.Select(g =>
                {
                    var newGroupItem = new GroupItem<object, S>(parent, g.Key);
                    foreach (var item in Group(newGroupItem, g, rest, isPlain, useParallelCPUS))
                    {
                        newGroupItem.Add(item);
                    }
                    return newGroupItem;
                });
            }
        }

        /// <summary>
        /// Each grouped branch takes a deferral from the event and completes it in finally once its
        /// awaited work is done, including when that work throws.
        /// </summary>
        protected override async void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Ungrouped: the internal list is the source, so the event is forwarded unchanged.
            if (base.InternalList == Source)
            {
                OnCollectionChanged(e);
                return;
            }

            // For a plain view, any kind of source change rebuilds the whole list with the stored
            // grouping.
            if (IsPlain)
            {
                var deferral = e.GetDeferral();
                try
                {
                    await RefreshAsync(_groupDescriptions, _groupSelectors);
                }
                finally
                {
                    deferral.Complete();
                }
            }
            else
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        {
                            var deferral = e.GetDeferral();
                            try
                            {
                                // Each new item is placed using its own source index, which is the
                                // starting index plus its offset in NewItems.
                                for (var i = 0; i < e.NewItems.Count; i++)
                                {
                                    var addedItem = e.NewItems[i] as S;
                                    var addedDataSourceIndex = e.NewStartingIndex + i;
                                    await OnSourceItemAdded(addedDataSourceIndex, addedItem);
                                }
                            }
                            finally
                            {
                                deferral.Complete();
                            }
                        }
                        break;

                    case NotifyCollectionChangedAction.Move:
                        {
                            var deferral = e.GetDeferral();
                            try
                            {
                                // A move is replayed, item by item, as a remove at the old index
                                // and an add at the new one. Downward moves walk the items from
                                // last to first and re-add each at NewStartingIndex; upward moves
                                // walk from first to last and re-add at NewStartingIndex plus the
                                // offset.
                                var downwards = e.NewStartingIndex > e.OldStartingIndex;

                                var i = downwards ? e.OldItems.Count - 1 : 0;
                                for (; downwards ? i >= 0 : i < e.OldItems.Count; i += downwards ? -1 : 1)
                                {
                                    var removedItem = e.OldItems[i] as S;
                                    await OnSourceItemRemoved(removedItem, e.OldStartingIndex + i);
                                    await OnSourceItemAdded(e.NewStartingIndex + (downwards ? 0 : i), removedItem);
                                }
                            }
                            finally
                            {
                                deferral.Complete();
                            }
                        }
                        break;

                    case NotifyCollectionChangedAction.Remove:
                        {
                            var deferral = e.GetDeferral();
                            try
                            {
                                // Removed items are handled in order, each with its former source
                                // index.
                                for (var i = 0; i < e.OldItems.Count; i++)
                                {
                                    var removedItem = e.OldItems[i] as S;
                                    await OnSourceItemRemoved(removedItem, e.OldStartingIndex + i);
                                }
                            }
                            finally
                            {
                                deferral.Complete();
                            }
                        }
                        break;

                    case NotifyCollectionChangedAction.Replace:
                        {
                            var deferral = e.GetDeferral();
                            try
                            {
                                for (var i = 0; i < e.OldItems.Count; i++)
                                {
                                    var oldItem = e.OldItems[i] as S;
                                    var newItem = e.NewItems[i] as S;

                                    // The old item's path is found by searching the tree, while
                                    // the new item's path is computed from its keys. ComputeGroups
                                    // stops at the first level whose group does not exist, so a
                                    // new key gives a shorter path and leads to the
                                    // remove-then-add branch.
                                    var groupPath = FindGroups(oldItem).ToArray();
                                    var newPath = ComputeGroups(newItem).ToArray();

                                    // Same path: the item is swapped in place in its innermost
                                    // group, which raises a Replace on that GroupItem rather than
                                    // on the view.
                                    if (groupPath.SequenceEqual(newPath))
                                    {
                                        var group = newPath.Last();

                                        var itemIndex = @group.IndexOf(oldItem);
                                        @group[itemIndex] = newItem;
                                    }
                                    else
                                    {
                                        // Different path: the old item leaves its groups, possibly
                                        // removing groups it empties, and the new item is then
                                        // inserted at the same source index.
                                        await OnSourceItemRemoved(oldItem, e.NewStartingIndex + i);
                                        await OnSourceItemAdded(e.NewStartingIndex + i, newItem);
                                    }
                                }
                            }
                            finally
                            {
                                deferral.Complete();
                            }
                        }
                        break;

                    case NotifyCollectionChangedAction.Reset:
                        {
                            var deferral = e.GetDeferral();
                            try
                            {
                                // A source Reset rebuilds the grouping from scratch with the
                                // stored selectors.
                                await RefreshAsync(_groupDescriptions, _groupSelectors);
                            }
                            finally
                            {
                                deferral.Complete();
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Removes the item from the innermost group that holds it and climbs outward, removing
        /// each group that becomes empty from its parent; the climb stops at the first group that
        /// still has content. If that group's earliest source index grew, the group is moved later
        /// among its siblings so groups stay ordered by their first item.
        /// </summary>
        private async Task OnSourceItemRemoved(S item, int removedDataSourceIndex)
        {
            // Path from the top-level group down to the group holding the item; empty when the
            // item is in no group.
            var groups = FindGroups(item).ToArray();

            object itemToRemove = item;

            // Innermost first: itemToRemove is the item at the deepest level, and afterwards the
            // group that was just emptied.
            foreach (var group in groups.Reverse())
            {
                group.Remove(itemToRemove);

                // Example: if the removed item at source index 3 was the group's earliest and the
                // remaining members now start at 8, then 3 < 8, so the group is a candidate to
                // move later.
                var newMinDataSourceIndex = GetMinDataSourceIndex(group);

                if (group.Count > 0)
                {
                    // The group survives, so no level above it loses an entry and the top-level
                    // removal below is skipped.
                    itemToRemove = null;
                    if (removedDataSourceIndex < newMinDataSourceIndex)
                    {
                        GroupItem<object, S> subGroup = group;
                        // Climbs one ancestor at a time, moving the group past each following
                        // sibling whose earliest source index is at or below the new minimum. The
                        // climb ends at the view, where the cast to GroupItem yields null, or at
                        // the first level that needs no move.
                        for (var parent = subGroup.Parent; parent != null; subGroup = parent as GroupItem<object, S>, parent = subGroup?.Parent)
                        {
                            var subGroupIndex = parent.IndexOf(subGroup);

                            var toIndex = subGroupIndex;
                            for (var idx = subGroupIndex + 1; idx < parent.Count; idx++)
                            {
                                var siblingMinDataSourceIndex = GetMinDataSourceIndex(parent[idx] as GroupItem<object, S>);
                                if (newMinDataSourceIndex >= siblingMinDataSourceIndex)
                                    toIndex++;
                                else break;
                            }

                            if (toIndex != subGroupIndex)
                            {
                                await MoveGroup(parent, subGroupIndex, toIndex);
                            }
                            else break;
                        }
                    }
                    // Leaves the outward walk whether or not a move happened.
                    break;
                }
                else itemToRemove = group;
            }

            // Reached when every group on the path emptied, in which case itemToRemove is the
            // top-level group, or when the item was in no group. Only an entry found in the
            // top-level list is removed, and only that raises the view's own Remove event; changes
            // inside a GroupItem are reported by the group itself.
            if (itemToRemove != null)
            {
                var itemIndex = InternalList.IndexOf(itemToRemove);
                if (itemIndex >= 0)
                {
                    InternalList.RemoveAt(itemIndex);

                    var eventArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, itemToRemove, itemIndex);
                    OnCollectionChanged(eventArgs.EventArgs);
                    await eventArgs.WaitDeferralsAsync();
                    OnPropertyChanged("Count");
                }
            }
        }

        /// <summary>
        /// Descends one level per selector, finding the group with the item's key at that level or
        /// creating it, then inserts the item into the innermost group in source order. When the
        /// item becomes its group's earliest entry, the group and each ancestor are moved earlier
        /// among their siblings.
        /// </summary>
        private async Task OnSourceItemAdded(int addedDataSourceIndex, S newItem)
        {
            IList<object> items = InternalList;
            ICollectionView<object> parent = this;

            GroupItem<object, S> group = null;
            for (int level = 0; level < _groupSelectors.Length; level++)
            {
                Func<S, IComparable> groupSelector = _groupSelectors[level];
                IComparable groupKey = groupSelector(newItem);
                // FindGroup also checks Level, so a key is matched only against groups at the
                // current depth.
                group = FindGroup(items, level, groupKey);
                if (group == null)
                {
                    group = new GroupItem<object, S>(parent, groupKey);

                    // A new group goes before the first sibling whose earliest source index is at
                    // or after the added index. Example: siblings starting at 2 and 9, with an
                    // item added at 5, give insert index 1.
                    int groupInsertIndex = FindGroupInsertIndex(items.Cast<GroupItem<object, S>>(), addedDataSourceIndex);
                    items.Insert(groupInsertIndex, group);
                    // Only inserts into the top-level list raise the view's Add event; a GroupItem
                    // reports its own insert through ObservableCollection.
                    if (items == InternalList)
                    {
                        var eventArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, group, groupInsertIndex);
                        OnCollectionChanged(eventArgs.EventArgs);
                        await eventArgs.WaitDeferralsAsync();
                        OnPropertyChanged("Count");
                    }
                }

                items = group;
                parent = group;
            }

            // The item goes before the first member whose source index is greater than the added
            // index. Example: members at 1, 4 and 8, with an item added at 6, give index 2.
            int itemInsertIndex = FindItemInsertIndex(items.Cast<S>(), addedDataSourceIndex);
            // Read before the insert. For a group created just above, this is -1, so the
            // reordering below is skipped for new groups, which FindGroupInsertIndex has already
            // placed.
            int prevMinDataSourceIndex = GetMinDataSourceIndex(items);
            items.Insert(itemInsertIndex, newItem);
            // The new item is now the group's earliest entry. The group, then each ancestor in
            // turn, moves before every preceding sibling whose earliest source index is at or
            // after the added index; unlike removal, this loop does not stop early when a level
            // needs no move.
            if (addedDataSourceIndex < prevMinDataSourceIndex)
            {
                var subGroup = group;

                for (parent = group?.Parent; parent != null; subGroup = parent as GroupItem<object, S>, parent = subGroup?.Parent)
                {
                    var subGroupIndex = parent.IndexOf(subGroup);

                    var toIndex = subGroupIndex;
                    for (var idx = subGroupIndex - 1; idx >= 0; idx--)
                    {
                        var siblingMinDataSourceIndex = GetMinDataSourceIndex(parent[idx] as GroupItem<object, S>);
                        if (addedDataSourceIndex <= siblingMinDataSourceIndex)
                            toIndex--;
                        else break;
                    }

                    if (subGroupIndex != toIndex)
                    {
                        await MoveGroup(parent, subGroupIndex, toIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Compares each member's current source index in order; returns the member count when no
        /// member lies after dataSourceIndex, so the item is appended.
        /// </summary>
        private int FindItemInsertIndex(IEnumerable<S> items, int dataSourceIndex)
        {
            int insertIndex = 0;
            foreach (S item in items)
            {
                if (Source.IndexOf(item) > dataSourceIndex)
                    return insertIndex;
                insertIndex++;
            }
            return insertIndex;
        }

        /// <summary>
        /// The same scan for groups, using each group's earliest source index; on a tie the new
        /// entry goes before the existing group.
        /// </summary>
        private int FindGroupInsertIndex(IEnumerable<GroupItem<object, S>> groups, int dataSourceIndex)
        {
            int insertIndex = 0;
            foreach (var group in groups)
            {
                int groupMinIndex = GetMinDataSourceIndex(group);
                if (groupMinIndex >= dataSourceIndex)
                    return insertIndex;
                insertIndex++;
            }
            return insertIndex;
        }

        /// <summary>
        /// Earliest source index of the items a group covers. If the first entry is a subgroup,
        /// only that subgroup is searched, relying on subgroups being kept in order of this value;
        /// a list of items is scanned in full. Example: items at 5, 2 and 9 give 2. An empty list,
        /// or one whose first entry is neither kind, gives -1.
        /// </summary>
        private int GetMinDataSourceIndex(IEnumerable<object> group)
        {
            object firstItem = group.FirstOrDefault();

            GroupItem<object, S> subGroup = firstItem as GroupItem<object, S>;
            if (subGroup != null)
                return GetMinDataSourceIndex(subGroup);

            S item = firstItem as S;
            if (item != null)
            {
                int minIndex = Int32.MaxValue;
                foreach (S groupItem in group)
                {
                    var index = Source.IndexOf(groupItem);
                    if (index < minIndex)
                        minIndex = index;
                }
                return minIndex;
            }

            return -1;
        }

        /// <summary>
        /// Matches both Level and key, using Object.Equals, so a null key matches a group whose key
        /// is null.
        /// </summary>
        private GroupItem<object, S> FindGroup(IList<object> items, int level, object key)
        {
            return items.OfType<GroupItem<object, S>>().Where(g => g.Level == level && Object.Equals(g.Group, key)).FirstOrDefault();
        }

        private bool IsNullOrEmpty(object[] array)
        {
            return array == null || array.Length == 0;
        }

        /// <summary>
        /// Lazily follows the item's keys down from the top-level list, yielding the group matched
        /// at each level and stopping at the first level with no match; unlike FindGroup, it does
        /// not check Level.
        /// </summary>
        private IEnumerable<GroupItem<object, S>> ComputeGroups(S item)
        {
            IEnumerable<object> items = InternalList;

            if (!IsNullOrEmpty(_groupSelectors))
            {
                foreach (var groupSelector in _groupSelectors)
                {
                    var groupKey = groupSelector(item);

                    var group = items.OfType<GroupItem<object, S>>().FirstOrDefault(i => Object.Equals(i.Group, groupKey));
                    if (group == null)
                        yield break;

                    yield return group;

                    items = group;
                }
            }
        }

        /// <summary>
        /// Searches the existing tree rather than the keys, so it still finds the item after its
        /// key properties have changed. Returns the path from the top-level group down, or an empty
        /// array when no group holds the item.
        /// </summary>
        private IEnumerable<GroupItem<object, S>> FindGroups(S oldItem)
        {
            foreach (var rootGroup in InternalList.OfType<GroupItem<object, S>>())
            {
                IEnumerable<GroupItem<object, S>> groups;
                if (rootGroup.FindItemGroups(oldItem, out groups))
                    return groups;
            }
            return new GroupItem<object, S>[0];
        }

        /// <summary>
        /// Inside a GroupItem, ObservableCollection.Move raises the group's own event. At the top
        /// level the list is edited directly, and the view raises Move with the new and old indexes
        /// and waits for deferrals.
        /// </summary>
        private async Task MoveGroup(ICollectionView<object> parent, int oldGroupIndex, int newGroupIndex)
        {
            var group = parent as GroupItem<object, S>;
            if (group != null)
            {
                group.Move(oldGroupIndex, newGroupIndex);
            }
            else
            {
                var movedGroup = InternalList[oldGroupIndex];

                var internalList = InternalList;
                internalList.RemoveAt(oldGroupIndex);
                internalList.Insert(newGroupIndex, movedGroup);

                var eventArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move, movedGroup, newGroupIndex, oldGroupIndex);
                OnCollectionChanged(eventArgs.EventArgs);
                await eventArgs.WaitDeferralsAsync();
            }
        }

        /// <summary>
        /// The base insert runs in both states; when grouped, the caller gets -1 instead of the
        /// base result.
        /// </summary>
        public override async Task<int> InsertAsync(int index, object addedItem)
        {
            if (base.InternalList == Source)
                return await base.InsertAsync(index, addedItem);
            else
            {
                await base.InsertAsync(index, addedItem);
                return -1;
            }
        }

        /// <summary>
        /// Removal, replacement and moves by flat index are allowed only while ungrouped; grouped
        /// edits go through GroupItem instead.
        /// </summary>
        public override bool CanRemove(int index)
        {
            return base.InternalList == Source && base.CanRemove(index);
        }

        public override Task RemoveAsync(int index)
        {
            if (base.InternalList == Source)
                return base.RemoveAsync(index);

            throw new InvalidOperationException("C1GroupCollectionView does not support removing items directly, instead the items can be removed in each group where they belong.");
        }


        /// <summary>
        /// Target of GroupItem.RemoveAsync: maps the item to its source index and removes it
        /// through the base view.
        /// </summary>
        internal Task RemoveAsync(S item)
        {
            int index = Source.IndexOf(item);
            return base.RemoveAsync(index);
        }

        public override bool CanReplace(int index)
        {
            return base.InternalList == Source && base.CanReplace(index);
        }
        public override Task ReplaceAsync(int index, object item)
        {
            if (base.InternalList == Source)
                return base.ReplaceAsync(index, item);

            throw new InvalidOperationException("C1GroupCollectionView does not support replacing items directly, instead the items can be replaced in each group where they belong.");
        }

        /// <summary>
        /// The same mapping for replacement, with the new item passed on as object.
        /// </summary>
        internal Task ReplaceAsync(S oldItem, object newItem)
        {
            int index = Source.IndexOf(oldItem);
            return base.ReplaceAsync(index, newItem);
        }

        public override bool CanMove(int fromIndex, int toIndex)
        {
            return base.InternalList == Source && base.CanMove(fromIndex, toIndex);
        }
        public override Task MoveAsync(int fromIndex, int toIndex)
        {
            if (base.InternalList == Source)
                return base.MoveAsync(fromIndex, toIndex);

            throw new InvalidOperationException("The items in the collection can not be moved because it is grouped.");
        }
    }


    /// <summary>
    /// One group node: an observable list of subgroups or items, plus its key and the view or group
    /// that owns it. Item-level remove and replace requests are passed up the Parent chain to
    /// C1GroupCollectionView, which applies them by source index.
    /// </summary>
    [DebuggerDisplay("Group = {Group} Count = {Count}")]
    internal class GroupItem<K, S> : ObservableCollection<object>, ICollectionViewGroup<K, object>, ICollectionView<object>, ISupportEditing where K : class where S : class
    {
        public GroupItem(ICollectionView<object> parent, K key)
        {
            Parent = parent;
            Group = key;
        }

        public ICollectionView<object> Parent { get; private set; }

        public K Group { get; private set; }

        /// <summary>
        /// Depth below the view: 0 for a top-level group, plus one for each GroupItem ancestor; it
        /// is recomputed on every read by walking Parent.
        /// </summary>
        public int Level
        {
            get
            {
                GroupItem<K, S> parentGroup = Parent as GroupItem<K, S>;
                if (parentGroup == null)
                    return 0;
                return parentGroup.Level + 1;
            }
        }

        public bool CanInsert(int index)
        {
            return false;
        }

        public bool CanMove(int fromIndex, int toIndex)
        {
            return false;
        }

        /// <summary>
        /// Only item entries can be removed or replaced; subgroup entries, including plain-mode
        /// headers, are refused.
        /// </summary>
        public bool CanRemove(int index)
        {
            return this[index] is S;
        }

        public bool CanReplace(int index)
        {
            return this[index] is S;
        }

        public Type GetItemType()
        {
            return TypeEx.GetItemType(this);
        }

        public Task<int> InsertAsync(int index, object item)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The entry is cast to S, so a subgroup entry is forwarded as a null item.
        /// </summary>
        public Task RemoveAsync(int index)
        {
            var item = this[index];
            return RemoveAsync(item as S);
        }

        /// <summary>
        /// Climbs one Parent at a time until the view is reached; if Parent is neither a group nor
        /// the view, nothing happens.
        /// </summary>
        private async Task RemoveAsync(S item)
        {
            var parent = Parent as GroupItem<object, S>;
            if (parent != null)
            {
                await parent.RemoveAsync(item);
            }
            else
            {
                var groupedView = Parent as C1GroupCollectionView<S>;
                if (groupedView != null)
                {
                    await groupedView.RemoveAsync(item);
                }
            }
        }

        public Task ReplaceAsync(int index, object item)
        {
            var oldItem = this[index];
            return ReplaceAsync(oldItem as S, item);
        }

        private async Task ReplaceAsync(S oldItem, object newItem)
        {
            var parent = Parent as GroupItem<object, S>;
            if (parent != null)
            {
                await parent.ReplaceAsync(oldItem, newItem);
            }
            else
            {
                var groupedView = Parent as C1GroupCollectionView<S>;
                if (groupedView != null)
                {
                    await groupedView.ReplaceAsync(oldItem, newItem);
                }
            }
        }

        public Task MoveAsync(int fromIndex, int toIndex)
        {
            throw new NotSupportedException();
        }

        public override string ToString()
        {
            return $"Group {Group}, {Count} items";
        }

        /// <summary>
        /// Depth-first search using Object.Equals. On success, groups is the path from this group
        /// down to the one that directly holds the item. Example: if this group holds subgroup x,
        /// which holds the item, the result is this, then x.
        /// </summary>
        internal bool FindItemGroups(S item, out IEnumerable<GroupItem<K, S>> groups)
        {
            foreach (var child in Items)
            {
                if (Object.Equals(child, item))
                {
                    groups = new GroupItem<K, S>[] { this };
                    return true;
                }
                else
                {
                    GroupItem<K, S> childGroup = child as GroupItem<K, S>;
                    IEnumerable<GroupItem<K, S>> childGroups;
                    if (childGroup != null && childGroup.FindItemGroups(item, out childGroups))
                    {
                        groups = new GroupItem<K, S>[] { this }.Concat(childGroups);
                        return true;
                    }
                }
            }

            groups = new GroupItem<K, S>[0];
            return false;
        }
    }
}
