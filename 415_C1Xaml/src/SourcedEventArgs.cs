using System;
using Windows.UI.Xaml;

namespace C1.Xaml
{
    /// <summary>
    /// Provides data for events that also have information about the source of the event (the one
    /// who made the event happen).
    /// </summary>
    public class SourcedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the source of the event.
        /// </summary>
        public object Source { get; set; }
    }
}
