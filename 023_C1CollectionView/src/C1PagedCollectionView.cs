/*
 * Shows one fixed-size page of a wrapped collection view: the page is a window of PageSize
 * positions that starts at CurrentPage * PageSize in the base view, and the indexer and the
 * Can/Insert/Remove/Replace/Move members shift every page index by that start. MoveToPageAsync can
 * first ask an async-loading source to fetch the page's range, then switches the page and raises
 * Reset followed by the page-changed notification. Source changes that touch the page become
 * page-local Add, Remove or Replace notifications, and most other changes become Reset. The
 * deferrals of each forwarded notification are awaited before the source's deferral is completed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C1.Core;

namespace C1.CollectionView
{
    public class C1PagedCollectionView<T> : C1WrapCollectionView<T>, ISupportPaging where T : class
    {
        #region ** fields

        /// <summary>
        /// Zero-based page index; only MoveToPageAsync changes it, after range checking and any
        /// loading.
        /// </summary>
        private int _currentPage;

        #endregion

        #region ** object model

        public C1PagedCollectionView(IEnumerable source) : base(source) { }

        /// <summary>
        /// Items per page; it can be set at any time without raising a notification, and Count,
        /// PagesCount and the index mapping read it each time they run.
        /// </summary>
        public override int PageSize { get; set; } = 10;

        public override int CurrentPage => _currentPage;

        /// <summary>
        /// Number of items in the whole wrapped view, while Count is only the current page.
        /// </summary>
        public override int TotalCount => base.Count;

        /// <summary>
        /// Pages needed to hold TotalCount items, rounded up: 25 items with PageSize 10 give
        /// ceil(2.5) = 3 pages, and 0 items give 0 pages.
        /// </summary>
        public int PagesCount => (int)Math.Ceiling((double)TotalCount / PageSize);

        #endregion

        #region ** overrides

        /// <summary>
        /// Items on the current page: a full PageSize except on the last page, e.g. 25 items,
        /// PageSize 10, page 2 gives min(25 - 20, 10) = 5.
        /// </summary>
        public override int Count => Math.Min(TotalCount - CurrentPage * PageSize, PageSize);

        /// <summary>
        /// Page-local index 3 on page 2 with PageSize 10 reads base item 23; the index is not
        /// checked against Count here.
        /// </summary>
        public override T this[int index] => base[ToSourceIndex(index)];

        /// <summary>
        /// Validates the index, lets an async-loading source fetch the target page first, then
        /// switches the page and tells listeners that the whole view changed.
        /// </summary>
        public override async Task MoveToPageAsync(int pageIndex, CancellationToken cancellationToken = default)
        {
            // Negative indexes and indexes at or above PagesCount are rejected; page 0 stays valid
            // when there are no items.
            if (pageIndex < 0 || pageIndex >= Math.Max(PagesCount, 1))
            {
                throw new ArgumentOutOfRangeException(nameof(pageIndex), "pageIndex is outside the range of pages available.");
            }
            // Passes the page's first and last source index, 20 and 29 for page 2 with PageSize
            // 10, and loads before the page switch so that listeners reacting to the Reset read
            // items that have already been fetched.
            if (Source is ISupportAsyncLoading<T> asyncLoadSource)
            {
                await asyncLoadSource.LoadAsync(pageIndex * PageSize, (pageIndex + 1) * PageSize - 1, cancellationToken);
            }
            // The page changes only after loading completes, so a cancelled or failed load throws
            // and leaves the current page unchanged.
            _currentPage = pageIndex;

            // Reset is raised because every visible position may now hold a different item; its
            // deferrals are awaited so that the page-changed notification comes after listeners
            // finish handling the Reset.
            var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset);
            OnCollectionChanged(args.EventArgs);
            await args.WaitDeferralsAsync();
            OnPageChanged();
        }

        /// <summary>
        /// Maps a source change onto the page window [minLimit, maxLimit). Each branch takes a
        /// deferral on the incoming event and completes it in finally, after the outgoing
        /// notifications' deferrals have been awaited, so the source's change is not finished until
        /// this view's listeners are done, even when one of them throws.
        /// </summary>
        protected override async void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            AsyncEventArgsDeferral deferral;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                    try
                    {
                        // minLimit is the page's first source index and maxLimit is the first
                        // index past it; page 1 with PageSize 10 gives 10 and 20.
                        int minLimit = CurrentPage * PageSize, maxLimit = minLimit + PageSize;

                        // Additions at or past maxLimit affect only later pages, so nothing is
                        // raised for them; additions before or inside the page shift the page's
                        // contents.
                        if (e.NewStartingIndex < maxLimit)
                        {
                            // TotalCount already includes the new items, so subtracting them gives
                            // the size before the add.
                            int prevTotalCount = TotalCount - e.NewItems.Count;

                            // addStartingIndex is the first affected page slot, 0 when the
                            // insertion is before the page, and addedItemsCount is the number of
                            // slots that receive items, capped by the room left after that slot.
                            int addStartingIndex = Math.Max(0, e.NewStartingIndex - minLimit),
                                addedItemsCount = Math.Min(PageSize - addStartingIndex, e.NewItems.Count);

                            // addedRemainingItems is the number of page slots that were empty
                            // before the add, and removeItemsCount is the number of shown items
                            // pushed off the end. Example: page 1, PageSize 10, 18 items before, 3
                            // inserted at source 12: addStartingIndex 2, addedItemsCount 3, empty
                            // slots 20 - 18 = 2, so 1 item is pushed off.
                            int addedRemainingItems = Math.Max(0, maxLimit - prevTotalCount);
                            var removeItemsCount = Math.Max(0, addedItemsCount - addedRemainingItems);

                            if (removeItemsCount > 0)
                            {
                                // Pushed-off items now sit at maxLimit and beyond, past any new
                                // items that did not fit on the page.
                                int oldStartingIndex = maxLimit + (e.NewItems.Count - addedItemsCount);

                                // The Remove is raised first, at page slot PageSize -
                                // addedRemainingItems - removeItemsCount, which is 10 - 2 - 1 = 7
                                // in the example: the old last item, now read from Source[20].
                                // Removing before adding keeps the listeners' page at no more than
                                // PageSize items, 7 and then 10.
                                var removeArgs = NotifyCollectionChangedAsyncEventArgs.Create(
                                    NotifyCollectionChangedAction.Remove,
                                    new C1DelegateList<T>(removeItemsCount, index => Source[oldStartingIndex + index]),
                                    PageSize - addedRemainingItems - removeItemsCount);

                                OnCollectionChanged(removeArgs.EventArgs);
                                await removeArgs.WaitDeferralsAsync();
                            }

                            // The Add reports the items that now fill the affected slots, read
                            // from the source by position rather than taken from e.NewItems, so an
                            // insertion before the page reports the items shifted into view; in
                            // the example, Source[12] to Source[14] at page slot 2.
                            var addArgs = NotifyCollectionChangedAsyncEventArgs.Create(
                                NotifyCollectionChangedAction.Add,
                                new C1DelegateList<T>(addedItemsCount, index => Source[minLimit + addStartingIndex + index]),
                                addStartingIndex);

                            OnCollectionChanged(addArgs.EventArgs);
                            await addArgs.WaitDeferralsAsync();
                        }
                    }
                    finally
                    {
                        deferral.Complete();
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                    try
                    {
                        int minLimit = CurrentPage * PageSize, maxLimit = minLimit + PageSize;

                        // This branch runs only when the removed range [OldStartingIndex,
                        // OldStartingIndex + count) overlaps the page; any other removal falls
                        // through to the Reset below.
                        if (e.OldStartingIndex + e.OldItems.Count > minLimit && e.OldStartingIndex < maxLimit)
                        {
                            // removeStartingIndex is the page slot of the first removed item, and
                            // removeOffset is the number of removed items that lay before the
                            // page, which are skipped in e.OldItems. Example: page 0, PageSize 10,
                            // 15 items before, 2 removed at source 3: start 3, offset 0,
                            // removeCount min(7, 2) = 2.
                            int removeStartingIndex = Math.Max(0, e.OldStartingIndex - minLimit),
                                removeOffset = Math.Max(0, minLimit - e.OldStartingIndex);

                            var removeCount = Math.Min(PageSize - removeStartingIndex, e.OldItems.Count - removeOffset);

                            var removeArgs = NotifyCollectionChangedAsyncEventArgs.Create(
                                NotifyCollectionChangedAction.Remove,
                                new C1DelegateList<T>(removeCount, index => e.OldItems[removeOffset + index] as T),
                                removeStartingIndex);

                            OnCollectionChanged(removeArgs.EventArgs);
                            await removeArgs.WaitDeferralsAsync();

                            // Freed slots are refilled from the next page, reported as added at
                            // PageSize - removeCount. In the example addStartingIndex is 8 and
                            // addCount is min(2, 13 - 0 - 8) = 2, so Source[8] and Source[9] are
                            // added at slot 8; on the last page addCount can be 0, and then
                            // nothing is added.
                            var addStartingIndex = PageSize - removeCount;
                            var addCount = Math.Min(removeCount, TotalCount - minLimit - addStartingIndex);

                            if (addCount > 0)
                            {
                                var addOffset = minLimit + addStartingIndex;

                                var addArgs = NotifyCollectionChangedAsyncEventArgs.Create(
                                    NotifyCollectionChangedAction.Add,
                                    new C1DelegateList<T>(addCount, index => Source[addOffset + index]),
                                    addStartingIndex);

                                OnCollectionChanged(addArgs.EventArgs);
                                await addArgs.WaitDeferralsAsync();
                            }

                            break;
                        }

                        var resetArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset);
                        OnCollectionChanged(resetArgs.EventArgs);
                        await resetArgs.WaitDeferralsAsync();
                    }
                    finally
                    {
                        deferral.Complete();
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                    try
                    {
                        // A page-local Replace is built only when the source reports a position
                        // and replaces item for item; otherwise the view raises Reset.
                        if (e.NewStartingIndex >= 0 && e.NewItems.Count == e.OldItems.Count)
                        {
                            int minLimit = CurrentPage * PageSize;

                            // As in the Remove branch, these are the page slot of the first
                            // replaced item and the number of replaced items that lie before the
                            // page.
                            int startingIndex = Math.Max(0, e.NewStartingIndex - minLimit),
                                replaceOffset = Math.Max(0, minLimit - e.NewStartingIndex);

                            // The third argument counts replaced items from startingIndex onward,
                            // and 0 and PageSize - startingIndex are passed as the bounds.
                            // Example: page 1, PageSize 10, 3 items replaced at source 8:
                            // startingIndex 0, replaceOffset 2, raw count 8 + 3 - 10 - 0 = 1,
                            // using NewItems[2] and OldItems[2].
                            var count = MathEx.Between(
                                0,
                                PageSize - startingIndex,
                                e.NewStartingIndex + e.NewItems.Count - minLimit - startingIndex,
                                true);

                            // A count that is not positive means no replaced item lands on the
                            // page, so nothing is raised.
                            if (count > 0)
                            {
                                var replaceArgs = NotifyCollectionChangedAsyncEventArgs.Create(
                                    NotifyCollectionChangedAction.Replace,
                                    new C1DelegateList<T>(count, index => e.NewItems[replaceOffset + index] as T),
                                    new C1DelegateList<T>(count, index => e.OldItems[replaceOffset + index] as T),
                                    startingIndex);

                                OnCollectionChanged(replaceArgs.EventArgs);
                                await replaceArgs.WaitDeferralsAsync();
                            }

                            break;
                        }

                        var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset);
                        OnCollectionChanged(args.EventArgs);
                        await args.WaitDeferralsAsync();
                    }
                    finally
                    {
                        deferral.Complete();
                    }
                    break;
                // Moves are not translated: every move raises Reset, even one that never touches
                // the current page.
                case NotifyCollectionChangedAction.Move:
                    deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                    try
                    {
                        var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset);
                        OnCollectionChanged(args.EventArgs);
                        await args.WaitDeferralsAsync();
                    }
                    finally
                    {
                        deferral.Complete();
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                    try
                    {
                        var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset);
                        OnCollectionChanged(args.EventArgs);
                        await args.WaitDeferralsAsync();
                    }
                    finally
                    {
                        deferral.Complete();
                    }
                    break;
            }
        }

        /// <summary>
        /// Page-local to source index: PageSize 10, page 2, index 4 gives 24; there is no range
        /// check.
        /// </summary>
        private int ToSourceIndex(int index) => PageSize * CurrentPage + index;
        /// <summary>
        /// Inverse mapping that returns -1 for a source index outside the current page, e.g. 35 on
        /// page 2 with PageSize 10.
        /// </summary>
        private int FromSourceIndex(int sourceIndex)
        {
            var index = sourceIndex - PageSize * CurrentPage;

            return index >= 0 && index < PageSize ? index : -1;
        }

        /// <summary>
        /// Insertion accepts index == Count so that an item can be appended after the page's last
        /// item; the final answer comes from the base at the mapped source index.
        /// </summary>
        public override bool CanInsert(int index)
        {
            if (index < 0 || index > Count)
            {
                return false;
            }

            return base.CanInsert(ToSourceIndex(index));
        }

        /// <summary>
        /// Remove, replace and move need an existing page item, so their indexes must be below
        /// Count.
        /// </summary>
        public override bool CanRemove(int index)
        {
            if (index < 0 || index >= Count)
            {
                return false;
            }

            return base.CanRemove(ToSourceIndex(index));
        }

        public override bool CanReplace(int index)
        {
            if (index < 0 || index >= Count)
            {
                return false;
            }

            return base.CanReplace(ToSourceIndex(index));
        }

        public override bool CanMove(int fromIndex, int toIndex)
        {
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

        public async override Task<int> InsertAsync(int index, object item)
        {
            if (index < 0 || index > Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            // The base returns the source index where the item was placed; it is mapped back to a
            // page index, giving -1 when that position is not on the current page.
            return FromSourceIndex(await base.InsertAsync(ToSourceIndex(index), item));
        }

        public override Task RemoveAsync(int index)
        {
            if (index < 0 || index >= Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            return base.RemoveAsync(ToSourceIndex(index));
        }

        public override Task ReplaceAsync(int index, object item)
        {
            if (index < 0 || index >= Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            return base.ReplaceAsync(ToSourceIndex(index), item);
        }

        /// <summary>
        /// Both ends must lie on the current page, so items cannot be moved across pages through
        /// this view.
        /// </summary>
        public override Task MoveAsync(int fromIndex, int toIndex)
        {
            if (fromIndex < 0 || fromIndex >= Count)
            {
                throw new ArgumentOutOfRangeException(nameof(fromIndex));
            }
            if (toIndex < 0 || toIndex >= Count)
            {
                throw new ArgumentOutOfRangeException(nameof(toIndex));
            }

            return base.MoveAsync(ToSourceIndex(fromIndex), ToSourceIndex(toIndex));
        }

        #endregion
    }
}
