/*
 * Exposes grid rows, and the outline buttons inside their cells, to UI Automation as navigable
 * elements. A RowProvider sits under a FlexGridProvider, reaches sibling rows through the parent's
 * GetRow, and builds a new GridCellProvider for each requested column, which also drives
 * hit-testing and focus lookup. An OutlineButtonProvider is a leaf under a GridCellProvider that
 * answers Invoke by flipping its row node's Expanded flag. Both providers hold only their parent
 * and fixed indexes, and read the live grid through the parent chain each time. When that grid is
 * gone they return empty rectangles, false, or null instead of throwing.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Acts as both a fragment and a fragment root so that hit-testing can descend from the row
    /// into its cells. The row index is captured once, so the provider always describes whatever
    /// row currently sits at that index.
    /// </summary>
    class RowProvider : IRawElementProviderFragmentRoot, IRawElementProviderFragment, IRawElementProviderSimple
    {
        private FlexGridProvider _parent;
        private int _rowIndex;

        internal RowProvider(FlexGridProvider parent, int index)
        {
            this._parent = parent;
            this._rowIndex = index;
        }

        object IRawElementProviderSimple.GetPatternProvider(int patternId)
        {
            return null;
        }

        object IRawElementProviderSimple.GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            {
                return this.Name;
            }

            if (propertyId == AutomationElementIdentifiers.ClassNameProperty.Id)
            {
                RowCollection rows = this.Grid?.Rows;
                if (rows == null)
                    return string.Empty;

                // Reports the runtime type name of the row object, so different row subclasses
                // show different class names.
                return rows[this._rowIndex].GetType().ToString();
            }

            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                return ControlType.Custom.Id;
            }

            if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
            {
                BrateTraBase grid = this.Grid;
                if (grid == null)
                    return false;

                return grid.Enabled;
            }

            return null;
        }

        ProviderOptions IRawElementProviderSimple.ProviderOptions
        {
            get { return (ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading); }
        }

        IRawElementProviderSimple IRawElementProviderSimple.HostRawElementProvider
        {
            get { return null; }
        }

        IRawElementProviderFragment IRawElementProviderFragment.Navigate(NavigateDirection direction)
        {
            switch (direction)
            {
                case NavigateDirection.Parent:
                    return this._parent;
                case NavigateDirection.PreviousSibling:
                    return this.GetPreviousSibling();
                case NavigateDirection.NextSibling:
                    return this.GetNextSibling();
                case NavigateDirection.FirstChild:
                    return this.GetFirstChild();
                case NavigateDirection.LastChild:
                    return this.GetLastChild();
                default:
                    return null;
            }
        }

        int[] IRawElementProviderFragment.GetRuntimeId()
        {
            // The second element is the row index, which keeps row ids distinct; for row 5 the id
            // is {3, 5}. Outline buttons extend their cell's id in the same way.
            return new int[] { 3, this._rowIndex };
        }

        IRawElementProviderSimple[] IRawElementProviderFragment.GetEmbeddedFragmentRoots()
        {
            ColumnCollection cols = this.Grid?.Cols;
            if (cols == null)
                return null;

            // One slot per column, each filled with a newly built cell provider, since GetCell
            // returns non-null for any index below cols.Count.
            IRawElementProviderSimple[] results = new IRawElementProviderSimple[cols.Count];

            for (var i = 0; i < cols.Count; i++)
            {
                results[i] = this.GetCell(i);
            }
            return results;
        }

        void IRawElementProviderFragment.SetFocus()
        {
            BrateTraBase grid = this.Grid;
            if (grid == null)
                return;

            // Focus is given to the grid first, and Row is assigned only when it differs, so an
            // already current row is not set again.
            grid.Focus();
            if (grid.Row != this._rowIndex)
            {
                grid.Row = this._rowIndex;
            }
        }

        Rect IRawElementProviderFragment.BoundingRectangle
        {
            get
            {
                BrateTraBase grid = Grid;
                if (grid == null)
                    return System.Windows.Rect.Empty;

                ColumnCollection cols = grid.Cols;
                if (cols == null)
                    return System.Windows.Rect.Empty;

                // Starts from the display rectangle of the last column's cell in this row, then
                // widens it so the rectangle spans the whole row.
                Rectangle r = grid.GetCellRectDisplay(_rowIndex, cols.Count - 1);
                // Width must take Right before X is cleared, because Right depends on the original
                // X. For example, a last cell at X=300 with width 80 gives Right=380, and the row
                // becomes X=0, Width=380.
                r.Width = r.Right;
                r.X = 0;

                // Automation clients expect screen coordinates, so the client-area rectangle is
                // converted before being returned.
                Rectangle sr = grid.RectangleToScreen(r);

                return new System.Windows.Rect(sr.X, sr.Y, sr.Width, sr.Height);
            }
        }

        IRawElementProviderFragmentRoot IRawElementProviderFragment.FragmentRoot
        {
            get
            {
                return this._parent;
            }
        }

        /// <summary>
        /// Walks the columns in order and returns the first cell whose bounding rectangle contains
        /// the point. If that cell reports a deeper element at the point, such as a child button,
        /// that element wins; otherwise the cell itself is returned. It returns null when no cell
        /// contains the point.
        /// </summary>
        IRawElementProviderFragment IRawElementProviderFragmentRoot.ElementProviderFromPoint(double x, double y)
        {
            ColumnCollection cols = Grid?.Cols;
            if (cols == null)
                return null;

            for (int i = 0; i < cols.Count; i++)
            {
                IRawElementProviderFragmentRoot peer = GetCell(i);
                if (peer != null)
                {
                    if (peer.BoundingRectangle.Contains(x, y))
                    {
                        var cellPeer = peer.ElementProviderFromPoint(x, y);
                        if (cellPeer != null)
                        {
                            return cellPeer;
                        }
                        return peer;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Yields a cell only when the grid has keyboard focus, its current row is this row, and
        /// its current column is non-negative.
        /// </summary>
        IRawElementProviderFragment IRawElementProviderFragmentRoot.GetFocus()
        {
            return GetFocus();
        }

        internal BrateTraBase Grid
        {
            get
            {
                return this._parent?.Grid;
            }
        }

        internal FlexGridProvider Owner { get { return this._parent; } }
        private string Name
        {
            get { return string.Format("Row {0}", this._rowIndex); }
        }

        private RowProvider GetPreviousSibling()
        {
            // Boundary rows are handled by the parent's GetRow; asking row 0 for its previous
            // sibling passes -1.
            return this._parent?.GetRow(this._rowIndex - 1);
        }

        private RowProvider GetNextSibling()
        {
            return this._parent?.GetRow(this._rowIndex + 1);
        }

        private int GetColCount()
        {
            ColumnCollection cols = Grid?.Cols;
            if (cols == null)
                return 0;

            return cols.Count;
        }

        internal GridCellProvider GetCell(int index)
        {
            ColumnCollection cols = Grid?.Cols;
            // Out-of-range indexes return null rather than a provider. With zero columns,
            // GetLastChild asks for index -1 and so gets null.
            if ((cols == null) || (index < 0) || (cols.Count <= index))
                return null;

            return new GridCellProvider(this, this._rowIndex, index);
        }

        private GridCellProvider GetFirstChild()
        {
            return GetCell(0);
        }

        private GridCellProvider GetLastChild()
        {
            return GetCell(GetColCount() - 1);
        }

        private GridCellProvider GetActiveCellPeer()
        {
            BrateTraBase grid = this.Grid;
            if (grid == null)
                return null;

            // Only the grid's current row has an active cell, and every other row reports none.
            if (grid.Row != this._rowIndex)
                return null;

            if (grid.Col < 0)
                return null;

            return GetCell(grid.Col);
        }

        private GridCellProvider GetFocus()
        {
            BrateTraBase grid = this.Grid;
            if (grid == null)
                return null;

            if (grid.Focused == false)
                return null;

            return GetActiveCellPeer();
        }
    }

    /// <summary>
    /// Represents the expand/collapse symbol of a cell as a leaf element. It supports only the
    /// Invoke pattern, through this same object.
    /// </summary>
    class OutlineButtonProvider : IRawElementProviderFragment, IRawElementProviderSimple, IInvokeProvider
    {
        private GridCellProvider _parent;
        private int _rowIndex;
        private int _colIndex;

        internal OutlineButtonProvider(GridCellProvider parent, int row, int col)
        {
            this._parent = parent;
            this._rowIndex = row;
            this._colIndex = col;
        }

        object IRawElementProviderSimple.GetPatternProvider(int patternId)
        {
            if (patternId == InvokePatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            return null;
        }

        object IRawElementProviderSimple.GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            {
                return this.Name;
            }
            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                return ControlType.Custom.Id;
            }
            if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
            {
                BrateTraBase grid = this.Grid;
                if (grid == null)
                    return false;
                return grid.Enabled;
            }

            return null;
        }

        ProviderOptions IRawElementProviderSimple.ProviderOptions
        {
            get { return (ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading); }
        }

        IRawElementProviderSimple IRawElementProviderSimple.HostRawElementProvider
        {
            get { return null; }
        }

        IRawElementProviderFragment IRawElementProviderFragment.Navigate(NavigateDirection direction)
        {
            switch (direction)
            {
                case NavigateDirection.Parent:
                    // Only upward navigation is answered; the button has no siblings or children
                    // in the tree.
                    return this._parent;
                default:
                    return null;
            }
        }

        int[] IRawElementProviderFragment.GetRuntimeId()
        {
            // Appends the column index to the parent cell's runtime id, so a parent id of [a, b]
            // becomes [a, b, col]. This keeps the button distinct from, yet grouped under, its
            // cell.
            int[] parentId = ((IRawElementProviderFragment)this._parent).GetRuntimeId();
            return parentId.Concat(new int[] { this._colIndex }).ToArray();
        }

        IRawElementProviderSimple[] IRawElementProviderFragment.GetEmbeddedFragmentRoots()
        {
            return null;
        }

        void IRawElementProviderFragment.SetFocus()
        {
            BrateTraBase grid = this.Grid;
            if (grid == null)
                return;

            // Focuses the grid and then makes this button's cell current, assigning Row and Col
            // only when they differ.
            grid.Focus();
            if (grid.Row != this._rowIndex)
            {
                grid.Row = this._rowIndex;
            }
            if (grid.Col != this._colIndex)
            {
                grid.Col = this._colIndex;
            }
        }

        Rect IRawElementProviderFragment.BoundingRectangle
        {
            get
            {
                BrateTraBase grid = Grid;
                if (grid == null)
                    return System.Windows.Rect.Empty;

                GridTree tree = grid.Tree;
                if (tree == null)
                    return System.Windows.Rect.Empty;

                // The rectangle comes from the tree's symbol area for this cell rather than the
                // whole cell, and is then mapped to screen coordinates.
                Rectangle r = tree.GetCellSymbolRect(_rowIndex, _colIndex);
                Rectangle sr = grid.RectangleToScreen(r);

                return new System.Windows.Rect(sr.X, sr.Y, sr.Width, sr.Height);
            }
        }

        public IRawElementProviderFragmentRoot FragmentRoot
        {
            get
            {
                return this._parent;

            }
        }

        void IInvokeProvider.Invoke()
        {
            // When the row has no node, for example because the grid or rows are unavailable,
            // invoking does nothing.
            if (Structural == null)
                return;

            // Toggles the node, so each Invoke flips between expanded and collapsed.
            Structural.Expanded = !this.Structural.Expanded;
        }

        private BrateTraBase Grid
        {
            get
            {
                return this._parent?.Grid;
            }
        }

        private string Name
        {
            // Only the row index appears in the name, so the button is identified by its row and
            // not by its column.
            get { return string.Format("Row {0} outline button", this._rowIndex); }
        }

        /// <summary>
        /// Resolves the node behind this button's row by looking the row up by index each time. It
        /// returns null when the grid, its rows, or the row itself is missing.
        /// </summary>
        private C1.Win.BrateTra.Node Structural
        {
            get
            {
                RowCollection rows = Grid?.Rows;
                if (rows == null)
                    return null;

                Row r = rows[_rowIndex];
                if (r == null)
                    return null;

                return r.Node;
            }
        }
    }
}
