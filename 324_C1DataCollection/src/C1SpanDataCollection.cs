/*
 * Exposes a window of a wrapped source's items that starts at Start and holds at most Length
 * items, or runs to the source's end when Length is null. Reads and edits shift indexes by Start
 * through ToSourceIndex and FromSourceIndex, and reject indexes outside the window before they
 * reach the base wrapper. Source change events are rewritten into window coordinates: items
 * entering or leaving the window become Add, Remove or Replace events, and changes that move the
 * whole window become Reset. Slice can be called at any time and raises Reset.
 */
using C1.Core;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    /// <summary>
    /// Represents a portion of the items in another source.
    /// Works as a wrapper of the source that clips a slice of the source's items.
    /// </summary>
    public class C1SpanDataCollection<T> : C1WrapDataCollection<T> where T : class
    {
        /// <summary>
        /// Until Slice is called, Start is 0 and Length is null, so the window covers the whole
        /// source.
        /// </summary>
        public C1SpanDataCollection(IEnumerable source) : base(source)
        { }

        /// <summary>
        /// Gets the starting index of the slice.
        /// </summary>
        public int Start { get; private set; }

        /// <summary>
        /// Gets the length of the slice.
        /// </summary>
        public int? Length { get; private set; }

        /// <summary>
        /// Takes the items from the slice from the index <paramref name="start"/>, with the length at least of <paramref name="length"/>.
        /// </summary>
        /// <param name="start">The first index of the slice from the source's items.</param>
        /// <param name="length">The length of the slice.
        /// The slice of the specified length is guaranteed until the source is changed.
        /// A negative value specifies that all items from the index specified by the <see cref="Start"/> parameter to the end of the source should be taken.
        /// </param>
        public void Slice(int start, int? length = null)
        {
            // Null and negative lengths both store null, which means the window runs to the end of
            // the source; for example Slice(5, -1) on 12 items exposes source items 5 to 11.
            Start = start;
            Length = length >= 0 ? length : null;

            // A Reset is raised instead of finer events because changing Start or Length can move
            // every item's window index at once.
            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            OnCollectionChanged(this, args);
        }

        /// <inheritdoc />
        public override int Count => MathEx.Between(0, base.Count - this.Start, this.Length ?? int.MaxValue, false);

        /// <inheritdoc />
        public override T this[int index] => base[ToSourceIndex(index)];

        /// <inheritdoc />
        public override int TotalCount => base.Count;

        /// <inheritdoc />
        public override int IndexOf(T item)
        {
            // The source index is shifted by Start and then checked against the window. With Start
            // 5 and Length 3, source index 7 gives 2, source index 9 gives 4, which is not below 3
            // and yields -1, and a not-found -1 from the source becomes -6 and also yields -1.
            int index = base.IndexOf(item);
            index -= Start;

            if (index >= 0 &&
                (!Length.HasValue || index < Length))
            {
                return index;
            }
            return -1;
        }

        /// <inheritdoc />
        protected override async void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Each case takes a deferral from the source event and completes it in finally, so
            // whoever raised the source change keeps waiting until the rewritten events and their
            // deferrals are done, even if a handler throws. Each rewritten event is awaited before
            // the next one is raised, so listeners receive them in order.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            int minLimit = Start;
                            // maxLimit is the source index just past the window. With no Length it
                            // is int.MaxValue, so exceedLimit below grows huge and remove stays 0.
                            int maxLimit = Length.HasValue ? Start + Length.Value : int.MaxValue;

                            // Items inserted at or beyond maxLimit leave the window untouched, so
                            // no event is raised for them.
                            if (e.NewStartingIndex < maxLimit)
                            {
                                var listCount = base.Count - e.NewItems.Count; /* count of the items before adding */

                                // An insert before Start clamps to window index 0, and the items
                                // shifted into the front of the window are then reported as added
                                // there.
                                int addStartingIndex = Math.Max(0, e.NewStartingIndex - minLimit);

                                // With a Length, this is the smallest of three values: the room
                                // left in the window after addStartingIndex, the inserted count,
                                // and the number of source items now at or after Start. Without a
                                // Length, the last two bound it through MathEx.Between.
                                int addedItemsCount = Length.HasValue
                                    ? MathEx.Min(Length.Value - addStartingIndex, e.NewItems.Count, Math.Max(0, listCount + e.NewItems.Count - minLimit))
                                    : MathEx.Between(0, e.NewItems.Count, listCount + e.NewItems.Count - minLimit, true);

                                // e.NewStartingIndex >= maxLimit => the added items partially exceed the upper limit
                                int exceedLimit = Math.Max(0, maxLimit - listCount);

                                // remove counts the old window items that the insert pushed past
                                // the window's end. exceedLimit is the number of free slots the
                                // window had beyond the old end of the source, and these absorb
                                // added items first. Example: Start 2, Length 3, 10 source items,
                                // one item inserted at 3: addStartingIndex is 1, addedItemsCount
                                // 1, exceedLimit 0 and remove 1.
                                int remove = Math.Max(0, addedItemsCount - exceedLimit);

                                if (remove > 0)
                                {
                                    if (Length.HasValue)
                                    {
                                        // After the insert, the pushed-out items sit at maxLimit
                                        // plus the inserted items that did not enter the window.
                                        // In the example that is source index 5, formerly 4,
                                        // removed from window index 3 - 0 - 1 = 2, the last slot.
                                        // Raising the Remove before the Add keeps the listener's
                                        // count within Length at every step.
                                        int oldStartingIndex = maxLimit + (e.NewItems.Count - addedItemsCount);
                                        var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, new C1DelegateList<T>(remove, index => Source[oldStartingIndex + index]), Length.Value - exceedLimit - remove, deferral.CancellationToken);
                                        OnCollectionChanged(sender, args.EventArgs);
                                        await args.WaitDeferralsAsync();
                                    }
                                }

                                if (addedItemsCount > 0)
                                {
                                    // Added items are read from the source after the change,
                                    // starting at Start plus addStartingIndex; in the example,
                                    // source index 3 is added at window index 1.
                                    var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, new C1DelegateList<T>(addedItemsCount, index => Source[minLimit + addStartingIndex + index]), addStartingIndex, deferral.CancellationToken);
                                    OnCollectionChanged(sender, args.EventArgs);
                                    await args.WaitDeferralsAsync();
                                }
                            }
                        }
                        finally
                        {
                            deferral.Complete(null);
                        }
                        break;
                    }

                case NotifyCollectionChangedAction.Remove:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            int minLimit = Start;
                            int maxLimit = Length.HasValue ? Start + Length.Value : int.MaxValue;

                            // Removals starting at or beyond maxLimit don't touch the window and
                            // raise nothing.
                            if (e.OldStartingIndex < maxLimit)
                            {
                                // This branch runs when the removed range reaches past Start. The
                                // else branch handles a removal wholly before Start, which shifts
                                // every window item and so is raised as Reset.
                                if (e.OldStartingIndex + e.OldItems.Count > minLimit)
                                {
                                    int removeStartingIndex = Math.Max(0, e.OldStartingIndex - minLimit);
                                    int removeOffset = Math.Max(0, minLimit - e.OldStartingIndex);
                                    // removeOffset skips removed items that lay before Start, and
                                    // removeCount keeps only those that fell inside the window.
                                    // Example: Start 2, Length 3, 10 items, one item removed at 3:
                                    // removeStartingIndex 1, removeOffset 0, removeCount 1.
                                    int removeCount = Math.Min((Length ?? int.MaxValue) - removeStartingIndex, e.OldItems.Count - removeOffset);
                                    // Removed items are read from the event's OldItems, since they
                                    // are no longer in the source.
                                    var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, new C1DelegateList<T>(removeCount, index => (T)e.OldItems[removeOffset + index]), removeStartingIndex, deferral.CancellationToken);
                                    OnCollectionChanged(sender, args.EventArgs);
                                    await args.WaitDeferralsAsync();


                                    if (Length.HasValue)
                                    {
                                        // With a Length, the window's tail is refilled from items
                                        // that slid up from after it. In the example,
                                        // addStartingIndex is 2 and addCount is min(1, 9 - 2 - 2)
                                        // = 1, so source index 4, formerly 5, is added at window
                                        // index 2. When the source has nothing past the window,
                                        // addCount is not positive and no Add is raised.
                                        var addStartingIndex = Length.Value - removeCount;
                                        var addCount = Math.Min(removeCount, base.Count - minLimit - addStartingIndex);
                                        if(addCount > 0)
                                        {
                                            var addOffset = minLimit + addStartingIndex;
                                            var args2 = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, new C1DelegateList<T>(addCount, index => Source[addOffset + index]), addStartingIndex, deferral.CancellationToken);
                                            OnCollectionChanged(sender, args2.EventArgs);
                                            await args2.WaitDeferralsAsync();
                                        }
                                    }
                                }
                                else
                                {
                                    // This applies for SortedCollection and the low index was changed
                                    var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset, deferral.CancellationToken);
                                    OnCollectionChanged(sender, args.EventArgs);
                                    await args.WaitDeferralsAsync();
                                }
                            }
                        }
                        finally
                        {
                            deferral.Complete(null);
                        }
                        break;
                    }

                case NotifyCollectionChangedAction.Replace:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            int minLimit = Start;

                            // An in-place replace with equal old and new counts maps onto the
                            // window. A replace with an unknown index (-1) or with differing
                            // counts is raised as Reset.
                            if (e.NewStartingIndex >= 0 &&
                                e.NewItems.Count == e.OldItems.Count)
                            {
                                int index = Math.Max(0, e.NewStartingIndex - minLimit);
                                int offset = Math.Max(0, minLimit - e.NewStartingIndex);
                                // index and offset clip the replaced range at Start, as in Remove.
                                // count bounds the range by the room left in the window after
                                // index and by how many replaced items lie at or after Start.
                                // Nothing is raised when count is not positive.
                                int count = MathEx.Between(0, (Length ?? int.MaxValue) - index, e.NewStartingIndex + e.NewItems.Count - minLimit - index, true);
                                if (count > 0)
                                {
                                    // New and old items both come from the event, offset past
                                    // those before Start.
                                    var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace, new C1DelegateList<T>(count, index => (T)e.NewItems[offset + index]), new C1DelegateList<T>(count, index => (T)e.OldItems[offset + index]), index, deferral.CancellationToken);
                                    OnCollectionChanged(sender, args.EventArgs);
                                    await args.WaitDeferralsAsync();
                                }
                            }
                            else
                            {
                                var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset, deferral.CancellationToken);
                                OnCollectionChanged(sender, args.EventArgs);
                                await args.WaitDeferralsAsync();
                            }
                        }
                        finally
                        {
                            deferral.Complete(null);
                        }
                        break;
                    }

                case NotifyCollectionChangedAction.Move:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            // A move can carry items across the window's edges, so it is reported
                            // as Reset.
                            var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset, deferral.CancellationToken);
                            OnCollectionChanged(sender, args.EventArgs);
                            await args.WaitDeferralsAsync();
                        }
                        finally
                        {
                            deferral.Complete(null);
                        }
                        break;
                    }

                case NotifyCollectionChangedAction.Reset:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset, deferral.CancellationToken);
                            OnCollectionChanged(sender, args.EventArgs);
                            await args.WaitDeferralsAsync();
                        }
                        finally
                        {
                            deferral.Complete(null);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Converts an index of <see cref="C1SpanDataCollection{T}"/> to the source index.
        /// Any index outside the slice is not validated.
        /// </summary>
        private int ToSourceIndex(int index) => Start + index;

        /// <summary>
        /// Uses the same window check as IndexOf. An index the source returns may fall outside the
        /// window, and then this gives -1.
        /// </summary>
        private int FromSourceIndex(int sourceIndex)
        {
            int index = sourceIndex - Start;
            if (index >= 0 && (!Length.HasValue || index < Length))
            {
                return index;
            }
            return -1;
        }

        /// <inheritdoc />
        public override bool CanInsert(int index, T item)
        {
            // Insert accepts index == Count so an item can be appended at the window's end; it
            // maps to source index Start + Count.
            if (index < 0 || index > Count)
            {
                return false;
            }

            return base.CanInsert(ToSourceIndex(index), item);
        }

        /// <inheritdoc />
        public override bool CanRemove(int index)
        {
            if (index < 0 || index >= Count)
            {
                return false;
            }

            return base.CanRemove(ToSourceIndex(index));
        }

        /// <inheritdoc />
        public override bool CanReplace(int index, T item)
        {
            if (index < 0 || index >= Count)
            {
                return false;
            }

            return base.CanReplace(ToSourceIndex(index), item);
        }

        /// <inheritdoc />
        public override bool CanMove(int fromIndex, int toIndex)
        {
            // Both ends of a move must be existing window items, so the end slot that insert
            // accepts is rejected here.
            if (fromIndex < 0 || fromIndex >= Count)
            {
                return false;
            }

            if (toIndex < 0 || toIndex >= Count)
            {
                return false;
            }

            return base.CanMove(ToSourceIndex(fromIndex), ToSourceIndex(toIndex));
        }

        /// <inheritdoc />
        public override async Task<int> InsertAsync(int index, T item, CancellationToken cancellationToken)
        {
            if (index < 0 || index > Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            // The source returns where the item actually landed, and that index is mapped back; -1
            // means it now lies outside the window.
            int insertedIndex = await base.InsertAsync(ToSourceIndex(index), item, cancellationToken);
            return FromSourceIndex(insertedIndex);
        }

        /// <inheritdoc />
        public override Task RemoveAsync(int index, CancellationToken cancellationToken)
        {
            // Uses the same bounds as CanRemove, but an out-of-range index throws instead of
            // returning false.
            if (index < 0 || index >= Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            return base.RemoveAsync(ToSourceIndex(index), cancellationToken);
        }

        /// <inheritdoc />
        public override async Task<int> ReplaceAsync(int index, T item, CancellationToken cancellationToken)
        {
            if (index < 0 || index >= Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            // As with insert, the index the source reports is mapped back and becomes -1 if it
            // falls outside the window.
            int replacedIndex = await base.ReplaceAsync(ToSourceIndex(index), item, cancellationToken);
            return FromSourceIndex(replacedIndex);
        }

        /// <inheritdoc />
        public override Task MoveAsync(int fromIndex, int toIndex, CancellationToken cancellationToken)
        {
            // Both indexes are checked against the window before either is shifted by Start.
            if (fromIndex < 0 || fromIndex >= Count)
            {
                throw new ArgumentOutOfRangeException(nameof(fromIndex));
            }

            if (toIndex < 0 || toIndex >= Count)
            {
                throw new ArgumentOutOfRangeException(nameof(toIndex));
            }

            return base.MoveAsync(ToSourceIndex(fromIndex), ToSourceIndex(toIndex), cancellationToken);
        }
    }
}
