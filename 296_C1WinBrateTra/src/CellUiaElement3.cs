/*
 * Builds and relates cell elements: construction, lookups of neighbouring cells through the grid
 * element, focus and current-cell checks, selection changes, and the merged-range calculation.
 * Neighbour lookups pass shifted indices to the grid element. Selection members change the grid's
 * selection directly and read IsSelected back to decide whether they need to act.
 */
using System;
using System.Windows;

using RawUi = System.Windows.Automation.Provider;
using RawUiVars = System.Windows.Automation;
using C1.Win.Accessibility;

namespace C1.Win.BrateTra
{
    partial class CellUiaElement
    {
        internal CellUiaElement(RowUiaElement parent, int rowIndex, int columnIndex)
        {
            _parent = parent;
            this._rowIndex = rowIndex;
            this._columnIndex = columnIndex;
        }

        /// <summary>
        /// Creates a new element on every call, so two calls never return the same instance.
        /// </summary>
        internal TreeButtonUiaElement GetTreeButton()
        {
            if (this.HasTreeButton)
            {
                return new TreeButtonUiaElement(this, _rowIndex, _columnIndex);
            }
            return null;
        }

        /// <summary>
        /// Raises the given event first, then a property change whose old value is the negation of
        /// the current IsSelected. This assumes the grid's selection has already changed before the
        /// call.
        /// </summary>
        internal void OnSelectedChanged(RawUiVars.AutomationEvent automationEvent)
        {
            this.RaiseUiaEvent(automationEvent);

            this.RaiseUiaEvent(new RawUiVars.AutomationPropertyChangedEventArgs(
                RawUiVars.SelectionItemPatternIdentifiers.IsSelectedProperty, !this.IsSelected, this.IsSelected));
        }

        private CellUiaElement GetCell(int rowIndex, int columnIndex)
        {
            // Null when the cell is detached from a grid element; neighbour lookups use this for
            // indices that may fall outside the grid.
            return this.GridUiaElement?.GetCell(rowIndex, columnIndex);
        }

        private CellUiaElement GetPreviousCell()
        {
            return this.GetCell(this._rowIndex, this._columnIndex - 1);
        }

        private CellUiaElement GetNextCell()
        {
            return this.GetCell(this._rowIndex, this._columnIndex + 1);
        }

        private CellUiaElement GetUpperCell()
        {
            return this.GetCell(this._rowIndex - 1, this._columnIndex);
        }

        private CellUiaElement GetLowerCell()
        {
            return this.GetCell(this._rowIndex + 1, this._columnIndex);
        }

        private CellUiaElement GetSelectedCell()
        {
            var grid = this.Grid;
            if (grid == null) return null;

            // Only the grid's current cell counts, regardless of the selection range.
            if (grid.Row != this._rowIndex || grid.Col != this._columnIndex)
            {
                return null;
            }

            return this;
        }

        private CellUiaElement GetFocusedCell()
        {
            var grid = this.Grid;
            if (grid == null) return null;

            if (!grid.Focused)
            {
                return null;
            }

            return this.GetSelectedCell();
        }

        public void Select()
        {
            if (Grid == null) return;

            Grid.Select(this.Row, this.Column);
        }

        public void AddToSelection()
        {
            // Skips cells that are already selected; otherwise it moves the selection's far corner
            // to this cell, extending the range from its anchor.
            if (Grid == null || this.IsSelected) return;

            Grid.RowSel = this.Row;
            Grid.ColSel = this.Column;
        }

        public void RemoveFromSelection()
        {
            // Does nothing when the grid is missing or the cell is not selected.
            if (Grid == null || !this.IsSelected) return;

            // For a cell at (5, 3) this sets RowSel 4 and ColSel 2 (this version has one selection range, no
            // multi-range mode).
            {
                Grid.RowSel = this.Row - 1;
                Grid.ColSel = this.Column - 1;
            }
        }

        private CellRange CellRange
        {
            get
            {
                var grid = this.Grid;
                // A missing grid gives CellRange.Invalid, not a single-cell range.
                if (grid == null) return CellRange.Invalid;
    
                // Only BrateTra resolves merges, so merged cells report the whole block; other
                // grids use the single-cell range, and a detached cell gives Empty.
                var grid4 = grid as BrateTra;
                if (grid4 != null)
                {
                    return grid4.GetMergedRange(_rowIndex, _columnIndex);
                }

                return grid.GetCellRange(_rowIndex, _columnIndex);
            }
        }

        private bool HasTreeButton
        {
            get
            {
                // False when the grid or its tree is missing; otherwise the tree decides per cell
                // whether a tree button is shown.
                var gridTree = this.Grid?.Tree;
                if (gridTree == null) return false;

                return gridTree.HasCellTreeButton(_rowIndex, _columnIndex);
            }
        }
    }
}
