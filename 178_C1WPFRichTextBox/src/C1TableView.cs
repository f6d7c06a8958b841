// Written from its callers (the view manager's view for C1Table, the cell view's background walk, the RTF
// export's column widths): the layout view of a table. It stands in no part. Its children are the row group
// and row views (which lay out nothing and pass size queries up here) and their cell views. It places the
// cells on the grid that C1TableHelper builds (spans included): column widths from the columns' own widths
// (absolute or percent), else from the cells' preferred and minimum widths within the available width; row
// heights from the tallest cell of each row (a row's absolute height is its minimum); the border spacing
// between cells unless the table collapses its borders. It keeps the grid and the rows of the last layout (CellGrid, Rows),
// which UWP's descriptive painter draws the gridlines of. 373_C1 (UWP) links this file.
using System;
using System.Collections.Generic;
using System.Linq;
#if WINDOWS_UWP
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Documents;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
#else
using System.Windows;
using System.Windows.Documents;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox
#endif
{
    public class C1TableView : C1TextElementView
    {
        /// <summary>A laid-out column: its left edge (from the table's left) and its width in pixels.</summary>
        internal class Column
        {
            public double Left { get; set; }
            public int CalcWidth { get; set; }
        }

        /// <summary>A laid-out row: its top (from the table's top) and its height in pixels.</summary>
        internal class Row
        {
            public double Top { get; set; }
            public int CalcHeight { get; set; }
        }

        private readonly List<Column> _columns = new List<Column>();
        private double[] _rowTops = new double[0];
        private double[] _rowHeights = new double[0];
        private Size _spacing;
        private C1TableHelper _helper;

        public C1TableView(C1RichTextViewManager viewManager, C1TextElement element)
            : base(viewManager, element)
        {
        }

        /// <summary>Gets the table this view lays out.</summary>
        public C1Table Table
        {
            get { return (C1Table)Element; }
        }

        /// <summary>Gets the columns as laid out; a table not laid out yet (a box not shown) gets them computed now.</summary>
        internal IEnumerable<Column> Columns
        {
            get
            {
                if (_columns.Count == 0)
                    ComputeColumns();
                return _columns;
            }
        }

        /// <summary>Gets the grid of cells of the last layout (null before one); the descriptive painter draws its gridlines.</summary>
        internal C1TableHelper CellGrid
        {
            get { return _helper; }
        }

        /// <summary>Gets the rows as laid out.</summary>
        internal IEnumerable<Row> Rows
        {
            get
            {
                for (int i = 0; i < _rowTops.Length; i++)
                    yield return new Row { Top = _rowTops[i], CalcHeight = (int)Math.Round(_rowHeights[i]) };
            }
        }

        private IEnumerable<C1TableCellView> CellViews
        {
            get
            {
                var stack = new Stack<C1TextElementView>(Children.Reverse());
                while (stack.Count > 0)
                {
                    var view = stack.Pop();
                    var cell = view as C1TableCellView;
                    if (cell != null)
                    {
                        yield return cell;
                        continue;
                    }
                    foreach (var child in view.Children.Reverse())
                        stack.Push(child);
                }
            }
        }

        internal override double MinimumWidth
        {
            get { return MeasureColumns(v => v.MinimumWidth).Sum() + Spacing((new C1TableHelper(Table, false)).ColumnCount); }
        }

        internal override double PreferredWidth
        {
            get { return MeasureColumns(v => v.PreferredWidth).Sum() + Spacing((new C1TableHelper(Table, false)).ColumnCount); }
        }

        private double Spacing(int columnCount)
        {
            var spacing = Table.BorderCollapse ? 0 : Table.BorderSpacing.Width;
            return spacing * (columnCount + 1);
        }

        /// <summary>
        /// Gives each cell view its row and column on the grid, and returns the grid.
        /// </summary>
        private C1TableHelper PlaceCells()
        {
            var helper = _helper = new C1TableHelper(Table, false);
            var views = CellViews.ToDictionary(v => v.Element);
            for (int row = 0; row < helper.RowCount; row++)
            {
                for (int col = 0; col < helper.ColumnCount; col++)
                {
                    var cell = helper[row, col];
                    C1TableCellView view;
                    if (cell != null && views.TryGetValue(cell, out view))
                    {
                        views.Remove(cell);
                        view.Row = row;
                        view.Column = col;
                    }
                }
            }
            return helper;
        }

        /// <summary>A width per column: the largest of the one-column cells' widths, spanned cells' widths
        /// shared out over the columns they span where those fall short.</summary>
        private double[] MeasureColumns(Func<C1TextElementView, double> width)
        {
            var helper = PlaceCells();
            var widths = new double[helper.ColumnCount];
            var cells = CellViews.Where(v => v.Column < widths.Length).ToList();
            foreach (var view in cells.Where(v => Span(v, helper) == 1))
                widths[view.Column] = Math.Max(widths[view.Column], width(view));
            foreach (var view in cells.Where(v => Span(v, helper) > 1))
            {
                var span = Span(view, helper);
                var have = 0.0;
                for (int i = 0; i < span; i++) have += widths[view.Column + i];
                var need = width(view) - have - (span - 1) * (Table.BorderCollapse ? 0 : Table.BorderSpacing.Width);
                if (need > 0)
                    for (int i = 0; i < span; i++) widths[view.Column + i] += need / span;
            }
            return widths;
        }

        private static int Span(C1TableCellView view, C1TableHelper helper)
        {
            var cell = (C1TableCell)view.Element;
            int span = 1;
            while (view.Column + span < helper.ColumnCount && helper[view.Row, view.Column + span] == cell) span++;
            return span;
        }

        private static int RowSpan(C1TableCellView view, C1TableHelper helper)
        {
            var cell = (C1TableCell)view.Element;
            int span = 1;
            while (view.Row + span < helper.RowCount && helper[view.Row + span, view.Column] == cell) span++;
            return span;
        }

        /// <summary>
        /// The column widths: the columns' own widths (absolute, or percent of the room), the cells' preferred widths
        /// else; a table wider than the room gives up what its free columns have above their minimum, a table with a
        /// width of its own fills it.
        /// </summary>
        private C1TableHelper ComputeColumns()
        {
            var minimum = MeasureColumns(v => v.MinimumWidth);
            var preferred = MeasureColumns(v => v.PreferredWidth);
            var helper = PlaceCells();
            int n = helper.ColumnCount;
            _spacing = Table.BorderCollapse ? new Size() : Table.BorderSpacing;
            var available = GetAvailableSize(Origin.Y).Width;
            var room = (double.IsInfinity(available) ? preferred.Sum() + Spacing(n) : available) - Spacing(n);

            // The columns' own widths first (absolute, or percent of the room), the cells' preferred widths else.
            var widths = new double[n];
            var fixedWidth = new bool[n];
            for (int j = 0; j < n; j++)
            {
                var own = j < Table.Columns.Count ? Table.Columns[j].Width : C1Length.Auto;
                if (own.IsAbsolute)
                {
                    widths[j] = own.Value;
                    fixedWidth[j] = true;
                }
                else if (own.UnitType == C1LengthUnitType.Percent && !double.IsInfinity(room))
                {
                    widths[j] = room * own.Value / 100;
                    fixedWidth[j] = true;
                }
                else
                {
                    widths[j] = preferred[j];
                }
                widths[j] = Math.Max(widths[j], minimum[j]);
            }

            // A table wider than the room gives up what its free columns have above their minimum.
            var over = widths.Sum() - room;
            if (over > 0)
            {
                var slack = Enumerable.Range(0, n).Where(j => !fixedWidth[j]).Sum(j => widths[j] - minimum[j]);
                if (slack > 0)
                {
                    var rate = Math.Min(1, over / slack);
                    for (int j = 0; j < n; j++)
                        if (!fixedWidth[j]) widths[j] -= (widths[j] - minimum[j]) * rate;
                }
            }
            // A table with a width of its own fills it.
            if (Element.Width.IsAbsolute || Element.Width.UnitType == C1LengthUnitType.Percent)
            {
                var target = (Element.Width.IsAbsolute ? Element.Width.Value : room * Element.Width.Value / 100) - Spacing(n);
                var total = widths.Sum();
                if (total > 0 && target > total)
                    for (int j = 0; j < n; j++) widths[j] *= target / total;
            }

            _columns.Clear();
            var left = _spacing.Width;
            for (int j = 0; j < n; j++)
            {
                _columns.Add(new Column { Left = left, CalcWidth = (int)Math.Round(widths[j]) });
                left += _columns[j].CalcWidth + _spacing.Width;
            }
            return helper;
        }

        internal override void Layout(LayoutContext context)
        {
            var helper = ComputeColumns();
            int n = helper.ColumnCount;
            var left = n > 0 ? _columns[n - 1].Left + _columns[n - 1].CalcWidth + _spacing.Width : _spacing.Width;

            // Cells are laid out in their columns; each row is as tall as its tallest one-row cell, a row
            // span's cell makes its last row taller when it needs more.
            var cells = CellViews.Where(v => v.Column < n && v.Row < helper.RowCount).ToList();
            foreach (var view in cells)
                view.Layout(context);
            _rowHeights = new double[helper.RowCount];
            var rows = Table.Children.OfType<C1TableRowGroup>().SelectMany(g => g.Children.OfType<C1TableRow>()).ToList();
            for (int i = 0; i < _rowHeights.Length && i < rows.Count; i++)
                if (rows[i].Height.IsAbsolute) _rowHeights[i] = rows[i].Height.Value;
            foreach (var view in cells.Where(v => RowSpan(v, helper) == 1))
                _rowHeights[view.Row] = Math.Max(_rowHeights[view.Row], view.DesiredSize.Height);
            foreach (var view in cells.Where(v => RowSpan(v, helper) > 1))
            {
                var span = RowSpan(view, helper);
                var have = (span - 1) * _spacing.Height;
                for (int i = 0; i < span; i++) have += _rowHeights[view.Row + i];
                if (view.DesiredSize.Height > have)
                    _rowHeights[view.Row + span - 1] += view.DesiredSize.Height - have;
            }
            _rowTops = new double[_rowHeights.Length];
            var top = _spacing.Height;
            for (int i = 0; i < _rowHeights.Length; i++)
            {
                _rowTops[i] = top;
                top += _rowHeights[i] + _spacing.Height;
            }
            foreach (var view in cells)
            {
                var cellView = view;
                cellView.DeferredRelativeOrigin = () => new Point(_columns[cellView.Column].Left, _rowTops[cellView.Row]);
            }

            DesiredSize = new Size(Math.Max(0, left), Math.Max(0, top));
        }

        private Size CellSize(C1TableCellView cell)
        {
            if (cell.Column >= _columns.Count || cell.Row >= _rowTops.Length)
                return new Size();
            var helper = _helper ?? PlaceCells();
            var columnSpan = Span(cell, helper);
            var rowSpan = RowSpan(cell, helper);
            var last = _columns[Math.Min(cell.Column + columnSpan, _columns.Count) - 1];
            var lastRow = Math.Min(cell.Row + rowSpan, _rowTops.Length) - 1;
            return new Size(last.Left + last.CalcWidth - _columns[cell.Column].Left,
                _rowTops[lastRow] + _rowHeights[lastRow] - _rowTops[cell.Row]);
        }

        internal override Size GetChildAvailableSize(C1TextElementView child, double height)
        {
            var cell = child as C1TableCellView;
            if (cell == null || cell.Column >= _columns.Count)
                return base.GetChildAvailableSize(child, height);
            var helper = _helper ?? PlaceCells();
            var last = _columns[Math.Min(cell.Column + Span(cell, helper), _columns.Count) - 1];
            return new Size(last.Left + last.CalcWidth - _columns[cell.Column].Left, GetAvailableSize(height).Height);
        }

        internal override Size GetChildContainerSize(C1TextElementView child, double height)
        {
            var cell = child as C1TableCellView;
            return cell != null ? CellSize(cell) : base.GetChildContainerSize(child, height);
        }

        private C1TableCellView CellAt(Point point)
        {
            C1TableCellView nearest = null;
            var distance = double.MaxValue;
            foreach (var cell in CellViews)
            {
                var rect = new Rect(cell.Origin, CellSize(cell));
                if (rect.Contains(point))
                    return cell;
                var dx = Math.Max(0, Math.Max(rect.Left - point.X, point.X - rect.Right));
                var dy = Math.Max(0, Math.Max(rect.Top - point.Y, point.Y - rect.Bottom));
                if (dx + dy < distance)
                {
                    distance = dx + dy;
                    nearest = cell;
                }
            }
            return nearest;
        }

        private C1TableCellView CellOf(C1TextPointer position)
        {
            return CellViews.FirstOrDefault(v => v.Element.ContentStart <= position && position <= v.Element.ContentEnd);
        }

        internal override C1TextPointer GetPositionFromPoint(Point point)
        {
            var cell = CellAt(point);
            return cell != null ? cell.GetPositionFromPoint(point) : Element.ContentStart;
        }

        internal override C1TextElement GetElementFromPoint(Point point)
        {
            var cell = CellAt(point);
            return cell != null ? cell.GetElementFromPoint(point) : Element;
        }

        internal override Rect GetRectFromPosition(C1TextPointer position)
        {
            var cell = CellOf(position);
            return cell != null ? cell.GetRectFromPosition(position) : base.GetRectFromPosition(position);
        }

        internal override C1TextPointer GetPositionInNextLine(LogicalDirection dir, C1TextPointer position, float xCoord)
        {
            var cell = CellOf(position);
            return cell != null ? cell.GetPositionInNextLine(dir, position, xCoord) : position;
        }

        internal override C1Line GetLine(C1TextPointer position)
        {
            var cell = CellOf(position);
            return cell != null ? cell.GetLine(position) : null;
        }
    }
}
