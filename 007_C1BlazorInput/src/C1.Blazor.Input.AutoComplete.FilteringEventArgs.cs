using System.Threading;
using C1.Blazor.Core;

namespace C1.Blazor.Input
{
    /// <summary>
    /// Contains information about filtering event of auto complete.
    /// </summary>
    public class AutoCompleteFilteringEventArgs : AsyncEventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether filtering has been canceled.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gets the filter string.
        /// </summary>
        public string FilterString { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCompleteFilteringEventArgs"/> class.
        /// </summary>
        /// <param name="cancel">Whether filtering has been canceled.</param>
        /// <param name="filterString">Filter string.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        public AutoCompleteFilteringEventArgs(bool cancel, string filterString, CancellationToken cancellationToken) : base(cancellationToken)
        {
            // Cancel starts at the given value, and handlers may change it afterwards.
            Cancel = cancel;
            // The filter string is fixed after construction; only Cancel can be set by handlers.
            FilterString = filterString;
        }
    }
}
