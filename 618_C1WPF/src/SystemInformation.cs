using System.Windows.Media;

namespace C1.WPF
{
    class SystemInformation
    {
        /// <summary>
        /// Fixed sizes in device-independent units, used in place of querying the system.
        /// </summary>
        public const int VerticalScrollBarWidth = 18;
        public const int HorizontalScrollBarHeight = 18;
        /// <summary>
        /// Fraction of the remaining distance used per smooth-scroll step.
        /// </summary>
        public const double SmoothScrollStep = 0.15;

        public static readonly Color LinkColor = Colors.Blue;
        public static readonly Color VisitedLinkColor = Colors.Purple;

        // Summary:
        //     Gets the maximum time between two mouse clicks for them to be considered a
        //     double click.
        //
        // Returns:
        //     The maximum time (in milliseconds) between two mouse clicks for them to be
        //     considered a double click.
        public const int DoubleClickTime = 400;
        //
        // Summary:
        //     Gets the size, in pixels, of the rectangle within which the mouse pointer has
        //     to be clicked twice for it to be considered a double click.
        //
        // Returns:
        //     The width and height, in pixels, of the rectangle within which two successive
        //     mouse clicks must fall to generate a double-click event.
        public const double DoubleClickDistance = 4.0;
        //
        // Summary:
        //     Gets the time-out value (in milliseconds) before the text search is reset.
        //
        // Returns:
        //     The time-out value, in milliseconds, before the text search is reset.
        public const int AutoSearchResetDelay = 400;
    }
}
