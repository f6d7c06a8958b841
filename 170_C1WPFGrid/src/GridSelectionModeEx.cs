/*
 * Sorts GridSelectionMode values into groups through extension methods, each a fixed membership
 * test with no shared state. The three kind tests split the nine non-None modes into cell, row and
 * column groups with no overlap, while IsMultiple and IsMultiRange ask how many items a mode may
 * select.
 */
namespace C1.WPF.Grid
{
    internal static class GridSelectionModeEx
    {
        /// <summary>
        /// None is in no group, so every method here returns false for it.
        /// </summary>
        public static bool IsCellSelection(this GridSelectionMode selectionMode)
        {
            return selectionMode == GridSelectionMode.Cell || selectionMode == GridSelectionMode.CellRange || selectionMode == GridSelectionMode.MultiRange;
        }

        public static bool IsRowSelection(this GridSelectionMode selectionMode)
        {
            return selectionMode == GridSelectionMode.Row || selectionMode == GridSelectionMode.RowRange || selectionMode == GridSelectionMode.ListBox;
        }

        public static bool IsColumnSelection(this GridSelectionMode selectionMode)
        {
            return selectionMode == GridSelectionMode.Column || selectionMode == GridSelectionMode.ColumnRange || selectionMode == GridSelectionMode.MultiColumns;
        }

        /// <summary>
        /// True for the six range or collection modes; Cell, Row, Column and None give false.
        /// </summary>
        public static bool IsMultiple(this GridSelectionMode selectionMode)
        {
            return selectionMode == GridSelectionMode.CellRange || selectionMode == GridSelectionMode.RowRange || selectionMode == GridSelectionMode.ColumnRange
                || selectionMode == GridSelectionMode.MultiRange || selectionMode == GridSelectionMode.ListBox || selectionMode == GridSelectionMode.MultiColumns;
        }

        /// <summary>
        /// A subset of IsMultiple that leaves out CellRange, RowRange and ColumnRange, keeping only
        /// the three modes the enum describes as using the Ctrl key.
        /// </summary>
        public static bool IsMultiRange(this GridSelectionMode selectionMode)
        {
            return selectionMode == GridSelectionMode.MultiRange || selectionMode == GridSelectionMode.ListBox || selectionMode == GridSelectionMode.MultiColumns;
        }
    }
}
