/*
 * Exposes a single grid cell to accessibility clients as a child of a row object. It answers name,
 * role, state, bounds, value and actions by reading the grid afresh, through the parent row, on
 * every call. Only the row and column indexes are kept, so each member rechecks that the grid, its
 * collections and the indexes still exist, and falls back to a default when they do not. Role
 * drives the rest: DefaultAction, DoDefaultAction, Select and State branch on whether the cell is
 * a column header, a row header or an ordinary cell. Moving to a neighbour asks the grid-level
 * object to build a fresh cell, and a tree button child is built on demand when the grid tree
 * reports one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// FlexGrid cell accessible object implementation.
    /// </summary>
    internal class CellAccessibleObject : AccessibleObject
    {
        /// <summary>
        /// Owning row object. All grid access goes through it, so a null parent makes every
        /// property return its fallback.
        /// </summary>
        private RowAccessibleObject _parent;
        /// <summary>
        /// Row and column indexes are stored as given and not validated here. Each member checks
        /// them against the current collections before use.
        /// </summary>
        private int _rowIndex;
        private int _columnIndex;

        /// <summary>
        /// Built by RowAccessibleObject.GetCell, which only passes a column index that was in range
        /// at that moment.
        /// </summary>
        internal CellAccessibleObject(RowAccessibleObject parent, int rowIndex, int columnIndex)
        {
            _parent = parent;
            _rowIndex = rowIndex;
            _columnIndex = columnIndex;
        }

        #region overrides

        public override AccessibleObject Parent
        {
            get { return _parent; }
        }

        public override string Name
        {
            get
            {
                // Starts from the generic label, which is kept when the grid or columns are
                // missing or the column index is out of range. For example, column 2 of row 5
                // gives "Column 2 Row 5", or "Amount Row 5" when column 2 is named Amount.
                string name = string.Format("Column {0} Row {1}", _columnIndex, _rowIndex);
                var cols = Grid?.Cols;
                if (cols == null)
                    return name;
                if (_columnIndex < 0 || cols.Count <= _columnIndex)
                    return name;
                var result = cols[_columnIndex].Name;
                // An empty column name keeps the generic label rather than producing " Row 5".
                if (!string.IsNullOrEmpty(result))
                    name = string.Format("{0} Row {1}", result, _rowIndex);
                return name;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                // A missing or out-of-range row gives Default. DefaultAction, DoDefaultAction and
                // Select have no branch for Default, so for such a row they do nothing or return
                // the base action.
                var rows = Grid?.Rows;
                if (rows == null)
                    return AccessibleRole.Default;
                if (_rowIndex < 0 || rows.Count <= _rowIndex)
                    return AccessibleRole.Default;
                // Every cell in a fixed row reports ColumnHeader, fixed columns included. Cells in
                // fixed columns of scrollable rows report RowHeader.
                if (_rowIndex < rows.Fixed)
                    return AccessibleRole.ColumnHeader;
                // A column index outside the fixed range, including a negative one, falls through
                // to Cell.
                var cols = Grid?.Cols;
                if (cols != null && _columnIndex >= 0 && _columnIndex < cols.Fixed)
                    return AccessibleRole.RowHeader;
                return AccessibleRole.Cell;
            }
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
                var columns = grid.Cols;
                if (columns == null)
                    return state;
                if (_columnIndex < 0 || columns.Count <= _columnIndex)
                    return state;
                // Only ordinary cells get the focus and selection flags. Header cells report at
                // most Invisible.
                if (Role == AccessibleRole.Cell)
                {
                    state |= AccessibleStates.Focusable | AccessibleStates.Selectable;
                    // Focused needs the grid control itself to have focus and its cursor Row and
                    // Col to match this cell.
                    if (grid.Focused && _rowIndex == grid.Row &&
                        _columnIndex == grid.Col)
                    {
                        state |= AccessibleStates.Focused;
                    }
                    // Selected is set when the whole row or column is flagged selected, or when
                    // the cell lies inside the grid's current selection range.
                    if (rows[_rowIndex].Selected || columns[_columnIndex].Selected ||
                        grid.Selection.Contains(_rowIndex, _columnIndex))
                    {
                        state |= AccessibleStates.Selected;
                    }
                }
                // A hidden row or a hidden column makes the cell Invisible, whatever its role.
                if (!rows[_rowIndex].Visible || !columns[_columnIndex].Visible)
                {
                    state |= AccessibleStates.Invisible;
                }
                return state;
            }
        }

        #endregion

        #region child class

        /// <summary>
        /// At most one child: the tree outline button, present only when the grid tree reports a
        /// button for this cell.
        /// </summary>
        public override int GetChildCount()
        {
            if (!HasTreeButton)
                return 0;
            return 1;
        }

        public override AccessibleObject GetChild(int index)
        {
            // Each call builds a new TreeButtonAccessibleObject. Any other index, or a cell with
            // no button, goes to the base implementation.
            if (index == 0 && HasTreeButton)
                return GetTreeButton();
            return base.GetChild(index);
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
                // Bounds is reported in screen coordinates, so the display rectangle is converted
                // through the grid control.
                Rectangle rcCell = grid.GetCellRectDisplay(_rowIndex, _columnIndex);
                return grid.RectangleToScreen(rcCell);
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
                    return null;
                // Reads the display text of the cell rather than its raw stored data.
                return grid.GetDataDisplay(_rowIndex, _columnIndex);
            }
            set
            {
                var grid = Grid;
                if (grid == null)
                    return;
                // The string is handed to SetData with its last argument true. With no grid the
                // assignment is silently dropped.
                grid.SetData(_rowIndex, _columnIndex, value, true);
            }
        }

        #endregion

        #region action

        public override string DefaultAction
        {
            get
            {
                // The text returned for each role matches the branch that DoDefaultAction runs for
                // the same role.
                switch (Role)
                {
                    case AccessibleRole.Cell:
                        {
                            // Editing is offered only when the grid, the row and the column all
                            // allow editing. Any missing piece gives the base action.
                            var grid = Grid;
                            if (grid == null)
                                return base.DefaultAction;
                            if (!grid.AllowEditing)
                                return base.DefaultAction;
                            var rows = grid.Rows;
                            if (rows == null)
                                return base.DefaultAction;
                            var row = rows[_rowIndex];
                            if (row == null)
                                return base.DefaultAction;
                            var columns = grid.Cols;
                            if (columns == null)
                                return base.DefaultAction;
                            var column = columns[_columnIndex];
                            if (column == null)
                                return base.DefaultAction;
                            if (!row.AllowEditing || !column.AllowEditing)
                                return base.DefaultAction;
                            return "Edit";
                        }
                    case AccessibleRole.ColumnHeader:
                        {
                            var grid = Grid;
                            if (grid == null)
                                return base.DefaultAction;
                            var columns = grid.Cols;
                            if (columns == null)
                                return base.DefaultAction;
                            var column = columns[_columnIndex];
                            if (column == null)
                                return base.DefaultAction;
                            // Sorting takes precedence over selection: a sortable column header
                            // describes sorting even when the selection mode would also allow
                            // column selection.
                            if (grid.AllowSorting != AllowSortingEnum.None && column.AllowSorting)
                            {
                                return "Press to sort the column.";
                            }
                            // Any selection mode not listed breaks out of the switch and falls to
                            // the base action.
                            switch (Grid.SelectionMode)
                            {
                                case SelectionModeEnum.Default:
                                case SelectionModeEnum.Column:
                                case SelectionModeEnum.ColumnRange:
                                    return "Press to select the column.";
                            }
                            break;
                        }
                    case AccessibleRole.RowHeader:
                        {
                            if (Grid == null)
                                return base.DefaultAction;
                            // ListBox mode counts as row selection here, as in the RowHeader
                            // branches of DoDefaultAction and Select.
                            switch (Grid.SelectionMode)
                            {
                                case SelectionModeEnum.Default:
                                case SelectionModeEnum.Row:
                                case SelectionModeEnum.RowRange:
                                case SelectionModeEnum.ListBox:
                                    return "Press to select the row.";
                            }
                            break;
                        }
                }
                return base.DefaultAction;
            }
        }

        public override void DoDefaultAction()
        {
            // Each branch performs the action that DefaultAction describes for the same role. A
            // Default role, or a header under a selection mode not listed, does nothing.
            switch (Role)
            {
                case AccessibleRole.Cell:
                    {
                        var grid = Grid;
                        if (grid == null)
                            return;
                        // CanStartEdit is asked first so the editor is not started on a cell the
                        // grid refuses. A refusal breaks out of the switch with no action.
                        if (!grid.CanStartEdit(_rowIndex, _columnIndex))
                            break;
                        grid.StartEditing(_rowIndex, _columnIndex);
                        return;
                    }
                case AccessibleRole.ColumnHeader:
                    {
                        var grid = Grid;
                        if (grid == null)
                            return;
                        var columns = grid.Cols;
                        if (columns == null)
                            return;
                        var column = columns[_columnIndex];
                        if (column == null)
                            return;
                        if (grid.AllowSorting != AllowSortingEnum.None && column.AllowSorting)
                        {
                            // The column is sorted and the method returns, so it is not also
                            // selected.
                            grid.MouseSort(_columnIndex);
                            return;
                        }
                        switch (Grid.SelectionMode)
                        {
                            case SelectionModeEnum.Default:
                            case SelectionModeEnum.Column:
                            case SelectionModeEnum.ColumnRange:
                                // Sets the column's Selected flag. The grid cursor is not moved.
                                column.Selected = true;
                                return;
                        }
                        break;
                    }
                case AccessibleRole.RowHeader:
                    {
                        var grid = Grid;
                        if (grid == null)
                            return;
                        var rows = grid.Rows;
                        if (rows == null)
                            return;
                        var row = rows[_rowIndex];
                        if (row == null)
                            return;
                        switch (Grid.SelectionMode)
                        {
                            case SelectionModeEnum.Default:
                            case SelectionModeEnum.Row:
                            case SelectionModeEnum.RowRange:
                            case SelectionModeEnum.ListBox:
                                // Sets the row's Selected flag. The grid cursor is not moved.
                                row.Selected = true;
                                return;
                        }
                        break;
                    }
            }
        }

        #endregion

        #region selection

        public override AccessibleObject GetSelected()
        {
            // Returns this cell only when it is the grid's current cursor cell, otherwise null.
            return GetSelectedCell();
        }

        public override AccessibleObject GetFocused()
        {
            // Same as GetSelected, but also requires the grid control to have focus.
            return GetFocusedCell();
        }

        public override AccessibleObject Navigate(AccessibleNavigation navDir)
        {
            // Moves one column or row through the grid-level object, so stepping past an edge
            // yields null. Left and Previous are the same move, as are Right and Next. Any other
            // direction returns null.
            switch (navDir)
            {
                case AccessibleNavigation.Left:
                case AccessibleNavigation.Previous:
                    return GetPreviousCell();
                case AccessibleNavigation.Right:
                case AccessibleNavigation.Next:
                    return GetNextCell();
                case AccessibleNavigation.Up:
                    return GetUpperCell();
                case AccessibleNavigation.Down:
                    return GetLowerCell();
                default:
                    return null;
            }
        }

        public override void Select(AccessibleSelection flags)
        {
            // The flags are tested in a fixed order (set, extend, remove, focus), so
            // RemoveSelection given together with AddSelection leaves the header unselected.
            switch (Role)
            {
                case AccessibleRole.ColumnHeader:
                    {
                        var grid = Grid;
                        if (grid == null)
                            return;
                        switch (Grid.SelectionMode)
                        {
                            case SelectionModeEnum.Default:
                            case SelectionModeEnum.Column:
                            case SelectionModeEnum.ColumnRange:
                                {
                                    var columns = grid.Cols;
                                    if (columns == null)
                                        return;
                                    var column = columns[_columnIndex];
                                    if (column == null)
                                        return;
                                    // Add, Extend and Take each set only this column's flag. No
                                    // other column's flag is cleared here.
                                    if ((flags & AccessibleSelection.AddSelection) != 0 ||
                                        (flags & AccessibleSelection.ExtendSelection) != 0 ||
                                        (flags & AccessibleSelection.TakeSelection) != 0)
                                    {
                                        column.Selected = true;
                                    }
                                    // In Column mode only this column is set. The other listed
                                    // modes also mark every column from the range's LeftCol to its
                                    // RightCol, the range being built between the cursor column
                                    // grid.Col and this column.
                                    if ((flags & AccessibleSelection.ExtendSelection) != 0 &&
                                        Grid.SelectionMode != SelectionModeEnum.Column)
                                    {
                                        var range = grid.GetCellRange(0, grid.Col, 0, _columnIndex);
                                        for (var ci = range.LeftCol; ci <= range.RightCol; ci++)
                                        {
                                            columns[ci].Selected = true;
                                        }
                                    }
                                    if ((flags & AccessibleSelection.RemoveSelection) != 0)
                                    {
                                        column.Selected = false;
                                    }
                                    if ((flags & AccessibleSelection.TakeFocus) != 0)
                                    {
                                        // TakeFocus moves only the cursor column. The cursor row
                                        // is left as it was.
                                        grid.Col = _columnIndex;
                                    }
                                    return;
                                }
                        }
                        break;
                    }
                case AccessibleRole.RowHeader:
                    {
                        var grid = Grid;
                        if (grid == null)
                            return;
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
                                    if ((flags & AccessibleSelection.AddSelection) != 0 ||
                                        (flags & AccessibleSelection.ExtendSelection) != 0 ||
                                        (flags & AccessibleSelection.TakeSelection) != 0)
                                    {
                                        row.Selected = true;
                                    }
                                    // Unlike the column case, this needs a cursor row of at least
                                    // 0. With no current row, only this row is flagged.
                                    if ((flags & AccessibleSelection.ExtendSelection) != 0 &&
                                        Grid.SelectionMode != SelectionModeEnum.Row && grid.Row >= 0)
                                    {
                                        var range = grid.GetCellRange(grid.Row, 0, _rowIndex, 0);
                                        for (var ri = range.TopRow; ri <= range.BottomRow; ri++)
                                        {
                                            rows[ri].Selected = true;
                                        }
                                    }
                                    if ((flags & AccessibleSelection.RemoveSelection) != 0)
                                    {
                                        row.Selected = false;
                                    }
                                    if ((flags & AccessibleSelection.TakeFocus) != 0)
                                    {
                                        // TakeFocus moves only the cursor row. The cursor column
                                        // is left as it was.
                                        grid.Row = _rowIndex;
                                    }
                                    return;
                                }
                        }
                        break;
                    }
                case AccessibleRole.Cell:
                    {
                        var grid = Grid;
                        if (grid == null)
                            return;
                        // Ordinary cells are selected by moving the grid cursor rather than by
                        // setting flags. Add, Take or TakeFocus put Row and Col on this cell.
                        if ((flags & AccessibleSelection.AddSelection) != 0 ||
                            (flags & AccessibleSelection.TakeSelection) != 0 ||
                            (flags & AccessibleSelection.TakeFocus) != 0)
                        {
                            grid.Row = _rowIndex;
                            grid.Col = _columnIndex;
                        }
                        if ((flags & AccessibleSelection.ExtendSelection) != 0)
                        {
                            // ExtendSelection moves the far corner RowSel and ColSel to this cell.
                            // Since this runs after the cursor move, Take plus Extend anchors on
                            // this cell and extends to the same cell.
                            grid.RowSel = _rowIndex;
                            grid.ColSel = _columnIndex;
                        }
                        if ((flags & AccessibleSelection.RemoveSelection) != 0)
                        {
                            // RemoveSelection sets the cursor row to -1 after any earlier move in
                            // the same call. The cursor column is left unchanged.
                            grid.Row = -1;
                        }
                        break;
                    }
            }
        }

        #endregion

        #region helpers

        internal BrateTraBase Grid
        {
            // Resolved through the parent row each time, so the cell holds no direct grid
            // reference.
            get { return _parent?.Grid; }
        }

        private GridAccessibleObject GridAccessibilityObject
        {
            // The grid-level object that owns the parent row. It is used for neighbour lookups
            // across rows.
            get { return _parent?.Parent as GridAccessibleObject; }
        }

        internal TreeButtonAccessibleObject GetTreeButton()
        {
            // Creates a new button object on every call, with this cell passed as its parent.
            return new TreeButtonAccessibleObject(this, _rowIndex, _columnIndex);
        }

        private CellAccessibleObject GetCell(int rowIndex, int columnIndex)
        {
            // Null when the grid-level object is missing or either index is out of range. This is
            // how navigation signals an edge.
            return GridAccessibilityObject?.GetCell(rowIndex, columnIndex);
        }

        private CellAccessibleObject GetPreviousCell()
        {
            // From column 0 this asks for column -1 and gets null.
            return GetCell(_rowIndex, _columnIndex - 1);
        }

        private CellAccessibleObject GetNextCell()
        {
            return GetCell(_rowIndex, _columnIndex + 1);
        }

        private CellAccessibleObject GetUpperCell()
        {
            // From row 0 this asks for row -1 and gets null.
            return GetCell(_rowIndex - 1, _columnIndex);
        }

        private CellAccessibleObject GetLowerCell()
        {
            return GetCell(_rowIndex + 1, _columnIndex);
        }

        /// <summary>
        /// Matches only the cursor cell at Row and Col, not every cell in a selected range. State
        /// reports the wider selection separately.
        /// </summary>
        private CellAccessibleObject GetSelectedCell()
        {
            var grid = Grid;
            if (grid == null)
                return null;
            if (grid.Row != _rowIndex || grid.Col != _columnIndex)
                return null;
            return this;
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

        private bool HasTreeButton
        {
            // False when the grid has no tree. Otherwise the tree decides per cell, and the answer
            // controls both GetChildCount and GetChild.
            get
            {
                var tree = Grid?.Tree;
                if (tree == null)
                    return false;
                return tree.HasCellTreeButton(_rowIndex, _columnIndex);
            }
        }

        #endregion
    }
}
