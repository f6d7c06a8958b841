using System;
using System.Linq;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Represents the optional new row in which user can add new rows.
    /// </summary>
    /// <remarks>
    /// Use the <see cref="FlexGrid.NewRowPosition"/> property to determine the position where such row appears, the <see cref="GridRowCollection.NewRow"/> property to get the new row instance from the collection and the <see cref="Placeholder"/> property to display additional hint text for the new row.
    /// </remarks>
    public class GridNewRow : GridRow
    {
        /// <summary>
        /// Holds one bound object set through SetDataItem. Unlike the base dictionary, it stays
        /// null until something is assigned.
        /// </summary>
        private object _dataItem;
        private string _placeholder;

        /// <summary>
        /// Internal constructor: instances are created only inside this assembly, not by user code.
        /// </summary>
        internal GridNewRow()
        {
        }

        /// <summary>
        /// Gets the data item that is bound to this <see cref="GridNewRow"/>.
        /// </summary>
        public override object DataItem
        {
            // Returns null until SetDataItem runs. This override never creates the lazy dictionary
            // that GridRow.DataItem creates.
            get { return _dataItem; }
        }

        /// <summary>
        /// Gets or sets the placeholder text shown in new row when it is not in edit mode.
        /// </summary>
        public string Placeholder
        {
            get { return _placeholder; }
            set { _placeholder = value; }
        }

        /// <summary>
        /// Adjusts cell's appearance depending on row.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="col">Column.</param>
        /// <param name="cell">Cell to adjust.</param>
        /// <remarks>This method is called each time when UI for the cell is requested.</remarks>
        protected internal override void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell)
        {
            base.PrepareCell(cellType, col, cell);

            // Runs after the base preparation, so a non-default NewRowBackgroundColor overrides
            // the parity, column and row backgrounds. A default colour leaves the base result in
            // place.
            if (cellType == GridCellType.Cell && !Grid.NewRowBackgroundColor.IsDefaultColor())
                cell.BackgroundColor = Grid.NewRowBackgroundColor;
        }

        /// <summary>
        /// Gets a valid key for cell content invisible to UI. Return the same key to use same cell content for multiple cells.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="col">Column.</param>
        /// <returns>A valid key for cell content invisible to UI.</returns>
        protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            if (cellType == GridCellType.Cell)
            {
                // This test is repeated in CreateCellContent and BindCellContent and must stay
                // identical. The key, the created view and the binding must all choose the same
                // branch. Otherwise a cached column editor or view could be bound as a Label, or
                // the reverse.
                if (string.IsNullOrWhiteSpace(Placeholder) || EditingState == GridRowEditingState.Editing || EditingState == GridRowEditingState.Finishing)
                    return base.GetCellContentType(cellType, col);

                // Every placeholder cell returns the same key, so they share one kind of Label
                // content.
                return typeof(Label);
            }

            // The row-header icon is shown only in the Normal state. In any other state the header
            // falls through to the column's own content.
            if (cellType == GridCellType.RowHeader && EditingState == GridRowEditingState.Normal)
            {
                // The template itself is the content key, so switching NewRowIconTemplate yields a
                // different key and fresh content.
                return Grid.NewRowIconTemplate ?? C1IconTemplate.Asterisk;
            }

            return base.GetCellContentType(cellType, col);
        }

        /// <summary>
        /// Creates content keyed by <paramref name="cellContentType"/>.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="col">Column.</param>
        /// <param name="cellContentType">Key of cell content to create.</param>
        /// <returns>Created content visible to UI.</returns>
        /// <remarks>This method is only called when content for the cell is requested by UI and no such content was added before.</remarks>
        protected internal override View CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if (cellType == GridCellType.Cell)
            {
                if (string.IsNullOrWhiteSpace(Placeholder) || EditingState == GridRowEditingState.Editing || EditingState == GridRowEditingState.Finishing)
                    return base.CreateCellContent(cellType, col, cellContentType);

                return new Label();
            }

            if (cellType == GridCellType.RowHeader && EditingState == GridRowEditingState.Normal)
            {
                var icon = (Grid.NewRowIconTemplate ?? C1IconTemplate.Asterisk).CreateIcon();
                // The new-row header icon is always rendered at a fixed 15 by 15 size.
                icon.SetRenderSize(15, 15);
                return icon;
            }

            return base.CreateCellContent(cellType, col, cellContentType);
        }

        /// <summary>
        /// Adjusts content depending on cell.
        /// </summary>
        /// <param name="cellContent">Content to adjust.</param>
        /// <param name="cellType">Cell type.</param>
        /// <param name="col">Column.</param>
        /// <remarks>This method is only called when content for the cell is requested by UI.</remarks>
        protected internal override void BindCellContent(View cellContent, GridCellType cellType, GridColumn col)
        {
            // May be null when the content is not a Label. It is dereferenced only in the
            // placeholder branch, where CreateCellContent returned a Label.
            var label = cellContent as Label;
            if (cellType == GridCellType.Cell)
            {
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
                if (icon != null)
                {
                    icon.SetForeground(Grid.ActualForeground);
                }
            }
            else
            {
                base.BindCellContent(cellContent, cellType, col);
            }

            if (label != null && cellType == GridCellType.Cell)
            {
                var fg = ColorEx.Cascade(
                    () => Grid.NewRowTextColor,
                    () => Grid.TextColor
                );
                label.SetForeground(fg);
            }
        }

        /// <summary>
        /// Determines how range should be displayed.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="range">Range to display.</param>
        /// <returns>Merged range to display.</returns>
        /// <remarks>This method is only called when UI for the cell is requested.</remarks>
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            // While the row is Normal or Beginning, the placeholder spans the whole row. Once
            // editing proceeds, cells return to per-column ranges so each editor gets its own
            // cell.
            if (cellType == GridCellType.Cell && !string.IsNullOrWhiteSpace(Placeholder))
            {
                if (EditingState == GridRowEditingState.Normal || EditingState == GridRowEditingState.Beginning)
                {
                    // For a grid with 5 columns and row r, this gives the range (r,0) to (r,4).
                    return new GridCellRange(range.Row, 0, range.Row, Grid.Columns.Count - 1);
                }
            }

            return base.GetMergedRange(cellType, range);
        }

        /// <summary>
        /// Gets whether the cell is allowed to start editing.
        /// </summary>
        /// <param name="column">Column.</param>
        /// <returns><c>true</c> if cell is allowed to start editing, <c>false</c> otherwise</returns>
        protected internal override bool AllowEditing(GridColumn column)
        {
            // The new row ignores its own IsReadOnly, but a read-only column stays read-only.
            return column.AllowEditing(this);
        }

        /// <summary>
        /// The only way to assign the object later returned by DataItem.
        /// </summary>
        internal void SetDataItem(object dataItem)
        {
            _dataItem = dataItem;
        }
    }
}
