using System;
using System.Drawing;
using C1.Util.Localization;

namespace C1.Win.BrateTra
{
	#region GridSelection

	/// <summary>
	/// Holds the grid's current selection range and the row and column objects at its corners, so
	/// the range can be re-located after rows or columns are inserted, removed or moved.
	/// </summary>
	internal class GridSelection
	{
		internal af Grid;
		internal SelectionModeEnum SelectionMode = SelectionModeEnum.Default;
		// current selection range
		internal CellRange Range;
		internal RowCol RowStart;
		internal RowCol RowEnd;
		internal RowCol ColStart;
		internal RowCol ColEnd;
		internal CellRange RangeBefore;
		internal CellRange RangeAfter;
		internal bool Suspended;

		// ctor
		internal GridSelection(af grid)
		{
			Grid = grid;
			// A start of -2 in both row and column is the initial value; IsOutOfRange accepts -2
			// and ClampIndex uses -2 for a whole-grid selection.
			Range = new CellRange(Grid, -2, -2);
		}

		// current selection mode
		internal SelectionModeEnum GetMode()
		{
			return SelectionMode;
		}

		internal void SetMode(SelectionModeEnum value)
		{
			// Setting the same mode again does nothing, so no repaint is raised.
			if (SelectionMode == value) return;
			// clear selected rows when leaving list box mode
			if (SelectionMode == SelectionModeEnum.ListBox)
			{
				RowCollection rows = Grid.hv;
				for (int r = 0; r < Grid.hv.Count; r++)
					rows[r].a(GridOptionFlags.Flag2, false);
			}
			SelectionMode = value;

			// make sure grid is updated when mode changes
			Grid.a(GridChangedTypeEnum.RepaintGrid);
		}

		/// <summary>
		/// Changes the selection in the order BeforeSelChange, SetRange, current cell,
		/// AfterSelChange, repaint; handlers of BeforeSelChange still see the old Range.
		/// </summary>
		internal void SelectRange(BrateTraBase cellBrowser, CellRange rng, bool scrollIntoView)
		{
			// compare:
			if (SelectionMode != SelectionModeEnum.ListBox && rng.Equals(Range))
				return;

			// check range
			if (IsOutOfRange(rng))
				throw new System.IndexOutOfRangeException(Localizer.a("Invalid parameters for Select method."));

			// check if finishing edit is allowed
			if (!cellBrowser.FinishEditing())
				return;

			// check if range is valid
			if (IsOutOfRange(rng))
				rng = new CellRange(Grid, -1, -1);

			// smart select flag
			if (SelectionMode == SelectionModeEnum.ListBox) Grid.hv.isSuspended = true;

			// before changed notification
			RangeBefore = Range;
			RangeAfter = rng;
			Grid.a(GridChangedTypeEnum.BeforeSelChange);

			// A BeforeSelChange handler can set Suspended to cancel; nothing has been changed yet
			// at this point.
			if (Suspended)
				return;

			// update all rows and columns as needed
			if (SelectionMode == SelectionModeEnum.ListBox)
			{
				int topSelRow = -1, btmSelRow = -1, selCount = 0;
				RowCollection rows = Grid.hv;
				for (int r = 0; r < rows.Count; r++)
				{
					bool sel = rng.ContainsRow(r);
					// Only rows whose Flag2 state actually changed are counted, so selCount covers
					// changed rows, not selected ones.
					if (rows[r].a(GridOptionFlags.Flag2, sel))
					{
						if (topSelRow < 0) topSelRow = r;
						btmSelRow = r;
						selCount++;
					}
				}

				// change notification for selected rows
				if (selCount > 0 && selCount <= 2)
				{
					// With one or two changed rows each is reported on its own, so a gap between
					// them is not reported as changed; with more, the whole span from top to
					// bottom is reported.
					Grid.a(GridChangedTypeEnum.RowSelected, topSelRow, -1, topSelRow, -1);
					if (btmSelRow != topSelRow)
						Grid.a(GridChangedTypeEnum.RowSelected, btmSelRow, -1, btmSelRow, -1);
				}
				else
					Grid.a(GridChangedTypeEnum.RowSelected, topSelRow, -1, btmSelRow, -1);
			}

			// begin merge

            CellRange oldSel = Range;
												  CellRange newSel = rng;
			switch (SelectionMode)
			{
				// In list box mode only the anchor cell is repainted here, because the row flags
				// changed above were already reported through RowSelected.
				case SelectionModeEnum.ListBox:
					oldSel = new CellRange(Grid, Range.StartRow, Range.StartCol);
					newSel = new CellRange(Grid, rng.StartRow, rng.StartCol);
					break;

				case SelectionModeEnum.Row:
				case SelectionModeEnum.RowRange:
					// handle rows
					int leftCol = cellBrowser.Cols.Fixed;
					int rightCol = cellBrowser.Cols.Count - 1;
					oldSel = new CellRange(Grid, Range.StartRow, leftCol, Range.EndRow, rightCol);
					newSel = new CellRange(Grid, rng.StartRow, leftCol, rng.EndRow, rightCol);
					break;

				case SelectionModeEnum.Column:
				case SelectionModeEnum.ColumnRange:
					// columns
					int topRow = cellBrowser.Rows.Fixed;
					int bottomRow = cellBrowser.Rows.Count - 1;
					oldSel = new CellRange(Grid, topRow, Range.StartCol, bottomRow, Range.EndCol);
					newSel = new CellRange(Grid, topRow, rng.StartCol, bottomRow, rng.EndCol);
					break;

				default:
					// cells
					CellRange intRng = Range.ExpandToEdge(rng);
					if (intRng.IsValid)
						oldSel = newSel = intRng;
					break;
			}
			// end merge

			// change the actual selection
			SetRange(rng);

			// update the current cell
			Grid.ih.b(rng.StartRow, rng.StartCol);

			// AfterChanged notification
			Grid.a(GridChangedTypeEnum.AfterSelChange);

			// repaint old selection
			Grid.a(GridChangedTypeEnum.RepaintRange, oldSel);

			if (scrollIntoView)
			{
				// The grid is updated before ShowCell so scrolling works on current layout;
				// ShowCell goes to the end cell, the cell the user is extending toward.
				Grid.a(GridChangedTypeEnum.Update);
				cellBrowser.ShowCell(Range.EndRow, Range.EndCol);
			}

			// and new one
			Grid.a(GridChangedTypeEnum.RepaintRange, newSel);
		}

		/// <summary>
		/// Changes the row selection for list box style clicks; a null selrows means a single row
		/// is toggled, otherwise the anchor is kept and the block is extended to row r.
		/// </summary>
		internal void SelectCellInRows(BrateTraBase cellBrowser, int r, int c, bool select, RowCollection selrows)
		{
			// accept the operation?
			af grid = Grid;
			RowCollection rows = grid.hv;
			if (!cellBrowser.FinishEditing()) return;

			// smart select for many rows
			rows.isSuspended = true;

			// update all rows as needed
			if (selrows == null)
			{
				// update the range AFTER sending BeforeSelChange to allow using the OLD selection in event handler
				RangeBefore = RangeAfter = Range;
				// RangeAfter is a copy of the range struct, so changing it here leaves Range as it
				// was while BeforeSelChange runs.
				RangeAfter.StartRow = RangeAfter.EndRow = r;

				// before changed notification
				grid.a(GridChangedTypeEnum.BeforeSelChange);

				// avoid handling to occur inside event
				if (Suspended) return;

				// repaint old selection
				grid.a(GridChangedTypeEnum.RepaintRange, Range);
				Range.StartRow = Range.EndRow = r;
				// The column moves only when c is a scrollable column; clicks on fixed columns
				// keep the current column.
				if (c >= grid.hw.Fixed) Range.StartCol = Range.EndCol = c;
				rows[r].a(GridOptionFlags.Flag2, select);
				grid.a(GridChangedTypeEnum.RowSelected, Range);

				// changed notification
				grid.a(GridChangedTypeEnum.AfterSelChange, r, -1);
				return;
			}

			// for block selection we need to iterate over all rows and notify the ones that changed
			int selrow1 = -1, selrow2 = -1;

			// update the range AFTER sending
			// BeforeSelChange to allow using the OLD
			// selection in event handler
			RangeBefore = RangeAfter = Range;
			RangeAfter.EndRow = r;

			// before changed notification
			grid.a(GridChangedTypeEnum.BeforeSelChange);

			// Here a suspended selection turns off the row suspension and returns, as the
			// single-row branch above does.
			if (Suspended)
			{
				rows.isSuspended = false;
				return;
			}

			// notify cells about to be deselected
			int row;
			bool selected;
			for (row = Range.TopRow; row <= Range.BottomRow; row++)
			{
				if (!RangeAfter.ContainsRow(row))
				{
					// Rows leaving the block go back to their state in selrows, so rows selected
					// before the drag began stay selected.
					selected = selrows.Contains(rows[row]);
					if (rows[row].a(GridOptionFlags.Flag2, selected))
					{
						if (selrow1 < 0) selrow1 = row;
						selrow2 = row;
					}
				}
			}

			// notify cells about to be selected
			Range = RangeAfter;
			for (row = Range.TopRow; row <= Range.BottomRow; row++)
			{
				if (rows[row].a(GridOptionFlags.Flag2, select))
				{
					if (selrow1 < 0) selrow1 = row;
					selrow2 = row;
				}
			}

			// send RowSelected notification
			grid.a(GridChangedTypeEnum.RowSelected, selrow1, -1, selrow2, -1);

			// changed notification
			grid.a(GridChangedTypeEnum.AfterSelChange, selrow1, -1, selrow2, -1);

			// make sure the current cell is visible
			cellBrowser.ShowCell(r, c);
		}

		internal bool IsCellSelected(int r, int c)
		{
			// Fixed cells never count as selected in row or column modes, nor through the row or
			// column Selected flags below.
			bool fixedcell = Grid.p(r, c);

			switch (SelectionMode)
			{
				case SelectionModeEnum.Cell:
					if (r == Range.StartRow && c == Range.StartCol) return true;
					break;
				case SelectionModeEnum.CellRange:
					if (Range.Contains(r, c)) return true;
					break;
				case SelectionModeEnum.Default:
					if (Range.Contains(r, c)) return true;
					break;
				case SelectionModeEnum.Row:
					if (r == Range.StartRow && !fixedcell) return true;
					break;
				case SelectionModeEnum.RowRange:
					if (Range.ContainsRow(r) && !fixedcell) return true;
					break;
				case SelectionModeEnum.Column:
					if (c == Range.StartCol && !fixedcell) return true;
					break;
				case SelectionModeEnum.ColumnRange:
					if (Range.ContainsCol(c) && !fixedcell) return true;
					break;
			}

			// Falls back to the Selected flag of the row or column, so rows marked in list box
			// mode show as selected in any mode.
			af grid = Grid;
			return (
				!grid.p(r, c) &&
				(grid.hv[r].Selected || grid.hw[c].Selected));
		}

		// Is the selection a range of cells, as opposed to a single cell or
		// a complete row or column?
		internal bool IsRangeMode()
		{
			switch (SelectionMode)
			{
				case SelectionModeEnum.Cell:
				case SelectionModeEnum.Row:
				case SelectionModeEnum.Column:
					return false;
				default: // handles all other cases
					return true;
			}
		}

		// Is the cell specified by r and c the anchor of the selection?
		internal bool IsAnchorCell(int r, int c)
		{
			return (r == Range.StartRow && c == Range.StartCol);
		}

		/// <summary>
		/// The current cell is not available when the anchor lies outside the cells (for example -1
		/// with no selection).
		/// </summary>
		internal bool IsCurrentCellAvailable()
		{
			return !Grid.m(Range.StartRow, Range.StartCol);
		}

		internal CellRange GetRange()
		{
			return Range;
		}

		internal Point GetFocusPoint()
		{
			return new Point(Range.StartCol, Range.StartRow);
		}

		// check if new range is valid		
		internal bool IsOutOfRange(CellRange rng)
		{
			// check range
			if (rng.StartRow < -2 || rng.StartCol < -2 ||
				rng.EndRow < -2 || rng.EndCol < -2)
				return true;

			af grid = Grid;
			int maxrow = grid.hv.Count - 1;
			if (rng.StartRow > maxrow || rng.EndRow > maxrow)
				return true;

			int maxcol = grid.hw.Count - 1;
			if (rng.StartCol > maxcol || rng.EndCol > maxcol)
				return true;

			return false;
		}

		// update internal selection (after hiding rows, for example)
		internal void ClampRange()
		{
			// Each corner is clamped on its own; events are raised only when at least one corner
			// index moved.
			RangeAfter = RangeBefore = Range;
			af grid = Grid;

			// update position of the start and end rows and columns
			ClampIndex(grid.hv, ref RangeAfter.StartRow, ref RowStart);
			ClampIndex(grid.hv, ref RangeAfter.EndRow, ref RowEnd);
			ClampIndex(grid.hw, ref RangeAfter.StartCol, ref ColStart);
			ClampIndex(grid.hw, ref RangeAfter.EndCol, ref ColEnd);

			if (!RangeAfter.Equals(RangeBefore))
			{
				// before changed notification
				Grid.a(GridChangedTypeEnum.BeforeSelChange);
				Range = RangeAfter;

				// AfterChanged notification
				Grid.a(GridChangedTypeEnum.AfterSelChange);
			}
		}

		// update caching structure when arrays of rows and columns change
		internal void ClampIndex(RowColCollection hv, ref int index, ref RowCol rowcol)
		{
			// no selection:
			if (index == -1)
			{
				rowcol = null;
				return;
			}
			// indices inside the fixed area move to the first scrollable one
			if (index < hv.Fixed && hv.Count > hv.Fixed)
			{
				index = hv.Fixed;
				rowcol = hv[index];
				return;
			}
			// just another simple check:
			if (index >= 0 && index < hv.Count && hv[index] == rowcol) return;
			// update using rowcol
			if (rowcol != null && hv.Count >= hv.Fixed)
			{
				int idx = hv.items.IndexOf(rowcol);
				// A cached item that has moved into the fixed area is ignored, so the corner never
				// lands on a fixed row or column.
				if (idx > -1 && idx >= hv.Fixed)
				{
					index = idx;
					return;
				}
			}
			// use index
			if (index >= hv.Count)
			{
				// Example: with 10 items, 2 of them fixed, index 12 becomes 9; with 2 items, both
				// fixed, the index becomes 1, which is below Fixed, so it is set to -2.
				index = hv.Count - 1;
				// shrink: ensure that non-fixed rows/cols are always positioned after fixed ones
				if (index < hv.Fixed) index = -2; // whole grid selection
			}
			// set rowcol also:
			rowcol = index > -1 ? hv[index] : null;
		}

		// clear cached rows
		internal void ClearRowRefs()
		{
			RowStart = RowEnd = null;
		}

		// set caching structure when arrays of rows and columns change
		internal void SetRange(CellRange rng)
		{
			af grid = Grid;
			Range = rng;
			// Negative indices for no selection or the whole grid leave the cache null instead of
			// indexing the collection.
			RowStart = grid.c(rng.StartRow) ? null : grid.hv[rng.StartRow];
			RowEnd = grid.c(rng.EndRow) ? null : grid.hv[rng.EndRow];
			ColStart = grid.b(rng.StartCol) ? null : grid.hw[rng.StartCol];
			ColEnd = grid.b(rng.EndCol) ? null : grid.hw[rng.EndCol];
		}
	}
	#endregion
}
