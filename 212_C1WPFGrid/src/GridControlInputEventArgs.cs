using C1.WPF.Core;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Provides event data for input events.
    /// </summary>
    public class GridControlInputEventArgs : GridControlRangeEventArgs
    {
        /// <summary>
        /// Wraps the platform-neutral input data so handlers see both the cell range and the raw
        /// input.
        /// </summary>
        internal GridControlInputEventArgs(bool cancelable, GridControlRange range, GaldaZoEventArgs e) : base(cancelable, range)
        {
            // Fills the base Event, which a tap subclass hides with a more specific type.
            Event = e;
        }

        /// <summary>
        /// Gets the event data related to the event.
        /// </summary>
        public GaldaZoEventArgs Event { get; private set; }
    }
}
