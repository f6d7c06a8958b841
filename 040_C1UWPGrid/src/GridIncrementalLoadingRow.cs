#if WINDOWS_UWP
using Windows.UI.Xaml;
using C1.CollectionView;
using C1.UWP.Core;
namespace C1.UWP.Grid
#else
using System.Windows;
using C1.DataCollection;
using C1.WPF.Core;
namespace C1.WPF.Grid
#endif
{
    /// <summary>
    /// Special row in the end of data that performs incremental loading
    /// when becomes visible.
    /// </summary>
    /// <seealso cref="GridRow"/>
    public class GridIncrementalLoadingRow : GridRow
    {
        /// <summary>
        /// Expands a given cell range to include all cells merged starting with a cell in the row and column.
        /// </summary>
        /// <param name="cellType">Type of cell.</param>
        /// <param name="range"><see cref="GridCellRange"/> object.</param>
        /// <returns><see cref="GridCellRange"/> containing merged cells.</returns>
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            if (cellType == GridCellType.Cell)
            {
                // The loading indicator spans the whole row as one merged cell.
                return new GridCellRange(range.Row, 0, range.Row, Grid.Columns.Count - 1);
            }
            return base.GetMergedRange(cellType, range);
        }

        /// <summary>
        /// Generated content of the <see cref="GridCellView"/> based on value of
        /// the "Style", "ImageBinding" and "ImageAlign" property.
        /// </summary>
        protected internal override void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell)
        {
            base.PrepareCell(cellType, col, cell);
            if (cellType == GridCellType.Cell)
            {
                // Grid lines are removed around the loading cell.
                cell.BorderThickness = ThicknessEx.Create(0);
            }
        }

        /// <summary>
        /// Returns content type for a cell for element virtualization. Row will reuse
        /// content only with the same type. This method is called for each content request.
        /// </summary>
        /// <returns>Type of element returned from <see cref="GridRow.CreateCellContent"/>.</returns>
        protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            if (cellType == GridCellType.Cell)
            {
                return typeof(GridIncrementalLoadingCell);
            }
            return base.GetCellContentType(cellType, col);
        }

        /// <summary>
        /// Creates content for the cell.
        /// </summary>
        /// <param name="cellType">Type of cell.</param>
        /// <param name="col">Column index.</param>
        /// <param name="cellContentType">This parameter is obsolete. Value from <see cref="GetCellContentType"/> should be used to create a proper element.</param>
        /// <returns>Generated content.</returns>
        protected internal override FrameworkElement CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if (cellType == GridCellType.Cell)
            {
                return new GridIncrementalLoadingCell();
            }
            return base.CreateCellContent(cellType, col, cellContentType);
        }

        /// <summary>
        /// Binds the cell content (created in <see cref="CreateCellContent"/>)
        /// with data from corresponding <see cref="GridCellView"/>.
        /// </summary>
        /// <param name="cellContent">Content of <see cref="GridCellView"/>.</param>
        /// <param name="cellType">Type of cell.</param>
        /// <param name="col">Column object.</param>
        protected internal override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            var ilc = cellContent as GridIncrementalLoadingCell;
            if (ilc != null)
            {
                ilc.LoadMoreItems += OnLoadMoreItems;
                // Paired with UnbindCellContent, so a recycled cell only raises loads for the row
                // it is bound to.
                ilc.SetBound(true);
            }
            else
            {
                base.BindCellContent(cellContent, cellType, col);
            }
        }

        /// <summary>
        /// Prepares the cell content for future reuse by performing any required cleanup.
        /// </summary>
        /// <param name="cellContent">Content of <see cref="GridCellView"/>.</param>
        /// <param name="cellType">Type of cell.</param>
        /// <param name="col">Column object.</param>
        protected internal override void UnbindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            var ilc = cellContent as GridIncrementalLoadingCell;
            if (ilc != null)
            {
                ilc.LoadMoreItems -= OnLoadMoreItems;
                ilc.SetBound(false);
            }
            else
            {
                base.UnbindCellContent(cellContent, cellType, col);
            }
        }

        private async void OnLoadMoreItems(object sender, System.EventArgs e)
        {
            var cell = sender as GridIncrementalLoadingCell;
            // Once the view can load nothing more the row hides itself, so it stops asking for
            // loads.
            if(cell == null || !this.Grid.CollectionView.CanLoadMoreItems())
            {
                this.IsVisible = false;
                return;
            }
            cell.SetLoading(true);

            try
            {
                await this.Grid.CollectionView.LoadMoreItemsAsync();
            }
            finally
            {
                // The loading indicator is cleared even when the load throws.
                cell.SetLoading(false);
            }
        }
    }
}
