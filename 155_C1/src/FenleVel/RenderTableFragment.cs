// In no part: a table's fragment (the rows and columns of a RenderTable laid out on one page), written from its
// callers (015's RenderTable, TableCell, 017's UserCellGroup, the HTML exporter): the ordinals of the rows and
// columns the fragment shows, their sizes, and where a run of rows or columns or a cell range lies within it.
namespace C1.FenleVel
{
    public partial class RenderTableFragment : RenderFragment
    {
        private int[] _rowsOrdinals = new int[0];
        private int[] _colsOrdinals = new int[0];
        private double[] _rowsSizes;
        private double[] _colsSizes;

        internal RenderTableFragment()
        {
        }

        internal RenderTableFragment(RenderObject ro)
            : base(ro)
        {
        }

        public new RenderTable RenderObject
        {
            get { return (RenderTable)base.RenderObject; }
        }

        /// <summary>The table's rows the fragment shows, in order (the hidden ones left out).</summary>
        public int[] RowsOrdinals
        {
            get { return _rowsOrdinals; }
            internal set { _rowsOrdinals = value ?? new int[0]; }
        }

        public int[] ColsOrdinals
        {
            get { return _colsOrdinals; }
            internal set { _colsOrdinals = value ?? new int[0]; }
        }

        /// <summary>The heights of the rows the fragment shows (one for each of RowsOrdinals), once laid out.</summary>
        public double[] RowsSizes
        {
            get { return _rowsSizes; }
            internal set { _rowsSizes = value; }
        }

        public double[] ColsSizes
        {
            get { return _colsSizes; }
            internal set { _colsSizes = value; }
        }

        /// <summary>Where the rows from <paramref name="rowNo"/> (<paramref name="rowCount"/> of them) lie within
        /// the fragment: the top of the first the fragment shows and the height of those it shows; false when
        /// it shows none of them.</summary>
        internal bool GetRowRangePosition(int rowNo, int rowCount, ref double y, ref double size)
        {
            return GetRangePosition(_rowsOrdinals, _rowsSizes, rowNo, rowCount, ref y, ref size);
        }

        internal bool GetColRangePosition(int colNo, int colCount, ref double x, ref double size)
        {
            return GetRangePosition(_colsOrdinals, _colsSizes, colNo, colCount, ref x, ref size);
        }

        /// <summary>The bounds of a range of cells within the fragment (the part of it the fragment shows).</summary>
        internal bool GetCellRangeBounds(int colNo, int rowNo, int colCount, int rowCount, ref RectangleD bounds)
        {
            double x = 0, width = 0, y = 0, height = 0;
            if (!GetColRangePosition(colNo, colCount, ref x, ref width) || !GetRowRangePosition(rowNo, rowCount, ref y, ref height))
                return false;
            bounds = new RectangleD(x, y, width, height);
            return true;
        }

        private static bool GetRangePosition(int[] ordinals, double[] sizes, int first, int count, ref double position, ref double size)
        {
            if (sizes == null || ordinals == null)
                return false;
            int last = first + count - 1;
            double pos = 0, start = 0, total = 0;
            bool found = false;
            for (int i = 0; i < ordinals.Length && i < sizes.Length; i++)
            {
                if (ordinals[i] >= first && ordinals[i] <= last)
                {
                    if (!found)
                    {
                        start = pos;
                        found = true;
                    }
                    total += sizes[i];
                }
                pos += sizes[i];
            }
            if (!found)
                return false;
            position = start;
            size = total;
            return true;
        }

        /// <summary>Lays the cells' objects out in the table's grid: a column of an absolute width keeps it, the
        /// others share the rest of the table's content width; each object takes its columns' width, a row is as
        /// high as its absolute height or its tallest cell of one row, a cell spanning rows as high as them all; an
        /// auto-sized table is as high as its rows.</summary>
        protected override void ResolveChildrenLayout(LengthBase width, LengthBase height)
        {
            RenderTable table = RenderObject;
            C1PrintDocument doc = Document;
            int[] rows = RowsOrdinals, cols = ColsOrdinals;
            double inner = System.Math.Max(0, Bounds.Width - ContentOffsets.Left - ContentOffsets.Right);
            double[] colW = new double[cols.Length], rowH = new double[rows.Length];
            double fixedW = 0;
            int autoCols = 0;
            for (int c = 0; c < cols.Length; c++)
            {
                TableCol col = table.Cols.FindCol(cols[c]);
                if (col != null && col.Width.IsAbs)
                    fixedW += colW[c] = doc.ToRU(col.Width.Value, col.Width.Units);
                else
                    autoCols++;
            }
            for (int c = 0; c < cols.Length; c++)
                if (colW[c] == 0 && autoCols > 0)
                    colW[c] = System.Math.Max(0, inner - fixedW) / autoCols;
            for (int r = 0; r < rows.Length; r++)
            {
                TableRow row = table.Rows.FindRow(rows[r]);
                if (row != null && row.Height.IsAbs)
                    rowH[r] = doc.ToRU(row.Height.Value, row.Height.Units);
            }
            if (HasChildren)
            {
                foreach (RenderFragment child in Children)
                {
                    TableCell cell = child.RenderObject.TableCell;
                    int c = cell != null ? System.Array.IndexOf(cols, cell.Col) : -1;
                    int r = cell != null ? System.Array.IndexOf(rows, cell.Row) : -1;
                    if (c < 0 || r < 0)
                        continue;
                    double w = 0;
                    for (int i = c; i < cols.Length && i < c + System.Math.Max(1, cell.SpanCols); i++)
                        w += colW[i];
                    if (!child.RenderObject.Width.IsAbs)
                        child.RenderObject.InternalResolvedInfo.SetDim(RefDim.Width, w);
                    child.ResolveLayout();
                    TableRow row = table.Rows.FindRow(rows[r]);
                    if (cell.SpanRows <= 1 && (row == null || !row.Height.IsAbs))
                        rowH[r] = System.Math.Max(rowH[r], child.Bounds.Height);
                }
                foreach (RenderFragment child in Children)
                {
                    TableCell cell = child.RenderObject.TableCell;
                    int c = cell != null ? System.Array.IndexOf(cols, cell.Col) : -1;
                    int r = cell != null ? System.Array.IndexOf(rows, cell.Row) : -1;
                    if (c < 0 || r < 0)
                        continue;
                    double x = 0, y = 0, w = 0, h = 0;
                    for (int i = 0; i < c; i++)
                        x += colW[i];
                    for (int i = 0; i < r; i++)
                        y += rowH[i];
                    for (int i = c; i < cols.Length && i < c + System.Math.Max(1, cell.SpanCols); i++)
                        w += colW[i];
                    for (int i = r; i < rows.Length && i < r + System.Math.Max(1, cell.SpanRows); i++)
                        h += rowH[i];
                    child.Bounds = new RectangleD(x, y, child.RenderObject.Width.IsAbs ? child.Bounds.Width : w, h);
                    FragmentResolvedInfo ci = child.RenderObject.InternalResolvedInfo;
                    ci.RelLeft = x;
                    ci.RelTop = y;
                }
            }
            ColsSizes = colW;
            RowsSizes = rowH;
            FragmentResolvedInfo info = table.InternalResolvedInfo;
            if (!info.HasDim(RefDim.Height))
            {
                double total = 0;
                foreach (double h in rowH)
                    total += h;
                info.SetDim(RefDim.Height, total + ContentOffsets.Top + ContentOffsets.Bottom);
            }
        }

        /// <summary>Splits the laid-out table between rows where it is higher than <paramref name="avail"/>: this
        /// fragment keeps the rows that fit (at least one at the start of a column), a new fragment of the table,
        /// returned, the rest with their cells. Null where nothing is split off: all rows fit, or none fits away
        /// from a column's start (the table then goes on to the next column whole).</summary>
        internal RenderTableFragment SplitRows(double avail, bool atColumnStart)
        {
            int[] rows = RowsOrdinals;
            double[] sizes = RowsSizes;
            if (sizes == null || rows.Length < 2)
                return null;
            int n = 0;
            double y = ContentOffsets.Top;
            while (n < rows.Length && y + sizes[n] + ContentOffsets.Bottom <= avail)
                y += sizes[n++];
            // the header rows the fragment begins with stay with at least one row after them
            int header = LeadingHeaderRows();
            if (n <= header && atColumnStart)
                n = header + 1;
            if (n <= header || n >= rows.Length)
                return null;
            RenderTable table = RenderObject;
            RenderTableFragment tail = new RenderTableFragment(table);
            table.InitFragment(tail);
            tail.ColsOrdinals = ColsOrdinals;
            tail.RowsOrdinals = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Skip(rows, n));
            RowsOrdinals = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Take(rows, n));
            if (HasChildren)
                foreach (RenderFragment child in System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<RenderFragment>(Children)))
                {
                    TableCell cell = child.RenderObject.TableCell;
                    if (cell != null && System.Array.IndexOf(RowsOrdinals, cell.Row) < 0)
                    {
                        ((System.Collections.IList)Children).Remove(child);
                        tail.AddChild(child);
                    }
                }
            // this fragment laid out again over its rows; the table's height left for the rest's layout
            FragmentResolvedInfo info = table.InternalResolvedInfo;
            info.ResetDim(RefDim.Height);
            ResolveLayout();
            info.ResetDim(RefDim.Height);
            return tail;
        }

        /// <summary>The table's row group that is its header where the fragment goes on to a new page
        /// (<paramref name="newPage"/>) or column, or null.</summary>
        private TableVectorGroup HeaderGroup(bool newPage)
        {
            TableHeaderEnum where = newPage ? TableHeaderEnum.Page : TableHeaderEnum.Column;
            foreach (TableVectorGroup group in RenderObject.RowGroups)
                if ((group.Header & where) != TableHeaderEnum.None)
                    return group;
            return null;
        }

        /// <summary>How many of the fragment's first rows belong to a header group of the table.</summary>
        private int LeadingHeaderRows()
        {
            int n = 0;
            foreach (TableVectorGroup group in RenderObject.RowGroups)
                if (group.Header != TableHeaderEnum.None)
                    while (n < _rowsOrdinals.Length && group.Contains(_rowsOrdinals[n]))
                        n++;
            return n;
        }

        /// <summary>Puts the table's header rows (its row group whose Header asks for it, the shown ones) with
        /// fragments of their cells' objects atop this fragment, split off the table to go on on a new page
        /// (<paramref name="newPage"/>) or in the next column of the same page.</summary>
        internal void RepeatHeader(bool newPage)
        {
            TableVectorGroup group = HeaderGroup(newPage);
            if (group == null || _rowsOrdinals.Length == 0 || _rowsOrdinals[0] <= group.LastPosition)
                return;
            RenderTable table = RenderObject;
            System.Collections.Generic.List<int> hidden = table.Rows.GetNotVisibleOrdinals();
            System.Collections.Generic.List<int> header = new System.Collections.Generic.List<int>();
            for (int r = group.Position; r <= group.LastPosition; r++)
                if (!hidden.Contains(r))
                    header.Add(r);
            if (header.Count == 0)
                return;
            RenderFragment[] body = HasChildren ? System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<RenderFragment>(Children)) : new RenderFragment[0];
            foreach (RenderFragment child in body)
                ((System.Collections.IList)Children).Remove(child);
            bool[,] map;
            foreach (TableCell cell in table.Cells.BuildVisibleCellsList(out map))
                if (cell.RenderObject != null && header.Contains(cell.Row) && RenderTable.Overlaps(_colsOrdinals, cell.Col, System.Math.Max(1, cell.SpanCols)))
                    table.BuildMainFragmenForChild(this, cell.RenderObject);
            foreach (RenderFragment child in body)
                AddChild(child);
            header.AddRange(_rowsOrdinals);
            RowsOrdinals = header.ToArray();
        }

        /// <summary>Fills the rows and columns the fragment shows with their styles' back colours (a row's over a
        /// column's), before the cells' objects draw over them.</summary>
        protected override void InternalDraw(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipRect, System.Drawing.Rectangle drawRect, bool renderInputControls, bool renderChildren)
        {
            if (_rowsSizes == null || _colsSizes == null)
                return;
            RenderTable table = RenderObject;
            C1PrintDocument doc = Document;
            System.Drawing.Rectangle content = ContentRectangle(graphics, drawRect);
            double total = 0, pos = 0;
            foreach (double w in _colsSizes)
                total += w;
            for (int c = 0; c < _colsOrdinals.Length && c < _colsSizes.Length; pos += _colsSizes[c++])
            {
                TableCol col = table.Cols.FindCol(_colsOrdinals[c]);
                if (col != null)
                    FillBack(graphics, doc, col.Style.BackColor, content, pos, 0, _colsSizes[c], double.NaN);
            }
            pos = 0;
            for (int r = 0; r < _rowsOrdinals.Length && r < _rowsSizes.Length; pos += _rowsSizes[r++])
            {
                TableRow row = table.Rows.FindRow(_rowsOrdinals[r]);
                if (row != null)
                    FillBack(graphics, doc, row.Style.BackColor, content, 0, pos, total, _rowsSizes[r]);
            }
        }

        private static void FillBack(System.Drawing.Graphics graphics, C1PrintDocument doc, System.Drawing.Color color, System.Drawing.Rectangle content, double x, double y, double width, double height)
        {
            if (color.A == 0)
                return;
            int left = content.Left + doc.FromRU(x, graphics.DpiX, true), top = content.Top + doc.FromRU(y, graphics.DpiY, true);
            int w = doc.FromRU(width, graphics.DpiX, false);
            int h = double.IsNaN(height) ? content.Height : doc.FromRU(height, graphics.DpiY, false);
            using (var brush = new System.Drawing.SolidBrush(color))
                graphics.FillRectangle(brush, left, top, w, h);
        }

        protected override RenderFragment CreateSame()
        {
            return new RenderTableFragment();
        }

        public override void AssignFrom(RenderFragment source)
        {
            base.AssignFrom(source);
            RenderTableFragment table = source as RenderTableFragment;
            if (table != null)
            {
                _rowsOrdinals = (int[])table._rowsOrdinals.Clone();
                _colsOrdinals = (int[])table._colsOrdinals.Clone();
                _rowsSizes = table._rowsSizes != null ? (double[])table._rowsSizes.Clone() : null;
                _colsSizes = table._colsSizes != null ? (double[])table._colsSizes.Clone() : null;
            }
        }
    }
}
