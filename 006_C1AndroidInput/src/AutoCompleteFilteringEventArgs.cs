// Written from its callers: no Android part holds it (the iOS input 613 has its own, in C1.iOS.Input). The event data
// of C1AutoComplete.Filtering, which the Forms renderer (206) passes on to the Forms auto-complete: a handler may defer,
// and may cancel the control's own filter (to filter the items itself).
using C1.Android.Core;

namespace C1.Android.Input
{
    /// <summary>
    /// Provides data for the <see cref="C1AutoComplete.Filtering"/> event.
    /// </summary>
    public class AutoCompleteFilteringEventArgs : AsyncEventArgs
    {
        /// <summary>Whether to skip the control's own filter of the items.</summary>
        public bool Cancel { get; set; }

        /// <summary>The typed text the items are to be filtered by.</summary>
        public string FilterString { get; private set; }

        public AutoCompleteFilteringEventArgs(bool cancel, string filterString)
        {
            Cancel = cancel;
            FilterString = filterString;
        }
    }
}
