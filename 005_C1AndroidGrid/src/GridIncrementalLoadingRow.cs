using System;
using C1.CollectionView;
using Android.Views;
using Android.Widget;
using C1.Android.Core;
using Java.Lang;

namespace C1.Android.Grid
{
    /// <summary>
    /// Represents a row in the <see cref="GridBase"/> control
    /// that automatically loads more data as the user scrolls the grid.
    /// </summary>
    public class GridIncrementalLoadingRow : GridRow
    {
        /// <summary>
        /// Gets a <see cref="GridCellRange"/> that describes how cells are merged.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="range">Range containing the cell.</param>
        /// <returns>Merged range (or empty).</returns>
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            // The loading indicator is one cell spanning every column.
            if (cellType == GridCellType.Cell)
            {
                return new GridCellRange(range.Row, 0, range.Row, Grid.Columns.Count - 1);
            }
            return base.GetMergedRange(cellType, range);
        }

        /// <summary>
        /// Gets called before a cell is going to be presented.
        /// </summary>
        /// <param name="cellType">The cell type.</param>
        /// <param name="col">The column of the cell.</param>
        /// <param name="cell">The cell.</param>
        protected internal override void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell)
        {
            base.PrepareCell(cellType, col, cell);
            if (cellType == GridCellType.Cell)
            {
                cell.BorderThickness = ThicknessEx.Create(0);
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
                return typeof(GridIncrementalLoadingCell);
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
            if (cellType == GridCellType.Cell)
                return new GridIncrementalLoadingCell(Grid.Context);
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
            var incrementalLoadingCell = cellContent as GridIncrementalLoadingCell;
            if (incrementalLoadingCell != null)
            {
                incrementalLoadingCell.LoadMoreItems += OnLoadMoreItems;
                incrementalLoadingCell.SetBound(true);
            }
            else
            {
                base.BindCellContent(cellContent, cellType, col);
            }
        }

        /// <summary>
        /// Raised when the view is no longer needed.
        /// </summary>
        /// <param name="cellContent">Cell content.</param>
        /// <param name="cellType">Cell type.</param>
        /// <param name="col">Column.</param>
        protected internal override void UnbindCellContent(View cellContent, GridCellType cellType, GridColumn col)
        {
            var incrementalLoadingCell = cellContent as GridIncrementalLoadingCell;
            if (incrementalLoadingCell != null)
            {
                incrementalLoadingCell.LoadMoreItems -= OnLoadMoreItems;
                incrementalLoadingCell.SetBound(false);
            }
            else
            {
                base.UnbindCellContent(cellContent, cellType, col);
            }
        }

        /// <summary>
        /// async void because it is an event handler. The loading indicator stays on until the load
        /// ends, even if the load fails.
        /// </summary>
        private async void OnLoadMoreItems(object sender, EventArgs e)
        {
            // Load items into the underlying collectionView
            var cell = sender as GridIncrementalLoadingCell;
            if (cell != null && Grid.CollectionView.CanLoadMoreItems())
            {
                try
                {
                    cell?.SetLoading(true);
                    await Grid.CollectionView.LoadMoreItemsAsync();
                }
                finally
                {
                    cell?.SetLoading(false);
                }
            }
            else
            {
                // Once the collection cannot load more, the row hides itself so it no longer
                // triggers loads.
                IsVisible = false;
            }
        }
    }
}
