/*
 * Flag tests that decide, per cell type, whether a GridAllowMerging value lets cells merge;
 * CanMergeCellType dispatches each cell type to one of these checks.
 */
namespace C1.WPF.Grid
{
    internal static class GridAllowMergingEx
    {
        public static bool MergeCells(this GridAllowMerging allowMerging)
        {
            return (allowMerging & GridAllowMerging.Cells) != 0;
        }

        public static bool MergeColumnHeaders(this GridAllowMerging allowMerging)
        {
            return (allowMerging & GridAllowMerging.ColumnHeaders) != 0;
        }

        public static bool MergeRowHeaders(this GridAllowMerging allowMerging)
        {
            return (allowMerging & GridAllowMerging.RowHeaders) != 0;
        }

        public static bool MergeTopLeftCells(this GridAllowMerging allowMerging)
        {
            // Corner cells merge only when both column headers and row headers may merge.
            return MergeColumnHeaders(allowMerging) && MergeRowHeaders(allowMerging);
        }

        public static bool MergeBottomLeftCells(this GridAllowMerging allowMerging)
        {
            // BottomLeft uses exactly the same rule as TopLeft.
            return MergeColumnHeaders(allowMerging) && MergeRowHeaders(allowMerging);
        }

        public static bool MergeColumnFooters(this GridAllowMerging allowMerging)
        {
            // Footers merge for ColumnFooters and All; AllHeaders leaves them
            // unmerged.
            return (allowMerging & GridAllowMerging.ColumnFooters) != 0 || (allowMerging & GridAllowMerging.All) == GridAllowMerging.All;
        }

        public static bool CanMergeCellType(this GridAllowMerging allowMerging, GridCellType cellType)
        {
            switch (cellType)
            {
                case GridCellType.Cell:
                    return MergeCells(allowMerging);

                case GridCellType.ColumnHeader:
                    return MergeColumnHeaders(allowMerging);

                case GridCellType.ColumnFooter:
                    return MergeColumnFooters(allowMerging);

                case GridCellType.RowHeader:
                    return MergeRowHeaders(allowMerging);

                case GridCellType.TopLeft:
                    return MergeTopLeftCells(allowMerging);

                case GridCellType.BottomLeft:
                    return MergeBottomLeftCells(allowMerging);

            }

            // Any cell type not listed above falls back to the data-cell rule.
            return MergeCells(allowMerging);
        }
    }
}
