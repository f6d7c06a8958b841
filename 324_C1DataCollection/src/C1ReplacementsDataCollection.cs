/*
 * Keeps replacement items for given positions of a wrapped source in memory, and shows them in
 * place of the source items until they are written through. Reads through the indexer, IndexOf and
 * GetLoadedItems check the sorted replacement map first and fall back to the base collection.
 * Change notifications from the source are intercepted so stored positions shift with inserts,
 * removals, replaces and moves. They are then raised again carrying the items this view showed.
 * CommitChangesAsync writes each pending item through the base replace while source notifications
 * are suppressed, and UndoChangesAsync drops the replacements and raises replaces back to the
 * source values.
 */
using C1.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    /// <summary>
    /// Wraps a collection and supports replacing items. Replaced items are only committed when <see cref="CommitChangesAsync"/> is called.
    /// </summary>
    /// <remarks>
    /// Implements <see cref="INotifyCollectionChanged"/> which is kept in sync with the original collection.
    /// </remarks>
    internal class C1ReplacementsDataCollection<T> : C1WrapDataCollection<T> where T : class
    {
        /// <summary>
        /// Maps a view index to the item shown there instead of the source item. Being sorted, it
        /// enumerates in ascending key order, which GetLoadedItems relies on for its early break
        /// and the shifting code relies on to avoid key collisions.
        /// </summary>
        private SortedDictionary<int, T> _replacements = new SortedDictionary<int, T>();
        /// <summary>
        /// Starts with one slot, so only one CommitChangesAsync runs at a time; a second call waits
        /// until the first releases it.
        /// </summary>
        private SemaphoreSlim _commitSemaphore = new SemaphoreSlim(1);

        public C1ReplacementsDataCollection(IEnumerable source)
            : base(source)
        {
        }

        public override T this[int index]
        {
            get
            {                
                // A pending replacement hides the source item at the same index.
                if (_replacements.TryGetValue(index, out var item))
                {
                    return item;
                }
                else
                {
                    return base[index];
                }
            }
        }

        /// <summary>
        /// Replacement values are matched by reference, so an equal but distinct object is not
        /// found among them. An index that holds a replacement never reports the source item that
        /// sits underneath it.
        /// </summary>
        public override int IndexOf(T item)
        {
            foreach (var kv in _replacements)
            {
                if (ReferenceEquals(kv.Value, item))
                {
                    return kv.Key;
                }
            }

            // Example: with a replacement at key 4, an item whose source index is 4 yields -1,
            // because the view no longer shows it there.
            int index = base.IndexOf(item);
            // there is a replacement with this value, so we consider that its index has no original value
            if (_replacements.ContainsKey(index))
            {
                return -1;
            }
            else
            {
                return index;
            }
        }

        /// <summary>
        /// Every index is accepted here, since the replacement is only recorded and not passed to
        /// the source.
        /// </summary>
        public override bool CanReplace(int index, T item)
        {
            return true;
        }

        public override async Task<int> ReplaceAsync(int index, T item, CancellationToken cancellationToken)
        {
            // The old item reported is what the view showed before this call: the previous
            // replacement if there was one, otherwise the source item.
            var oldItem = _replacements.TryGetValue(index, out var rep) ? rep : Source[index];

            // Only the map changes; the source keeps its item until CommitChangesAsync.
            _replacements[index] = item;

            var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace, item, oldItem, index, cancellationToken);
            OnCollectionChanged(this, args.EventArgs);
            // Returns only after listeners that took deferrals have finished handling the replace.
            await args.WaitDeferralsAsync();

            return index;
        }

        /// <summary>
        /// A null fromIndex counts as 0 and a null toIndex as Count - 1. Replacements in range are
        /// yielded first, then the base's loaded items whose index is not replaced, so the results
        /// are not in one overall index order.
        /// </summary>
        public override IEnumerable<ILoadedItem<T>> GetLoadedItems(int? fromIndex = null, int? toIndex = null)
        {            
            foreach (var kv in _replacements)
            {
                if (kv.Key >= fromIndex.GetValueOrDefault())
                {
                    if (kv.Key > (toIndex ?? Count - 1))
                    {
                        // Keys come in ascending order, so the first key past the range ends the
                        // scan. Example: with keys {2, 5, 9} and range 3..6, only 5 is yielded and
                        // the loop stops at 9.
                        break;
                    }

                    yield return new LoadedItem<T>(kv.Key, kv.Value);
                }
            }            

            foreach (var item in base.GetLoadedItems(fromIndex, toIndex))
            {
                if (!_replacements.TryGetValue(item.Index, out var _))
                {
                    yield return item;
                }
            }
        }

        protected override async void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // With no replacements, no positions need shifting and no items need substituting, so
            // the base handling is enough.
            if (_replacements.Count == 0)
            {
                base.OnSourceCollectionChanged(sender, e);
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        // The deferral holds the source's notification open until this handler
                        // finishes. The finally block completes it even if raising or waiting
                        // throws.
                        var deferral = e.GetDeferral();

                        try
                        {
                            // Keys are moved from highest to lowest so a shifted key never lands
                            // on one not yet moved. Example: inserting 2 items at index 3 moves
                            // key 8 to 10, then key 3 to 5.
                            foreach (var kv in _replacements.Where(r => r.Key >= e.NewStartingIndex).OrderByDescending(r => r.Key).ToList())
                            {
                                _replacements.Remove(kv.Key);
                                _replacements.Add(kv.Key + e.NewItems.Count, kv.Value);
                            }

                            var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, e.NewItems, e.NewStartingIndex, deferral.CancellationToken);
                            OnCollectionChanged(this, args.EventArgs);
                            await args.WaitDeferralsAsync();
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
                            // Keys inside the removed range are dropped and later keys move down
                            // by the removed count. Example: removing 2 items at index 3 drops
                            // keys 3 and 4 and moves key 7 to 5; ascending order keeps the lower
                            // keys free.
                            var replacements = _replacements.Where(r => r.Key >= e.OldStartingIndex).ToList();
                            foreach (var kv in replacements)
                            {
                                _replacements.Remove(kv.Key);
                                if (kv.Key >= e.OldStartingIndex + e.OldItems.Count)
                                {
                                    _replacements.Add(kv.Key - e.OldItems.Count, kv.Value);
                                }
                            }

                            // Each removed item is reported as the replacement that stood at that
                            // position, or the source's old item if there was none, so listeners
                            // see what the view showed.
                            var args = NotifyCollectionChangedAsyncEventArgs.Create(
                                NotifyCollectionChangedAction.Remove,
                                new C1DelegateList<object>(e.OldItems.Count, i => replacements.Where(r => r.Key == e.OldStartingIndex + i).Select(r => r.Value).FirstOrDefault() ?? e.OldItems[i]),
                                e.OldStartingIndex,
                                deferral.CancellationToken);
                            OnCollectionChanged(this, args.EventArgs);
                            await args.WaitDeferralsAsync();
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
                            // A positive offset means the source range shrank. Example: 2 old
                            // items replaced by 3 new ones at index 4 gives -1, so key 6 moves to
                            // 7.
                            var offset = e.OldItems.Count - e.NewItems.Count;
                            // Pending swaps inside the replaced source range are removed, so the
                            // source's new items show at those positions. Later swaps are shifted.
                            var replacements = _replacements.Where(r => r.Key >= e.OldStartingIndex).ToList();
                            // When keys move up (offset below zero) they are processed from
                            // highest to lowest, so an added key never collides with one still
                            // waiting to move.
                            var orderedReplacements = offset < 0 ? Enumerable.Reverse(replacements) : replacements;

                            foreach (var replacement in orderedReplacements)
                            {
                                _replacements.Remove(replacement.Key);
                                if (replacement.Key >= e.OldStartingIndex + e.OldItems.Count)
                                {
                                    _replacements.Add(replacement.Key - offset, replacement.Value);
                                }
                            }

                            var args = NotifyCollectionChangedAsyncEventArgs.Create(
                                NotifyCollectionChangedAction.Replace,
                                e.NewItems,
                                new C1DelegateList<object>(e.OldItems.Count, i => replacements.Where(r => r.Key == e.OldStartingIndex + i).Select(r => r.Value).FirstOrDefault() ?? e.OldItems[i]),
                                e.OldStartingIndex,
                                deferral.CancellationToken);
                            OnCollectionChanged(this, args.EventArgs);
                            await args.WaitDeferralsAsync();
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
                            // The offset moves keys between the two ranges opposite to the moved
                            // block. Example: moving 2 items from index 1 to 4 gives offset -2,
                            // from 1 and to 6.
                            var offset = Math.Sign(e.NewStartingIndex - e.OldStartingIndex) * -e.OldItems.Count;                            
                            var from = Math.Min(e.NewStartingIndex, e.OldStartingIndex);
                            var to = Math.Max(e.NewStartingIndex + e.NewItems.Count, e.OldStartingIndex + e.NewItems.Count);

                            // All affected keys are removed first and re-added afterwards, so a
                            // new key cannot collide with an old one that is still present.
                            var replacements = _replacements.Where(r => r.Key >= from && r.Key < to).ToList();

                            foreach (var replacement in replacements)
                            {
                                _replacements.Remove(replacement.Key);
                            }

                            foreach (var rep in replacements)
                            {
                                // Keys inside the moved block follow it to the new position; the
                                // others shift by the offset. In the example, keys 1 and 2 become
                                // 4 and 5, and keys 3 to 5 become 1 to 3.
                                if (rep.Key >= e.OldStartingIndex && rep.Key < e.OldStartingIndex + e.OldItems.Count)
                                {
                                    _replacements.Add(e.NewStartingIndex + (rep.Key - e.OldStartingIndex), rep.Value);
                                }
                                else
                                {
                                    _replacements.Add(rep.Key + offset, rep.Value);
                                }
                            }

                            var args = NotifyCollectionChangedAsyncEventArgs.Create(
                                NotifyCollectionChangedAction.Move,
                                new C1DelegateList<object>(e.OldItems.Count, i => replacements.Where(r => r.Key == e.OldStartingIndex + i).Select(r => r.Value).FirstOrDefault() ?? e.OldItems[i]),
                                e.NewStartingIndex,
                                e.OldStartingIndex,
                                deferral.CancellationToken);
                            OnCollectionChanged(this, args.EventArgs);
                            await args.WaitDeferralsAsync();
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // A reset is passed on unchanged and the replacement map is not touched here.
                    base.OnSourceCollectionChanged(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="C1ReplacementsDataCollection{T}"/> has replacements that can be committed.
        /// </summary>
        /// <remarks>This value is updated when replaced items are committed <see cref="CommitChangesAsync(CancellationToken)"/> and discarded <see cref="UndoChangesAsync(CancellationToken)"/>.</remarks>
        public bool HasChanges => _replacements.Count > 0;

        /// <summary>
        /// Commits the changes by replacing the replaced items.
        /// </summary>
        /// <returns><c>true</c> when the indexes of replaced items may have changed; otherwise, <c>false</c>. When the index of a committed item changes, a move (or a reset when the item is no longer found) is raised, which lets a listening C1CollectionView update the indexes of the affected items.</returns>
        /// <remarks>Notifications of the source collection are suppressed while each change is applied.</remarks>
        public async Task<bool> CommitChangesAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // Waits before the try block, so a cancelled wait never releases a slot it did not
            // take.
            await _commitSemaphore.WaitAsync(cancellationToken);

            try
            {
                var indexesChangeOnCommit = false;

                // A snapshot is iterated because entries are removed during the loop. Entries
                // holding null are skipped and stay in the map.
                foreach (var replacement in _replacements.ToArray())
                {
                    if (replacement.Value != null)
                    {
                        // Source notifications raised by the base replace are collected in the
                        // context instead of reaching listeners directly.
                        using (var context = SuppressSourceNotifications())
                        {
                            // The base returns the index where the item ended up. A different
                            // index, or a negative one, means the committed item moved or could no
                            // longer be found.
                            var rep = await base.ReplaceAsync(replacement.Key, replacement.Value, cancellationToken);
                            indexesChangeOnCommit |= replacement.Key != rep;

                            _replacements.Remove(replacement.Key);
                            if (replacement.Key != rep)
                            {
                                // Notifications are raised with the sender of the first collected
                                // notification, or this collection if none was collected.
                                var source = context.Notifications.Select(n => n.Item1).FirstOrDefault() ?? this;
                                if (rep < 0)
                                {
                                    // A negative index gives no position to move to, so listeners
                                    // get a reset.
                                    await context.RaiseNotificationsAsync(new[]
                                    {
                                        Tuple.Create(source, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset))
                                    }, cancellationToken);
                                }
                                else
                                {
                                    // Listeners are told that the item moved from its replaced
                                    // index to the index the base reported.
                                    await context.RaiseNotificationsAsync(new[]
                                    {
                                        Tuple.Create(source, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, replacement.Value, rep, replacement.Key))
                                    }, cancellationToken);
                                }
                            }
                            else
                            {
                                // Collected replace notifications are dropped because listeners
                                // already saw the replacement when ReplaceAsync ran; any other
                                // collected changes are passed on.
                                await context.RaiseNotificationsAsync(context.Notifications.Where(n => n.Item2.Action != NotifyCollectionChangedAction.Replace), cancellationToken);
                            }
                        }
                    }
                }

                return indexesChangeOnCommit;
            }
            finally
            {
                _commitSemaphore.Release();
            }
        }

        /// <summary>
        /// Resets all replaced items to their original value.
        /// </summary>
        public async Task UndoChangesAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // Unlike CommitChangesAsync, this does not take the commit semaphore. Each replacement
            // is undone and announced one at a time, and the loop waits for deferrals before
            // moving on.
            foreach (var rep in _replacements.ToArray())
            {
                // The source item is read before the entry is removed, so the replace notification
                // carries the shown replacement as old and the source item as new.
                var orig = Source[rep.Key];

                _replacements.Remove(rep.Key);

                var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace, rep.Value, orig, rep.Key, cancellationToken);
                OnCollectionChanged(this, args.EventArgs);
                await args.WaitDeferralsAsync();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dropping the map releases the references held to the replacement items.
                _replacements = null;
            }

            base.Dispose(disposing);
        }
    }
}
