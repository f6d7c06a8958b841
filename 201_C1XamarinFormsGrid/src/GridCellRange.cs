using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Represents a range of rows and columns cells.
    /// </summary>
    /// <remarks>Indices are zero-based indices.</remarks>
    public class GridCellRange
    {
        /// <summary>
        /// Initializes a new <see cref="GridCellRange"/> instance specifying a single
        /// cell coordinate.
        /// </summary>
        /// <param name="row">The row reference associated with this instance.</param>
        /// <param name="col">The column reference associated with this instance.</param>
        /// <remarks>Initializes both the initial and end associated with this cell range to the same
        /// coordinate.</remarks>
        public GridCellRange(int row, int col)
        {
            Column = col;
            Row = row;
            Column2 = col;
            Row2 = row;
        }

        /// <summary>
        /// Initializes a new instance specifying initial and end rectangular coordinates
        /// for the range.
        /// </summary>
        /// <param name="row1">The initial row index of the cell range.</param>
        /// <param name="col1">The initial column index of the cell range.</param>
        /// <param name="row2">The end row index of the cell range.</param>
        /// <param name="col2">The end column index of the cell range.</param>
        public GridCellRange(int row1, int col1, int row2, int col2)
        {
            // The corners are normalized so that Row and Column are minimal and Row2 and Column2
            // maximal; for example (5,4,2,1) becomes rows 2 to 5 and columns 1 to 4. The setters
            // do not enforce this, so changing them directly can break the ordering.
            Column = Math.Min(col1, col2);
            Row = Math.Min(row1, row2);
            Column2 = Math.Max(col1, col2);
            Row2 = Math.Max(row1, row2);
        }

        /// <summary>
        /// A copy constructor for the <see cref="GridCellRange"/>.
        /// </summary>
        /// <param name="range">Range to copy from.</param>
        public GridCellRange(GridCellRange range)
        {
            Column = range.Column;
            Column2 = range.Column2;
            Row = range.Row;
            Row2 = range.Row2;
        }

        /// <summary>
        /// Gets or sets the minimal column number of the range.
        /// </summary>
        public int Column { get; set; }

        /// <summary>
        /// Gets or sets the minimal row number of the range.
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// Gets or sets the maximal column number of the range.
        /// </summary>
        public int Column2 { get; set; }

        /// <summary>
        /// Gets or sets the maximal row number of the range.
        /// </summary>
        public int Row2 { get; set; }

        /// <summary>
        /// Returns true if the range covers a single cell.
        /// </summary>
        public bool IsSingleCell
        {
            // This depends on the normalized order; it compares the two corners only.
            get { return Row == Row2 && Column == Column2; }
        }

        /// <summary>
        /// Gets all the cell ranges separated by rows.
        /// </summary>
        public IEnumerable<GridCellRange> Cells
        {
            get
            {
                // Cells are yielded row by row, with columns varying fastest, as single-cell
                // ranges. An inverted range yields nothing.
                foreach (var row in Rows)
                {
                    foreach (var col in Columns)
                        yield return new GridCellRange(row, col);
                }
            }
        }

        /// <summary>
        /// Gets all the column indices covered by the range.
        /// </summary>
        internal IEnumerable<int> Columns
        {
            get
            {
                // The bounds are inclusive, so Column equal to Column2 yields one index.
                for (int col = Column; col <= Column2; col++)
                    yield return col;
            }
        }

        /// <summary>
        /// Gets all the row indices covered by the range.
        /// </summary>
        internal IEnumerable<int> Rows
        {
            get
            {
                for (int row = Row; row <= Row2; row++)
                    yield return row;
            }
        }

        /// <summary>
        /// Returns if the range is intersecting with another specified range.
        /// </summary>
        /// <param name="range">Range to intersect with.</param>
        /// <returns>True if <paramref name="range"/> intersects with this object.</returns>
        public bool Intersects(GridCellRange range)
        {
            if (range == null)
                return false;
            // Two ranges intersect when they overlap on both axes. On each axis, either the other
            // range starts inside this one, or it starts before and reaches into it. For example,
            // rows 0 to 2 and rows 2 to 4 intersect on row 2.
            return
                (
                (range.Row >= Row && range.Row <= Row2)
                || (range.Row < Row && range.Row2 >= Row)
                )
                &&
                (
                (range.Column >= Column && range.Column <= Column2)
                || (range.Column < Column && range.Column2 >= Column)
                );
        }

        /// <summary>
        /// Returns if the range contains another specified range.
        /// </summary>
        /// <param name="rng">Range to check.</param>
        /// <returns>True if this object contains the <paramref name="rng"/> range.</returns>
        public bool Contains(GridCellRange rng)
        {
            // Checking both corners is enough only when rng is normalized. A null rng throws.
            return Contains(rng.Row, rng.Column) && Contains(rng.Row2, rng.Column2);
        }

        /// <summary>
        /// Returns if the range contains the cell with the specified row and col.
        /// </summary>
        /// <param name="row">The row index of the cell to be checked.</param>
        /// <param name="col">The column index of the cell to be checked.</param>
        /// <returns>True if the indicated cell is contained inside the range.</returns>
        public bool Contains(int row, int col)
        {
            return row >= Row && row <= Row2
                && col >= Column && col <= Column2;
        }

        /// <summary>
        /// Determines if the range contains the indicated row.
        /// </summary>
        /// <param name="row">The row index to be checked.</param>
        /// <returns>True if the indicated row is contained inside the range.</returns>
        public bool ContainsRow(int row)
        {
            return row >= Row && row <= Row2;
        }

        /// <summary>
        /// Determines if the range contains the indicated column.
        /// </summary>
        /// <param name="col">The column index to be checked.</param>
        /// <returns>True if the indicated column is contained inside the range.</returns>
        public bool ContainsColumn(int col)
        {
            return col >= Column && col <= Column2;
        }

        /// <summary>
        /// Returns the string representiation for the range.
        /// </summary>
        /// <returns>A string representing this range.</returns>
        public override string ToString()
        {
            // A single cell prints as (r,c); a larger range prints as (r,c)->(r2,c2).
            if (!IsSingleCell)
                return String.Format("({0},{1})->({2},{3})", Row, Column, Row2, Column2);
            else
                return String.Format("({0},{1})", Row, Column);
        }

        /// <summary>
        /// Determines if another object is equal to this range.
        /// </summary>
        /// <param name="obj">Other object.</param>
        /// <returns>True if the object is equal to this one. Otherwise, returns false.</returns>
        public override bool Equals(object obj)
        {
            GridCellRange other = obj as GridCellRange;

            return (other != null
                && other.Row == this.Row
                && other.Column == this.Column
                && other.Row2 == this.Row2
                && other.Column2 == this.Column2
                );
        }

        /// <summary>
        /// Returns the integer hash code of the object.
        /// </summary>
        /// <returns>An integer hash code.</returns>
        public override int GetHashCode()
        {
            // XOR makes the hash order-insensitive, so a range and its transpose, such as
            // (1,2)-(1,2) and (2,1)-(2,1), collide. That is acceptable because Equals still tells
            // them apart.
            return Row.GetHashCode() ^ Row2.GetHashCode() ^ Column.GetHashCode() ^ Column2.GetHashCode();
        }

        /// <summary>
        /// Determines if two ranges are the same.
        /// </summary>
        /// <param name="r1">First range to compare.</param>
        /// <param name="r2">Second range to compare.</param>
        /// <returns>True if both are equals. Otherwise, false</returns>
        public static bool operator ==(GridCellRange r1, GridCellRange r2)
        {
            // The reference check catches two nulls, and the object casts avoid recursing into
            // this operator.
            if (ReferenceEquals(r1, r2))
                return true;
            if ((object)r1 == null || (object)r2 == null)
                return false;

            return r1.Equals(r2);
        }

        /// <summary>
        /// Determines if two ranges are different.
        /// </summary>
        /// <param name="r1">First range to compare.</param>
        /// <param name="r2">Second range to compare.</param>
        /// <returns>True if both are not equals. Otherwise, false</returns>
        public static bool operator !=(GridCellRange r1, GridCellRange r2)
        {
            return !(r1 == r2);
        }
    }
}
