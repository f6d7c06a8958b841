using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
    /// <summary>Provides data for the <see cref="BrateTraBase.ColumnContextMenuOpening"/> event.</summary>
    public class ColumnContextMenuOpeningEventArgs : CancelEventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="ColumnContextMenuOpeningEventArgs"/> class.</summary>
        /// <param name="columnContextMenu"> A reference to the ContextMenuStrip that will be used. </param>
        /// <param name="columnIndex">The index of the column the context menu is calculated for.</param>
        public ColumnContextMenuOpeningEventArgs(ContextMenuStrip columnContextMenu, int columnIndex)
        {
            // Setting Cancel, inherited from CancelEventArgs, lets a handler stop the menu from
            // opening; the menu and column stay read-only.
            ContextMenuStrip = columnContextMenu;
            Col = columnIndex;
        }

        /// <summary>Gets a reference to the ContextMenuStrip that will be used.</summary>
        public ContextMenuStrip ContextMenuStrip { get; }

        /// <summary>The index of the column the context menu is calculated for.</summary>
        public int Col { get; }
    }
}
