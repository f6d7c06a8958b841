/*
 * Lays a table's cells and borders out on one doubled grid. A cell at (row, col) is stored at
 * (2·row+1, 2·col+1), and the border between two neighbouring cells is stored in the slot between
 * them, so odd/odd slots hold cells and mixed-parity slots hold BorderSide objects. The
 * constructor walks row groups, rows and cells and fills every slot a spanning cell covers. For
 * each cell, row, row group and finally the table it offers four edges to CollapseBorders, and
 * BorderSide.CompareTo decides which edge each slot keeps. Layout code then reads cells through
 * the indexer, edge widths through GetCellSpacing and GetBorder, and forced breaks through
 * PageBreaksBefore; after construction the grid is only read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Shapes;
using C1.Xaml.RichTextBox.Documents;
using C1.Xaml.RichTextBox;
using Windows.Foundation;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Provides helper functions to layout table grid 
    /// </summary>
    public class C1TableHelper
    {
        /// <summary>
        /// When false, CollapseBorders returns at once, so the grid holds only cells and no page
        /// breaks are recorded either.
        /// </summary>
        private bool _collapseBorders;
        /// <summary>
        /// Doubled grid whose rows are lists of uneven length, grown on demand by RawSet; any slot
        /// outside them reads as null.
        /// </summary>
        private List<List<object>> _grid = new List<List<object>>();
        /// <summary>
        /// Cells whose placed span covers more than one column, re-sorted by declared ColumnSpan at
        /// the end of the constructor.
        /// </summary>
        private List<C1TableCell> _colSpanCells = new List<C1TableCell>();
        /// <summary>
        /// Indexed by table row; true forces a page break before that row, and rows past the end
        /// count as false.
        /// </summary>
        private List<bool> _pageBreak = new List<bool>();

        public C1TableHelper(C1Table el)
            : this(el, true)
        {
        }

        internal C1TableHelper(C1Table el, bool collapseBorders)
        {
            this.Table = el;
            this._collapseBorders = collapseBorders;

            // Table rows are numbered across all groups, so a group's first row continues from
            // where the previous group ended.
            var row = 0;
            foreach (var rgroup in GroupSequences<C1TableRowGroup>(el.Children))
            {
                var rgrow = row;
                foreach (var r in GroupSequences<C1TableRow>(rgroup.Value))
                {
                    var col = 0;
                    foreach (var el2 in r.Value)
                    {
                        if (el2 is C1TableCell)
                        {
                            var c = (C1TableCell)el2;
                            // Skips slots already claimed by a row-spanning cell from an earlier
                            // row.
                            while (this[row, col] != null)
                                col++;

                            var colSpan = c.ColumnSpan;
                            var rowSpan = c.RowSpan;
                            int i;
                            // A column span stops at the first occupied slot, so i ends as the
                            // width actually placed; e.g. ColumnSpan 3 at col 1 with col 2 already
                            // taken places one column, i = 1.
                            for (i = 0; i < colSpan; i++)
                            {
                                if (this[row, col + i] != null)
                                    break;
                                for (var j = 0; j < rowSpan; j++)
                                    this[row + j, col + i] = c;
                            }

                            if (i > 1)
                                this._colSpanCells.Add(c);

                            // Borders use the placed width i, not the declared ColumnSpan.
                            this.CollapseBorders(row, col, rowSpan, i, el2);

                            col += i;
                        }
                    }

                    // A row's borders run from column 0 to just past its last placed cell;
                    // elements outside any row (null key) add no borders.
                    if (r.Key != null)
                        this.CollapseBorders(row, 0, 1, col, r.Key);

                    row++;
                }

                if (rgroup.Key != null)
                {
                    var rgcol = 0;
                    // A group's width is its widest grid row: a cell row ending with the right
                    // border at index 2C has 2C+1 slots, and (2C)/2 = C; the bound check skips
                    // rows that never got a grid list.
                    for (var r = rgrow; r < row && 2 * r + 1 < this._grid.Count; r++)
                        rgcol = Math.Max((this._grid[2 * r + 1].Count - 1) / 2, rgcol);

                    this.CollapseBorders(rgrow, 0, row - rgrow, rgcol, rgroup.Key);
                }
            }

            // With borders the last list is the bottom border at index 2R, so 2R+1 lists halve to
            // R; without borders the last cell row 2R−1 gives 2R lists, also R.
            this.RowCount = this._grid.Count / 2;
            this.ColumnCount = this._grid.Any() ? this._grid.Max(r => r.Count) / 2 : 0;

            // The table competes last for its outer edges and, ranking lowest by type, wins a slot
            // only with a strictly thicker border.
            this.CollapseBorders(0, 0, this.RowCount, this.ColumnCount, el);

            // OrderBy is stable, so cells with equal ColumnSpan keep their placement order.
            this._colSpanCells = this._colSpanCells.OrderBy(c => c.ColumnSpan).ToList();
        }

        internal IEnumerable<C1TableCell> ColSpanCells
        {
            get
            {
                return this._colSpanCells;
            }
        }

        public IEnumerable<C1TableCell> Cells
        {
            get
            {
                // A cell is yielded once for every slot it covers, so a 2×2 cell appears four
                // times; border slots hold BorderSide and are filtered out by the type test.
                foreach (var r in this._grid)
                    foreach (var el in r)
                        if (el is C1TableCell)
                            yield return (C1TableCell)el;
            }
        }

        public int RowCount { get; private set; }

        public int ColumnCount { get; private set; }

        public C1Table Table { get; private set; }

        /// <summary>
        /// Negative or out-of-range coordinates read as null, which lets the span walks in
        /// GetCellSpacing stop at the table edge.
        /// </summary>
        public C1TableCell this[int row, int col]
        {
            get
            {
                int rowNum, colNum;
                FixCellCoord(row, col, out rowNum, out colNum);
                return RawGet(rowNum, colNum) as C1TableCell;
            }
            private set
            {
                int rowNum, colNum;
                FixCellCoord(row, col, out rowNum, out colNum);
                RawSet(rowNum, colNum, value);
            }
        }

        /// <summary>
        /// Returns the space to reserve on each side of the cell: the walks below find the full
        /// rowStart..rowEnd × colStart..colEnd extent of its span, then each side takes the largest
        /// offset along that edge.
        /// </summary>
        internal Thickness GetCellSpacing(bool collapse, Size spacing, int row, int col)
        {
            var cell = this[row, col];

            var rowStart = row;
            var rowEnd = row;
            var colStart = col;
            var colEnd = col;

            while (cell == this[rowStart - 1, col]) rowStart--;
            while (cell == this[rowEnd + 1, col]) rowEnd++;
            while (cell == this[row, colStart - 1]) colStart--;
            while (cell == this[row, colEnd + 1]) colEnd++;

            // With collapse, each side takes half the winning border, floored on the left/top and
            // rounded up on the right/bottom so neighbours split it exactly; thickness 3 gives 2
            // to the left cell and 1 to the right one. In column 0 or row 0, or for an IsMerged
            // cell whose span starts on row 0, the left/top side takes the rounded-up half.
            Func<int, int, int, int, double> offset = (r, c, dr, dc) =>
                {
                    if (collapse)
                    {
                        var t = this.GetBorder(r, c, r + dr, c + dc).Thickness;
                        var v = t / 2;
                        if ((dc < 0 && col > 0) || (dr < 0 && (!cell.IsMerged || (cell.IsMerged && rowStart != 0)) && row > 0))
                            return Math.Floor(v);
                        return Math.Ceiling(v);
                    }
                    else
                    {
                        // Without collapse the spacing is split the same way between neighbours (5
                        // gives 2 before, 3 after), while a side facing no cell keeps the full
                        // spacing.
                        var v = dr != 0 ? spacing.Height : spacing.Width;
                        if (this[r + dr, c + dc] != null)
                            v = (dr < 0 || dc < 0) ? Math.Floor(v / 2) : Math.Ceiling(v / 2);
                        return v;
                    }
                };
            var thickness = new Thickness();
            for (var r = rowStart; r <= rowEnd; r++)
            {
                thickness.Left = Math.Max(thickness.Left, offset(r, colStart, 0, -1));
                thickness.Right = Math.Max(thickness.Right, offset(r, colEnd, 0, 1));
            }
            for (var c = colStart; c <= colEnd; c++)
            {
                thickness.Top = Math.Max(thickness.Top, offset(rowStart, c, -1, 0));
                thickness.Bottom = Math.Max(thickness.Bottom, offset(rowEnd, c, 1, 0));
            }
            return thickness;
        }

        /// <summary>
        /// Returns null when both coordinates lie in the same cell, since a span has no inner
        /// borders.
        /// </summary>
        internal BorderSide GetBorder(int row1, int col1, int row2, int col2)
        {
            var cell = this[row1, col1];
            if (cell != null && cell == this[row2, col2])
                return null;

            int rowNum, colNum;
            FixBorderCoord(row1, col1, row2, col2, out rowNum, out colNum);
            return RawGet(rowNum, colNum) as BorderSide;
        }

        /// <summary>
        /// Offers the four outer edges of the rowSpan × colSpan rectangle at (rowStart, colStart)
        /// as borders of source, then records its page breaks against the first row and the row
        /// after the rectangle.
        /// </summary>
        private void CollapseBorders(int rowStart, int colStart, int rowSpan, int colSpan, C1TextElement source)
        {
            if (!_collapseBorders) return;

            for (var r = rowStart; r < rowStart + rowSpan; r++)
            {
                this.CollapseBorder(r, colStart, r, colStart - 1, new BorderSide(source, Dock.Left));
                this.CollapseBorder(r, colStart + colSpan - 1, r, colStart + colSpan, new BorderSide(source, Dock.Right));
            }

            for (var c = colStart; c < colStart + colSpan; c++)
            {
                this.CollapseBorder(rowStart, c, rowStart - 1, c, new BorderSide(source, Dock.Top));
                this.CollapseBorder(rowStart + rowSpan - 1, c, rowStart + rowSpan, c, new BorderSide(source, Dock.Bottom));
            }

            if (source.GetValue<PageBreak>(C1Block.PageBreakAfterProperty) == PageBreak.Always)
                SetPageBreakBefore(rowStart + rowSpan);
            if (source.GetValue<PageBreak>(C1Block.PageBreakBeforeProperty) == PageBreak.Always)
                SetPageBreakBefore(rowStart);
        }

        private void CollapseBorder(int row1, int col1, int row2, int col2, BorderSide border)
        {
            int rowNum, colNum;
            FixBorderCoord(row1, col1, row2, col2, out rowNum, out colNum);
            var oldBorder = RawGet(rowNum, colNum) as BorderSide;
            // Only a strictly greater border replaces the stored one, so ties keep the border
            // offered first.
            if (oldBorder == null
                || border.CompareTo(oldBorder) > 0)
            {
                RawSet(rowNum, colNum, border);
            }
        }

        private void SetPageBreakBefore(int row)
        {
            // Pads with false so the list index matches the row number.
            while (row >= _pageBreak.Count)
                _pageBreak.Add(false);
            _pageBreak[row] = true;
        }

        internal bool PageBreaksBefore(int row)
        {
            return row < this._pageBreak.Count && this._pageBreak[row];
        }

        private void RawSet(int row, int col, object value)
        {
            while (_grid.Count <= row)
                _grid.Add(new List<object>());

            var gridRow = _grid[row];
            while (gridRow.Count <= col)
                gridRow.Add(null);

            gridRow[col] = value;
        }

        /// <summary>
        /// Any slot outside the stored lists, including negative indices, reads as null.
        /// </summary>
        private object RawGet(int row, int col)
        {
            if (row >= 0 && row < _grid.Count)
            {
                var gridRow = _grid[row];
                if (col >= 0 && col < gridRow.Count)
                    return gridRow[col];
            }
            return null;
        }

        private static void FixCellCoord(int row, int col, out int outRow, out int outCol)
        {
            outRow = 2 * row + 1;
            outCol = 2 * col + 1;
        }

        /// <summary>
        /// For cells (r, c) and (r, c−1) this gives (2r+1, 2c), the same slot from either side, so
        /// both cells of a shared edge compete for one entry.
        /// </summary>
        private static void FixBorderCoord(int row1, int col1, int row2, int col2, out int outRow, out int outCol)
        {
            outRow = row1 + row2 + 1;
            outCol = col1 + col2 + 1;
        }

        /// <summary>
        /// The predicate lets two neighbours share a run only when neither is a T, so each T stands
        /// alone and loose non-T elements stay together. A T yields itself with its children, while
        /// a loose run yields a null key with the run itself, which the constructor lays out
        /// without borders of its own.
        /// </summary>
        private static IEnumerable<KeyValuePair<T, IEnumerable<C1TextElement>>> GroupSequences<T>(IEnumerable<C1TextElement> els)
            where T : C1TextElement
        {
            return Algorithms.GroupSequences(els, (e1, e2) => !(e1 is T) && !(e2 is T))
                .Select(group =>
                    group.First() is T ?
                        new KeyValuePair<T, IEnumerable<C1TextElement>>((T)group.First(), group.First().Children) :
                        new KeyValuePair<T, IEnumerable<C1TextElement>>(null, group));
        }
    }

    /// <summary>
    /// One candidate border edge: its source element, its side, and that side's thickness taken
    /// from the source's BorderThickness.
    /// </summary>
    internal class BorderSide : IComparable<BorderSide>
    {
        /// <summary>
        /// On equal thickness a later entry outranks an earlier one; an unlisted type gets index −1
        /// and ranks below all.
        /// </summary>
        private readonly static List<Type> _typePrecedence = new List<Type>
            {
                typeof(C1Table),
                typeof(C1TableRowGroup),
                typeof(C1TableRow),
                typeof(C1TableCell),
            };

        public Dictionary<C1RichTextPresenterSource, KeyValuePair<uint, Rectangle>> Lines = new Dictionary<C1RichTextPresenterSource, KeyValuePair<uint, Rectangle>>();

        public BorderSide(C1TextElement source, Dock side)
        {
            this.Source = source;
            this.Side = side;
            switch (this.Side)
            {
                case Dock.Left:
                    this.Thickness = this.Source.BorderThickness.Left;
                    break;
                case Dock.Right:
                    this.Thickness = this.Source.BorderThickness.Right;
                    break;
                case Dock.Top:
                    this.Thickness = this.Source.BorderThickness.Top;
                    break;
                case Dock.Bottom:
                    this.Thickness = this.Source.BorderThickness.Bottom;
                    break;
            }
        }

        public C1TextElement Source { get; private set; }

        public Dock Side { get; private set; }

        public double Thickness { get; private set; }

        /// <summary>
        /// Orders by thickness, then type rank, then position, where the negated ContentStart
        /// comparison makes the element that starts earlier compare greater; e.g. a 1-px cell
        /// border beats a 1-px row border, but a 2-px table border beats both.
        /// </summary>
        public int CompareTo(BorderSide other)
        {
            var c = this.Thickness.CompareTo(other.Thickness);
            if (c != 0)
                return c;

            c = _typePrecedence.IndexOf(this.Source.GetType()).CompareTo(_typePrecedence.IndexOf(other.Source.GetType()));
            if (c != 0)
                return c;

            return -this.Source.ContentStart.CompareTo(other.Source.ContentStart);
        }
    }
}
