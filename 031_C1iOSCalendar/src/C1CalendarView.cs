using CoreAnimation;
using System.Globalization;
using Foundation;


namespace C1.iOS.Calendar
{
    /// <summary>
    /// Specifies the current view mode which the calendar is in.
    /// </summary>
    public enum CalendarViewMode
    {
        /// <summary>
        /// In the month view mode.
        /// </summary>
        Month,
        /// <summary>
        /// In the year view mode.
        /// </summary>
        Year,
        /// <summary>
        /// In the decade view mode.
        /// </summary>
        Decade
    }

    /// <summary>
    /// Specifies the orientation used to arrange the items contained by <see cref="C1Calendar"/>.
    /// </summary>
    public enum CalendarOrientation
    {
        /// <summary>
        /// The child items are horizontally stacked one next to another; height variations are honored.
        /// </summary>
        Horizontal,
        /// <summary>
        /// The child items are vertically stacked one below another; width variations are honored.
        /// </summary>
        Vertical
    }
}
