/*
 * Keeps a grid's current selection as a list of cell ranges and turns requested ranges into that
 * list. Select first clips each range to the navigable range and reshapes it for the selection
 * mode through AdjustSelection. MoveSelection then drops null or non-overlapping entries, ignores
 * a list equal to the stored one, raises changing and changed events through the adapter, and
 * repaints the rows and columns of both the old and new selection. GetSelectedTimes reads the
 * stored list to count how many ranges cover a cell, row or column.
 */
namespace C1.WPF.Grid
{
	using System.Collections.Generic;
	using System.Linq;

	sealed class GridControlSelectionHandler 
	{
		C1GridControl Grid { get; set; }
		GridControlAdapter Adapter
		{
			get { return Grid.Adapter; }
		}

		public GridControlSelectionHandler(C1GridControl grid)
		{
			Grid = grid;
		}

		public IReadOnlyList<GridControlRange> SelectedRanges { get; private set; }

		public GridSelectionMode SelectionMode
		{ 
			get { return Grid.SelectionMode; }
		}

		public GridControlRange NavigableRange { get { return Adapter.NavigableRange; } }


		public void Select(IEnumerable<GridControlRange> ranges)
		{
			var selection = AdjustSelection(ranges);
			MoveSelection(selection);
		}

		private static bool AreSameCollectionRanges(IReadOnlyList<GridControlRange> ranges1, IReadOnlyList<GridControlRange> ranges2 )
		{
			// Two null lists count as equal; otherwise ranges are compared in order using their
			// own equality, so the same ranges in a different order count as a change.
			if (ranges1 == ranges2)
			{
				// includes case where both are null
				return true;
			}
			if (ranges1 == null || ranges2 == null)
			{
				return false;
			}
			// sequential compare
			return ranges1.SequenceEqual(ranges2);
		}

		/// <summary>
		/// Ranges are only filtered and clipped here, not reshaped for the selection mode, so they
		/// are stored in the shape the caller gives. An empty or all-null input becomes a null
		/// selection.
		/// </summary>
		public void MoveSelection(IEnumerable<GridControlRange> selection, bool repaintSelection = true)
		{
			MoveSelection(CoerceSelectedRanges(selection), repaintSelection);
		}

		private void MoveSelection(IReadOnlyList<GridControlRange> selection, bool repaintSelection = true)
		{
			// An unchanged selection raises no events and repaints nothing.
			if (AreSameCollectionRanges(SelectedRanges, selection))
			{
				return; 
			}
			var args = new GridControlSelectionEventArgs(true, selection);
			// Handlers run before anything changes; afterwards the stored value is read from
			// args.CellRanges rather than from selection.
			Adapter.OnSelectionChanging(args); // fire selection changing
			if (args.Cancel)
			{
				return;
			}
			// The old list is kept so its rows and columns are repainted and lose their highlight.
			var oldSelection = SelectedRanges;

			SelectedRanges = args.CellRanges;

			// With repaintSelection false, only the selection layer is invalidated.
			if (repaintSelection)
			{ 
				if (oldSelection != null)
				{
					UpdateSelection(oldSelection);
				}
				if (SelectedRanges != null)
				{
					UpdateSelection(SelectedRanges);
				}
			}
			// refresh layer after repaint
			Grid.InvalidateSelectionLayer();
			Adapter.OnSelectionChanged(args); // fire selection changed
		}


		private void UpdateSelection(IReadOnlyList<GridControlRange> ranges)
		{
			// Single-range modes use only the first range. A stored selection is never an empty
			// list, because coercion turns empty into null.
			var rng = ranges[0];
			switch (SelectionMode)
			{
				case GridSelectionMode.Cell:
				case GridSelectionMode.CellRange:
					{
						// Example: a cell at row 3, column 5 refreshes all of row 3 across
						// Adapter.ColumnsCount columns and all of column 5 across
						// Adapter.RowsCount rows.
						Grid.Refresh(new GridControlRange(rng.Row, 0, rng.RowsCount, Grid.Adapter.ColumnsCount));
						Grid.Refresh(new GridControlRange(0, rng.Column, Grid.Adapter.RowsCount, rng.ColumnsCount));
					}
					break;
				case GridSelectionMode.Row:
				case GridSelectionMode.RowRange:
					{
						Grid.Refresh(new GridControlRange(rng.Row, 0, rng.RowsCount, Grid.Adapter.ColumnsCount));
					}
					break;
				case GridSelectionMode.Column:
				case GridSelectionMode.ColumnRange:
					{
						Grid.Refresh(new GridControlRange(0, rng.Column, Grid.Adapter.RowsCount, rng.ColumnsCount));
					}
					break;
				case GridSelectionMode.MultiRange:
					foreach (var selectedRange in ranges)
					{
						Grid.Refresh(new GridControlRange(selectedRange.Row, 0, selectedRange.RowsCount, Grid.Adapter.ColumnsCount));
						Grid.Refresh(new GridControlRange(0, selectedRange.Column, Grid.Adapter.RowsCount, selectedRange.ColumnsCount));
					}
					break;
				case GridSelectionMode.ListBox:
					foreach (GridControlRange r in ranges)
					{
						Grid.Refresh(new GridControlRange(r.Row, 0, r.RowsCount, Grid.Adapter.ColumnsCount));
					}
					break;
				case GridSelectionMode.MultiColumns:
					foreach (GridControlRange r in ranges)
					{
						Grid.Refresh(new GridControlRange(0, r.Column, Grid.Adapter.RowsCount, r.ColumnsCount));
					}
					break;
			}
		}


		/// <summary>
		/// Gets the number of times a cell, row or column has been selected
		/// </summary>
		/// <param name="range">Range to check</param>
		/// <returns>Number of times selected</returns>
		public int GetSelectedTimes(GridControlRange range)
		{
			if (SelectedRanges == null || range == null)
			{
				return 0;
			}
			// A negative row asks about a whole column; it counts only in cell or column modes and
			// is 0 otherwise.
			if (range.Row < 0)
			{
				if (GridSelectionModeEx.IsCellSelection(SelectionMode) || GridSelectionModeEx.IsColumnSelection(SelectionMode))
				{
					return SelectedRanges.Count(r => r.ContainsColumn(range.Column));
				}
				return 0;
			}
			if (range.Column < 0)
			{
				if (GridSelectionModeEx.IsCellSelection(SelectionMode) || GridSelectionModeEx.IsRowSelection(SelectionMode))
				{ 
					return SelectedRanges.Count(r => r.ContainsRow(range.Row));
				}
				return 0;
			}
			// Example: in MultiRange with ranges over rows 0-2 and rows 1-4, both spanning column
			// 0, cell (1, 0) intersects both and returns 2.
			return SelectedRanges.Count(r => r.Intersects(range));
		}

		/// <summary>
		/// Adjusts the range to the selection mode.
		/// </summary>
		/// <param name="ranges">Selected Ranges.</param>
		/// <returns>Array of adjusted ranges.</returns>
		internal IReadOnlyList<GridControlRange> AdjustSelection(IEnumerable<GridControlRange> ranges)
		{
			if (ranges == null || SelectionMode == GridSelectionMode.None)
			{
				return null;
			}

			// filter on null, and intersect with navigable range
			IReadOnlyList<GridControlRange> sel = CoerceSelectedRanges(ranges);
			sel = sel?.Select(rng => rng.Intersection(NavigableRange)).ToArray();
			if (sel == null || sel.Count == 0)
			{
				return null;
			}

			// adjust all ranges
			if (GridSelectionModeEx.IsMultiRange(SelectionMode))
			{
				// Multi-range modes keep every range; all other modes keep only the first
				// surviving range and drop the rest.
				return sel.Select(r => AdjustSelection(r)).ToArray();
			}
			return new[] { AdjustSelection(sel[0]) };
		}

		// adjusts a single range
		internal GridControlRange AdjustSelection(GridControlRange rng)
		{
			if (rng == null)
			{
				return null;
			}
			switch (SelectionMode)
			{
				case GridSelectionMode.None: 
					break;
				case GridSelectionMode.Cell: 
					return new GridControlRange(rng.Row, rng.Column); // single cell
				case GridSelectionMode.CellRange:  
				case GridSelectionMode.MultiRange: 
					return rng;
				case GridSelectionMode.Row:  
					// Example: rng at row 4 spanning 3 rows, with the navigable range starting at
					// column 1 and 10 columns wide, gives row 4, column 1, 1 row, 10 columns. The
					// requested row count is ignored.
					return new GridControlRange(rng.Row, NavigableRange.Column, 1, NavigableRange.ColumnsCount); // single row, extend columns
				case GridSelectionMode.ListBox: 
				case GridSelectionMode.RowRange:  
					return new GridControlRange(rng.Row, NavigableRange.Column, rng.RowsCount, NavigableRange.ColumnsCount); // row range, extend columns
				case GridSelectionMode.Column:  
					return new GridControlRange(NavigableRange.Row, rng.Column, NavigableRange.RowsCount, 1); // single column, extend rows
				case GridSelectionMode.MultiColumns:   
				case GridSelectionMode.ColumnRange: 
					return new GridControlRange(NavigableRange.Row, rng.Column, NavigableRange.RowsCount, rng.ColumnsCount); // column range, extend rows
			}
			// None reaches here and yields null, as does any mode not listed.
			return null;
		}

		/// <summary>
		///  removes null ranges or empty intersections with navigable range
		/// </summary>
		/// <param name="ranges">Ranges to coerce</param>
		private IReadOnlyList<GridControlRange> CoerceSelectedRanges(IEnumerable<GridControlRange> ranges)
		{
			var list = new List<GridControlRange>();
			if (ranges != null)
			{
				foreach (var range in ranges)
				{
					if (range == null)
					{
						continue;
					}
					var coerced = range.Intersection(NavigableRange);
					// Ranges with no overlap with the navigable range are skipped.
					if (coerced == null)
					{
						continue;
					}
					list.Add(coerced);
				}
			}
			// An empty result is returned as null, so no selection is always represented as null
			// rather than an empty list.
			return list.Count <= 0 ? null : list;
		}
	}
}
