using System;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Provides the base class for events raised on date and time changes.
    /// </summary>
    public class DateTimePropertyChangeEventArgs : PropertyChangeEventArgsBase
    {
        /// <summary>
        /// Both values are captured at construction and are read-only, so handlers see a fixed
        /// snapshot of the change.
        /// </summary>
        private readonly DateTime _oldValue;
        private readonly DateTime _newValue;

        /// <summary>
        /// Constructs a new instance of the 
        /// <see cref="DateTimePropertyChangeEventArgs"/> class.
        /// </summary>
        /// <param name="property">The property that is to be changed.</param>
        /// <param name="oldValue">The old date and time value of the property.</param>
        /// <param name="newValue">The new date and time value of the property.</param>
        public DateTimePropertyChangeEventArgs(Windows.UI.Xaml.DependencyProperty property, DateTime oldValue, DateTime newValue)
            : base(property)
        {
            _oldValue = oldValue;
            _newValue = newValue;
        }

        /// <summary>
        /// Gets the value of the date and time property before the change.
        /// </summary>
        public DateTime OldValue
        {
            get
            {
                return _oldValue;
            }
        }

        /// <summary>
        /// Gets the value of the date and time property after the change.
        /// </summary>
        public DateTime NewValue
        {
            get
            {
                return _newValue;
            }
        }
    }
}
