/*
 * Wraps a list of grid rows so that, while a details factory is set, each source row is followed
 * by a details row created on first access, which doubles the count. Even positions map to source
 * row index/2 and odd positions to a cached details row at (index-1)/2. Source change
 * notifications are translated to doubled positions, and the details cache is shifted, cleared or
 * rebuilt in the same step so cached details stay next to their rows. Setting a new factory
 * through IDetailsProviderCollection drops the cache and raises a Reset; with no factory, members
 * defer to the base wrapper.
 */
using C1.DataCollection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace C1.WPF.Grid
{
    internal class RowDetailsDataCollection : C1WrapDataCollection<GridRow>, IDetailsProviderCollection, IIndexOfItem
    {
        /// <summary>
        /// Cache of details rows indexed by source row position; the indexer treats a null entry as
        /// not yet created and fills it then.
        /// </summary>
        private C1DynamicList<GridRow> _detailRows;
        /// <summary>
        /// While null, details are off and every index, count and notification passes through to
        /// the source one to one.
        /// </summary>
        private Func<GridRow, GridRow> _createDetails;

        public RowDetailsDataCollection(IReadOnlyList<GridRow> source, Func<GridRow, GridRow> createDetails)
            : base(source)
        {
            _detailRows = new C1DynamicList<GridRow>(source.Count, 1000);
            _createDetails = createDetails;
        }

        public override int Count
        {
            get
            {
                if (_createDetails == null)
                    return base.Count;
                // Example: 3 source rows give 6 entries: row0, details0, row1, details1, row2,
                // details2.
                return base.Count * 2;
            }
        }
        public override GridRow this[int index]
        {
            get
            {
                if (_createDetails == null)
                    return base[index];
                else
                {
                    // Example: index 4 is even, so it is source row 2; index 5 is odd, so it is
                    // the details of source row 2, since (5-1)/2 = 2.
                    if (index % 2 == 0) // row
                    {
                        return base[index / 2];
                    }
                    else // details
                    {
                        int detailsIndex = (index - 1) / 2;
                        var row = _detailRows[detailsIndex];
                        if (row == null)
                        {
                            // For an odd index, index/2 equals detailsIndex (5/2 = 2), so this is
                            // the row the details follow; copying its Level and Parent places the
                            // details at the same nesting as that row.
                            var rowIndex = index / 2;
                            var sourceRow = base[rowIndex];
                            row = _createDetails(sourceRow);
                            row.Level = sourceRow.Level;
                            row.Parent = sourceRow.Parent;
                            _detailRows[detailsIndex] = row;
                        }
                        return row;
                    }
                }
            }
        }

        void IDetailsProviderCollection.SetCreateDetails(Func<GridRow, GridRow> createDetails)
        {
            _createDetails = createDetails;
            // Cached details were built by the previous factory, so the cache is replaced, sized
            // to the current source count, and a Reset tells listeners all positions changed.
            _detailRows = new C1DynamicList<GridRow>(Source.Count, 1000);
            OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        int IIndexOfItem.GetIndexOfItem(object dataItem)
        {
            var indexOfItem = InternalList as IIndexOfItem;
            if (indexOfItem != null)
                return indexOfItem.GetIndexOfItem(dataItem) * (_createDetails == null ? 1 : 2);
            return -1;
        }

        public override bool CanMove(int fromIndex, int toIndex)
        {
            if (_createDetails == null)
                return base.CanMove(fromIndex, toIndex);
            // Only data rows at even positions can move, checked at their source positions; a
            // details row cannot be moved by itself.
            if(fromIndex %2 == 0)
                return base.CanMove(fromIndex / 2, toIndex / 2);
            return false;
        }

        public override bool CanMoveRange(int fromIndex, int count, int toIndex)
        {
            if (_createDetails == null)
                return base.CanMoveRange(fromIndex, count, toIndex);            
            // Range moves are refused while details are on.
            return false;
        }

        public override Task MoveAsync(int fromIndex, int toIndex, CancellationToken cancellationToken)
        {
            if (_createDetails == null)
                return base.MoveAsync(fromIndex, toIndex, cancellationToken);
            // Positions are halved to source positions, so moving entry 4 to 8 moves source row 2
            // to 4.
            return base.MoveAsync(fromIndex / 2, toIndex / 2, cancellationToken);
        }

        public override IEnumerable<ILoadedItem<GridRow>> GetLoadedItems(int? fromIndex = null, int? toIndex = null)
        {
            if (_createDetails != null)
            {
                // items
                foreach (var item in _detailRows.GetItems(true, fromIndex==null ? null :(int?)(fromIndex.Value/2), toIndex == null ? null : (int?)(toIndex.Value / 2)))
                {
                    yield return new LoadedItem<GridRow>(item.Item1*2+1, item.Item2); //start with 1!
                }
                fromIndex = fromIndex == null ? null : (int?)(fromIndex.Value / 2);
                toIndex = toIndex == null ? null : (int?)(toIndex.Value / 2);
            }
            foreach (var item in base.GetLoadedItems(fromIndex, toIndex))
            {
                if (_createDetails != null)
                {
                    yield return new LoadedItem<GridRow>(item.Index * 2, item.Item); // just for index
                }
                else
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Pairs a position with an item to meet ILoadedItem, keeping both in the Tuple fields.
        /// </summary>
        private class LoadedItem<T> : Tuple<int, T>, ILoadedItem<T>
        {
            public LoadedItem(int index, T item)
                :base(index, item)
            { }

            public int Index
            {
                get
                {
                    return Item1;
                }
            }

            public T Item
            {
                get
                {
                    return Item2;
                }
            }
        }

        protected override void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_createDetails == null)
            {
                base.OnSourceCollectionChanged(sender, e);
                return;
            }
            // Each case first adjusts the details cache at the source positions, then raises a
            // translated event whose start positions are doubled and whose item lists expose twice
            // as many entries, read lazily through the indexer. The deferral is completed in
            // finally so it is released even if a handler throws.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            // Inserting empty cache slots shifts later details down with their
                            // rows; e.g. 2 rows added at source position 3 are reported as 4
                            // entries starting at 6, details included.
                            _detailRows.InsertRange(e.NewStartingIndex, e.NewItems.Count);
                            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new C1DelegateList<GridRow>(() => e.NewItems.Count * 2, index => this[e.NewStartingIndex * 2 + index]), e.NewStartingIndex * 2);
                            OnCollectionChanged(sender, args);
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            _detailRows.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                            // Removed entries are read through the indexer; the cache has already
                            // dropped their slots, so odd entries read from it resolve to the
                            // details now at those positions, created if missing.
                            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new C1DelegateList<GridRow>(() => e.OldItems.Count * 2, index => this[e.OldStartingIndex * 2 + index]), e.OldStartingIndex * 2);
                            OnCollectionChanged(sender, args);
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Replace:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            // Equal counts keep every later position, so only the replaced slots
                            // are cleared; otherwise the old slots are removed and new empty ones
                            // inserted so later details shift with their rows.
                            if (e.OldItems.Count == e.NewItems.Count)
                                _detailRows.ClearRange(e.OldStartingIndex, e.OldItems.Count);
                            else
                            {
                                _detailRows.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                                _detailRows.InsertRange(e.NewStartingIndex, e.NewItems.Count);
                            }
                            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
                                new C1DelegateList<GridRow>(() => e.NewItems.Count * 2, index => this[e.NewStartingIndex * 2 + index]),
                                new C1DelegateList<GridRow>(() => e.OldItems.Count * 2, index => this[e.OldStartingIndex * 2 + index]),
                                e.NewStartingIndex * 2);
                            OnCollectionChanged(sender, args);
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Move:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            // Cached details move together with their rows, so each stays right
                            // after its data row at the new position.
                            _detailRows.MoveRange(e.OldStartingIndex, e.NewStartingIndex, e.OldItems.Count);
                            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move,
                                new C1DelegateList<GridRow>(() => e.NewItems.Count * 2, index => this[e.NewStartingIndex * 2 + index]),
                                e.NewStartingIndex * 2, e.OldStartingIndex * 2);
                            OnCollectionChanged(sender, args);
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Reset:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            // After a Reset any cached position may be stale, so the whole cache
                            // is rebuilt empty at the new source count.
                            _detailRows = new C1DynamicList<GridRow>(Source.Count, 1000); // all invalidated!
                            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                            OnCollectionChanged(sender, args);
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                        break;
                    }
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The wrapped list is disposed if it supports it; clearing the factory afterwards
                // makes later calls take the pass-through paths instead of the released cache.
                var disposable = InternalList as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
                _detailRows = null;
                _createDetails = null;
            }
            base.Dispose(disposing);
        }
    }
}
