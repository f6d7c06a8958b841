/*
 * Gives every cell and the column header a checkbox. The header shows the state of all rows: true
 * if every item's value is true, false if every one is false, and null (indeterminate) otherwise.
 * When a checkbox is bound, its row is encoded in its Tag and a checked listener is added;
 * UnbindCellContent removes that listener again. The listener decodes the Tag and raises
 * CellChecked. Unless a handler cancels it, a header click writes the value to every item, and a
 * cell click selects the cell, starts editing and pushes the value into the editor checkbox.
 */
using C1.Android.Core;
using System;
using System.Linq;

namespace C1.Android.Grid
{
    class GridCheckBoxColumn : GridColumn
    {
        public GridCheckBoxColumn()
        {
            HorizontalAlignment = HorizontalAlignmentEx.Center;
        }

        public event EventHandler<GridCellCheckedEventArgs> CellChecked;

        protected internal override object GetCellContentType(GridCellType cellType, GridRow row)
        {
            return typeof(C1CheckBox);
        }

        protected internal override global::Android.Views.View CreateCellContent(GridCellType cellType, object cellContentType, GridRow row)
        {
            return new C1CheckBox(Grid.Context);
        }

        protected internal override void BindCellContent(global::Android.Views.View cellContent, GridCellType cellType, GridRow row)
        {
            C1CheckBox checkbox = cellContent as C1CheckBox;
            if (checkbox != null)
            {
                object value = Grid.GetCellValue(cellType, row, this);
                // A value that is neither null nor bool leaves the checkbox in whatever state it
                // already had.
                if (value == null || value is bool)
                {
                    checkbox.SetIsChecked((bool?)value);
                }

                checkbox.SetAlignments(HorizontalAlignment, VerticalAlignmentEx.Center);
                // Clicks are accepted only when neither this column nor the grid is read-only.
                checkbox.Clickable = !IsReadOnly && !Grid.IsReadOnly;
                checkbox.JumpDrawablesToCurrentState();
                // Header rows are stored as negative numbers so they cannot collide with data
                // rows, including row 0. For example, header row 2 is stored as -(2+1) = -3, and
                // data row 2 is stored as 2.
                checkbox.Tag = cellType == GridCellType.ColumnHeader ? -(row.Index + 1) : row.Index;
                // This listener is paired with the removal in UnbindCellContent, so each bind adds
                // one handler.
                checkbox.AddCheckedListener(OnCheckBoxChecked);
            }
            else
            {
                base.BindCellContent(cellContent, cellType, row);
            }
        }

        protected internal override void UnbindCellContent(global::Android.Views.View cellContent, GridCellType cellType, GridRow row)
        {
            C1CheckBox checkbox = cellContent as C1CheckBox;
            if (checkbox != null)
            {
                checkbox.RemoveCheckedListener(OnCheckBoxChecked);
            }
            else
            {
                base.UnbindCellContent(cellContent, cellType, row);
            }
        }

        public override object GetCellValue(GridCellType cellType, GridRow row)
        {
            if (cellType == GridCellType.ColumnHeader)
            {
                // An empty collection makes All return true, so the header then reports checked.
                if (Grid.CollectionView.Cast<object>().All(dataItem => true.Equals(GetCellValue(dataItem))))
                {
                    return true;
                }
                else if (Grid.CollectionView.Cast<object>().All(dataItem => false.Equals(GetCellValue(dataItem))))
                {
                    return false;
                }

                // A mix of true, false or non-bool values leaves the header indeterminate.
                return null;
            }

            return base.GetCellValue(cellType, row);
        }

        private async void OnCheckBoxChecked(object sender, EventArgs e)
        {
            C1CheckBox checkbox = sender as C1CheckBox;
            bool? isChecked = checkbox.GetIsChecked();
            // This decodes the Tag written in BindCellContent. A Tag of -3 gives the header type
            // and row -(-3+1) = 2.
            GridCellType cellType = Math.Sign((int)checkbox.Tag) < 0 ? GridCellType.ColumnHeader : GridCellType.Cell;
            int row = (int)checkbox.Tag;
            if (cellType == GridCellType.ColumnHeader)
            {
                row = -(row + 1);
            }
            OnCellChecked(cellType, new GridCellRange(row, Index), isChecked);
        }

        private async void OnCellChecked(GridCellType cellType, GridCellRange range, bool? isChecked)
        {
            GridCellCheckedEventArgs e = new GridCellCheckedEventArgs(true, cellType, range, isChecked);
            // Handlers can set Cancel to take over the change. CheckListBehavior does this: it
            // writes the value itself and refreshes the grid.
            OnCellChecked(e);

            if (!e.Cancel)
            {
                if (cellType == GridCellType.ColumnHeader)
                {
                    // Commit editing.
                    if (Grid.FinishEditing(false))
                    {
                        // The values are written only if the current edit could be committed.
                        // Otherwise the header click changes nothing.
                        foreach (object dataItem in Grid.CollectionView)
                        {
                            SetCellValue(dataItem, isChecked);
                        }
                        Grid.Refresh();
                    }
                }
                else if (cellType == GridCellType.Cell)
                {
                    // The cell is selected before editing starts, so the edit opens on the clicked
                    // cell.
                    Grid.Select(range, false, false);

                    // Begin editing.
                    if (await Grid.StartEditingAsync(range.Row, range.Column, false))
                    {
                        // The clicked value is copied into the editor only when the active editor
                        // is a checkbox.
                        C1CheckBox checkbox = Grid.ActiveEditor as C1CheckBox;
                        if (checkbox != null)
                        {
                            checkbox.SetIsChecked(isChecked);
                        }
                    }
                }
            }
        }

        protected void OnCellChecked(GridCellCheckedEventArgs e)
        {
            CellChecked?.Invoke(this, e);
        }
    }

    /// <summary>
    /// Carries the new checked state of a cell or header click. Null stands for the indeterminate
    /// state.
    /// </summary>
    class GridCellCheckedEventArgs : GridCellRangeEventArgs
    {
        internal GridCellCheckedEventArgs(bool cancellable, GridCellType cellType, GridCellRange range, bool? isChecked)
            : base(cancellable, cellType, range)
        {
            IsChecked = isChecked;
        }

        public bool? IsChecked { get; private set; }
    }
}
