/*
 * Represents one grid row for accessibility, sitting between the grid-level object and its cell
 * children. It keeps only the row index and the grid-level parent and reads everything else from
 * the grid on each call. Bounds span from the grid's left edge to the right edge of the last
 * column, and Value is the row's data as clipboard text. Select maps accessibility flags either to
 * row Selected flags or to moves of the grid cursor, depending on the selection mode. Navigation
 * steps to adjacent rows through the parent, and to the first or last cell through GetCell.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// FlexGrid row accessible object implementation.
    /// </summary>
    internal class RowAccessibleObject : AccessibleObject
    {
        private GridAccessibleObject _parent;
        private int _rowIndex;

        internal RowAccessibleObject(GridAccessibleObject parent, int rowIndex)
        {
            _parent = parent;
            _rowIndex = rowIndex;
        }

        #region overrides

        public override AccessibleObject Parent
        {
            get { return _parent; }
        }

        public override string Name
        {
            // Uses the raw row index, so fixed rows are counted: the first row is named Row 0.
            get { return string.Format("Row {0}", _rowIndex); }
        }

        public override AccessibleRole Role
        {
            get { return AccessibleRole.Row; }
        }

        public override AccessibleStates State
        {
            get
            {
                AccessibleStates state = AccessibleStates.Default;
                var grid = Grid;
                if (grid == null)
                    return state;
                var rows = grid.Rows;
                if (rows == null)
                    return state;
                if (_rowIndex < 0 || rows.Count <= _rowIndex)
                    return state;
                // Fixed rows are neither focusable nor selectable. Only rows at or past rows.Fixed
                // get these flags.
                if (rows.Fixed <= _rowIndex)
                {
                    state |= AccessibleStates.Focusable | AccessibleStates.Selectable;
                    // Selected when the row's own flag is set or the grid's selection range covers
                    // the row.
                    if (rows[_rowIndex].Selected || Grid.Selection.ContainsRow(_rowIndex))
                    {
                        state |= AccessibleStates.Selected;
                    }
                }
                if (!rows[_rowIndex].Visible)
                {
                    state |= AccessibleStates.Invisible;
                }
                return state;
            }
        }

        #endregion

        #region child class

        public override int GetChildCount()
        {
            return GetCellCount();
        }

        public override AccessibleObject GetChild(int index)
        {
            return GetCell(index);
        }

        #endregion

        #region location navigation

        public override Rectangle Bounds
        {
            get
            {
                var grid = Grid;
                if (grid == null)
                    return Rectangle.Empty;
                var columns = grid.Cols;
                if (columns == null)
                    return Rectangle.Empty;
                // Takes the last column's display rectangle and stretches it to start at x 0. For
                // example, a last cell at X 300 with Width 80 becomes X 0 with Width 380.
                Rectangle rcFirstCell = grid.GetCellRectDisplay(_rowIndex, columns.Count - 1);
                rcFirstCell.Width = rcFirstCell.Right;
                rcFirstCell.X = 0;
                return grid.RectangleToScreen(rcFirstCell);
            }
        }

        #endregion

        #region value

        public override string Value
        {
            get
            {
                var grid = Grid;
                if (grid == null)
                    return string.Empty;
                var model = grid.GridModel;
                if (model == null)
                    return string.Empty;
                var columns = grid.Cols;
                if (columns == null)
                    return string.Empty;
                // The range covers the full row, from column 0 to the last column, fixed columns
                // included.
                var rangeRow = new CellRange(model, _rowIndex, 0, _rowIndex, columns.Count - 1);
                // Value is the data-only clipboard text of that range. The two true arguments are
                // passed as given.
                return model.GetClipRange(rangeRow, ClipboardCopyModeEnum.DataOnly, true, true);
            }
        }

        #endregion

        #region selection

        public override AccessibleObject GetSelected()
        {
            return GetSelectedCell();
        }

        public override AccessibleObject GetFocused()
        {
            return GetFocusedCell();
        }

        public override AccessibleObject Navigate(AccessibleNavigation navDir)
        {
            // Up and Previous are the same move, as are Down and Next. At the first or last row
            // the parent returns null.
            switch (navDir)
            {
                case AccessibleNavigation.Up:
                case AccessibleNavigation.Previous:
                    return GetPreviousRow();
                case AccessibleNavigation.Down:
                case AccessibleNavigation.Next:
                    return GetNextRow();
                case AccessibleNavigation.FirstChild:
                    return GetFirstCell();
                case AccessibleNavigation.LastChild:
                    return GetLastCell();
                default:
                    return null;
            }
        }

        public override void Select(AccessibleSelection flags)
        {
            var grid = Grid;
            if (grid == null)
                return;
            // The listed row modes act on row Selected flags. Every other mode moves the grid
            // cursor row instead.
            switch (Grid.SelectionMode)
            {
                case SelectionModeEnum.Default:
                case SelectionModeEnum.Row:
                case SelectionModeEnum.RowRange:
                case SelectionModeEnum.ListBox:
                    {
                        var rows = grid.Rows;
                        if (rows == null)
                            return;
                        var row = rows[_rowIndex];
                        if (row == null)
                            return;
                        // Here TakeSelection does not set the flag. It only moves the cursor row
                        // at the end.
                        if ((flags & AccessibleSelection.AddSelection) != 0 || (flags & AccessibleSelection.ExtendSelection) != 0)
                        {
                            row.Selected = true;
                        }
                        // In Row mode only this row is flagged. Range modes also flag every row
                        // from TopRow to BottomRow of the range built between the cursor row and
                        // this row, but only when a cursor row exists.
                        if ((flags & AccessibleSelection.ExtendSelection) != 0 && grid.SelectionMode != SelectionModeEnum.Row && grid.Row >= 0)
                        {
                            var range = grid.GetCellRange(grid.Row, 0, _rowIndex, 0);
                            for (var ri = range.TopRow; ri <= range.BottomRow; ri++)
                            {
                                rows[ri].Selected = true;
                            }
                        }
                        // Runs after the setting steps, so RemoveSelection combined with
                        // AddSelection leaves the row unselected.
                        if ((flags & AccessibleSelection.RemoveSelection) != 0)
                        {
                            row.Selected = false;
                        }
                        if ((flags & AccessibleSelection.TakeSelection) != 0 || (flags & AccessibleSelection.TakeFocus) != 0)
                        {
                            grid.Row = _rowIndex;
                        }
                        break;
                    }
                default:
                    // Outside the row modes, Add, Take or TakeFocus move the cursor row here, and
                    // the cursor column is left unchanged.
                    if ((flags & AccessibleSelection.AddSelection) != 0 || (flags & AccessibleSelection.TakeSelection) != 0 || (flags & AccessibleSelection.TakeFocus) != 0)
                    {
                        grid.Row = _rowIndex;
                    }
                    if ((flags & AccessibleSelection.ExtendSelection) != 0)
                    {
                        // ExtendSelection moves only the far row, RowSel. ColSel is left as it
                        // was.
                        grid.RowSel = _rowIndex;
                    }
                    if ((flags & AccessibleSelection.RemoveSelection) != 0)
                    {
                        // RemoveSelection sets the cursor row to -1 after any earlier move in the
                        // same call.
                        grid.Row = -1;
                    }
                    break;
            }
        }

        #endregion

        #region helpers

        internal BrateTraBase Grid
        {
            // Resolved through the grid-level parent each time. The row holds no direct grid
            // reference.
            get { return _parent?.Grid; }
        }

        private RowAccessibleObject GetPreviousRow()
        {
            // At row 0 this asks for -1 and the parent returns null.
            return _parent?.GetRow(_rowIndex - 1);
        }

        private RowAccessibleObject GetNextRow()
        {
            return _parent?.GetRow(_rowIndex + 1);
        }

        private int GetCellCount()
        {
            var columns = Grid?.Cols;
            if (columns == null)
                return 0;
            return columns.Count;
        }

        internal CellAccessibleObject GetCell(int columnIndex)
        {
            var columns = Grid?.Cols;
            if (columns == null)
                return null;
            // Returns null outside 0 to Count - 1, which ends navigation at the first and last
            // cell.
            if (columnIndex < 0 || columns.Count <= columnIndex)
                return null;
            return new CellAccessibleObject(this, _rowIndex, columnIndex);
        }

        private CellAccessibleObject GetFirstCell()
        {
            return GetCell(0);
        }

        private CellAccessibleObject GetLastCell()
        {
            // On a grid with no columns this asks for -1 and returns null.
            return GetCell(GetCellCount() - 1);
        }

        /// <summary>
        /// Returns a new cell object for the cursor column only when the cursor is in this row. A
        /// cursor column below 0 gives null.
        /// </summary>
        private CellAccessibleObject GetSelectedCell()
        {
            var grid = Grid;
            if (grid == null)
                return null;
            if (grid.Row != _rowIndex)
                return null;
            if (grid.Col < 0)
                return null;
            return GetCell(grid.Col);
        }

        private CellAccessibleObject GetFocusedCell()
        {
            var grid = Grid;
            if (grid == null)
                return null;
            if (!grid.Focused)
                return null;
            return GetSelectedCell();
        }

        #endregion
    }
}
