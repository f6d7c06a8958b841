using System;

namespace C1.Xaml.Calendar
{
    /// <summary>
    /// Provides data related to SelectionChanged events.
    /// </summary>
    public class DateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the DateChangedEventArgs class.
        /// </summary>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        public DateChangedEventArgs(DateTime oldValue, DateTime newValue)
        {
            // Both values are fixed at construction, so handlers can read them but not change
            // them.
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>
        /// Gets the old value.
        /// </summary>
        public DateTime OldValue { get; private set; }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        public DateTime NewValue { get; private set; }
    }
}
