namespace C1.WPF.Grid
{
    /// <summary>
    /// Provides event data for events which provide GridControlRange.
    /// </summary>
    public class GridControlRangeEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Whether Cancel has any effect is decided here by the grid, not by the handler.
        /// </summary>
        internal GridControlRangeEventArgs(bool cancellable , GridControlRange range) : base(cancellable)
        {
            // The range is stored as given, with no null check.
            CellRange = range;
        }

        /// <summary>
        /// Gets the Cell's Range.
        /// </summary>
        public GridControlRange CellRange { get; private set; }
    }
}
