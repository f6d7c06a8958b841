/*
 * Exposes a grid to accessibility clients as a three-level tree: the grid object has one child per
 * row, and each row has one child per column. Row and cell objects are built anew on each GetChild
 * call and keep only their indices and parent, so every property reads the live grid through
 * GetGrid. Navigation goes back up to the grid object's range-checked GetRow and GetCell, which
 * return null past an edge. Selection requests either set whole-row or whole-column Selected flags
 * or move the grid's Row, Col, RowSel and ColSel cursor, depending on SelectionMode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Internal class holding Accessible implementation
    /// </summary>
    class FlexGridAccessibleObject : Control.ControlAccessibleObject
    {
        /// <summary>
        /// The grid becomes the base class's Owner, which GetGrid later casts back.
        /// </summary>
        public FlexGridAccessibleObject(BrateTraBase owner)
            : base(owner)
        {
        }
        /// <summary>
        /// Returns null when the owner is not a BrateTraBase, and every member below would then
        /// throw on the null.
        /// </summary>
        internal BrateTraBase GetGrid()
        {
            return this.Owner as BrateTraBase; 
        }
        /// <summary>
        /// Uses the grid's AccessibleName when it is set and falls back to a fixed default name
        /// when it is null; the setter hands the value to the base implementation.
        /// </summary>
        public override string Name
        {
            get
            {
                string name = this.GetGrid().AccessibleName;
                return name != null ? name : "FlexGrid";
            }
            set
            {
                base.Name = value;
            }
        }

        /// <summary>
        /// The grid's Default role is reported as Table, and any role set explicitly on the grid is
        /// passed through unchanged.
        /// </summary>
        public override AccessibleRole Role
        {
            get
            {
                AccessibleRole role = this.GetGrid().AccessibleRole;
                return role == AccessibleRole.Default ? AccessibleRole.Table : role;
            }
        }

        /// <summary>
        /// Counts every row, fixed header rows included, so headers are the children at indices 0
        /// to Fixed-1.
        /// </summary>
        public override int GetChildCount()
        {
            return this.GetGrid().Rows.Count;
        }

        /// <summary>
        /// Builds a new row object on each call without checking the index; GetRow is the
        /// range-checked path.
        /// </summary>
        public override AccessibleObject GetChild(int index)
        {
            return new RowAccessibleObject(this, index);
        }

        /// <summary>
        /// For a grid with 5 rows, indices 0 to 4 give a row object and -1 or 5 give null; row and
        /// cell navigation rely on this null to signal running off the top or bottom.
        /// </summary>
        internal RowAccessibleObject GetRow(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= this.GetGrid().Rows.Count)
            {
                return null;
            }
            else
            {
                return this.GetChild(rowIndex) as RowAccessibleObject;
            }
        }

        /// <summary>
        /// Returns null when either index is out of range, because RowAccessibleObject.GetCell
        /// checks the column the same way this checks the row.
        /// </summary>
        internal CellAccessibleObject GetCell(int rowIndex, int colIndex)
        {
            var row = this.GetRow(rowIndex);
            if (row == null)
            {
                return null;
            }
            return row.GetCell(colIndex);
        }

        /// <summary>
        /// Reports the cell at the grid's current Row and Col only while the grid has input focus;
        /// a cursor outside the grid, such as Row -1, gives null through GetCell.
        /// </summary>
        public override AccessibleObject GetFocused()
        {
            if (!this.GetGrid().Focused)
            {
                return null;
            }
            return this.GetCell(this.GetGrid().Row, this.GetGrid().Col);
        }

        /// <summary>
        /// The focused cell stands in for the selection, so a range covering many cells still
        /// reports one object.
        /// </summary>
        public override AccessibleObject GetSelected()
        {
            return this.GetFocused();
        }

        /// <summary>
        /// Only FirstChild and LastChild are answered; any other direction, or a grid with zero
        /// rows, gives null.
        /// </summary>
        public override AccessibleObject Navigate(AccessibleNavigation navDir)
        {
            if (this.GetChildCount() > 0)
            {
                switch (navDir)
                {
                    case AccessibleNavigation.FirstChild:
                        return this.GetChild(0);
                    case AccessibleNavigation.LastChild:
                        return this.GetChild(this.GetChildCount() - 1);
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Internal class for row accessibility (move/focus etc)
    /// </summary>
    class RowAccessibleObject : AccessibleObject
    {
        /// <summary>
        /// Parent grid object, used for Parent and for finding sibling rows by index.
        /// </summary>
        internal FlexGridAccessibleObject GridAccessible;
        /// <summary>
        /// Zero-based index into the grid's Rows, fixed rows included; it is not checked when
        /// stored, and members that index Rows with it expect it in range.
        /// </summary>
        internal int RowIndex;

        internal RowAccessibleObject(FlexGridAccessibleObject owner, int rowIndex)
        {
            GridAccessible = owner;
            RowIndex = rowIndex;
        }

        internal BrateTraBase GetGrid()
        {
            return this.GridAccessible.GetGrid(); 
        }

        public override AccessibleObject Parent
        {
            get
            {
                return this.GridAccessible;
            }
        }

        /// <summary>
        /// The zero-based index counts fixed rows, so the first data row under a single header row
        /// is named "Row 1".
        /// </summary>
        public override string Name
        {
            get
            {
                return string.Format("Row {0}", this.RowIndex);
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.Row;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                AccessibleStates state = AccessibleStates.Default;
                // Every row after the fixed rows, the first one included, is marked focusable
                // and selectable, and can report Selected.
                if (this.RowIndex >= this.GetGrid().Rows.Fixed)
                {
                    state |= AccessibleStates.Focusable | AccessibleStates.Selectable;
                    // Selected is reported when the row itself is flagged or when the grid's
                    // current selection range covers it.
                    if (this.GetGrid().Rows[this.RowIndex].Selected ||
                        this.GetGrid().Selection.ContainsRow(this.RowIndex))
                        state |= AccessibleStates.Selected;
                }
                // Visibility is checked for every row, fixed ones included, so a hidden header row
                // still reports Invisible.
                if (!this.GetGrid().Rows[this.RowIndex].Visible)
                {
                    state |= AccessibleStates.Invisible;
                }
                return state;
            }
        }

        /// <summary>
        /// One child per column, fixed columns included.
        /// </summary>
        public override int GetChildCount()
        {
            return this.GetGrid().Cols.Count;
        }

        /// <summary>
        /// Builds a new cell on each call without checking the column; GetCell is the range-checked
        /// path.
        /// </summary>
        public override AccessibleObject GetChild(int colIndex)
        {
            return new CellAccessibleObject(this, RowIndex, colIndex);
        }

        internal CellAccessibleObject GetCell(int colIndex)
        {
            if (colIndex < 0 || colIndex >= this.GetGrid().Cols.Count)
            {
                return null;
            }
            else
            {
                return this.GetChild(colIndex) as CellAccessibleObject;
            }
        }

        /// <summary>
        /// Widens the rectangle of the row's last cell so it starts at client x 0 and ends at that
        /// cell's right edge, then converts it to screen coordinates; for a last cell at X 300 with
        /// width 80, the row becomes x 0 with width 380.
        /// </summary>
        public override Rectangle Bounds
        {
            get
            {
                Rectangle r = this.GetGrid().GetCellRect(this.RowIndex, this.GetGrid().Cols.Count - 1);
                r.Width = r.Right;
                r.X = 0;
                return this.GetGrid().RectangleToScreen(r);
            }
        }

        /// <summary>
        /// Serializes every column of the row, fixed ones included, in data-only clipboard mode;
        /// the separators between values are set by GetSerial.
        /// </summary>
        public override string Value
        {
            get
            {
                CellRange rg = new CellRange(this.GetGrid().flex, this.RowIndex, 0, this.RowIndex, this.GetGrid().Cols.Count - 1);
                return this.GetGrid().flex.GetSerial(rg, ClipboardCopyModeEnum.DataOnly, true);
            }
        }

        /// <summary>
        /// Up/Down and Previous/Next move between rows through the grid object's range-checked
        /// GetRow, so stepping past the first or last row gives null; a row has no left or right
        /// sibling.
        /// </summary>
        public override AccessibleObject Navigate(AccessibleNavigation navDir)
        {
            switch (navDir)
            {
                case AccessibleNavigation.FirstChild:
                    if (this.GetChildCount() <= 0)
                        return null;
                    return this.GetChild(0);

                case AccessibleNavigation.LastChild:
                    if (this.GetChildCount() <= 0)
                        return null;
                    return this.GetChild(this.GetChildCount() - 1);

                case AccessibleNavigation.Down:
                case AccessibleNavigation.Next:
                    return this.GridAccessible.GetRow(this.RowIndex + 1);

                case AccessibleNavigation.Up:
                case AccessibleNavigation.Previous:
                    return this.GridAccessible.GetRow(this.RowIndex - 1);

                case AccessibleNavigation.Left:
                case AccessibleNavigation.Right:
                    return null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// In the row-oriented modes None, Row, RowRange and ListBox, the flags toggle each row's
        /// own Selected flag. In any other mode the grid's cursor is moved instead, and
        /// ExtendSelection sets RowSel to stretch the range from the current Row.
        /// </summary>
        public override void Select(AccessibleSelection flags)
        {
            if (this.GetGrid().SelectionMode == SelectionModeEnum.None || this.GetGrid().SelectionMode == SelectionModeEnum.Row || this.GetGrid().SelectionMode == SelectionModeEnum.RowRange || this.GetGrid().SelectionMode == SelectionModeEnum.ListBox)
            {
                Row row = this.GetGrid().Rows[RowIndex];
                if (((flags & AccessibleSelection.AddSelection) != 0) ||
                    ((flags & AccessibleSelection.ExtendSelection) != 0))
                {
                    row.Selected = true;
                }
                // Skipped in Row mode, so there ExtendSelection flags only this row; otherwise
                // every row from the range's TopRow to its BottomRow, spanning the grid's current
                // Row and this one, is flagged.
                if (((flags & AccessibleSelection.ExtendSelection) != 0) && this.GetGrid().SelectionMode != SelectionModeEnum.Row)
                {
                    CellRange selRng = this.GetGrid().GetCellRange(this.GetGrid().Row, 0, RowIndex, 0);
                    for (int i = selRng.TopRow; i <= selRng.BottomRow; ++i)
                    {
                        this.GetGrid().Rows[i].Selected = true;
                    }
                }

                // Removal runs after the add steps, so a call passing both AddSelection and
                // RemoveSelection leaves the row unselected.
                if ((flags & AccessibleSelection.RemoveSelection) != 0)
                {
                    row.Selected = false;
                }
                // Moving the grid's Row moves the cursor and is independent of the Selected flags
                // set above.
                if (((flags & AccessibleSelection.TakeSelection) != 0) ||
                    ((flags & AccessibleSelection.TakeFocus) != 0))
                {
                    this.GetGrid().Row = RowIndex;
                }
            }
            else
            {
                if (((flags & AccessibleSelection.AddSelection) != 0) ||
                    ((flags & AccessibleSelection.TakeSelection) != 0) ||
                    ((flags & AccessibleSelection.TakeFocus) != 0))
                {
                    this.GetGrid().Row = RowIndex;
                }
                if ((flags & AccessibleSelection.ExtendSelection) != 0)
                {
                    this.GetGrid().RowSel = RowIndex;
                }
                // Row -1 clears the cursor; because this runs last, it overrides any Add or Take
                // flags in the same call.
                if ((flags & AccessibleSelection.RemoveSelection) != 0)
                {
                    this.GetGrid().Row = -1;
                }
            }
        }
    }

    /// <summary>
    /// Internal class for cell accessibility (move/focus etc)
    /// </summary>
    class CellAccessibleObject : AccessibleObject
    {
        /// <summary>
        /// Parent row object; its GridAccessible is used for navigation between cells.
        /// </summary>
        private RowAccessibleObject _owner;
        /// <summary>
        /// Same row index the parent row passed in; it is not range-checked here.
        /// </summary>
        private int _rowIndex;
        private int _colIndex;

        internal CellAccessibleObject(RowAccessibleObject owner, int rowIndex, int colIndex)
        {
            _owner = owner;
            _rowIndex = rowIndex;
            _colIndex = colIndex;
        }

        internal BrateTraBase GetGrid()
        {
            return this._owner.GetGrid(); 
        }

        public override AccessibleObject Parent
        {
            get
            {
                return this._owner;
            }
        }

        /// <summary>
        /// A named column puts that name first with the zero-based row index, e.g. column "Price"
        /// in row 4 gives "Price Row 4"; an unnamed column gives "Row 4 Column 2".
        /// </summary>
        public override string Name
        {
            get
            {
                var colName = this.GetGrid().Cols[this._colIndex].Name;
                
                if (!string.IsNullOrEmpty(colName))
                {
                    return string.Format("{0} Row {1}", colName, this._rowIndex);
                }

                return string.Format("Row {0} Column {1}", this._rowIndex,this._colIndex);
            }
        }

        /// <summary>
        /// Fixed rows are tested first, so the top-left corner cell, in both a fixed row and a
        /// fixed column, reports ColumnHeader rather than RowHeader.
        /// </summary>
        public override AccessibleRole Role
        {
            get
            {
                if (_rowIndex < this.GetGrid().Rows.Fixed)
                {
                    return AccessibleRole.ColumnHeader;
                }
                if (_colIndex < this.GetGrid().Cols.Fixed)
                {
                    return AccessibleRole.RowHeader;
                }
                return AccessibleRole.Cell;
            }
        }

        /// <summary>
        /// Only ordinary cells are focusable and selectable; header cells start from Default and
        /// can only gain Invisible.
        /// </summary>
        public override AccessibleStates State
        {
            get
            {
                AccessibleStates state = AccessibleStates.Default;
                if (this.Role == AccessibleRole.Cell)
                {
                    state = AccessibleStates.Focusable | AccessibleStates.Selectable;
                    // Focused requires both grid focus and the cursor on this cell, matching the
                    // condition in FlexGridAccessibleObject.GetFocused.
                    if (this.GetGrid().Focused && _rowIndex == this.GetGrid().Row && _colIndex == this.GetGrid().Col)
                        state |= AccessibleStates.Focused;
                    // A cell counts as selected when its whole row or whole column is flagged, or
                    // when it lies inside the grid's selection range.
                    if (this.GetGrid().Rows[_rowIndex].Selected ||
                        this.GetGrid().Cols[_colIndex].Selected ||
                        this.GetGrid().Selection.Contains(_rowIndex, _colIndex))
                        state |= AccessibleStates.Selected;
                }
                if (!this.GetGrid().Rows[_rowIndex].Visible || !this.GetGrid().Cols[_colIndex].Visible)
                {
                    state |= AccessibleStates.Invisible;
                }
                return state;
            }
        }

        /// <summary>
        /// The cell's client rectangle is converted to screen coordinates, the space accessibility
        /// clients use for bounds.
        /// </summary>
        public override Rectangle Bounds
        {
            get
            {
                Rectangle r = this.GetGrid().GetCellRectDisplay(this._rowIndex, this._colIndex, false, false);
                return this.GetGrid().RectangleToScreen(r);
            }
        }

        /// <summary>
        /// Read-only here; the text comes from GetDataDisplay, and there is no setter for clients
        /// to write a cell through this object.
        /// </summary>
        public override string Value
        {
            get
            {
                return this.GetGrid().GetDataDisplay(this._rowIndex, this._colIndex);
            }
        }

        /// <summary>
        /// The text names the action DoDefaultAction performs for the same role. A cell offers Edit
        /// only when the grid, its row and its column all allow editing. For a column header,
        /// sorting is checked before column selection, the same order DoDefaultAction uses.
        /// </summary>
        public override string DefaultAction
        {
            get
            {
                switch (Role)
                {
                    case AccessibleRole.Cell:
                        if (!this.GetGrid().AllowEditing || !this.GetGrid().Rows[this._rowIndex].AllowEditing ||
                            !this.GetGrid().Cols[this._colIndex].AllowEditing)
                            return base.DefaultAction;
                        return "Edit";

                    case AccessibleRole.RowHeader:
                        // Offered in the same row-oriented modes that RowAccessibleObject.Select
                        // treats as flag-based.
                        if (this.GetGrid().SelectionMode == SelectionModeEnum.None ||this.GetGrid().SelectionMode == SelectionModeEnum.Row ||this.GetGrid().SelectionMode == SelectionModeEnum.RowRange ||this.GetGrid().SelectionMode == SelectionModeEnum.ListBox)
                            return "Press to select the row.";
                        break;

                    case AccessibleRole.ColumnHeader:
                        if (this.GetGrid().AllowSorting != AllowSortingEnum.None && this.GetGrid().Cols[this._colIndex].AllowSorting)
                            return "Press to sort the column.";
                        if (this.GetGrid().SelectionMode == SelectionModeEnum.None || this.GetGrid().SelectionMode == SelectionModeEnum.Column || this.GetGrid().SelectionMode == SelectionModeEnum.ColumnRange)
                            return "Press to select the column.";
                        break;
                }
                return base.DefaultAction;
            }
        }

        /// <summary>
        /// A cell opens the editor when CanEditCellByCol allows it. A column header sorts when
        /// sorting is allowed and otherwise selects its column in column-oriented modes. A row
        /// header flags its row in row-oriented modes. Other roles do nothing.
        /// </summary>
        public override void DoDefaultAction()
        {
            switch (Role)
            {
                case AccessibleRole.Cell:
                    if (this.GetGrid().CanEditCellByCol(this._rowIndex, this._colIndex))
                    {
                        this.GetGrid().StartEditing(this._rowIndex, this._colIndex);
                    }
                    break;

                case AccessibleRole.ColumnHeader:
                    if (this.GetGrid().AllowSorting != AllowSortingEnum.None && this.GetGrid().Cols[this._colIndex].AllowSorting)
                    {
                        this.GetGrid().SortColumn(this._colIndex);
                    }
                    else if (this.GetGrid().SelectionMode == SelectionModeEnum.None ||this.GetGrid().SelectionMode == SelectionModeEnum.Column ||this.GetGrid().SelectionMode == SelectionModeEnum.ColumnRange)
                    {
                        this.GetGrid().Cols[this._colIndex].Selected = true;
                    }
                    break;

                case AccessibleRole.RowHeader:
                    if (this.GetGrid().SelectionMode == SelectionModeEnum.None || this.GetGrid().SelectionMode == SelectionModeEnum.Row ||this.GetGrid().SelectionMode == SelectionModeEnum.RowRange ||this.GetGrid().SelectionMode == SelectionModeEnum.ListBox)
                    {
                        this.GetGrid().Rows[this._rowIndex].Selected = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns itself only when the grid cursor is on this cell, whether or not the grid has
        /// focus and regardless of any wider range selection.
        /// </summary>
        public override AccessibleObject GetSelected()
        {
            if (this.GetGrid().Row != this._rowIndex || this.GetGrid().Col != this._colIndex)
            {
                return null;
            }
            return this;
        }

        /// <summary>
        /// Moves go through the grid object's GetCell, so edges give null. Next and Previous wrap
        /// between rows: from the last column of row 3, Right gives column 0 of row 4, and from
        /// column 0 of row 3, Left gives column 0 of row 2.
        /// </summary>
        public override AccessibleObject Navigate(AccessibleNavigation navDir)
        {
            switch (navDir)
            {
                case AccessibleNavigation.Up:
                    return this._owner.GridAccessible.GetCell(this._rowIndex - 1, this._colIndex);

                case AccessibleNavigation.Down:
                    return this._owner.GridAccessible.GetCell(this._rowIndex + 1, this._colIndex);

                case AccessibleNavigation.Right:
                case AccessibleNavigation.Next:
                    {
                        AccessibleObject acc = this._owner.GridAccessible.GetCell(this._rowIndex, this._colIndex + 1);
                        if (acc == null)
                        {
                            acc = this._owner.GridAccessible.GetCell(this._rowIndex + 1, 0);
                        }
                        return acc;
                    }

                case AccessibleNavigation.Left:
                case AccessibleNavigation.Previous:
                    {
                        AccessibleObject acc = this._owner.GridAccessible.GetCell(this._rowIndex, this._colIndex - 1);
                        if (acc == null)
                        {
                            acc = this._owner.GridAccessible.GetCell(this._rowIndex - 1, 0);
                        }
                        return acc;
                    }
            }
            return null;
        }

        /// <summary>
        /// Header cells follow RowAccessibleObject.Select by flagging whole columns or rows in the
        /// matching SelectionMode, and here TakeSelection also sets the flag. Plain cells move the
        /// grid cursor instead, and ExtendSelection sets RowSel and ColSel to stretch the range
        /// from the current cell.
        /// </summary>
        public override void Select(AccessibleSelection flags)
        {
            switch (Role)
            {
                case AccessibleRole.ColumnHeader:
                    if (this.GetGrid().SelectionMode == SelectionModeEnum.None || this.GetGrid().SelectionMode == SelectionModeEnum.Column || this.GetGrid().SelectionMode == SelectionModeEnum.ColumnRange)
                    {
                        if (((flags & AccessibleSelection.AddSelection) != 0) ||
                            ((flags & AccessibleSelection.ExtendSelection) != 0) ||
                            ((flags & AccessibleSelection.TakeSelection) != 0))
                        {
                            this.GetGrid().Cols[this._colIndex].Selected = true;
                        }
                        // Skipped in Column mode; otherwise every column from the range's LeftCol
                        // to its RightCol, spanning the grid's current Col and this one, is
                        // flagged.
                        if (((flags & AccessibleSelection.ExtendSelection) != 0) && this.GetGrid().SelectionMode != SelectionModeEnum.Column)
                        {
                            //extended selection
                            CellRange selRng = this.GetGrid().GetCellRange(0, this.GetGrid().Col, 0, this._colIndex);
                            for (int i = selRng.LeftCol; i <= selRng.RightCol; ++i)
                            {
                                this.GetGrid().Cols[i].Selected = true;
                            }
                        }

                        // Removal runs after the add steps, so a call passing both flags leaves
                        // the column unselected.
                        if ((flags & AccessibleSelection.RemoveSelection) != 0)
                        {
                            this.GetGrid().Cols[this._colIndex].Selected = false;
                        }
                        // Only TakeFocus moves the cursor column; the flags above leave Col where
                        // it is.
                        if ((flags & AccessibleSelection.TakeFocus) != 0)
                        {
                            this.GetGrid().Col = _colIndex;
                        }
                    }
                    break;

                case AccessibleRole.RowHeader:
                    if (this.GetGrid().SelectionMode == SelectionModeEnum.None || this.GetGrid().SelectionMode == SelectionModeEnum.Row ||this.GetGrid().SelectionMode == SelectionModeEnum.RowRange ||this.GetGrid().SelectionMode == SelectionModeEnum.ListBox)
                    {
                        if (((flags & AccessibleSelection.AddSelection) != 0) ||
                            ((flags & AccessibleSelection.ExtendSelection) != 0) ||
                            ((flags & AccessibleSelection.TakeSelection) != 0))
                        {
                            this.GetGrid().Rows[this._rowIndex].Selected = true;
                        }
                        if (((flags & AccessibleSelection.ExtendSelection) != 0) && this.GetGrid().SelectionMode != SelectionModeEnum.Row)
                        {
                            //extended selection
                            CellRange selRng = this.GetGrid().GetCellRange(this.GetGrid().Row, 0, this._rowIndex, 0);
                            for (int i = selRng.TopRow; i <= selRng.BottomRow; ++i)
                            {
                                this.GetGrid().Rows[i].Selected = true;
                            }
                        }
                        if ((flags & AccessibleSelection.RemoveSelection) != 0)
                        {
                            this.GetGrid().Rows[this._rowIndex].Selected = false;
                        }
                        if ((flags & AccessibleSelection.TakeFocus) != 0)
                        {
                            this.GetGrid().Row = _rowIndex;
                        }
                    }
                    break;

                case AccessibleRole.Cell:
                    if (((flags & AccessibleSelection.AddSelection) != 0) ||
                        ((flags & AccessibleSelection.TakeSelection) != 0) ||
                        ((flags & AccessibleSelection.TakeFocus) != 0))
                    {
                        this.GetGrid().Row = _rowIndex;
                        this.GetGrid().Col = _colIndex;
                    }
                    if ((flags & AccessibleSelection.ExtendSelection) != 0)
                    {
                        this.GetGrid().RowSel = _rowIndex;
                        this.GetGrid().ColSel = _colIndex;
                    }
                    // Row -1 clears the cursor, and because it runs last it overrides Add or Take
                    // flags passed in the same call.
                    if ((flags & AccessibleSelection.RemoveSelection) != 0)
                    {
                        this.GetGrid().Row = -1;
                    }
                    break;
            }
        }
    }
}
