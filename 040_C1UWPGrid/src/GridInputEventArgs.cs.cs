#if WINDOWS_UWP
namespace C1.UWP.Grid
#else
namespace C1.WPF.Grid
#endif
{
#if WINDOWS_UWP
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Input;
    using C1.UWP.Core;
#else
    using C1.WPF.Core;
#endif
    
    /// <summary>
    /// Provides data for grid input events.
    /// </summary>
    public class GridInputEventArgs : GridCellRangeEventArgs
    {
        /// <summary>
        /// Internal so that only the grid creates these, pairing a tapped cell range with the raw
        /// tap data.
        /// </summary>
        internal GridInputEventArgs(bool cancelable, GridCellType cellType, GridCellRange range, C1TappedEventArgs e)
            : base(cancelable, cellType, range)
        {
            Event = e;
        }

        /// <summary>
        /// Gets the underlying tapped event arguments.
        /// </summary>
        public C1TappedEventArgs Event { get; private set; }
    }
}
