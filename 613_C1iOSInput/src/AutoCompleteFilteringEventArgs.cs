using C1.iOS.Core;

namespace C1.iOS.Input
{
    /// <summary>
    /// Provides data for a filtering event.
    /// </summary>
    public class AutoCompleteFilteringEventArgs : AsyncEventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether to cancel the event.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// The string to be filtered against
        /// </summary>
        public string FilterString { get; private set; }

        /// <summary>
        /// Cancel set to true by a handler skips filtering the source.
        /// </summary>
        public AutoCompleteFilteringEventArgs(bool cancel, string filterString)
        {
            Cancel = cancel;
            FilterString = filterString;
        }
    }
}
