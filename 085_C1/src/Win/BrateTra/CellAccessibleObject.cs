/*
 * Exposes one grid cell to accessibility clients, identified only by its row and column and by its
 * parent row object. Each property reads live grid state on every call and caches nothing. Role is
 * derived from the grid's fixed rows and columns, and State, DefaultAction, DoDefaultAction and
 * Select all branch on it together with the grid's SelectionMode. Navigate finds neighbouring
 * cells through the parent's own parent, wrapping to the next or previous row at the edges.
 */
using System;

namespace C1.Win.BrateTra
{
    internal class CellAccessibleObject : System.Windows.Forms.AccessibleObject
    {
        /// <summary>
        /// Row and column are raw grid indices and include fixed rows and columns.
        /// </summary>
        private RowAccessibleObject _parent;
        private int _row, _col;

        internal CellAccessibleObject(RowAccessibleObject parent, int row, int col)
        {
            _parent = parent;
            _row = row;
            _col = col;
        }

        internal BrateTraBase Grid
        {
            get { return _parent.Grid; }
        }

        public override System.Windows.Forms.AccessibleObject Parent
        {
            get { return _parent; }
        }

        public override string Name
        {
            get 
            { 
                // A column named "Price" at row 3 gives "Price Row 3"; if column 2 has no name,
                // the same row gives "Row 3 Column 2".
                string name = Grid.Cols[_col].Name;
                if (!string.IsNullOrEmpty(name))
                    return string.Format("{0} Row {1}", name, _row);
                else
                    return string.Format("Row {0} Column {1}", _row, _col);
            }
        }

        public override System.Windows.Forms.AccessibleRole Role
        {
            get 
            {
                // Fixed rows are tested first, so a corner cell lying in both fixed rows and fixed
                // columns reports ColumnHeader. With one fixed row and one fixed column, (0,0) is
                // ColumnHeader, (2,0) is RowHeader and (2,2) is Cell.
                if (_row < Grid.Rows.Fixed)
                    return System.Windows.Forms.AccessibleRole.ColumnHeader;
                else if (_col < Grid.Cols.Fixed)
                    return System.Windows.Forms.AccessibleRole.RowHeader;
                else
                    return System.Windows.Forms.AccessibleRole.Cell;
            }
        }

        public override System.Windows.Forms.AccessibleStates State
        {
            get 
            {
                // Headers never get Focusable or Selectable; only data cells do.
                System.Windows.Forms.AccessibleStates states = System.Windows.Forms.AccessibleStates.Default;
                if (Role == System.Windows.Forms.AccessibleRole.Cell)
                {
                    states = System.Windows.Forms.AccessibleStates.Focusable | System.Windows.Forms.AccessibleStates.Selectable;
                    // Focused requires both that the grid has focus and that the cursor is on this
                    // cell.
                    if (Grid.Focused && _row == Grid.Row && _col == Grid.Col)
                        states |= System.Windows.Forms.AccessibleStates.Focused;
                    // A cell counts as selected if its whole row or column is selected, or if it
                    // lies in the current selection range.
                    if (Grid.Rows[_row].Selected || Grid.Cols[_col].Selected || Grid.Selection.Contains(_row, _col))
                        states |= System.Windows.Forms.AccessibleStates.Selected;
                }
                // Invisible is applied to headers as well as to data cells.
                if (!Grid.Rows[_row].Visible || !Grid.Cols[_col].Visible)
                    states |= System.Windows.Forms.AccessibleStates.Invisible;
                return states;
            }
        }

        public override System.Drawing.Rectangle Bounds
        {
            get 
            {
                // The display rectangle is in grid client coordinates, but accessibility bounds
                // must be in screen coordinates.
                System.Drawing.Rectangle rc = Grid.GetCellRectDisplay(_row, _col, false, false);
                return Grid.RectangleToScreen(rc);
            }
        }

        public override string Value
        {
            get { return Grid.GetDataDisplay(_row, _col); }
        }

        public override string DefaultAction
        {
            get
            {
                switch (Role)
                {
                    case System.Windows.Forms.AccessibleRole.Cell:
                        // Editing must be allowed on the grid, the row and the column all at once.
                        if (!Grid.AllowEditing || !Grid.Rows[_row].AllowEditing || !Grid.Cols[_col].AllowEditing)
                            return base.DefaultAction;
                        return "Edit";
                    case System.Windows.Forms.AccessibleRole.ColumnHeader:
                        // Sorting takes precedence over column selection, in the same order
                        // DoDefaultAction follows.
                        if (Grid.AllowSorting != AllowSortingEnum.None && Grid.Cols[_col].AllowSorting)
                            return "Press to sort the column.";
                        else if (Grid.SelectionMode == SelectionModeEnum.Default ||
                            Grid.SelectionMode == SelectionModeEnum.Column ||
                            Grid.SelectionMode == SelectionModeEnum.ColumnRange)
                            return "Press to select the column.";
                        break;
                    case System.Windows.Forms.AccessibleRole.RowHeader:
                        // ListBox mode also allows selecting a row here, although it does not
                        // allow selecting a column.
                        if (Grid.SelectionMode == SelectionModeEnum.Default ||
                            Grid.SelectionMode == SelectionModeEnum.Row ||
                            Grid.SelectionMode == SelectionModeEnum.RowRange ||
                            Grid.SelectionMode == SelectionModeEnum.ListBox)
                            return "Press to select the row.";
                        break;
                }
                return base.DefaultAction;
            }
        }

        /// <summary>
        /// Follows the same branches and order as DefaultAction, so the action performed matches
        /// the description reported.
        /// </summary>
        public override void DoDefaultAction()
        {
            switch (Role)
            {
                case System.Windows.Forms.AccessibleRole.Cell:
                    // This asks the grid's own CanStartEdit rather than checking the three
                    // AllowEditing flags.
                    if (Grid.CanStartEdit(_row, _col))
                        Grid.StartEditing(_row, _col);
                    break;
                case System.Windows.Forms.AccessibleRole.ColumnHeader:
                    if (Grid.AllowSorting != AllowSortingEnum.None && Grid.Cols[_col].AllowSorting)
                        Grid.MouseSort(_col);
                    else if (Grid.SelectionMode == SelectionModeEnum.Default ||
                        Grid.SelectionMode == SelectionModeEnum.Column ||
                        Grid.SelectionMode == SelectionModeEnum.ColumnRange)
                        Grid.Cols[_col].Selected = true;
                    break;
                case System.Windows.Forms.AccessibleRole.RowHeader:
                    if (Grid.SelectionMode == SelectionModeEnum.Default ||
                        Grid.SelectionMode == SelectionModeEnum.Row ||
                        Grid.SelectionMode == SelectionModeEnum.RowRange ||
                        Grid.SelectionMode == SelectionModeEnum.ListBox)
                        Grid.Rows[_row].Selected = true;
                    break;
            }
        }

        public override System.Windows.Forms.AccessibleObject GetSelected()
        {
            // Only the cursor cell reports itself; membership in a range selection is not
            // reflected here.
            if (Grid.Row == _row && Grid.Col == _col)
                return this;
            else
                return null;
        }

        public override System.Windows.Forms.AccessibleObject Navigate(System.Windows.Forms.AccessibleNavigation navDir)
        {
            switch (navDir)
            {
                case System.Windows.Forms.AccessibleNavigation.Up:
                    return _parent._parent.GetCell(_row - 1, _col);
                case System.Windows.Forms.AccessibleNavigation.Down:
                    return _parent._parent.GetCell(_row + 1, _col);
                case System.Windows.Forms.AccessibleNavigation.Right:
                case System.Windows.Forms.AccessibleNavigation.Next:
                    // A null from GetCell past the last column makes Next wrap to column 0 of the
                    // next row. In a 5-column grid, Next from (2,4) gives (3,0) and Previous from
                    // (2,0) gives (1,4).
                    System.Windows.Forms.AccessibleObject ret = _parent._parent.GetCell(_row, _col + 1);
                    if (ret == null)
                        ret = _parent._parent.GetCell(_row + 1, 0);
                    return ret;
                case System.Windows.Forms.AccessibleNavigation.Left:
                case System.Windows.Forms.AccessibleNavigation.Previous:
                    ret = _parent._parent.GetCell(_row, _col - 1);
                    if (ret == null)
                        ret = _parent._parent.GetCell(_row - 1, Grid.Cols.Count - 1);
                    return ret;
            }
            // Directions other than these four and Next/Previous have no target.
            return null;
        }

        public override void Select(System.Windows.Forms.AccessibleSelection flags)
        {
            switch (Role)
            {
                case System.Windows.Forms.AccessibleRole.ColumnHeader:
                    if (Grid.SelectionMode == SelectionModeEnum.Default ||
                        Grid.SelectionMode == SelectionModeEnum.Column ||
                        Grid.SelectionMode == SelectionModeEnum.ColumnRange)
                    {
                        // Add, Extend and Take all mark this column as selected; Take does not
                        // clear columns that are already selected.
                        if ((flags & System.Windows.Forms.AccessibleSelection.AddSelection) != 0 ||
                            (flags & System.Windows.Forms.AccessibleSelection.ExtendSelection) != 0 ||
                            (flags & System.Windows.Forms.AccessibleSelection.TakeSelection) != 0)
                            Grid.Cols[_col].Selected = true;
                        // Outside Column mode, Extend also selects every column from LeftCol to
                        // RightCol of the range spanning the cursor column and this one.
                        if ((flags & System.Windows.Forms.AccessibleSelection.ExtendSelection) != 0 && Grid.SelectionMode != SelectionModeEnum.Column)
                        {
                            CellRange cr = Grid.GetCellRange(0, Grid.Col, 0, _col);
                            for (int index = cr.LeftCol; index <= cr.RightCol; index++)
                                Grid.Cols[index].Selected = true;
                        }
                        // Remove is checked after Add, so a call carrying both flags leaves the
                        // column unselected.
                        if ((flags & System.Windows.Forms.AccessibleSelection.RemoveSelection) != 0)
                            Grid.Cols[_col].Selected = false;
                        // TakeFocus moves only the cursor column; the cursor row is unchanged.
                        if ((flags & System.Windows.Forms.AccessibleSelection.TakeFocus) != 0)
                            Grid.Col = _col;
                    }
                    break;
                case System.Windows.Forms.AccessibleRole.RowHeader:
                    if (Grid.SelectionMode == SelectionModeEnum.Default ||
                        Grid.SelectionMode == SelectionModeEnum.Row ||
                        Grid.SelectionMode == SelectionModeEnum.RowRange ||
                        Grid.SelectionMode == SelectionModeEnum.ListBox)
                    {
                        if ((flags & System.Windows.Forms.AccessibleSelection.AddSelection) != 0 ||
                            (flags & System.Windows.Forms.AccessibleSelection.ExtendSelection) != 0 ||
                            (flags & System.Windows.Forms.AccessibleSelection.TakeSelection) != 0)
                            Grid.Rows[_row].Selected = true;
                        // This mirrors the column case: outside Row mode, Extend selects every row
                        // from the cursor row to this one.
                        if ((flags & System.Windows.Forms.AccessibleSelection.ExtendSelection) != 0 && Grid.SelectionMode != SelectionModeEnum.Row)
                        {
                            CellRange cr = Grid.GetCellRange(Grid.Row, 0, _row, 0);
                            for (int index = cr.TopRow; index <= cr.BottomRow; index++)
                                Grid.Rows[index].Selected = true;
                        }
                        if ((flags & System.Windows.Forms.AccessibleSelection.RemoveSelection) != 0)
                            Grid.Rows[_row].Selected = false;
                        if ((flags & System.Windows.Forms.AccessibleSelection.TakeFocus) != 0)
                            Grid.Row = _row;
                    }
                    break;
                case System.Windows.Forms.AccessibleRole.Cell:
                    // For data cells, any of these three flags moves the cursor to this cell.
                    if ((flags & System.Windows.Forms.AccessibleSelection.AddSelection) != 0 ||
                        (flags & System.Windows.Forms.AccessibleSelection.TakeSelection) != 0 ||
                        (flags & System.Windows.Forms.AccessibleSelection.TakeFocus) != 0)
                    {
                        Grid.Row = _row;
                        Grid.Col = _col;
                    }
                    if ((flags & System.Windows.Forms.AccessibleSelection.ExtendSelection) != 0)
                    {
                        // Extend moves the far corner of the selection to this cell, while the
                        // cursor stays at the anchor.
                        Grid.RowSel = _row;
                        Grid.ColSel = _col;
                    }
                    // Remove clears the cursor row, and because it runs last it overrides an Add
                    // or Take in the same call.
                    if ((flags & System.Windows.Forms.AccessibleSelection.RemoveSelection) != 0)
                        Grid.Row = -1;
                    break;
            }
        }
    }
}
