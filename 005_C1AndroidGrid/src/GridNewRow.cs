using Android.Views;
using Android.Widget;
using C1.Android.Core;

namespace C1.Android.Grid
{
    /// <summary>
    /// Represents a row that can be used to add a new item to a collection
    /// that is bound to the <see cref="GridBase"/> control.
    /// </summary>
    public class GridNewRow : GridRow
    {
        /// <summary>
        /// Set by SetDataItem; null until an item is being entered.
        /// </summary>
        object _dataItem;

        internal GridNewRow() { }

        /// <summary>
        /// Gets the data item represented by the row.
        /// </summary>
        public override object DataItem => _dataItem;

        /// <summary>
        /// A hint for the user, shown when the new row is not yet being edited.
        /// </summary>
        public string Placeholder { get; set; }

        #region Virtualization code
        /// <summary>
        /// Gets called before a cell is going to be presented.
        /// </summary>
        /// <param name="cellType">The cell type.</param>
        /// <param name="col">The column of the cell.</param>
        /// <param name="cell">The cell.</param>
        protected internal override void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell)
        {
            base.PrepareCell(cellType, col, cell);
            if (cellType == GridCellType.Cell && !ColorEx.IsDefaultColor(Grid.NewRowBackgroundColor))
            {
                cell.BackgroundColor = Grid.NewRowBackgroundColor;
            }
        }

        /// <summary>
        /// Gets a value indicating the type of the view to be used to present a cell.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="col">Column.</param>
        /// <returns>Type of content.</returns>
        protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            if (cellType == GridCellType.Cell)
            {
                // The placeholder label is shown only while the row is not in the Editing or
                // Finishing state; otherwise the normal editor content is used.
                if (string.IsNullOrWhiteSpace(Placeholder) || EditingState == GridRowEditingState.Editing || EditingState == GridRowEditingState.Finishing)
                    return base.GetCellContentType(cellType, col);
                return typeof(TextView);
            }
            else if (cellType == GridCellType.RowHeader && EditingState == GridRowEditingState.Normal)
            {
                // The row header shows an icon only while the row is not being edited.
                return Grid.NewRowIconTemplate ?? C1IconTemplate.Asterisk;
            }
            return base.GetCellContentType(cellType, col);
        }

        /// <summary>
        /// Creates a new instance of a view to present a cell.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="col">Column.</param>
        /// <param name="cellContentType">Content type as returned by <see cref="GetCellContentType"/>.</param>
        /// <returns>New content instance.</returns>
        protected internal override View CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if (cellType == GridCellType.Cell && (string.IsNullOrWhiteSpace(Placeholder) || EditingState == GridRowEditingState.Editing || EditingState == GridRowEditingState.Finishing))
            {
                return base.CreateCellContent(cellType, col, cellContentType);
            }
            else if (cellType == GridCellType.Cell)
            {
                return new TextView(Grid.Context);
            }
            else if (cellType == GridCellType.RowHeader && EditingState == GridRowEditingState.Normal)
            {
                var icon = (Grid.NewRowIconTemplate ?? C1IconTemplate.Asterisk).CreateIcon();
                // Icon size is fixed at 15 dips, converted to pixels for the device.
                icon.SetRenderSize(Grid.Context.ConvertDipsToPixels(15), Grid.Context.ConvertDipsToPixels(15));
                return icon;
            }
            return base.CreateCellContent(cellType, col, cellContentType);
        }

        /// <summary>
        /// Gets called when a view is about to be shown.
        /// </summary>
        /// <param name="cellContent">Cell content.</param>
        /// <param name="cellType">Cell type.</param>
        /// <param name="col">Column.</param>
        protected internal override void BindCellContent(View cellContent, GridCellType cellType, GridColumn col)
        {
            var label = cellContent as TextView;
            if (cellType == GridCellType.Cell)
            {
                // Must use the same conditions as GetCellContentType, otherwise label would be
                // null when the placeholder branch runs.
                if (string.IsNullOrWhiteSpace(Placeholder) || EditingState == GridRowEditingState.Editing || EditingState == GridRowEditingState.Finishing)
                {
                    base.BindCellContent(cellContent, cellType, col);
                }
                else
                {
                    label.SetText(Placeholder ?? "");
                    label.SetFont(C1Font.Create(null, null, null, true));
                    label.SetAlignments(HorizontalAlignmentEx.Left, VerticalAlignmentEx.Center);
                    label.SetForeground(Grid.ActualForeground);
                    label.SetMargin(Grid.CellPadding);
                }
                
            }
            else if (cellType == GridCellType.RowHeader && EditingState == GridRowEditingState.Normal)
            {
                var icon = cellContent as C1Icon;
                icon?.SetForeground(Grid.ActualForeground);
            }
            else
            {
                base.BindCellContent(cellContent, cellType, col);
            }
            // This color overrides the foreground set in the placeholder branch, so the
            // placeholder uses the new-row text color.
            if (label != null && cellType == GridCellType.Cell)
            {
                var foreground = ColorEx.Cascade(() => Grid.NewRowTextColor, () => Grid.TextColor);
                label.SetForeground(foreground);
            }
        }

        /// <summary>
        /// Gets a <see cref="GridCellRange"/> that describes how cells are merged.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="range">Range containing the cell.</param>
        /// <returns>Merged range (or empty).</returns>
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            // While the placeholder shows, it spans every column. Beginning is included so the
            // layout does not change until editing actually starts.
            if (cellType == GridCellType.Cell && !string.IsNullOrWhiteSpace(Placeholder) && 
                (EditingState == GridRowEditingState.Normal || EditingState == GridRowEditingState.Beginning))
            {
                return new GridCellRange(range.Row, 0, range.Row, Grid.Columns.Count - 1);
            }
            return base.GetMergedRange(cellType, range);
        }
        #endregion Virtualization code

        /// <summary>
        /// Gets a value that indicates whether the cells in this row can be edited.
        /// </summary>
        /// <param name="column">Column.</param>
        /// <returns>true if cells in this column can be edited; otherwise, false.</returns>
        protected internal override bool AllowEditing(GridColumn column)
        {
            return column.AllowEditing(this);
        }

        internal void SetDataItem(object dataItem)
        {
            _dataItem = dataItem;
        }
    }
}
