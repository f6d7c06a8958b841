/*
 * Presents a source collection with locally pending insertions merged in, so items can be added,
 * removed, replaced and moved in the view before they are written to the source. Pending items
 * live in a sorted map from source index to item list. Every view operation first translates a
 * view index through TryGetInsertionList into either a slot in one of those lists or a source
 * index handed on to the base wrapper. Changes to pending items raise notifications here, while
 * OnSourceCollectionChanged shifts the map's keys when the source changes and re-raises the event
 * at view indexes. CommitChangesAsync writes the pending lists into the source in key order, and
 * UndoChangesAsync drops them.
 */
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
    /// A view index equals a source index plus the sizes of all pending lists placed before it.
    /// Example: source A, B, C with key 1 holding X, Y shows A, X, Y, B, C, so view 3 is source 1.
    /// </summary>
    internal class C1InsertionsDataCollection<T> : C1WrapDataCollection<T>
        where T : class
    {
        /// <summary>
        /// Key k holds items shown directly before source item k, and a key equal to Source.Count
        /// places them after the last source item. Removal paths delete a key once its list becomes
        /// empty. The map is null until CreateInternalList runs and is set to null again on
        /// disposal.
        /// </summary>
        private SortedDictionary<int, List<T>>? _insertions;
        /// <summary>
        /// Lets one CommitChangesAsync run at a time, so two commits never compute offsets from a
        /// map the other one is emptying.
        /// </summary>
        private SemaphoreSlim _commitSemaphore = new SemaphoreSlim(1);

        public C1InsertionsDataCollection(IEnumerable source) : base(source) { }

        protected override IReadOnlyList<T> CreateInternalList(IReadOnlyList<T> source)
        {
            // A fresh, empty map is created each time the internal list is built, so pending items
            // never carry over to a rebuilt source list.
            _insertions = new SortedDictionary<int, List<T>>();
            return base.CreateInternalList(source);
        }

        /// <summary>
        /// Pending items add to the source count; the sum walks every list on each call.
        /// </summary>
        public override int Count => Source.Count + _insertions!.Sum(i => i.Value.Count);

        public override T this[int index]
        {
            get
            {
                // A view index inside a pending list reads from that list; otherwise the adjusted
                // source index reads the source, e.g. view 3 in A, X, Y, B, C maps to source 1
                // (B).
                if (TryGetInsertionList(index, false, out var list, out var i, out var map))
                    return list[i];
                return Source[map];
            }
        }

        public override int IndexOf(T item)
        {
            // offset counts the pending items in earlier lists, so Key + offset + index is the
            // view position: with key 1 holding X, Y and key 3 holding Z, Z is found at 3 + 2 + 0
            // = 5. Pending lists are searched first, so an item also present in the source is
            // reported at its pending position.
            int offset = 0;
            foreach (var insertion in _insertions!)
            {
                var index = insertion.Value.IndexOf(item);
                if (index >= 0)
                    return insertion.Key + offset + index;

                offset += insertion.Value.Count;
            }

            // The base result is treated as a source index and shifted past the pending items that
            // come before it.
            var i = base.IndexOf(item);
            if (i >= 0)
                return GetIndexFromSourceIndex(i);

            return -1;
        }

        /// <summary>
        /// Insertions are only recorded locally, so they are always accepted; the base insert check
        /// is consulted only at commit.
        /// </summary>
        public override bool CanInsert(int index, T item) => true;

        public override bool CanInsertRange(int index, IEnumerable<T> items) => true;

        /// <summary>
        /// A single item goes through the range path as a one-element array.
        /// </summary>
        public override Task<int> InsertAsync(int index, T item, CancellationToken cancellationToken) => InsertRangeAsync(index, new[] { item }, cancellationToken);

        private bool TryGetInsertionList(int index, bool forAdding, out List<T> list, out int localIndex, out int sourceIndex) =>
          TryGetInsertionList(_insertions, index, forAdding, out list, out localIndex, out sourceIndex);

        /// <summary>
        /// Walks the lists in key order, subtracting the size of each list lying wholly before
        /// index until index falls inside one. On a hit, localIndex is the slot in that list and
        /// sourceIndex is its key; on a miss, sourceIndex is the view index minus all skipped list
        /// sizes and list is a new empty list. Example with key 1 holding X, Y: view 2 gives slot 1
        /// at key 1, while view 3 skips the list and gives source 1. The insertions parameter lets
        /// callers search a copy or a subset of the map.
        /// </summary>
        private static bool TryGetInsertionList(IEnumerable<KeyValuePair<int, List<T>>> insertions, int index, bool forAdding, out List<T> list, out int localIndex, out int sourceIndex)
        {
            if (insertions != null)
            {
                foreach (var insertion in insertions)
                {
                    // Keys are ascending, so once a key passes the adjusted index no later list
                    // can contain it.
                    if (insertion.Key > index)
                        break;
                    // When inserting a new item, an item can't be inserted between the source index and the insertion index. EX:
                    // Source
                    // 0
                    // 2
                    // Inserting 1 at index 1 is not allowed.
                    var predicate = forAdding ? (insertion.Key + insertion.Value.Count < index) : (insertion.Key + insertion.Value.Count <= index);
                    // With forAdding the position just past a list's end also counts as inside it:
                    // view 3 in the example above gives slot 2, so the new items are appended to
                    // that list instead of opening a new key.
                    if (predicate)
                    {
                        // Moves index into the coordinate space without this list, so later keys
                        // are compared against source positions.
                        index -= insertion.Value.Count;
                        continue;
                    }

                    localIndex = index - insertion.Key;
                    // Always equals the list's key.
                    sourceIndex = index - localIndex;
                    list = insertion.Value;
                    return true;
                }
            }

            sourceIndex = index;
            localIndex = -1;
            list = new List<T>();
            return false;
        }

        public override async Task<int> InsertRangeAsync(int index, IEnumerable<T> items, CancellationToken cancellationToken = default)
        {
            // Materialized once; when a new key is created this same list becomes the stored list,
            // and it is also the item set of the Add notification.
            var itemsList = items.Cast<T>().ToList();
            // The map is updated before the notification is raised, so handlers reading the
            // indexer already see the new items at index.
            AddItemsToInsertionList(index, itemsList);
            var deferral = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, itemsList, index, cancellationToken);
            OnCollectionChanged(this, deferral.EventArgs!);
            await deferral.WaitDeferralsAsync();
            return index;
        }

        private void AddItemsToInsertionList(int index, List<T> newItems)
        {
            // A position inside a list or right after its end extends that list at localIndex;
            // otherwise a new key is created at the adjusted source index. The miss path cannot
            // meet an existing key, because every skipped list satisfies key + count < index,
            // which leaves the adjusted index above its key.
            if (TryGetInsertionList(index, true, out var list, out int localIndex, out int sourceIndex))
            {
                list.InsertRange(localIndex, newItems);
            }
            else
            {
                // _insertions is null only after disposal, and then nothing is recorded.
                _insertions?.Add(sourceIndex, newItems);
            }
        }

        public override bool CanRemove(int index)
        {
            // Pending items exist only here and can always be removed; source items defer to the
            // base check at their source index.
            return TryGetInsertionList(index, false, out _, out _, out var map) ? true : base.CanRemove(map);
        }

        public override bool CanRemoveRange(int index, int count)
        {
            // Counts the positions in the range that are pending items and asks the base only
            // about the rest, starting at the source index of the first position. Example: in A,
            // X, Y, B, C removing 3 from view 1 covers X, Y and leaves base.CanRemoveRange(1, 1)
            // for B.
            int startingMap = index;
            int remainingCount = count;

            for (int i = 0; i < count; i++)
            {
                var indexInInsertionKeySpace = TryGetInsertionList(index + i, false, out var list, out var localIndex, out var map);
                if (i == 0)
                    startingMap = map;

                if (indexInInsertionKeySpace)
                {
                    var n = Math.Min(list.Count - localIndex, count - i);
                    remainingCount -= n;
                    // Skips the rest of this list's matched items; the loop's i++ supplies the
                    // final step.
                    i += n - 1;
                }
            }

            // A range made only of pending items never reaches the base.
            return remainingCount <= 0 ? true : base.CanRemoveRange(startingMap, remainingCount);
        }

        public override async Task RemoveAsync(int index, CancellationToken cancellationToken)
        {
            // A pending item is removed here and its key dropped if the list empties; a source
            // item is removed through the base at its source index.
            if (TryGetInsertionList(index, false, out var list, out var localIndex, out var map))
            {
                var removedItem = list[localIndex];
                list.RemoveAt(localIndex);
                if (list.Count == 0)
                    _insertions!.Remove(map);
                var deferral = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, removedItem!, index, cancellationToken);
                OnCollectionChanged(this, deferral.EventArgs!);
                await deferral.WaitDeferralsAsync();
            }
            else
            {
                await base.RemoveAsync(map, cancellationToken);
            }
        }

        public override async Task RemoveRangeAsync(int index, int count, CancellationToken cancellationToken = default)
        {
            // Pending items in the range are removed here with one notification per list; the
            // source items left over are removed by a single base call.
            var sourceStartingIndex = index;
            var sourceCount = count;

            for (int i = 0; i < count;)
            {
                // On a hit, the pending items of that list that fall in the range are removed. i is
                // not advanced, because the later view positions shift down onto index + i.
                var indexNotInSource = TryGetInsertionList(index + i, false, out List<T> list, out var localIndex, out var map);
                if (i == 0)
                    sourceStartingIndex = map;

                if (indexNotInSource)
                {
                    var removeCount = Math.Min(list.Count - localIndex, count - i);
                    var removedItems = list.GetRange(localIndex, removeCount);
                    list.RemoveRange(localIndex, removeCount);
                    if (list.Count == 0)
                        _insertions!.Remove(map);
                    // The notification index is the current view position, after earlier lists in
                    // this range were already removed.
                    var deferral = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, removedItems, index + i, cancellationToken);
                    OnCollectionChanged(this, deferral.EventArgs!);
                    await deferral.WaitDeferralsAsync();

                    // Both counters shrink, so the loop bound and the remaining source count both
                    // drop by the items already handled.
                    sourceCount -= removeCount;
                    count -= removeCount;
                }
                else
                {
                    i++;
                }
            }

            // The source items of the range are contiguous in the source, so one call from the
            // first one's source index removes them all. Example: in A, B, X, C, D removing 3 from
            // view 1 removes X here and then B, C as base.RemoveRangeAsync(1, 2).
            if (sourceCount > 0)
                await base.RemoveRangeAsync(sourceStartingIndex, sourceCount, cancellationToken);
        }

        public override bool CanReplace(int index, T item)
        {
            // Pending items can always be replaced; source items defer to the base at their source
            // index.
            return TryGetInsertionList(index, false, out _, out _, out var map) ? true : base.CanReplace(map, item);
        }

        public override async Task<int> ReplaceAsync(int index, T item, CancellationToken cancellationToken)
        {
            // A pending item is swapped in place and the Replace notification raised here; a
            // source item is replaced through the base at its source index, whose result is
            // returned.
            if (TryGetInsertionList(index, false, out var list, out var localIndex, out var map))
            {
                var oldItem = list[localIndex];
                if (oldItem == null)
                    throw new Exception("Unexpected null item found in ReplaceAsync method of C1InsertionsDataCollection.");

                list[localIndex] = item;
                var deferral = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace, item, oldItem, index, cancellationToken);
                OnCollectionChanged(this, deferral.EventArgs!);
                await deferral.WaitDeferralsAsync();
                return index;
            }

            return await base.ReplaceAsync(map, item, cancellationToken);
        }

        public override bool CanMove(int fromIndex, int toIndex)
        {
            int fromMap, toMap;

            // Moving a pending item only rearranges local lists, so it is always allowed.
            if (TryGetInsertionList(fromIndex, false, out _, out _, out fromMap))
                return true;

            // A target inside a pending list is compared against the source item before that list.
            // Example: target view 2 in A, X, Y, B, C lies in the key 1 list, so toMap becomes 0.
            if (TryGetInsertionList(toIndex, false, out _, out _, out toMap))
                toMap--;

            // Equal source positions mean the source order does not change, so the base is not
            // asked.
            if (fromMap == toMap)
                return true;

            return base.CanMove(fromMap, toMap);
        }

        public override bool CanMoveRange(int fromIndex, int count, int toIndex)
        {
            int fromMap, toMap;

            // A range starting in a pending list is allowed only if it fits in that list: with X,
            // Y at key 1, moving 2 from view 1 passes but 3 does not.
            if (TryGetInsertionList(fromIndex, false, out var list, out var listIndex, out fromMap))
                return list.Count - listIndex >= count;

            // A range that starts with source items but reaches a pending item mixes the two and
            // is refused.
            if (Enumerable.Range(fromIndex, count).Any(i => TryGetInsertionList(i, false, out _, out _, out _)))
                return false;

            // Shifted back by count, as CanMove shifts by one.
            if (TryGetInsertionList(toIndex, false, out _, out _, out toMap))
                toMap -= count;

            if (fromMap == toMap)
                return true;

            return base.CanMoveRange(fromMap, count, toMap);
        }

        /// <summary>
        /// isRange picks base.MoveAsync or base.MoveRangeAsync when the source itself has to
        /// change.
        /// </summary>
        public override Task MoveAsync(int fromIndex, int toIndex, CancellationToken cancellationToken) => MoveRangeAsyncInternal(false, fromIndex, 1, toIndex, cancellationToken);

        public override Task MoveRangeAsync(int fromIndex, int count, int toIndex, CancellationToken cancellationToken = default) => MoveRangeAsyncInternal(true, fromIndex, count, toIndex, cancellationToken);

        /// <summary>
        /// Pending items are moved only inside the map. Source items are moved in the base, with
        /// the map rebuilt in a copy whose keys are shifted around the moved block and which
        /// replaces _insertions after the source move. Both paths raise one Move notification with
        /// view indexes.
        /// </summary>
        private async Task MoveRangeAsyncInternal(bool isRange, int fromIndex, int count, int toIndex, CancellationToken cancellationToken = default)
        {
            int fromMap, toSourceIndex;
            List<T> list;

            if (TryGetInsertionList(fromIndex, false, out list, out var listIndex, out fromMap))
            {
                // Taken before removal so the same instances can be reinserted at the target.
                var oldItems = list.Skip(listIndex).Take(count).ToList();
                if (oldItems == null)
                    throw new Exception("Unexpected null item found in MoveRangeAsync method of C1InsertionsDataCollection.");

                // Check for a whether an item is being removed from an insertion list AND from the end of the source collection. EX:
                // 0
                // Added 1
                // Added 2
                // Added 3
                // 2, Removed 2 and 3
                //
                // Without this check you would end up with:
                // 0
                // 1
                // 0
                // 1
                // ...until Out of Memory exception
                if (list.Count < listIndex + count)
                    throw new Exception("Moving local and source items together is not supported.");

                list.RemoveRange(listIndex, count);
                if (list.Count == 0)
                    _insertions!.Remove(fromMap);

                // toIndex is applied to the view after the items were removed, using the adding
                // rules, so a target just past a list's end appends to that list.
                AddItemsToInsertionList(toIndex, oldItems);
                var deferral = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move, oldItems, toIndex, fromIndex, cancellationToken);
                OnCollectionChanged(this, deferral.EventArgs!);
                await deferral.WaitDeferralsAsync();
            }
            else
            {
                // Check for a whether a source item is being removed from an insertion list AND from the source collection. EX:
                // 0
                // Added 1
                // Added 2
                // Added 3
                // Move source 2 to after 3
                //
                // Without this check you would end up with:
                // 0
                // 3
                // 1
                // 2
                // 3
                // 1
                // 2
                // ...until Out of Memory exception
                if (Enumerable.Range(fromIndex, count).Any(i => TryGetInsertionList(i, false, out _, out _, out _)))
                    throw new Exception("Moving local and source items together is not supported.");

                // Read before the source moves; these are the moved source items at their old
                // source indexes.
                var oldItems = Source.Skip(fromMap).Take(count).ToList();
                // Works on a copy so _insertions keeps describing the current source until the
                // base move has finished.
                var insertions = CopyInsertions();

                // First treats the block as removed: keys behind it drop by count and merge onto
                // any list already at the lower key. Example: moving source 0 with count 1 turns
                // key 3 into key 2.
                foreach (var insertion in insertions!.Where(i => i.Key >= fromMap + count).ToList())
                {
                    insertions.Remove(insertion.Key);
                    GetOrCreateInsertionList(insertions, insertion.Key - count).AddRange(insertion.Value);
                }

                // Resolves toIndex against the shifted copy; addItemsAfterMove is true when the
                // target lands inside a list after its first item, so that list has to be split
                // around the moved block.
                var addItemsAfterMove = TryGetInsertionList(insertions, toIndex, false, out list, out listIndex, out toSourceIndex) && listIndex > 0;
                var movingItemsToAfter = toSourceIndex;
                // Reopens a gap for the block: keys above the target shift up by count, highest
                // first, and prepend to any list already at the new key.
                foreach (var insertion in insertions.Where(i => i.Key > toSourceIndex).Reverse().ToList())
                {
                    insertions.Remove(insertion.Key);
                    GetOrCreateInsertionList(insertions, insertion.Key + count).InsertRange(0, insertion.Value);
                }

                if (addItemsAfterMove)
                {
                    // The split keeps the first listIndex items before the block at the target key
                    // and puts the rest after it at key target + count. Example: a list X, Y, Z
                    // hit at slot 1 keeps X and places Y, Z before the source item that follows
                    // the block.
                    insertions.Remove(movingItemsToAfter);
                    GetOrCreateInsertionList(insertions, movingItemsToAfter).AddRange(Enumerable.Range(0, listIndex).Select(index => list![index]));
                    GetOrCreateInsertionList(insertions, movingItemsToAfter + count).InsertRange(0, Enumerable.Range(listIndex, list.Count - listIndex).Select(index => list![index]).ToList());
                }

                // Skipped when the block keeps its source position. The copy already holds the
                // keys for the moved source, which is why the base move runs inside
                // SuppressSourceNotifications before the copy replaces _insertions.
                if (fromMap != toSourceIndex)
                {
                    using (SuppressSourceNotifications())
                    {
                        if (isRange)
                            await base.MoveRangeAsync(fromMap, count, toSourceIndex, cancellationToken);
                        else
                            await base.MoveAsync(fromMap, toSourceIndex, cancellationToken);
                    }
                }

                _insertions = insertions;
                var deferral = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move, oldItems, toIndex, fromIndex, cancellationToken);
                OnCollectionChanged(this, deferral.EventArgs!);
                await deferral.WaitDeferralsAsync();
            }
        }

        /// <summary>
        /// Copies each list as well as the map, so edits to the copy's lists leave the live lists
        /// untouched.
        /// </summary>
        private SortedDictionary<int, List<T>> CopyInsertions()
        {
            var insertions = new SortedDictionary<int, List<T>>();
            foreach (var kvp in _insertions!)
            {
                insertions[kvp.Key] = kvp.Value.ToList();
            }

            return insertions;
        }

        // :::::::::::: Save Submission Logic :::::::::::::::

        public bool HasChanges => _insertions!.Count > 0;

        /// <summary>
        /// Writes each pending list into the source in ascending key order, as a range if the base
        /// allows it and item by item otherwise. Returns true if any item landed at an index other
        /// than the one requested.
        /// </summary>
        public async Task<bool> CommitChangesAsync(CancellationToken cancellationToken = default)
        {
            var insertedIndexesChange = false;
            await _commitSemaphore.WaitAsync(cancellationToken);
            try
            {
                // Counts items already committed in this call, since each pushes later source
                // positions up. Example: with key 1 holding X, Y and key 3 holding Z, X, Y go to
                // source 1 and Z then goes to 3 + 2 = 5.
                var offset = 0;
                // Iterates a snapshot because committed keys are removed from the map inside the
                // loop.
                foreach (var insertion in _insertions!.ToArray())
                {
                    if (base.CanInsertRange(insertion.Key + offset, insertion.Value))
                    {
                        using (var context = SuppressSourceNotifications())
                        {
                            int insertIndex = insertion.Key + offset;
                            // The base may place the items at another index than requested; any
                            // difference is reported through the return value.
                            int index = await base.InsertRangeAsync(insertIndex, insertion.Value, cancellationToken);
                            insertedIndexesChange |= (insertIndex != index);
                            offset += insertion.Value.Count;
                            _insertions.Remove(insertion.Key);

                            // When the position changed, the captured source notifications are
                            // replaced by one Move from the requested to the actual index, sent
                            // with the first captured sender. Otherwise the captured Add is
                            // dropped, because the items were already shown as pending, and the
                            // other captured notifications are raised.
                            if (insertIndex != index)
                                await context.RaiseNotificationsAsync(new Tuple<object, NotifyCollectionChangedEventArgs>[] { new Tuple<object, NotifyCollectionChangedEventArgs>(context.Notifications.Select(n => n.Item1).First(), new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, insertion.Value, index, insertIndex)) }, cancellationToken);
                            else
                                await context.RaiseNotificationsAsync(context.Notifications.Where(n => (NotifyCollectionChangedAction)n.Item2.Action != NotifyCollectionChangedAction.Add), cancellationToken);
                        }

                        continue;
                    }

                    // Used when the base refuses the whole range: each item is inserted on its own
                    // at the next position.
                    foreach (var item in insertion.Value)
                    {
                        int uncommittedIndex = insertion.Key + offset;
                        using var context = SuppressSourceNotifications();
                        var committedIndex = await base.InsertAsync(uncommittedIndex, item, cancellationToken);
                        insertedIndexesChange |= (uncommittedIndex != committedIndex);
                        offset++;
                        // The key is removed with the first item; later removals of the same key
                        // find nothing.
                        _insertions.Remove(insertion.Key);
                        if (uncommittedIndex != committedIndex)
                        {
                            var sender = context.Notifications.Select(n => n.Item1).FirstOrDefault() ?? this;
                            // A negative committed index gives no position to move to, so a Reset
                            // is raised instead of a Move.
                            if (committedIndex < 0)
                                await context.RaiseNotificationsAsync(new Tuple<object, NotifyCollectionChangedEventArgs>[] { new Tuple<object, NotifyCollectionChangedEventArgs>(sender, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset)) }, cancellationToken);
                            else
                                await context.RaiseNotificationsAsync(new Tuple<object, NotifyCollectionChangedEventArgs>[] { new Tuple<object, NotifyCollectionChangedEventArgs>(sender, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, item, committedIndex, uncommittedIndex)) }, cancellationToken);
                        }
                        else
                            await context.RaiseNotificationsAsync(context.Notifications.Where(n => (NotifyCollectionChangedAction)n.Item2.Action != NotifyCollectionChangedAction.Add), cancellationToken);
                    }
                }
            }
            finally
            {
                // Released in finally so a failing insert does not block later commits.
                _commitSemaphore.Release();
            }
            return insertedIndexesChange;
        }

        public async Task UndoChangesAsync(CancellationToken cancellationToken = default)
        {
            // Lists are removed in ascending key order, so when each one goes every earlier list
            // is already gone and its key equals its current view index. Example: with key 1
            // holding X, Y and key 3 holding Z, X, Y are removed at view 1, then Z at view 3.
            foreach (var insertion in _insertions!.ToArray())
            {
                _insertions.Remove(insertion.Key);
                var deferral = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, insertion.Value, insertion.Key, cancellationToken);
                OnCollectionChanged(this, deferral.EventArgs!);
                await deferral.WaitDeferralsAsync();
            }
        }

        /// <summary>
        /// Keys are shifted so each pending list keeps the same source neighbours, and the event is
        /// re-raised with view indexes. The incoming deferral is completed only after the re-raised
        /// event's deferrals have been awaited, in finally so it completes even on failure.
        /// </summary>
        protected override async void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // With nothing pending, view and source indexes coincide and the event passes through
            // unchanged.
            if (_insertions!.Count == 0)
            {
                base.OnSourceCollectionChanged(sender, e);
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        var deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                        try
                        {
                            // Computed before keys move, so it counts a list at key
                            // NewStartingIndex and the new items appear after that list.
                            var index = GetIndexFromSourceIndex(e.NewStartingIndex);

                            // Keys above the insertion point shift up by the new item count,
                            // highest first, so a moved key never overwrites one not yet moved. A
                            // key equal to NewStartingIndex stays, keeping its items ahead of the
                            // new ones.
                            foreach (var insertion in _insertions.Reverse().ToArray())
                            {
                                if (insertion.Key <= e.NewStartingIndex)
                                    break;

                                _insertions.Remove(insertion.Key);
                                _insertions[insertion.Key + e.NewItems.Count] = insertion.Value;
                            }

                            var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, e.NewItems, index, deferral.CancellationToken);
                            OnCollectionChanged(sender, args.EventArgs!);
                            await args.WaitDeferralsAsync();
                        }
                        finally
                        {
                            deferral.Complete();
                        }

                        break;
                    }

                case NotifyCollectionChangedAction.Remove:
                    {
                        var deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                        try
                        {
                            // Removes in chunks that end where the next pending list starts,
                            // raising one Remove per chunk so each covers a contiguous view range.
                            // Example: source A, B, C, D with key 2 holding X shows A, B, X, C, D;
                            // removing source 1 and 2 removes B at view 1 (key 2 becomes 1), then
                            // C at view 2.
                            int remainingCount = e.OldItems.Count;
                            int removeOffset = 0;
                            do
                            {
                                var index = GetIndexFromSourceIndex(e.OldStartingIndex);

                                int removeCount = 0;
                                var unremovedCount = e.OldItems.Count - removeOffset;
                                // OldStartingIndex stays fixed because each finished chunk's
                                // source items have closed up; with no later key the null result
                                // leaves the chunk unbounded.
                                var nextInsertionKey = _insertions!.Select(i => (int?)i.Key).FirstOrDefault(i => i > e.OldStartingIndex);
                                removeCount = Math.Min(unremovedCount, (nextInsertionKey - e.OldStartingIndex) ?? int.MaxValue);

                                // Keys past the chunk drop by its size and merge onto any list
                                // already there, next to the source item that now follows.
                                foreach (var insertion in _insertions.Where(i => i.Key >= e.OldStartingIndex + removeCount).ToArray())
                                {
                                    _insertions.Remove(insertion.Key);
                                    GetOrCreateInsertionList(_insertions, insertion.Key - removeCount).AddRange(insertion.Value);
                                }

                                var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, new C1DelegateList<object>(removeCount, i => e.OldItems[i + removeOffset]), index, deferral.CancellationToken);
                                OnCollectionChanged(sender, args.EventArgs!);
                                await args.WaitDeferralsAsync();

                                remainingCount -= removeCount;
                                removeOffset += removeCount;
                            } while (remainingCount > 0);
                        }
                        finally
                        {
                            deferral.Complete();
                        }

                        break;
                    }

                case NotifyCollectionChangedAction.Replace:
                    {
                        var deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                        try
                        {
                            var index = GetIndexFromSourceIndex(e.OldStartingIndex);
                            // Lists sitting strictly between replaced source items are counted
                            // into both the old and new item sets, so the notification covers one
                            // contiguous view range.
                            var replacedInsertions = _insertions!.Where(ins => ins.Key > e.OldStartingIndex && ins.Key < e.OldStartingIndex + e.OldItems.Count).ToArray();
                            var oldCount = e.OldItems!.Count + replacedInsertions.Sum(ins => ins.Value.Count);
                            var newCount = e.NewItems.Count + replacedInsertions.Sum(ins => ins.Value.Count);

                            var countChange = e.NewItems.Count - e.OldItems.Count;
                            // Only computed when the item count changes; these keys at or after
                            // the old range's end shift by countChange.
                            var insertionsAfterChange = countChange == 0 ? new KeyValuePair<int, List<T>>[0] : _insertions!.Where(ins => ins.Key > e.OldStartingIndex && ins.Key >= e.OldStartingIndex + e.OldItems.Count).ToArray();

                            // When shrinking, interior lists beyond the end of the new range are
                            // moved to that end and appended to any list already there.
                            if (countChange < 0)
                            {
                                foreach (var insertion in replacedInsertions)
                                {
                                    if (insertion.Key > e.NewStartingIndex + e.NewItems.Count)
                                    {
                                        _insertions.Remove(insertion.Key);
                                        if (insertion.Key > e.OldStartingIndex + e.OldItems!.Count)
                                            GetOrCreateInsertionList(_insertions, insertion.Key + countChange).AddRange(insertion.Value);
                                        else
                                            GetOrCreateInsertionList(_insertions, e.NewStartingIndex + e.NewItems.Count).AddRange(insertion.Value);
                                    }
                                }
                            }

                            if (countChange != 0)
                            {
                                // Growing moves the highest keys first and shrinking the lowest
                                // first, so a key never merges into another key still waiting to
                                // be moved.
                                foreach (var insertion in countChange > 0 ? Enumerable.Reverse(insertionsAfterChange) : insertionsAfterChange)
                                {
                                    _insertions.Remove(insertion.Key);
                                    GetOrCreateInsertionList(_insertions, insertion.Key + countChange).AddRange(insertion.Value);
                                }
                            }

                            // Both item lists are resolved lazily: new items through the updated
                            // map by view position, old items through the snapshot of interior
                            // lists by old source position, with e.NewItems and e.OldItems
                            // covering source positions.
                            var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace,
                                newItems: new C1DelegateList<object>(newCount, i =>
                                    {
                                        if (TryGetInsertionList(index + i, false, out var list, out var listOffset, out var startingOffset))
                                        {
                                            var item = list[listOffset];
                                            if (item != null)
                                                return item;
                                        }

                                        // startingOffset is the source index, so subtracting
                                        // NewStartingIndex gives the position within e.NewItems.
                                        return e.NewItems[startingOffset - e.NewStartingIndex];
                                    }),
                                oldItems: new C1DelegateList<object>(oldCount, i =>
                                    {
                                        if (TryGetInsertionList(replacedInsertions, e.OldStartingIndex + i, false, out var list, out var listOffset, out var startingOffset))
                                        {
                                            var item = list[listOffset];
                                            if (item != null)
                                                return item;
                                        }

                                        return e.OldItems![startingOffset - e.OldStartingIndex]!;
                                    }),
                                startingIndex: index, cancellationToken: deferral.CancellationToken
                            );
                            OnCollectionChanged(sender, args.EventArgs!);
                            await args.WaitDeferralsAsync();
                        }
                        finally
                        {
                            deferral.Complete();
                        }

                        break;
                    }

                case NotifyCollectionChangedAction.Move:
                    {
                        var deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                        try
                        {
                            // Both view indexes are computed against the keys before they shift.
                            var index = GetIndexFromSourceIndex(e.NewStartingIndex);
                            var oldIndex = GetIndexFromSourceIndex(e.OldStartingIndex);
                            // Keys between the block's old and new places shift by its size
                            // against the move direction. Example: source A, B, C, D with key 2
                            // holding X shows A, B, X, C, D; moving source 0 to 2 gives
                            // displacedFrom 1, displacedTo 2, displacedBy -1, so X moves to key 1
                            // and the view becomes B, X, C, A, D.
                            var displacedFrom = Math.Min(e.OldStartingIndex + e.OldItems.Count, e.NewStartingIndex);
                            var displacedTo = Math.Max(e.NewStartingIndex, e.OldStartingIndex);
                            var displacedBy = e.OldItems.Count * -Math.Sign(e.NewStartingIndex - e.OldStartingIndex);

                            // The two directions differ in iteration order and in whether moved
                            // items go before or after those already at the target key.
                            if (displacedBy > 0)
                            {
                                foreach (var insertion in _insertions.Where(i => i.Key >= displacedFrom && i.Key <= displacedTo).Reverse().ToList())
                                {
                                    _insertions.Remove(insertion.Key);
                                    GetOrCreateInsertionList(_insertions, insertion.Key + displacedBy).InsertRange(0, insertion.Value);
                                }
                            }
                            else
                            {
                                foreach (var insertion in _insertions.Where(i => i.Key >= displacedFrom && i.Key <= displacedTo).ToList())
                                {
                                    _insertions.Remove(insertion.Key);
                                    GetOrCreateInsertionList(_insertions, insertion.Key + displacedBy).AddRange(insertion.Value);
                                }
                            }

                            var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move, e.NewItems, index, oldIndex, deferral.CancellationToken);
                            OnCollectionChanged(sender, args.EventArgs!);
                            await args.WaitDeferralsAsync();
                        }
                        finally
                        {
                            deferral.Complete();
                        }

                        break;
                    }

                case NotifyCollectionChangedAction.Reset:
                    {
                        // Source positions are no longer known, so every pending item is gathered
                        // in key order into one list at key 0, at the top of the view, and the
                        // reset is forwarded unchanged.
                        var insertedItems = _insertions!.SelectMany(i => i.Value).ToList();
                        _insertions.Clear();

                        if (insertedItems.Any())
                            _insertions.Add(0, insertedItems);

                        base.OnCollectionChanged(sender, e);
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns the existing list for the key, so callers moving a list onto an occupied key
        /// merge into it.
        /// </summary>
        private static List<T> GetOrCreateInsertionList(SortedDictionary<int, List<T>> insertions, int index)
        {
            if (!insertions.TryGetValue(index, out var insertionIndex))
            {
                insertionIndex = new List<T>();
                insertions.Add(index, insertionIndex);
            }

            return insertionIndex;
        }

        /// <summary>
        /// Adds every list whose key is at or below sourceIndex, since such a list sits before that
        /// source item. Example: key 1 holding X, Y maps source 1 to view 3.
        /// </summary>
        private int GetIndexFromSourceIndex(int sourceIndex)
        {
            int index = sourceIndex;
            foreach (var insertion in _insertions!)
            {
                if (insertion.Key > sourceIndex)
                    break;

                index += insertion.Value.Count;
            }

            return index;
        }
        /// <summary>
        /// Stops at an equal key, unlike GetIndexFromSourceIndex, so it gives the view index of a
        /// list's own first item: key 1 holding X, Y gives view 1.
        /// </summary>
        private int GetIndexFromInsertionKey(int sourceIndex)
        {
            int index = sourceIndex;
            foreach (var insertion in _insertions!)
            {
                if (insertion.Key >= sourceIndex)
                    break;

                index += insertion.Value.Count;
            }

            return index;
        }


        /// <summary>
        /// Turns view bounds into source bounds; a bound inside a pending list becomes that list's
        /// key, the first source item after it.
        /// </summary>
        public override Task LoadAsync(int? fromIndex = null, int? toIndex = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (fromIndex.HasValue)
            {
                TryGetInsertionList(fromIndex.Value, false, out _, out _, out var offset);
                fromIndex = offset;
            }

            if (toIndex.HasValue)
            {
                TryGetInsertionList(toIndex.Value, false, out _, out _, out var offset);
                toIndex = offset;
            }

            return base.LoadAsync(fromIndex, toIndex, cancellationToken);
        }

        public override IEnumerable<ILoadedItem<T>> GetLoadedItems(int? fromIndex = null, int? toIndex = null)
        {
            // Yields pending items first at their view indexes, then the base's loaded items
            // remapped to view indexes, so results are not ordered by index. A list is included
            // when its range reaches fromIndex, and its items are then checked only against
            // toIndex, which defaults to the last view index.
            foreach (var insertion in _insertions!)
            {
                var index = GetIndexFromInsertionKey(insertion.Key);
                if (index + insertion.Value.Count >= fromIndex.GetValueOrDefault())
                {
                    for (int i = 0; i < insertion.Value.Count; i++)
                    {
                        if ((index + i) <= toIndex.GetValueOrDefault(Count - 1))
                            yield return new LoadedItem<T>(index + i, insertion.Value[i]);
                    }
                }
            }

            // Bounds are translated to source indexes as in LoadAsync.
            if (fromIndex.HasValue)
            {
                TryGetInsertionList(fromIndex.Value, false, out _, out _, out var offset);
                fromIndex = offset;
            }
            if (toIndex.HasValue)
            {
                TryGetInsertionList(toIndex.Value, false, out _, out _, out var offset);
                toIndex = offset;
            }

            foreach (var item in base.GetLoadedItems(fromIndex, toIndex))
            {
                var index = GetIndexFromSourceIndex(item.Index);
                yield return new LoadedItem<T>(index, item.Item);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Drops the reference to the map and its pending lists before the base disposes.
                _insertions = null!;
            }

            base.Dispose(disposing);
        }
    }
}
