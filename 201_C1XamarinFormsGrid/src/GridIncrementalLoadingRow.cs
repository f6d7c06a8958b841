/*
 * Provides a single full-width row whose cell asks for more items to be loaded from the grid's
 * collection view. The cell spans every column and has no border. Binding subscribes to the cell's
 * LoadMoreItems request and marks the cell as bound, and unbinding undoes both. On a request, the
 * row loads more items while the cell shows a loading state, or hides itself when the collection
 * view reports that it cannot load more.
 */
using System;
using System.Linq;
using C1.CollectionView;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Represents the row that loads more items into a bound <see cref="BrateTra"/> when it is shown.
    /// </summary>
    /// <remarks>
    /// When the cell of this row asks for more items, the row loads them from the grid's collection view
    /// if it can load more items; otherwise the row is hidden.
    /// </remarks>
    public class GridIncrementalLoadingRow : GridRow
    {
        /// <inheritdoc />
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            if (cellType == GridCellType.Cell)
            {
                // Spans from column 0 to the last column of the same row, for example columns 0 to
                // 4 in a five-column grid, so one loading cell fills the whole row.
                return new GridCellRange(range.Row, 0, range.Row, (Grid.Columns.Count - 1));
            }
            return base.GetMergedRange(cellType, range);
        }

        /// <inheritdoc />
        protected internal override void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell)
        {
            base.PrepareCell(cellType, col, cell);

            if (cellType == GridCellType.Cell)
            {
                cell.BorderThickness = new Thickness(0);
            }
        }

        /// <inheritdoc />
        protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            if (cellType == GridCellType.Cell)
                return typeof(GridIncrementalLoadingCell);

            return base.GetCellContentType(cellType, col);
        }

        /// <inheritdoc />
        protected internal override View CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if (cellType == GridCellType.Cell)
                return new GridIncrementalLoadingCell();

            return base.CreateCellContent(cellType, col, cellContentType);
        }

        /// <inheritdoc />
        protected internal override void BindCellContent(View cellContent, GridCellType cellType, GridColumn col)
        {
            if (cellContent is GridIncrementalLoadingCell incrementalLoadingCell)
            {
                // UnbindCellContent removes this handler and clears the bound flag, so a reused
                // cell stops asking this row to load items.
                incrementalLoadingCell.LoadMoreItems += OnLoadMoreItems;
                incrementalLoadingCell.SetBound(true);                
                return;
            }

            base.BindCellContent(cellContent, cellType, col);
        }


        /// <inheritdoc />
        protected internal override void UnbindCellContent(View cellContent, GridCellType cellType, GridColumn col)
        {
            if (cellContent is GridIncrementalLoadingCell incrementalLoadingCell)
            {
                incrementalLoadingCell.LoadMoreItems -= OnLoadMoreItems;
                incrementalLoadingCell.SetBound(false);
                return;
            }

            base.UnbindCellContent(cellContent, cellType, col);
        }

        private async void OnLoadMoreItems(object sender, EventArgs e)
        {
            GridIncrementalLoadingCell incrementalLoadingCell = sender as GridIncrementalLoadingCell;
            if (incrementalLoadingCell != null && Grid.CollectionView.CanLoadMoreItems())
            {
                try
                {
                    // The finally block turns the loading state off even if LoadMoreItemsAsync
                    // throws, so the cell is not left showing progress.
                    incrementalLoadingCell.SetLoading(true);
                    await Grid.CollectionView.LoadMoreItemsAsync();
                }
                finally
                {
                    incrementalLoadingCell.SetLoading(false);
                }
            }
            else
            {
                // Reached when the collection view cannot load more items, and also when the
                // sender is not a GridIncrementalLoadingCell.
                this.IsVisible = false;
            }
        }
    }
}
