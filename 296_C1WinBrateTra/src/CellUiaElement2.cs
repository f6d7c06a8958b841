/*
 * Computes the cell's accessible name, role and state flags from the live grid, and gives access
 * to the grid and grid element through the parent row. Each getter returns a default when the
 * grid, its collections or the indices are unavailable. State uses Role, so only data cells get
 * focus and selection flags.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
    partial class CellUiaElement
    {
        internal BrateTraBase Grid
        {
            get
            {
                // Null when the cell has no parent row or the row has no grid; callers throughout
                // check for this.
                return this._parent?.Grid;
            }
        }

        GridUiaElement GridUiaElement
        {
            get
            {
                return this._parent?.Parent;
            }
        }

        private string Name
        {
            get
            {
                // Falls back to index-based text. Column 2 in row 5 with an unnamed column gives
                // "Column 2 Row 5", and a column named Price gives "Price Row 5".
                string defaultName = $"Column {_columnIndex} Row {_rowIndex}";
                var columns = Grid?.Cols;
                if (columns == null) return defaultName;

                if (_columnIndex < 0 || columns.Count <= _columnIndex)
                {
                    return defaultName;
                }

                string name = columns[_columnIndex].Name;

                if (!string.IsNullOrEmpty(name))
                {
                    defaultName = $"{name} Row {_rowIndex}";
                }

                return defaultName;
            }
        }

        private AccessibleRole Role
        {
            get
            {
                var rows = Grid?.Rows;
                if (rows == null) return AccessibleRole.Default;

                if (_rowIndex < 0 || rows.Count <= _rowIndex)
                {
                    return AccessibleRole.Default;
                }

                // Rows below the fixed count are headers. With Fixed = 1 only row 0 is a
                // ColumnHeader, and an out-of-range row gives Default.
                if (_rowIndex < rows.Fixed)
                {
                    return AccessibleRole.ColumnHeader;
                }

                return AccessibleRole.Cell;
            }
        }

        private AccessibleStates State
        {
            get
            {
                AccessibleStates states = AccessibleStates.Default;
                var grid = this.Grid;
                if (grid == null) return states;

                var rows = grid.Rows;
                if (rows == null) return states;

                if (_rowIndex < 0 || rows.Count <= _rowIndex)
                {
                    return states;
                }

                var columns = grid.Cols;
                if (columns == null) return states;

                if (_columnIndex < 0 || columns.Count <= _columnIndex)
                {
                    return states;
                }

                // Focusable, Selectable, Focused and Selected apply only to data cells, so header
                // cells never report them.
                var role = this.Role;
                if (role == AccessibleRole.Cell)
                {
                    states |= AccessibleStates.Focusable | AccessibleStates.Selectable;

                    // If grid itself focuses and this cell is current one.
                    if (grid.Focused &&
                        _rowIndex == grid.Row &&
                        _columnIndex == grid.Col)
                    {
                        states |= AccessibleStates.Focused;
                    }

                    // A cell counts as selected when its whole row or column is selected or it
                    // falls inside the grid's selection range.
                    if (rows[_rowIndex].Selected ||
                        columns[_columnIndex].Selected ||
                        grid.Selection.Contains(_rowIndex, _columnIndex))
                    {
                        states |= AccessibleStates.Selected;
                    }
                }

                // Invisibility is checked for every role, headers included, and is set when either
                // the row or the column is hidden.
                if (!rows[_rowIndex].Visible || !columns[_columnIndex].Visible)
                {
                    states |= AccessibleStates.Invisible;
                }

                return states;
            }
        }
    }
}
