/*
 * Holds a rectangle of cells as inclusive, zero-based row and column bounds, and offers tests for
 * a point, containment and overlap. The constructor with bounds and the RowTo and ColumnTo setters
 * run Adjust, which clamps negative bounds to zero and then swaps reversed pairs, so From never
 * ends above To on those paths. The default constructor and Union set fields without Adjust.
 */
using System;

namespace C1.ZenraFen
{
    #region XLCellRange

    internal class XLCellRange
    {
        int _rowFrom;
        int _colFrom;
        int _rowTo;
        int _colTo;
        
        /// <summary>
        /// To sits one below From, so RowCount and ColumnCount are 0 and IsEmpty is true; calling
        /// Adjust here would clamp -1 to 0 and give a one-cell range instead.
        /// </summary>
        public XLCellRange()	
        {
            _rowFrom = 0;
            _rowTo = -1;
            _colFrom = 0;
            _colTo = -1;
        }

        /// <summary>
        /// Arguments come as the row pair, then the column pair. Example: (5, 2, -3, 4) becomes
        /// rows 2..5 and columns 0..4 after Adjust.
        /// </summary>
        public XLCellRange(int rowFrom, int rowTo, int colFrom, int colTo)
        {
            _rowFrom = rowFrom;
            _rowTo = rowTo;
            _colFrom = colFrom;
            _colTo = colTo;
            
            Adjust();
        }

        #region ** object model

        /// <summary>
        /// After Adjust every count is at least 1, so only ranges built without Adjust, such as the
        /// default one, can be empty.
        /// </summary>
        public bool IsEmpty 
        { 
            get { return ((RowCount < 1) || (ColumnCount < 1)); } 
        }

        public int RowFrom 
        { 
            get { return _rowFrom; } 
        }

        public int ColumnFrom 
        { 
            get { return _colFrom; } 
        }

        /// <summary>
        /// Bounds are inclusive: rows 2..5 give 4.
        /// </summary>
        public int RowCount 
        { 
            get { return _rowTo - _rowFrom + 1; } 
        }

        public int ColumnCount 
        { 
            get { return _colTo - _colFrom + 1; } 
        }

        /// <summary>
        /// A value below RowFrom makes Adjust swap the pair, so the setter can move RowFrom too:
        /// with rows 4..6, setting RowTo to 1 gives rows 1..4.
        /// </summary>
        public int RowTo 
        {
            get { return _rowTo; }
            set
            {
                _rowTo = value;
                Adjust();
            }
        }

        public int ColumnTo
        {
            get { return _colTo; }
            set
            {
                _colTo = value;
                Adjust();
            }
        }

        public bool Contains(int row, int col)
        {
            if ((this._rowFrom <= row) && (this._rowTo >= row) && (this._colFrom <= col) && (this._colTo >= col))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when cr lies wholly inside this range, edges included, so a range contains itself.
        /// </summary>
        public bool Contains(XLCellRange cr)
        {
            if ((this._rowFrom <= cr.RowFrom) && (this._rowTo >= cr.RowTo) && (this._colFrom <= cr.ColumnFrom) && (this._colTo >= cr.ColumnTo))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Ranges overlap unless one lies wholly above, below, left or right of the other; bounds
        /// are inclusive, so rows 0..2 and rows 2..4 intersect.
        /// </summary>
        public bool Intersects(XLCellRange cr)
        {
            if (
                (this._rowFrom > cr.RowTo) ||
                (this._rowTo < cr.RowFrom))
            {
                return false;
            }

            if (
                (this._colFrom > cr.ColumnTo) ||
                (this._colTo < cr.ColumnFrom))
            {
                return false;
            }

            return true;
        }

        #endregion

        #region ** cloneable

        internal XLCellRange Clone()
        {
            // Every field is an int, so the memberwise copy shares nothing with the source.
            return (XLCellRange)this.MemberwiseClone();
        }

        #endregion

        #region ** internal

        /// <summary>
        /// Grows this range to the smallest rectangle covering both, without Adjust. Example: rows
        /// 1..2 with rows 5..6 gives rows 1..6, taking in rows 3..4 that neither covered.
        /// </summary>
        internal void Union(XLCellRange cr)
        {
            _rowFrom = Math.Min(_rowFrom, cr.RowFrom);
            _rowTo = Math.Max(_rowTo, cr.RowTo);
            _colFrom = Math.Min(_colFrom, cr.ColumnFrom);
            _colTo = Math.Max(_colTo, cr.ColumnTo);
        }

        /// <summary>
        /// Clamping runs before the swap, so a pair of -2 and -5 ends as 0 and 0.
        /// </summary>
        internal void Adjust()
        {
            if (_rowFrom < 0)
            {
                _rowFrom = 0;
            }

            if (_rowTo < 0)
            {
                _rowTo = 0;
            }

            if (_colFrom < 0)
            {
                _colFrom = 0;
            }

            if (_colTo < 0)
            {
                _colTo = 0;
            }


            if (_rowFrom > _rowTo)
            {
                int x = _rowTo;
                _rowTo = _rowFrom;
                _rowFrom = x;
            }

            if (_colFrom > _colTo)
            {
                int x = _colTo;
                _colTo = _colFrom;
                _colFrom = x;
            }
        }

        #endregion
    }

    #endregion
}
