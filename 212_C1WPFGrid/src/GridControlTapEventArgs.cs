using C1.WPF.Core;
using System.Windows;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Provides event data for Tap events.
    /// </summary>
    public class GridControlTapEventArgs : GridControlInputEventArgs
    {
        /// <summary>
        /// The tapped data goes to the base as well, so code holding the input type still sees it.
        /// </summary>
        internal GridControlTapEventArgs(bool cancelable, GridControlRange range, C1TappedEventArgs e) : base(cancelable, range, e)
        {
            // Assigns the hiding property; without this, the tap-typed Event would stay null.
            Event = e;
        }

        /// <summary>
        /// Gets the event data related to the Tap event.
        /// </summary>
        public new C1TappedEventArgs Event { get; private set; }
    }
}
