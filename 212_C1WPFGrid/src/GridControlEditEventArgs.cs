namespace C1.WPF.Grid
{
    /// <summary>
    /// Provides data for edit events, which means events handled when beginning and end edits and exits edit mode.
    /// </summary>
    public class GridControlEditEventArgs : GridControlRangeEventArgs
    {
        /// <summary>
        /// Only grid code can construct this; editor defaults to null and cancelEdits to false, so
        /// handlers must allow for a missing editor.
        /// </summary>
        internal GridControlEditEventArgs(bool cancellable, GridControlRange range, System.Windows.FrameworkElement editor = null, bool cancelEdits = false)
            : base(cancellable, range)
        {
            Editor = editor;
            // Fixed at construction; handlers can read but never change whether edits are
            // discarded, unlike Cancel.
            CancelEdits = cancelEdits;
        }

        /// <summary>
        /// Gets the value indicating whether edits will be canceled and cell takes its value from bound data.
        /// </summary>
        public bool CancelEdits { get; private set; }
        /// <summary>
        /// Gets the current editor for the editing cell.
        /// </summary>
        public System.Windows.FrameworkElement Editor { get; internal set; }
    }
}
