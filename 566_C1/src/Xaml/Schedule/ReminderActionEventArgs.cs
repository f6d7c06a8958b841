using Windows.UI.Xaml;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Provides the base class for all EventArgs classes related to reminders, (Showing, Dismissing, Snoozing).
    /// </summary>
    public class ReminderActionEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// This is fixed at construction. A handler can only set Handled.
        /// </summary>
        private readonly C1.MisaVia.Reminder _reminder;

        /// <summary>
        /// Constructs a new instance of the 
        /// <see cref="ReminderActionEventArgs"/> class.
        /// </summary>
        /// <param name="reminder">The reminder the event is raised for.</param>
        public ReminderActionEventArgs(C1.MisaVia.Reminder reminder)
        {
            _reminder = reminder;
        }

        /// <summary>
        /// Provides the reminder the event is raised for.
        /// </summary>
        public C1.MisaVia.Reminder Reminder
        {
            get { return _reminder; }
        }

        /// <summary>
        /// Gets or sets whether or not the event was handled.
        /// </summary>
        /// <remarks>
        /// Set this property to true to halt subsequent processing of this event.
        /// Set this property to false (the default) to allow the subsequent default processing of this event.
        /// </remarks>
        public bool Handled
        {
            // A handler can set this to true to stop the default processing of the reminder
            // action.
            get;
            set;
        }
    }
}
