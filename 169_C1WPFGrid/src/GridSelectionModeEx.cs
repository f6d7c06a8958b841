/*
 * Sorts GridSelectionMode values into the categories FlexGrid checks when handling taps: cell, row
 * or column modes, modes allowing more than one cell, and modes keeping several separate ranges.
 */
namespace C1.WPF.Grid
{
    internal static class GridSelectionModeEx
    {
        public static bool IsCellSelection(this GridSelectionMode selectionMode)
        {
            return selectionMode == GridSelectionMode.Cell ||
                   selectionMode == GridSelectionMode.CellRange ||
                   selectionMode == GridSelectionMode.MultiRange;
        }

        public static bool IsRowSelection(this GridSelectionMode selectionMode)
        {
            return selectionMode == GridSelectionMode.Row ||
                   selectionMode == GridSelectionMode.RowRange ||
                   selectionMode == GridSelectionMode.ListBox;
        }

        public static bool IsColumnSelection(this GridSelectionMode selectionMode)
        {
            return selectionMode == GridSelectionMode.Column ||
                   selectionMode == GridSelectionMode.ColumnRange ||
                   selectionMode == GridSelectionMode.MultiColumns;
        }

        /// <summary>
        /// Each mode in IsMultiRange is also listed here, while Cell, Row and Column select one
        /// unit only.
        /// </summary>
        public static bool IsMultiple(this GridSelectionMode selectionMode)
        {
            return selectionMode == GridSelectionMode.CellRange ||
                   selectionMode == GridSelectionMode.RowRange ||
                   selectionMode == GridSelectionMode.ColumnRange ||
                   selectionMode == GridSelectionMode.MultiRange ||
                   selectionMode == GridSelectionMode.ListBox ||
                   selectionMode == GridSelectionMode.MultiColumns;
        }

        /// <summary>
        /// These modes let Ctrl or Command keep the current selection, whereas CellRange or
        /// RowRange replace it.
        /// </summary>
        public static bool IsMultiRange(this GridSelectionMode selectionMode)
        {
            return selectionMode == GridSelectionMode.MultiRange ||
                   selectionMode == GridSelectionMode.ListBox ||
                   selectionMode == GridSelectionMode.MultiColumns;
        }
    }
}
