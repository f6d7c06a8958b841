using System.Collections.Generic;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Provides event data for selection events, which means the event that handles changes in the selection.
    /// </summary>
    public class GridControlSelectionEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Not derived from the range args, since a selection may span several ranges rather than
        /// one.
        /// </summary>
        internal GridControlSelectionEventArgs(bool cancellable, IReadOnlyList<GridControlRange> ranges)
            : base(cancellable)
        {
            // The list is kept as passed, so it may reflect later changes made by its owner.
            CellRanges = ranges;
        }

        /// <summary>
        /// Gets the collection of the selected cell ranges.
        /// </summary>
        public IReadOnlyList<GridControlRange> CellRanges { get; private set; }
    }
}
