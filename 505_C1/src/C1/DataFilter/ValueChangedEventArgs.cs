using System;

namespace C1.DataFilter
{
    /// <summary>
    /// Provides event data for the change of a filter value.
    /// </summary>
    public class ValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the ValueChangedEventArgs.
        /// </summary>
        public ValueChangedEventArgs()
        {
        }

        /// <summary>
        /// Gets or sets whether the displayed data should be updated.
        /// </summary>
        public bool ApplyFilter { get; set; }
    }
}
