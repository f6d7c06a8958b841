using System;
using Windows.Foundation;
using Windows.UI.Xaml;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Provides the base class for events raised before the change of the style of the scheduler.
    /// </summary>
    public class BeforeViewChangeEventArgs : RoutedEventArgs
    {
        private Style _style;
        private DateTime[] _dates;

        /// <summary>
        /// Both style and dates start as null.
        /// </summary>
        internal BeforeViewChangeEventArgs() : this(null, null) { }
        internal BeforeViewChangeEventArgs(Style style, DateTime[] dates)
            : base()
        {
            _style = style;
            _dates = dates;
        }

        /// <summary>
        /// Gets or sets a value indicating the new <see cref="Style"/>.
        /// </summary>
        public Style Style
        {
            get
            {
                return _style;
            }
            // This is writable so that a handler can swap in a different view style before the
            // change happens.
            set
            {
                _style = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the new date list.
        /// </summary>
        public DateTime[] Dates
        {
            get
            {
                return _dates;
            }
            // A handler may replace the date list, and the array is stored as given.
            set
            {
                _dates = value;
            }
        }

        /// <summary>
        /// Gets or sets whether or not the change is handled.
        /// </summary>
        /// <remarks>
        /// Set this property to true to halt subsequent processing of this event.
        /// Set this property to false (the default) to allow the subsequent default processing of this event.
        /// </remarks>
        public bool Handled
        {
            // A handler can set this to true to cancel the view change.
            get;
            set;
        }
    }
}
