using System;

namespace C1.ZenraFen
{
    /// <summary>
    /// Rectangular block of cells with inclusive corners (_row0,_col0) to (_row1,_col1); after
    /// Normalize the first corner is never past the last.
    /// </summary>
    internal class CellRange
    {
        #region ** Fields

        private int _row0 = 0;
        private int _col0 = 0;
        private int _row1 = 0;
        private int _col1 = 0;
        #endregion

        #region ** Constructors

        /// <summary>
        /// Creates a new range using (0,0) coordinates for upper-left corner and (-1,-1) coordinates for bottom-right corner.
        /// Such a range does not contain any cell and is useful for initialization.
        /// </summary>
        public CellRange()
        {
            this._row0 = 0;
            this._row1 = -1;
            this._col0 = 0;
            this._col1 = -1;
        }

        /// <summary>
        /// Creates a new range and initializes it with given coordinates of corners.
        /// </summary>
        /// <param name="rowFrom">Index of upper-left row.</param>
        /// <param name="rowTo">Index of bottom-right corner</param>
        /// <param name="colFrom">Index of upper-left column.</param>
        /// <param name="colTo">Index of bottom-right column.</param>
        public CellRange(int rowFrom, int rowTo, int colFrom, int colTo)
        {
            // Only the last row and column are range-checked here; 65535 and 255 are the highest
            // allowed indices, and negative values are left for Normalize to clamp.
            if (rowTo >= 65536)
            {
                throw new ArgumentException(C1.Util.Localization.Localizer.eok("Maximum number of rows exceeded (65536)."));
            }
            if (colTo >= 256)
            {
                throw new ArgumentException(C1.Util.Localization.Localizer.eok("Maximum number of columns exceeded (256)."));
            }
            this._row0 = rowFrom;
            this._row1 = rowTo;
            this._col0 = colFrom;
            this._col1 = colTo;
            // Normalize runs after every corner change, so callers may pass the corners in either
            // order.
            this.Normalize();
        }
        #endregion //constructors

        #region ** Properties

        public bool IsEmpty
        {
            get
            {
                // Only the parameterless constructor can leave the range empty, with last -1 below
                // first 0; any later Normalize clamps -1 to 0 and turns it into the single cell
                // (0,0).
                return ( RowCount < 1 || ColumnCount < 1 );
            }
        }
        public int FirstRow
        {
            get
            {
                return _row0;
            }
        }
        public int FirstColumn
        {
            get
            {
                return this._col0;
            }
        }
        public int RowCount
        {
            get
            {
                // Inclusive count: rows 2 to 4 give 4 - 2 + 1 = 3.
                return this._row1 - this._row0 + 1;
            }
        }
        public int ColumnCount
        {
            get
            {
                return this._col1 - this._col0 + 1;
            }
        }
        public int LastRow
        {
            get
            {
                return this._row1;
            }
            set
            {
                this._row1 = value;
                // Setting a last row below the first row swaps them, so after the call LastRow may
                // hold the old FirstRow.
                this.Normalize();
            }
        }
        public int LastColumn
        {
            get
            {
                return this._col1;
            }
            set
            {
                this._col1 = value;
                this.Normalize();
            }
        }
        #endregion //properties

        #region ** Methods

        /// <summary>
        /// Determines if the given range contains specified cell.
        /// </summary>
        /// <param name="row">Row coordinate of the cell.</param>
        /// <param name="col">Column coordinate of the cell.</param>
        /// <returns>True if the given cell is inside of cells merged by this range.</returns>
        public bool Contains(int row, int col)
        {
            // Both corners are inclusive, so a cell on the border counts as inside.
            if ((_row0 <= row) && (_row1 >= row) &&
                 (_col0 <= col) && (_col1 >= col))
            { // cells are just in range
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines if the given range overlaps another range.
        /// </summary>
        /// <param name="range">Range to test.</param>
        /// <returns>True if the ranges share at least one cell.</returns>
        public bool Intersects(CellRange range)
        {
            // Two ranges share no rows when one ends before the other starts; sharing rows and
            // also sharing columns means at least one common cell.
            if (_row0 > range.LastRow || this._row1 < range.FirstRow)
            {
                return false;
            }
            if (_col0 > range.LastColumn || this._col1 < range.FirstColumn)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// All fields are ints, so the shallow copy is fully independent of the source.
        /// </summary>
        internal CellRange Clone()
        {
            return (CellRange)this.MemberwiseClone();
        }

        /// <summary>
        /// Negative corners are clamped to 0 before any swap, so (-1,-1) becomes (0,0) rather than
        /// stretching the range to row 0.
        /// </summary>
        internal void Normalize()
        {
            if (_row0 < 0)
            {
                _row0 = 0;
            }
            if (_row1 < 0)
            {
                _row1 = 0;
            }
            if (_col0 < 0)
            {
                _col0 = 0;
            }
            if (_col1 < 0)
            {
                _col1 = 0;
            }
            if (this._row0 > this._row1)
            {
                int tmp = this._row1;
                _row1 = this._row0;
                this._row0 = tmp;
            }
            if (this._col0 > this._col1)
            {
                int tmp = this._col1;
                this._col1 = this._col0;
                this._col0 = tmp;
            }
        }

        #endregion //methods
    }
}
