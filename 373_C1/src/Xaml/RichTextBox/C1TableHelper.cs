/*
 * Builds a doubled-coordinate grid for a table, used to look up its cells, collapsed borders and
 * page breaks. Cells sit at odd grid indices and the borders between neighbouring cells sit at the
 * even indices in between. The constructor walks row groups, rows and cells in order. It places
 * each cell around spans from earlier rows, then lets every cell, row, row group and finally the
 * table offer a BorderSide for each edge, keeping the one that compares highest. GetCellSpacing
 * and GetBorder later read that grid by logical row and column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;
using Windows.Foundation;
using Windows.UI.Xaml;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// A helper class for working with <see cref="C1Table"/> blocks.
    /// </summary>
    public class C1TableHelper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1TableHelper"/> class.
        /// </summary>
        /// <param name="el">
        /// The <see cref="C1Table"/> element represented by this helper class.
        /// </param>
        public C1TableHelper(C1Table el)
            :this(el, true)
        {
        }

        /// <summary>
        /// Each grid slot holds a C1TableCell at (2r+1, 2c+1), a BorderSide at mixed or even
        /// positions, or null. Rows are ragged lists padded with nulls.
        /// </summary>
        private List<List<object>> _grid = new List<List<object>>();
        /// <summary>
        /// Cells that actually took more than one column; sorted by ColumnSpan at the end of the
        /// constructor.
        /// </summary>
        private List<C1TableCell> _colSpanCells = new List<C1TableCell>();
        /// <summary>
        /// Indexed by logical row; true means a page break falls before that row. The list is only
        /// as long as the last row that was set.
        /// </summary>
        private List<bool> _pageBreak = new List<bool>();
        private bool _collapseBorders;

        /// <summary>
        /// When collapseBorders is false, CollapseBorders returns at once, so neither borders nor
        /// page breaks are recorded.
        /// </summary>
        internal C1TableHelper(C1Table el, bool collapseBorders)
        {
            Table = el;
            _collapseBorders = collapseBorders;
            int row = 0;
            // Loose children outside any row group form a group with a null Key. The same holds
            // for loose cells outside any row, which become one implicit row.
            foreach (var rowGroup in GroupSequences<C1TableRowGroup>(el.Children))
            {
                // Grid positions already taken by row spans from earlier rows are skipped here, so
                // the next cell lands in the first free column.
                int startRow = row;

                foreach (var rowEl in GroupSequences<C1TableRow>(rowGroup.Value))
                {
                    int col = 0;
                    foreach (var child in rowEl.Value)
                    {
                        C1TableCell cell = child as C1TableCell;
                        if (cell != null)
                        {
                            while (this[row, col] != null) col++;

                            int colSpan = cell.ColumnSpan;
                            int rowSpan = cell.RowSpan;

                            int i;
                            // The column extent stops at the first occupied slot, so i can be
                            // smaller than ColumnSpan. For example, ColumnSpan 3 with a
                            // row-spanned cell already at col+1 gives i = 1.
                            for (i = 0; i < colSpan && this[row, col + i] == null; i++)
                            {
                                for (int j = 0; j < rowSpan; j++)
                                    this[row + j, col + i] = cell;
                            }

                            if (i > 1)
                            {
                                _colSpanCells.Add(cell);
                            }

                            // Cells offer their borders before their row, row group and table do.
                            // At equal thickness the cell still wins through the type precedence
                            // in BorderSide.CompareTo.
                            CollapseBorders(row, col, rowSpan, i, child);

                            col += i;
                        }
                    }

                    // The row's borders span columns 0 to col, where col is this row's own filled
                    // width.
                    if (rowEl.Key != null)
                    {
                        CollapseBorders(row, 0, 1, col, rowEl.Key);
                    }

                    row++;
                }

                if (rowGroup.Key != null)
                {
                    int colCount = 0;
                    // The right border of the last cell, at grid column 2c+2, makes the raw row
                    // length 2c+3, so (length-1)/2 = c+1 columns. For example, 3 columns give
                    // length 7 and (7-1)/2 = 3.
                    for (int r = startRow; r < row && 2 * r + 1 < _grid.Count; r++)
                    {
                        colCount = Math.Max((_grid[2 * r + 1].Count - 1) / 2, colCount);
                    }
                    CollapseBorders(startRow, 0, row - startRow, colCount, rowGroup.Key);
                }
            }

            // The trailing bottom border or cell row gives an odd or even length that both halve
            // to the logical count. For example, a last row of 2 gives length 7 or 6, and both
            // halve to 3.
            RowCount = _grid.Count / 2;
            ColumnCount = _grid.Any() ? _grid.Max(r => r.Count) / 2 : 0;

            // The table offers its borders last, over the full table rectangle.
            CollapseBorders(0, 0, RowCount, ColumnCount, el); 

            _colSpanCells = _colSpanCells.OrderBy(c => c.ColumnSpan).ToList();
        }

        internal IEnumerable<C1TableCell> ColSpanCells
        {
            get
            {
                return _colSpanCells;
            }
        }

        /// <summary>
        /// Gets an enumeration of all table cells.
        /// </summary>
        public IEnumerable<C1TableCell> Cells
        {
            // A spanned cell is yielded once for every grid slot it covers, so it can appear more
            // than once.
            get
            {
                foreach (List<object> colList in _grid)
                {
                    foreach (object item in colList)
                    {
                        C1TableCell cell = item as C1TableCell;
                        if (cell != null) yield return cell;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the number of rows, including row spans.
        /// </summary>
        public int RowCount { get; private set; }

        /// <summary>
        /// Gets the number of columns, including column spans.
        /// </summary>
        public int ColumnCount { get; private set; }

        /// <summary>
        /// Gets the <see cref="C1Table"/> element represented by this helper.
        /// </summary>
        public C1Table Table { get; private set; }

        /// <summary>
        /// Gets the <see cref="C1TableCell"/> at a given row and column.
        /// </summary>
        /// <param name="row">
        /// The row number.  This is a logical row number, so it includes any row spans.
        /// </param>
        /// <param name="col">
        /// The column number.  This is a logical column number, so it includes any column spans.
        /// </param>
        /// <returns>
        /// The <see cref="C1TableCell"/> at the given position, or null if there is no cell there.
        /// </returns>
        public C1TableCell this[int row, int col]
        {
            get
            {
                int gridRow, gridCol;
                FixCellCoord(row, col, out gridRow, out gridCol);

                return RawGet(gridRow, gridCol) as C1TableCell;
            }

            private set
            {
                int gridRow, gridCol;
                FixCellCoord(row, col, out gridRow, out gridCol);

                RawSet(gridRow, gridCol, value);
            }
        }

        /// <summary>
        /// Expects a cell at (row, col). It first widens to the cell's full span by walking while
        /// neighbours are the same cell, then takes the largest spacing over every spanned row and
        /// column on each side.
        /// </summary>
        internal Thickness GetCellSpacing(bool collapse, Size spacing, int row, int col)
        {
            C1TableCell cell = this[row, col];

            int startRow = row;
            while (cell == this[startRow - 1, col]) startRow--;

            int endRow = row;
            while (cell == this[endRow + 1, col]) endRow++;

            int startCol = col;
            while (cell == this[row, startCol - 1]) startCol--;

            int endCol = col;
            while (cell == this[row, endCol + 1]) endCol++;

            Func<int, int, int, int, double> getSpacing = (r, c, dr, dc) =>
            {
                // In collapsed mode each side gets half the shared border. Odd halves round up on
                // right and bottom sides or at the first row and column, and down otherwise. For
                // example, thickness 3 gives 1.5, so 2 on one side and 1 on its neighbour.
                if (collapse)
                {
                    double thickness = GetBorder(r, c, r + dr, c + dc).Thickness / 2;
                    if ((dc >= 0 || col <= 0) &&
                        (dr >= 0 || row <= 0 || cell.IsMerged && (!cell.IsMerged || startRow == 0)))
                    {
                        return Math.Ceiling(thickness);
                    }
                    return Math.Floor(thickness);
                }

                // In separate mode the spacing is split with a neighbour cell: floor toward top
                // and left, ceiling toward bottom and right. Width 5 gives 2 and 3. At the outer
                // edge there is no neighbour, so the full spacing applies.
                double halfSpacing = dr != 0 ? spacing.Height : spacing.Width;
                if (this[r + dr, c + dc] != null)
                {
                    halfSpacing = ((dr < 0 || dc < 0) ? Math.Floor(halfSpacing / 2) : Math.Ceiling(halfSpacing / 2));
                }
                return halfSpacing;
            };

            Thickness result = new Thickness();
            for (int r = startRow; r <= endRow; r++)
            {
                result.Left = Math.Max(result.Left, getSpacing(r, startCol, 0, -1));
                result.Right = Math.Max(result.Right, getSpacing(r, endCol, 0, 1));
            }

            for (int c = startCol; c <= endCol; c++)
            {
                result.Top = Math.Max(result.Top, getSpacing(startRow, c, -1, 0));
                result.Bottom = Math.Max(result.Bottom, getSpacing(endRow, c, 1, 0));
            }

            return result;
        }
 
        /// <summary>
        /// Returns null between two slots of the same spanned cell, since no border lies inside a
        /// span.
        /// </summary>
        internal BorderSide GetBorder(int row1, int col1, int row2, int col2)
        {
            C1TableCell cell1 = this[row1, col1];

            if (cell1 != null && cell1 == this[row2, col2])
            {
                return null;
            }

            int gridRow, gridCol;
            FixBorderCoord(row1, col1, row2, col2, out gridRow, out gridCol);

            return RawGet(gridRow, gridCol) as BorderSide;
        }

        private void CollapseBorders(int rowStart, int colStart, int rowSpan, int colSpan, C1TextElement source)
        {
            if (!_collapseBorders)
            {
                return;
            }
            // Left and right edges are offered for every row of the rectangle, then top and bottom
            // edges for every column. A border at row or column 0 lands at grid index 0.
            for (int r = rowStart; r < rowStart + rowSpan; r++)
            {
                CollapseBorder(r, colStart, r, colStart - 1, new BorderSide(source, Dock.Left));
                CollapseBorder(r, colStart + colSpan - 1, r, colStart + colSpan, new BorderSide(source, Dock.Right));
            }

            for (int c = colStart; c < colStart + colSpan; c++)
            {
                CollapseBorder(rowStart, c, rowStart - 1, c, new BorderSide(source, Dock.Top));
                CollapseBorder(rowStart + rowSpan - 1, c, rowStart + rowSpan, c, new BorderSide(source, Dock.Bottom));
            }

            // A break after the source becomes a break before the row just below its rectangle.
            if (source.GetValue<PageBreak>(C1Block.PageBreakAfterProperty) == PageBreak.Always)
            {
                SetPageBreakBefore(rowStart + rowSpan);
            }

            if (source.GetValue<PageBreak>(C1Block.PageBreakBeforeProperty) == PageBreak.Always)
            {
                SetPageBreakBefore(rowStart);
            }
        }

        /// <summary>
        /// The new border replaces the stored one only if it compares strictly greater, so on a
        /// full tie the first one offered stays.
        /// </summary>
        private void CollapseBorder(int row1, int col1, int row2, int col2, BorderSide border)
        {
            int gridRow, gridCol;
            FixBorderCoord(row1, col1, row2, col2, out gridRow, out gridCol);

            BorderSide currentBorder = RawGet(gridRow, gridCol) as BorderSide;
            if (currentBorder == null || border.CompareTo(currentBorder) > 0)
            {
                RawSet(gridRow, gridCol, border);
            }
        }

        private void SetPageBreakBefore(int row)
        {
            while (row >= _pageBreak.Count) _pageBreak.Add(false);
            _pageBreak[row] = true;
        }

        internal bool PageBreaksBefore(int row)
        {
            return row < _pageBreak.Count && _pageBreak[row];
        }

        /// <summary>
        /// Grows the grid with empty rows and null slots as needed, so writes never fail on size.
        /// </summary>
        private void RawSet(int row, int col, object value)
        {
            while (_grid.Count <= row)
                _grid.Add(new List<object>());

            List<object> cols = _grid[row];

            while (cols.Count <= col)
                cols.Add(null);

            cols[col] = value;
        }

        /// <summary>
        /// Out-of-range or negative coordinates read as null, which lets span walks and edge
        /// lookups probe past the table.
        /// </summary>
        private object RawGet(int row, int col)
        {
            if (row >= 0 && row < _grid.Count)
            {
                List<object> cols = _grid[row];

                if (col >= 0 && col < cols.Count)
                {
                    return cols[col];
                }
            }

            return null;
        }

        private static void FixCellCoord(int row, int col, out int outRow, out int outCol)
        {
            outRow = row * 2 + 1;
            outCol = col * 2 + 1;
        }

        private static void FixBorderCoord(int row1, int col1, int row2, int col2, out int outRow, out int outCol)
        {
            // Adjacent cells differ by one in exactly one axis. For example, (r, c) and (r, c-1)
            // give (2r+1, 2c), the slot between them.
            outRow = row1 + row2 + 1;
            outCol = col1 + col2 + 1;
        }

        /// <summary>
        /// Consecutive non-T elements are grouped together, and each T element forms its own group.
        /// A T group yields the element and its children; a loose group yields a null key and the
        /// elements themselves.
        /// </summary>
        private static IEnumerable<KeyValuePair<T, IEnumerable<C1TextElement>>> GroupSequences<T>(IEnumerable<C1TextElement> els)
            where T : C1TextElement
        {
            return from @group in Algorithms.GroupSequences(els, (e1, e2) => !(e1 is T) && !(e2 is T))
                   select (@group.First() is T ? new KeyValuePair<T, IEnumerable<C1TextElement>>(@group.First() as T, @group.First().Children) :
                                                new KeyValuePair<T, IEnumerable<C1TextElement>>(default(T), @group));
        }
    }

    internal class BorderSide : IComparable<BorderSide>
    {
        /// <summary>
        /// A later position in this list means higher precedence at equal thickness. Types not
        /// listed get index -1, the lowest.
        /// </summary>
        private static readonly List<Type> _typePrecedence = new List<Type>
            { typeof(C1Table), typeof(C1TableRowGroup), typeof(C1TableRow), typeof(C1TableCell) };

        public Dictionary<C1RichTextPresenterSource, KeyValuePair<uint, Windows.UI.Xaml.Shapes.Rectangle>> Lines =
            new Dictionary<C1RichTextPresenterSource, KeyValuePair<uint, Windows.UI.Xaml.Shapes.Rectangle>>();

        public BorderSide(C1TextElement source, Dock side)
        {
            Source = source;
            Side = side;

            // Thickness is taken from the source's BorderThickness on the side this border faces.
            switch (Side)
            {
                case Dock.Left:
                    Thickness = Source.BorderThickness.Left;
                    break;
                case Dock.Right:
                    Thickness = Source.BorderThickness.Right;
                    break;
                case Dock.Top:
                    Thickness = Source.BorderThickness.Top;
                    break;
                case Dock.Bottom:
                    Thickness = Source.BorderThickness.Bottom;
                    break;
            }
        }

        public C1TextElement Source { get; private set; }
        public Dock Side { get; private set; }
        public double Thickness { get; private set; }

        /// <summary>
        /// A thicker border wins, then a higher type precedence. Last, the element whose
        /// ContentStart comes earlier wins, because that comparison is negated.
        /// </summary>
        public int CompareTo(BorderSide other)
        {
            int result = Thickness.CompareTo(other.Thickness);
            if (result != 0)
            {
                return result;
            }

            result = _typePrecedence.IndexOf(Source.GetType()).CompareTo(_typePrecedence.IndexOf(other.Source.GetType()));
            if (result != 0)
            {
                return result;
            }

            return -Source.ContentStart.CompareTo(other.Source.ContentStart);
        }
  }
}
