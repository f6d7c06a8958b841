using System;
using C1.iOS.Core;
using UIKit;

namespace C1.iOS.Grid
{
    /// <summary>
    /// Represents row which is used to load more rows (items) incrementally.
    /// </summary>
    public class GridIncrementalLoadingRow : GridRow
    {
        /// <summary>
        /// Gets the whole span of range for current incremental loading row.
        /// </summary>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="range">Range of the merged cells.</param>
        /// <returns>Range of the current row.</returns>
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            if(cellType == GridCellType.Cell)
            {
                // The loading cell spans every column of its row.
                return new GridCellRange(range.Row, 0, range.Row, Grid.Columns.Count - 1);
            }

            return base.GetMergedRange(cellType, range);
        }

        /// <summary>
        /// Prepares the cell applying styles.
        /// </summary>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="col"><see cref="GridColumn"/> of the cell.</param>
        /// <param name="cell"><see cref="GridCellView"/></param>
        protected internal override void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell)
        {
            base.PrepareCell(cellType, col, cell);

            if (cellType == GridCellType.Cell)
            {
                // No grid lines are drawn around the loading cell.
                cell.BorderThickness = ThicknessEx.Create(0);
            }
        }

        /// <summary>
        /// Gets the content type of the cell content.
        /// </summary>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="col"><see cref="GridColumn"/> of the cell.</param>
        /// <returns>Type of the cell.</returns>
        protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            if (cellType == GridCellType.Cell)
            {
                return typeof(GridIncrementalLoadingCell);
            }

            return base.GetCellContentType(cellType, col);
        }

        /// <summary>
        /// Creates a cell content based on the cell type, column definition and the cell content type.
        /// </summary>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="col"><see cref="GridColumn"/> of the cell.</param>
        /// <param name="cellContentType">Type of the cell.</param>
        /// <returns>
        /// Cell content that represents a cell in the view.
        /// </returns>
        protected internal override UIView CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if (cellType == GridCellType.Cell)
            {
                return new GridIncrementalLoadingCell();
            }

            return base.CreateCellContent(cellType, col, cellContentType);
        }

        /// <summary>
        /// Binds the cell content to the data item of the row, based on the information provided by the cell type
        /// and the column definition.
        /// </summary>
        /// <param name="cellContent">Content of the cell.</param>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="col"><see cref="GridColumn"/> of the cell.</param>
        protected internal override void BindCellContent(UIView cellContent, GridCellType cellType, GridColumn col)
        {
            var iloadContent = cellContent as GridIncrementalLoadingCell;
            if (iloadContent != null)
            {
                // Removed again in UnbindCellContent so a recycled cell does not trigger loads for
                // an unbound row.
                iloadContent.LoadMoreItems += OnLoadMoreItems;
                iloadContent.SetBound(true);
            }
            else
            {
                base.BindCellContent(cellContent, cellType, col);
            }
        }

        /// <summary>
        /// Unbinds the cell content and unregister the event handlers.
        /// </summary>
        /// <param name="cellContent">Content of the cell.</param>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="col"><see cref="GridColumn"/> of the cell.</param>
        protected internal override void UnbindCellContent(UIView cellContent, GridCellType cellType, GridColumn col)
        {
            var iloadContent = cellContent as GridIncrementalLoadingCell;
            if (iloadContent != null)
            {
                iloadContent.LoadMoreItems -= OnLoadMoreItems;
                iloadContent.SetBound(false);
            }
            else
            {
                base.UnbindCellContent(cellContent, cellType, col);
            }
        }

        /// <summary>
        /// async void: an exception from the load is not caught here, and the loading state is
        /// reset in finally whether the load succeeds or throws.
        /// </summary>
        private async void OnLoadMoreItems(object sender, EventArgs e)
        {
            var iLoadCell = sender as GridIncrementalLoadingCell;
            // A non-loading sender or a view that cannot load more hides the row, leaving no
            // visible trigger.
            if (iLoadCell != null && Grid.CollectionView.CanLoadMoreItems())
            {
                try
                {
                    iLoadCell.SetLoading(true);
                    await Grid.CollectionView.LoadMoreItemsAsync();
                }
                finally
                {
                    iLoadCell.SetLoading(false);
                }
            }
            else
            {
                IsVisible = false;
            }
        }
    }
}
