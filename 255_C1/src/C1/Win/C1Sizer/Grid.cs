using System;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using C1.Win.Localization;

namespace C1.Win.C1Sizer
{
    /// <summary>
    /// Contains business rules that govern the grid activity.
    /// </summary>
    public class Grid
	{
		// used by Columns and Rows properties.
		internal C1Sizer         _ownerControl;

		// use these instead of C1Sizer.ControlGrid.Columns and Rows..
        internal RowCollection   _rows;
        internal ColumnCollection _columns;

        // currently dragging splitter (or null if not dragging)
		internal Splitter   _draggingSplitter;

        // selected objects OR the object to show properties for
        internal object[] _selectedObjects;

		// ** ctor.
		internal Grid(C1Sizer ownerControl)
		{
			_ownerControl = ownerControl;

			// no dragging splitter
			_draggingSplitter = null;

			// initialize to 1x1
            _rows    = new RowCollection(this, 1);
			_columns = new ColumnCollection(this, 1);
			UpdateLayout();

			// take bands' snapshots for change-tracking
			StoreBandsSnapshot();
		}

		// clears everything
		public void Clear()
		{
			_ownerControl.AutoSizeMode = AutoSizeEnum.None;
			_rows     = new RowCollection(this, 1);
			_columns  = new ColumnCollection(this, 1);
			UpdateLayout();
			StoreBandsSnapshot();
		}

		// basic access to the owner C1Sizer.
		/// <summary>
		/// Gets the C1Sizer instance that owns this grid.
		/// </summary>
		public C1Sizer Sizer
		{
            get { return _ownerControl; }
		}

		// access to Rows and Columns collections.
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
			get { return _columns; }
		}

		// generate rows and columns on existing controls' boundaries
		/// <summary>
		/// Subdivides a user interface layout into rows and columns based on the design-time locations of its controls.
		/// </summary>
		public void AutoGenerate()
		{
			// get coordinates
			ArrayList rr = new ArrayList();
			ArrayList cc = new ArrayList();
			foreach (Control c in _ownerControl.Controls)
			{
                // The top and left edges are moved back by one splitter width so the splitter
                // lands just before the control and the control starts exactly at its band's
                // position.
                rr.Add(c.Bounds.Top - _ownerControl.SplitterWidth);
				cc.Add(c.Bounds.Left - _ownerControl.SplitterWidth);
				rr.Add(c.Bounds.Bottom);
				cc.Add(c.Bounds.Right);
			}
			// Sorting lets AdjustRange drop near-duplicates by comparing each coordinate only with
			// the previous one.
			rr.Sort(); cc.Sort();

			// add control client rect 
			Rectangle rc = _ownerControl.ClientRectangle;
			Padding rcPadding = __Add(_ownerControl.Border.Thickness, _ownerControl.Padding);
			// Coordinates at or past the far edge minus one splitter width are dropped, because
			// the closing edge is added separately below.
			int cx = rc.Width  - rcPadding.Right - _ownerControl.SplitterWidth;
			int cy = rc.Height - rcPadding.Bottom - _ownerControl.SplitterWidth;

			// remove out-of-range and closely-spaced coordinates
            AdjustRange(rr, rcPadding.Top, cy);
			AdjustRange(cc, rcPadding.Left, cx);

			// close the last row and column at the client edges
            rr.Add(rc.Height - rcPadding.Bottom);
			cc.Add(rc.Width - rcPadding.Right);

			// convert to sizes.
			int[] rs = new int[rr.Count];
            int position = rcPadding.Top;
            int splitterWidth = _ownerControl.SplitterWidth;
			for (int i = 0; i < rr.Count; i++)
			{
				// Each entry is the end of a band, so size = end minus start, and the next band
				// starts one splitter past this end. For example, with top padding 0, splitter
				// width 4 and ends 100 and 250, the sizes are 100 and 146.
				rs[i] = (int)rr[i] - position;
				position += rs[i] + splitterWidth;
			}
			int[] cs = new int[cc.Count];
            position = rcPadding.Left;
			for (int i = 0; i < cc.Count; i++)
			{
				cs[i] = (int)cc[i] - position;
				position += cs[i] + splitterWidth;
			}

			// now clear the grid and create bands
			Clear();
			// Count is set before SetSizes, which ignores entries beyond Count.
			Rows.Count = rs.Length;
			Columns.Count = cs.Length;
			Rows.SetSizes(rs);
			Columns.SetSizes(cs);

			// activate grid mode
			this._ownerControl.AutoSizeMode = AutoSizeEnum.Grid;
		}
        static internal Padding __Add(Padding paddings1, Padding paddings2)
        {
            return new Padding(paddings1.Left + paddings2.Left, paddings1.Top + paddings2.Top, paddings1.Right + paddings2.Right, paddings1.Bottom + paddings2.Bottom);
        }
        static internal Rectangle __Add(Rectangle rc, Padding paddings)
        {
            // The size shrinks by both sides and the origin moves by the leading side only, so the
            // rectangle keeps its far edges inset by the right and bottom values.
            rc.Width -= paddings.Left + paddings.Right;
            rc.Height -= paddings.Top + paddings.Bottom;
            rc.X += paddings.Left;
            rc.Y += paddings.Top;
            return rc;
        }

		// gets the dragging splitter (or null)
        /// <summary>
        /// Gets the current splitter during a drag operation or null if no splitter is being dragged.
        /// </summary>
		[Browsable(false)]
        public Splitter DraggingSplitter
		{ 
			get { return _draggingSplitter; }
		}

		// get/set selected objects
        /// <summary>
        /// Gets and sets the collection of selected objects to be shown in the design-time properties window when single or multiple objects are selected.
        /// </summary>
		[Browsable(false)]
        public object[] SelectedObjects
		{
            get { return _selectedObjects; }
            set { _selectedObjects = value; }
		}

        /// <summary>
        /// Dispatches mouse down events to the splitters
        /// </summary>
        /// <param name="e">Event data.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void HandleMouseDown(MouseEventArgs e)
        {
            // did the user click a splitter?
            if (e.Button != MouseButtons.Left)
            {
                // A non-left button cancels any drag in progress and repaints where its splitter
                // was drawn.
                if (_draggingSplitter != null)
                {
                    _ownerControl.InvalidateRect(_draggingSplitter._rc);
                    _draggingSplitter = null;
                }
                return;
            }
            // Only gaps between neighbouring bands are hit-tested, so the last band never gets a
            // splitter. In design mode every gap can be dragged, even where IsSplitter is false.
            for (int i = 0; i < _rows._bands.Count - 1; i++)
            {
                Row r0 = _rows._bands[i] as Row;
                Row r1 = _rows._bands[i + 1] as Row;
                if (r0.IsSplitter || DesignMode)
                {
                    // The hit area is the gap from the end of r0 to the start of r1, which is one
                    // splitter width wide after layout.
                    if (e.Y >= r0.Position + r0.Size && e.Y < r1.Position)
                    {
                        // raise the resizing event
                        _ownerControl.OnBeforeResize(new C1SizerEventArgs(e.X, e.Y, r0));

                        // The splitter records its starting position here, and HandleMouseUp
                        // measures the drag delta from it.
                        _draggingSplitter = new Splitter(r0);
                        _ownerControl.InvalidateRect(_draggingSplitter._rc);
                        return;
                    }
                }
            }
            for (int i = 0; i < _columns._bands.Count - 1; i++)
            {
                Column c0 = _columns._bands[i] as Column;
                Column c1 = _columns._bands[i + 1] as Column;
                if (c0.IsSplitter || DesignMode)
                {
                    if (e.X >= c0.Position + c0.Size && e.X < c1.Position)
                    {
                        // raise the resizing event
                        _ownerControl.OnBeforeResize(new C1SizerEventArgs(e.X, e.Y, c0));

                        _draggingSplitter = new Splitter(c0);
                        _ownerControl.InvalidateRect(_draggingSplitter._rc);
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Dispatches mouse up events to the splitters
        /// </summary>
        /// <param name="e">Event data.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void HandleMouseUp(MouseEventArgs e)
        {
            // are we dragging a splitter?
            if (_draggingSplitter == null) return;

            // update sizes
            int delta = _draggingSplitter.Position - _draggingSplitter._position0;
            Band band = _draggingSplitter._band;
            band.SetSize(band.Size + delta, false);
            int index = band._collectionBase._bands.IndexOf(band);
            Band nextBand = band._collectionBase._bands[index + 1] as Band;
            nextBand.Position += delta;
            nextBand.SetSize(nextBand.Size - delta, false);

            // update grid
            StoreBandsSnapshot();
            _ownerControl.InvalidateRect(_draggingSplitter._rc);
            _draggingSplitter = null;
            UpdateLayout();

            // snap child controls to new borders
            _ownerControl.SnapToGrid();

            // raise the resizing event
            _ownerControl.OnAfterResize(new C1SizerEventArgs(e.X, e.Y, band));
        }

        /// <summary>
        /// Dispatches mouse move events to the splitters
        /// </summary>
        /// <param name="e">Event data.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void HandleMouseMove(MouseEventArgs e)
        {
            // With no button pressed, only the cursor is updated, using the same gap test as
            // HandleMouseDown.
            if ((int)e.Button == 0)
            {
                for (int i = 0; i < _rows._bands.Count-1; i++)
                {
                    Row r0 = _rows._bands[i] as Row;
                    Row r1 = _rows._bands[i + 1] as Row;
                    if (r0.IsSplitter || DesignMode)
                    {
                        if (e.Y >= r0.Position + r0.Size && e.Y < r1.Position)
                        {
                            _ownerControl.ControlCursor = Cursors.HSplit;
                            return;
                        }
                    }
                }
                for (int i = 0; i < _columns._bands.Count-1; i++)
                {
                    Column c0 = _columns._bands[i] as Column;
                    Column c1 = _columns._bands[i + 1] as Column;
                    if (c0.IsSplitter || DesignMode)
                    {
                        if (e.X >= c0.Position + c0.Size && e.X < c1.Position)
                        {
                            _ownerControl.ControlCursor = Cursors.VSplit;
                            return;
                        }
                    }
                }
                _ownerControl.ControlCursor = null;
                return;
            }

            // are we dragging a splitter?
            if ((e.Button & MouseButtons.Left) != 0 && _draggingSplitter != null)
            {
                int minPos, maxPos, newPos;
                int splitterWidth = _ownerControl.SplitterWidth;
                Band band = _draggingSplitter._band;
                // The mouse is centred on the splitter by subtracting half its width.
                newPos = (band is Row) ? e.Y - splitterWidth/2 : e.X - splitterWidth/2; 
                
                // get adjacent bands
                int index = band._collectionBase._bands.IndexOf(band);
                Band next = band._collectionBase._bands[index + 1] as Band;

                // calculate min and max positions
                minPos = band.Position;
                maxPos = next.Position + next.Size - splitterWidth;

                // adjust coordinates
                if (newPos < minPos) newPos = minPos;
                if (newPos > maxPos) newPos = maxPos;

                // break if it hasn't changed
                if (newPos == _draggingSplitter.Position) return;

                // The old rectangle and the new one are both invalidated so the old splitter image
                // is erased.
                _ownerControl.InvalidateRect(_draggingSplitter._rc);
                _draggingSplitter.Position = newPos;
                _ownerControl.InvalidateRect(_draggingSplitter._rc);
                return;
            }

            _ownerControl.ControlCursor = null;
        }

        // update the grid
        /// <summary>
        /// Updates the rows and columns after changes to their definitions.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UpdateLayout()
        {
            // Collections are created one after another in the constructor, so this guard skips
            // layout until both exist.
            if (!(_rows == null || _columns == null || _ownerControl == null))
            {
                _rows.UpdateLayout(true);
                _columns.UpdateLayout(false);
                _ownerControl.Invalidate();
            }
        }

		// paint adjacent panels with 3D borders, splitters and fixed-size markers.
        internal void Paint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Half the splitter width puts the fixed-size markers in the middle of the splitter
            // gap.
            int dx = _ownerControl.SplitterWidth / 2;

            // special case: no children: print help message
            if (Rows.Count == 1 && Columns.Count == 1 && _ownerControl.Controls.Count == 0)
            {
                string s = Strings.DesignTimeMessage;
                StringFormat fmt = new StringFormat(StringFormat.GenericDefault);
                fmt.Alignment = StringAlignment.Center;
                fmt.LineAlignment = StringAlignment.Center;
                Rectangle rc = _ownerControl.ClientRectangle;
                rc = __Add(rc, _ownerControl.Border.Thickness);
                rc = __Add(rc, _ownerControl.Padding);
                g.DrawString(s, _ownerControl.Font, Brushes.Black, (RectangleF)rc, fmt);
                return;
            }

            // draw grey splitters
            Brush brush = SystemBrushes.ControlDark;
            foreach (Column column in Columns)
            {
                foreach (Row row in Rows)
                {
                    // Each cell is the overlap of its column and its row.
                    Rectangle rc = Rectangle.Intersect(column._rc, row._rc);
                    ControlPaint.DrawBorder3D(g, rc, Border3DStyle.SunkenOuter);
                    // The last row and column have no gap after them, so no splitter is painted
                    // there.
                    if (row.IsSplitter && row.Index < Rows.Count - 1)
                    {
                        Splitter s = new Splitter(row);
						g.FillRectangle(brush, s._rc);                         
                    }
                }
                if (column.IsSplitter && column.Index < Columns.Count - 1)
                {
                    Splitter s = new Splitter(column);
                    g.FillRectangle(brush, s._rc);
                }
            }

            // mark fixed-size bands
            foreach (Column column in Columns)
            {
                foreach (Row row in Rows)
                {
                    Rectangle rc = Rectangle.Intersect(column._rc, row._rc);
                    if (row._isFixed)
                    {
                        Point p0 = new Point(rc.Left - dx, rc.Top);
                        Point p1 = new Point(rc.Left - dx, rc.Bottom);
                        g.DrawLine(Pens.Red, p0, p1);
                    }
                    if (column._isFixed)
                    {
                        Point p0 = new Point(rc.Left, rc.Top - dx);
                        Point p1 = new Point(rc.Right, rc.Top - dx);
                        g.DrawLine(Pens.Red, p0, p1);
                    }
                }
            }
        }

        internal bool DesignMode
		{
            get { return _ownerControl.Site != null && _ownerControl.Site.DesignMode; }
		}

		// ** table editor
        /// <summary>
        /// Asks the user to confirm a clear grid action.
        /// </summary>
        /// <returns>User response.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public DialogResult ConfirmClear()
        {
            return MessageBox.Show(Strings.ConfirmClearGrid, "C1Sizer", MessageBoxButtons.YesNo);
        }

        // stores current band sizes so we can track the changes later
        internal void StoreBandsSnapshot()
        {
            foreach (Row row in Rows) { row.__size = row.Size; }
            foreach (Column col in Columns) { col.__size = col.Size; }
        }

        // adjusts a list of proposed splitters, removing coordinates that 
        // are out of the [start, end] range, and avoiding closely-separated splitters
        private void AdjustRange(ArrayList list, int start, int end)
        {
            // The first coordinate is compared with 0, not with start. Because coordinates at or
            // below start are removed, this only matters when start is smaller than the gap.
            int lastCoordinate = 0;
            // Splitters closer than two splitter widths are merged. The gap is at least 1 so that
            // exact duplicates are still dropped when the splitter width is 0.
            int gap = Math.Max(2 * _ownerControl.SplitterWidth, 1);

            for (int i = 0; i < list.Count; i++)
            {
                int coordinate = (int)list[i];
                // Removed items are skipped before lastCoordinate is set, so they don't count in
                // the spacing test.
                if (coordinate <= start || coordinate >= end)
                {
                    list.RemoveAt(i);
                    i--;
                    continue;
                }
                if (coordinate - lastCoordinate < gap)
                {
                    list.RemoveAt(i);
                    i--;
                }
                // lastCoordinate is also set for a coordinate that was dropped as too close, so a
                // chain of close values is measured step by step rather than from the last value
                // kept.
                lastCoordinate = coordinate;
            }
        }
    }
    // base collection for columns and rows: RowCollection, ColumnCollection
    /// <summary>
    /// Represents a collection of bands (columns or rows) to be used as the bands in a grid.
    /// </summary>
    public abstract class BandCollection : IEnumerable
    {
        internal ArrayList _bands;
        // reference to owner grid
        internal Grid             _grid;

        #region IEnumerable
        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _bands.GetEnumerator();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the number of bands in the collection.
        /// </summary>
        public int Count
        {
            get { return _bands.Count; }
            set
            {
                // Bands are added and removed at the end, so changing Count keeps the
                // existing leading bands in place.
                while (value > Count)
                {
                    Insert(Count);
                }
                while (value < Count && Count > 1)
                {
                    Remove(Count - 1);
                }
            }
        }
        /// <summary>
        /// Adds a band to the collection at a specified location.
        /// </summary>
        /// <param name="index">The location in the collection where the band will be added.</param>
        public void Insert(int index)
        {
            // check range
            if (index < 0 || index > _bands.Count)
            {
                string error = Strings.CannotInsertBand;
                throw new ArgumentOutOfRangeException("index", index, error);
            }

            // create band
            Band band = null;
            if (this is RowCollection)
            {
                band = new Row(this);
            }
            else
            {
                band = new Column(this);
            }

            // initialize size with size of last row or column, in order to preserver widths of new rows or heights of new columns
            int referenceIndex = Math.Min(index, _bands.Count - 1);
            int initialSize = referenceIndex >= 0 ? ((Band)_bands[referenceIndex]).Size : 1;
            band.SetSize(initialSize, false);

            // insert new band in collection
            _bands.Insert(index, band);

            // update grid, snap to grid
            _grid.StoreBandsSnapshot();
            _grid.UpdateLayout();
            _grid._ownerControl.SnapToGrid();
        }
        /// <summary>
        /// Removes the band at the specified index from the collection.
        /// </summary>
        /// <param name="index">The location of the band to remove.</param>
        public void Remove(int index)
        {
            // check range
            if (index < 0 || index >= _bands.Count)
            {
                string error = Strings.CannotRemoveBand;
                throw new ArgumentOutOfRangeException("index", index, error);
            }

            // can't remove last row or column
            if (_bands.Count <= 1) return;

            // remove and update
            _bands.RemoveAt(index);
            _grid.StoreBandsSnapshot();
            _grid.UpdateLayout();
            _grid._ownerControl.NewLayout();
            _grid._ownerControl.SnapToGrid();
        }

        /// <summary>
        /// Modifies the sizes of the bands in the collection given an array of sizes.
        /// </summary>
        /// <param name="sizes">The array of sizes from which to read the new band sizes.</param>
        public void SetSizes(int[] sizes)
        {
            for (int i = 0; i < sizes.Length && i < Count; i++)
			{
                // Negative entries are skipped, so they leave that band's size as it was.
                if (sizes[i] >= 0) ((Band)_bands[i]).SetSize( sizes[i],false);
			}
            _grid.StoreBandsSnapshot();
            _grid.UpdateLayout();
            _grid._ownerControl.SnapToGrid();
        }

        // recalculate children's Positions and Bounds during resize/move/add/remove child.
        internal void UpdateLayout(bool isRow)
        {
            // setup 
            C1Sizer ctl = _grid._ownerControl;
            Padding  cp = Grid.__Add(ctl.Border.Thickness, ctl.Padding);
            int us = ctl.SplitterWidth;
            int w, h;
            Size sz = ctl.ClientSize;
            w = sz.Width;
            sz = ctl.ClientSize;
            h = sz.Height;
            // The client size includes border, padding and splitters, which are subtracted below.
            int available = (isRow) ? h : w;

            // if we don't know them yet, nothing to do
            if (available == 0) return;

            // number of rows/column we can resize
            int count = 0;

            // space available for us to use
            int availableUs = available - (_bands.Count - 1) * us;
            availableUs -= (isRow) ? (cp.Top + cp.Bottom) : (cp.Left + cp.Right);
            
			// also calculate space we can resize
            foreach (Band band in _bands)
            {
                // space not to resize (heights/widths that should not change)
                if (IsFixedSizeOrSplitter(band))
                {
                    availableUs -= band.Size;
                }
                else
                {
                    count++;
                }

                // initialize the row/column cross-axis bounds
                Band cr = band;
                if (cr is Row)
                {
                    Row row = cr as Row;
                    row._rc.X = cp.Left;
                    row._rc.Width = w - cp.Left - cp.Right;
                }
                else if (cr is Column)
                {
                    Column col = cr as Column;
                    col._rc.Y = cp.Top;
                    col._rc.Height = h - cp.Top - cp.Bottom;
                }
            }
            // Clamped at zero, so when fixed bands overflow the control the resizable bands shrink
            // to 0 instead of a negative size.
            if (availableUs < 0) availableUs = 0;

            // sum of proposed column widths and adjusted column widths
            int totalPreferredUs = 0;
            int previousTotalUs = 0;	// in case even division is used

            // get new columns' sizes
            foreach (Band band in _bands)
            {
                totalPreferredUs += band.__size;
                if (!IsFixedSizeOrSplitter(band)) previousTotalUs += band.__size;
            }

            // divide space
            int position = 0;
            // With no snapshot sizes, the free space is split evenly. Only resizable bands get a
            // position here.
            if (totalPreferredUs <= 0)
            {
                //  short of information - divide available space evenly
                if (count > 0)
                {
                    int evenSize = availableUs / count;
                    position = isRow ? cp.Top : cp.Left;
                    foreach (Band band in _bands)
                    {
                        if (!IsFixedSizeOrSplitter(band))
                        {
                            band.Position = position;
                            band.SetSize(evenSize, false);
                            band.__size = evenSize;
                            position += band.Size + us;
                        }
                    }
                }
                // The leftover from the integer division is not given to any band.
                return;
            }

            // divide space by applying percentages
            float factor = 1;
            // Resizable bands are scaled by how the free space compares with their snapshot total.
            // For example, snapshots 100 and 300 with 800 free give a factor of 2 and sizes 200
            // and 600.
            if (previousTotalUs > 0) factor = (float)availableUs / previousTotalUs;
    
            int totalUs = 0;
            int totalAllottedUs = 0;
            position = isRow ? cp.Top : cp.Left;
            foreach (Band band in _bands)
            {
                band.Position = position;
                if (!IsFixedSizeOrSplitter(band))
                {
                    totalUs += band.__size;
                    // Rounding the running total, not each band, keeps rounding errors from adding
                    // up. For example, factor 1.5 with snapshots 1, 1, 1 gives 2, 1, 2, which adds
                    // up to the exact total of 5.
                    int newSize = (int)(factor * totalUs + .5) - totalAllottedUs;
                    if (newSize < 0) newSize = 0;
                    // When all snapshot sizes belong to fixed bands, the first resizable band
                    // takes all the free space. previousTotalUs is then set to 1 so later bands
                    // don't take it again.
                    if (previousTotalUs <= 0)
                    {
                        newSize = availableUs;
                        previousTotalUs = 1;
                    }
                    totalAllottedUs += newSize;
                    band.SetSize(newSize, false);
                }
                position += band.Size + us;
            }
		}

        // ** table editor support (used in DesignerForm)
        internal string GetSizeState()
        {
            StringBuilder builder = new StringBuilder();
            foreach (Band band in _bands)
            {
                builder.AppendFormat(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "{0}:{1}:{2};", 
                    band.SizePercent, band.IsSplitter, band.IsFixedSize);
            }
            return builder.ToString();
        }
        internal void SetSizeState(string s)
        {
            // get Row/Column count and reset list
            string[] A = s.Split(new char[] { ';' });
            // Each entry ends with ';', so the last split element is empty and the loop skips it.
            _bands.Clear();
            bool isRow = (this is RowCollection);

            // create new Columns/Rows
            for (int i = 0; i < A.Length - 1; i++)
            {
                Band band;
                if (isRow)
                {
                    band = new Row(this);
                }
                else
                {
                    band = new Column(this);
                }
                _bands.Add(band);

                string[] B = A[i].Split(new char[] { ':' });
                // The size comes from the percentage and the current client size. The snapshot is
                // taken right after so the next layout keeps this size.
                band.SizePercent = double.Parse(B[0], System.Globalization.CultureInfo.InvariantCulture);
                band.__size = band.Size;
                band._isSplitter = bool.Parse(B[1]);
                band._isFixed = bool.Parse(B[2]);
            }
        }

        bool IsFixedSizeOrSplitter(Band band)
        {
            // Bands selected in the designer are treated as fixed, so editing one does not resize
            // it during relayout.
            return band.IsFixedSize || IsCurrentlyResizing(band);
        }
        bool IsCurrentlyResizing(Band band)
        {
            if (_grid == null)
                return false;
            if (_grid._selectedObjects == null)
                return false;
            foreach (Band band2 in _grid._selectedObjects)
            {
                if (band2 == band) return true;
            }
            return false;
        }
        #endregion

        // ** ctor.
        /// <summary>
        /// Initializes a new instance of the <see cref="BandCollection"/> class.
        /// </summary>
        protected BandCollection() { }
    }
    /// <summary>
    /// Represents a collection of rows.
    /// </summary>
    public class RowCollection : BandCollection
	{
		#region internal ctors

		// ctor.
        internal RowCollection(Grid grid, int count)
		{
			_grid = grid;
            _bands = new ArrayList();
			for (int i = 0; i < count; i++)
			{
                _bands.Add(new Row(this));
			}
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets the band at the specified index.
		/// </summary>
		public Row this[int index]
		{ 
			get { return _bands[index] as Row; }
		}

		#endregion
	}
    /// <summary>
    /// Represents a collection of columns.
    /// </summary>
    public class ColumnCollection : BandCollection
	{
		#region internal ctors

		// ctor.
        internal ColumnCollection(Grid grid, int count)
		{
			_grid = grid;
			_bands = new ArrayList();
			for (int i = 0; i < count; i++)
			{
                _bands.Add(new Column(this));
			}
		}
		#endregion

		#region Public properties

        /// <summary>
        /// Gets the band at the specified index.
        /// </summary>
        public Column this[int index]
		{ 
			get { return _bands[index] as Column; }
		}

		#endregion
	}
    // an individua row/column
    /// <summary>
    /// Represents a row or column in a grid.
    /// </summary>
    public abstract class Band
	{
		// access to the inner's dimensions
		internal Rectangle _rc;

		// misc
		internal bool     _isFixed;
        internal bool     _isSplitter;
        internal int      __size;

        // reference to containing band collection
        internal BandCollection _collectionBase;

		// ** ctor.
        internal Band(BandCollection col)
		{
            _collectionBase = col;
            _rc = Rectangle.Empty;
            _isFixed = false;
            _isSplitter = false;
            __size = 0;
		}

		// ** public properties
		/// <summary>
		/// Gets or sets a flag that determines whether the band should keep its size constant when the control is resized.
		/// </summary>
		[C1Description(typeof(Strings), "Grid.IsFixedSize", "Determines whether the band should keep its size constant when the control is resized."), DefaultValue(false)]
		public bool IsFixedSize
		{
			get { return _isFixed; }
			set 
			{ 
				_isFixed = value;
                Grid g = _collectionBase._grid;
                if (g != null && g.DesignMode)
                {
                    g._ownerControl.Invalidate();
                }
			}
		}
		/// <summary>
		/// Gets or sets a flag that determines whether the band acts like a splitter (can be resized with the mouse at run time).
		/// </summary>
		[C1Description(typeof(Strings), "Grid.IsSplitter", "Determines whether the band acts like a splitter (can be resized with the mouse at run time)."), DefaultValue(false)]
        public bool IsSplitter
		{
			get { return _isSplitter; }
			set 
			{ 
                _isSplitter = value;
                Grid g = _collectionBase._grid;
                if (g != null && g.DesignMode)
                {
                    g._ownerControl.Invalidate();
                }
			}
		}
		/// <summary>
        /// Gets the index of the band in the owner collection.
		/// </summary>
        [Browsable(false)]
        [C1Description(typeof(Strings), "Grid.Index", "Gets the index of the band in the owner collection.")]
        public int Index
		{
            get { return _collectionBase._bands.IndexOf(this); }
		}
        /// <summary>
        /// Gets the size and location of the band within the control.
        /// </summary>
        [Browsable(false)]
        [C1Description(typeof(Strings), "Grid.Bounds", "Gets the size and location of the band within the control.")]
        public Rectangle Bounds
        {
            get { return _rc; }
        }
        /// <summary>
        /// Gets or sets the band size.
        /// </summary>
        public abstract int Size
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the band position along its axis.
        /// </summary>
        protected internal abstract int Position
		{
			get; set;
		}
        /// <summary>
        /// Gets or sets the band size as a percentage of the control's client size.
        /// </summary>
        protected internal abstract double SizePercent
		{
			get; set;
		}
        /// <summary>
        /// Sets the band size, optionally adjusting the other bands.
        /// </summary>
        /// <param name="value">The new size.</param>
        /// <param name="adjust">Whether to update the grid layout.</param>
        protected internal abstract void SetSize(int value, bool adjust);
	}
    /// <summary>
    /// Represents a row in a grid.
    /// </summary>
    public class Row : Band
	{
        internal Row(BandCollection p) : base(p) { }
        /// <summary>
        /// Gets or sets the row height.
        /// </summary>
        [Browsable(true)]
        [TypeConverter(typeof(C1.Win.C1Sizer.SizeUnitConverter))]
        [C1Description(typeof(Strings), "Row.Size", "Gets or sets the row height in pixels (from the PropertyGrid, you may also use percentages).")]
        public override int Size
        {
            get { return this._rc.Height; }
            set { SetSize(value, true); }
        }
        /// <summary>
        /// Returns the band index as a string (for debugging purposes).
        /// </summary>
        /// <returns>A string representing the band.</returns>
        public override string ToString()
        {
            string s = Strings.Row;
            return string.Format("{0} {1}", s, this.Index);
        }

        /// <summary>
        /// Gets or sets the row position.
        /// </summary>
        protected internal override int Position
		{
			get { return _rc.Y; }
			set { _rc.Y = value; }
		}
        /// <summary>
        /// Gets or sets the row height as a percentage of the control's client height.
        /// </summary>
		protected internal override double SizePercent
		{
            // The percentage is taken of the whole client height, including border and padding.
            get { return 100.0 * Size / this._collectionBase._grid._ownerControl.ClientRectangle.Height; }
            set { int s = (int)(value * this._collectionBase._grid._ownerControl.ClientRectangle.Height / 100 + 0.5); SetSize(s, false); }
		}
        /// <summary>
        /// Sets the row height.
        /// </summary>
        /// <param name="value">The new height.</param>
        /// <param name="adjust">Whether to update the grid layout.</param>
        protected internal override void SetSize(int value, bool adjust)
        {
            _rc.Height = value;
            if (adjust)
            {
                // During an explicit resize the band is made fixed for a moment, so the layout
                // gives the rest of the space to the other bands without undoing this size. The
                // old flag is then restored.
                bool resizing = _isFixed;
                _isFixed = true;
                this._collectionBase._grid.UpdateLayout();
                this._collectionBase._grid.StoreBandsSnapshot();
                _isFixed = resizing;
                this._collectionBase._grid._ownerControl.SnapToGrid();
            }
        }
    }
    /// <summary>
    /// Represents a column in a grid.
    /// </summary>
    public class Column : Band
	{
        internal Column(BandCollection p) : base(p) { }
        /// <summary>
        /// Gets or sets the column width.
        /// </summary>
        [Browsable(true)]
        [TypeConverter(typeof(C1.Win.C1Sizer.SizeUnitConverter))]
        [C1Description(typeof(Strings), "Grid.Size", "Gets or sets the column width in pixels (from the PropertyGrid, you may also use percentages).")]
        public override int Size
        {
            get { return this._rc.Width; }
            set { SetSize(value, true); }
        }
        /// <summary>
        /// Returns the band index as a string (for debugging purposes).
        /// </summary>
        /// <returns>A string representing the band.</returns>
        public override string ToString()
        {
            string s = Strings.Column;
            return string.Format("{0} {1}", s, this.Index);
        }

        /// <summary>
        /// Gets or sets the column position.
        /// </summary>
		protected internal override int Position
		{
			get { return _rc.X; }
			set { _rc.X = value; }
		}
        /// <summary>
        /// Gets or sets the column width as a percentage of the control's client width.
        /// </summary>
		protected internal override double SizePercent
		{
            get { return 100.0 * Size / this._collectionBase._grid._ownerControl.ClientRectangle.Width; }
            set { int s = (int)(value * this._collectionBase._grid._ownerControl.ClientRectangle.Width  / 100 + 0.5); SetSize(s, false); }
		}
        /// <summary>
        /// Sets the column width.
        /// </summary>
        /// <param name="value">The new width.</param>
        /// <param name="adjust">Whether to update the grid layout.</param>
        protected internal override void SetSize(int value, bool adjust)
        {
            _rc.Width = value;
            if (adjust)
            {
                bool resizing = _isFixed;
                _isFixed = true;
                this._collectionBase._grid.UpdateLayout();
                this._collectionBase._grid.StoreBandsSnapshot();
                _isFixed = resizing;
                this._collectionBase._grid._ownerControl.SnapToGrid();
            }
        }
    }

    /// <summary>
    /// Represents a Splitter
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Splitter
	{
        internal Band        _band;
        internal Rectangle   _rc;
        internal int _position0;

        // ** ctor.
        internal Splitter(Band p)
		{
			_band = p;
            int splitterWidth = p._collectionBase._grid._ownerControl.SplitterWidth;
            int x, y, cx, cy;
            if (p is Row)
			{
                x = p._rc.X;
                y = p.Position + p.Size;
                cx = p._rc.Width;
                cy = splitterWidth;
            }
            else
            {
                x = p.Position + p.Size;
                y = p._rc.Y;
                cx = splitterWidth;
                cy = p._rc.Height;
            }
            _rc = new Rectangle(x, y, cx, cy);
            // Set after _rc is built, because Position reads from _rc.
            _position0 = Position;
		}

		#region Public properties
        /// <summary>
        /// Gets the Band object to which the splitter belongs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public Band Band
		{
			get { return _band; }
		}
		// updated position (in coordinate of the owner's appropriate axis)
        internal int Position
		{
			get 
			{
                if (_band is Row)
                {
                    return _rc.Y;
                }
                else
                {
                    return _rc.X;
                }
            }
			set 
			{
                if (_band is Row)
                {
                    _rc.Y = value;
                }
                else
                {
                    _rc.X = value;
                }
            }
		}

		#endregion
	}
    // provide human-readable size format (eg: 96, 96in, 96 inches, 96cm, etc.)
    internal class SizeUnitConverter : Int32Converter
	{
		public override object ConvertFrom(ITypeDescriptorContext ctx, System.Globalization.CultureInfo ci, object obj)
		{
			// break if not a string
			if (!(obj is string))
			{
				return base.ConvertFrom (ctx, ci, obj);
			}

			// lower case and trim the string
			string txt = ((string)obj).ToLower(System.Globalization.CultureInfo.CurrentCulture).Trim();

            // convert from some unit
			double value = 0;
			bool found = false;
			// The first unit found in the text wins, in list order. For a string that fails to
			// parse, the catch moves on to the next unit, but txt has already been cut.
			foreach (string unit in _units)
			{
				int i = txt.IndexOf(unit);
				if (i >= 0)
				{
					try
					{
						// parse value without the trailing unit 
						txt = txt.Substring(0, i);
						value = double.Parse(txt, ci);

						// convert to Pixels from other supported units
						switch (unit)
						{
							case "in":
							case "\"": // inches
								// Conversions assume 96 pixels per inch. For example, 1in is 96
								// pixels, 72pt is 96 pixels and 2.54cm is 96 pixels.
								value *= 96;
								break;
							case "pt": // points
								value = value * 96 / 72;
								break;
							case "cm": // centimeters
								value = value * 96 / 2.54;
								break;
							case "mm": // millimeters
								value = value * 96 / 25.4;
								break;
							case "%": // percentage
								// designer provides affected object (band) as context.Instance[0]
                                Band band = (ctx.Instance is object[]) ? (ctx.Instance as object[])[0] as Band : ctx.Instance as Band;
                                C1Sizer c1sizer = band._collectionBase._grid._ownerControl;
                                // The percentage counts only border and splitter gaps, not
                                // padding. For example, 50% of a 410-pixel width with no border
                                // and two columns split by 10 pixels gives 200 pixels.
                                int w = (band is Column) ? c1sizer.ClientSize.Width : c1sizer.ClientSize.Height;
                                w -= (band is Column) ? 
                                    c1sizer.Border.Thickness.Left + c1sizer.Border.Thickness.Right
                                    : c1sizer.Border.Thickness.Top + c1sizer.Border.Thickness.Bottom;
                                int count = band._collectionBase.Count - 1;
                                w -= count * c1sizer.SplitterWidth;
                                value = value * w / 100;
								break;
						}
						found = true;
					}
					catch
					{
						continue;
					}
					break;
				}
			}

			// Values are rounded half up to whole pixels. "pix" has no case in the switch, so the
			// number is kept as pixels.
			if (found) return (int)(value + .5);
			return base.ConvertFrom (ctx, ci, obj);
		}

		// supported units
        private static string[] _units = {"in", "\"", "pt", "pix", "cm", "mm", "%"};
	}
}
