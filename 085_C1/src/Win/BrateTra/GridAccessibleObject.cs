/*
 * Exposes the grid control to accessibility clients as a table whose children are row objects, and
 * each row exposes its columns as cell objects. The grid-level object answers name, role, focus
 * and first/last-child navigation. Row objects are built fresh on every GetChild call and hold
 * only the parent and a row index. Rows therefore read state, bounds and text from the live grid
 * each time. They also turn accessibility selection flags into changes of the grid's row flags,
 * cursor or selection anchor, depending on the grid's selection mode.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Support class for the BrateTra control.
	/// </summary>
    internal class GridAccessibleObject: Control.ControlAccessibleObject
	{
		/// <summary>
		/// The control passed in becomes the Owner that the Grid property casts back, so every
		/// member below depends on it being a BrateTraBase.
		/// </summary>
		public GridAccessibleObject(BrateTraBase flex): base(flex)
		{
		}

        //----------------------------------------------------------------
        #region ** object model

        internal BrateTraBase Grid
        {
            get { return Owner as BrateTraBase; }
        }
        public override string Name
        {
            get 
            {
                var name = Grid.AccessibleName;
                // Falls back to a fixed default name when no AccessibleName has been set on the
                // grid.
                return name != null ? name : "FlexGrid";
            }
            set
            {
                base.Name = value;
            }
        }
        public override AccessibleRole Role
        {
            get 
            {
                var role = Grid.AccessibleRole;
                // A grid left at the Default role reports itself as a Table, so clients get table
                // semantics unless a role was set explicitly.
                return role == AccessibleRole.Default ? AccessibleRole.Table : role;
            }
        }
        public override int GetChildCount()
        {
            // One child per grid row, fixed rows included, so child indexes equal grid row
            // indexes.
            return Grid.Rows.Count;
        }
        public override AccessibleObject GetChild(int index)
        {
            // No range check here, and a new wrapper is built for any index; GetRow is the checked
            // entry point.
            return new RowAccessibleObject(this, index);
        }
        internal RowAccessibleObject GetRow(int row)
        {
            // Out-of-range rows, such as -1 above the first row or Rows.Count past the last, yield
            // null; row navigation relies on this to stop at the edges.
            if (row < 0 || row >= Grid.Rows.Count)
                return null;
            return (RowAccessibleObject)GetChild(row);
        }
        internal CellAccessibleObject GetCell(int row, int col)
        {
            var obj = GetRow(row);
            // Null when either the row or the column index is out of range.
            return obj != null ? obj.GetCell(col) : null;
        }
        public override AccessibleObject GetFocused()
        {
            // A focused cell is reported only while the control itself has focus. The cell is at
            // the grid's current Row and Col, and the result is null if either is out of range,
            // such as -1.
            return Grid.Focused ? GetCell(Grid.Row, Grid.Col) : null;
        }
        public override AccessibleObject GetSelected()
        {
            // Selection is reported as the single focused cell, not the full selected range.
            return GetFocused();
        }
        public override AccessibleObject Navigate(AccessibleNavigation navDir)
        {
            // Only first/last child navigation is supported; other directions and a grid with no
            // rows give null.
            if (GetChildCount() > 0)
            {
                switch (navDir)
                {
                    case AccessibleNavigation.FirstChild:
                        return GetChild(0);
                    case AccessibleNavigation.LastChild:
                        return GetChild(GetChildCount() - 1);
                }
            }
            return null;
        }

        #endregion
        //----------------------------------------------------------------
	}

    /// <summary>
    /// Per-row wrapper that keeps no state beyond its parent and row index, so every property is
    /// computed from the grid at the time it is read.
    /// </summary>
    internal class RowAccessibleObject : AccessibleObject
    {
        internal GridAccessibleObject _parent;
        internal int _row;

        internal RowAccessibleObject(GridAccessibleObject parent, int row)
        {
            _parent = parent;
            _row = row;
        }
        internal BrateTraBase Grid
        {
            get { return _parent.Grid; }
        }

        //----------------------------------------------------------------
        #region ** object model

        public override AccessibleObject Parent
        {
            get { return _parent; }
        }
        public override string Name
        {
            get { return string.Format("Row {0}", _row); }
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
                // Fixed rows, those with an index below Rows.Fixed, are neither focusable nor
                // selectable and never report Selected.
                if (_row >= Grid.Rows.Fixed)
                {
                    state |= AccessibleStates.Focusable | AccessibleStates.Selectable;
                    // A row counts as selected either through its own Selected flag, which Select
                    // below sets in row-flag modes, or because the current selection range covers
                    // it.
                    if (Grid.Rows[_row].Selected || Grid.Selection.ContainsRow(_row))
                    {
                        state |= AccessibleStates.Selected;
                    }
                }
                // Visibility is checked for every row, fixed or not.
                if (!Grid.Rows[_row].Visible)
                {
                    state |= AccessibleStates.Invisible;
                }
                return state;
            }
        }

        //----------------------------------------------------------------
        public override int GetChildCount()
        {
            // Children are all columns, fixed columns included.
            return Grid.Cols.Count;
        }
        public override AccessibleObject GetChild(int index)
        {
            return new CellAccessibleObject(this, _row, index);
        }
        internal CellAccessibleObject GetCell(int col)
        {
            if (col < 0 || col >= Grid.Cols.Count)
                return null;
            return (CellAccessibleObject)GetChild(col);
        }
        public override Rectangle Bounds
        {
            get 
            {
                // Takes the last column's cell rectangle and stretches it to start at x = 0, so
                // the bounds span from the grid's left edge to the last column's right edge. For
                // example, a last cell at X=300, Width=80 becomes X=0, Width=380 before conversion
                // to screen coordinates.
                var rc = Grid.GetCellRect(_row, Grid.Cols.Count - 1);
                rc.Width = rc.Right;
                rc.X = 0;
                return Grid.RectangleToScreen(rc);
            }       
        }
        public override string Value
        {
            get
            {
                // Covers every column of this row; the text comes from the grid's clipboard
                // formatter in data-only mode rather than from individual cells.
                CellRange rg = new CellRange(Grid._grid, _row, 0, _row, Grid.Cols.Count -1);
                return Grid._grid.GetClipRange(rg, ClipboardCopyModeEnum.DataOnly, true);
            }
        }
        public override AccessibleObject Navigate(AccessibleNavigation navDir)
        {
            switch (navDir)
            {
                case AccessibleNavigation.FirstChild:
                    return GetChildCount() > 0 ? GetChild(0) : null;
                case AccessibleNavigation.LastChild:
                    return GetChildCount() > 0 ? GetChild(GetChildCount() - 1) : null;
                case AccessibleNavigation.Down:
                case AccessibleNavigation.Next:
                    // Next/Down and Previous/Up go through GetRow, so they return null past the
                    // last row or before the first.
                    return _parent.GetRow(_row + 1);
                case AccessibleNavigation.Up:
                case AccessibleNavigation.Previous:
                    return _parent.GetRow(_row - 1);
                // Rows have no horizontal siblings.
                case AccessibleNavigation.Left:
                case AccessibleNavigation.Right:
                    return null;                
            }
            return null;
        }

        #endregion


        public override void Select(AccessibleSelection flags)
        {
            // In these modes selection is kept as per-row Selected flags; the other modes fall to
            // the else branch, which moves the grid's cursor and selection anchor instead.
            if (Grid.SelectionMode == SelectionModeEnum.Cell || Grid.SelectionMode == SelectionModeEnum.Row ||
                Grid.SelectionMode == SelectionModeEnum.RowRange || Grid.SelectionMode == SelectionModeEnum.ListBox)
            {
                var row = Grid.Rows[_row];
                if ((flags & AccessibleSelection.AddSelection) != 0 || (flags & AccessibleSelection.ExtendSelection) != 0)
                {
                    row.Selected = true;
                }
                // Extending marks every row in the range from the grid's current row to this one,
                // walked from TopRow to BottomRow so either direction works. Single Row mode skips
                // this, so there only this row's flag is set.
                if ((flags & AccessibleSelection.ExtendSelection) != 0 && Grid.SelectionMode != SelectionModeEnum.Row)
                {
                    var rg = Grid.GetCellRange(Grid.Row, 0, _row, 0);
                    for (int i = rg.TopRow; i <= rg.BottomRow; i++)
                    {
                        Grid.Rows[i].Selected = true;
                    }
                }
                // Checked after the add steps, so flags combining Add and Remove leave the row
                // unselected.
                if ((flags & AccessibleSelection.RemoveSelection) != 0)
                {
                    row.Selected = false;
                }
                if ((flags & AccessibleSelection.TakeSelection) != 0 || (flags & AccessibleSelection.TakeFocus) != 0)
                {
                    // TakeSelection and TakeFocus only move the cursor to this row; they do not
                    // set its Selected flag.
                    Grid.Row = _row;
                }
            }
            else{
                if ((flags & AccessibleSelection.AddSelection) != 0 ||
                    (flags & AccessibleSelection.TakeSelection) != 0 || (flags & AccessibleSelection.TakeFocus) != 0)
                {
                    // Setting Row makes this row the current one; a RowSel assignment in the same
                    // call then extends the selection from it.
                    Grid.Row = _row;
                }
                if ((flags & AccessibleSelection.ExtendSelection) != 0)
                {
                    Grid.RowSel = _row;
                }
                if ((flags & AccessibleSelection.RemoveSelection) != 0)
                {
                    // Removal clears the cursor by setting Row to -1, and it runs last so it wins
                    // over any other flags passed in the same call.
                    Grid.Row = -1;
                }
            }
        }
    }
}
