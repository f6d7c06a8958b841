/*
 * A non-data row whose single cell spans every column and asks the data collection for more items
 * when it raises LoadMoreItems. While a load runs, the cell is put into a loading state. When the
 * collection reports that it can load no more, the row hides itself. The cell's handler is
 * attached in BindCellContent and detached in UnbindCellContent.
 */
using C1.DataCollection;
using System;
using System.Windows;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Represents an incremental loading row that loads more data when scrolled into view.
    /// </summary>
    public class GridIncrementalLoadingRow : GridRow
    {
        bool _isLoading;

        /// <summary>
        /// Gets or sets a value indicating whether the elements that compose the row are in a loading state.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                // The changing and changed hooks run only on a real change, with the field updated
                // between them.
                if (_isLoading != value)
                {
                    OnIsLoadingChanging();
                    _isLoading = value;
                    OnIsLoadingChanged();
                }
            }
        }

        void OnIsLoadingChanging()
        {
        }

        void OnIsLoadingChanged()
        {
        }

        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range, GridColumn column)
        {
            if(cellType == GridCellType.Cell)
            {
                // Spans the whole row: with 5 columns, the cell covers columns 0 to 4 of this row.
                return new GridCellRange(range.Row, 0, range.Row, Grid.Columns.Count - 1);
            }

            return base.GetMergedRange(cellType, range, column);
        }

        protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            if (cellType == GridCellType.Cell)
            {
                return typeof(GridIncrementalLoadingCell);
            }

            return base.GetCellContentType(cellType, col);
        }

        protected internal override FrameworkElement CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if (cellType == GridCellType.Cell)
            {
                return new GridIncrementalLoadingCell();
            }

            return base.CreateCellContent(cellType, col, cellContentType);
        }

        protected internal override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            if(cellContent is GridIncrementalLoadingCell loadingCell)
            {
                loadingCell.LoadMoreItems += OnLoadMoreItems;
                // Paired with SetBound(false) in UnbindCellContent, so a recycled cell is marked
                // unbound and stops triggering loads for this row.
                loadingCell.SetBound(true);
                return;
            }

            base.BindCellContent(cellContent, cellType, col);
        }

        protected internal override void UnbindCellContent(System.Windows.FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            if (cellContent is GridIncrementalLoadingCell loadingCell)
            {
                loadingCell.LoadMoreItems -= OnLoadMoreItems;
                loadingCell.SetBound(false);
                return;
            }

            base.UnbindCellContent(cellContent, cellType, col);
        }

        /// <summary>
        /// An async void event handler. The finally clears the cell's loading state even if the
        /// load throws.
        /// </summary>
        private async void OnLoadMoreItems(object sender, EventArgs e)
        {
            if(sender is GridIncrementalLoadingCell loadingCell && Grid.DataCollection.CanLoadMoreItems())
            {
                try
                {
                    loadingCell.SetLoading(true);
                    // Passes null and a default cancellation token, so the load cannot be
                    // cancelled from here.
                    await Grid.DataCollection.LoadMoreItemsAsync(null, default);
                }
                finally
                {
                    loadingCell.SetLoading(false);
                }
            }
            else
            {
                // Also runs when the sender is not a loading cell, not only when the collection is
                // exhausted.
                IsVisible = false;
            }
        }

        /// <summary>
        /// Tracks progress through IsLoading instead of a cell. The empty catch discards load
        /// failures, and finally resets IsLoading either way.
        /// </summary>
        private async void OnLoadMoreItems()
        {
            if (Grid.DataCollection.CanLoadMoreItems())
            {
                try
                {
                    IsLoading = true;
                    await Grid.DataCollection.LoadMoreItemsAsync();
                }
                catch
                {

                }
                finally
                {
                    IsLoading = false;
                }
            }
            else
            {
                IsVisible = false;
            }
        }

        internal override bool IsDataRow()
        {
            // Because it is not a data row, group rows leave it out of their BoundRows aggregates.
            return false;
        }
    }
}
