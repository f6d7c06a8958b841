namespace C1.iOS.Grid
{
    /// <summary>
    /// Provides data for the <see cref="C1GridView.Refresh"/> event.
    /// </summary>
    public class GridRefreshEventArgs : C1.iOS.Core.AsyncEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the GridRefreshEventArgs class.
        /// </summary>
        public GridRefreshEventArgs()
        { 
        }

        /// <summary>
        /// Gets or sets a value indicating whether to cancel refresh operation.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
