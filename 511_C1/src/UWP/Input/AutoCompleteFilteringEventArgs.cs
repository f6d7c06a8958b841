using C1.UWP.Core;

namespace C1.UWP.Input
{
    /// <summary>
    /// Provides data for the <see cref="C1AutoComplete.Filtering"/> event.
    /// </summary>
    public class AutoCompleteFilteringEventArgs : AsyncEventArgs
    {
        /// <summary>
        /// Gets or sets whether filtering operation was cancelled.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gets the current text to filter.
        /// </summary>
        public string FilterString { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCompleteFilteringEventArgs"/> class.
        /// </summary>
        /// <param name="cancel">Whether filtering operation was cancelled.</param>
        /// <param name="filterString">The current text to filter.</param>
        public AutoCompleteFilteringEventArgs(bool cancel, string filterString)
        {
            // Both values are taken as given; neither is checked for null or empty.
            Cancel = cancel;
            FilterString = filterString;
        }
    }
}
