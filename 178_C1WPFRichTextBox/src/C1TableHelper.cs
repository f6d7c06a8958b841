/*
 * Builds a slot-by-slot view of a rich-text table so layout code can ask which cell covers a
 * row/column slot, which border wins between two slots, how much space a cell needs and where page
 * breaks fall. C1TableHelper's constructor walks row groups, rows and cells once, filling an
 * interleaved list-of-lists with cells at odd indices and BorderSide objects between them. After
 * that, the indexer, GetBorder and GetCellSpacing only read it. BorderSide ranks competing borders
 * when they collapse into one. LayoutContext hands out style-override ranges in position order and
 * caches consumed ones so a caller may step back.
 */
using System;
using C1.WPF.RichTextBox.Documents;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.RichTextBox
{
	public class C1TableHelper
    {
        /// <summary>
        /// When false, CollapseBorders returns at once, so neither BorderSide entries nor page
        /// breaks are recorded.
        /// </summary>
        private bool _collapseBorders;

        /// <summary>
        /// Public construction always collapses borders.
        /// </summary>
        public C1TableHelper(C1Table el)
            : this(el, true)
        { }
        /// <summary>
        /// Cell (r, c) lives at [2r+1][2c+1]; the border between two adjacent slots lives at the
        /// sum of their coordinates plus one, e.g. the left border of cell (1, 2) at [3][4]. Inner
        /// lists are ragged, padded with null only as far as a write reaches.
        /// </summary>
        private List<List<object>> _grid = new List<List<object>>();
        /// <summary>
        /// Cells that took more than one column; sorted by ColumnSpan at the end of construction.
        /// </summary>
        private List<C1TableCell> _colSpanCells = new List<C1TableCell>();
        /// <summary>
        /// Indexed by cell row; true means a break comes before that row.
        /// </summary>
        private List<bool> _pageBreak = new List<bool>();

        internal C1TableHelper(C1Table el, bool collapseBorders)
        {
            Table = el;
            _collapseBorders = collapseBorders;

            var rowIdx = 0;
            foreach (var gr in GroupSequences<C1TableRowGroup>(el.Children))
            {
                var firstRowIdx = rowIdx;
                foreach (var r in GroupSequences<C1TableRow>(gr.Value))
                {
                    var colIdx = 0;
                    foreach (var c in r.Value)
                    {
                        var cell = c as C1TableCell;
                        if (cell != null)
                        {
                            // Skip slots already taken by row spans of cells from earlier rows.
                            while (this[rowIdx, colIdx] != null)
                                colIdx++;

                            // Column span
                            var colSpan = cell.ColumnSpan;
                            var rowSpan = cell.RowSpan;
                            var dc = 0;
                            // The span stops at the first occupied slot, so dc may be smaller than
                            // ColumnSpan, and only dc columns are filled and bordered. Each filled
                            // column gets all rowSpan rows, which can add rows past the table's
                            // own.
                            for (; dc < colSpan && this[rowIdx, colIdx + dc] == null; dc++)
                            {
                                for (var dr = 0; dr < rowSpan; dr++)
                                    this[rowIdx + dr, colIdx + dc] = cell;
                            }

                            if (dc > 1)
                                _colSpanCells.Add(cell);

                            CollapseBorders(rowIdx, colIdx, rowSpan, dc, cell);
                            colIdx += dc;
                        }
                    }

                    // A null key stands for cells found outside any row; they are placed as a row
                    // but get no row border.
                    if (r.Key != null)
                        CollapseBorders(rowIdx, 0, 1, colIdx, r.Key);

                    rowIdx++;
                }

                if (gr.Key != null)
                {
                    var groupColCount = 0;
                    // Each raw cell row list (2*row+1) is 2*cols+1 long once its right border is
                    // set, so (Count-1)/2 gives the column count. For example, a count of 7 gives 3.
                    for (var row = firstRowIdx; row < rowIdx && 2 * row + 1 < _grid.Count; row++)
                        groupColCount = Math.Max((_grid[2 * row + 1].Count - 1) / 2, groupColCount);
                    CollapseBorders(firstRowIdx, 0, rowIdx - firstRowIdx, groupColCount, gr.Key);
                }
            }

            // Adjust row/col counts
            RowCount = _grid.Count / 2;
            // Halving works with or without trailing borders: three rows give a raw count of 7
            // with a bottom border or 6 without, and both give 3.
            ColumnCount = _grid.Any() ? _grid.Max(r => r.Count) / 2 : 0;
            // The table border is offered last and replaces an inner border only where CompareTo
            // ranks it higher.
            CollapseBorders(0, 0, RowCount, ColumnCount, el);
            _colSpanCells = _colSpanCells.OrderBy(c => c.ColumnSpan).ToList();
        }

        internal IEnumerable<C1TableCell> ColSpanCells
        {
            get { return _colSpanCells; }
        }

        /// <summary>
        /// Yields the cell in every occupied slot, top row first, skipping border entries; a cell
        /// spanning 2×2 is returned four times.
        /// </summary>
        public IEnumerable<C1TableCell> Cells
        {
            get
            {
                foreach (var row in _grid)
                    foreach (var cell in row)
                        if (cell is C1TableCell)
                            yield return (C1TableCell)cell;
            }
        }

        public int RowCount { get; private set; }
        public int ColumnCount { get; private set; }
        public C1Table Table { get; private set; }

        /// <summary>
        /// Outside the grid, including negative indices, the getter returns null, which the edge
        /// probes in GetCellSpacing rely on.
        /// </summary>
        public C1TableCell this[int row, int col]
        {
            get
            {
                int outRow, outCol;
                FixCellCoord(row, col, out outRow, out outCol);
                return RawGet(outRow, outCol) as C1TableCell;
            }
            private set
            {
                int outRow, outCol;
                FixCellCoord(row, col, out outRow, out outCol);
                RawSet(outRow, outCol, value);
            }
        }

        /// <summary>
        /// Walks outward from (row, col) along that row and column while the neighbour is the same
        /// cell, giving the merged extent r1..r2, c1..c2, then measures each outer side of that
        /// block.
        /// </summary>
        internal Thickness GetCellSpacing(bool collapse, Size spacing, int row, int col)
        {
            var cell = this[row, col];
            var r1 = row;
            var r2 = row;
            var c1 = col;
            var c2 = col;
            while (cell == this[r1 - 1, col]) r1--;
            while (cell == this[r2 + 1, col]) r2++;
            while (cell == this[row, c1 - 1]) c1--;
            while (cell == this[row, c2 + 1]) c2++;

            // In collapse mode each cell takes half the shared border. Right and bottom sides
            // round up and left and top round down, so a 3-wide border gives 2 and 1 and still
            // adds up to 3. A left side in column 0, or a top side in row 0, also rounds up
            // because no neighbour takes the other half.
            var calcRowColSpacing = new Func<int, int, int, int, double>((r, c, dr, dc) =>
            {
                if (collapse)
                {
                    var thickness = GetBorder(r, c, r + dr, c + dc).Thickness / 2;
                    if ((dc >= 0 || col <= 0) &&
                        (dr >= 0 || row <= 0 || (cell.IsMerged && r1 == 0)))
                        return Math.Ceiling(thickness);
                    return Math.Floor(thickness);
                }
                else
                {
                    // Without collapsing, the spacing is split with a neighbour: a width of 5
                    // gives 2 on the left side and 3 on the right. An edge with no neighbour keeps
                    // the full 5.
                    var thickness = dr != 0 ? spacing.Height : spacing.Width;
                    if (this[r + dr, c + dc] != null)
                        thickness = dr < 0 || dc < 0 ? Math.Floor(thickness / 2) : Math.Ceiling(thickness / 2);
                    return thickness;
                }
            });

            // Each side takes the largest value along the rows or columns the cell spans.
            var thick = new Thickness();
            for (var r = r1; r <= r2; r++)
            {
                thick.Left = Math.Max(thick.Left, calcRowColSpacing(r, c1, 0, -1));
                thick.Right = Math.Max(thick.Right, calcRowColSpacing(r, c2, 0, 1));
            }
            for (var c = c1; c <= c2; c++)
            {
                thick.Top = Math.Max(thick.Top, calcRowColSpacing(r1, c, -1, 0));
                thick.Bottom = Math.Max(thick.Bottom, calcRowColSpacing(r2, c, 1, 0));
            }
            return thick;
        }

        /// <summary>
        /// Returns null when both slots hold the same cell, so no border exists inside a merged
        /// cell; it is also null when nothing was stored there.
        /// </summary>
        internal BorderSide GetBorder(int row1, int col1, int row2, int col2)
        {
            var cell = this[row1, col1];
            if (cell != null && cell == this[row2, col2])
                return null;

            int outRow, outCol;
            FixBorderCoord(row1, col1, row2, col2, out outRow, out outCol);
            return RawGet(outRow, outCol) as BorderSide;
        }

        /// <summary>
        /// Offers source's border on every outer edge of the block of rowSpan by colSpan slots
        /// starting at (rowStart, colStart); each edge keeps its strongest offer.
        /// </summary>
        private void CollapseBorders(int rowStart, int colStart, int rowSpan, int colSpan, C1TextElement source)
        {
            if (!_collapseBorders)
                return;

            for (var r = rowStart; r < rowStart + rowSpan; r++)
            {
                CollapseBorder(r, colStart, r, colStart - 1, new BorderSide(source, Dock.Left));
                CollapseBorder(r, colStart + colSpan - 1, r, colStart + colSpan, new BorderSide(source, Dock.Right));
            }
            for (var c = colStart; c < colStart + colSpan; c++)
            {
                CollapseBorder(rowStart, c, rowStart - 1, c, new BorderSide(source, Dock.Top));
                CollapseBorder(rowStart + rowSpan - 1, c, rowStart + rowSpan, c, new BorderSide(source, Dock.Bottom));
            }

            // A break after the element is stored as a break before the row following its last
            // row.
            if (source.GetValue<PageBreak>(C1Block.PageBreakAfterProperty) == PageBreak.Always)
                SetPageBreakBefore(rowStart + rowSpan);

            if (source.GetValue<PageBreak>(C1Block.PageBreakBeforeProperty) == PageBreak.Always)
                SetPageBreakBefore(rowStart);
        }

        private void CollapseBorder(int row1, int col1, int row2, int col2, BorderSide border)
        {
            int outRow, outCol;
            FixBorderCoord(row1, col1, row2, col2, out outRow, out outCol);
            var existing = RawGet(outRow, outCol) as BorderSide;
            // Only a strictly stronger border replaces the stored one, so on a full tie the first
            // offer stays.
            if (existing == null || border.CompareTo(existing) > 0)
                RawSet(outRow, outCol, border);
        }

        private void SetPageBreakBefore(int row)
        {
            while (row >= _pageBreak.Count)
                _pageBreak.Add(false);
            _pageBreak[row] = true;
        }

        internal bool PageBreaksBefore(int row)
        {
            return row < _pageBreak.Count && _pageBreak[row];
        }

        /// <summary>
        /// Grows rows and pads with null as needed, so any non-negative coordinate can be written.
        /// </summary>
        private void RawSet(int row, int col, object value)
        {
            while (_grid.Count <= row)
                _grid.Add(new List<object>());

            var lst = _grid[row];
            while (lst.Count <= col)
                lst.Add(null);

            lst[col] = value;
        }

        private object RawGet(int row, int col)
        {
            if (row >= 0 && row < _grid.Count)
            {
                var lst = _grid[row];
                if (col >= 0 && col < lst.Count)
                    return lst[col];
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
            outRow = row1 + row2 + 1;
            outCol = col1 + col2 + 1;
        }

        /// <summary>
        /// The predicate lets two neighbours share a group only when neither is a T. A group headed
        /// by a T becomes its key paired with its children; other groups get a null key and keep
        /// their elements as the sequence.
        /// </summary>
        private static IEnumerable<KeyValuePair<T, IEnumerable<C1TextElement>>> GroupSequences<T>(IEnumerable<C1TextElement> els)
            where T : C1TextElement
        {
            return Algorithms.GroupSequences(els, (e1, e2) => !(e1 is T) && !(e2 is T)).Select(group => group.First() is T
                ? new KeyValuePair<T, IEnumerable<C1TextElement>>((group.First() as T), group.First().Children)
                : new KeyValuePair<T, IEnumerable<C1TextElement>>(null, group)
            );
        }
	}

    /// <summary>
    /// One side of one element's border, placed in the grid as a candidate for a shared edge.
    /// </summary>
    internal class BorderSide : IComparable<BorderSide>
    {
        /// <summary>
        /// A later index wins ties on thickness, so cell beats row, row beats group, and group
        /// beats table.
        /// </summary>
        private static readonly List<Type> _typePrecedence = new List<Type>(new[]
            {
                typeof(C1Table),
                typeof(C1TableRowGroup),
                typeof(C1TableRow),
                typeof(C1TableCell),
            });

        public Dictionary<C1RichTextPresenterSource, KeyValuePair<uint, System.Windows.Shapes.Rectangle>> Lines = new Dictionary<C1RichTextPresenterSource, KeyValuePair<uint, System.Windows.Shapes.Rectangle>>();
        public BorderSide(C1TextElement source, Dock side)
        {
            Source = source;
            Side = side;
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

        #region IComparable<BorderSide> Members

        /// <summary>
        /// Orders by thickness first, then element type, then document position.
        /// </summary>
        public int CompareTo(BorderSide other)
        {
            var comp = Thickness.CompareTo(other.Thickness);
            if (comp != 0)
                return comp;

            // IndexOf matches the exact runtime type; a type not in the list gets -1 and ranks
            // below all four.
            comp = _typePrecedence.IndexOf(Source.GetType())
                 .CompareTo(_typePrecedence.IndexOf(other.Source.GetType()));
            if (comp != 0)
                return comp;

            // Negated, so the element that starts earlier in the document ranks higher.
            return -Source.ContentStart.CompareTo(other.Source.ContentStart);
        }
        #endregion
    }

    /// <summary>
    /// Cursor over the view manager's style-override ranges, advanced by successive
    /// NextStyleOverride calls.
    /// </summary>
    class LayoutContext
    {
        private int _previousIndex;
        private IEnumerator<C1RangeStyle> _styles;
        private bool _stylesHasValue;
        private List<C1RangeStyle> _previousStyles = new List<C1RangeStyle>();

        internal LayoutContext(C1RichTextViewManager viewManager)
        {
            ViewManager = viewManager;
        }

        public C1RichTextViewManager ViewManager { get; private set; }
        /// <summary>
        /// Gives the end of the run starting at position and the override style for it, or null
        /// style with end at the next range start or at the root's content end.
        /// </summary>
        internal void NextStyleOverride(C1TextPointer position, out C1TextPointer end, out C1TextElementStyle style)
        {
            end = position.Element.Root.ContentEnd;
            style = null;
            if (ViewManager.StyleOverride == null)
                return;

            // The enumerator is created on first use, from the first position asked for to the
            // document end.
            if (_styles == null)
                InitStyles(position);

            RollBack(position);
            while (Current != null && position >= Current.Range.End)
                MoveNext();

            if (Current != null)
            {
                if (position < Current.Range.Start)
                    end = Current.Range.Start;
                else
                {
                    end = Current.Range.End;
                    style = Current.Style;
                }
            }
        }

        private void InitStyles(C1TextPointer position)
        {
            var range = new C1TextRange(position, ViewManager.Document.ContentEnd);
            _styles = ViewManager.StyleOverride.GetStyles(range).GetEnumerator();
            _stylesHasValue = _styles.MoveNext();
        }

        private C1RangeStyle Current
        {
            get
            {
                if (_previousIndex < _previousStyles.Count)
                    return _previousStyles[_previousIndex];
                return _stylesHasValue ? _styles.Current : null;
            }
        }

        /// <summary>
        /// Moves _previousIndex back to the earliest cached range still ending after position. With
        /// cached ends 10, 20, 30 and position 15, it stops at 0 (end 10 ≤ 15) and then moves to 1.
        /// </summary>
        private void RollBack(C1TextPointer position)
        {
            _previousIndex = _previousStyles.Count - 1;
            while (_previousIndex >= 0 && position < Current.Range.End)
                _previousIndex--;
            _previousIndex++;
        }

        private void MoveNext()
        {
            // Inside the cache, advance through cached ranges first.
            if (_previousIndex < _previousStyles.Count)
            {
                _previousIndex++;
                return;
            }

            // Caching the enumerator's item leaves Current on that cached copy, so a second call
            // is needed to reach the next item; the loop in NextStyleOverride makes it.
            if (_stylesHasValue)
            {
                _previousStyles.Add(_styles.Current);
                _stylesHasValue = _styles.MoveNext();
            }
        }
    }
}
