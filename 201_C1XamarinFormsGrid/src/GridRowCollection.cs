// Written for the build from its callers (the Xamarin.Forms grid 201 and the Android grid 005 alike: FlexGrid, GridRow, GridGroupRow, GridContentRowCollection):
// the rows of the Android grid, after the UWP grid's form (040's GridRowColumn.cs) in this namespace.
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Defines the collection of rows for a FlexGrid.
    /// </summary>
    public class GridRowCollection : GridRowColCollection<GridRow>
    {
        private GridLength? _defaultGroupSize;

        internal GridRowCollection(FlexGrid grid)
        {
            Grid = grid;
        }

        internal FlexGrid Grid { get; private set; }

        internal override void OnItemLoaded(GridRow row)
        {
            // The owner is set first, so the row already knows its grid when the change is reported.
            row.Rows = this;
            base.OnItemLoaded(row);
        }

        internal override void OnItemUnloaded(GridRow row)
        {
            base.OnItemUnloaded(row);
            row.Rows = null;
        }

        /// <summary>
        /// Gets or sets the default height of the group rows; null takes the grid's.
        /// </summary>
        public GridLength? DefaultGroupSize
        {
            get { return _defaultGroupSize; }
            set { _defaultGroupSize = value; OnPropertyChanged(nameof(DefaultGroupSize)); }
        }

        /// <summary>
        /// An explicit DefaultSize wins; otherwise the grid's Rows use the grid's default row height, other
        /// row collections the default row height.
        /// </summary>
        internal GridLength ActualDefaultSize
        {
            get => DefaultSize ?? ((Grid != null && this == Grid.Rows) ? Grid.ActualDefaultRowHeight : new GridLength(GridRow.DEFAULT_ROW_HEIGHT));
        }

        internal GridLength ActualDefaultGroupSize
        {
            get => DefaultGroupSize ?? Grid.ActualDefaultGroupRowHeight;
        }

        internal double ActualMinSize
        {
            get => MinSize >= 0 ? MinSize : (Grid != null && this == Grid.Rows ? Grid.ActualMinRowHeight : 0);
        }

        internal double ActualMaxSize
        {
            get => MaxSize >= 0 ? MaxSize : (Grid != null && this == Grid.Rows ? Grid.ActualMaxRowHeight : double.PositiveInfinity);
        }
    }
}
