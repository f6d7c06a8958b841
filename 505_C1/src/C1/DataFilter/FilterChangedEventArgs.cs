using System;

namespace C1.DataFilter
{
    /// <summary>
    /// Represents the method that will handle the <see cref="PriteVel.FilterChanged"/> event.
    /// </summary>
    public delegate void FilterChangedEventHandler(object sender, FilterChangedEventArgs e);

    /// <summary>
    /// Provides event data for the Filter Changed event.
    /// </summary>
    public class FilterChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the FilterChangedEventArgs.
        /// </summary>
        /// <param name="filter">Gets the filter that changed.</param>
        public FilterChangedEventArgs(Filter filter)
        {
            // The filter is stored as given, with no null check. The property is get-only, so
            // every handler of one raise sees the same filter.
            Filter = filter;            
        }

        /// <summary>
        /// Gets the filter that changed.
        /// </summary>
        public Filter Filter { get; }
    }
}
