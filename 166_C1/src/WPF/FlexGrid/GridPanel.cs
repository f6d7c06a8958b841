using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Collections.Generic;

namespace C1.WPF.FlexGrid
{
	/// <summary>
	/// Serves as a base class for FlexGrid's CellsPanel, RowHeaders, ColumnHeaders and TopLeftCells.
	/// </summary>
	public class GridPanel : Panel
	{
        /// <summary>
        /// Caches the automation peer so repeated requests return the same instance; null until the
        /// first request.
        /// </summary>
        private System.Windows.Automation.Peers.AutomationPeer _peer;

        
        /// <summary>
        /// Creates automation peers for the FlexGrid control.
        /// </summary>
        /// <returns></returns>
        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            if (_peer == null)
            {
                // The factory may return null, in which case the default WPF peer is used and
                // creation is retried on the next request.
                _peer = BrateTra.AutomationPeerFactory.CreateAutomationPeer(this, typeof(GridPanel), "BrateTraPanel");
            }
            if (_peer == null)
            {
                return base.OnCreateAutomationPeer();
            }
            else
            {
                return _peer;
            }
        }

        //----------------------------------------------------
        #region ** fields

        BrateTra _grid;
		/// <summary>
		/// Replacing rows or columns clears every cached cell element, so the two collections and
		/// _cells always describe the same layout.
		/// </summary>
		RowCollection _rows;
		ColumnCollection _cols;
		/// <summary>
		/// Holds the last computed visible range; ArrangeOverride creates elements only for cells
		/// inside it plus the active editor.
		/// </summary>
		CellRange _viewRange;
		CellType _cellType;
		Point _scrollPos;
		/// <summary>
		/// Maps each cell range, which is a single cell or a whole merged block, to the element
		/// currently shown for it. ArrangeOverride and Invalidate keep it in step with Children.
		/// </summary>
		CellRangeDictionary _cells;

		#endregion

		//------------------------------------------------------------------
		#region ** ctors

		internal GridPanel(BrateTra grid, CellType cellType, int rowHeight, int colWidth)
		{
			_grid = grid;
			_cellType = cellType;
			_cells = new CellRangeDictionary();
			_viewRange = CellRange.Empty;
			// Assigning through the properties subscribes to collection changes. _cells must
			// already exist here because the setters clear it.
			Rows = new RowCollection(this, rowHeight);
			Columns = new ColumnCollection(this, colWidth);
			// Left/top alignment keeps the panel at its measured size so that cell positions match
			// the row and column offsets.
			HorizontalAlignment = HorizontalAlignment.Left;
			VerticalAlignment = VerticalAlignment.Top;
		}

		#endregion

		//------------------------------------------------------------------
		#region ** object model

		/// <summary>
		/// Gets a reference to the grid that owns this cells panel.
		/// </summary>
		public BrateTra Grid
		{
			get { return _grid; }
		}

		/// <summary>
		/// Gets a reference to the collection of <see cref="Row"/> objects 
		/// in this cells panel.
		/// </summary>
		public RowCollection Rows
		{
			get { return _rows; }
			set
			{
				if (_rows != null)
				{
					// Unsubscribes from the old collection so that it no longer invalidates this
					// panel.
					_rows.CollectionChanged -= _rowsCols_CollectionChanged;
				}
				_rows = value;
				if (_rows != null)
				{
					_rows.CollectionChanged += _rowsCols_CollectionChanged;
				}
				// Cached elements were keyed by indices into the old collection, so they are
				// dropped together with the visual children.
				_cells.Clear();
				Children.Clear();
			}
		}

		/// <summary>
		/// Gets a reference to the collection of <see cref="Column"/> objects 
		/// in this cells panel.
		/// </summary>
		public ColumnCollection Columns
		{
			get { return _cols; }
			set
			{
				if (_cols != null)
				{
					_cols.CollectionChanged -= _rowsCols_CollectionChanged;
				}
				_cols = value;
				if (_cols != null)
				{
					_cols.CollectionChanged += _rowsCols_CollectionChanged;
				}
				_cells.Clear();
				Children.Clear();
			}
		}

		/// <summary>
		/// Gets the type of cell represeented by this cells panel.
		/// </summary>
		public CellType CellType
		{
			get { return _cellType; }
		}

		/// <summary>
		/// Performs a hit test on the panel.
		/// </summary>
		/// <param name="e">Event with input information.</param>
		/// <returns>A HitTestInfo with information about the mouse position in this panel.</returns>
		public HitTestInfo HitTest(RoutedEventArgs e)
		{
			return new HitTestInfo(this, e);
		}

		/// <summary>
		/// Automatically resizes a column to fit its content.
		/// </summary>
		/// <param name="col">Index of the column to resize.</param>
		/// <param name="extra">Extra spacing, in pixels.</param>
		/// <param name="allCells">Whether to measure all cells, or just the ones in view.</param>
		/// <returns>The new column width.</returns>
		public double AutoSizeColumn(int col, double extra, bool allCells)
		{
			// measure content
			double wid = -1;
			if (allCells)
			{
				// measure everything
				_viewRange = new CellRange(0, 0, Rows.Count - 1, Columns.Count - 1);
				if (Grid.AllowMerging != AllowMerging.None)
				{
					// calculate all cells because they could be merged
					for (int r = 0; r < Rows.Count; r++)
					{
						double hei = Rows[r].ActualHeight;
						if (hei > 0)
						{
							var rng = _grid.GetMergedRange(this, new CellRange(r, col));

							// if rows are merged, calculate the height
							if (rng.RowSpan > 1)
							{
								// For a vertically merged block the cell is measured against the
								// combined height of all its rows, so that text wrapping matches
								// what is displayed.
								hei = 0;
								for (int i = rng.Row; i <= rng.Row2; i++)
								{
									hei += Rows[i].ActualHeight;
								}
							}

							// measure this cell and choose the largest
							Size sz = MeasureCell(r, col, Double.PositiveInfinity, hei);
							// The width of a horizontally merged cell is shared among its columns.
							// For example, 300 px across a span of 3 contributes 100 px plus extra
							// to this column.
							wid = Math.Max(wid, sz.Width / rng.ColumnSpan + extra);
						}
					}
				}
				else
				{
					// no merged cells, optimize a bit
					Column column = _grid.Columns[col];
					int lenMax = 0;
					int row = -1;
					TextBlock tb = new TextBlock();
					// The TextBlock is added to the cells panel so that it picks up inherited font
					// settings while it is measured.
					_grid.Cells.Children.Add(tb);
					for (int r = 0; r < Rows.Count; r++)
					{
						if (Rows[r].ActualHeight > 0)
						{
							string str = Rows[r].GetDataFormatted(column);
							// Strings more than 25 characters shorter than the longest seen so far
							// are skipped, since they are unlikely to be wider. This avoids a
							// measure call for every row.
							if (str.Length + 25 >= lenMax)
							{
								lenMax = Math.Max(lenMax, str.Length);
								tb.Text = str;
								tb.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
								if (tb.DesiredSize.Width > wid)
								{
									wid = tb.DesiredSize.Width;
									row = r;
								}
							}
						}
					}
					_grid.Cells.Children.Remove(tb);

					// now measure the longest cell to get a somewhat exact size
					if (row > -1)
					{
						// Only the widest candidate row is measured with the real cell factory, so
						// templates and padding are counted once. If every row is hidden, wid
						// stays -1.
						wid = MeasureCell(row, col, Double.PositiveInfinity, _grid.Rows[row].ActualHeight).Width + extra;
					}
				}

				// invalidate view range after resizing columns
				UpdateViewRange();
			}
			else
			{
				// measure existing cells in the view
				foreach (CellRange rng in _cells.Keys)
				{
					if (rng.Column == col)
					{
						FrameworkElement fe = _cells[rng];
						if (fe != null)
						{
							// Measures with unlimited width but capped at the element's MaxHeight,
							// so only cells currently in view contribute.
							Size sz = GetDesiredSize(fe, new Size(Double.PositiveInfinity, fe.MaxHeight));
							wid = Math.Max(wid, sz.Width / rng.ColumnSpan + extra);
						}
					}
				}
			}

			// done
			return Math.Ceiling(wid);
		}

		/// <summary>
		/// Automatically resizes a row to fit its content.
		/// </summary>
		/// <param name="row">Index of the row to resize.</param>
		/// <param name="extra">Extra spacing, in pixels.</param>
		/// <param name="allCells">Whether to measure all cells, or just the ones in view.</param>
		/// <returns>The new row height.</returns>
		public double AutoSizeRow(int row, double extra, bool allCells)
		{
			// measure content
			double hei = -1;
			if (allCells)
			{
				for (int c = 0; c < Columns.Count; c++)
				{
					// calculate width of merged cells
					double wid = Columns[c].ActualWidth;
					if (wid > 0)
					{
						var rng = _grid.GetMergedRange(this, new CellRange(row, c));
						if (rng.ColumnSpan > 1)
						{
							wid = 0;
							for (int i = rng.Column; i <= rng.Column2; i++)
							{
								wid += Columns[i].ActualWidth;
							}
						}

						// measure this cell and choose the largest
						Size sz = MeasureCell(row, c, wid, Double.PositiveInfinity);
						// The height of a vertically merged cell is split across its rows, in the
						// same way widths are split in AutoSizeColumn.
						hei = Math.Max(hei, sz.Height / rng.RowSpan + extra);
					}
				}
			}
			else
			{
				// measure existing cells in the view
				foreach (CellRange rng in _cells.Keys)
				{
					if (rng.Row == row)
					{
						// get desired size based on current width
						FrameworkElement fe = _cells[rng];
						double maxWidth = fe.MaxWidth;
						// Wrapping columns are measured at their current width so that the height
						// reflects the wrapped text. Other cells use the element's own MaxWidth.
						if ((Columns[rng.Column].HeaderTextWrapping ?? false) || (Columns[rng.Column].TextWrapping ?? false))
						{
							maxWidth = Columns[rng.Column].ActualWidth;
						}

						if (fe != null)
						{
							Size sz = GetDesiredSize(fe, new Size(maxWidth, Double.PositiveInfinity));
							hei = Math.Max(hei, sz.Height / rng.RowSpan + extra);
						}
					}
				}
			}

			// done
			return Math.Ceiling(hei);
		}

		/// <summary>
		/// Gets the bounds of a cell or a range of merged cells.
		/// </summary>
		/// <param name="rng">A <see cref="CellRange"/> that contains the cell or range of merged 
		/// cells to retrieve the boundary for.</param>
		/// <returns>A <see cref="Rect"/> that contains the boundary of the cell or range of merged cells.</returns>
		public Rect GetCellRect(CellRange rng)
		{
			return GetCellRect(rng, false, true);
		}

		/// <summary>
		/// Gets the bounds of a cell.
		/// </summary>
		/// <param name="row">The index of the row that contains the cell to retrieve the boundary for.</param>
		/// <param name="col">The index of the column that contains the cell to retrieve the boundary for.</param>
		/// <returns>A <see cref="Rect"/> that contains the boundary of the cell.</returns>
		public Rect GetCellRect(int row, int col)
		{
			return GetCellRect(row, col, false, true);
		}

		/// <summary>
		/// Get an element that represents a cell in grid.
		/// </summary>
		/// <param name="rng">The range that contains desired cell.</param>
		/// <returns>Once associated with the grid, it can be deemed as an element that represents the desired cell.</returns>
		public FrameworkElement GetCellElement(CellRange rng)
		{
			FrameworkElement fe = null;
			// TryGetValue leaves fe null when the range has no element, which is the case for
			// cells outside the view.
			_cells.TryGetValue(rng, out fe);	// wrapper returns null if not present
			return fe;
		}
		#endregion

		//------------------------------------------------------------------
		#region ** row/column/cell model

		/// <summary>
		/// Gets or sets the value stored in a cell.
		/// </summary>
		/// <param name="row">Index of the row that contains the cell.</param>
		/// <param name="col">A <see cref="Column"/> that contains the cell.</param>
		/// <returns></returns>
		public object this[int row, Column col]
		{
			get
			{
				return Rows[row][col];
			}
			set
			{
				Rows[row][col] = value;

				// invalidate cell unless this is a Cell panel
				if (CellType != CellType.Cell)
				{
					Invalidate(new CellRange(row, col.Index));
				}
			}
		}
		/// <summary>
		/// Gets or sets the value stored in a cell.
		/// </summary>
		/// <param name="row">Index of the row that contains the cell.</param>
		/// <param name="col">The index of the column that contains the cell.</param>
		/// <returns></returns>
		public object this[int row, int col]
		{
			get
			{
				return this[row, Columns[col]];
			}
			set
			{
				this[row, Columns[col]] = value;
			}
		}
		/// <summary>
		/// Gets or sets the value stored in a cell.
		/// </summary>
		/// <param name="row">Index of the row that contains the cell.</param>
		/// <param name="colName">An existing column name.</param>
		/// <returns></returns>
		public object this[int row, string colName]
		{
			get
			{
				return this[row, Columns[colName]];
			}
			set
			{
				this[row, Columns[colName]] = value;
			}
		}

		/// <summary>
		/// Gets the formatted value of a cell.
		/// </summary>
		/// <param name="row">Index of the row that contains the cell.</param>
		/// <param name="col">The index of the column that contains the cell.</param>
		/// <returns>A formatted value as a string.</returns>
		public object GetDataFormatted(int row, int col)
		{
			return Rows[row].GetDataFormatted(Columns[col]);
		}
		/// <summary>
		/// Gets the raw (unformatted) value of a cell.
		/// </summary>
		/// <param name="row">Index of the row that contains the cell.</param>
		/// <param name="col">The index of the column that contains the cell.</param>
		/// <returns></returns>
		public object GetDataRaw(int row, int col)
		{
			return Rows[row].GetDataRaw(Columns[col]);
		}

		#endregion

		//------------------------------------------------------------------
		#region ** implementation

		/// <summary>
		/// Removes cells from the panel after changes to its contents, list of rows/columns, etc.
		/// </summary>
		public void Invalidate()
		{
			Invalidate(CellRange.Empty);
		}
		/// <summary>
		/// Removes cells from the panel after changes to its contents, list of rows/columns, etc.
		/// </summary>
		/// <param name="rng">Cell range to invalidate</param>
		public void Invalidate(CellRange rng)
		{
			// invalidate whole columns if row=-1 and whole rows if col=-1
			if (rng.Row > -1 || rng.Column > -1)
			{
				// Normalizes partial ranges: a row of -1 becomes all rows and a column of -1
				// becomes all columns. A range with both -1 stays invalid, meaning the whole
				// panel.
				if (rng.Row < 0)
				{
					rng.Row = 0;
					rng.Row2 = Rows.Count - 1;
				}
				if (rng.Column < 0)
				{
					rng.Column = 0;
					rng.Column2 = Columns.Count - 1;
				}
			}

            // if range is outside the current view or the grid is not correctly measured, ignore 
            if (rng.IsValid)
            {
                // Ranges outside the view can be skipped unless they start in a frozen row or
                // column, because those stay visible whatever the scroll position.
                if (!this.ViewRange.Intersects(rng) && !Columns.IsFrozen(rng.LeftColumn) && !Rows.IsFrozen(rng.TopRow))
                {
                    return;
                }
            }

			// this range is in view, remove old cells from panel
			var ranges = new List<CellRange>();
			// Keys are collected first because RemoveCell changes _cells, which cannot be modified
			// while it is being enumerated.
			foreach (CellRange r in _cells.Keys)
			{
				// An invalid range on either side matches everything, so Invalidate() removes
				// every cached element.
				if ((!r.IsValid || !rng.IsValid) || (r.Intersects(rng)))
				{
					ranges.Add(r);
				}
			}
			for (int i = 0; i < ranges.Count; i++)
			{
				RemoveCell(ranges[i]);
			}

			// no cells = empty panel (update layout, measure, arrange) 
			if (ranges.Count == 0)
			{
				// When nothing was removed, no child change forces a layout pass, so arrange and
				// the view range are requested explicitly.
				InvalidateArrange();
				UpdateViewRange();
			}
		}
		internal bool IsEmpty()
		{
			return _cells.Count == 0;
		}
		Size MeasureCell(int row, int col, double colWidth, double rowHeight)
		{
			ICellFactory cf = _grid.GetCellFactory();
			// Creates a temporary element that is added only so that it inherits properties during
			// Measure. It is then removed and returned to the factory.
			FrameworkElement fe = cf.CreateCell(_grid, CellType, new CellRange(row, col));
			Children.Add(fe);
			fe.Measure(new Size(colWidth, rowHeight));
			Size sz = fe.DesiredSize;
			Children.Remove(fe);
			cf.DisposeCell(_grid, CellType, fe);
			return sz;
		}
		// gets or sets the range of cells visible in this panel
		internal CellRange ViewRange
		{
			get { return _viewRange; }
		}
		// gets the current scroll position
		internal Point ScrollPosition
		{
			get { return _scrollPos; }
			set
			{
				// keep scroll position from making the panel too small!
				if (value.X > 0) value.X = 0;
				if (value.Y > 0) value.Y = 0;

				// do it
				if (value != _scrollPos)
				{
					_scrollPos = value;

					InvalidateArrange();
					UpdateViewRange();
				}
			}
		}
		// updates the ViewRange property to match the current scroll position
		internal bool UpdateViewRange()
		{
			var rng = _viewRange;
			_viewRange = GetViewRange(ScrollPosition);
			if (_viewRange != rng)
			{
				InvalidateArrange();
				return true;
			}
			return false;
		}
		// gets the range of rows and columns that are visible at a given scroll position
		internal CellRange GetViewRange(Point scrollPosition)
		{
			Size sz = DesiredSize;
			double colsFrozen = Columns.GetFrozenSize();
			double rowsFrozen = Rows.GetFrozenSize();
			// The view starts after the frozen rows and columns. If the frozen area fills the
			// panel, the start indices are kept as they are.
			var view = new CellRange(Rows.Frozen, Columns.Frozen);
			if (rowsFrozen < sz.Height)
			{
				// viewRange can be out of Rows/Columns range if DesiredSize is not updated - TFS 73964
				view.Row = Rows.GetItemAt(rowsFrozen - scrollPosition.Y);
				// The last visible row is at the bottom edge minus one pixel, clamped to Count-1
				// because DesiredSize can lag behind the row count.
				view.Row2 = Math.Min(Rows.GetItemAt(sz.Height - scrollPosition.Y - 1), Rows.Count - 1);
			}
			if (colsFrozen < sz.Width)
			{
				// viewRange can be out of Rows/Columns range if DesiredSize is not updated - TFS 73964
				view.Column = Columns.GetItemAt(colsFrozen - scrollPosition.X);
				view.Column2 = Math.Min(Columns.GetItemAt(sz.Width - scrollPosition.X - 1), Columns.Count - 1);
			}
			return view;
		}

        internal Rect GetCellRect(CellRange rng, bool clipToView, bool honorGroups)
		{
			Rect top = GetCellRect(rng.TopRow, rng.LeftColumn, clipToView, honorGroups);
			// A merged range's rect is the union of its top-left and bottom-right cell rects.
			if (!rng.IsSingleCell)
			{
				Rect bottom = this.GetCellRect(rng.BottomRow, rng.RightColumn, clipToView, honorGroups);
				top.Union(bottom);
			}
			return top;
		}

        internal Rect GetCellRect(int row, int col, bool clipToView, bool honorGroups)
		{
			// quick adjustment for col,row = -1
			if (col < 0) col = 0;
			if (row < 0) row = 0;

			// if we got bad parameters, return an empty rect
			if (row >= Rows.Count || col >= Columns.Count)
			{
				return Rect.Empty;
			}

			// adjust for frozen cells
			var ox = Columns.IsFrozen(col) ? 0 : _scrollPos.X;
			var oy = Rows.IsFrozen(row) ? 0 : _scrollPos.Y;

            bool rowGroupHeadersFrozen = false;
            rowGroupHeadersFrozen = this._grid.AreRowGroupHeadersFrozen;
			// adjust position to hide hierarchical indent
			if (honorGroups && 
                this.CellType == CellType.Cell && 
                Rows[row] is GroupRow 
                && rowGroupHeadersFrozen)
			{
				// Group rows span from x=0 when headers are frozen and there is no child-items
				// hierarchy, matching the column 0 start used in ArrangeOverride.
				if (this._grid.GetChildItemsPropertyInfo() == null)
					ox = 0;
			}

			// set rectangle, clip for column/row frozen cells
			var rc = new Rect(
				_cols.GetItemPosition(col) + ox,
				_rows.GetItemPosition(row) + oy,
				_cols.GetItemSize(col),
				_rows.GetItemSize(row)
				);

			// clip if frozen and out of view
			if (clipToView)
			{
				if (!Rows.IsFrozen(row))
				{
					var top = Rows.GetFrozenSize();
					// A scrolled cell that would slide under the frozen band is trimmed from the
					// top so that its rect starts at the band edge. The height never goes
					// negative.
					if (rc.Y < top)
					{
						var bottom = rc.Bottom;
						rc.Y = top;
						rc.Height = Math.Max(0, bottom - rc.Y);
					}
				}
				if (!Columns.IsFrozen(col))
				{
					var left = Columns.GetFrozenSize();
					if (rc.X < left)
					{
						var right = rc.Right;
						rc.X = left;
						rc.Width = Math.Max(0, right - rc.X);
					}
				}
			}

			// done
			return rc;
		}

		#endregion

		//------------------------------------------------------------------
		#region ** hierarchy

		// get/set indent to use in non-frozen cells (see _cells)
		internal double Indent
		{
			get { return _cols.Indent; }
			set { _cols.Indent = value; }
		}

		#endregion

		//------------------------------------------------------------------
		#region ** inline editor

		internal void ActivateEditor(FrameworkElement editor, CellRange rng)
		{
			// get/replace element for the desired cell
			rng = _grid.GetMergedRange(this, rng);
			RemoveCell(rng);
			AddCell(editor, rng);

			// done
			UpdateLayout();
		}

		#endregion

		//------------------------------------------------------------------
		#region ** overrides

		void _rowsCols_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			InvalidateMeasure();
            // Rows added at or below the last visible row affect only that row and the ones after
            // it, so the rest of the cached elements stay.
            if (sender == _rows && e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex >= this.ViewRange.Row2)
            {
                // it is not necessary to invalidate all grid if we are adding the rows below the view
                Invalidate(new CellRange(e.NewStartingIndex, -1));                
            }
            else
            {
                Invalidate();
            }
			UpdateViewRange();
		}

        /// <summary>
        /// Updates the desired size of the cell panel.
        /// </summary>
        /// <param name="availableSize">Available size.</param>
        /// <returns></returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			// get layout dimensions
			var wid = _cols.GetTotalSize();
			var hei = _rows.GetTotalSize();
			return new Size(wid, hei);
		}

        /// <summary>
        /// Removes cells from the panel's cell collection when invalidated, sets cell values, sets clip area and sets the 
        /// panel's <see cref="Size"/>
        /// </summary>
        /// <param name="finalSize">Final size to use, it is the size that was assigned by layouting engine.</param>
        /// <returns>The actual size that is used after the elements are laid out in layout-slot.</returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			// update cell ranges
			UpdateViewRange();

            // create/remove cells
            var ranges = new CellRangeDictionary();
            bool rowGroupHeadersFrozen = false;
            rowGroupHeadersFrozen = this._grid.AreRowGroupHeadersFrozen;
            bool bHideRowGroupHeaders = (this._grid != null) 
                                            && (rowGroupHeadersFrozen != false) 
                                                &&  ( this._grid.GetChildItemsPropertyInfo() == null);
                                            
            
            foreach (int r in _rows.EnumerateVisibleElements(_viewRange.TopRow, _viewRange.BottomRow))
            {
                // When group headers are frozen without a hierarchy, group rows start at column 0
                // so that their header stays visible when scrolled horizontally.
                int column = bHideRowGroupHeaders && (this.Rows[r] is GroupRow) 
                    ? 0                 // for group rows when hierarchy is containing only group rows column start from 0
                    : _viewRange.LeftColumn;  // for all others should start from first visible column as it was before.

                foreach (int c in _cols.EnumerateVisibleElements(column, _viewRange.RightColumn))
                {
                    var rng = _grid.GetMergedRange(this, new CellRange(r, c));
                    // Only the keys matter here; merged cells collapse into a single key for the
                    // whole block.
                    ranges[rng] = null;
                }
            }
            if (CellType == CellType.Cell && _grid != null && _grid.ActiveEditor != null)
            {
                var area = _grid.ActiveEditor as Border;
                if (area != null && !(area.Child is CheckBox))
                {
                    // The active editor's range is kept even when it is scrolled out of view, so
                    // the editor element survives the arrange pass. Checkbox editors are the
                    // exception.
                    var cr = new CellRange(area);
                    ranges[cr] = null;
                }
            }
            var remove = new List<CellRange>();
			// Stale elements are removed before new ones are created, so that a range that is
			// still present is not recreated.
			foreach (CellRange key in _cells.Keys)
			{
				if (!ranges.ContainsKey(key))
				{
					remove.Add(key);
				}
			}
			for (int i = 0; i < remove.Count; i++)
			{
				RemoveCell(remove[i]);
			}
			foreach (CellRange key in ranges.Keys)
			{
				CreateCell(key);
			}

            // update cell positions and clip areas
			foreach (var key in _cells)
			{
				var rng = key.Key;
				var fe = key.Value;

				// if cell is out of range, hide it
				if (rng.Row < 0 || rng.Row >= Rows.Count || rng.Column < 0 || rng.Column >= Columns.Count)
				{
					fe.Visibility = Visibility.Collapsed;
					continue;
				}

				// update positions of cells
				var rc = GetCellRect(rng);

				// support frozen rows/columns by clipping merged cells
				if (Rows.Frozen > 0 || Columns.Frozen > 0)
				{
					fe.Clip = null;
					// Cells that scroll under the frozen band are clipped, which keeps merged
					// blocks that span both areas from drawing over frozen cells.
					if (!Columns.IsFrozen(rng.Column) || !Rows.IsFrozen(rng.Row))
					{
						var rec = new Rect(0, 0, rc.Width, rc.Height);
						if (!Columns.IsFrozen(rng.Column))
						{
							var x0 = Columns.GetFrozenSize();
							if (x0 > 0 && rc.X < x0)
							{
								// The clip starts at the band edge in the cell's own coordinates.
								// For example, a cell at x=20 with 50 px frozen is clipped from
								// x=30.
								rec.X = x0 - rc.X;
							}
						}
						if (!Rows.IsFrozen(rng.Row))
						{
							var y0 = Rows.GetFrozenSize();
							if (y0 > 0 && rc.Y < y0)
							{
								rec.Y = y0 - rc.Y;
							}
						}
						if (rec.X > 0 || rec.Y > 0)
						{
							var geo = new RectangleGeometry { Rect = rec };
							fe.Clip = geo;
						}
					}
				}
                // Fixing Width and Height makes the element fill the cell rect exactly.
                fe.Width  = rc.Width;
                fe.Height = rc.Height;
				fe.Measure(new Size(rc.Width, rc.Height));
				fe.Arrange(rc);
			}

			// return panel size
			return new Size(_cols.GetTotalSize(), _rows.GetTotalSize());
		}
		// gets the desired size for a cell, given a maximum size
		static Size GetDesiredSize(FrameworkElement cell, Size maxSize)
		{
			// save width/height
			var wid = cell.Width;
			var hei = cell.Height;

			// allow control to size to its content
			cell.Width = Double.NaN;
			cell.Height = Double.NaN;
			cell.Measure(maxSize);
			Size sz = cell.DesiredSize;

			// restore width/height
			cell.Width = wid;
			cell.Height = hei;

			// done
			return sz;
		}
		#endregion

		//------------------------------------------------------------------
		#region ** implementation

		void CreateCell(CellRange rng)
		{
			if (!_cells.ContainsKey(rng))
			{
				FrameworkElement cell = _grid.CreateCell(this, rng);
				AddCell(cell, rng);
			}
		}
		void AddCell(FrameworkElement cell, CellRange rng)
		{
			// The Grid attached properties record the range on the element for code that reads
			// them back from the child.
			cell.SetValue(System.Windows.Controls.Grid.RowProperty, rng.TopRow);
			cell.SetValue(System.Windows.Controls.Grid.ColumnProperty, rng.LeftColumn);
			// Abs guards against negative spans in ranges given in reversed order.
			cell.SetValue(System.Windows.Controls.Grid.RowSpanProperty, Math.Abs(rng.RowSpan));
			cell.SetValue(System.Windows.Controls.Grid.ColumnSpanProperty, Math.Abs(rng.ColumnSpan));
			Children.Add(cell);
			_cells[rng] = cell;
		}
		void RemoveCell(CellRange rng)
		{
			FrameworkElement cell;
			if (_cells.TryGetValue(rng, out cell))
			{
				_cells.Remove(rng);
				Children.Remove(cell);
				// The grid disposes the element only after it has left Children, so it is never
				// disposed while still in the visual tree.
				_grid.DisposeCell(this, cell);
			}
		}
		#endregion
	}
}
