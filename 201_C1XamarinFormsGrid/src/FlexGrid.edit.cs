/*
 * Manages row-level editing on top of the base class's cell editing. A row enters edit mode,
 * raising BeginningRowEdit and then either preparing the new row or calling BeginEdit on an
 * IEditableObject item, before the cell editor opens. It leaves edit mode when the cursor moves to
 * another row or a caller finishes it: RowEditEnding is raised, the item is ended, cancelled,
 * written back or inserted, and then RowEditEnded is raised. _editingRow, _removingRow and
 * _editingRowState are the shared state. A one-slot semaphore serializes starting and finishing,
 * and the transitional states make IsBusy refuse new edits. Delete either clears cell content or
 * removes rows, depending on SelectionMode, and cancels any row edit first.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using C1.CollectionView;
using C1.Xamarin.Forms.Core;
using C1.Xamarin.Forms.Grid.Resources;

namespace C1.Xamarin.Forms.Grid
{
    partial class FlexGrid
    {
        /// <summary>
        /// Index of the row in edit mode, or -1. The row-change handlers keep it in step with
        /// inserts, moves and removals.
        /// </summary>
        private int _editingRow = -1;
        /// <summary>
        /// Row currently being removed by DeleteRows, or -1. GetRowEditingState reports Removing
        /// for it.
        /// </summary>
        private int _removingRow = -1;
        /// <summary>
        /// With an initial count of 1, only one start or finish of a row edit can be inside the
        /// protected section at a time.
        /// </summary>
        private SemaphoreSlim _editingRowSemaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Begins an edit operation on the specified cell.
        /// </summary>
        /// <param name="row">An integer that specifies the zero-based index of the cell referenced.</param>
        /// <param name="col">An integer that specifies the zero-based index of the column 
        /// containing the cell to edit.</param>
        /// <param name="fullEdit">A Boolean that indicates whether the cell is in edit mode for editing only or for selecting.</param>
        public override bool StartEditing(int row, int col, bool fullEdit = true)
        {
            // Synchronous wrapper. If the asynchronous path has not already completed, for example
            // because it is waiting on the semaphore or an asynchronous commit, it returns false
            // instead of blocking. That task keeps running and may still start the edit later.
            var t = StartEditingAsync(row, col, fullEdit);
            if (t.Status != TaskStatus.RanToCompletion)
            {
                return false;
            }
            return t.Result;
        }

        /// <summary>
        /// Begins an edit operation on the specified cell.
        /// </summary>
        /// <param name="row">An integer that specifies the zero-based index of the cell referenced.</param>
        /// <param name="col">An integer that specifies the zero-based index of the column 
        /// containing the cell to edit.</param>
        /// <param name="fullEdit">A Boolean that indicates whether the cell is in edit mode for editing only or for selecting.</param>
        public async Task<bool> StartEditingAsync(int row, int col, bool fullEdit = true)
        {
            // Remembers whether a row edit already existed, so a row edit opened only for this
            // call can be cancelled if the cell editor does not open.
            bool wasRowEditing = _editingRow >= 0;
            var rowNewCol = await StartRowEditing(row, col);
            if (!rowNewCol.Item1) return false;
            // StartRowEditing can move the column when starting the new row, so the cell editor
            // uses the adjusted column.
            col = rowNewCol.Item2;

            var isCellEditing = base.StartEditing(row, col, fullEdit);
            if (!wasRowEditing && !isCellEditing)
            {
                await FinishRowEditing(true, false);
            }
            return isCellEditing;
        }

        /// <summary>
        /// Moving the cursor to another row commits the open row edit. The request is cancellable,
        /// so a RowEditEnding handler can keep the row in edit mode.
        /// </summary>
        internal override async void OnCursorChanged(GridCellRange range)
        {
            base.OnCursorChanged(range);
            if (_editingRow >= 0 && range != null && range.Row != _editingRow)
            {
                await FinishRowEditing(false);
            }
        }

        /// <summary>
        /// Only the edited or removing row reports the shared state. All other rows report Normal.
        /// </summary>
        internal GridRowEditingState GetRowEditingState(int row)
        {
            if (row == _editingRow || row == _removingRow)
            {
                return _editingRowState;
            }
            return GridRowEditingState.Normal;
        }

        /// <summary>
        /// Transitional states during which StartRowEditing refuses any new row edit.
        /// </summary>
        private bool IsBusy => _editingRowState == GridRowEditingState.Finishing ||
            _editingRowState == GridRowEditingState.Beginning ||
            _editingRowState == GridRowEditingState.Removing;

        /// <summary>
        /// Returns whether the row can be edited, together with the column to use. It refuses when
        /// read-only or busy, succeeds at once if the row is already in edit, and otherwise
        /// finishes the previous row edit, which may be vetoed. It then takes the semaphore and
        /// checks again, because another caller may have started this row while it was waiting.
        /// </summary>
        private async Task<Tuple<bool, int>> StartRowEditing(int row, int col)
        {
            if (IsReadOnly || IsBusy)
            {
                return new Tuple<bool, int>(false, col);
            }
            if (_editingRow == row)
            {
                return new Tuple<bool, int>(true, col);
            }

            if (!await FinishRowEditing(false))
            {
                return new Tuple<bool, int>(false, col);
            }

            try
            {
                await _editingRowSemaphore.WaitAsync();

                if (_editingRow == row)
                {
                    return new Tuple<bool, int>(true, col);
                }

                var r = Rows[row];
                if (r.IsReadOnly)
                {
                    return new Tuple<bool, int>(false, col);
                }
                var r2 = r as GridBoundRow;
                // The && binds tighter than ||, so row edit mode applies to the new row, or to a
                // bound row whose view allows replacing it and whose cell is editable. Any other
                // editable row returns true without entering row edit mode.
                if (r == NewRow || r2 != null && r2.CollectionView.CanReplace(r2.DataIndex) && CellFactory.AllowEditing(new GridCellRange(row, col)))
                {
                    var e = new GridCellEditEventArgs(true, GridCellType.Cell, new GridCellRange(row, -1), null, false);
                    OnBeginningRowEdit(e);
                    if (!e.Cancel)
                    {
                        _editingRow = row;
                        // The Beginning state is shown in every row-header column while the new
                        // row is prepared or BeginEdit runs, and is redrawn again once editing has
                        // begun.
                        _editingRowState = GridRowEditingState.Beginning;
                        for (int j = 0; j < CellFactory.RowHeaderColumnsCount; j++)
                        {
                            Refresh(GridCellType.RowHeader, new GridCellRange(_editingRow, j));
                        }

                        try
                        {
                            if (r == NewRow)
                            {
                                StartNewRow(ref col);
                            }
                            else
                            {
                                var ie = r2.DataItem as IEditableObject;
                                if (ie != null)
                                {
                                    ie.BeginEdit();
                                }
                            }
                            _editingRowState = GridRowEditingState.Editing;
                        }
                        catch
                        {
                            // A failure while starting rolls back to no row edit and reports
                            // false. The exception is not rethrown.
                            _editingRow = -1;
                            _editingRowState = GridRowEditingState.Normal;
                            return new Tuple<bool, int>(false, col);
                        }

                        for (int j = 0; j < CellFactory.RowHeaderColumnsCount; j++)
                        {
                            Refresh(GridCellType.RowHeader, new GridCellRange(_editingRow, j));
                        }
                    }
                    // False only when a BeginningRowEdit handler cancelled.
                    return new Tuple<bool, int>(!e.Cancel, col);
                }
                return new Tuple<bool, int>(true, col);
            }
            finally
            {
                _editingRowSemaphore.Release();
            }
        }

        /// <summary>
        /// Ends the current row edit.
        /// </summary>
        /// <param name="cancelEdits"></param>
        public async Task<bool> FinishRowEditing(bool cancelEdits = false)
        {
            // The public form is always cancellable, so RowEditEnding handlers can keep the row in
            // edit mode by setting Cancel.
            var finishRowEditingTask = await FinishRowEditing(cancelEdits, true);
            return finishRowEditingTask;
        }

        /// <summary>
        /// Closes any open cell editor, then, holding the semaphore, does the following. It returns
        /// true when no row is in edit mode. It raises RowEditEnding, and a veto returns false. It
        /// marks the row Finishing, commits or cancels the item, clears the state, and raises
        /// RowEditEnded with the row index captured beforehand. Callers that pass cancellable as
        /// false cannot be vetoed.
        /// </summary>
        private async Task<bool> FinishRowEditing(bool cancelEdits, bool cancellable)
        {
            try
            {
                FinishEditing(cancelEdits, cancellable);
                await _editingRowSemaphore.WaitAsync();
                if (_editingRow < 0)
                {
                    return true;
                }

                GridCellEditEventArgs e = new GridCellEditEventArgs(cancellable, GridCellType.Cell, new GridCellRange(_editingRow, -1), null, cancelEdits);
                OnRowEditEnding(e);
                if (e.Cancel)
                {
                    return false;
                }

                // Captured because _editingRow is reset to -1 before the final header refresh and
                // before the RowEditEnded arguments are built.
                var editingRow = _editingRow;
                _editingRowState = GridRowEditingState.Finishing;
                for (int j = 0; j < CellFactory.RowHeaderColumnsCount; j++)
                {
                    Refresh(GridCellType.RowHeader, new GridCellRange(editingRow, j));
                }

                try
                {
                    var r = Rows[editingRow];
                    var r2 = r as GridBoundRow;

                    if (r == NewRow)
                    {
                        await FinishNewRow(cancelEdits);
                    }
                    else if (r2 != null)
                    {
                        var ie = r2.DataItem as IEditableObject;
                        if (ie != null)
                        {
                            if (cancelEdits)
                            {
                                ie.CancelEdit();
                            }
                            else
                            {
                                ie.EndEdit();
                            }
                        }
                        // On commit, the edited item is written back through ReplaceAsync at its
                        // data index when the view allows replacing it.
                        if (!cancelEdits && r2.CollectionView.CanReplace(r2.DataIndex))
                        {
                            await r2.CollectionView.ReplaceAsync(r2.DataIndex, r2.DataItem);
                        }
                    }

                    _editingRow = -1;
                    _editingRowState = GridRowEditingState.Normal;
                    for (int j = 0; j < CellFactory.RowHeaderColumnsCount; j++)
                    {
                        Refresh(GridCellType.RowHeader, new GridCellRange(editingRow, j));
                    }
                }
                catch
                {
                    // A failed commit or insert puts the row back into Editing, redraws its
                    // header, and returns false with the row still in edit mode.
                    _editingRowState = GridRowEditingState.Editing;
                    for (int j = 0; j < CellFactory.RowHeaderColumnsCount; j++)
                    {
                        Refresh(GridCellType.RowHeader, new GridCellRange(editingRow, j));
                    }
                    return false;
                }

                e = new GridCellEditEventArgs(false, GridCellType.Cell, new GridCellRange(editingRow, -1), null, cancelEdits);
                OnRowEditEnded(e);

                return true;
            }
            finally
            {
                _editingRowSemaphore.Release();
            }
        }

        private GridNewRow NewRow => _rows.NewRow;

        /// <summary>
        /// Starting at col, walks through at most Columns.Count columns, wrapping around, until it
        /// finds one that allows editing the new row. If none does, col ends where it started. For
        /// example, with 4 columns where column 3 is read-only and column 0 is editable, starting
        /// at 3 gives 0. It then gives the new row the result of New() on the view's item type, or
        /// null without a view, and redraws that row.
        /// </summary>
        private void StartNewRow(ref int col)
        {
            for (int i = 0; i < Columns.Count; i++)
            {
                var c = Columns[col];
                if (c.AllowEditing(NewRow))
                {
                    break;
                }
                col = (col + 1) % Columns.Count;
            }
           
            NewRow.SetDataItem(CollectionView?.GetItemType()?.New());
            Refresh(default(GridCellType?), new GridCellRange(NewRow.Index, 0, NewRow.Index, Columns.Count - 1));
        }

        /// <summary>
        /// The item is inserted at the new row's grid index. An insert that throws is passed on to
        /// the caller, which keeps the row in edit. The new row is cleared when the item is
        /// committed or cancelled.
        /// </summary>
        private async Task FinishNewRow(bool cancelEdits = false)
        {
            if (!cancelEdits)
            {
                // A non-negative source index returned by the insert is mapped back to a grid row,
                // which is scrolled into view.
                int insertedSourceRow = await CollectionView.InsertAsync(NewRow.Index, NewRow.DataItem);
                if (insertedSourceRow >= 0)
                {
                    ScrollIntoView(_rows.GetIndexFromSourceIndex(insertedSourceRow), -1, 8, false);
                }
            }
            NewRow.SetDataItem(null);
            Refresh(default(GridCellType?), new GridCellRange(NewRow.Index, 0, NewRow.Index, Columns.Count - 1));
        }
        #region Delete
        /// <summary>
        /// True if at least one cell in the range can be edited.
        /// </summary>
        internal bool CanDeleteContent(GridCellRange range)
        {
            return range.Cells.Any(r => CellFactory.AllowEditing(r));
        }

        /// <summary>
        /// Cells that cannot be edited are skipped. Each editable cell is set to null through
        /// SetCellValue, which also refreshes it.
        /// </summary>
        internal void DeleteContent(GridCellRange range)
        {
            foreach (var r in range.Cells)
            {
                if (CellFactory.AllowEditing(r))
                {
                    SetCellValue(r, null);
                }
            }
        }

        /// <summary>
        /// True if any row in the inclusive span can be deleted.
        /// </summary>
        internal bool CanDeleteRows(int row, int row2)
        {
            for (int i = row; i <= row2; i++)
            {
                if (CanDeleteRow(i))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only bound rows whose view allows removing their data index qualify, and never while the
        /// grid is read-only. Rows that are not GridBoundRow give false.
        /// </summary>
        internal bool CanDeleteRow(int row)
        {
            var r = Rows[row] as GridBoundRow;
            return !IsReadOnly && r?.CollectionView?.CanRemove(r.DataIndex) == true;
        }

        internal Task DeleteRow(int row)
        {
            return DeleteRows(row, row);
        }

        /// <summary>
        /// Cancels any row edit first, and if that is refused nothing is deleted. Rows are
        /// collected up front and removed one at a time. Each row shows the Removing state in its
        /// header during RemoveAsync, and the finally block clears that marker even if the removal
        /// throws.
        /// </summary>
        internal async Task DeleteRows(int row, int row2)
        {
            if (!IsReadOnly)
            {
                if (await FinishRowEditing(true))
                {
                    // Row objects, not indexes, are kept, because each removal can shift the
                    // indexes of later rows.
                    var toRemove = Enumerable.Range(row, row2 - row + 1).Select(i => Rows[i]).OfType<GridBoundRow>().ToArray();
                    foreach (var r in toRemove)
                    {
                        if (r?.CollectionView?.CanRemove(r.DataIndex) == true)
                        {
                            _removingRow = r.Index;
                            _editingRowState = GridRowEditingState.Removing;
                            try
                            {
                                for (int j = 0; j < CellFactory.RowHeaderColumnsCount; j++)
                                {
                                    Refresh(GridCellType.RowHeader, new GridCellRange(_removingRow, j));
                                }
                                await r.CollectionView.RemoveAsync(r.DataIndex);
                            }
                            finally
                            {
                                _removingRow = -1;
                                _editingRowState = GridRowEditingState.Normal;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// What deleting means depends on SelectionMode. The cell modes clear content, Row removes
        /// the range's first row, and RowRange removes every row in the range. Any other mode
        /// allows nothing.
        /// </summary>
        internal bool CanDelete(GridCellRange range)
        {
            if (range != null)
            {
                if (SelectionMode == GridSelectionMode.Cell || SelectionMode == GridSelectionMode.CellRange)
                {
                    return CanDeleteContent(range);
                }
                if (SelectionMode == GridSelectionMode.Row)
                {
                    return CanDeleteRow(range.Row);
                }
                if (SelectionMode == GridSelectionMode.RowRange)
                {
                    return CanDeleteRows(range.Row, range.Row2);
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same SelectionMode mapping as CanDelete. Row removals are awaited and content
        /// clearing is synchronous.
        /// </summary>
        internal async Task Delete(GridCellRange range)
        {
            if (range != null)
            {
                if (SelectionMode == GridSelectionMode.Cell || SelectionMode == GridSelectionMode.CellRange)
                {
                    DeleteContent(range);
                }
                else if (SelectionMode == GridSelectionMode.Row)
                {
                    await DeleteRow(range.Row);
                }
                else if (SelectionMode == GridSelectionMode.RowRange)
                {
                    await DeleteRows(range.Row, range.Row2);
                }
            }
        }

        #endregion
    }
}
