using C1.DataCollection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Core;
using C1.WPF.GridControl.Core;
using System.Collections;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Represents a column that hosts a <see cref="C1.WPF.Core.C1CheckBox"/> to display and edit the data value of the cell.
    /// The checkbox column hosts the CheckBox in each cell by default, 
    /// or a column header cell if the <see cref="GridColumn.IsReadOnly"/> property value is false.
    /// If you want to change the content of cells, you should override the <see cref="GridCheckBoxColumn.GetCellValue(GridCellType,GridRow)"/> method and the <see cref="GridCheckBoxColumn.SetCellValue(GridCellType,GridRow,object)"/> method in a derived type.
    /// </summary>
    internal class GridCheckBoxColumn : GridColumn
    {
        #region Constructors

        /// <summary>
        /// Initialize a new instance of the <see cref="GridCheckBoxColumn"/> class.
        /// </summary>
        public GridCheckBoxColumn()
        {
            HeaderHorizontalAlignment = HorizontalAlignmentEx.Center;
            HorizontalAlignment = HorizontalAlignmentEx.Center;
        }
        #endregion Constructors

        #region Events
        /// <summary>
        /// Occurs after a checkbox is checked.
        /// </summary>
        public event EventHandler<GridCellCheckedEventArgs> CellChecked;
        #endregion Events

        #region Protected methods (override)

        /// <summary>
        /// Returns the merged cell range.
        /// </summary>
        /// <param name="cellType">The type of cell. This parameter specifies in which cell to merge.</param>
        /// <param name="range">Merged cell range in the cover of the column.</param>
        /// <param name="row"></param>
        /// <returns>Merged cell range.</returns>
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range, GridRow row)
        {
            // The header checkbox cell spans every header row in the display range, so a single
            // checkbox covers the whole column header.
            if (cellType == GridCellType.ColumnHeader)
                return new GridCellRange(Grid.ColumnHeaders.DisplayRange.Row, range.Column, Grid.ColumnHeaders.DisplayRange.RowsCount - 1, range.Column2);
            return base.GetMergedRange(cellType, range, row);
        }

        /// <summary>
        /// Returns the type of content in the cell.
        /// </summary>
        /// <param name="cellType">The type of cell. This parameter specifies for which cell to return the type of content.</param>
        /// <param name="row">The row object. This parameter specifies for what row to return the type of content.</param>
        /// <returns>Type of content in the cell. 
        /// Return <see cref="Type"/> of the content element if the <paramref name="cellType"/> parameter value points to a cell
        /// which content is to be managed by the <see cref="GridCheckBoxColumn"/> object.</returns>
        protected internal override object GetCellContentType(GridCellType cellType, GridRow row)
        {
            // Every cell in this column uses a checkbox; the header does so only when the column is editable.
            if (cellType == GridCellType.ColumnHeader && IsReadOnly)
                return base.GetCellContentType(cellType, row);
            return typeof(C1CheckBox);
        }

        /// <summary>
        /// Creates a content element for displaying in a cell.
        /// </summary>
        /// <param name="cellType">The type of cell. This parameter specifies in which cell to display the content.</param>
        /// <param name="cellContentType">Type of the cell content. The column should return the result of the <see cref="GetCellContentType"/> method, which is called by grid before to create a new content element.</param>
        /// <param name="row">The data row. This parameter specifies which content to display in the cell.</param>
        /// <returns>The instance of the content element. Content element should be inherited from <see cref="FrameworkElement"/> type.</returns>
        protected internal override FrameworkElement CreateCellContent(GridCellType cellType, object cellContentType, GridRow row)
        {
            if (cellContentType as Type == typeof(C1CheckBox))
            {
                var checkBox = new C1CheckBox
                {
                    MinWidth = 20,
                    Width = 20,
                    Margin = new Thickness(6, 0, 6, 0),
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center,
                    IsTabStop = false,
                };
                ViewEx.SetAlignments(checkBox, HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
                return checkBox;
            }
            return base.CreateCellContent(cellType, cellContentType, row);
        }
        /// <summary>
        /// Binds the content element to model.
        /// </summary>
        /// <param name="cellContent">
        /// The content element to bind.
        /// The type of content is specified by the <see cref="CreateCellContent"/> method.
        /// </param>
        /// <param name="cellType">The type of cell. This parameter specifies in which cell to display the content.</param>
        /// <param name="row">The row object. 
        /// This parameter specifies to which item of the <see cref="GridRow.DataItem"/>the binding should be.</param>
        protected internal override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridRow row)
        {
            if (cellContent is C1CheckBox checkBox)
            {
                // For the header cell, this value is the all/none/mixed state that GetCellValue
                // works out.
                checkBox.IsChecked = Grid.GetCellDisplayValue<bool?>(cellType, row, this);
                ViewEx.SetAlignments(checkBox, HorizontalAlignment, VerticalAlignmentEx.Center);
                checkBox.IsEnabled = !ActualIsReadOnly;
                // The Tag stores both the cell kind and the row. Header rows are stored as
                // -(index+1) so that row 0 still comes out negative: header row 0 becomes -1 and
                // data row 0 stays 0. OnCheckBoxChecked reverses this.
                checkBox.Tag = cellType == GridCellType.ColumnHeader ? -(row.Index + 1) : row.Index;
                // The listener is removed again in UnbindCellContent; without that, a checkbox
                // reused for another cell would keep reporting changes for it.
                CheckBoxEx.AddCheckedListener(checkBox, OnCheckBoxChecked);
            }
            else base.BindCellContent(cellContent, cellType, row);
        }
        /// <summary>
        /// Unbinds the cell content from model.
        /// </summary>
        /// <param name="cellContent">The content element.</param>
        /// <param name="cellType">The type of cell. This parameter specifies in what cell to unbind the content.</param>
        /// <param name="row">The row object. This parameter specifies to which data item of the <see cref="GridRow.DataItem"/> to unbind the content element.</param>
        protected internal override void UnbindCellContent(FrameworkElement cellContent, GridCellType cellType, GridRow row)
        {
            if (cellContent is C1CheckBox checkBox)
            {
                CheckBoxEx.RemoveCheckedListener(checkBox, OnCheckBoxChecked);
            }
            else base.UnbindCellContent(cellContent, cellType, row);
        }

        /// <summary>
        /// Returns the display value of the specified cell.
        /// </summary>
        /// <param name="cellType">The type of cell to get the display value.</param>
        /// <param name="row">The row to get the display value.</param>
        /// <returns>The value to display in the cell inside the content element.</returns>
        public override object GetCellValue(GridCellType cellType, GridRow row)
        {
            if(cellType == GridCellType.ColumnHeader)
            {
                // The header state covers every data item, including items nested inside groups.
                // It is true only if every item is true, false only if every item is false, and
                // null for a mix or for values that are neither. With no items it is false.
                var dataItems = GetDataItems(Grid.DataCollection);
                if (dataItems != null && dataItems.Any())
                {
                    if (dataItems.All(dataItem => true.Equals(GetCellValue(dataItem))))
                        return true;
                    else if (dataItems.All(dataItem => false.Equals(GetCellValue(dataItem))))
                        return false;
                    return null;
                }
                return false;
            }
            return base.GetCellValue(cellType, row);
        }

        /// <summary>
        /// Sets the specified value to the cell.
        /// </summary>
        /// <param name="cellType">The type of cell to set the value.</param>
        /// <param name="row">The row which cell value to set.</param>
        /// <param name="value">The value to set to the cell inside the content element.</param>
        public override void SetCellValue(GridCellType cellType, GridRow row, object value)
        {
            // A value that is null or not a bool is treated as false. This method goes through the
            // same path as a click, so the CellChecked event still gets a chance to cancel it.
            OnCellChecked(cellType, new GridCellRange(row.Index, Index), (value as bool?) ?? false);
        }
        #endregion Protected methods

        #region Private methods

        private async void OnCheckBoxChecked(object sender, EventArgs e)
        {
            var checkBox = sender as C1CheckBox;
            var isChecked = checkBox.IsChecked;
            // A negative Tag means a header cell; see how BindCellContent encodes it.
            var cellType = Math.Sign((int)checkBox.Tag) < 0 ? GridCellType.ColumnHeader : GridCellType.Cell;
            var row = cellType == GridCellType.Cell ? (int)checkBox.Tag : -((int)checkBox.Tag + 1);
            OnCellChecked(cellType, new GridCellRange(row, Index), isChecked);
        }
        private async void OnCellChecked(GridCellType cellType, GridCellRange range, bool? isChecked)
        {
            // The event is cancellable; when a handler sets Cancel, nothing is changed.
            var e = new GridCellCheckedEventArgs(true, cellType, range, isChecked);
            OnCellChecked(e);
            if (!e.Cancel)
            {
                if (cellType == GridCellType.ColumnHeader)
                {
                    // Checking or unchecking from the header first ends any edit in progress. The
                    // indeterminate state is not written to the items, and nothing happens if the
                    // edit cannot be finished.
                    if (isChecked != null && Grid.FinishEditing(false) && Grid.DataCollection != null)
                    {
                        foreach (var dataItem in GetDataItems(Grid.DataCollection))
                        {
                            SetCellValue(dataItem, isChecked);
                        }
                        // Values are written straight to the data items, so the grid is refreshed
                        // once afterwards instead of once per item.
                        Grid.Refresh();
                    }
                }
                else if (cellType == GridCellType.Cell)
                {
                    Grid.Select(range, false, false);
                    // A cell change goes through the grid's editor, so the value is committed the
                    // way normal editing commits it, and only when editing actually starts.
                    if (await Grid.StartEditingAsync(range.Row, range.Column, false, true, false))
                    {
                        if (Grid.ActiveEditor as C1CheckBox is C1CheckBox checkBox)
                        {
                            checkBox.IsChecked = isChecked;
                        }
                    }
                }
            }
        }
        private IEnumerable<object> GetDataItems(IDataCollection<object> collection)
        {
            // The depth of the recursion equals the number of group descriptions. At the last
            // level the collection holds data items; above that it holds groups.
            return GetDataItems(collection, collection.GetGroupDescriptions().Count, 0);
        }
        private IEnumerable<object> GetDataItems(IDataCollection<object> collection, int groupsCount, int level)
        {
            if (groupsCount == level)
            {
                foreach (var item in collection)
                {
                    yield return item;
                }
            }
            else
            {
                // Above the last level each element is treated as a group and its items are walked
                // depth first, which flattens the groups into data items in display order.
                foreach (IDataCollectionGroup<object,object> group in collection)
                {
                    foreach (var item in GetDataItems((IDataCollection<object>)group, groupsCount, level + 1))
                    {
                        yield return item;
                    }
                }
            }
        }
        #endregion Private methods

        #region Event raisers

        /// <summary>
        /// Raises the <see cref="CellChecked"/> event.
        /// </summary>
        /// <param name="e">A <see cref="GridCellCheckedEventArgs"/> that contains the event data.</param>
        protected virtual void OnCellChecked(GridCellCheckedEventArgs e)
        {
            CellChecked?.Invoke(this, e);
        }
        #endregion Event raisers
    }

    internal class GridCellCheckedEventArgs : GridCellRangeEventArgs
    {
        internal GridCellCheckedEventArgs(bool cancellable, GridCellType cellType, GridCellRange range, bool? isChecked)
            : base(cancellable, cellType, range)
        {
            IsChecked = isChecked;
        }

        /// <summary>
        /// Gets a value indicating whether the checkbox is checked.
        /// </summary>
        public bool? IsChecked { get; private set; }
    }
}
