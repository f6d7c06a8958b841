using System;

namespace C1.DataCollection
{
    /// <summary>
    /// Provides data for EditEnding, Navigating events.
    /// </summary>
    public class CancelEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets a value that indicates whether to cancel event.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
