namespace C1.Android.Grid
{
    /// <summary>
    /// Provides arguments for <see cref="FlexGrid.Refreshing" /> and
    /// <see cref="FlexGrid.Refreshed" />.
    /// </summary>
    public class GridRefreshEventArgs : C1.Android.Core.AsyncEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridRefreshEventArgs" />
        /// class.
        /// </summary>
        public GridRefreshEventArgs() { }

        /// <summary>
        /// Gets or sets a value that indicates whether the event should be canceled.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
