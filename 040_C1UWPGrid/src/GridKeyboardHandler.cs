/*
 * Adds FlexGrid row-level actions on top of the shared keyboard handling. Keys that the base
 * handler does not consume get a second pass here: Enter and Escape finish row editing, and Delete
 * clears cells or removes rows, depending on the selection mode.
 */
using C1.UWP.Core;
using Windows.System;
using Windows.UI.Xaml.Input;

namespace C1.UWP.Grid
{
    /// <summary>
    /// Manages keyboard input in the grid.
    /// </summary>
    internal class GridKeyboardHandler : GridKeyboardHandlerBase
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the grid that this <see cref="GridKeyboardHandlerBase"/> belongs to.
        /// </summary>
        public FlexGrid Grid { get { return base.Grid as FlexGrid; } }

        /// <summary>
        /// The base runs first, so an Enter or Escape it uses for an open cell edit never reaches
        /// row editing here. Only a false result from the base gives these keys a turn.
        /// </summary>
        protected internal override bool HandleKeyDown(KeyRoutedEventArgs e)
        {
            var result = base.HandleKeyDown(e);

            // process FlexGrid-specific keys
            if (!result) {
                if (e.GetKey() == VirtualKey.Enter) {
                    Grid.FinishRowEditing(false);
                    return true;
                }
                if (e.GetKey() == VirtualKey.Escape) {
                    Grid.FinishRowEditing(true);
                    return true;
                }
                // Delete removes whole rows only in Row and RowRange modes, and Row mode removes
                // just Selection.Row. In any other mode the base result is returned.
                if (e.GetKey() == VirtualKey.Delete && Grid.Selection != null) {
                    if (Grid.SelectionMode == GridSelectionMode.Cell || Grid.SelectionMode == GridSelectionMode.CellRange) {
                        Grid.DeleteContent(Grid.Selection);
                        return true;
                    }
                    if (Grid.SelectionMode == GridSelectionMode.Row) {
                        Grid.DeleteRow(Grid.Selection.Row);
                        return true;
                    }
                    if (Grid.SelectionMode == GridSelectionMode.RowRange) {
                        Grid.DeleteRows(Grid.Selection.Row, Grid.Selection.Row2);
                        return true;
                    }
                }
            }
            return result;
        }

        #endregion Public Properties

    }
}
