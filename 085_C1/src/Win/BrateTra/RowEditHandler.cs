/*
 * Manages adding and deleting grid rows around a placeholder row kept at the end of the rows that
 * stands for a new record. SyncNewRow adds or removes that placeholder according to CanAddRow and
 * records its index in NewRowIndex, which is -1 when there is none. When the selection reaches the
 * placeholder, CommitNewRow turns it into a real row and a new placeholder follows. Leaving that
 * just-added row for another row undoes it through CancelNewRow. The JustAdded, SelectionPending
 * and IsAddingRow flags carry state between these calls, and ProcessKey handles Escape and Delete.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.BrateTra
{
    internal class RowEditHandler
    {
        /// <summary>
        /// Source of the grid, its row collection, its styles and its data-binding details.
        /// </summary>
        internal GridModel Controller;
        internal bool AllowAdd;
        internal bool AllowDelete;
        /// <summary>
        /// Set when CommitNewRow turned the placeholder into a real row; cleared when a row is
        /// entered or when leaving moves to a different row.
        /// </summary>
        internal bool JustAdded;
        /// <summary>
        /// Guard set while SyncNewRow changes the rows; while it is set, SyncNewRow, CommitNewRow
        /// and CancelNewRow return false.
        /// </summary>
        internal bool IsAddingRow;
        /// <summary>
        /// Set after CommitNewRow triggers its own Select, so selection changes arriving while it
        /// is set are ignored rather than committing again.
        /// </summary>
        internal bool SelectionPending;
        internal bool SuppressSelection;
        /// <summary>
        /// Index of the placeholder row, or -1 when there is none.
        /// </summary>
        internal int NewRowIndex;
        /// <summary>
        /// Row last reported by OnCurrentRowEnter or OnSelectionChanged; -1 until one is reported.
        /// </summary>
        internal int CurrentRow;

        internal RowEditHandler(GridModel controller)
        {
            this.Controller = controller;
            this.NewRowIndex = -1;
            this.CurrentRow = -1;
        }
        internal bool GetAllowAdd()
        {
            return this.AllowAdd;
        }
        /// <summary>
        /// Changing the flag adds or removes the placeholder immediately.
        /// </summary>
        internal void SetAllowAdd(bool value)
        {
            this.AllowAdd = value;
            this.SyncNewRow();
        }
        internal bool GetAllowDelete()
        {
            return this.AllowDelete;
        }
        internal void SetAllowDelete(bool value)
        {
            this.AllowDelete = value;
        }
        /// <summary>
        /// Both the local flag and, for a grid bound to a data view, the binding list's AllowNew
        /// must permit adding; a bound grid without an IBindingList cannot add.
        /// </summary>
        internal bool CanAddRow()
        {
            if (!this.AllowAdd)
                return false;
            if (this.Controller.HasDataView())
            {
                IBindingList ibl = this.Controller.BindingDetails._bindingList;
                if (ibl == null || !ibl.AllowNew)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Same rule as CanAddRow, using the binding list's AllowRemove.
        /// </summary>
        internal bool CanDeleteRow()
        {
            if (!this.AllowDelete)
                return false;
            if (this.Controller.HasDataView())
            {
                IBindingList ibl = this.Controller.BindingDetails._bindingList;
                if (ibl == null || !ibl.AllowRemove)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// NewRowIndex is reset first, so every early return leaves it at -1. Nothing changes while
        /// the grid is binding or its editor is shown. The last row's IsNew shows whether a
        /// placeholder exists: with 10 rows and adding allowed, a missing placeholder is created at
        /// index 10 and NewRowIndex becomes 10. If adding is no longer allowed, an existing
        /// placeholder is removed. Returns whether adding is allowed.
        /// </summary>
        internal bool SyncNewRow()
        {
            this.NewRowIndex = -1;
            RowCollection rows = this.Controller._rows;
            if (rows == null)
                return false;
            if (this.Controller.Grid.IsBinding() || this.Controller.Grid.EditorVisible)
                return false;
            bool hasNewRow = this.CanAddRow();
            if (this.IsAddingRow)
                return false;
            this.IsAddingRow = true;
            bool wasNewRow = false;
            if (rows.Count > 0)
            {
                Row r = rows[rows.Count - 1];
                wasNewRow = r.IsNew;
            }
            if (hasNewRow)
            {
                if (!wasNewRow)
                {
                    Row r = rows.CreateRow(rows.Count, false, GridOptionFlags.NewRow, 0);
                    // The placeholder takes the controller's NewRow style, which CommitNewRow
                    // clears again.
                    r.Style = this.Controller._SellaRexs[SellaRexEnum.NewRow];
                }
                this.NewRowIndex = rows.Count - 1;
            }
            if (wasNewRow && !hasNewRow)
            {
                rows.RemoveRowAt(rows.Count - 1, false);
                this.NewRowIndex = -1;
            }

            this.IsAddingRow = false;
            return hasNewRow;
        }
        /// <summary>
        /// Returns true when the key was handled. Escape applies to a row just committed from the
        /// placeholder, which sits directly above the new placeholder, and moves the cursor up one
        /// row only if that row is still below the fixed rows.
        /// </summary>
        internal bool ProcessKey(BrateTraBase flex, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                if (this.JustAdded && this.AllowAdd && flex.Row == this.CurrentRow && this.CurrentRow == this.NewRowIndex - 1 && flex.Row > flex.Rows.Fixed)
                {
                    flex.Row = flex.Row - 1;
                    return true;
                }
                return false;
            }
            // Each candidate row first raises OnBeforeDeleteRow, and only rows whose event was not
            // cancelled are removed.
            if (e.KeyCode == Keys.Delete && this.CanDeleteRow())
            {
                int rowCount = flex.Rows.Count;
                try
                {
                    flex.BeginUpdate();
                    if (flex.SelectionMode == SelectionModeEnum.ListBox)
                    {
                        RowCollection rows = flex.Rows.Selected;
                        foreach (Row r in rows)
                        {
                            RowColEventArgs ea = new RowColEventArgs(r.Index, -1);
                            flex.OnBeforeDeleteRow(ea);
                            if (!ea.Cancel)
                            {
                                flex.Rows.Remove(ea.Row);
                            }
                        }
                    }
                    else
                    {
                        //from selection
                        CellRange vr = flex.Selection;
                        // Outside ListBox mode, rows are deleted only when the selection starts
                        // below the fixed rows and either spans from the first scrollable column
                        // to the last or the mode is Row or RowRange. Rows are removed from bottom
                        // to top so earlier removals do not shift indices still to visit: a
                        // selection of rows 4 to 6 removes 6, then 5, then 4.
                        bool wholeRow = (vr.StartCol == flex.Cols.Fixed && vr.EndCol == flex.Cols.Count - 1) ||
                            flex.SelectionMode == SelectionModeEnum.Row ||
                            flex.SelectionMode == SelectionModeEnum.RowRange;
                        if (vr.StartRow >= flex.Rows.Fixed)
                        {
                            if (wholeRow)
                            {
                                for (int i = vr.EndRow; i >= vr.StartRow; --i)
                                {
                                    RowColEventArgs ea = new RowColEventArgs(i, -1);
                                    flex.OnBeforeDeleteRow(ea);
                                    if (!ea.Cancel)
                                    {
                                        flex.Rows.Remove(ea.Row);
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    flex.EndUpdate();
                }
                // OnAfterDeleteRow fires once, with -1 indices, only if the row count changed; the
                // key still counts as handled when every deletion was cancelled.
                if (flex.Rows.Count != rowCount)
                    flex.OnAfterDeleteRow(new RowColEventArgs(-1, -1));
                return true;
            }
            return false;
        }
        /// <summary>
        /// Entering any row records it and clears JustAdded and SelectionPending.
        /// </summary>
        internal void OnCurrentRowEnter(int rowIndex, int colIndex)
        {
            this.JustAdded = false;
            this.CurrentRow = rowIndex;
            if (rowIndex == this.NewRowIndex)
            {
                this.SuppressSelection = true;
                this.SuppressSelection = false;
            }
            this.SelectionPending = false;
        }

        /// <summary>
        /// When the selection lands on the placeholder and no self-triggered selection is pending,
        /// the placeholder is committed. On success the grid reselects the same cell with
        /// SelectionPending set, so that reselection does not commit again.
        /// </summary>
        internal void OnSelectionChanged(int rowIndex, int colIndex)
        {
            this.CurrentRow = rowIndex;
            if (!this.SelectionPending)
            {
                if (rowIndex == this.NewRowIndex)
                {
                    this.SuppressSelection = true;
                    if (CommitNewRow())
                    {
                        this.SelectionPending = true;
                        this.Controller.Grid.Select(rowIndex, colIndex);
                    }
                    this.SuppressSelection = false;
                    return;
                }
                this.SelectionPending = false;
            }
        }

        internal void ResetSelectionPending()
        {
            this.SelectionPending = false;
        }

        /// <summary>
        /// Leaving a just-added row for any row except the one directly above the placeholder
        /// undoes the addition. The removed row lies above the target, so a target at or below the
        /// placeholder moves up one: with the placeholder at 11, moving to row 11 selects row 10.
        /// </summary>
        internal void OnRowLeaving(int rowIndex, int colIndex)
        {
            if (rowIndex != this.NewRowIndex - 1 && this.JustAdded)
            {
                this.SuppressSelection = true;
                if (CancelNewRow())
                {
                    this.SelectionPending = false;
                    if (rowIndex >= this.NewRowIndex)
                        rowIndex = rowIndex - 1;
                    this.Controller.Grid.Select(rowIndex, colIndex);
                }
                this.SuppressSelection = false;
            }
            if (rowIndex != this.CurrentRow)
            {
                this.JustAdded = false;
            }
        }

        /// <summary>
        /// Commits only the last row, and only when it is the current row and still marked new;
        /// OnBeforeAddRow can veto. Unbound grids clear the row's new-row flag and style,
        /// recalculate layout and append a new placeholder, while bound grids add a record to the
        /// row collection. An unchanged row count is treated as a cancelled add; otherwise
        /// OnAfterAddRow fires and JustAdded is set. Returns true whenever the commit went ahead
        /// past the veto.
        /// </summary>
        internal bool CommitNewRow()
        {
            BrateTraBase flex = this.Controller.Grid;
            if (!CanAddRow() || IsAddingRow)
                return false;
            RowCollection rows = flex.Rows;
            if (rows == null)
                return false;
            int rc = rows.Count;
            if (rc <= 0 || CurrentRow < rows.Fixed || CurrentRow != rc - 1)
                return false;
            Row r = rows[CurrentRow];
            if (!r.IsNew)
                return false;

            RowColEventArgs reArgs = new RowColEventArgs(CurrentRow, -1);
            flex.OnBeforeAddRow(reArgs);
            if (reArgs.Cancel)
                return false;

            if (!this.Controller.HasDataView())
            {
                r.Selected = false;
                r.Style = null;
                r.SetFlag(GridOptionFlags.NewRow, false);

                rows.RecalcBounds();
                rows.RecalcRowPositions(rows.Count - 1);

                flex.SelHandler._HandleRowIndexChanged();

                if (r != null)
                    r.Invalidate();

                // A fresh new-row line is appended below the committed row.
                this.SyncNewRow();
            }
            else
            {
                flex.SelHandler._HandleRowIndexChanged();
                this.Controller._rows.Add();
            }

            if (rows.Count == rc)
            {
                flex.Select(flex.Row, flex.Col, true);
                flex.OnCancelAddRow(reArgs);
            }
            else
            {
                flex.OnAfterAddRow(reArgs);
                this.JustAdded = true;
            }
            return true;
        }
        /// <summary>
        /// Undoes a commit only when the current row sits directly above the placeholder and is no
        /// longer marked new. OnCancelAddRow fires before the row is removed and positions are
        /// recalculated; if the count did not drop, the current cell is reselected.
        /// </summary>
        internal bool CancelNewRow()
        {
            BrateTraBase flex = this.Controller.Grid;
            if (!CanAddRow() || IsAddingRow)
                return false;
            RowCollection rows = flex.Rows;
            if (rows == null)
                return false;
            int rc = rows.Count;
            if (rc <= 0 || CurrentRow < rows.Fixed || CurrentRow != this.NewRowIndex - 1)
                return false;
            Row r = rows[CurrentRow];
            if (r.IsNew)
                return false;
            
            flex.OnCancelAddRow(new RowColEventArgs(CurrentRow, -1));
            rows.RemoveRowAt(CurrentRow, true);
            rows.RecalcRowPositions(rows.Count - 1);
            if (rows.Count == rc)
            {
                flex.Select(flex.Row, flex.Col, true);
            } 
            return true;
        }
    }
}
