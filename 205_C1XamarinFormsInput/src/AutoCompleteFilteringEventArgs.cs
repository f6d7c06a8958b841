using System;
using C1.Xamarin.Forms.Core;

namespace C1.Xamarin.Forms.Input
{
    /// <summary>
    /// Provides data for the <see cref="AutoCompletingBox.Filtering"/> event.
    /// </summary>
    public class AutoCompleteFilteringEventArgs : AsyncEventArgs
    {
        /// <summary>
        /// A Boolean value indicating whether to cancel the filtering operation.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gets occurred string to filter items.
        /// </summary>
        public string FilterString { get; private set; }

        /// <summary>
        /// Provides Event data for the Filtering Event.
        /// </summary>
        /// <param name="cancel">Initial value for the Boolean Cancel event, value controlling whether to cancel the filtering operation</param>
        /// <param name="filterString">Initial value for the FilterString property, the filter string that was used for the filtering operation</param>
        public AutoCompleteFilteringEventArgs(bool cancel, string filterString)
        {
            // Cancel is settable afterwards, so a handler can change the initial value passed here
            // before the event returns.
            Cancel = cancel;
            // FilterString has a private setter and is fixed at construction, so every handler
            // sees the same string.
            FilterString = filterString;
        }
    }
}
