// Written from their callers (no Windows Forms part holds them): the element toolkit's grid panel (the pane's layout
// of header, outline, parameter, page and thumbnail viewers and splitters; the page grid), on the model of 422's
// UWP DxGridPanel (cells by row and column, spans, columns and rows fixed, sized to their content or sharing the
// room left as stars); the scroll viewer (the page and thumbnail viewers: one content laid out at the viewer's zoom,
// scrolled by pixel offsets kept within its extent, brought into view, followed by the scroll bars) and the flow
// panel that the thumbnails flow in (as 422's DxFlowPanel: wrapping rows left to right or columns top down).
using System;
using System.Collections.Generic;
using C1.Util.DX;

namespace C1.Win.DxToolkit
{
    /// <summary>A panel laying its elements in a grid: each in a cell (row, column), across a span of cells at will.
    /// A column's width is fixed (SetColumnWidth with a width of 0 or more, in device-independent units), a share of
    /// the room left (a negative width: its weight, like XAML's star) or, not set, its widest element's; rows alike.
    /// </summary>
    internal partial class DxGridPanel : DxBasePanel
    {
        private struct Cell
        {
            public int Row, Column, RowSpan, ColumnSpan;
        }

        private readonly Dictionary<DxElement, Cell> _cells = new Dictionary<DxElement, Cell>();
        private readonly Dictionary<int, float> _colWidth = new Dictionary<int, float>();
        private readonly Dictionary<int, float> _rowHeight = new Dictionary<int, float>();
        private readonly Dictionary<int, float> _colMinWidth = new Dictionary<int, float>();
        private readonly Dictionary<int, float> _colMaxWidth = new Dictionary<int, float>();

        public void AddElement(DxElement e, int row, int column)
        {
            AddElement(e, row, column, 1, 1);
        }

        public void AddElement(DxElement e, int row, int column, int rowSpan, int columnSpan)
        {
            if (row < 0 || column < 0 || rowSpan < 1 || columnSpan < 1)
                throw new ArgumentOutOfRangeException(row < 0 || column < 0 ? "row" : "rowSpan");
            _cells[e] = new Cell { Row = row, Column = column, RowSpan = rowSpan, ColumnSpan = columnSpan };
            Elements.Add(e);
        }

        public void SetCell(DxElement e, int row, int column)
        {
            Cell c = GetCellOf(e);
            if (c.Row != row || c.Column != column)
            {
                c.Row = row;
                c.Column = column;
                _cells[e] = c;
                SetDirty();
            }
        }

        public void GetCell(DxElement e, ref int row, ref int column)
        {
            Cell c = GetCellOf(e);
            row = c.Row;
            column = c.Column;
        }

        public void SetSpan(DxElement e, int rowSpan, int columnSpan)
        {
            Cell c = GetCellOf(e);
            if (c.RowSpan != rowSpan || c.ColumnSpan != columnSpan)
            {
                c.RowSpan = Math.Max(1, rowSpan);
                c.ColumnSpan = Math.Max(1, columnSpan);
                _cells[e] = c;
                SetDirty();
            }
        }

        public void GetSpan(DxElement e, ref int rowSpan, ref int columnSpan)
        {
            Cell c = GetCellOf(e);
            rowSpan = c.RowSpan;
            columnSpan = c.ColumnSpan;
        }

        private Cell GetCellOf(DxElement e)
        {
            Cell c;
            if (!_cells.TryGetValue(e, out c))
                c = new Cell { RowSpan = 1, ColumnSpan = 1 };
            return c;
        }

        public void SetColumnWidth(int column, float width)
        {
            SetSize(_colWidth, column, width);
        }

        public bool GetColumnWidth(int column, out float width)
        {
            return _colWidth.TryGetValue(column, out width);
        }

        public void ResetColumnWidth(int column)
        {
            ResetSize(_colWidth, column);
        }

        /// <summary>The least width of a column sized to its content or a share (0 or less: none).</summary>
        public void SetColumnMinWidth(int column, float width)
        {
            SetLimit(_colMinWidth, column, width);
        }

        public void SetColumnMaxWidth(int column, float width)
        {
            SetLimit(_colMaxWidth, column, width);
        }

        private void SetLimit(Dictionary<int, float> limits, int column, float width)
        {
            if (width > 0)
                SetSize(limits, column, width);
            else
                ResetSize(limits, column);
        }

        private void ResetSize(Dictionary<int, float> sizes, int index)
        {
            if (sizes.Remove(index))
                SetDirty();
        }

        public void ClearColumns()
        {
            _colWidth.Clear();
            _colMinWidth.Clear();
            _colMaxWidth.Clear();
            SetDirty();
        }

        public void SetRowHeight(int row, float height)
        {
            SetSize(_rowHeight, row, height);
        }

        public bool GetRowHeight(int row, out float height)
        {
            return _rowHeight.TryGetValue(row, out height);
        }

        public void ResetRowHeight(int row)
        {
            ResetSize(_rowHeight, row);
        }

        public void ClearRows()
        {
            _rowHeight.Clear();
            SetDirty();
        }

        private void SetSize(Dictionary<int, float> sizes, int index, float value)
        {
            float v;
            if (!sizes.TryGetValue(index, out v) || v != value)
            {
                sizes[index] = value;
                SetDirty();
            }
        }

        internal override void Layout(ref float width, ref float height, float k)
        {
            if (CheckLayout(ref width, ref height, k))
                return;
            bool rtl = RightToLeft;
            float pL, pT, pR, pB;
            Padding.Read(out pL, out pT, out pR, out pB, k, rtl);
            bool hasWidth = width > 0, hasHeight = height > 0;
            float dw = HorizontalSpacing * k, dh = VerticalSpacing * k;

            // the grid's extent: the cells in use and the columns and rows given a size
            IList<DxElement> items = Elements.InnerList;
            int cols = 0, rows = 0;
            foreach (int c in _colWidth.Keys)
                cols = Math.Max(cols, c + 1);
            foreach (int r in _rowHeight.Keys)
                rows = Math.Max(rows, r + 1);
            foreach (DxElement e in items)
            {
                if (!e.Visible)
                    continue;
                Cell c = GetCellOf(e);
                cols = Math.Max(cols, c.Column + c.ColumnSpan);
                rows = Math.Max(rows, c.Row + c.RowSpan);
            }
            var colW = new float[cols];
            var rowH = new float[rows];
            var colUsed = new bool[cols];
            var rowUsed = new bool[rows];

            // each element of one cell at its natural size (a fixed column or row gives it that side)
            var natural = new Dictionary<DxElement, SizeF2>();
            foreach (DxElement e in items)
            {
                if (!e.Visible)
                    continue;
                Cell c = GetCellOf(e);
                float fw, fh;
                bool fixW = TryFixed(_colWidth, c.Column, c.ColumnSpan, k, dw, out fw);
                bool fixH = TryFixed(_rowHeight, c.Row, c.RowSpan, k, dh, out fh);
                float w = fixW ? fw : (e.AutoWidth ? 0f : e.TargetWidth * k);
                float h = fixH ? fh : (e.AutoHeight ? 0f : e.TargetHeight * k);
                e.AutoSized = w == 0 || h == 0;
                if ((fixW && w < 0.5f) || (fixH && h < 0.5f))
                {
                    e.SetBoundsEmpty();
                    continue;
                }
                e.Layout(ref w, ref h, k);
                natural[e] = new SizeF2(w, h);
                for (int i = 0; i < c.ColumnSpan; i++)
                    colUsed[c.Column + i] = true;
                for (int i = 0; i < c.RowSpan; i++)
                    rowUsed[c.Row + i] = true;
                if (c.ColumnSpan == 1)
                    colW[c.Column] = Math.Max(colW[c.Column], w);
                if (c.RowSpan == 1)
                    rowH[c.Row] = Math.Max(rowH[c.Row], h);
            }
            foreach (int c in _colWidth.Keys)
                colUsed[c] = true;
            foreach (int r in _rowHeight.Keys)
                rowUsed[r] = true;

            // spanning elements widen their last auto column (or row) when the cells are too small
            foreach (KeyValuePair<DxElement, SizeF2> n in natural)
            {
                Cell c = GetCellOf(n.Key);
                if (c.ColumnSpan > 1)
                    Grow(colW, _colWidth, c.Column, c.ColumnSpan, dw, n.Value.W);
                if (c.RowSpan > 1)
                    Grow(rowH, _rowHeight, c.Row, c.RowSpan, dh, n.Value.H);
            }

            float roomW = hasWidth ? width - pL - pR : 0f, roomH = hasHeight ? height - pT - pB : 0f;
            Resolve(colW, colUsed, _colWidth, _colMinWidth, _colMaxWidth, k, dw, hasWidth, roomW);
            Resolve(rowH, rowUsed, _rowHeight, null, null, k, dh, hasHeight, roomH);

            // the columns' and rows' positions (columns from the right in right-to-left layout)
            var colX = new float[cols];
            var rowY = new float[rows];
            float total = Sum(colW, colUsed, 0, cols, dw);
            float x = pL;
            for (int i = 0; i < cols; i++)
            {
                colX[i] = rtl ? pL + total - (x - pL) - colW[i] : x;
                if (colUsed[i] && colW[i] > 0)
                    x += colW[i] + dw;
            }
            float y = pT;
            for (int i = 0; i < rows; i++)
            {
                rowY[i] = y;
                if (rowUsed[i] && rowH[i] > 0)
                    y += rowH[i] + dh;
            }
            if (!hasWidth)
                width = DxTool.FixTo1(Math.Max(pL + total + pR, MinWidth * k));
            if (!hasHeight)
                height = DxTool.FixTo1(Math.Max(pT + Sum(rowH, rowUsed, 0, rows, dh) + pB, MinHeight * k));

            // each element fills its cells
            foreach (DxElement e in items)
            {
                if (!natural.ContainsKey(e))
                {
                    if (!e.EmptyBounds)
                        e.SetBoundsEmpty();
                    continue;
                }
                Cell c = GetCellOf(e);
                float w = Sum(colW, colUsed, c.Column, c.ColumnSpan, dw);
                float h = Sum(rowH, rowUsed, c.Row, c.RowSpan, dh);
                if (w < DxTool.FixTo1(e.MinWidth * k) || h < DxTool.FixTo1(e.MinHeight * k) || w < 0.5f || h < 0.5f)
                {
                    e.SetBoundsEmpty();
                    continue;
                }
                float ex = rtl ? colX[c.Column + c.ColumnSpan - 1] : colX[c.Column];
                e.AutoSized = false;
                e.Layout(ref w, ref h, k);
                e.Bounds = new RectF(ex, rowY[c.Row], w, h);
            }
        }

        private struct SizeF2
        {
            public float W, H;

            public SizeF2(float w, float h)
            {
                W = w;
                H = h;
            }
        }

        // whether every column (row) of a span has a fixed size, and their total
        private static bool TryFixed(Dictionary<int, float> sizes, int first, int span, float k, float spacing, out float total)
        {
            total = 0f;
            for (int i = first; i < first + span; i++)
            {
                float v;
                if (!sizes.TryGetValue(i, out v) || v < 0)
                    return false;
                total += v * k;
            }
            total += spacing * (span - 1);
            return true;
        }

        private static void Grow(float[] sizes, Dictionary<int, float> given, int first, int span, float spacing, float need)
        {
            float have = spacing * (span - 1);
            int last = -1;
            for (int i = first; i < first + span; i++)
            {
                have += sizes[i];
                if (!given.ContainsKey(i))
                    last = i;
            }
            if (need > have && last >= 0)
                sizes[last] += need - have;
        }

        // fixed sizes as given, auto ones within their bounds, stars sharing the room left
        private static void Resolve(float[] sizes, bool[] used, Dictionary<int, float> given, Dictionary<int, float> min,
            Dictionary<int, float> max, float k, float spacing, bool hasRoom, float room)
        {
            float stars = 0f, usedRoom = 0f;
            int count = 0;
            for (int i = 0; i < sizes.Length; i++)
            {
                if (!used[i])
                    continue;
                count++;
                float v;
                if (given.TryGetValue(i, out v))
                {
                    if (v >= 0)
                        sizes[i] = v * k;
                    else
                    {
                        stars -= v;
                        continue;
                    }
                }
                else
                    sizes[i] = Clamp(sizes[i], min, max, i, k);
                usedRoom += sizes[i];
            }
            if (stars <= 0f)
                return;
            float left = Math.Max(0f, room - usedRoom - spacing * Math.Max(0, count - 1));
            if (!hasRoom)
            {
                // no room given: the stars keep their content's sizes, in their proportions
                float unit = 0f;
                for (int i = 0; i < sizes.Length; i++)
                {
                    float v;
                    if (used[i] && given.TryGetValue(i, out v) && v < 0)
                        unit = Math.Max(unit, sizes[i] / -v);
                }
                left = unit * stars;
            }
            for (int i = 0; i < sizes.Length; i++)
            {
                float v;
                if (used[i] && given.TryGetValue(i, out v) && v < 0)
                    sizes[i] = Clamp(left * -v / stars, min, max, i, k);
            }
        }

        private static float Clamp(float size, Dictionary<int, float> min, Dictionary<int, float> max, int i, float k)
        {
            float v;
            if (max != null && max.TryGetValue(i, out v) && size > v * k)
                size = v * k;
            if (min != null && min.TryGetValue(i, out v) && size < v * k)
                size = v * k;
            return size;
        }

        private static float Sum(float[] sizes, bool[] used, int first, int span, float spacing)
        {
            float total = 0f;
            int n = 0;
            for (int i = first; i < first + span && i < sizes.Length; i++)
            {
                if (used[i] && sizes[i] > 0)
                {
                    total += sizes[i];
                    n++;
                }
            }
            return n > 1 ? total + spacing * (n - 1) : total;
        }
    }

    /// <summary>A viewer of one content element larger than itself: the content is laid out at the viewer's zoom
    /// (when zooming is enabled) in its own size, placed by the alignments when it is smaller than the viewport (Spread
    /// stretches it to the viewport on that side: a thumbnails' flow with Spread down is one column as long as its
    /// thumbnails, at least the viewport's height) and scrolled by pixel offsets that are kept between 0 and the extent
    /// less the viewport.</summary>
    internal partial class DxScrollViewer : DxContentElement
    {
        private float _offsetX, _offsetY, _extentW, _extentH, _viewportW, _viewportH;
        private float _zoom = 1f;
        private bool _zoomingEnabled = true;
        private bool _doubleBuffered;

        public event EventHandler ScrollOffsetChanged;

        public event EventHandler ScrollExtentChanged;

        /// <summary>Whether the viewer draws through a back buffer (the host control always does).</summary>
        public bool DoubleBuffered
        {
            get { return _doubleBuffered; }
            set { _doubleBuffered = value; }
        }

        /// <summary>Whether the content is laid out at the viewer's ZoomFactor.</summary>
        public bool ZoomingEnabled
        {
            get { return _zoomingEnabled; }
            set { if (_zoomingEnabled != value) { _zoomingEnabled = value; SetDirty(); } }
        }

        /// <summary>The content's scale (when zooming is enabled).</summary>
        public float ZoomFactor
        {
            get { return _zoom; }
            set
            {
                if (value <= 0f)
                    throw new ArgumentOutOfRangeException("value");
                if (_zoom != value)
                {
                    _zoom = value;
                    if (Content != null)
                        Content.SetFlags(FLAG_DirtyLayout);
                    SetFlags(FLAG_DirtyLayout);
                    SetDirty();
                    Invalidate();
                }
            }
        }

        internal override float ChildZoom
        {
            get { return _zoomingEnabled ? ActualZoom * _zoom : ActualZoom; }
        }

        public float PixelHorizontalOffset
        {
            get { return _offsetX; }
        }

        public float PixelVerticalOffset
        {
            get { return _offsetY; }
        }

        /// <summary>The content's size in pixels.</summary>
        internal float ExtentWidth { get { return _extentW; } }

        internal float ExtentHeight { get { return _extentH; } }

        /// <summary>The room inside the padding, in pixels.</summary>
        internal float ViewportWidth { get { return _viewportW; } }

        internal float ViewportHeight { get { return _viewportH; } }

        /// <summary>Scrolls to the offsets, kept within the extent; repositions the content and tells the listeners.
        /// </summary>
        public void SetPixelScrollOffset(float x, float y)
        {
            x = Math.Max(0f, Math.Min(x, Math.Max(0f, _extentW - _viewportW)));
            y = Math.Max(0f, Math.Min(y, Math.Max(0f, _extentH - _viewportH)));
            if (x == _offsetX && y == _offsetY)
                return;
            _offsetX = x;
            _offsetY = y;
            DxElement c = Content;
            if (c != null && !c.EmptyBounds && !EmptyBounds)
            {
                float pL, pT, pR, pB;
                bool rtl = RightToLeft;
                Padding.Read(out pL, out pT, out pR, out pB, ActualZoom, rtl);
                PlaceContent(c, PixelWidth, PixelHeight, c.PixelWidth, c.PixelHeight, pL, pT, pR, pB, rtl);
            }
            Invalidate();
            EventHandler h = ScrollOffsetChanged;
            if (h != null)
                h(this, EventArgs.Empty);
        }

        /// <summary>Scrolls the least that shows a descendant element with its overpan (device-independent units, at
        /// most half the viewport) around it on each side, from the given offsets (pixels; negative: the present ones),
        /// such as the offset the viewer had when it was last shown.</summary>
        public void ScrollIntoView(DxElement element, float overpanX, float overpanY, float offsetX, float offsetY)
        {
            RectF r;
            if (Content == null || !GetChildBounds(element, false, out r))
                return;
            float pL, pT, pR, pB;
            Padding.Read(out pL, out pT, out pR, out pB, ActualZoom, RightToLeft);
            // the element in the content's pixels at the present offsets
            float left = r.Left - Content.PixelLeft, top = r.Top - Content.PixelTop;
            float k = ChildZoom;
            float x = Fit(_offsetX, left, r.Width, _viewportW, Overpan(overpanX, k, _viewportW), offsetX);
            float y = Fit(_offsetY, top, r.Height, _viewportH, Overpan(overpanY, k, _viewportH), offsetY);
            SetPixelScrollOffset(x, y);
        }

        private static float Overpan(float overpan, float k, float viewport)
        {
            if (float.IsNaN(overpan) || overpan <= 0f)
                return 0f;
            return Math.Min(overpan * k, viewport / 2f);
        }

        private static float Fit(float offset, float start, float length, float viewport, float overpan, float from)
        {
            if (from >= 0f)
                offset = from;
            if (start - overpan < offset)
                return start - overpan;
            if (start + length + overpan > offset + viewport)
                return Math.Min(start - overpan, start + length + overpan - viewport);
            return offset;
        }

        /// <summary>The content takes its own size (or its target size) on each side, free of the viewport: what is
        /// larger scrolls; Spread on a side stretches a smaller content to the viewport there.</summary>
        internal override void MeasureContent(DxElement c, float roomW, float roomH, float kc, out float cw, out float ch)
        {
            cw = c.AutoWidth ? 0f : c.TargetWidth * kc;
            ch = c.AutoHeight ? 0f : c.TargetHeight * kc;
            c.AutoSized = cw == 0 || ch == 0;
            c.Layout(ref cw, ref ch, kc);
            bool stretchW = HorizontalAlignment == DxAlignment.Spread && cw < roomW;
            bool stretchH = VerticalAlignment == DxAlignment.Spread && ch < roomH;
            if (stretchW || stretchH)
            {
                if (stretchW)
                    cw = roomW;
                if (stretchH)
                    ch = roomH;
                c.SetFlags(FLAG_DirtyLayout);
                c.Layout(ref cw, ref ch, kc);
            }
            // the content sizes itself: a change in it lays the viewer out again
            c.AutoSized = true;
        }

        // the extent and the viewport follow the layout; the offsets are kept within them
        internal override void ContentLaidOut(float width, float height, float cw, float ch, float pL, float pT, float pR, float pB, bool rtl)
        {
            bool extentChanged = cw != _extentW || ch != _extentH;
            _extentW = cw;
            _extentH = ch;
            _viewportW = Math.Max(0f, width - pL - pR);
            _viewportH = Math.Max(0f, height - pT - pB);
            float ox = _offsetX, oy = _offsetY;
            _offsetX = Math.Max(0f, Math.Min(_offsetX, Math.Max(0f, _extentW - _viewportW)));
            _offsetY = Math.Max(0f, Math.Min(_offsetY, Math.Max(0f, _extentH - _viewportH)));
            base.ContentLaidOut(width, height, cw, ch, pL, pT, pR, pB, rtl);
            if (extentChanged && ScrollExtentChanged != null)
                ScrollExtentChanged(this, EventArgs.Empty);
            if ((ox != _offsetX || oy != _offsetY) && ScrollOffsetChanged != null)
                ScrollOffsetChanged(this, EventArgs.Empty);
        }

        // smaller than the viewport: placed by the alignment; larger: moved by the offset (from the right in
        // right-to-left layout)
        internal override void PlaceContent(DxElement c, float width, float height, float cw, float ch,
            float pL, float pT, float pR, float pB, bool rtl)
        {
            float vw = width - pL - pR, vh = height - pT - pB;
            float x = cw <= vw ? DxTool.Align(DxTool.AdjustRtl(HorizontalAlignment, rtl), vw, cw)
                : (rtl ? -(cw - vw - _offsetX) : -_offsetX);
            float y = ch <= vh ? DxTool.Align(VerticalAlignment, vh, ch) : -_offsetY;
            c.Bounds = new RectF(pL + x, pT + y, cw, ch);
        }

        // the content is drawn and hit only within the viewport
        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            RenderBackground(offsetX, offsetY, clipRect);
            RectF view = ViewportBounds;
            view.Offset(offsetX, offsetY);
            clipRect.IntersectFast(ref view);
            if (clipRect.HasSpace)
                base.Render(offsetX, offsetY, clipRect);
        }

        partial void RenderBackgroundCore(float offsetX, float offsetY, RectF clipRect);

        private void RenderBackground(float offsetX, float offsetY, RectF clipRect)
        {
            RenderBackgroundCore(offsetX, offsetY, clipRect);
        }

        // the viewport in the parent's pixels
        private RectF ViewportBounds
        {
            get
            {
                float pL, pT, pR, pB;
                Padding.Read(out pL, out pT, out pR, out pB, ActualZoom, RightToLeft);
                RectF b = Bounds;
                return new RectF(b.Left + pL, b.Top + pT, Math.Max(0f, b.Width - pL - pR), Math.Max(0f, b.Height - pT - pB));
            }
        }

        internal override DxElement HitTest(float x, float y)
        {
            if (!ViewportBounds.Contains(x, y))
                return IsVisible && !EmptyBounds && Bounds.Contains(x, y) ? this : null;
            return base.HitTest(x, y);
        }
    }

    /// <summary>A panel placing its elements one after another: left to right in rows that wrap at the panel's width,
    /// or top down in columns that wrap at its height (each element at its own size, the rows or columns as thick
    /// as their thickest element, the spacings between).</summary>
    internal class DxFlowPanel : DxBasePanel
    {
        private DxFlowDirection _direction = DxFlowDirection.LeftToRight;

        public DxFlowDirection FlowDirection
        {
            get { return _direction; }
            set { if (_direction != value) { _direction = value; SetDirty(); Invalidate(); } }
        }

        internal override void Layout(ref float width, ref float height, float k)
        {
            if (CheckLayout(ref width, ref height, k))
                return;
            bool rtl = RightToLeft;
            float pL, pT, pR, pB;
            Padding.Read(out pL, out pT, out pR, out pB, k, rtl);
            bool across = _direction == DxFlowDirection.LeftToRight;
            // "main" runs along a row (a column top down), "cross" from row to row
            float room = across ? (width > 0 ? width - pL - pR : float.MaxValue) : (height > 0 ? height - pT - pB : float.MaxValue);
            float dMain = (across ? HorizontalSpacing : VerticalSpacing) * k;
            float dCross = (across ? VerticalSpacing : HorizontalSpacing) * k;
            float main = 0f, cross = 0f, line = 0f, longest = 0f;
            bool first = true;
            IList<DxElement> items = Elements.InnerList;
            var places = new List<KeyValuePair<DxElement, RectF>>();
            foreach (DxElement e in items)
            {
                if (!e.Visible)
                    continue;
                float w = e.AutoWidth ? 0f : e.TargetWidth * k, h = e.AutoHeight ? 0f : e.TargetHeight * k;
                e.AutoSized = w == 0 || h == 0;
                e.Layout(ref w, ref h, k);
                if (w < 0.5f || h < 0.5f)
                {
                    e.SetBoundsEmpty();
                    continue;
                }
                float len = across ? w : h, thick = across ? h : w;
                if (!first && main + dMain + len > room)
                {
                    // wrap to the next row (column)
                    cross += line + dCross;
                    main = 0f;
                    line = 0f;
                    first = true;
                }
                float at = first ? 0f : main + dMain;
                places.Add(new KeyValuePair<DxElement, RectF>(e, across ? new RectF(at, cross, w, h) : new RectF(cross, at, w, h)));
                main = at + len;
                line = Math.Max(line, thick);
                longest = Math.Max(longest, main);
                first = false;
            }
            float usedMain = longest, usedCross = places.Count == 0 ? 0f : cross + line;
            if (width == 0)
                width = DxTool.FixTo1(Math.Max(pL + pR + (across ? usedMain : usedCross), MinWidth * k));
            if (height == 0)
                height = DxTool.FixTo1(Math.Max(pT + pB + (across ? usedCross : usedMain), MinHeight * k));
            float inner = width - pL - pR;
            foreach (KeyValuePair<DxElement, RectF> p in places)
            {
                RectF r = p.Value;
                float x = rtl ? inner - r.Right : r.Left;
                p.Key.Bounds = new RectF(pL + x, pT + r.Top, r.Width, r.Height);
            }
        }
    }
}
