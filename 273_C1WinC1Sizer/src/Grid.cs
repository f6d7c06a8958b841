using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

namespace C1.Win.C1Sizer
{
    /// <summary>
    /// Manages a set of resizable <see cref="Row"/>
    /// or <see cref="Column"/> objects.
    /// </summary>
    public class Grid
    {
        #region Ctors
        internal Grid(C1Sizer sizer)
        {
            // initialize
            _sizer = sizer;
            _draggingSplitter = null;
            _rows = new RowCollection(this, 1);
            _cols = new ColumnCollection(this, 1);
            UpdateLayout();
            // Runs after UpdateLayout, so reference sizes are the laid-out sizes.
            SaveBandSizes();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the <see cref="C1Sizer"/> that is associated with this <see cref="Grid"/>.
        /// </summary>
        public C1Sizer Sizer
        {
            get { return _sizer; }
        }

        /// <summary>
        /// Gets the rows collection.
        /// </summary>
        [Browsable(false)]
        public RowCollection Rows
        {
            get { return _rows; }
        }

        /// <summary>
        /// Gets the columns collection.
        /// </summary>
        [Browsable(false)]
        public ColumnCollection Columns
        {
            get { return _cols; }
        }

        /// <summary>
        /// Clears the content of the <see cref="Grid"/> by resetting the grid to a single cell.
        /// </summary>
        public void Clear()
        {
            // Clearing disables grid auto-sizing, so a rebuilt single cell is not resized as a
            // generated grid.
            _sizer.AutoSizeMode = AutoSizeEnum.None;
            _rows = new RowCollection(this, 1);
            _cols = new ColumnCollection(this, 1);
            UpdateLayout();
            SaveBandSizes();
        }

        /// <summary>
        /// Auto-generates the <see cref="Grid"/> to approximately match the controls in the <see cref="C1Sizer"/>.
        /// </summary>
        public void AutoGenerate()
        {
            // collect all control edges (top, left, right, bottom)
            ArrayList alRows = new ArrayList();
            ArrayList alColumns = new ArrayList();
            foreach (Control control in _sizer.Controls)
            {
                // Top and left edges are stored one splitter width early, so the splitter gap ends
                // where the control starts.
                alRows.Add((control.Bounds.Top - _sizer.SplitterWidth));
                alColumns.Add((control.Bounds.Left - _sizer.SplitterWidth));
                alRows.Add(control.Bounds.Bottom);
                alColumns.Add(control.Bounds.Right);
            }

            // sort and cleanup all collected sizes
            alRows.Sort();
            alColumns.Sort();

            // remove spurious rows and columns
            Rectangle rc = _sizer.ClientRectangle;
            Padding padding = AddPadding(_sizer.Border.Thickness, _sizer.Padding);
            // Edges past this point would leave the last band smaller than a splitter.
            int cx = rc.Width - padding.Right - _sizer.SplitterWidth;
            int cy = rc.Height - padding.Bottom - _sizer.SplitterWidth;
            Cleanup(alRows, padding.Top, cy);
            Cleanup(alColumns, padding.Left, cx);

            // add last ones to form table
            alRows.Add(rc.Height - padding.Bottom);
            // Like the row edge above, the far padding edge closes the last band so the grid fills
            // the client area.
            alColumns.Add(rc.Width - padding.Right);

            // build sizes array
            int[] rowSizes = new int[alRows.Count];
            // Each entry is the end of a band, so its size is the distance from the previous end
            // plus one splitter. With Top = 4, splitter 6 and ends 100, 200, the sizes are 96 and
            // 94.
            int pos = padding.Top;
            for (int i = 0; i < alRows.Count; i++)
            {
                rowSizes[i] = ((int)alRows[i] - pos);
                pos += rowSizes[i] + _sizer.SplitterWidth;
            }
            int[] colSizes = new int[alColumns.Count];
            pos = padding.Left;
            for (int i = 0; i < alColumns.Count; i++)
            {
                colSizes[i] = ((int)alColumns[i] - pos);
                pos += colSizes[i] + _sizer.SplitterWidth;
            }

            // build sizes bands
            Clear();
            // Counts are set before SetSizes so each array has one entry per band.
            Rows.Count = rowSizes.Length;
            Columns.Count = colSizes.Length;
            Rows.SetSizes(rowSizes);
            Columns.SetSizes(colSizes);
            // Set after Clear, because Clear resets AutoSizeMode to None.
            _sizer.AutoSizeMode = AutoSizeEnum.Grid;
        }
        /// <summary>
        /// Adds each side. It combines border thickness with padding.
        /// </summary>
        internal static Padding AddPadding(Padding p1, Padding p2)
        {
            return new Padding(p1.Left + p2.Left, p1.Top + p2.Top, p1.Right + p2.Right, p1.Bottom + p2.Bottom);
        }
        /// <summary>
        /// Shrinks r by p on every side. A 100x50 rectangle at 0,0 with padding 5 becomes 90x40 at
        /// 5,5.
        /// </summary>
        internal static Rectangle Inflate(Rectangle r, Padding p)
        {
            r.Width -= p.Left + p.Right;
            r.Height -= p.Top + p.Bottom;
            r.X += p.Left; r.Y += p.Top;
            return r;
        }
        /// <summary>
        /// Gets the <see cref="Splitter"/> object being dragged, or null.
        /// </summary>
        [Browsable(false)]
        public Splitter DraggingSplitter
        {
            get { return _draggingSplitter; }
        }
        /// <summary>
        /// Gets or sets an array of objects selected in the <see cref="C1Sizer"/>.
        /// </summary>
        [Browsable(false)]
        public object[] SelectedObjects
        {
            get { return _selectedObjects; }
            set { _selectedObjects = value; }
        }
        #endregion

        #region Public event handlers
        /// <summary>
        /// Handles mouse down events on the C1Sizer.
        /// </summary>
        /// <param name="e">A MouseEventArgs object that contains the event data.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void HandleMouseDown(MouseEventArgs e)
        {
            // left-click starts drag/resize operations, other buttons release if dragging
            if (e.Button != MouseButtons.Left)
            {
                // A non-left button cancels the drag. Drawing the marquee again at the same
                // rectangle removes it, as the move handler also relies on.
                if (_draggingSplitter != null)
                {
                    _sizer.DrawMarquee(_draggingSplitter._rc);
                    _draggingSplitter = null;
                }
                return;
            }

            // find row splitter and get ready to drag
            for (int i = 0; i < _rows._bands.Count - 1; i++)
            {
                Band b1 = _rows._bands[i] as Band;
                Band b2 = _rows._bands[i + 1] as Band;
                // Outside design mode only bands marked as splitters can be dragged. In design
                // mode every gap can.
                if (b1._isSplitter || DesignMode)
                {
                    // The splitter is the gap between the end of b1 and the start of b2. Rows are
                    // tested first, so they win where the gaps cross.
                    if (e.Y >= b1.Position + b1.Size && e.Y < b2.Position)
                    {
                        // SplitterMoving is raised before the drag state exists.
                        _sizer._OnSplitterMoving(new C1SizerEventArgs(e.X, e.Y, b1));
                        _draggingSplitter = new Splitter(b1);
                        _sizer.DrawMarquee(_draggingSplitter._rc);
                        return;
                    }
                }
            }

            // find columns splitter and get ready to drag
            for (int i = 0; i < _cols._bands.Count - 1; i++)
            {
                Band b1 = _cols._bands[i] as Band;
                Band b2 = _cols._bands[i + 1] as Band;
                if (b1._isSplitter || DesignMode)
                {
                    if (e.X >= b1.Position + b1.Size && e.X < b2.Position)
                    {
                        _sizer._OnSplitterMoving(new C1SizerEventArgs(e.X, e.Y, b1));
                        _draggingSplitter = new Splitter(b1);
                        _sizer.DrawMarquee(_draggingSplitter._rc);
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Handles mouse up events on the C1Sizer.
        /// </summary>
        /// <param name="e">A MouseEventArgs object that contains the event data.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void HandleMouseUp(MouseEventArgs e)
        {
            if (_draggingSplitter == null) return;

            // figure out by how much the splitter was actually moved
            int dPos = _draggingSplitter.Position - _draggingSplitter._initialPos;
            // b1 is never the last band, because hit testing only picks bands that have a
            // successor.
            Band b1 = _draggingSplitter._band;

            // update band sizes
            b1.SetSize(b1.Size + dPos, false);
            int idx = b1._collection._bands.IndexOf(b1);
            Band b2 = (Band)b1._collection._bands[idx + 1];
            // b2 shifts and shrinks by the same amount b1 grows, so the combined size of the pair
            // stays the same.
            b2.Position += dPos;
            b2.SetSize(b2.Size - dPos, false);
            // The dragged sizes become the new reference sizes.
            SaveBandSizes();

            // release splitter
            _sizer.DrawMarquee(_draggingSplitter._rc);
            // The marquee is erased and the drag cleared before UpdateLayout invalidates and
            // repaints.
            _draggingSplitter = null;
            UpdateLayout();
            _sizer.SnapToGrid();

            // this is a tad bit weird (because it's the release anchor,
            // not the actual release position), but works fine...
            _sizer._OnSplitterMoved(new C1SizerEventArgs(e.X, e.Y, b1));
        }
        /// <summary>
        /// Handles mouse move events on the C1Sizer.
        /// </summary>
        /// <param name="e">A MouseEventArgs object that contains the event data.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void HandleMouseMove(MouseEventArgs e)
        {
            // hovering, no button is down
            if (e.Button == MouseButtons.None)
            {
                for (int i = 0; i < _rows._bands.Count - 1; i++)
                {
                    Band b1 = _rows._bands[i] as Band;
                    Band b2 = _rows._bands[i + 1] as Band;
                    if (b1._isSplitter || DesignMode)
                    {
                        if (e.Y >= b1.Position + b1.Size && e.Y < b2.Position)
                        {
                            _sizer.SetCursor(Cursors.HSplit);
                            return;
                        }
                    }
                }

                // find columns splitter under the mouse
                for (int i = 0; i < _cols._bands.Count - 1; i++)
                {
                    Band b1 = _cols._bands[i] as Band;
                    Band b2 = _cols._bands[i + 1] as Band;
                    if (b1._isSplitter || DesignMode)
                    {
                        if (e.X >= b1.Position + b1.Size && e.X < b2.Position)
                        {
                            _sizer.SetCursor(Cursors.VSplit);
                            return;
                        }
                    }
                }

                // not resizing splitters, use default cursor
                _sizer.SetCursor(null);
                return;
            }

            // drag splitters while moving
            if ((e.Button & MouseButtons.Left) != 0 && _draggingSplitter != null)
            {
                int splWidth = _sizer._splitterWidth;
                Band b1 = _draggingSplitter._band;
                // Centres the splitter on the cursor.
                int newPos = (b1 is Row) ? e.Y - splWidth / 2 : e.X - splWidth / 2;
                int idx = b1._collection._bands.IndexOf(b1);
                Band b2 = (Band)b1._collection._bands[idx + 1];
                // The clamp lets either band shrink to zero but not past it. With b2 at 200, size
                // 100 and splitter 6, max is 294.
                int min = b1.Position;
                int max = b2.Position + b2.Size - splWidth;
                if (newPos < min) newPos = min;
                if (newPos > max) newPos = max;
                // The marquee is redrawn only on a real change, avoiding needless erase and draw
                // pairs.
                if (newPos != _draggingSplitter.Position)
                {
                    _sizer.DrawMarquee(_draggingSplitter._rc);
                    _draggingSplitter.Position = newPos;
                    _sizer.DrawMarquee(_draggingSplitter._rc);
                }
                return;
            }

            // not resizing splitters, use default cursor
            _sizer.SetCursor(null);
        }
        #endregion

        #region Implementation details
        #region Private
        /// <summary>
        /// Updates the layout of the rows and columns and redraws the grid.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UpdateLayout()
        {
            // Skips work until the sizer and both collections exist.
            if (_rows != null && _cols != null && _sizer != null)
            {
                // update bands
                _rows.UpdateLayout(true);
                _cols.UpdateLayout(false);

                // redraw grid
                _sizer.Invalidate();
            }
        }
        internal void DrawGrid(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Half a splitter width places the fixed-size marks in the middle of the gap before a
            // cell.
            int ofs = _sizer.SplitterWidth / 2;

            // if no controls, draw instructions to define the grid
            if (Rows.Count == 1 && Columns.Count == 1 && _sizer.Controls.Count == 0)
            {
                // get design-time message
                string s = Strings.DesignTimeMessage;

                // center it
                StringFormat sf = new StringFormat(StringFormat.GenericDefault);
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                // The message is centred in the area inside the border and padding.
                Rectangle rc = _sizer.ClientRectangle;
                rc = Inflate(rc, _sizer.Border.Thickness);
                rc = Inflate(rc, _sizer.Padding);
                g.DrawString(s, _sizer.Font, Brushes.Black, rc, sf);
                return;
            }

            // Draw the grid: 3D border for everything, solid splitters, fixed bands in red
            Brush brush = SystemBrushes.ControlDark;
            foreach (Column colDiv in _cols._bands)
            {
                // gray borders among cells, dark gray background for splitters
                foreach (Row rowDiv in _rows._bands)
                {
                    Rectangle rc = Rectangle.Intersect(colDiv._rc, rowDiv._rc);
                    ControlPaint.DrawBorder3D(g, rc, Border3DStyle.SunkenOuter);
                    // The gap after the last band is not filled, because it has no following band
                    // to resize.
                    if (rowDiv._isSplitter && rowDiv.Index < _rows.Count - 1)
                    {
                        Splitter splitter = new Splitter(rowDiv);
                        g.FillRectangle(brush, splitter._rc);
                    }
                }
                if (colDiv._isSplitter && colDiv.Index < _cols.Count - 1)
                {
                    Splitter splitter = new Splitter(colDiv);
                    g.FillRectangle(brush, splitter._rc);
                }
            }

            // red indicators for fixed sizes
            foreach (Column colDiv in _cols._bands)
            {
                foreach (Row rowDiv in _rows._bands)
                {
                    Rectangle rc = Rectangle.Intersect(colDiv._rc, rowDiv._rc);
                    if (rowDiv._isFixedSize)
                    {
                        Point p1 = new Point(rc.Left - ofs, rc.Top);
                        Point p2 = new Point(rc.Left - ofs, rc.Bottom);
                        g.DrawLine(Pens.Red, p1, p2);
                    }
                    if (colDiv._isFixedSize)
                    {
                        Point p1 = new Point(rc.Left, rc.Top - ofs);
                        Point p2 = new Point(rc.Right, rc.Top - ofs);
                        g.DrawLine(Pens.Red, p1, p2);
                    }
                }
            }
        }
        /// <summary>
        /// True only when the sizer is sited and its site reports design mode.
        /// </summary>
        internal bool DesignMode
        {
            get
            {
                return _sizer.Site != null && _sizer.Site.DesignMode;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DialogResult ConfirmClear()
        {
            return MessageBox.Show(Strings.ConfirmClearGrid, "C1Sizer", MessageBoxButtons.YesNo);
        }
        /// <summary>
        /// Records each band's current size as its reference size. This is called after
        /// construction, clearing, generation and every completed drag.
        /// </summary>
        internal void SaveBandSizes()
        {
            foreach (Row b in _rows)
                b._refSize = b.Size;
            foreach (Column b in _cols)
                b._refSize = b.Size;
        }
        /// <summary>
        /// Drops edges on or outside (min, max), then edges closer than h to the previous in-range
        /// edge. The list must be sorted. n moves to every in-range edge, removed or not, so with h
        /// = 8 the edges 50, 55, 60 keep only 50.
        /// </summary>
        void Cleanup(ArrayList al, int min, int max)
        {
            int n = 0;
            // The floor of 1 still drops duplicate edges when SplitterWidth is 0.
            int h = Math.Max(2 * _sizer.SplitterWidth, 1);
            for (int i = 0; i < al.Count; i++)
            {
                int col = (int)al[i];
                if (col <= min || col >= max)
                    al.RemoveAt(i--);
                else
                {
                    if (col - n < h)
                        al.RemoveAt(i--);
                    n = col;
                }
            }
        }
        internal C1Sizer _sizer;
        internal RowCollection _rows;    // window is vertically divided by rows
        internal ColumnCollection _cols; // window is horizontally divided by columns
        internal Splitter _draggingSplitter;
        internal object[] _selectedObjects;
        #endregion
        #endregion
    }
}
