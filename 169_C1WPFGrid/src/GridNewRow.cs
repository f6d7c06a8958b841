using System.Windows;
using System.Windows.Controls;
using C1.WPF.Core;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Represents an empty row where users type new rows in <see cref="BrateTra"/> in append or append deferred 
    /// editing mode. 
    /// </summary>
    /// <remarks>
    /// The control uses the <see cref="GridNewRow"/> type to represent the new row.
    /// During editing, users can type into the cells of the new row. 
    /// When the current edit is finished, the new row is added to the data source, 
    /// and all the cells on the <see cref="GridNewRow"/> are cleared.The new row is always 
    /// moved to the end of the rows collection. Users can only add one row at a time. 
    /// After the current row is added, the new row exits edit mode and becomes a 
    /// regular row in the grid, and a new <see cref="GridNewRow"/> is displayed.
    /// </remarks>
    public class GridNewRow : GridRow
    {
        private object _dataItem;
        private string _placeholder;

        internal GridNewRow()
        {
        }

        /// <summary>
        /// Gets the corresponding bound data item.
        /// </summary>
        public override object DataItem
        {
            get { return _dataItem; }
        }

        /// <summary>
        /// Gets or sets the text displayed when the user hasn't edited any cell in the new row.
        /// </summary>
        /// <remarks>
        /// This property is typically used when user should explicitly know it's possible to add
        /// a new row in the end.
        /// </remarks>
        public string Placeholder
        {
            get { return _placeholder; }
            set
            {
                _placeholder = value;
                Refresh(GridRowColType.Cell);
            }
        }

        protected internal override void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell, Thickness internalBorders)
        {
            base.PrepareCell(cellType, col, cell, internalBorders);
            if(cellType == GridCellType.Cell)
            {
                cell.Style = Grid.ActualNewRowStyle;
            }
        }

        protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            if(cellType == GridCellType.Cell)
            {
                // The placeholder is shown only while the row is not being edited and the
                // placeholder has text. Otherwise the normal editing content is used.
                if(string.IsNullOrWhiteSpace(Placeholder) ||  EditingState == GridRowEditingState.Editing || EditingState == GridRowEditingState.Finishing)
                {
                    return base.GetCellContentType(cellType, col);
                }
                else
                {
                    return typeof(TextBlock);
                }
            } else if (cellType == GridCellType.RowHeader && EditingState == GridRowEditingState.None)
            {
                // The row header shows an icon only when no edit has started. The grid template is
                // used first, with the asterisk as a fallback.
                return Grid.NewRowIconTemplate ?? C1IconTemplate.Asterisk;
            }

            return base.GetCellContentType(cellType, col);
        }

        protected internal override FrameworkElement CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if (cellType == GridCellType.Cell)
            {
                // This must match the test in GetCellContentType, or the content created would not
                // fit the content type the factory expects.
                if (string.IsNullOrWhiteSpace(Placeholder) || EditingState == GridRowEditingState.Editing || EditingState == GridRowEditingState.Finishing)
                {
                    return base.CreateCellContent(cellType, col, cellContentType);
                }
                else
                {
                    return new TextBlock();
                }
            } else if(cellType == GridCellType.RowHeader && EditingState == GridRowEditingState.None)
            {
                var element = (Grid.NewRowIconTemplate ?? C1IconTemplate.Asterisk).CreateContent<C1Icon>();
                if (element is C1Icon icon)
                {
                    icon.SetRenderSize(C1GridControl.DefaultIconSize, C1GridControl.DefaultIconSize);
                }

                return element;
            }

            return base.CreateCellContent(cellType, col, cellContentType);
        }

        protected internal override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            var textElement = cellContent as TextBlock;
            if (cellType == GridCellType.Cell)
            {
                // Same test again, so textElement is non-null in the else branch only because
                // CreateCellContent made a TextBlock under the same conditions.
                if (string.IsNullOrWhiteSpace(Placeholder) || EditingState == GridRowEditingState.Editing || EditingState == GridRowEditingState.Finishing)
                {
                    base.BindCellContent(cellContent, cellType, col);
                }
                else
                {
                    textElement.SetText(Placeholder ?? "");
                    textElement.SetAlignments(HorizontalAlignmentEx.Left, VerticalAlignmentEx.Center);
                    textElement.SetMargin(Grid.CellPadding);
                }
            }
            else if (cellType == GridCellType.RowHeader && EditingState == GridRowEditingState.None)
            {
                // The icon needs no binding, because its size was already set when it was created.
                return;
            }
            else
            {
                base.BindCellContent(cellContent, cellType, col);
            }
        }

        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range, GridColumn column)
        {
            if (cellType == GridCellType.Cell && !string.IsNullOrWhiteSpace(Placeholder))
            {
                // The placeholder spans every column until editing is under way. It also spans
                // while editing is Beginning, even though the content has already switched for
                // that state.
                if (EditingState == GridRowEditingState.None || EditingState == GridRowEditingState.Beginning)
                {
                    return new GridCellRange(range.Row, 0, range.Row, Grid.Columns.Count - 1);
                }
            }

            return base.GetMergedRange(cellType, range, column);
        }

        internal override bool IsDataRow()
        {
            return false;
        }

        internal void SetDataItem(object dataItem)
        {
            // The error handler is moved from the old item to the new one, so items that have been
            // replaced stop refreshing this row.
            if (_dataItem is System.ComponentModel.INotifyDataErrorInfo notif1)
            {
                notif1.ErrorsChanged -= OnDataItemErrorsChanged;
            }

            _dataItem = dataItem;

            if (_dataItem is System.ComponentModel.INotifyDataErrorInfo notif2)
            {
                notif2.ErrorsChanged += OnDataItemErrorsChanged;
            }
        }

        private void OnDataItemErrorsChanged(object sender, System.ComponentModel.DataErrorsChangedEventArgs e)
        {
            // Error notifications can arrive after the row has been removed from the grid.
            if (Grid != null)
            {
                Refresh();
            }
        }
    }
}
