// Written for the build from its callers (this part's CheckListBehavior): the check box column of the Xamarin.Forms
// grid, after the Android grid's GridCheckBoxColumn (005) in this namespace, over the core's C1CheckBox. A check of a
// cell raises CellChecked; unless a handler cancels it, the header check sets every item and a cell check edits
// the cell.
using C1.Xamarin.Forms.Core;
using System;
using System.Linq;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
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

        protected internal override View CreateCellContent(GridCellType cellType, object cellContentType, GridRow row)
        {
            return new C1CheckBox();
        }

        protected internal override void BindCellContent(View cellContent, GridCellType cellType, GridRow row)
        {
            if (cellContent is C1CheckBox checkbox)
            {
                object value = Grid.GetCellValue(cellType, row, this);
                if (value == null || value is bool)
                {
                    checkbox.SetIsChecked((bool?)value);
                }
                checkbox.SetAlignments(HorizontalAlignment, VerticalAlignmentEx.Center);
                checkbox.IsReadOnly = IsReadOnly || Grid.IsReadOnly;
                // Header checkboxes store -(index+1) so that row 0 gives -1; data rows keep a
                // non-negative index. OnCheckBoxChecked undoes this encoding.
                checkbox.Tag = cellType == GridCellType.ColumnHeader ? -(row.Index + 1) : row.Index;
                checkbox.AddCheckedListener(OnCheckBoxChecked);
            }
            else
            {
                base.BindCellContent(cellContent, cellType, row);
            }
        }

        protected internal override void UnbindCellContent(View cellContent, GridCellType cellType, GridRow row)
        {
            if (cellContent is C1CheckBox checkbox)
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
                // true when all items are checked, false when all are unchecked, otherwise null.
                if (Grid.CollectionView.Cast<object>().All(dataItem => true.Equals(GetCellValue(dataItem))))
                {
                    return true;
                }
                else if (Grid.CollectionView.Cast<object>().All(dataItem => false.Equals(GetCellValue(dataItem))))
                {
                    return false;
                }
                return null;
            }
            return base.GetCellValue(cellType, row);
        }

        private void OnCheckBoxChecked(object sender, EventArgs e)
        {
            var checkbox = (C1CheckBox)sender;
            int row = (int)checkbox.Tag;
            var cellType = row < 0 ? GridCellType.ColumnHeader : GridCellType.Cell;
            if (cellType == GridCellType.ColumnHeader)
            {
                row = -(row + 1);
            }
            OnCellChecked(cellType, new GridCellRange(row, Index), checkbox.GetIsChecked());
        }

        internal async void OnCellChecked(GridCellType cellType, GridCellRange range, bool? isChecked)
        {
            var e = new GridCellCheckedEventArgs(true, cellType, range, isChecked);
            OnCellChecked(e);
            if (!e.Cancel)
            {
                if (cellType == GridCellType.ColumnHeader)
                {
                    if (Grid.FinishEditing(false))
                    {
                        foreach (object dataItem in Grid.CollectionView)
                        {
                            SetCellValue(dataItem, isChecked);
                        }
                        Grid.Refresh();
                    }
                }
                else if (cellType == GridCellType.Cell)
                {
                    Grid.Select(range, false, false);
                    if (await Grid.StartEditingAsync(range.Row, range.Column, false))
                    {
                        (Grid.ActiveEditor as C1CheckBox)?.SetIsChecked(isChecked);
                    }
                }
            }
        }

        protected void OnCellChecked(GridCellCheckedEventArgs e)
        {
            CellChecked?.Invoke(this, e);
        }
    }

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
