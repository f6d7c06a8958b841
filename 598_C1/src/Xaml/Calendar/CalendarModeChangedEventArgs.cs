using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Automation.Peers;

namespace C1.Xaml.Calendar
{
    /// <summary>
    /// Provides data related to CalendarModeChanged event.
    /// </summary>
    public class CalendarModeChangedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the CalendarModeChangedEventArgs class.
        /// </summary>
        /// <param name="oldMode">Old mode.</param>
        /// <param name="newMode">New mode.</param>
        public CalendarModeChangedEventArgs(CalendarMode oldMode, CalendarMode newMode)
        {
            // Both modes are set only here; the private setters mean handlers read the values
            // exactly as they were raised.
            OldMode = oldMode;
            NewMode = newMode;
        }

        /// <summary>
        /// Gets the new mode.
        /// </summary>
        public CalendarMode NewMode { get; private set; }

        /// <summary>
        /// Gets the old mode.
        /// </summary>
        public CalendarMode OldMode { get; private set; }
    }
}
