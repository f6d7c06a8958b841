/*
 * Maps each grid cell type to the kind of row and column it sits in, and back again. GetRowType
 * and GetColumnType split a cell type into header, cell or footer parts, and Create rebuilds one
 * from them. Create(GetRowType(t), GetColumnType(t)) returns t for each of the six named cell
 * types.
 */
namespace C1.WPF.Grid
{
    internal static class GridCellTypeEx
    {
        /// <summary>
        /// Only cells in the left header column count as a Header column; Footer is never returned
        /// here.
        /// </summary>
        public static GridRowColType GetColumnType(this GridCellType cellType)
        {
            return cellType == GridCellType.TopLeft ||
                   cellType == GridCellType.RowHeader ||
                   cellType == GridCellType.BottomLeft
                   ? GridRowColType.Header : GridRowColType.Cell;
        }

        /// <summary>
        /// BottomLeft gives Footer, while RowHeader gives Cell.
        /// </summary>
        public static GridRowColType GetRowType(this GridCellType cellType)
        {
            return cellType == GridCellType.TopLeft ||
                   cellType == GridCellType.ColumnHeader
                   ? GridRowColType.Header
                   : (cellType == GridCellType.BottomLeft || cellType == GridCellType.ColumnFooter)
                   ? GridRowColType.Footer : GridRowColType.Cell;
        }

        internal static GridCellType Create(GridRowColType rowType, GridRowColType columnType)
        {
            switch (rowType)
            {
                case GridRowColType.Header:
                    switch (columnType)
                    {
                        case GridRowColType.Header:
                            return GridCellType.TopLeft;
                        case GridRowColType.Cell:
                        // A Footer column kind has no cell type of its own and is handled like a
                        // data column, so Create(Header, Footer) gives ColumnHeader.
                        case GridRowColType.Footer:
                        default:
                            return GridCellType.ColumnHeader;
                    }

                case GridRowColType.Cell:
                // Unknown row kinds are handled as data rows.
                default:
                    switch (columnType)
                    {
                        case GridRowColType.Header:
                            return GridCellType.RowHeader;
                        case GridRowColType.Cell:
                        case GridRowColType.Footer:
                        default:
                            return GridCellType.Cell;
                    }

                case GridRowColType.Footer:
                    switch (columnType)
                    {
                        case GridRowColType.Header:
                            return GridCellType.BottomLeft;
                        case GridRowColType.Cell:
                        case GridRowColType.Footer:
                        default:
                            return GridCellType.ColumnFooter;
                    }
            }
        }
    }
}
