namespace C1.Xaml.Calendar
{
    using Windows.UI.Xaml;

    /// <summary>
    /// Class holding description (values) of CalendarModeChanged event of <see cref="C1Calendar"/> control.
    /// </summary>
    public class CalendarModeChangedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarModeChangedEventArgs"/> class.
        /// </summary>
        /// <param name="oldMode">The old mode value.</param>
        /// <param name="newMode">The new mode value.</param>
        public CalendarModeChangedEventArgs(CalendarMode oldMode, CalendarMode newMode)
        {
            // Both modes are stored as given. Nothing here checks that they differ, so handlers
            // should not assume the mode actually changed.
            this.OldMode = oldMode;
            this.NewMode = newMode;
        }

        /// <summary>
        /// Gets value of a new mode.
        /// </summary>
        /// <value>The new mode value.</value>
        public CalendarMode NewMode { get; private set; }

        /// <summary>
        /// Gets value of an old mode.
        /// </summary>
        /// <value>The old mode value.</value>
        public CalendarMode OldMode { get; private set; }
    }
}
