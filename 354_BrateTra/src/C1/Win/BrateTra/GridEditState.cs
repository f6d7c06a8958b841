/*
 * Keeps a blank placeholder row at the end of the grid and handles adding, cancelling and deleting
 * rows through it. UpdateNewRow inserts or removes the placeholder according to CanAddRow and
 * records its position in NewRowIndex. When the cursor enters the placeholder, HandleCellMove
 * calls AddNewRow, which turns it into a real row and sets PendingAdd and CanCancelAdd. Leaving
 * that row (HandleSelectionChanged) or pressing Escape (TryCancelNewRow) goes through
 * CancelNewRow, while Delete removes the selected rows. The Updating flag blocks re-entry, and
 * SuppressEvents is raised around programmatic adds and cancels.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
namespace C1.Win.BrateTra
{
	/// <summary>
	/// Helper class that implements the <b>AllowNew</b> and <b>AllowDelete</b>
	/// functionality of the grid.
	/// </summary>
	internal class GridEditState
	{
		internal Grid2 Host;
		internal bool AllowAddFlag;
		internal bool AllowDeleteFlag;
		/// <summary>
		/// Set once AddNewRow has really added a row. Cleared by SetPosition or by the selection
		/// moving to another row.
		/// </summary>
		internal bool PendingAdd;
		/// <summary>
		/// Re-entry guard held while UpdateNewRow runs. AddNewRow and CancelNewRow refuse to act
		/// while it is set.
		/// </summary>
		internal bool Updating;
		internal bool NewRowAdded;
		internal bool SuppressEvents;
		/// <summary>
		/// Index of the placeholder in rows.List, or -1 when there is none.
		/// </summary>
		internal int NewRowIndex;
		internal int CurrentRow;
		private int _currentCol;
		internal bool CanCancelAdd;

		internal GridEditState(Grid2 grid)
		{
			Host = grid;
			NewRowIndex = -1;
			CurrentRow = -1;
			_currentCol = -1;
		}
		/// <summary>
		/// The setter recomputes the placeholder at once, so turning adding off removes the blank
		/// row.
		/// </summary>
		internal bool AllowAdd
		{
			get {return AllowAddFlag;}
			set 
			{
				AllowAddFlag = value;
				UpdateNewRow();
			}
		}
		internal bool AllowDelete
		{
			get {return AllowDeleteFlag;}
			set {AllowDeleteFlag = value;}
		}
		/// <summary>
		/// Needs both the flag and, when bound, a list that allows new items. A null bound list
		/// counts as not allowed.
		/// </summary>
		internal bool CanAddRow()
		{
			if(!AllowAddFlag)
				return false;

			if(Host.HasAnyDataSource())
			{
				IBindingList list = Host.DataSource.Value;
				if(list == null || !list.AllowNew)
					return false;
			}
			return true;
		}
		internal bool CanDeleteRow()
		{
			if(!AllowDeleteFlag)
				return false;

			if(Host.HasAnyDataSource())
			{
				IBindingList list = Host.DataSource.Value;
				if(list == null || !list.AllowRemove)
					return false;
			}
			return true;
		}
		internal bool UpdateNewRow()
		{
			NewRowIndex = -1;

			RowCollection rows = Host.Rows;
			if(rows == null)
				return false;

			// NewRowIndex has already been reset to -1, so while rows are updating or binding is
			// completing, no placeholder is reported.
			if(Host.Grid.IsRowsUpdating() || Host.Grid.BindingCompleting)
				return false;

			bool allowAdd = CanAddRow();

			// allowAdd is computed first, but a nested call still returns false rather than the
			// real permission.
			if(Updating)
				return false;

			Updating = true;

			Row newrow = rows.GetLastDataRow();
			bool isnew = newrow != null ? newrow.IsNew : false;

			if(allowAdd)
			{
				if(!isnew)
				{
					// add blank row
					rows.InsertRowWithFlags(rows.Count, 
						false, RowFlag.IsNewRow, 0).Style = Host.Styles[SellaRexEnum.NewRow];
				}
				NewRowIndex = rows.List.IndexOf(rows.GetLastDataRow());
			}

			// Example: adding is switched off while the last data row is the placeholder, so that
			// row is removed and the index cleared.
			if(isnew && !allowAdd)
			{
				// remove blank row
				rows.RemoveRowAt(rows.Count - 1, false, false);
				NewRowIndex = -1;
			}
			Updating = false;
			return allowAdd;
		}
        /// <summary>
        /// Returns true when the key was consumed. Escape tries to cancel a pending add, and Delete
        /// removes the selected rows.
        /// </summary>
        internal bool HandleKeyDown(BrateTraBase grid, KeyEventArgs args)
        {
            if (args.KeyCode == Keys.Escape &&
                !args.Handled)
            {
                return TryCancelNewRow(grid);
            }
            if (args.KeyCode == Keys.Delete &&
                CanDeleteRow() &&
                !args.Handled)
            {
                // Counting first means OnAfterDeleteRow fires once, and only if at least one row
                // was actually removed.
                int rowCnt = grid.Rows.Count;

                try
                {
                    grid.BeginUpdate();
                    if (grid.SelectionMode == SelectionModeEnum.ListBox)
                    {
                        foreach (Row row in (IEnumerable)grid.Rows.Selected)
                        {
                            if (!row.IsMarked)
                            {
                                RowColEventArgs e = new RowColEventArgs(row.Index, -1);
                                grid.OnBeforeDeleteRow(e);
                                if (!e.Cancel)
                                    grid.Rows.Remove(e.Row);
                            }
                        }
                    }
                    else
                    {
                        CellRange r = grid.Selection;
                        // Outside ListBox mode, rows are deleted only when the selection spans
                        // every scrollable column or the mode selects whole rows.
                        if ((r.c1 == grid.Cols.Fixed && r.c2 == grid.Cols.Count - 1) ||
                            grid.SelectionMode == SelectionModeEnum.Row ||
                            grid.SelectionMode == SelectionModeEnum.RowRange)
                        {
                            RowCollection rows = grid.Rows;
                            // A selection that starts inside the fixed rows deletes nothing.
                            if (r.r1 >= rows.Fixed)
                            {
                                // Walks bottom-up so that removals do not shift rows not yet
                                // visited. For selected rows 3 to 5, the order is 5, 4, 3.
                                for (int i = r.r2; i >= r.r1; i--)
                                {
                                    if (i < rows.Count && !rows[i].IsMarked)
                                    {
                                        RowColEventArgs e = new RowColEventArgs(i, -1);
                                        grid.OnBeforeDeleteRow(e);
                                        if (!e.Cancel)
                                            rows.Remove(e.Row);
                                    }
                                }
                            }
                        }
                    }

                }
                finally
                {
                    // Runs in finally so the grid leaves update mode even if a delete handler
                    // throws.
                    grid.EndUpdate();
                }

                if (grid.Rows.Count != rowCnt)
                    grid.OnAfterDeleteRow(new RowColEventArgs(-1, -1));

                return true;
            }
            return false;
		}

        internal void SetPosition(int row, int col)
        {
            CurrentRow = row;
            _currentCol = col;
            NewRowAdded = false;
            PendingAdd = false;
        }
        /// <summary>
        /// Returns false only when the cursor enters the placeholder and AddNewRow refuses to add.
        /// </summary>
        internal bool HandleCellMove(int row, int col)
        {
			bool _getOut = false;
			CurrentRow = row;
			_currentCol = col;
			// A cell inside a merged range whose bottom row is the placeholder also counts as
			// entering it.
			int mergedRow = GetMergedRow( row, col);
			if(!NewRowAdded)
			{
				if(row == NewRowIndex || mergedRow == NewRowIndex)
				{
                    SuppressEvents = true;
					if(AddNewRow()) 
					{
						NewRowAdded = true;
						BrateTraBase grid = Host.Grid;
						// Reselects only when neither the cursor nor the selection end is already
						// on the target cell.
						if(grid.Row != row || grid.Col != col)
							if(grid.RowSel != row || grid.ColSel != col)
                                Host.Grid.Select(row, col);
					}
					else
						_getOut = true;
                    SuppressEvents = false;
				}
				else
				{
					NewRowAdded = false;
				}
			}
			return !_getOut;
        }
		/// <summary>
		/// Bottom row of the merged range at the cell when the grid is a BrateTra, otherwise the
		/// row itself.
		/// </summary>
		private int GetMergedRow(int row, int col)
		{
			int mergedRow = row;
			BrateTra grid2 = Host.Grid as BrateTra;
			if(grid2 != null)
				mergedRow = grid2.GetMergedRange(row, col).BottomRow;
			return mergedRow;
		}
		internal void ResetNewRowFlag(bool value)
		{
			NewRowAdded = false;
		}
        internal void HandleSelectionChanged(int row, int col)
        {
            // The added row sits just above the placeholder, at NewRowIndex - 1. Moving anywhere
            // else while an add is pending cancels it, and a target at or past the placeholder is
            // clamped to NewRowIndex.
            if (row != NewRowIndex - 1 && PendingAdd)
            {
                SuppressEvents = true;
                if (CancelNewRow())
                {
                    NewRowAdded = false;
                    if (row >= NewRowIndex)
                        row = NewRowIndex;
                    Host.Grid.Select(row, col);
                }
                SuppressEvents = false;
            }
            if (row != CurrentRow)
            {
                PendingAdd = false;
                CanCancelAdd = false;
            }
        }
        /// <summary>
        /// The current cell's merged bottom row must be the last data row and still be the
        /// placeholder. Unbound grids convert it in place; bound grids add an item through
        /// Host.Rows.Add and map its binding index to the cursor row.
        /// </summary>
        internal bool AddNewRow()
        {
			BrateTraBase grid = Host.Grid;
			if(!CanAddRow() || Updating)
				return false;

			RowCollection rows = grid.Rows;
			if(rows == null)
				return false;

			int mergedRow = GetMergedRow(CurrentRow, _currentCol);
			int rowcount = rows.GetDataRowCount();

			// Example: with 5 data rows, the merged bottom row must be 4.
			if(rowcount <= 0 ||
				CurrentRow < rows.Fixed ||
				mergedRow != rowcount - 1)
				return false;

			Row newRow = rows[mergedRow];
			if (!newRow.IsNew)
				return false;

			RowColEventArgs e = new RowColEventArgs(CurrentRow,-1);
			grid.OnBeforeAddRow(e);

			if (e.Cancel)
				return false;

			if(!Host.HasAnyDataSource())
			{
				newRow.Selected = false;
				newRow.Style = null;
				newRow.SetFlag(RowFlag.IsNewRow, false);
				rows.OnNewRowAdded();
				rows.Update(rows.Count - 1);
				grid.Helper.ColResized();

				if(newRow != null)
					newRow.Invalidate();
			}
			else
			{
				grid.Helper.ColResized();
				Row dbRow = Host.Rows.Add();
				if (dbRow != null)
					grid.Helper.SetRowBindingIndex( dbRow.Index, grid.Row);
			}

			// If the row count equals the earlier data-row count, the add is treated as cancelled.
			// The method still returns true.
			if(rows.Count == rowcount) // Add row was cancelled by list or delete row possibly.
			{
				grid.Select(grid.Row, grid.Col, true);
				grid.OnCancelAddRow(e);
			}
			else
			{ // row was really added
				grid.OnAfterAddRow(e);
				PendingAdd = true;
				CanCancelAdd = true;
			}
			return true;
		}
		/// <summary>
		/// Escape cancels only on the added row itself, outside the fixed rows, and while
		/// CanCancelAdd is still set.
		/// </summary>
		bool TryCancelNewRow(BrateTraBase grid)
		{
			return AllowAddFlag && CurrentRow == NewRowIndex - 1 && 
				CanCancelAdd && grid.Row == CurrentRow && 
				grid.Row >= grid.Rows.Fixed && CancelNewRow();
		}
		/// <summary>
		/// OnCancelAddRow is raised before the removal. A row still flagged IsNew is the
		/// placeholder itself and is never removed here.
		/// </summary>
		internal bool CancelNewRow()
		{
			BrateTraBase grid = Host.Grid;
			if(!CanAddRow() || Updating)
				return false;

			RowCollection rows = grid.Rows;
			if(rows == null)
				return false;

			int rowcount = rows.Count;
			if(	rowcount <= 0 ||
				CurrentRow != NewRowIndex - 1 ||
				CurrentRow > rows.Count-1 ||
				CurrentRow < rows.Fixed)
				return false;

			if(rows[CurrentRow].IsNew)
				return false;

			grid.OnCancelAddRow( new RowColEventArgs(CurrentRow,-1));

			rows.RemoveRowAt(CurrentRow,true, true);
			rows.Update(rows.Count - 1);

			// An unchanged count means the removal was refused, so only the edit is cancelled and
			// the selection is refreshed.
			if(rows.Count == rowcount)
			{ // just cancel edit, row was not removed
				grid.Select(grid.Row, grid.Col, true);
			}
			CanCancelAdd = false;
			return true;
		}
		/// <summary>
		/// Clears all positions and flags, then rebuilds the placeholder from the current
		/// permissions.
		/// </summary>
		internal void Reset()
		{
			NewRowIndex = CurrentRow = -1;
			Updating = NewRowAdded = SuppressEvents = CanCancelAdd = false;
			UpdateNewRow();
		}
	}
}
