namespace C1.Xaml.Calendar
{
    using System;

    /// <summary>
    /// Class holding new and old values of any date with <see cref="System.EventArgs"></see>.
    /// </summary>
    public class DateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DateChangedEventArgs"/> class.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        public DateChangedEventArgs(DateTime oldValue, DateTime newValue)
        {
            // Both values are stored as given. Nothing here checks that they differ, so handlers
            // should not assume the date actually changed.
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>
        /// Gets the old value.
        /// </summary>
        /// <value>The old value.</value>
        public DateTime OldValue { get; private set; }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        /// <value>The new value.</value>
        public DateTime NewValue { get; private set; }
    }
}
