/*
 * Keeps the grid's current list of selected ranges and applies changes to it. Incoming ranges are
 * normalized by CoerceSelectedRanges, which drops nulls, expands a negative row or column to all
 * rows or columns, and clips to the navigable range. MoveSelection then skips identical
 * selections, raises the adapter's changing event, stores the ranges from the event args, repaints
 * the old and new ranges, and raises the changed event.
 */
using System.Collections.Generic;
using System.Linq;

namespace C1.WPF.Grid
{
    internal class GridControlSelectionHandler
    {
        private C1GridControl Grid { get; set; }

        private GridControlAdapter Adapter { get => Grid.Adapter; }

        public GridControlSelectionHandler(C1GridControl grid)
        {
            Grid = grid;
        }

        /// <summary>
        /// Gets a range (cell or cells) that represents the current selection.
        /// </summary>
        public IReadOnlyList<GridControlRange> SelectedRanges { get; private set; }

        /// <summary>
        /// Gets the <see cref="GridControlRange"/> of the current view.
        /// </summary>
        public GridControlRange NavigableRange
        {
            get
            {
                return Adapter.NavigableRange;
            }
        }

        /// <summary>
        /// Selects the specified cell or cell range.
        /// </summary>
        /// <param name="ranges">Ranges to select.</param>
        public void Select(IEnumerable<GridControlRange> ranges)
        {
            // GetSelectionRange returns an IReadOnlyList, so the private MoveSelection overload is
            // chosen and no second coercion happens. Its null result, when selection is disabled
            // or nothing remains, clears the current selection.
            var range = GetSelectionRange(ranges);
            MoveSelection(range, true, true);
        }

        internal IReadOnlyList<GridControlRange> GetSelectionRange(IEnumerable<GridControlRange> ranges)
        {
            if (ranges == null || !Adapter.IsSelectionEnabled)
            {
                return null;
            }    
            
            var selectedRanges = 
                CoerceSelectedRanges(ranges)?
                .Select(rng => rng.Intersection(NavigableRange))
                .ToArray();

            if (selectedRanges == null || selectedRanges.Length == 0)
            {
                return null;
            }

            // Unless multi-range selection is on, only the first range survives.
            return Adapter.IsMultiRangeSelection
                ? selectedRanges.Select(r => Adapter.GetSelectionRange(r)).ToArray()
                : new GridControlRange[] { Adapter.GetSelectionRange(selectedRanges[0]) };
        }

        internal IReadOnlyList<GridControlRange> CoerceSelectedRanges(IEnumerable<GridControlRange> ranges)
        {
            List<GridControlRange> list = new List<GridControlRange>();
            if (ranges != null)
            {
                foreach (GridControlRange range in ranges)
                {
                    if (range != null)
                    {
                        GridControlRange r = range;

                        // a negative row or column stands for all rows or all columns
                        if (range.Row < 0)
                            r = new GridControlRange(0, range.Column, Adapter.RowsCount, range.ColumnsCount);
                        if (range.Column < 0)
                            r = new GridControlRange(r.Row, 0, r.RowsCount, Adapter.ColumnsCount);

                        // A range lying wholly outside the navigable range gives null here and is
                        // dropped.
                        r = r.Intersection(NavigableRange);

                        if (r != null)
                        {
                            list.Add(r);
                        }
                    }
                }
            }
            // An empty result becomes null, so no selection is always represented as null.
            return list.Count > 0 ? list : null;
        }

        private static bool AreSameCollectionRanges(IReadOnlyList<GridControlRange> ranges1, IReadOnlyList<GridControlRange> ranges2)
        {
            if (ranges1 == ranges2)
            {
                return true;
            }
            if (ranges1 == null || ranges2 == null)
            {
                return false;
            }
            // Order matters: the same ranges in a different order count as a change.
            return ranges1.SequenceEqual(ranges2);
        }

        /// <summary>
        /// Changes the selection to the specified value (cancellable).
        /// </summary>
        /// <param name="selection">The new selection.</param>
        public void MoveSelection(IEnumerable<GridControlRange> selection, bool repaintSelection, bool cancellable)
        {
            MoveSelection(CoerceSelectedRanges(selection), repaintSelection, cancellable);
        }

        private void MoveSelection(IReadOnlyList<GridControlRange> selection, bool repaintSelection, bool cancellable)
        {
            // A selection equal to the current one raises no events and repaints nothing.
            if (AreSameCollectionRanges(SelectedRanges, selection))
            {
                return;
            }

            GridControlSelectionEventArgs e = new GridControlSelectionEventArgs(cancellable, selection);
            Adapter.OnSelectionChanging(e);
            if (e.Cancel)
            {
                return;
            }
            var oldSelection = SelectedRanges;

            // The stored ranges come from the event args' CellRanges, not from the parameter.
            SelectedRanges = e.CellRanges;

            if (repaintSelection)
            {
                if (oldSelection != null)
                {
                    // The old ranges are refreshed too, so cells leaving the selection are
                    // redrawn.
                    Adapter.RefreshSelectedRanges(oldSelection);
                }
                if (SelectedRanges != null)
                {
                    Adapter.RefreshSelectedRanges(SelectedRanges);
                }
            }

            // The selection layer is invalidated even when repaintSelection is false.
            Grid.InvalidateSelectionLayer();

            Adapter.OnSelectionChanged(e);
        }
    }
}
