/*
 * Serves as the accessibility root for the grid control, exposing one child per grid row and
 * resolving cells by row, then column. Row and cell objects are created fresh on every request and
 * hold only indexes, so they reflect the grid's current rows and columns. Selected and focused
 * lookups follow the grid cursor Row and Col.
 */
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// FlexGrid accessible object implementation.
    /// </summary>
    internal class GridAccessibleObject : Control.ControlAccessibleObject
    {
        public GridAccessibleObject(BrateTraBase flex)
            : base(flex)
        {
        }

        public override string Name
        {
            get
            {
                // Falls back to the fixed name FlexGrid when there is no owner or the control has
                // no AccessibleName set.
                var grid = Owner;
                if (grid == null)
                    return "FlexGrid";
                var result = grid.AccessibleName;
                if (string.IsNullOrEmpty(result))
                    return "FlexGrid";
                return result;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                // A role left at Default on the control is reported as Table. Any other role set
                // on the control is returned as is.
                if (Owner == null)
                    return AccessibleRole.Table;
                var result = Owner.AccessibleRole;
                if (result == AccessibleRole.Default)
                    return AccessibleRole.Table;
                return result;
            }
        }

        public override int GetChildCount()
        {
            // Children are rows only, fixed rows included. For example, 2 fixed and 10 scrollable
            // rows report 12 children.
            return GetRowCount();
        }

        public override AccessibleObject GetChild(int index)
        {
            return GetRow(index);
        }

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
            // Only the first and last child directions are handled. Every other direction returns
            // null.
            switch (navDir)
            {
                case AccessibleNavigation.FirstChild:
                    return GetFirstRow();
                case AccessibleNavigation.LastChild:
                    return GetLastRow();
                default:
                    return null;
            }
        }

        internal BrateTraBase Grid
        {
            // Null when the owning control is not a BrateTraBase, which every helper treats as an
            // empty grid.
            get { return Owner as BrateTraBase; }
        }

        private int GetRowCount()
        {
            var rows = Grid?.Rows;
            if (rows == null)
                return 0;
            return rows.Count;
        }

        internal RowAccessibleObject GetRow(int rowIndex)
        {
            var rows = Grid?.Rows;
            if (rows == null)
                return null;
            // Returns null for an out-of-range index, which is what ends navigation at the first
            // and last row.
            if (rowIndex < 0 || rows.Count <= rowIndex)
                return null;
            return new RowAccessibleObject(this, rowIndex);
        }

        private RowAccessibleObject GetFirstRow()
        {
            return GetRow(0);
        }

        private RowAccessibleObject GetLastRow()
        {
            // On a grid with no rows this asks for row -1 and returns null.
            return GetRow(GetRowCount() - 1);
        }

        internal CellAccessibleObject GetCell(int rowIndex, int columnIndex)
        {
            return GetRow(rowIndex)?.GetCell(columnIndex);
        }

        private CellAccessibleObject GetSelectedCell()
        {
            var grid = Grid;
            if (grid == null)
                return null;
            // A cursor row or column of -1 gives null through the range checks in GetRow and
            // GetCell.
            return GetCell(grid.Row, grid.Col);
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
    }
}
