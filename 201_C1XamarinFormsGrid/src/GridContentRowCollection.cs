/*
 * Keeps the grid's content rows in a GridContentRowCollectionView, which it creates as its
 * internal list and links to the owning grid. Data source changes, source-to-row index lookups,
 * new-row visibility and group-row placement are forwarded to that view.
 */
using C1.CollectionView;

namespace C1.Xamarin.Forms.Grid
{
    internal class GridContentRowCollection : GridRowCollection
    {
        /// <summary>
        /// Assigned only in CreateInternalList.
        /// </summary>
        private GridContentRowCollectionView Items;

        public GridContentRowCollection(FlexGrid grid) : base(grid)
        {
            // CreateInternalList must already have run here, or Items is null.
            Items.Grid = Grid;
        }
        internal GridNewRow NewRow 
        {
            get
            {
                return Items.NewRow;
            }
        }

        internal override ICollectionView<GridRow> CreateInternalList()
        {
            Items = new GridContentRowCollectionView();
            return Items;
        }

        internal void SetItemsSource(ICollectionView<object> view)
        {
            Items.UpdateDataSource(view);
        }

        internal int GetIndexFromSourceIndex(int sourceIndex)
        {
            return Items.GetIndexFromSourceIndex(sourceIndex);
        }

        internal void UpdateNewRowVisibility()
        {
            Items.UpdateNewRowVisibility();
        }

        internal void UpdateGroupRowPosition()
        {
            Items.UpdateGroupRowPosition();
        }
    }
}
