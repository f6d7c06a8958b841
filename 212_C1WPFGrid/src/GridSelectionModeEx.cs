/*
 * Sorts GridSelectionMode values by what they select (cells, rows or columns) and by whether they
 * allow more than one item or range. Each extension method compares against a fixed set of modes,
 * and a mode outside that set returns false.
 */
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.Grid
{
    internal static class GridSelectionModeEx
    {
        public static bool IsCellSelection(this GridSelectionMode selectionMode)
        {
            return selectionMode == GridSelectionMode.Cell || selectionMode == GridSelectionMode.CellRange || selectionMode == GridSelectionMode.MultiRange;
        }

        public static bool IsRowSelection(this GridSelectionMode selectionMode)
        {
            // ListBox counts as a row mode here, and MultiColumns counts as a column mode further
            // down.
            return selectionMode == GridSelectionMode.Row || selectionMode == GridSelectionMode.RowRange || selectionMode == GridSelectionMode.ListBox;
        }

        public static bool IsColumnSelection(this GridSelectionMode selectionMode)
        {
            return selectionMode == GridSelectionMode.Column || selectionMode == GridSelectionMode.ColumnRange || selectionMode == GridSelectionMode.MultiColumns;
        }

        /// <summary>
        /// The single modes Cell, Row and Column return false; the range and multi modes of all
        /// three families return true.
        /// </summary>
        public static bool IsMultiple(this GridSelectionMode selectionMode)
        {
            return selectionMode == GridSelectionMode.CellRange ||
                   selectionMode == GridSelectionMode.MultiRange ||
                   selectionMode == GridSelectionMode.RowRange ||
                   selectionMode == GridSelectionMode.ListBox ||
                   selectionMode == GridSelectionMode.ColumnRange ||
                   selectionMode == GridSelectionMode.MultiColumns;
        }

        /// <summary>
        /// CellRange, RowRange and ColumnRange pass IsMultiple but not this check. For example,
        /// ListBox passes both, while RowRange passes only IsMultiple.
        /// </summary>
        public static bool IsMultiRange(this GridSelectionMode selectionMode)
        {
            return selectionMode == GridSelectionMode.MultiRange ||
                selectionMode == GridSelectionMode.ListBox ||
                selectionMode == GridSelectionMode.MultiColumns;
        }
    }
}
