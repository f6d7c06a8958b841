using System;
using System.Collections.Generic;
#if WINDOWS_UWP
namespace C1.UWP.Grid
#else
namespace C1.WPF.Grid
#endif
{
    /// <summary>
    /// Defines a rectangular range of cells within a grid.
    /// </summary>
    /// <remarks>
    /// <para>The row index can vary from <c>-1</c> to <c>Rows.Count</c>. The lowest
    /// value (<c>-1</c>) corresponds to the column header cell, all others correspond
    /// to corresponding row, where they index of the zero row is zero etc.</para>
    /// <para>The column index can vary from <c>-1</c> to <c>Columns.Count</c>. The
    /// lowest value (<c>-1</c>) corresponds to the row header cell, all others
    /// correspond to corresponding column, where they index of the zero column is zero
    /// etc.</para>
    /// <para>So the cell at <c>(row, column)</c> has <c>row</c> number ranging from <c>-1</c>
    /// to <c>Rows.Count-1</c> and column number ranging from <c>-1</c>to <c>Columns.Count-1</c>.
    /// </para>
    /// </remarks>
    public class GridCellRange
    {
        #region Constructors
        /// <summary>
        /// Creates a new <see cref="GridCellRange"/> instance that represents a single
        /// cell.
        /// </summary>
        /// <param name="row">Row index of this cell.</param>
        /// <param name="col">Column index of this cell.</param>
		public GridCellRange(int row, int col)
        {
            // A single cell has the same start and end, so Column equals Column2 and Row equals
            // Row2.
            this.Column = col;
            this.Row = row;
            this.Column2 = col;
            this.Row2 = row;
        }
        
        /// <summary>
        /// Creates a new <see cref="GridCellRange"/> instance that represents
        /// rectangular region of cells.
        /// </summary>
        /// <param name="row1">Row index of the first cell.</param>
        /// <param name="col1">Column index of the first cell.</param>
        /// <param name="row2">Row index of the second cell.</param>
        /// <param name="col2">Column index of the second cell.</param>
        public GridCellRange(int row1, int col1, int row2, int col2)
        {
            // Corners are put in order, so new GridCellRange(5, 3, 1, 0) gives rows 1 to 5 and
            // columns 0 to 3. The public setters can still break this order later.
            this.Column = Math.Min(col1, col2);
            this.Row = Math.Min(row1, row2);
            this.Column2 = Math.Max(col1, col2);
            this.Row2 = Math.Max(row1, row2);
        }
        
        /// <summary>
        /// Creates a new <see cref="GridCellRange"/> instance that copies the specified range.
        /// </summary>
        public GridCellRange(GridCellRange range)
        {
            // A copy of the four values, so later changes to either range do not affect the other.
            this.Column = range.Column;
            this.Column2 = range.Column2;
            this.Row = range.Row;
            this.Row2 = range.Row2;
        }

        #endregion Constructors


        #region Public Properties

		/// <summary>
		/// Gets the column index of the left-most column in the cell range.
		/// </summary>
		public int Column { get; set; }

        /// <summary>
        /// Gets the row index of the topmost row in the cell range.
        /// </summary>
        public int Row { get; set; }

		/// <summary>
		/// Gets the column index of the right-most column in the cell range.
		/// </summary>
        public int Column2 { get; set; }

        /// <summary>
        /// Gets the row index of the bottom-most row in the cell range.
        /// </summary>
        public int Row2 { get; set; }

        /// <summary>
        /// Gets the value indicating if this range represents a single cell.
        /// </summary>
        public bool IsSingleCell { get { return Row == Row2 && Column == Column2; } }

        /// <summary>
        /// Gets the sequence of all cell ranges in this range. For a single-cell range
        /// (<c>IsSingleCell</c> is <c>true</c>) the resulting sequence will contain only
        /// one element which is equal to the <see cref="GridCellRange"/> itself. For other ranges
        /// the sequence will contain single-cell ranges corresponding to all cells within
        /// this range.
        /// </summary>
        public IEnumerable<GridCellRange> Cells
        {
            // Cells are produced lazily in row-major order, each as a new single-cell range; a 2x3
            // range gives 6 cells.
            get
            {
                // If Row is greater than Row2 or Column is greater than Column2, the sequence is
                // empty.
                for (var r = Row; r <= Row2; r++) {
                    for (var c = Column; c <= Column2; c++) {
                        yield return new GridCellRange(r, c);
                    }
                }
            }
        }
        #endregion Public Properties


        #region Public Methods

        /// <summary>
        /// Returns value indicating if this range intersects the specified cell range.
        /// </summary>
        public bool Intersects(GridCellRange range)
        {
            // A null range never intersects.
            if (range == null) return false;

            // On each axis the ranges overlap if the other range starts inside this one, or starts
            // before it and reaches into it. Both axes must overlap.
            return (range.Row >= this.Row && range.Row <= this.Row2 || range.Row < this.Row && range.Row2 >= this.Row)
                && (range.Column >= this.Column && range.Column <= this.Column2 || range.Column < this.Column && range.Column2 >= this.Column);
        }

		/// <summary>
		/// Returns a value indicating if this range contains the specified range.
		/// </summary>
		public bool Contains(GridCellRange rng)
		{
			// Checking the two corners is enough only while Row is no greater than Row2 and Column
			// no greater than Column2.
			return Contains(rng.Row, rng.Column)
				&& Contains(rng.Row2, rng.Column2);
		}


        /// <summary>
        /// Returns a value indicating if this range contains the specified cell.
        /// </summary>
        public bool Contains(int row, int col)
        {
            // Both bounds are inclusive.
            return row >= Row && row <= Row2 && col >= Column && col <= Column2;
        }

        /// <summary>
        /// Returns a value indicating if this range contains cell with the specified row.
        /// </summary>
		public bool ContainsRow(int row)
		{
			// Both bounds are inclusive; columns are not checked.
			return row >= Row && row <= Row2;
		}


        /// <summary>
        /// Returns a value indicating if this range contains cell with the specified column.
        /// </summary>
		public bool ContainsColumn(int col)
		{
			// Both bounds are inclusive; rows are not checked.
			return col >= Column && col <= Column2;
		}

        /// <summary>
        /// Returns a string representation of this instance.
        /// </summary>
        public override string ToString()
        {
            // A single cell prints as "(r,c)"; a larger range prints as "(r,c)->(r2,c2)".
            if (IsSingleCell) {
                return string.Format("({0},{1})", Row, Column);
            }
            else {
                return string.Format("({0},{1})->({2},{3})", Row, Column, Row2, Column2);
            }
        }

        /// <summary>
        /// Two ranges are equal when all four bounds match; a null argument or another type is
        /// never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var rng = obj as GridCellRange;
            return rng != null && rng.Row == Row && rng.Column == Column && rng.Row2 == Row2 && rng.Column2 == Column2;
        }

        /// <summary>
        /// The four bounds are XORed together, so ranges that are equal always give the same hash.
        /// Different ranges can collide, for example when rows and columns swap.
        /// </summary>
        public override int GetHashCode()
        {
            return Row.GetHashCode() ^ Row2.GetHashCode() ^ Column.GetHashCode() ^ Column2.GetHashCode();
        }

        /// <summary>
        /// Comparing references first makes two nulls equal, and one null not equal to anything,
        /// before Equals is called.
        /// </summary>
        public static bool operator ==(GridCellRange r1, GridCellRange r2)
        {
            if ((object)r1 == (object)r2) return true;
            if ((object)r1 == null || (object)r2 == null) return false;
            return r1.Equals(r2);
        }

        /// <summary>
        /// Defined as the negation of == so the two always agree.
        /// </summary>
        public static bool operator !=(GridCellRange r1, GridCellRange r2)
        {
            return !(r1 == r2);
        }
        #endregion Public Methods
    }
}
