using System;
using System.Globalization;

namespace C1.Scaffolder.Models.Grid
{
    /// <summary>
    /// Represents a range of cells or column headers in a <see cref="FlexGrid"/> control.
    /// </summary>
    public sealed class CellRange
    {
        /// <summary>
        /// Gets or sets the row index of this range.
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// Gets or sets the column index of this range.
        /// </summary>
        public int Col { get; set; }

        /// <summary>
        /// Gets or sets the bottom row index of this range.
        /// </summary>
        public int Row2 { get; set; }

        /// <summary>
        /// Gets or sets the right column index of this range.
        /// </summary>
        public int Col2 { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellRange"/> class.
        /// </summary>
        /// <param name="r">Index of the top row.</param>
        /// <param name="c">Index of the left-most column.</param>
        /// <param name="r2">Index of the bottom row.</param>
        /// <param name="c2">Index of the right-most column</param>
        public CellRange(int r, int c, int r2, int c2)
        {
            // No ordering is enforced, so Row2 may be set lower than Row.
            Row = r;
            Col = c;
            Row2 = r2;
            Col2 = c2;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellRange"/> class.
        /// </summary>
        /// <param name="r">Index of the top row.</param>
        /// <param name="c">Index of the left-most column.</param>
        public CellRange(int r, int c) : this(r, c, r, c)
        {
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Braces are doubled so they print as literal braces, for example
            // "{Row=1,Col=2,Row2=1,Col2=2}".
            return string.Format(CultureInfo.CurrentCulture, "{{Row={0},Col={1},Row2={2},Col2={3}}}", Row, Col, Row2, Col2);
        }
    }
}
