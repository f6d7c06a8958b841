/*
 * Models a rectangle of grid cells by its top-left row and column plus row and column counts, so
 * the last row is Row + RowsCount - 1. Its set operations all work on exclusive end indices (start
 * + count), and zero counts mark an empty range that intersects nothing. Equality and hashing
 * compare all four values, not references, so equal ranges can serve as dictionary or set keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace C1.WPF.Grid
{
    // Represents rectangular range of cells
    // internal and not DependencyObject.
    internal class GridCellsPanelRange
    {
        public GridCellsPanelRange(int row, int column, int rowsCount, int columnsCount)
        {
            Row = row;
            Column = column;
            RowsCount = rowsCount;
            ColumnsCount = columnsCount;
        }
        public GridCellsPanelRange(int row, int column) : this(row, column, 1, 1) {}
        /// <summary>
        /// Copies the four values, so later changes to the copy through the internal setters leave
        /// the source unchanged.
        /// </summary>
        public GridCellsPanelRange(GridCellsPanelRange range) : this(range.Row, range.Column, range.RowsCount, range.ColumnsCount) { }
        public int Row { get; internal set; }
        public int Column { get; internal set; }
        public int RowsCount { get; internal set; }
        public int ColumnsCount { get; internal set; }

        /// <summary>
        /// Enumerable.Range throws if RowsCount is negative, so counts must stay zero or above
        /// before enumerating.
        /// </summary>
        public IEnumerable<int> Rows { get { return Enumerable.Range(Row, RowsCount); } }
        public IEnumerable<int> Columns { get { return Enumerable.Range(Column, ColumnsCount); } }

        public IEnumerable<GridCellsPanelRange> Cells
        {
            // Yields one new single-cell range per cell in row-major order, each time it is
            // enumerated; (0,0,2,2) gives (0,0), (0,1), (1,0), (1,1).
            get { return from i in Rows from j in Columns select new GridCellsPanelRange(i, j); }
        }

        public bool IsSingleColumn { get { return ColumnsCount == 1; } }
        public bool IsSingleRow { get { return RowsCount == 1; } }
        public bool IsSingleCell { get { return IsSingleColumn && IsSingleRow; } }
        public bool IsEmpty { get { return ColumnsCount == 0 || RowsCount == 0; } }

        public override int GetHashCode()
        {
            // Equal ranges always give equal hashes. Changing a range through the internal setters
            // while it is a key will break lookups.
            return Row.GetHashCode() ^ Column.GetHashCode() ^ RowsCount.GetHashCode() ^ ColumnsCount.GetHashCode();
        }

        public override bool Equals(Object obj)
        {
            GridCellsPanelRange otherRange = obj as GridCellsPanelRange;
            
            if (otherRange != null)
            {
                return otherRange.Row == Row
                    && otherRange.Column == Column
                    && otherRange.RowsCount == RowsCount
                    && otherRange.ColumnsCount == ColumnsCount;
            }
            return false;
        }

        public static bool operator == (GridCellsPanelRange a, GridCellsPanelRange b)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return a.Row == b.Row
                && a.Column == b.Column
                && a.RowsCount == b.RowsCount
                && a.ColumnsCount == b.ColumnsCount;
        }

        public static bool operator != (GridCellsPanelRange a, GridCellsPanelRange b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            if (RowsCount == 0 || ColumnsCount == 0)
            {
                // A range with a zero count reads as "Empty" whatever its position.
                return "Empty";
            }
            return (RowsCount <= 1 && ColumnsCount <= 1) 
                ? string.Format("({0},{1})", Row, Column) 
                : string.Format("({0},{1})->({2},{3})", Row, Column, Row + RowsCount - 1, Column + ColumnsCount - 1);
        }

        public bool Intersects(GridCellsPanelRange range)
        {
            return range != null && Intersects(Row, RowsCount, range.Row, range.RowsCount)
                && Intersects(Column, ColumnsCount, range.Column, range.ColumnsCount);
        }

        private bool Intersects(int i, int iCount, int j, int jCount)
        {
            if (iCount == 0 || jCount == 0) return false;
            // Compares exclusive ends, so touching spans do not overlap: start 2 count 3 against
            // start 5 gives 2 + 3 > 5, which is false.
            return i <= j ? i + iCount > j : j + jCount > i;
        }

        public GridCellsPanelRange Intersection(GridCellsPanelRange range)
        {
            // Returns null, not Empty, when the ranges do not overlap or the argument is null.
            if (!Intersects(range))
                return null;
            int row = Math.Max(Row, range.Row);
            int column = Math.Max(Column, range.Column);
            int lastRow = Math.Min(Row + RowsCount, range.Row + range.RowsCount);
            int lastColumn = Math.Min(Column + ColumnsCount, range.Column + range.ColumnsCount);
            // (1,1,3,3) with (2,0,4,2) gives rows 2 to min(4,6) and columns 1 to min(4,2), so
            // (2,1,2,1).
            return new GridCellsPanelRange(row, column, lastRow - row, lastColumn - column);
        }

        public GridCellsPanelRange Union(GridCellsPanelRange range)
        {
            int row = Math.Min(Row, range.Row);
            int column = Math.Min(Column, range.Column);
            int lastRow = Math.Max(Row + RowsCount, range.Row + range.RowsCount);
            int lastColumn = Math.Max(Column + ColumnsCount, range.Column + range.ColumnsCount);
            // Gives the bounding rectangle, which also takes in cells in neither range: (0,0,1,1)
            // with (3,3,1,1) gives (0,0,4,4).
            return new GridCellsPanelRange(row, column, lastRow - row, lastColumn - column);
        }

        public GridCellsPanelRange SubstractRows(GridCellsPanelRange range)
        {
            int firstRow = range.Row > Row ? Row : Math.Max(Row, range.Row + range.RowsCount);
            // If the other range starts lower, only the rows above it are kept and any rows below
            // it are dropped. Rows 2..7 minus rows 4..5 gives rows 2..3. Rows 2..7 minus rows 0..3
            // gives first row 4 and count 6 - 2 = 4.
            int rowsCount = range.Row > Row ? Math.Min(RowsCount, range.Row - Row) : RowsCount - Math.Max(0, range.Row + range.RowsCount - Row);
            return new GridCellsPanelRange(firstRow, Column, rowsCount, ColumnsCount);
        }

        public GridCellsPanelRange SubstractColumns(GridCellsPanelRange range)
        {
            int firstColumn = range.Column > Column ? Column : Math.Max(Column, range.Column + range.ColumnsCount);
            // Works like SubstractRows on columns, keeping the rows as they are.
            int columnsCount = range.Column > Column ? Math.Min(ColumnsCount, range.Column - Column) : ColumnsCount - Math.Max(0, range.Column + range.ColumnsCount - Column);
            return new GridCellsPanelRange(Row, firstColumn, RowsCount, columnsCount);
        }

        public bool ContainsRow(int row)
        {
            // Tests overlap with a one-row span, so a range with RowsCount zero contains no row.
            return Intersects(Row, RowsCount, row, 1);
        }

        public bool ContainsColumn(int column)
        {
            return Intersects(Column, ColumnsCount, column, 1);
        }

        /// <summary>
        /// A single shared instance. Because == compares values, a range such as (5,5,0,0) is
        /// IsEmpty but not == Empty.
        /// </summary>
        public static GridCellsPanelRange Empty { get; } = new GridCellsPanelRange(0, 0, 0, 0);
    }
}
