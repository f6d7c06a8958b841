using System.Collections.Generic;

namespace C1.Android.Grid
{
    /// <summary>
    /// Represents a range of cells specified by the first row/column and the last row/column.
    /// </summary>
    public class GridCellRange
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridCellRange"/> class for a single cell specified by row and column indexes.
        /// </summary>
        /// <param name="row">The zero-based index of the row for the single cell.</param>
        /// <param name="col">The zero-based index of the column for the single cell.</param>
        public GridCellRange(int row, int col)
        {
            // A single-cell range has both corners on the same cell.
            Column = col;
            Row = row;
            Column2 = col;
            Row2 = row;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridCellRange"/> class for a range of cells specified by starting row/column and ending row/column.
        /// </summary>
        /// <param name="row1">The zero-based index of the starting row for the multiple cell selection.</param>
        /// <param name="col1">The zero-based index of the starting column for the multiple cell selection.</param>
        /// <param name="row2">The zero-based index of the ending row for the multiple cell selection.</param>
        /// <param name="col2">The zero-based index of the ending column for the multiple cell selection.</param>
        public GridCellRange(int row1, int col1, int row2, int col2)
        {
            // The corners are normalized, so (5,3,2,1) becomes rows 2 to 5 and columns 1 to 3, and
            // Row is never above Row2 after this constructor.
            Column = System.Math.Min(col1, col2);
            Row = System.Math.Min(row1, row2);
            Column2 = System.Math.Max(col1, col2);
            Row2 = System.Math.Max(row1, row2);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridCellRange"/> class for a range of cells specified by another <see cref="GridCellRange"/> as a range parameter.
        /// </summary>
        /// <param name="range">An existing instance of <see cref="GridCellRange"/> to initialize the new instance.</param>
        public GridCellRange(GridCellRange range)
        {
            Column = range.Column;
            Column2 = range.Column2;
            Row = range.Row;
            Row2 = range.Row2;
        }

        /// <summary>
        /// Gets or sets the left column of the cell range.
        /// </summary>
        public int Column { get; set; }

        /// <summary>
        /// Gets or sets the top row of the cell range.
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// Gets or sets the right column of the cell range.
        /// </summary>
        public int Column2 { get; set; }

        /// <summary>
        /// Gets or sets the bottom row of the cell range.
        /// </summary>
        public int Row2 { get; set; }

        /// <summary>
        /// Gets a value indicating whether the range contains a single cell.
        /// </summary>
        /// <value>
        /// <see langword="True"/> if the range represents a single cell, <see langword="False"/> if the range represents more than one cell.
        /// </value>
        public bool IsSingleCell
        {
            get { return Row == Row2 && Column == Column2; }
        }

        /// <summary>
        /// Gets cells contained in this range.
        /// </summary>
        public IEnumerable<GridCellRange> Cells
        {
            // Cells are produced lazily, row by row and left to right, as new single-cell ranges.
            get
            {
                foreach (var row in Rows)
                {
                    foreach (var col in Columns)
                        yield return new GridCellRange(row, col);
                }
            }
        }

        internal IEnumerable<int> Columns
        {
            get
            {
                // Bounds are inclusive; a range whose setters left Column2 below Column yields
                // nothing.
                for (var i = Column; i <= Column2; i++)
                {
                    yield return i;
                }
            }
        }

        internal IEnumerable<int> Rows
        {
            get
            {
                for (var i = Row; i <= Row2; i++)
                {
                    yield return i;
                }
            }
        }

        /// <summary>
        /// Determines whether this range intersects the specified <see cref="GridCellRange"/>.
        /// </summary>
        /// <param name="range">The <see cref="GridCellRange"/> with which to intersect.</param>
        public bool Intersects(GridCellRange range)
        {
            if (range == null)
                return false;
            // Each axis overlaps if the other range starts inside this one, or starts before it
            // and ends at or after its start.
            if (((range.Row >= Row) && (range.Row <= Row2) || ((range.Row < Row) && (range.Row2 >= Row))) &&
               (((range.Column >= Column) && (range.Column <= Column2)) || ((range.Column < Column) && (range.Column2 >= Column))))
                return true;
            return false;
        }

        /// <summary>
        /// Determines whether this range contains the specified <see cref="GridCellRange"/>.
        /// </summary>
        /// <param name="rng">The <see cref="GridCellRange"/> to contain.</param>
        public bool Contains(GridCellRange rng)
        {
            // Checking the two corners is enough only while each range is normalized with its
            // first row and column not after its last.
            return Contains(rng.Row, rng.Column) && Contains(rng.Row2, rng.Column2);
        }

        /// <summary>
        /// Determines whether this range contains the specified cell.
        /// </summary>
        /// <param name="row">The zero-based index of the row for the cell to check.</param>
        /// <param name="col">The zero-based index of the column for the cell to check.</param>
        public bool Contains(int row, int col)
        {
            return row >= Row && row <= Row2 && col >= Column && col <= Column2;
        }

        /// <summary>
        /// Determines whether this range contains the specified row.
        /// </summary>
        /// <param name="row">The zero-based index of the row for the cell to check.</param>
        public bool ContainsRow(int row)
        {
            return row >= Row && row <= Row2;
        }

        /// <summary>
        /// Determines whether this range contains the specified column.
        /// </summary>
        /// <param name="col">The zero-based index of the column for the cell to check.</param>
        public bool ContainsColumn(int col)
        {
            return col >= Column && col <= Column2;
        }

        /// <summary>
        /// Returns the string representation of the cell range.
        /// </summary>
        /// <returns>
        /// A string representing the range in R1C1 format.
        /// </returns>
        public override string ToString()
        {
            return !IsSingleCell ? $"({Row},{Column})->({Row2},{Column2})" : $"({Row},{Column})";
        }
        /// <summary>
        /// Equality compares the four bounds, so two separately built ranges for the same cells are
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is GridCellRange other)
            {
                return other.Row == Row && other.Column == Column && other.Row2 == Row2 && other.Column2 == Column2;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Because XOR ignores order, ranges with swapped values share a hash, such as
            // (1,2)-(1,2) and (2,1)-(2,1); equality still tells them apart.
            return Row.GetHashCode() ^ Row2.GetHashCode() ^ Column.GetHashCode() ^ Column2.GetHashCode();
        }

        public static bool operator ==(GridCellRange r1, GridCellRange r2)
        {
            // The reference check first lets two null ranges compare equal without calling Equals
            // on null.
            if (ReferenceEquals(r1, r2))
            {
                return true;
            }

            if (ReferenceEquals(r1, null) || ReferenceEquals(r2, null))
            {
                return false;
            }

            return r1.Equals(r2);
        }

        public static bool operator !=(GridCellRange r1, GridCellRange r2)
        {
            return !(r1 == r2);
        }
    }
}
