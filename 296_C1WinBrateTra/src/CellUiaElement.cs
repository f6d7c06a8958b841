/*
 * Exposes one grid cell to UI Automation as a fragment under its row element. It answers pattern
 * and property queries, tree navigation, bounds and focus, and implements the grid item, table
 * item, invoke and value patterns by forwarding to the grid. Each member looks up the grid through
 * the parent row every time it is called. When that lookup gives null, the member returns a
 * neutral answer such as null, false, Rect.Empty or read-only. The cell's tree button is its only
 * child, and cells in the same row are its siblings. Reported position and span come from
 * CellRange, which can cover a merged block.
 */
using System;
using System.Windows;
using System.Drawing;

using RawUi = System.Windows.Automation.Provider;
using RawUiVars = System.Windows.Automation;
using System.Windows.Automation;
using System.Windows.Forms;
using C1.Win.Accessibility;

namespace C1.Win.BrateTra
{
    internal partial class CellUiaElement : RawUi.IRawElementProviderFragmentRoot, RawUi.ITableItemProvider, RawUi.IGridItemProvider, RawUi.IInvokeProvider, RawUi.IValueProvider, RawUi.ISelectionItemProvider
    {
        /// <summary>
        /// Owning row element; it is the Navigate parent and fragment root, and every grid lookup
        /// passes through it.
        /// </summary>
        private RowUiaElement _parent;
        /// <summary>
        /// Grid row and column this element stands for, fixed at construction; members that index
        /// grid collections check the bounds again on each call.
        /// </summary>
        private int _rowIndex;
        private int _columnIndex;

        internal int Row
        {
            get
            {
                return _rowIndex;
            }
        }

        internal int Column
        {
            get
            {
                return _columnIndex;
            }
        }

        /// <summary>
        /// Asks the grid each time rather than caching, so the value is current after selection
        /// changes; a detached cell reports false.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                if (Grid == null) return false;

                return Grid.IsCellSelected(this.Row, this.Column);
            }
        }

        public RawUi.IRawElementProviderSimple SelectionContainer
        {
            get
            {
                return this.GridUiaElement;
            }
        }

        #region IRawElementProviderSimple
        /// <summary>
        /// Only grid item, table item, invoke and value queries return this object; any other
        /// pattern id gives null, which tells UIA the pattern is not supported.
        /// </summary>
        object RawUi.IRawElementProviderSimple.GetPatternProvider(int patternId)
        {
            if (patternId == RawUiVars.GridItemPatternIdentifiers.Pattern.Id
                || patternId == RawUiVars.TableItemPatternIdentifiers.Pattern.Id
                || patternId == RawUiVars.InvokePatternIdentifiers.Pattern.Id
                || patternId == RawUiVars.ValuePatternIdentifiers.Pattern.Id
            )
            {
                return this;
            }

            return null;
        }

        /// <summary>
        /// Handles a fixed set of property ids; returning null for the rest lets UIA fall back to
        /// its default values.
        /// </summary>
        object RawUi.IRawElementProviderSimple.GetPropertyValue(int propertyId)
        {
            if (propertyId == RawUiVars.AutomationElementIdentifiers.NameProperty.Id)
            {
                return this.Name;
            }

            if (propertyId == RawUiVars.AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                return RawUiVars.ControlType.DataItem.Id;
            }

            if (propertyId == RawUiVars.AutomationElementIdentifiers.IsEnabledProperty.Id)
            {
                BrateTraBase grid = Grid;

                if (grid != null)
                {
                    return grid.Enabled;
                }

                return false;
            }

            if (propertyId == RawUiVars.AutomationElementIdentifiers.HasKeyboardFocusProperty.Id)
            {
                // Focus flags come from State, which sets Focused only when the grid has focus and
                // this is its current cell.
                return (this.State & AccessibleStates.Focused) == AccessibleStates.Focused;
            }

            if (propertyId == RawUiVars.AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
            {
                return (this.State & AccessibleStates.Focusable) == AccessibleStates.Focusable;
            }

            if (propertyId == RawUiVars.AutomationElementIdentifiers.IsGridItemPatternAvailableProperty.Id
                || propertyId == RawUiVars.AutomationElementIdentifiers.IsTableItemPatternAvailableProperty.Id
                || propertyId == RawUiVars.AutomationElementIdentifiers.IsInvokePatternAvailableProperty.Id
                || propertyId == RawUiVars.AutomationElementIdentifiers.IsValuePatternAvailableProperty.Id
            )
            {
                return true;
            }

            return null;

        }

        RawUi.ProviderOptions RawUi.IRawElementProviderSimple.ProviderOptions
        {
            get
            {
                // Marks the element as a server-side provider and asks UIA to call it using COM
                // threading.
                return RawUi.ProviderOptions.ServerSideProvider | RawUi.ProviderOptions.UseComThreading;
            }
        }

        RawUi.IRawElementProviderSimple RawUi.IRawElementProviderSimple.HostRawElementProvider
        {
            get
            {
                // Null because the cell is a fragment inside the grid's tree rather than a
                // window-hosted element; its place in the tree comes from Navigate and
                // FragmentRoot.
                return null;
            }
        }
        #endregion

        #region IRawElementProviderFragment
        RawUi.IRawElementProviderFragment RawUi.IRawElementProviderFragment.Navigate(RawUi.NavigateDirection direction)
        {
            // Siblings are the cells one column to the left and right in the same row; first and
            // last child are both the tree button, so a cell has at most that one child.
            switch (direction)
            {
                case RawUi.NavigateDirection.Parent:
                    return _parent;
                case RawUi.NavigateDirection.PreviousSibling:
                    return this.GetPreviousCell();
                case RawUi.NavigateDirection.NextSibling:
                    return this.GetNextCell();
                case RawUi.NavigateDirection.FirstChild:
                case RawUi.NavigateDirection.LastChild:
                    return GetTreeButton();
            }
            return null;
        }

        int[] RawUi.IRawElementProviderFragment.GetRuntimeId()
        {
            // AppendRuntimeId tells UIA to prefix the parent's runtime id, so only the column
            // index is needed to tell apart cells within one row.
            return new int[] { RawUi.AutomationInteropProvider.AppendRuntimeId, this._columnIndex };
        }

        RawUi.IRawElementProviderSimple[] RawUi.IRawElementProviderFragment.GetEmbeddedFragmentRoots()
        {
            return null;
        }

        void RawUi.IRawElementProviderFragment.SetFocus()
        {
            BrateTraBase grid = Grid;
            if (grid == null) return;

            grid.Focus();

            // Row and column are assigned only when they differ from the grid's current cell, and
            // the grid receives focus before either assignment.
            if (grid.Row != this._rowIndex)
            {
                grid.Row = this._rowIndex;
            }

            if (grid.Col != this._columnIndex)
            {
                grid.Col = this._columnIndex;
            }
        }

        Rect RawUi.IRawElementProviderFragment.BoundingRectangle
        {
            get
            {
                BrateTraBase grid = this.Grid;
                if (grid == null) return Rect.Empty;

                // Display rectangle is in grid client coordinates; RectangleToScreen converts it
                // because UIA expects screen coordinates.
                Rectangle rectangle = grid.GetCellRectDisplay(_rowIndex, _columnIndex);
                Rectangle rectangle2 = grid.RectangleToScreen(rectangle);
                return new Rect(rectangle2.X, rectangle2.Y, rectangle2.Width, rectangle2.Height);
            }
        }

        RawUi.IRawElementProviderFragmentRoot RawUi.IRawElementProviderFragment.FragmentRoot
        {
            get
            {
                return this._parent;
            }
        }
        #endregion

        #region IRawElementProviderFragmentRoot

        RawUi.IRawElementProviderFragment RawUi.IRawElementProviderFragmentRoot.ElementProviderFromPoint(double x, double y)
        {
            // The only hit-testable descendant is the tree button; a point outside it, or a cell
            // without one, gives null.
            RawUi.IRawElementProviderFragment treeButton = GetTreeButton();
            if (treeButton != null)
            {
                if (treeButton.BoundingRectangle.Contains(x, y))
                {
                    return treeButton;
                }
            }
            return null;
        }

        RawUi.IRawElementProviderFragment RawUi.IRawElementProviderFragmentRoot.GetFocus()
        {
            // Returns this cell only when the grid has focus and this is its current cell;
            // otherwise null.
            return GetFocusedCell();
        }

        #endregion

        #region IGridItemProvider and TableItemProvider

        int RawUi.IGridItemProvider.Row
        {
            get
            {
                // Row and Column report the top-left corner of CellRange, so every cell of a
                // merged block reports the same origin.
                return this.CellRange.TopRow;
            }
        }

        int RawUi.IGridItemProvider.Column
        {
            get
            {
                return this.CellRange.LeftCol;
            }
        }

        int RawUi.IGridItemProvider.RowSpan
        {
            get
            {
                // Spans are inclusive: TopRow 2 and BottomRow 4 give 4 - 2 + 1 = 3 rows.
                return this.CellRange.BottomRow - this.CellRange.TopRow + 1;
            }
        }

        int RawUi.IGridItemProvider.ColumnSpan
        {
            get
            {
                return this.CellRange.RightCol - this.CellRange.LeftCol + 1;
            }
        }

        RawUi.IRawElementProviderSimple RawUi.IGridItemProvider.ContainingGrid
        {
            get
            {
                return this.GridUiaElement;
            }
        }

        /// <summary>
        /// Row headers are the fixed columns of this cell's row. With two fixed columns a cell in
        /// row 7 returns the elements for (7, 0) and (7, 1). With no fixed columns it returns null.
        /// </summary>
        RawUi.IRawElementProviderSimple[] RawUi.ITableItemProvider.GetRowHeaderItems()
        {
            var columns = Grid?.Cols;
            if (columns == null) return null;

            int cols = columns.Fixed;
            if (cols == 0)
            {
                return null;
            }

            RawUi.IRawElementProviderSimple[] items = new RawUi.IRawElementProviderSimple[cols];

            for (int col = 0; col < cols; col++)
            {
                items[col] = this.GetCell(_rowIndex, col);
            }

            return items;
        }

        /// <summary>
        /// Column headers are the fixed rows of this cell's column, built the same way as the row
        /// headers.
        /// </summary>
        RawUi.IRawElementProviderSimple[] RawUi.ITableItemProvider.GetColumnHeaderItems()
        {
            var rows = Grid?.Rows;
            if (rows == null) return null;

            int rows_count = rows.Fixed;
            if (rows_count == 0)
            {
                return null;
            }

            RawUi.IRawElementProviderSimple[] items = new RawUi.IRawElementProviderSimple[rows_count];

            for (int row = 0; row < rows_count; row++)
            {
                items[row] = this.GetCell(row, _columnIndex);
            }

            return items;
        }

        #endregion

        /// <summary>
        /// Action depends on Role. A data cell starts editing only if the grid allows editing it. A
        /// header selects its column or row only in selection modes that allow that. A sortable
        /// column header takes the sort branch and breaks before any selection.
        /// </summary>
        void RawUi.IInvokeProvider.Invoke()
        {
            var role = this.Role;
            switch (role)
            {
                case AccessibleRole.Cell:
                    BrateTraBase grid = Grid;
                    if (grid == null) return;
                    if (grid.CanEditCell2(_rowIndex, _columnIndex))
                        grid.StartEditing(_rowIndex, _columnIndex);
                    break;
                case AccessibleRole.ColumnHeader:
                    grid = Grid;
                    if (grid == null) return;

                    var columns = grid.Cols;
                    if (columns == null) return;

                    var column = columns[_columnIndex];
                    if (column == null) return;

                    // Both the grid-wide sort setting and the column's own flag must allow
                    // sorting.
                    if (grid.AllowSorting != AllowSortingEnum.None && column.AllowSorting)
                    {
                        grid.GetScrollPosition(_columnIndex); // the mouse sort (its name in this version)
                        break;
                    }

                    // In other selection modes invoking the header does nothing.
                    switch (this.Grid.SelectionMode)
                    {
                        case SelectionModeEnum.Default:
                        case SelectionModeEnum.Column:
                        case SelectionModeEnum.ColumnRange:
                            column.Selected = true;
                            break;
                    }
                    break;
                case AccessibleRole.RowHeader:
                    grid = Grid;
                    if (grid == null) return;

                    var rows = grid.Rows;
                    if (rows == null) return;

                    var row = rows[_rowIndex];
                    if (row == null) return;

                    switch (this.Grid.SelectionMode)
                    {
                        case SelectionModeEnum.Default:
                        case SelectionModeEnum.Row:
                        case SelectionModeEnum.RowRange:
                        case SelectionModeEnum.ListBox:
                            row.Selected = true;
                            break;
                    }
                    break;
            }
        }

        #region IValueProvider

        bool RawUi.IValueProvider.IsReadOnly
        {
            get
            {
                BrateTraBase grid = Grid;
                if (grid == null) return true;

                // Uses the same edit check as SetValue and Invoke, so a cell reported read-only
                // also refuses writes.
                return !grid.CanEditCell2(_rowIndex, _columnIndex);
            }
        }

        void RawUi.IValueProvider.SetValue(string value)
        {
            BrateTraBase grid = Grid;
            // A detached or non-editable cell ignores the write without raising an error.
            if (grid == null || !grid.CanEditCell2(_rowIndex, _columnIndex)) return;

            grid.SetData(_rowIndex, _columnIndex, value, true);
        }

        string RawUi.IValueProvider.Value
        {
            get
            {
                BrateTraBase grid = Grid;
                if (grid == null) return null;

                // Returns the display text rather than the raw cell value.
                return grid.GetDataDisplay(_rowIndex, _columnIndex);
            }
        }

        #endregion
    }
}
