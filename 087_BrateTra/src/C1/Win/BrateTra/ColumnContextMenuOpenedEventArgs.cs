using System;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
    /// <summary>Provides data for the <see cref="BrateTraBase.ColumnContextMenuOpened"/> event.</summary>
    public class ColumnContextMenuOpenedEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="ColumnContextMenuOpenedEventArgs"/> class.</summary>
        /// <param name="columnContextMenu"> A reference to the opened ContextMenuStrip. </param>
        /// <param name="columnIndex">The index of the column the context menu is calculated for.</param>
        public ColumnContextMenuOpenedEventArgs(ContextMenuStrip columnContextMenu, int columnIndex)
        {
            // Both values are fixed at construction; a handler can change the items of the menu
            // but not which menu or column it is.
            ContextMenuStrip = columnContextMenu;
            Col = columnIndex;
        }

        /// <summary>Gets a reference to the opened ContextMenuStrip.</summary>
        public ContextMenuStrip ContextMenuStrip { get; }

        /// <summary>The index of the column the context menu is calculated for.</summary>
        public int Col { get; }
    }
}
