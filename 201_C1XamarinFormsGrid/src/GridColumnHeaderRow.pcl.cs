using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Represents a <see cref="GridColumnHeaderRow"/> in a <see cref="FlexGrid"/>.
    /// </summary>
    public class GridColumnHeaderRow : GridRow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridColumnHeaderRow"/> class.
        /// </summary>
        public GridColumnHeaderRow()
        {
            // Header cells are fixed: this row can be neither resized nor dragged.
            AllowResizing = false;
            AllowDragging = false;
        }

        /// <summary>
        /// Prepares a given cell for use by modifying attributes that depend on the value of 'row'.
        /// This is called immediately before the cells are added to the view.
        /// </summary>
        protected internal override void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell)
        {
            base.PrepareCell(cellType, col, cell);
        }

        /// <summary>
        /// Gets the cell content type.
        /// </summary>
        protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            if (cellType == GridCellType.ColumnHeader)
            {
                return typeof(GridColumnHeaderCell);
            }

            return base.GetCellContentType(cellType, col);
        }

        /// <summary>
        /// Creates a cell content for the given <see cref="GridColumn"/>.
        /// Subclasses can override this method to provide customized content for the cells represented by this row.
        /// </summary>
        /// <param name="cellType">The type of cell being created.</param>
        /// <param name="col">The <see cref="GridColumn"/> that owns the cell being created.</param>
        /// <param name="cellContentType">
        /// The content type of the cell.
        /// This is usually the type of the cell's content element, but it can be any other object
        /// used by the grid to identify the cell contents.
        /// </param>
        /// <returns>
        /// A <see cref="Object"/> that contains content for the given cell.
        /// </returns>
        protected internal override View CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if (cellType == GridCellType.ColumnHeader)
            {
                var header = new GridColumnHeaderCell();
                // A default header grid-line colour falls back to the general grid-line colour so
                // the outline border still matches the grid lines.
                header.OutlineBorderColor = this.Grid.HeaderGridLinesColor.IsDefaultColor() ? this.Grid.GridLinesColor : this.Grid.HeaderGridLinesColor;
                header.OutlineBorderWidth = this.Grid.GridLinesWidth;

                return header;
            }

            return base.CreateCellContent(cellType, col, cellContentType);
        }

        /// <summary>
        /// Binds a given cell content to data in the model.
        /// </summary>
        /// <param name="cellContent">The cell content to bind.</param>
        protected internal override void BindCellContent(View cellContent, GridCellType cellType, GridColumn col)
        {
            if (cellType == GridCellType.ColumnHeader)
            {
                var header = cellContent as GridColumnHeaderCell;

                // A null header text becomes an empty title rather than being passed through.
                header.Title = Grid.GetCellText(cellType, this, col) ?? "";
                header.TitlePadding = Grid.CellPadding;
                header.TitleAlignment = col.HeaderHorizontalAlignment;
                // Uses the header font size when it is finite, otherwise the grid font size,
                // otherwise NaN, so an unset header size inherits the grid's size.
                header.TitleFontSize = Grid.ColumnHeaderFontSize.IsFinite() ? Grid.ColumnHeaderFontSize : Grid.FontSize.IsFinite() ? Grid.FontSize : double.NaN;
                header.TitleFontFamily = Grid.ColumnHeaderFontFamily;
                header.TitleFontAttributes = Grid.ColumnHeaderFontAttributes;
                header.SortState = col.SortDirection;
                // Title and sort glyph share the header text colour, and both fall back to the
                // grid text colour when it is left at default.
                header.TitleColor = !Grid.ColumnHeaderTextColor.IsDefaultColor() ? Grid.ColumnHeaderTextColor : Grid.TextColor;
                header.SortColor = !Grid.ColumnHeaderTextColor.IsDefaultColor() ? Grid.ColumnHeaderTextColor : Grid.TextColor;

                if (col.Index == 0 && Grid.ShowOutlineBar)
                {
                    // One outline button per group level plus one, so a MaxGroupLevel of 2 gives
                    // three buttons; only the first column carries them.
                    header.BuildOutlines(Grid.MaxGroupLevel + 1, Grid.TextColor);
                }
                else
                {
                    // Cell content can be reused for another column, so outlines are removed
                    // explicitly rather than assumed absent.
                    header.RemoveOutlines();
                }

                // Every bind subscribes again; UnbindCellContent must unsubscribe before the next
                // bind, or a single tap would collapse groups several times.
                header.OutlineTapped += OnOutlineTapped;
            }

            base.BindCellContent(cellContent, cellType, col);
        }

        /// <summary>
        /// Unbinds a given cell content from data in the model.
        /// </summary>
        /// <param name="cellContent">The cell content to unbind.</param>
        protected internal override void UnbindCellContent(View cellContent, GridCellType cellType, GridColumn col)
        {
            if (cellType == GridCellType.ColumnHeader)
            {
                var header = cellContent as GridColumnHeaderCell;
                header.OutlineTapped -= OnOutlineTapped;    
            }

            base.UnbindCellContent(cellContent, cellType, col);
        }

        /// <summary>
        /// Gets the cell value for the given column.
        /// </summary>
        /// <param name="column">The column for which to get the value.</param>
        /// <returns>A <see cref="System.Object"/> that represents the value.</returns>
        protected internal override object GetCellValue(GridCellType cellType, GridColumn column) 
        {
            // An empty or null header defers to the base value instead of showing a blank title.
            if (cellType == GridCellType.ColumnHeader && column.ActualHeader != null && column.ActualHeader.Length > 0) 
            {
                return column.ActualHeader;
            }

            return base.GetCellValue(cellType, column);
        }

        /// <summary>
        /// Collapses groups to the level of the tapped outline button.
        /// </summary>
        private void OnOutlineTapped(object sender, GridOutlineEventArgs e) 
        {
            Grid.CollapseGroups(e.Level);
        }
    }
}
