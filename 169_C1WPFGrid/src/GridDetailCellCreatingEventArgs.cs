using System;
using System.Windows;

namespace C1.WPF.Grid
{
    /// <summary>
    /// subclass of EventArgs that's passed to the <see cref="GridDetailProvider.DetailLoaded"/> event handler.
    /// </summary>
    public class GridDetailCellCreatingEventArgs : EventArgs
    {
        /// <summary>
        /// Internal so only the grid creates these args; handlers receive the row and the initial
        /// view but cannot construct their own.
        /// </summary>
        internal GridDetailCellCreatingEventArgs(GridRow row, FrameworkElement view)
        {
            Row = row;
            // Content is settable so a handler may replace the view; whatever it holds after the
            // event is the container used.
            Content = view;
        }

        /// <summary>
        /// Gets <see cref="GridRow"/> object which requests <see cref="GridDetailCellCreatingEventArgs"/>.
        /// </summary>
        /// <remarks>
        /// If the row is grouped, row's <see cref="GridRow.IsGroup"/> is <c>true</c>.
        /// </remarks>
        public GridRow Row { get; private set; }

        /// <summary>
        /// Gets or sets the detail item container for the detail.
        /// </summary>
        public FrameworkElement Content { get; set; }
    }
}
