using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.BrateTra.Util.Styles;

namespace C1.Win.BrateTra
{
	// mouse handler class
	internal class MouseHandler
	{
		#region constants

		// distance, in pixels, from a cell edge that counts as being on the edge
		internal const int EdgeTolerance = 3;

		// distance, in pixels, the mouse must move before a header drag starts
		internal const int DragStartDistance = 10;

		// thickness, in pixels, of the resize/drag marker line
		internal const int LineThickness = 3;

		// period, in milliseconds, between auto-scroll events
		internal const int AutoScrollInterval = 100;
		#endregion

		#region fields

		// the flexgrid object that owns this mouse handler 
		private BrateTraBase _grid;

		// current operation being performed
		private DragMode _state;

		// current mouse hit test
		private HitTestInfo _hit;

		// row/column that was clicked (for resizing, freezing and dragging)
		private Point _ptClick;

		// scrollable area when a drag started
		private Rectangle _dragRc;

		// drop position and allowed range while dragging rows/columns
		private int _dropIndex;
		private int _dragFrom, _dragTo;

		// auto-scroll timer
		private System.Windows.Forms.Timer _scrollTimer;

		// selected rows for list box selection
		private RowCollection _selectedRows;

		// determines whether we're selecting or unselecting list box items
		private bool _selecting;

		// resize/drag marker line
		private DragLine _drawing;

		// extend selection by rows/columns only
		private bool _extendByRows;
		private bool _extendByColumns;

		// tooltip to display error text
		private ToolTip _toolTip;

		// bounds for the resize marker line
		private int _dragMinX;
		private int _dragMaxX;
		#endregion

		#region ** ctor

		// ctor
		internal MouseHandler(BrateTraBase grid)
		{
			_grid = grid;
            _scrollTimer = new System.Windows.Forms.Timer();
			_scrollTimer.Interval = AutoScrollInterval;
			_scrollTimer.Tick += new EventHandler(OnAutoScrollTick);

			// initialize marker line
			_drawing = new DragLine(grid);
		}
		internal void ResetToolTip()
		{
			if (_toolTip != null)
			{
				_toolTip.RemoveAll();
				_toolTip.Dispose();
				_toolTip = null;
			}
		}
		#endregion

		#region ** hit testing
		// performs a hit test and identifies the coordinates of the grid object at a given point
		// in coordinates relative to the upper-left corner of the control's client area.
		internal HitTestInfo HitTest(int x, int y)
		{
			int row = -1, col = -1;

			// check it's inside the grid first
			if (_grid.ClientRectangle.Contains(x, y))
			{
				// get row,col where hit occurred
				Point p = _grid.GetCellAt(x, y, true);
				// Row 1 gets a second lookup; the second result replaces the first.
				if (p.Y == 1)
					p = _grid.GetCellAt(x, y, true);
				row = p.Y;
				col = p.X;
			}

			// not on grid: no hits
			HitTestTypeEnum hitType = HitTestTypeEnum.None;

			// cell somewhere in the grid
			if (row > -1 && col > -1)
			{
				hitType = HitTestTypeEnum.Cell;

				// fixed rows?
				if (row < _grid.Rows.Fixed)
				{
					// assume column header
					hitType = HitTestTypeEnum.ColumnHeader;

					// column resize?
					int c = _OnResizeCol(x, y);
					if (c >= 0)
					{
						hitType = HitTestTypeEnum.ColumnResize;
						col = c;
					}

					// if not resizing, check for row resize
					else if (col < _grid.Cols.Fixed)
					{
						int r = _OnResizeRow(x, y);
						if (r >= 0)
						{
							hitType = HitTestTypeEnum.RowResize;
							row = r;
						}
					}
				}

				// fixed columns?
				else if (col < _grid.Cols.Fixed)
				{
					// assume row header
					hitType = HitTestTypeEnum.RowHeader;

					// check for row resize
					int r = _OnResizeRow(x, y);
					if (r >= 0)
					{
						hitType = HitTestTypeEnum.RowResize;
						row = r;
					}
				}

				// frozen splitters?
				if (hitType != HitTestTypeEnum.ColumnResize && _OnFreezeCol(x, y) > -1)
					hitType = HitTestTypeEnum.ColumnFreeze;
				else if (hitType != HitTestTypeEnum.RowResize && _OnFreezeRow(x, y) > -1)
					hitType = HitTestTypeEnum.RowFreeze;

				// check specific cell hit-test locations
				switch (hitType)
				{
					case HitTestTypeEnum.Cell:
					case HitTestTypeEnum.ColumnHeader:
					case HitTestTypeEnum.RowHeader:

						// check if on cell checkbox or edit button
						CellEditorType ctT = _grid.EditHandler.GetEditStyle(row, col);
						switch (ctT)
						{
							case CellEditorType.CheckBox:
							{
								var s = _grid.ResolveSellaRex(row, col);
								var rc = _grid.GetCellRectDisplay(row, col);
								// A merged or spanning cell can be taller than its row; the
								// checkbox is then placed against a narrower rectangle.
								if (rc.Height > _grid.Rows[row].HeightDisplay)
									rc = _grid.GetCellRectDisplay(row, col, false, true);
								rc = _grid.GetCheckRect(row, col, s, rc);
								if (rc.Contains(x, y))
									hitType = HitTestTypeEnum.Checkbox;
								break;
							}
							case CellEditorType.Button:
							case CellEditorType.ComboBox:
							case CellEditorType.TextBox:
							case CellEditorType.AutoComplete:
							case CellEditorType.DateTime:
							{
								if (hitType == HitTestTypeEnum.Cell
									&& _grid.ShouldShowButton(row, col, ctT))
								{
									var rc = _grid.GetCellRectDisplay(row, col);
									rc = _grid.EditHandler.GetButtonRect(rc, _grid.ResolveSellaRex(row, col));
									if (rc.Contains(x, y))
										hitType = HitTestTypeEnum.EditButton;
								}
								break;
							}
						}

						// check outline hit-test
						if (HitTestOutlineButton(x, y, row, col) > -1)
							hitType = HitTestTypeEnum.OutlineBar;
						else if (IsOnOutlineSymbol(x, y, row, col))
							hitType = HitTestTypeEnum.OutlineTree;

						break;
				}

				// if on column header, check if on column filter icon
				if (hitType == HitTestTypeEnum.ColumnHeader)
				{
					var filter = _grid.FilterManager.GetColumnFilter(col);
					if (filter != null)
					{
						CellRange mergedRange = (this._grid as BrateTra).GetMergedRange(row, col);
						var hot = _grid.HotTrack;
						// The filter glyph only counts when the hot-tracked cell and the glyph row
						// both fall inside this header's merged range.
						if (mergedRange.Contains(hot.Y, _grid.HotTrack.X) && mergedRange.Contains(_grid.Rows.ResolveGlyphRow(), col))
						{
							var rc = _grid.GetCellRectDisplay(row, col);
							var glyphWidth = _grid.Glyphs[GlyphEnum.FilterEditor].Width;
							// The filter glyph sits at the right edge of the header, or at the
							// left edge in right-to-left layout.
							var inside = _grid.Rtl
								? x <= rc.X + glyphWidth
								: x >= rc.Right - glyphWidth;
							if (inside)
								hitType = HitTestTypeEnum.FilterIcon;
						}
					}
				}
			}

			// return the new info object
			return new HitTestInfo(x, y, row, col, hitType);
		}
		#endregion

		#region ** timer handler
		// current operation being performed
		internal DragMode DragState
		{
			get { return _state; }
		}

		// timer event to handle auto-scrolling at the end-of-grid
		internal void OnAutoScrollTick(object sender, System.EventArgs e)
		{
			// check to see if should stop scrolling
			if (_state == DragMode.None
				|| !_grid.Focused 
				|| !_grid.Capture)
			{			
				_scrollTimer.Enabled = false;
				return;
			}

			// also stop if the mouse returned to the grid
			Point pt = _grid.PointToClient(Cursor.Position);
			// Auto-scroll stops once the pointer is back inside the scrollable area; moves there
			// drive selection directly.
			if (_grid.ScrollableRectangle.Contains(pt))
			{
				_scrollTimer.Enabled = false;
				return;
			}

			// still out: keep going
			HandleMouseDown(new MouseEventArgs(Control.MouseButtons, 0, pt.X, pt.Y, 0));
		}
		#endregion

		#region ** mouse event handlers

		// mouse down
		internal bool HandleMouseDown(MouseEventArgs e)
		{
			// keep doing what we're doing if the button remains down
			if ((e.Button & MouseButtons.Left) != 0 && !this.HandleMouseMove(e))
			{
				return false;
			}

			// only handle the mouse with no buttons pressed
			if (e.Button != MouseButtons.None)
			{
				return false;
			}

			// reset any pending operation
			if (_state != DragMode.None)
			{
				this.ResetOperation();
			}

			// get hit test here so that we do it once 
			HitTestInfo ht = this.HitTest(e.X, e.Y);
			// Cleared before the switch so only the hovered direction, column X or row Y, stays
			// set.
			_ptClick = new Point(-1, -1);
			_grid.HotTrack = new Point(ht.Column, ht.Row);

			switch (ht.Type)
			{
				// resizing?
				case HitTestTypeEnum.ColumnResize:
					_ptClick.X = ht.Column;
					_state = DragMode.ResizeHover;
					_grid.SetCursorKind(RefreshScope.ColumnResize);
					return true;

				case HitTestTypeEnum.RowResize:
					_ptClick.Y = ht.Row;
					_state = DragMode.ResizeHover;
					_grid.SetCursorKind(RefreshScope.RowResize);
					return true;

				// frozen cells?
				case HitTestTypeEnum.ColumnFreeze:
					_ptClick.X = ht.Column;
					_state = DragMode.FreezeHover;
					_grid.SetCursorKind(RefreshScope.ColumnFreeze);
					return true;

				case HitTestTypeEnum.RowFreeze:
					_ptClick.Y = ht.Row;
					_state = DragMode.FreezeHover;
					_grid.SetCursorKind(RefreshScope.RowFreeze);
					return true;

				default:

					// drag and drop?
					if (_grid.DragModeSettings.CanStartDrag(e))
					{
						_state = DragMode.OleDrag;
						_grid.SetCursorKind(RefreshScope.OleDrag);
						return true;
					}

					// error tooltips?
					if (_grid.ShowErrors)
					{
						this.UpdateErrorToolTip(e, ht.Row, ht.Column);
					}
					return false;
			}
		}

		// show or hide the error tooltip for a cell
		internal bool UpdateErrorToolTip(MouseEventArgs e, int r, int c)
		{
			string txt = _grid.GetErrorInfo(r, c);

			// show the tooltip only when the mouse is over the error glyph
			if (txt != null)
			{
				Rectangle rectInner = _grid.GetCellRectDisplay(r, c);
				int offset = _grid.Glyphs[GlyphEnum.ErrorInfo].Width;
				// The tip only shows while the pointer is over the error glyph at the cell's left
				// side, with 4 pixels of slack.
				if (e.X > rectInner.X + offset + 4)
				{
					txt = null;
				}
			}

			if (txt != null)
			{
				if (_toolTip == null)
				{
					// A failure creating the ToolTip is swallowed and no tip is shown.
					try
					{
						_toolTip = new ToolTip();
						_toolTip.InitialDelay = 1;
					}
					catch { }
				}
				// SetToolTip is skipped when the text is unchanged, so the tip is not reset while
				// the pointer moves.
				if (_toolTip != null && txt != _toolTip.GetToolTip(_grid))
				{
					_toolTip.SetToolTip(_grid, txt);
				}
			}
			else if (_toolTip != null)
			{
			    _toolTip.RemoveAll();
			    _toolTip.Dispose();
			    _toolTip = null;
			}
			return _toolTip != null;
		}

		// mouse up
		internal bool HandleMouseUp(MouseEventArgs e)
		{
			// left button only
			if ((e.Button & MouseButtons.Left) == 0)
			{
				ResetOperation();
				return false;
			}

			// check if it was a double-click after all...
			if (e.Clicks != 1)
				return false;

			// start drag and drop
			if (_state == DragMode.OleDrag)
			{
				ResetOperation();
				_grid.DragModeSettings.StartDrag(e);
				return true;
			}

			// here to avoid double HitTest call
			_hit = this.HitTest(e.X, e.Y);

			// resize?
			if (_state == DragMode.ResizeHover)
				return this.BeginResize(e);

			// freeze?
			if (_state == DragMode.FreezeHover)
				return this.BeginFreeze(e);

			// try starting an edit
			if (_ptClick.X < 0 && _ptClick.Y < 0 && this.TryStartEditing(false))
				return true;

			// outline tree
			if (this.HandleOutlineClick(e))
				return true;

			// headers
			if (this.HandleHeaderClick(e))
				return true;

			// clicked on cell
			return this.BeginSelection(e) && !_grid.SelHandler.IsSelectionLocked;
		}

		// start resizing a row or column
		internal bool BeginResize(MouseEventArgs e)
		{
			if (_ptClick.X > -1)
			{
				RowColEventArgs de = new RowColEventArgs(-1, _ptClick.X);
				_grid.OnBeforeResizeColumn(de);
				if (!de.Cancel)
				{
					_state = DragMode.Resizing;
					this._DragResizeCol(e, true);
					return true;
				}
			}
			if (_ptClick.Y > -1)
			{
				RowColEventArgs de = new RowColEventArgs(_ptClick.Y, -1);
				_grid.OnBeforeResizeRow(de);
				if (!de.Cancel)
				{
					_state = DragMode.Resizing;
					this._DragResizeRow(e, true);
					return true;
				}
			}
			return false;
		}

		// start moving the frozen splitter
		internal bool BeginFreeze(MouseEventArgs e)
		{
			if (_ptClick.X > -1)
			{
				RowColEventArgs de = new RowColEventArgs(-1, _grid.Cols.Frozen);
				_grid.OnBeforeFreezeColumn(de);
				if (!de.Cancel)
				{
					_state = DragMode.Freezing;
					this._DragFreezeCol(e, true);
					return true;
				}
			}
			if (_ptClick.Y > -1)
			{
				RowColEventArgs de = new RowColEventArgs(_grid.Rows.Frozen, -1);
				_grid.OnBeforeFreezeRow(de);
				if (!de.Cancel)
				{
					_state = DragMode.Freezing;
					this._DragFreezeRow(e, true);
					return true;
				}
			}
			return false;
		}

		// click on headers: prepare to sort/drag, or show the filter editor
		internal bool HandleHeaderClick(MouseEventArgs e)
		{
			if (_hit.Column < 0 || _hit.Row < 0)
				return false;

			switch (_hit.Type)
			{
				// by column
				case HitTestTypeEnum.ColumnHeader:
					if (_hit.Column >= _grid.Cols.Fixed
						&& (this._CanDragCol(_hit.Column) || this._CanSortCol(_hit.Column))
						&& (Control.ModifierKeys == Keys.None))
					{
						// HeaderClick waits: the next move decides between drag and sort, and
						// mouse-up without a drag sorts or selects.
						_state = DragMode.HeaderClick;
						_ptClick = new Point(_hit.Column, -1);
						_grid.ShowCell(-1, _ptClick.X);
						return true;
					}
					break;

				// by row
				case HitTestTypeEnum.RowHeader:
					if (this._CanDragRow(_hit.Row) && (Control.ModifierKeys == Keys.None))
					{
						_state = DragMode.HeaderClick;
						_ptClick = new Point(-1, _hit.Row);
						_grid.ShowCell(_ptClick.Y, -1);
						return true;
					}
					break;

				case HitTestTypeEnum.FilterIcon:
					ResetOperation();
					_grid.FilterManager.ShowFilterEditor(_hit);
					return true;
			}
			return false;
		}

		// get the outline level of the button bar button at a point (-1 if none)
		internal int HitTestOutlineButton(int x, int y, int row, int col)
		{
			GridTree tree = _grid.Core.Tree;
			if (tree.GetColumnIndent(col) == 0)
				return -1;
			if (!tree.HasStyle(TreeStyleFlags.ButtonBar) || _grid.Rows.Fixed == 0)
				return -1;

			// button bar is at the top of the grid
			Rectangle rc = _grid.GetCellRectDisplay(row, col);
			int maxLevel = _grid.Rows.maxNodeLevel;
			// The button bar only lives in the top row of cells; cells lower down return -1.
			if (rc.Y > 0)
				return -1;
			Rectangle rcLast = _grid.GetCellRectDisplay(_grid.Rows.Count - 1, col);
			if (rcLast.Y + rcLast.Height < y)
				return -1;

			// look for the button
			for (int level = 0; level <= maxLevel + 1; level++)
			{
				if (tree.GetSymbolRect(rc, level, _grid.Rtl).Contains(x, y))
					return level;
			}
			return -1;
		}

		// check whether a point is on a node's +/- symbol
		internal bool IsOnOutlineSymbol(int x, int y, int row, int col)
		{
			GridTree tree = _grid.Core.Tree;
			if (tree.GetColumnIndent(col) == 0)
				return false;
			if (!tree.HasStyle(TreeStyleFlags.Symbols))
				return false;
			if (row < 0)
				return false;
			Row r = _grid.Rows[row];
			if (!r.IsNode)
				return false;
			Node nod = r.Node;
			Rectangle rc = _grid.GetCellRectDisplay(row, col);
			rc = tree.GetSymbolRect(rc, nod.Level, _grid.Rtl);
			return rc.Contains(x, y);
		}

		// outline tree treatment
		internal bool HandleOutlineClick(MouseEventArgs e)
		{
			// get row and column
			int r = _hit.Row;
			int c = _hit.Column;

			// check merged ranges
			var g = _grid as BrateTra;
			if (g != null && r > -1 && c > -1)
			{
				var rng = g.GetMergedRange(r, c);
				r = rng.r1;
				c = rng.c1;
			}

			// check button bar
			int collapseLevel = HitTestOutlineButton(e.X, e.Y, r, c);
			if (collapseLevel > -1)
			{
				_grid.Core.Tree.Show(collapseLevel);
				return true;
			}

			// check +/- sign
			if (this.IsOnOutlineSymbol(e.X, e.Y, r, c))
			{
				Node nod = _grid.Rows[r].Node;
				// Shift or Ctrl collapses the whole tree to this node's level, or one deeper if it
				// is collapsed.
				if ((Control.ModifierKeys & (Keys.Shift | Keys.Control)) != 0)
				{
					collapseLevel = nod.Level;
					if (nod.Collapsed) collapseLevel++;
					_grid.Core.Tree.Show(collapseLevel);
				}
				else
				{
					nod.Collapsed = !nod.Collapsed;
				}
				return true;
			}

			return false;
		}

		// mouse selection treatment
		internal bool BeginSelection(MouseEventArgs mevt)
		{
			if (!_grid.IsInDesignMode() && !_grid.Core.AllowUnfocusedSelection)
			{
				if (!_grid.Focused)
					return false;
				if (!_grid.Capture)
					return false;
			}

			// get current position
			CellRange gcur = new CellRange(_grid.Core, _hit.Row, _hit.Column);
			if (gcur.r1 < 0 || gcur.c1 < 0)
				return false;

			var shift = (Control.ModifierKeys & Keys.Shift) != 0;
			var ctrl = (Control.ModifierKeys & Keys.Control) != 0;
			var rowHeader = _grid.Rows.IsFixed(gcur.r1);
			var colHeader = _grid.Cols.IsFixed(gcur.c1);

			// fix cell range if on fixed rows/cols
			if (rowHeader)
			{
				gcur.r1 = _grid.Rows.Fixed;
				gcur.r2 = _grid.Rows.Count - 1;

				// ignore when all rows are fixed
				if (gcur.r1 > gcur.r2)
					gcur.r1 = gcur.r2 = -1;
			}
			if (colHeader)
			{
				gcur.c1 = _grid.Cols.Fixed;
				gcur.c2 = _grid.Cols.Count - 1;

				// ignore when all columns are fixed
				if (gcur.c1 > gcur.c2)
					gcur.c1 = gcur.c2 = -1;
			}

			// determine the columns and rows that will receive feedback
			_extendByColumns = !colHeader && _grid.Cols.IsFixedOrFrozen(_hit.Column);
			_extendByRows = !rowHeader && _grid.Rows.IsFixedOrFrozen(_hit.Row);

			// adjust to current mode
			switch (_grid.SelectionMode)
			{
				// all selections are cell-range
				case SelectionModeEnum.Cell:
				case SelectionModeEnum.CellRange:
					if (rowHeader) gcur.r1 = gcur.r2 = _grid.Row;
					if (colHeader) gcur.c1 = gcur.c2 = _grid.Col;
					break;

				// row selections: only extend by rows
				case SelectionModeEnum.Row:
				case SelectionModeEnum.RowRange:
				case SelectionModeEnum.ListBox:
					if (rowHeader) return false;
					if (colHeader) gcur.c1 = gcur.c2 = _grid.Col;
					break;

				// column selections: only extend by columns
				case SelectionModeEnum.Column:
				case SelectionModeEnum.ColumnRange:
					if (colHeader) return false;
					if (rowHeader) gcur.r1 = gcur.r2 = _grid.Row;
					break;

				// top-left corner selects everything
				case SelectionModeEnum.Default:
					if (rowHeader && colHeader)
					{
						// Selecting twice; the second call runs only when the first did not take
						// effect.
						if (gcur.IsValid)
						{
							_grid.Select(gcur, false);
							if (!object.Equals(_grid.Selection, gcur))
								_grid.Select(gcur, false);
						}
						return true;
					}
					break;
			}

			// list box selection
			if (ctrl && _grid.SelectionMode == SelectionModeEnum.ListBox && !_grid.SelHandler.IsSelectionLocked)
			{
				_state = DragMode.ListBoxSelecting;
				_selectedRows = _grid.Rows.Selected;
				// Ctrl-click flips the clicked row, and the drag then applies the same on/off
				// state to each row it passes.
				_selecting = !_grid.Rows[_hit.Row].Selected;
				_grid.ApplySelection(_hit.Row, _grid.Col, _selecting, null);
				return true;
			}

			// just selecting...
			_state = DragMode.Selecting;
			if (rowHeader) _state = DragMode.SelectingColumns;
			if (colHeader) _state = DragMode.SelectingRows;
			// Corner clicks end with no drag state, so moving afterwards does not extend.
			if (rowHeader && colHeader)
				_state = DragMode.None;

			// check there are cells to select
			if (_grid.Rows.Count == _grid.Rows.Fixed)
				gcur.r1 = gcur.r2 = -1;
			if (_grid.Cols.Count == _grid.Cols.Fixed)
				gcur.c1 = gcur.c2 = -1;

			// mouse selection 
			if (shift && _grid.SelHandler.AllowsRangeSelection())
			{
				this.ContinueSelection(mevt);
			}
			else if (gcur.IsValid)
			{
				_grid.Select(gcur, false);
				// The retry is skipped while a lock, edit trimming, pending add or pending edit
				// could have vetoed the first select.
				if (!object.Equals(_grid.Selection, gcur)
					&& _grid.SelHandler.IsSelectionLocked == false
					&& _grid.InBeforeEdit == false
					&& _grid.AddNewHandler.AddPending == false
					&& _grid.Core.Binding.PendingEdit == false)
				{
					_grid.Select(gcur, false);
				}
			}
			return true;
		}

		// mouse move with the button down
		internal bool HandleMouseMove(MouseEventArgs e)
		{
			// disable scroll timer so it can be enabled depending on position
			_scrollTimer.Enabled = false;

			// left button only
			if ((e.Button & MouseButtons.Left) == 0)
				return false;

			// resizing
			if (_state == DragMode.Resizing)
			{
				if (_ptClick.X > -1)
					this._DragResizeCol(e, false);
				if (_ptClick.Y > -1)
					this._DragResizeRow(e, false);
				return true;
			}

			// freezing
			if (_state == DragMode.Freezing)
			{
				if (_ptClick.X > -1)
					this._DragFreezeCol(e, false);
				if (_ptClick.Y > -1)
					this._DragFreezeRow(e, false);
				return true;
			}

			// dragging columns: scroll when near the edges
			if (_state == DragMode.Dragging && _ptClick.X >= 0)
			{
				int dx = 0;
				if (_dragRc.Right - e.X < EdgeTolerance)
					dx = 1;
				if (e.X - _dragRc.Left < EdgeTolerance)
					dx = -1;
				if (dx != 0 && this._ScrollBy(dx, 0))
					return this.HandleMouseMove(e);
				this._DragCol(e, false);
				return true;
			}

			// dragging rows: scroll when near the edges
			if (_state == DragMode.Dragging && _ptClick.Y >= 0)
			{
				int dy = 0;
				if (_dragRc.Bottom - e.Y < EdgeTolerance)
					dy = 1;
				if (e.Y - _dragRc.Top < EdgeTolerance)
					dy = -1;
				if (dy != 0 && this._ScrollBy(0, dy))
					return this.HandleMouseMove(e);
				this._DragRow(e, false);
				return true;
			}

			// start dragging a header?
			if (_state == DragMode.HeaderClick)
			{
				if (_ptClick.X >= _grid.Cols.Fixed
					&& this._CanDragCol(_ptClick.X)
					&& Math.Abs(e.X - _hit.X) > DragStartDistance)
				{
					_dragRc = _grid.GetScrollableRectangle(false);
					this._DragCol(e, true);
					return true;
				}
				if (_ptClick.Y >= _grid.Rows.Fixed
					&& this._CanDragRow(_ptClick.Y)
					&& Math.Abs(e.Y - _hit.Y) > DragStartDistance)
				{
					_dragRc = _grid.GetScrollableRectangle(false);
					this._DragRow(e, true);
					return true;
				}
			}

			// try extending selection
			if (this.ContinueSelection(e))
			{
				_scrollTimer.Enabled = true;
				return true;
			}

			// didn't do anything
			return false;
		}

		// extend the selection to the cell under the mouse
		internal bool ContinueSelection(MouseEventArgs e)
		{
			C1.Win.BrateTra.RowCollection rows = _grid.Rows;
			C1.Win.BrateTra.ColumnCollection cols = _grid.Cols;

			// get mouse coordinates
			Point hit1 = _grid.GetCellAt(e.X, e.Y, true);
			// Two lookups: one that sees frozen cells on screen and one in scrolled coordinates;
			// the extend flags choose per axis.
			Point hit2 = _grid.GetCellAt(e.X, e.Y, false);
			Point hit = new Point(0, 0);
			hit.X = this._extendByColumns ? hit1.X : hit2.X;
			hit.Y = this._extendByRows ? hit1.Y : hit2.Y;

			// leaving the area is OK...
			if (this._extendByColumns && !cols.IsFixedOrFrozen(hit.X))
				this._extendByColumns = false;
			if (this._extendByRows && !rows.IsFixedOrFrozen(hit.Y))
				this._extendByRows = false;

			// ...but getting way out is not
			if (hit.X < -1) hit.X = cols.LastVisibleIndex();
			if (hit.Y < -1) hit.Y = rows.LastVisibleIndex();

			// move from fixed area to first visible scrollable cell
			if (hit.Y < rows.Fixed && rows.Count > rows.Fixed)
			{
				hit.Y = rows.Fixed;
				while (hit.Y < rows.Count - 1 && rows[hit.Y].IsVisible == false)
					hit.Y++;
			}
			if (hit.X < cols.Fixed && cols.Count > cols.Fixed)
			{
				hit.X = cols.Fixed;
				while (hit.X < cols.Count - 1 && cols[hit.X].IsVisible == false)
					hit.X++;
			}

			// extend type options
			bool multiSel = _grid.SelHandler.AllowsRangeSelection();

			// adjust range differently depending on selection type
			switch (_state)
			{
				case DragMode.Selecting:
					if (multiSel)
						_grid.SelectPoint(hit, true);
					else
						_grid.SelectPoint(hit, true);
					return true;

				case DragMode.ListBoxSelecting:
					_grid.ApplySelection(hit.Y, hit.X, _selecting, _selectedRows);
					return true;

				case DragMode.SelectingRows:
					if (multiSel)
						_grid.ExtendSelectionTo(hit.Y, _grid.ColSel, false);
					else
						_grid.Select(hit.Y, _grid.Col, true);
					_grid.ShowCell(_grid.RowSel, -1);
					return true;
 
				case DragMode.SelectingColumns:
					if (multiSel)
						_grid.ExtendSelectionTo(_grid.RowSel, hit.X, false);
					else
						_grid.Select(_grid.Row, hit.X, true);
					_grid.ShowCell(-1, _grid.ColSel);
					return true;
			}
			return false;
		}

		// mouse released: finish the current operation
		internal bool CompleteOperation(MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == 0)
				return false;

			// resize columns
			if (_state == DragMode.Resizing && _ptClick.X > -1 && e.X != _hit.X)
			{
				RowColEventArgs de = new RowColEventArgs(-1, _ptClick.X);
				// In right-to-left layout moving left widens the column, so the sign of the delta
				// flips. Example: width 80 and the mouse 15 pixels left of the start gives 95.
				int d = _grid.Rtl ? _hit.X - e.X : e.X - _hit.X;
				int w = _grid.Cols[_ptClick.X].WidthDisplay + d;
				// Width and height are clamped to at least 1 pixel.
				if (w < 1) w = 1;

				// uniform sizes?
				if (_useMultiCellDrag(_grid.AllowResizing))
				{
					// In uniform mode the new size becomes the default and every column is reset
					// to it with -1.
					_grid.Cols.DefaultSize = w;
					this.SetColumnWidth(_ptClick.X, -1);
				}
				else
				{
					this.SetColumnWidth(_ptClick.X, w);
				}
				this.ClearOperation(true);
				_grid.OnAfterResizeColumn(de);
				return true;
			}

			// resize rows
			if (_state == DragMode.Resizing && _ptClick.Y > -1 && e.Y != _hit.Y)
			{
				RowColEventArgs de = new RowColEventArgs(_ptClick.Y, -1);
				int h = _grid.Rows[_ptClick.Y].HeightDisplay + (e.Y - _hit.Y);
				if (h < 1) h = 1;

				// uniform sizes?
				if (_useMultiCellDrag(_grid.AllowResizing))
				{
					_grid.Rows.DefaultSize = h;
					this.SetRowHeight(_ptClick.Y, -1);
				}
				else
				{
					this.SetRowHeight(_ptClick.Y, h);
				}
				this.ClearOperation(true);
				_grid.OnAfterResizeRow(de);
				return true;
			}

			// freeze columns
			if (_state == DragMode.Freezing && _ptClick.X > -1)
			{
				// The drop edge counts from column 0, so the fixed columns are subtracted.
				// Example: 1 fixed column and edge 4 gives 3 frozen columns.
				_grid.Cols.Frozen = _dropIndex - _grid.Cols.Fixed;
				RowColEventArgs de = new RowColEventArgs(-1, _grid.Cols.Frozen);
				this.ClearOperation(true);
				_grid.OnAfterFreezeColumn(de);
				return true;
			}

			// freeze rows
			if (_state == DragMode.Freezing && _ptClick.Y > -1)
			{
				_grid.Rows.Frozen = _dropIndex - _grid.Rows.Fixed;
				RowColEventArgs de = new RowColEventArgs(_grid.Rows.Frozen, -1);
				this.ClearOperation(true);
				_grid.OnAfterFreezeRow(de);
				return true;
			}

			// reorder columns: drag column to a new position
			if (_state == DragMode.Dragging && _ptClick.X > -1)
			{
				int index = _ptClick.X;
				int pos = _dropIndex;
				// Dropping on either edge of the dragged column itself (index or index+1) leaves
				// the order unchanged, so no events are raised.
				if (pos != index && pos != index + 1)
				{
					// Convert the drop edge into a final index: removing the dragged column first
					// shifts later slots left by one. Example: dragging column 2 to edge 5 moves
					// it to position 4.
					if (pos > index) pos--;
					DragRowColEventArgs de = new DragRowColEventArgs(-1, index, pos);
					_grid.OnBeforeDragColumn(de);
					if (de.Cancel == false)
					{
						_grid.Cols.Move(de.Col, de.Position);
						_grid.OnAfterDragColumn(de);
					}
				}
				this.ClearOperation(true);
				return true;
			}

			// reorder rows: drag row to a new position
			if (_state == DragMode.Dragging && _ptClick.Y > -1)
			{
				int index = _ptClick.Y;
				int pos = _dropIndex;
				if (pos != index && pos != index + 1)
				{
					// Same edge-to-index conversion as for columns: dragging row 3 to edge 7 moves
					// it to position 6.
					if (pos > index) pos--;
					DragRowColEventArgs de = new DragRowColEventArgs(index, -1, pos);
					_grid.OnBeforeDragRow(de);
					if (de.Cancel == false)
					{
						_grid.Rows.Move(de.Row, de.Position);
						// Keeps the cursor on the moved row, which now sits at the converted
						// position.
						if (_grid.Row != pos) _grid.Row = pos;
						_grid.OnAfterDragRow(de);
					}
				}
				this.ClearOperation(true);
				return true;
			}

			// sorting?
			if (_state == DragMode.HeaderClick && !_grid.IsInDesignMode())
			{
				Point pt = _grid.GetCellAtIncludingFixed(e.X, e.Y);
				// Sort only when the button goes up on the same column's header where it went
				// down.
				if (_ptClick.X == pt.X && this._CanSortCol(_ptClick.X) && _grid.Core.IsFixedCell(pt.Y, pt.X))
				{
					_grid.GetScrollPosition(_ptClick.X);
					this.ResetOperation();
					return true;
				}
			}

			// done with selection
			if (_state == DragMode.Selecting)
			{
				if (_grid.SelHandler.IsSelectionLocked == false)
				{
					var sel = _grid.SelHandler.GetSelection();
					_grid.ShowCell(sel.r2, sel.c2);
				}
				this.ResetOperation();
				return true;
			}

			// header clicked without dragging
			if (_state == DragMode.HeaderClick)
			{
				// A header click that was neither dragged nor sorted falls back to selecting the
				// row or column.
				this.BeginSelection(e);
				this.ResetOperation();
				return true;
			}

			// done
			this.ResetOperation();
			return false;
		}

		// set row heights (all selected rows if the row is selected)
		internal void SetRowHeight(int r, int h)
		{
			// selecting row headers?
			var rng = _GetFromToSize(false);
			// If the whole-width selection covers this row, all selected rows get the size;
			// otherwise only this row.
			if (rng.c1 == _grid.Cols.Fixed && rng.c2 == _grid.Cols.Count - 1 && rng.ContainsRow(r))
			{ // select from top to bottom
				r = rng.r1;
				for (; r <= rng.r2; r++)
					_grid.Rows[r].Height = h;
			}
			else // just one height
				_grid.Rows[r].Height = h;
		}

		// set column widths (all selected columns if the column is selected)
		internal void SetColumnWidth(int c, int w)
		{
			// selecting column headers?
			var rng = _GetFromToSize(true);
			// Same for columns: a full-height selection containing the column resizes all selected
			// columns.
			if (rng.r1 == _grid.Rows.Fixed && rng.r2 == _grid.Rows.Count - 1 && rng.ContainsCol(c))
			{ // select from left to right
				c = rng.c1;
				for (; c <= rng.c2; c++)
					_grid.Cols[c].Width = w;
			}
			else // just one width
				_grid.Cols[c].Width = w;
		}

		// double click
		internal bool HandleDoubleClick(MouseEventArgs e)
		{
			// resize column?
			if (_hit.Type == HitTestTypeEnum.ColumnResize)
			{
				this.ResetOperation();
				int col = _OnResizeCol(e.X, e.Y);
				if (col > -1)
				{
					var rng = _GetFromToSize(true);
					if (rng.ContainsCol(col) && rng.r1 == _grid.Rows.Fixed && rng.r2 == _grid.Rows.Count - 1)
					{
						var selection = _grid.Selection;
						this._ResizeCol(selection.LeftCol, selection.RightCol);
					}
					else
						this._ResizeCol(col, col);
				}
				return true;
			}

			// resize row?
			if (_hit.Type == HitTestTypeEnum.RowResize)
			{
				this.ResetOperation();
				int row = this._OnResizeRow(e.X, e.Y);
				if (row > -1)
				{
					var rng = _GetFromToSize(false);
					switch (_grid.SelectionMode)
					{
						// row selections
						case SelectionModeEnum.Row:
						case SelectionModeEnum.RowRange:
						case SelectionModeEnum.ListBox:
							rng.c1 = _grid.Cols.Fixed;
							rng.c2 = _grid.Cols.Count - 1;
							break;
					}

					// resize
					if (rng.ContainsRow(row) && rng.c1 == _grid.Cols.Fixed && rng.c2 == _grid.Cols.Count - 1)
					{
						// ListBox rows may be non-contiguous, so each selected row is sized
						// separately inside one update batch.
						if (_grid.SelectionMode == SelectionModeEnum.ListBox)
						{
							_grid.BeginUpdate();
							for (int r = 0; r < _grid.Rows.Count; r++)
							{
								if (_grid.Rows[r].Selected)
									this._ResizeRow(r, r);
							}
							_grid.EndUpdate();
						}
						else
						{
							var selection = _grid.Selection;
							this._ResizeRow(selection.TopRow, selection.BottomRow);
						}
					}
					else
						this._ResizeRow(row, row);
				}
				return true;
			}

			// start edit on a cell
			if (_hit.Type == HitTestTypeEnum.Cell || _hit.Type == HitTestTypeEnum.EditButton)
			{
				if (this.TryStartEditing(true))
					return true;
			}

			this.ResetOperation();
			return false;
		}

		// helper: retrieve selection range
		private CellRange _GetFromToSize(bool forColumns)
		{
			CellRange rgSelection = _grid.Selection;
			switch (_grid.SelectionMode)
			{
				// row selections
				case SelectionModeEnum.Row:
				case SelectionModeEnum.RowRange:
				case SelectionModeEnum.ListBox:
					if (!forColumns)
					{
						rgSelection.c1 = _grid.Cols.Fixed;
						rgSelection.c2 = _grid.Cols.Count - 1;
					}
					break;

				// column selections
				case SelectionModeEnum.Column:
				case SelectionModeEnum.ColumnRange:
					if (forColumns)
					{
						rgSelection.r1 = _grid.Rows.Fixed;
						rgSelection.r2 = _grid.Rows.Count - 1;
					}
					break;
			}
			return rgSelection;
		}

		// helper: auto size col across range
		private void _ResizeCol(int col0, int col1)
		{
			for (int c = col0; c <= col1; c++)
			{
				RowColEventArgs e = new RowColEventArgs(-1, c);
				_grid.OnBeforeAutosizeColumn(e);
				if (!e.Cancel)
				{
					_grid.AutoSizeCol(c);
					if (_useMultiCellDrag(_grid.AllowResizing))
					{
						_grid.Cols.DefaultSize = _grid.Cols[c].WidthDisplay;
						this.SetColumnWidth(c, -1);
					}
					_grid.OnAfterResizeColumn(e);
				}
			}
		}

		// helper: auto size row across range
		private void _ResizeRow(int row0, int row1)
		{
			for (int r = row0; r <= row1; r++)
			{
				RowColEventArgs e = new RowColEventArgs(r, -1);
				_grid.OnBeforeAutosizeRow(e);
				if (!e.Cancel)
				{
					_grid.AutoSizeRow(r);
					if (_useMultiCellDrag(_grid.AllowResizing))
					{
						_grid.Rows.DefaultSize = _grid.Rows[r].HeightDisplay;
						this.SetRowHeight(r, -1);
					}
					_grid.OnAfterResizeRow(e);
				}
			}
		}

		// reset the current operation
		internal void ResetOperation()
		{
			this.ClearOperation(false);
		}

		// mouse left the grid (or was cancelled)
		internal void ClearOperation(bool invalidate)
		{
			_drawing.Hide();
			_grid.SetCursorKind(RefreshScope.None);
			_state = DragMode.None;
			_scrollTimer.Enabled = false;
			_ptClick.X = _ptClick.Y = -1;
			_selectedRows = null;
			if (invalidate)
				_grid.Invalidate();
		}

		// cancel resizing, freezing and dragging operations
		internal void CancelOperation()
		{
			switch (_state)
			{
				case DragMode.Resizing:
				case DragMode.Freezing:
				case DragMode.HeaderClick:
				case DragMode.Dragging:
					ResetOperation();
					break;
			}
		}

		// try to start editing the cell that was clicked
		internal bool TryStartEditing(bool forceEdit)
		{
			int r = _hit.Row;
			int c = _hit.Column;

			// check merged ranges
			var g = _grid as BrateTra;
			if (g != null && r > -1 && c > -1)
			{
				var rng = g.GetMergedRange(r, c);
				r = rng.r1;
				c = rng.c1;
			}

			// check valid cell
			if (_grid.Core.IsCellOutOfRange(r, c) || !_grid.CanEditCell2(r, c))
				return false;
			CellEditorType ct = _grid.EditHandler.GetEditStyle(r, c);
			if (ct != CellEditorType.CheckBox)
			{
				if (_grid.Core.IsFixedCell(r, c))
					return false;
				if (forceEdit == false && !_grid.ShouldShowButton(r, c, ct))
					return false;
			}

			// checkboxes only toggle when clicked on the box
			if (ct == CellEditorType.CheckBox && _hit.Type != HitTestTypeEnum.Checkbox)
				return false;
			if (!_grid.StartEditing(r, c, _hit.Point, forceEdit))
				return false;

			// reset state after start editing
			this.ResetOperation();
			return true;
		}

		// helper: check whether resizing rows (or columns) is allowed
		private bool _SplitRc(bool rows, AllowResizingEnum allow)
		{
			switch (allow)
			{
				case AllowResizingEnum.Both:
				case AllowResizingEnum.BothUniform:
					return true;
				case AllowResizingEnum.Rows:
				case AllowResizingEnum.RowsUniform:
					return rows;
				case AllowResizingEnum.Columns:
				case AllowResizingEnum.ColumnsUniform:
					return !rows;
				default:
					return false;
			}
		}

		//  helper: determine whether we need to resize multiple rows/cols
		private bool _useMultiCellDrag(AllowResizingEnum allow)
		{
			switch (allow)
			{
				case AllowResizingEnum.ColumnsUniform:
				case AllowResizingEnum.RowsUniform:
				case AllowResizingEnum.BothUniform:
					return true;
				default:
					return false;
			}
		}

		// helper: check if cell will respond to col-resize
		private int _OnResizeCol(int x, int y)
		{
			// no resizing of columns?
			AllowResizingEnum aResize = _grid.AllowResizing;
			if (!this._SplitRc(false, aResize))
				return -1;

			// resize only in fixed rows
			var cell = _grid.GetCellAtIncludingFixed(x, y);
			if (cell.X < 0 || cell.Y < 0 || cell.Y >= _grid.Rows.Fixed)
				return -1;

			// determine resize handle
			int col = -1;
			Rectangle rc = _grid.GetCellRectDisplay(cell.Y, cell.X);
			// A hit on a cell's left edge means the previous column's right edge; in right-to-left
			// layout the sides swap.
			if (rc.Right - x < EdgeTolerance)
				col = (int)cell.X - (_grid.Rtl ? 1 : 0);
			else if (x - rc.X < EdgeTolerance)
				col = (int)cell.X - (_grid.Rtl ? 0 : 1);

			// skip hidden columns
			while (col > 0 && _grid.Cols[col].SizeDisplay == 0)
				col--;

			// make sure returned column can be resized
			if (col < 0 || !_grid.Cols[col].AllowResizing || _grid.Cols[col].SizeDisplay == 0)
				return -1;

			if(_grid.ColInTouchCell(col))
				return -1;

			return col;
		}

		// helper: check if cell will respond to row-resize
		private int _OnResizeRow(int x, int y)
		{
			// no resizing of rows?
			AllowResizingEnum aResize = _grid.AllowResizing;
			if (!this._SplitRc(true, aResize))
				return -1;

			// resize only in fixed columns
			var cell = _grid.GetCellAtIncludingFixed(x, y);
			if (cell.X < 0 || cell.Y < 0 || cell.X >= _grid.Cols.Fixed)
				return -1;

			// determine resize handle
			int row = -1;
			Rectangle rc = _grid.GetCellRectDisplay(cell.Y, cell.X);
			if (rc.Bottom - y < EdgeTolerance)
				row = cell.Y;
			// The top edge belongs to the row above, and it overrides the bottom check when both
			// are within tolerance.
			if (y - rc.Y < EdgeTolerance)
				row = cell.Y - 1;

			// skip hidden rows
			while (row > 0 && _grid.Rows[row].SizeDisplay == 0)
				row--;

			// make sure returned row can be resized
			if (row < 0 || !_grid.Rows[row].AllowResizing || _grid.Rows[row].SizeDisplay == 0)
				return -1;

			return row;
		}

		// helper: check if cell will respond to col-freeze
		private int _OnFreezeCol(int x, int y)
		{
			AllowFreezingEnum a = _grid.AllowFreezing;
			if (a != AllowFreezingEnum.Columns && a != AllowFreezingEnum.Both)
				return -1;

			// column splitter runs between cells
			int width = _grid.Rtl ? -1 : +1;
			var cell1 = _grid.GetCellAtIncludingFixed(x - width, y);
			var cell2 = _grid.GetCellAtIncludingFixed(x + width, y);

			// get crossover column
			var ci = _grid.Cols.Fixed + _grid.Cols.Frozen;
			// The pointer is on the splitter when the cells one pixel either side straddle the
			// first scrollable column.
			if (cell1.X < ci && cell2.X >= ci)
			{
				var col = Math.Max(0, cell2.X - 1);
				if (!_grid.ColInTouchCell(col))
					return col;
			}

			// splitter beyond the visible columns
			if (cell1.X != cell2.X && ci > 0 && cell1.X > _grid.RightCol)
				return ci;
			return -1;
		}

		// helper: check if cell will respond to row-freeze
		private int _OnFreezeRow(int x, int y)
		{
			AllowFreezingEnum a = _grid.AllowFreezing;
			if (a != AllowFreezingEnum.Rows && a != AllowFreezingEnum.Both)
				return -1;

			// row splitter runs between cells
			int height = 1;
			var ri = _grid.Rows.Fixed + _grid.Rows.Frozen;
			var cell1 = _grid.GetCellAtIncludingFixed(x, y - height);
			var cell2 = _grid.GetCellAtIncludingFixed(x, y + height);

			// get crossover row
			if (cell1.Y < ri && cell2.Y >= ri)
			{
				var row = cell2.Y - 1;
				// With nothing fixed or frozen, the splitter above row 0 maps to row 0.
				if (row < 0 && ri == 0 && _grid.Rows.Count > 0)
					row = 0;
				return row;
			}

			// splitter beyond the visible rows
			if (cell1.Y != cell2.Y && ri > 0 && cell1.Y > _grid.BottomRow)
				return ri;
			return -1;
		}

		// resize a column: show marker as user drags
		private void _DragResizeCol(MouseEventArgs e, bool init)
		{
			Rectangle rc;
			if (init)
			{
				rc = _grid.GetCellRectDisplay(0, _ptClick.X);
				rc.Y = 0;
				rc.Height = _grid.Rows[_grid.Rows.Fixed - 1].Bottom;
				if (_grid.Rtl)
				{
					_dragMinX = int.MinValue;
					_dragMaxX = rc.Right;
					rc.Width = rc.Right;
					rc.X = 0;
				}
				else
				{
					_dragMinX = rc.X;
					_dragMaxX = int.MaxValue;
					rc.Width = _grid.ClientRectangle.Right - rc.X;
				}
			}

			// calculate new marker position and draw it
			rc = _grid.ClientRectangle;
			// Clamps the marker to the resize side of the column edge: to its left edge in
			// left-to-right layout, or its right edge in right-to-left layout, so the column
			// cannot get a negative width.
			rc.X = Math.Min(_dragMaxX, Math.Max(_dragMinX, e.X)) - 1;
			rc.Width = LineThickness;
			_drawing.SetRect(rc);
		}

		// resize a row: show marker as user drags
		private void _DragResizeRow(MouseEventArgs e, bool init)
		{
			Rectangle rc;
			if (init && _grid.Rows.Fixed > 0)
			{
				rc = _grid.GetCellRectDisplay(_ptClick.Y, 0);
				rc.X = 0;
				rc.Height = _grid.ClientRectangle.Bottom - rc.Y;
				rc.Width = _grid.Cols[_grid.Cols.Fixed - 1].Right;
				_dragMinX = rc.Y;
				_dragMaxX = int.MaxValue;
			}

			// calculate new marker position and draw it
			rc = _grid.ClientRectangle;
			// Rows only get a lower bound, the top of the row being resized; _dragMinX holds a Y
			// value here.
			rc.Y = Math.Max(_dragMinX, e.Y) - 1;
			rc.Height = LineThickness;
			_drawing.SetRect(rc);
		}

		// drag a column: initialize or calculate new drop column
		private void _DragCol(MouseEventArgs e, bool init)
		{
			Rectangle rc;
			if (init && _grid.Rows.Fixed > 0)
			{
				_dragTo = _dragFrom = _ptClick.X;
				// Grow the range both ways across neighbouring draggable columns; a column can
				// only be dropped inside its contiguous draggable block.
				while (_dragFrom > _grid.Cols.Fixed && _CanDragCol(_dragFrom - 1))
					_dragFrom--;
				while (_dragTo < (_grid.Cols.Count - 1) && _CanDragCol(_dragTo + 1))
					_dragTo++;
				// A lone draggable column has nowhere to go; the state stays HeaderClick and
				// nothing is drawn.
				if (_dragTo == _dragFrom) // can't drag
					return;

				_state = DragMode.Dragging;
				_grid.SetCursorKind(RefreshScope.ColumnDrag);

				// highlight the column header being dragged
				rc = _grid.GetCellRectDisplay(0, _ptClick.X);
				rc.Height = _grid.Rows[_grid.Rows.Fixed - 1].Bottom;
				rc.Intersect(_grid.ClientRectangle);
				rc = _grid.RectangleToScreen(rc);
				// Reversible fill in screen coordinates; the header highlight is drawn straight
				// onto the screen rather than through painting.
				ControlPaint.FillReversibleRectangle(rc, SystemColors.ControlLightLight);
			}

			// update drop column
			_dropIndex = this._EdgeCol(e, true);

			// draw the marker
			rc = _grid.ClientRectangle;
			rc.Width = LineThickness;
			if (_dropIndex > 0)
			{
				Rectangle rcT = _grid.GetCellRectDisplay(-1, _dropIndex - 1);
				rc.X = _grid.Rtl ? rcT.X - 1 : rcT.Right - 1;
			}
			_drawing.SetRect(rc);

			// check if dragging is cancelled
			DragRowColEventArgs dr = new DragRowColEventArgs(-1, _ptClick.X, _dropIndex);
			_grid.OnDraggingColumn(dr);
			if (dr.Cancel)
				this.ResetOperation();
		}

		// drag a row: initialize or calculate new drop row
		private void _DragRow(MouseEventArgs e, bool init)
		{
			Rectangle rc;
			if (init)
			{
				_state = DragMode.Dragging;
				_grid.SetCursorKind(RefreshScope.RowDrag);
				_dragTo = _dragFrom = _ptClick.Y;
				while (_dragFrom > _grid.Rows.Fixed && _CanDragRow(_dragFrom - 1))
					_dragFrom--;
				while (_dragTo < (_grid.Rows.Count - 1) && _CanDragRow(_dragTo + 1))
					_dragTo++;
				// A new-row placeholder at the end of the block is kept out of the drop range.
				if (_grid.Rows[_dragTo].IsNew) // don't drop below the new row
					_dragTo--;
				if (_dragTo <= _dragFrom) // can't drag
					return;

				// highlight the row header being dragged
				rc = _grid.GetCellRectDisplay(_ptClick.Y, 0);
				rc.Width = _grid.Cols[_grid.Cols.Fixed - 1].Right;
				rc.Intersect(_grid.ClientRectangle);
				rc = _grid.RectangleToScreen(rc);
				ControlPaint.FillReversibleRectangle(rc, SystemColors.Window);
			}

			// update drop row
			_dropIndex = this._EdgeRow(e, true);

			// draw the marker
			rc = _grid.ClientRectangle;
			rc.Height = LineThickness;
			if (_dropIndex > 0)
			{
				Rectangle rcT = _grid.GetCellRectDisplay(_dropIndex - 1, -1);
				rc.Y = rcT.Bottom - 1;
			}
			_drawing.SetRect(rc);

			// check if dragging is cancelled
			DragRowColEventArgs dr = new DragRowColEventArgs(_ptClick.Y, -1, _dropIndex);
			_grid.OnDraggingRow(dr);
			if (dr.Cancel)
				this.ResetOperation();
		}

		// freeze columns as user drags the splitter
		private void _DragFreezeCol(MouseEventArgs e, bool init)
		{
			if (init)
			{
				_dragFrom = _grid.Cols.Fixed;
				_dragTo = _grid.Cols.Count - 1;
				// Scrolled back to the start so every column can be chosen as the freeze edge.
				_grid.LeftCol = 0;
			}

			// calculate new splitter position and draw it
			_dropIndex = this._EdgeCol(e, false);
			Rectangle rc = _grid.ClientRectangle;
			rc.Width = LineThickness;
			if (_dropIndex > 0)
			{
				Rectangle rcT = _grid.GetCellRectDisplay(-1, _dropIndex - 1);
				rc.X = (_grid.Rtl ? rcT.X : rcT.Right) - 1;
			}
			_drawing.SetRect(rc);
		}

		// freeze rows as user drags the splitter
		private void _DragFreezeRow(MouseEventArgs e, bool init)
		{
			if (init)
			{
				_dragFrom = _grid.Rows.Fixed;
				_dragTo = _grid.Rows.Count - 1;
				_grid.TopRow = 0;
			}

			// calculate new splitter position and draw it
			_dropIndex = this._EdgeRow(e, false);
			Rectangle rc = _grid.ClientRectangle;
			rc.Height = LineThickness;
			if (_dropIndex > 0)
				rc.Y = _grid.GetCellRectDisplay(_dropIndex - 1, -1).Bottom - 1;
			_drawing.SetRect(rc);
		}

		// helper: get 'edge' (drop position) col for column dragging
		private int _EdgeCol(MouseEventArgs e, bool useScrollablePosition)
		{
			// With no frozen columns the lowest edge is the first column in view, so the marker
			// never lands on a scrolled-off column.
			int left = (useScrollablePosition && _grid.Cols.Frozen == 0) ? _grid.LeftCol : _grid.Cols.Fixed;
			int col = _grid.GetCellAtIncludingFixed(e.X, 0).X;
			// A negative result means the point lies past the last column, so the last column is
			// used.
			if (col < 0) col = _grid.Cols.Count - 1;
			if (col < left)
				col = left;

			Rectangle rcT = _grid.GetCellRectDisplay(0, col);
			// Past the midpoint of the cell the drop edge becomes the far side; in right-to-left
			// layout the far side lies to the left. Example: a cell at X 100 and width 60 gives
			// col+1 for e.X above 130.
			if (e.X > rcT.X + rcT.Width / 2 && !_grid.Rtl ||
				e.X < rcT.X + rcT.Width / 2 && _grid.Rtl)
				col++;
			// The drop edge may lie one past the last draggable column (_dragTo+1) but never
			// before _dragFrom.
			if (col > _dragTo)
				col = _dragTo + 1;
			if (col < _dragFrom)
				col = _dragFrom;
			return col;
		}

		// helper: get 'edge' (drop position) row for row dragging
		private int _EdgeRow(MouseEventArgs e, bool useScrollablePosition)
		{
			int top = (useScrollablePosition && _grid.Rows.Frozen == 0) ? _grid.TopRow : _grid.Rows.Fixed;
			int row = _grid.GetCellAtIncludingFixed(0, e.Y).Y;
			if (row < 0) row = _grid.Rows.Count - 1;
			if (row < top) row = top;

			Rectangle rcT = _grid.GetCellRectDisplay(row, 0);
			if (e.Y > rcT.Y + rcT.Height / 2) row++;
			if (row > _dragTo) row = _dragTo + 1;
			if (row < _dragFrom) row = _dragFrom;
			return row;
		}

		// helper: can we drag this column?
		private bool _CanDragCol(int col)
		{
			switch (_grid.AllowDragging)
			{
				case AllowDraggingEnum.Columns:
				case AllowDraggingEnum.Both:
					return _grid.Cols[col].AllowDragging;
			}
			return false;
		}

		// helper: can we drag this row?
		private bool _CanDragRow(int r)
		{
			AllowDraggingEnum a = _grid.AllowDragging;
			if (a != AllowDraggingEnum.Rows && a != AllowDraggingEnum.Both)
				return false;
			return _grid.Rows[r].AllowDragging;
		}

		// helper: do we sort that column?
		private bool _CanSortCol(int col)
		{
			if (_grid.AllowSorting == AllowSortingEnum.None)
				return false;
			return _grid.Cols[col].AllowSorting;
		}

		// helper: scroll the grid while dragging near its edges
		private bool _ScrollBy(int dx, int dy)
		{
			Point pos = _grid.ScrollPosition;
			int step;

			// scroll horizontally
			int limit = Math.Abs(dx) * 120;
			// Steps outward 1, 13, 25 and so on up to 120 pixels, stopping as soon as the grid
			// clamps the position, meaning the scroll limit was reached; Update repaints between
			// steps.
			for (step = 1; step < limit; step += 12)
			{
				int x = pos.X - step * dx;
				_grid.ScrollPosition = new Point(x, pos.Y);
				if (_grid.ScrollPosition.X != x)
					break;
				_grid.Update();
			}

			// scroll vertically
			limit = Math.Abs(dy) * 80;
			// Vertical counterpart: steps of 8 pixels up to 80, stopping once the position is
			// clamped.
			for (step = 1; step < limit; step += 8)
			{
				int y = pos.Y - step * dy;
				_grid.ScrollPosition = new Point(pos.X, y);
				if (_grid.ScrollPosition.Y != y)
					break;
				_grid.Update();
			}

			// done
			if (_grid.ScrollPosition == pos)
				return false;
			// After a scroll the state drops back to HeaderClick, so the next HandleMouseMove goes
			// through the drag-start check again; _DragCol/_DragRow then run with init,
			// recomputing the range and highlighting the header at its new place.
			_state = DragMode.HeaderClick;
			return true;
		}
		#endregion
	}
}
