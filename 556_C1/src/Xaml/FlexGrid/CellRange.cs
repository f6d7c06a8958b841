// Written from its callers (the grid, its panels, selection, merging, tallies and the cell dictionary): no part
// holds C1.Xaml.FlexGrid's CellRange.
using System;
using System.Collections.Generic;
using Windows.UI.Xaml;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// A range of cells given by the indices of its first and last rows and columns. Row and Column are the anchor
    /// (the cursor when the range is a selection), Row2 and Column2 the other end; they may lie either side of the
    /// anchor. An index of -1 means no row or column.
    /// </summary>
    public struct CellRange
    {
        int _row, _col, _row2, _col2;

        /// <summary>
        /// The range that holds no cell.
        /// </summary>
        public static readonly CellRange Empty = new CellRange(-1, -1, -1, -1);

        /// <summary>
        /// Creates a range of a single cell.
        /// </summary>
        public CellRange(int row, int column) : this(row, column, row, column)
        {
        }

        /// <summary>
        /// Creates a range from its anchor cell to another cell.
        /// </summary>
        public CellRange(int row, int column, int row2, int column2)
        {
            _row = row;
            _col = column;
            _row2 = row2;
            _col2 = column2;
        }

        /// <summary>
        /// Creates the range a grid panel placed a cell element at (its row, column and span attached values).
        /// </summary>
        public CellRange(FrameworkElement cell)
        {
            _row = (int)cell.GetValue(Windows.UI.Xaml.Controls.Grid.RowProperty);
            _col = (int)cell.GetValue(Windows.UI.Xaml.Controls.Grid.ColumnProperty);
            _row2 = _row + (int)cell.GetValue(Windows.UI.Xaml.Controls.Grid.RowSpanProperty) - 1;
            _col2 = _col + (int)cell.GetValue(Windows.UI.Xaml.Controls.Grid.ColumnSpanProperty) - 1;
        }

        /// <summary>Gets or sets the anchor row.</summary>
        public int Row { get { return _row; } set { _row = value; } }
        /// <summary>Gets or sets the anchor column.</summary>
        public int Column { get { return _col; } set { _col = value; } }
        /// <summary>Gets or sets the row at the other end of the range.</summary>
        public int Row2 { get { return _row2; } set { _row2 = value; } }
        /// <summary>Gets or sets the column at the other end of the range.</summary>
        public int Column2 { get { return _col2; } set { _col2 = value; } }

        /// <summary>Gets the index of the top row.</summary>
        public int TopRow { get { return Math.Min(_row, _row2); } }
        /// <summary>Gets the index of the bottom row.</summary>
        public int BottomRow { get { return Math.Max(_row, _row2); } }
        /// <summary>Gets the index of the left column.</summary>
        public int LeftColumn { get { return Math.Min(_col, _col2); } }
        /// <summary>Gets the index of the right column.</summary>
        public int RightColumn { get { return Math.Max(_col, _col2); } }

        /// <summary>Gets the number of rows, negative when Row2 lies above Row.</summary>
        public int RowSpan { get { return _row2 - _row + (_row2 >= _row ? 1 : -1); } }
        /// <summary>Gets the number of columns, negative when Column2 lies left of Column.</summary>
        public int ColumnSpan { get { return _col2 - _col + (_col2 >= _col ? 1 : -1); } }

        /// <summary>Gets whether the range holds cells (no index is negative).</summary>
        public bool IsValid { get { return _row > -1 && _col > -1 && _row2 > -1 && _col2 > -1; } }

        /// <summary>Gets whether the range holds exactly one cell.</summary>
        public bool IsSingleCell { get { return _row == _row2 && _col == _col2; } }

        /// <summary>
        /// Enumerates the single cells of the range, row by row.
        /// </summary>
        public IEnumerable<CellRange> Cells
        {
            get
            {
                if (!IsValid)
                {
                    yield break;
                }
                int top = TopRow, bottom = BottomRow, left = LeftColumn, right = RightColumn;
                for (int r = top; r <= bottom; r++)
                {
                    for (int c = left; c <= right; c++)
                    {
                        yield return new CellRange(r, c);
                    }
                }
            }
        }

        /// <summary>Makes the range a single cell.</summary>
        public void SetRange(int row, int column)
        {
            SetRange(row, column, row, column);
        }

        /// <summary>Sets all four indices.</summary>
        public void SetRange(int row, int column, int row2, int column2)
        {
            _row = row;
            _col = column;
            _row2 = row2;
            _col2 = column2;
        }

        /// <summary>Gets whether the range holds a cell.</summary>
        public bool Contains(int row, int column)
        {
            return ContainsRow(row) && ContainsColumn(column);
        }

        /// <summary>Gets whether the range holds every cell of another range.</summary>
        public bool Contains(CellRange rng)
        {
            return rng.IsValid
                && ContainsRow(rng.TopRow) && ContainsRow(rng.BottomRow)
                && ContainsColumn(rng.LeftColumn) && ContainsColumn(rng.RightColumn);
        }

        /// <summary>Gets whether the range spans a row.</summary>
        public bool ContainsRow(int row)
        {
            return row > -1 && row >= TopRow && row <= BottomRow;
        }

        /// <summary>Gets whether the range spans a column.</summary>
        public bool ContainsColumn(int column)
        {
            return column > -1 && column >= LeftColumn && column <= RightColumn;
        }

        /// <summary>Gets whether two ranges share a cell.</summary>
        public bool Intersects(CellRange rng)
        {
            return IsValid && rng.IsValid
                && rng.TopRow <= BottomRow && rng.BottomRow >= TopRow
                && rng.LeftColumn <= RightColumn && rng.RightColumn >= LeftColumn;
        }

        /// <summary>Gets the cells two ranges share, or <see cref="Empty"/>.</summary>
        public CellRange Intersection(CellRange rng)
        {
            if (!Intersects(rng))
            {
                return Empty;
            }
            return new CellRange(
                Math.Max(TopRow, rng.TopRow), Math.Max(LeftColumn, rng.LeftColumn),
                Math.Min(BottomRow, rng.BottomRow), Math.Min(RightColumn, rng.RightColumn));
        }

        /// <summary>Gets the smallest range that holds both ranges (an invalid range adds nothing).</summary>
        public CellRange Union(CellRange rng)
        {
            if (!rng.IsValid)
            {
                return this;
            }
            if (!IsValid)
            {
                return rng;
            }
            return new CellRange(
                Math.Min(TopRow, rng.TopRow), Math.Min(LeftColumn, rng.LeftColumn),
                Math.Max(BottomRow, rng.BottomRow), Math.Max(RightColumn, rng.RightColumn));
        }

        /// <summary>Gets the same cells with Row and Column at the top left.</summary>
        public CellRange Normalize()
        {
            return new CellRange(TopRow, LeftColumn, BottomRow, RightColumn);
        }

        /// <summary>Compares the four indices.</summary>
        public override bool Equals(object obj)
        {
            return obj is CellRange && this == (CellRange)obj;
        }

        /// <summary>Hashes the four indices.</summary>
        public override int GetHashCode()
        {
            return _row ^ (_col << 8) ^ (_row2 << 16) ^ (_col2 << 24);
        }

        /// <summary>Compares the four indices.</summary>
        public static bool operator ==(CellRange r1, CellRange r2)
        {
            return r1._row == r2._row && r1._col == r2._col && r1._row2 == r2._row2 && r1._col2 == r2._col2;
        }

        /// <summary>Compares the four indices.</summary>
        public static bool operator !=(CellRange r1, CellRange r2)
        {
            return !(r1 == r2);
        }

        /// <summary>Shows the range as "(row, column)-(row2, column2)".</summary>
        public override string ToString()
        {
            return string.Format("({0}, {1})-({2}, {3})", _row, _col, _row2, _col2);
        }
    }
}
