namespace C1.Android.Grid
{
    /// <summary>
    /// Contains event data for a <see cref="C1.Android.Grid.GridSelectionMenu.ShowingMenu" />
    /// event.
    /// </summary>
    public class GridSelectionMenuEventArgs : GridCellRangeEventArgs
    {
        /// <summary>
        /// Passes false as the first base argument, so this event cannot be cancelled.
        /// </summary>
        public GridSelectionMenuEventArgs(GridSelectionMenu menu, GridCellType cellType, GridCellRange range) : 
            base(false, cellType, range)
        {
            Menu = menu;
        }

        /// <summary>
        /// Gets the <see cref="C1.Android.Grid.GridSelectionMenu" /> object that contains the event data.
        /// </summary>
        public GridSelectionMenu Menu { get; private set; }
    }
}
