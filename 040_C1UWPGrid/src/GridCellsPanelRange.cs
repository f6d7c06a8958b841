/*
 * Describes a rectangular block of grid cells by its top-left row and column and its row and
 * column counts, with value equality, overlap tests, clipping, bounding and per-cell enumeration.
 * Every span is half-open: rows run from Row up to but not including Row + RowsCount, and columns
 * likewise. A zero count makes a span empty, so it intersects nothing and prints as "Empty".
 * Equals, == and GetHashCode all read the same four values, so two separately built ranges with
 * equal fields behave as one key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.UWP.Grid
{
    internal class GridCellsPanelRange
    {
        public GridCellsPanelRange(Int32 row, Int32 column, Int32 rowsCount, Int32 columnsCount)
        {
            this.Row = row;
            this.Column = column;
            this.RowsCount = rowsCount;
            this.ColumnsCount = columnsCount;
        }

        public GridCellsPanelRange(Int32 row, Int32 column)
            : this(row, column, 1, 1) { }

        /// <summary>
        /// Copies the four values into a new instance, so later changes through the internal
        /// setters leave the source untouched.
        /// </summary>
        public GridCellsPanelRange(GridCellsPanelRange range)
            : this(range.Row, range.Column, range.RowsCount, range.ColumnsCount) { }

        public Int32 Row { get; internal set; }

        public Int32 Column { get; internal set; }

        public Int32 RowsCount { get; internal set; }

        public Int32 ColumnsCount { get; internal set; }

        /// <summary>
        /// Yields RowsCount indices starting at Row; a negative RowsCount makes Enumerable.Range
        /// throw ArgumentOutOfRangeException when read.
        /// </summary>
        public IEnumerable<Int32> Rows
        {
            get
            {
                return Enumerable.Range(Row, RowsCount); ;
            }
        }

        public IEnumerable<Int32> Columns
        {
            get
            {
                return Enumerable.Range(Column, ColumnsCount); ;
            }
        }

        /// <summary>
        /// Yields a new 1x1 range per cell, row by row: (2,3) with 2 rows and 2 columns gives
        /// (2,3), (2,4), (3,3), (3,4).
        /// </summary>
        public IEnumerable<GridCellsPanelRange> Cells
        {
            get
            {
                foreach (Int32 row in Rows)
                {
                    foreach (Int32 col in Columns)
                    {
                        yield return new GridCellsPanelRange(row, col);
                    }
                }
            }
        }

        public Boolean IsSingleColumn
        {
            get
            {
                return ColumnsCount == 1;
            }
        }

        public Boolean IsSingleRow
        {
            get
            {
                return RowsCount == 1;
            }
        }

        public Boolean IsSingleCell
        {
            get
            {
                return IsSingleColumn && IsSingleRow;
            }
        }

        #region Overrides

        public override Int32 GetHashCode()
        {
            // XOR of the four values, so swapped values such as Row 1, Column 2 and Row 2, Column
            // 1 give the same hash; Equals still tells them apart.
            return Row.GetHashCode() ^ Column.GetHashCode() ^ RowsCount.GetHashCode() ^ ColumnsCount.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var range = obj as GridCellsPanelRange;
            if (range == null
                    || range.Row != Row
                    || range.Column != Column
                    || range.RowsCount != RowsCount
                    || range.ColumnsCount != ColumnsCount
                )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The casts to object and ReferenceEquals keep the null checks from calling this operator
        /// again and recursing.
        /// </summary>
        public static Boolean operator ==(GridCellsPanelRange a, GridCellsPanelRange b)
        {
            // If both are null, or both are same instance, return true.
            if (Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return a.Row == b.Row && a.Column == b.Column && a.RowsCount == b.RowsCount && a.ColumnsCount == b.ColumnsCount;
        }

        public static Boolean operator !=(GridCellsPanelRange a, GridCellsPanelRange b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            if (RowsCount != 0 && ColumnsCount != 0)
            {
                if (RowsCount > 1 || ColumnsCount > 1)
                {
                    // End coordinates are shown inclusive: Row 2, Column 3, 2 rows, 2 columns
                    // prints "(2,3)->(3,4)".
                    return String.Format("({0},{1})->({2},{3})", Row, Column, Row + RowsCount - 1, Column + ColumnsCount - 1);
                }
                else
                {
                    return String.Format("({0},{1})", Row, Column);
                }
            }
            else
            {
                return "Empty";
            }
        }

        #endregion

        public Boolean Intersects(GridCellsPanelRange range)
        {
            if (range == null)
            {
                return false;
            }
            return Intersects(Row, RowsCount, range.Row, range.RowsCount)
                && Intersects(Column, ColumnsCount, range.Column, range.ColumnsCount);
        }

        /// <summary>
        /// Two one-dimensional spans overlap when the one starting first reaches past the other's
        /// start: i=2, iCount=3 covers 2..4, so j=4 overlaps (2+3 &gt; 4) but j=5 does not.
        /// </summary>
        private Boolean Intersects(Int32 i, Int32 iCount, Int32 j, Int32 jCount)
        {
            if (iCount == 0 || jCount == 0)
            {
                return false;
            }
            if (i <= j)
            {
                return i + iCount > j;
            }
            else
            {
                return j + jCount > i;
            }
        }

        /// <summary>
        /// Returns null rather than Empty when the ranges do not overlap, so callers must check for
        /// null.
        /// </summary>
        public GridCellsPanelRange Intersection(GridCellsPanelRange range)
        {
            if (!Intersects(range))
            {
                return null;
            }

            // Clips to the shared area: (0,0) 5x5 with (3,2) 4x4 gives rows 3..min(5,7) and
            // columns 2..min(5,6), i.e. (3,2) with 2 rows and 3 columns.
            var rowStart = Math.Max(Row, range.Row);
            var columnStart = Math.Max(Column, range.Column);
            var rowEnd = Math.Min(Row + RowsCount, range.Row + range.RowsCount);
            var columnEnd = Math.Min(Column + ColumnsCount, range.Column + range.ColumnsCount);
            return new GridCellsPanelRange(rowStart, columnStart, rowEnd - rowStart, columnEnd - columnStart);
        }

        /// <summary>
        /// Returns the bounding box, which also covers any gap between the two ranges; Empty sits
        /// at (0,0), so (2,2) 1x1 united with Empty gives (0,0) 3x3.
        /// </summary>
        public GridCellsPanelRange Union(GridCellsPanelRange range)
        {
            var rowStart = Math.Min(Row, range.Row);
            var columnStart = Math.Min(Column, range.Column);
            var rowEnd = Math.Max(Row + RowsCount, range.Row + range.RowsCount);
            var columnEnd = Math.Max(Column + ColumnsCount, range.Column + range.ColumnsCount);
            return new GridCellsPanelRange(rowStart, columnStart, rowEnd - rowStart, columnEnd - columnStart);
        }

        /// <summary>
        /// Keeps only one side of this range: the rows before range when range starts lower,
        /// otherwise the rows after range's end. Rows 2..7 minus rows 4..5 give rows 2..3; rows
        /// 2..7 minus rows 1..3 give row 4 with 4 rows.
        /// </summary>
        public GridCellsPanelRange SubstractRows(GridCellsPanelRange range)
        {
            var row = range.Row > Row ? Row : Math.Max(Row, range.Row + range.RowsCount);
            var rowsCount = range.Row > Row ? Math.Min(RowsCount, range.Row - Row) : RowsCount - Math.Max(0, range.Row + range.RowsCount - Row);
            return new GridCellsPanelRange(row, Column, rowsCount, ColumnsCount);
        }

        /// <summary>
        /// Same rule as SubstractRows, applied to columns while rows are kept.
        /// </summary>
        public GridCellsPanelRange SubstractColumns(GridCellsPanelRange range)
        {
            var column = range.Column > Column ? Column : Math.Max(Column, range.Column + range.ColumnsCount);
            var columnsCount = range.Column > Column ? Math.Min(ColumnsCount, range.Column - Column) : ColumnsCount - Math.Max(0, range.Column + range.ColumnsCount - Column);
            return new GridCellsPanelRange(Row, column, RowsCount, columnsCount);
        }

        /// <summary>
        /// Tests the row as a one-long span, so Row 2 with 3 rows contains 2..4 but not 5.
        /// </summary>
        public Boolean ContainsRow(Int32 row)
        {
            return Intersects(Row, RowsCount, row, 1);
        }

        public Boolean ContainsColumn(Int32 column)
        {
            return Intersects(Column, ColumnsCount, column, 1);
        }

        /// <summary>
        /// Shared instance whose zero counts make it intersect nothing; by value it equals any
        /// other range at (0,0) with zero counts.
        /// </summary>
        public static GridCellsPanelRange Empty { get; } = new GridCellsPanelRange(0, 0, 0, 0);
    }
}
