/*
 * Describes a rectangular block of grid cells by its top-left row and column and its row and
 * column counts, and provides intersection, union, one-axis subtraction and enumeration of the
 * covered rows, columns and single cells. Coverage is half-open: rows run from Row to Row +
 * RowsCount - 1. A range with zero rows or zero columns counts as empty. Equals and the ==
 * operator both compare all four fields.
 */
using C1.Xamarin.Forms.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    internal class GridCellsPanelRange
    {
        /// <summary>
        /// One instance is shared by every caller of Empty.
        /// </summary>
        public static GridCellsPanelRange Empty { get; } = new GridCellsPanelRange(0, 0, 0, 0);

        public GridCellsPanelRange(int row, int column, int rowsCount, int columnsCount)
        {
            Row = row;
            Column = column;
            RowsCount = rowsCount;
            ColumnsCount = columnsCount;
        }

        public GridCellsPanelRange(int row, int column)
            : this(row, column, 1, 1)
        {
        }

        public GridCellsPanelRange(GridCellsPanelRange range)
            : this(range.Row, range.Column, range.RowsCount, range.ColumnsCount)
        {
        }

        public int Row { get; internal set; }
        public int Column { get; internal set; }
        public int RowsCount { get; internal set; }
        public int ColumnsCount { get; internal set; }

        public IEnumerable<int> Rows
        {
            get { return Enumerable.Range(Row, RowsCount); }
        }

        public IEnumerable<int> Columns
        {
            get { return Enumerable.Range(Column, ColumnsCount); }
        }

        /// <summary>
        /// Yields 1x1 ranges lazily in row-major order; for example (0,0,2,2) yields (0,0), (0,1),
        /// (1,0), (1,1).
        /// </summary>
        public IEnumerable<GridCellsPanelRange> Cells
        {
            get
            {
                foreach (var row in Rows)
                {
                    foreach (var col in Columns)
                    {
                        yield return new GridCellsPanelRange(row, col);
                    }
                }
            }
        }


        public bool IsSingleColumn
        {
            get { return ColumnsCount == 1; }
        }

        public bool IsSingleRow
        {
            get { return RowsCount == 1; }
        }

        public bool IsSingleCell
        {
            get { return IsSingleColumn && IsSingleRow; }
        }

        public bool IsEmpty
        {
            get { return ColumnsCount == 0 || RowsCount == 0; }
        }

        public override int GetHashCode()
        {
            // XOR of the four fields lets different ranges collide, e.g. (1,2,1,1) and (2,1,1,1);
            // this only affects hashing, not equality.
            return Row.GetHashCode() ^ Column.GetHashCode() ^ RowsCount.GetHashCode() ^ ColumnsCount.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var range = obj as GridCellsPanelRange;
            return range != null && (range.Row == Row && range.Column == Column && range.RowsCount == RowsCount && range.ColumnsCount == ColumnsCount);
        }

        public static bool operator ==(GridCellsPanelRange a, GridCellsPanelRange b)
        {
            // The casts to object make these reference comparisons instead of calls back into this
            // operator; the first check also makes two nulls equal.
            if ((object)a == (object)b)
                return true;

            if ((object)a == null || (object)b == null)
                return false;
            return a.Row == b.Row && a.Column == b.Column && a.RowsCount == b.RowsCount && a.ColumnsCount == b.ColumnsCount;
        }

        public static bool operator !=(GridCellsPanelRange a, GridCellsPanelRange b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            // A multi-cell range prints its first and last covered cells; for example (2,3,2,2)
            // gives "(2,3)->(3,4)".
            return IsEmpty ? "Empty" :
                RowsCount > 1 || ColumnsCount > 1 ?
                string.Format("({0},{1})->({2},{3})", Row, Column, Row + RowsCount - 1, Column + ColumnsCount - 1) : string.Format("({0},{1})", Row, Column);
        }

        public bool Intersects(GridCellsPanelRange range)
        {
            return range != null && Intersects(Row, RowsCount, range.Row, range.RowsCount) && Intersects(Column, ColumnsCount, range.Column, range.ColumnsCount);
        }

        /// <summary>
        /// Whichever interval starts first must reach past the other's start. For example, i=2 and
        /// iCount=3 cover 2..4; with j=5 the test 2+3&gt;5 is false, so adjacent intervals do not
        /// intersect.
        /// </summary>
        private bool Intersects(int i, int iCount, int j, int jCount)
        {
            if (iCount == 0 || jCount == 0)
                return false;

            if (i <= j)
                return i + iCount > j;

            return j + jCount > i;
        }

        /// <summary>
        /// Returns null when the ranges do not overlap. For example, (0,0,3,3) with (2,1,3,3) gives
        /// row 2 and col 1, row2 = min(3,5) = 3 and col2 = min(3,4) = 3, so the result is
        /// (2,1,1,2).
        /// </summary>
        public GridCellsPanelRange Intersection(GridCellsPanelRange range)
        {
            if (!Intersects(range))
                return null;

            int row = Math.Max(Row, range.Row),
                col = Math.Max(Column, range.Column),
                row2 = Math.Min(Row + RowsCount, range.Row + range.RowsCount),
                col2 = Math.Min(Column + ColumnsCount, range.Column + range.ColumnsCount);

            return new GridCellsPanelRange(row, col, row2 - row, col2 - col);
        }

        /// <summary>
        /// Returns the bounding rectangle, which can include cells in neither range; for example,
        /// (0,0,1,1) with (2,2,1,1) gives (0,0,3,3).
        /// </summary>
        public GridCellsPanelRange Union(GridCellsPanelRange range)
        {
            int row = Math.Min(Row, range.Row),
                col = Math.Min(Column, range.Column),
                row2 = Math.Max(Row + RowsCount, range.Row + range.RowsCount),
                col2 = Math.Max(Column + ColumnsCount, range.Column + range.ColumnsCount);

            return new GridCellsPanelRange(row, col, row2 - row, col2 - col);
        }

        /// <summary>
        /// If the given range starts below Row, keeps the rows before it; otherwise keeps the rows
        /// after its end. Columns are unchanged. For example, rows 5..14 minus rows 3..6 give row =
        /// max(5,7) = 7 and count = 10 - max(0,7-5) = 8.
        /// </summary>
        public GridCellsPanelRange SubstractRows(GridCellsPanelRange range)
        {
            int row = range.Row > Row ? Row : Math.Max(Row, range.Row + range.RowsCount),
                count = range.Row > Row ? Math.Min(RowsCount, range.Row - Row) : RowsCount - Math.Max(0, range.Row + range.RowsCount - Row);

            return new GridCellsPanelRange(row, Column, count, ColumnsCount);
        }

        /// <summary>
        /// Same rule as SubstractRows, applied to columns with the rows unchanged.
        /// </summary>
        public GridCellsPanelRange SubstractColumns(GridCellsPanelRange range)
        {
            int col = range.Column > Column ? Column : Math.Max(Column, range.Column + range.ColumnsCount),
                count = range.Column > Column ? Math.Min(ColumnsCount, range.Column - Column) : ColumnsCount - Math.Max(0, range.Column + range.ColumnsCount - Column);

            return new GridCellsPanelRange(Row, col, RowsCount, count);
        }

        /// <summary>
        /// Tests a one-row interval against this range, so the result is false whenever RowsCount
        /// is 0.
        /// </summary>
        public bool ContainsRow(int row)
        {
            return Intersects(Row, RowsCount, row, 1);
        }

        public bool ContainsColumn(int column)
        {
            return Intersects(Column, ColumnsCount, column, 1);
        }
    }
}
