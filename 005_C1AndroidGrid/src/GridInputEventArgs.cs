using C1.Android.Core;

namespace C1.Android.Grid
{
    /// <summary>
    /// Provides information about cell typing event arguments.
    /// </summary>
    public class GridInputEventArgs : GridCellRangeEventArgs
    {
        /// <summary>
        /// Wraps a tap so grid handlers see both the cell range and the original touch data.
        /// </summary>
        internal GridInputEventArgs(bool cancelable, GridCellType cellType, GridCellRange range, C1TappedEventArgs e) : 
            base(cancelable, cellType, range)
        {
            Event = e;
        }

        /// <summary>
        /// Gets the <see cref="C1.Android.Core.C1TappedEventArgs"/> object that contains the event data.
        /// </summary>
        public C1TappedEventArgs Event { get; private set; }
    }
}
