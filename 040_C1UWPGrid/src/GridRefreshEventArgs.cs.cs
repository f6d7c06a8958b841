namespace C1.UWP.Grid
{
    using Windows.UI.Xaml;
    using C1.UWP.Core;

    /// <summary>
    /// Provides data for the grid refresh event.
    /// </summary>
    public class GridRefreshEventArgs : AsyncEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the GridRefreshEventArgs class.
        /// </summary>
        public GridRefreshEventArgs()
        {
        }

        /// <summary>
        /// Gets or sets whether to prevent default behavior.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
