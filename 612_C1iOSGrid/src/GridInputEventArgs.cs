namespace C1.iOS.Grid
{
    /// <summary>
    /// Provides data for the grid's Key and Mouse events.
    /// </summary>
    public class GridInputEventArgs : GridCellRangeEventArgs
    {
        /// <summary>
        /// Carries the originating tap together with the cell type and range it hit, so handlers
        /// can read both.
        /// </summary>
        internal GridInputEventArgs(bool cancelable, GridCellType cellType, GridCellRange range, C1.iOS.Core.C1TappedEventArgs e) :
            base(cancelable, cellType, range)
        {
            this.Event = e;
        }

        /// <summary>
        /// Gets the event arguments of the original UI event.
        /// </summary>
        public C1.iOS.Core.C1TappedEventArgs Event { get; private set; }
    }
}
