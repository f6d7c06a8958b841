using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Extenders;
using C1.Win.BrateTra.Resources;
using C1.Win.BrateTra.Classic;
using System.Runtime.CompilerServices;

namespace C1.Win.BrateTra 
{
	internal class GridMouseHandler
	{
		// mouse internals
		internal const int MOUSE_THRESHOLD_SIZE = 3;
		internal const int MOUSE_THRESHOLD_DRAG = 10;
		internal const int MOUSE_THRESHOLD_SCRL = 3;
		internal const int MOUSE_TIMER_DELAY = 50;

		private BrateTraBase _view;
		private MouseStateEnum _state;
		private Point _mouseDown, _cellDown;
		private Point _rowCol;
		private Rectangle _scroll;
		private int _dragTarget, _dragMin, _dragMax;
		private MouseMoveTimer _scrollTimer;

		private RowCollection _listSelection;
		private bool _listSelect;
		private bool _frozenRow;
		private bool _frozenCol;

		private Marquee _marquee;
		private ToolTip _errorTip;
		private int _marqueeMin;

		//--------------------------------------------------------------
		// ctor

		internal GridMouseHandler(BrateTraBase view)
		{
			_view = view;
			_scrollTimer = new MouseMoveTimer();
			_scrollTimer.Interval = MOUSE_TIMER_DELAY;
			_scrollTimer.Enabled = false;
			_scrollTimer.Tick += new EventHandler(TimerTick);
			_marquee = new Marquee(view);
		}

		//--------------------------------------------------------------
		// ** dispose

		internal void Dispose()
		{
			if (_errorTip != null)
			{
				_errorTip.RemoveAll();
				_errorTip.Dispose();
				_errorTip = null;
			}
		}

		//--------------------------------------------------------------
		// ** hit testing

		// return cell coordinates at the given window point
		internal HitTestInfo HitTest(int x, int y)
		{
			// get grid coordinates
			int r = -1, c = -1;
			if (_view.ClientRectangle.Contains(x, y))
			{
				Point hit = _view.GetCellAt(x, y, true);
				r = hit.Y;
				c = hit.X;
			}

			// handle grid headers
			HitTestTypeEnum type = HitTestTypeEnum.None;
			if (r > -1 && c > -1)
			{
				type = HitTestTypeEnum.Cell;
				if (r < _view.Rows.Fixed)
				{
					type = HitTestTypeEnum.ColumnHeader;
					int col = GetResizeColumn(x, y);
					if (col >= 0)
					{
						type = HitTestTypeEnum.ColumnResize;
						c = col;
					}
					else if (c < _view.Cols.Fixed)
					{
						int row = GetResizeRow(x, y);
						if (row >= 0)
						{
							type = HitTestTypeEnum.RowResize;
							r = row;
						}
					}
				}
				else if (c < _view.Cols.Fixed)
				{
					type = HitTestTypeEnum.RowHeader;
					int row = GetResizeRow(x, y);
					if (row >= 0)
					{
						type = HitTestTypeEnum.RowResize;
						r = row;
					}
				}
				// take precedence over resizing
				if (type != HitTestTypeEnum.ColumnResize
					&& GetFreezeColumn(x, y) > -1)
				{
					type = HitTestTypeEnum.ColumnFreeze;
				}
				else if (type != HitTestTypeEnum.RowResize
					&& GetFreezeRow(x, y) > -1)
				{
					type = HitTestTypeEnum.RowFreeze;
				}
				// check editStyles
				switch (type)
				{
					case HitTestTypeEnum.Cell:
					case HitTestTypeEnum.ColumnHeader:
					case HitTestTypeEnum.RowHeader:
						EditorTypeEnum editor = _view.EditHandler.GetEditorType(r, c);
						switch (editor)
						{
							case EditorTypeEnum.Checkbox:
							{
								C1.Win.BrateTra.Util.Styles.Style s = _view.GetStyleDisplay(r, c);
								Rectangle rcCell = _view.GetCellRectDisplay(r, c);
								// If the cell rect is taller than its row, the cell is merged or
								// spanned. The rect is recomputed for this row alone so the
								// checkbox hit matches where the box is drawn.
								if (rcCell.Height > _view.Rows[r].HeightDisplay)
								{
									// lg row has busted cell r&c
									rcCell = _view.GetCellRectDisplay(r, c, false, true);
								}
								Rectangle rcChk = _view.GetCheckRect(r, c, s, rcCell);
								if (rcChk.Contains(x, y))
								{
									type = HitTestTypeEnum.Checkbox;
								}
							}
								break;
							case EditorTypeEnum.DropDown:
							case EditorTypeEnum.PopUp:
							case EditorTypeEnum.PopEdit:
							case EditorTypeEnum.DatePicker:
								// Editor buttons are hit-tested only in scrollable cells, and only
								// when the cell really shows a button.
								if (type == HitTestTypeEnum.Cell && _view.CellHasButton(r, c, editor))
								{
									Rectangle rcCell = _view.GetCellRectDisplay(r, c);
									Rectangle rcBtn = _view._editHandler.GetButtonRect(rcCell);
									if (rcBtn.Contains(x, y))
									{
										type = HitTestTypeEnum.EditButton;
									}

								}
								break;
						}
						// Outline-bar and tree-toggle hits override the editor hit types set just
						// above.
						if (GetOutlineButton(x, y, r, c) > -1)
						{
							type = HitTestTypeEnum.OutlineBar;
						}
						else if (GetTreeButton(x, y, r, c))
						{
							type = HitTestTypeEnum.OutlineTree;
						}
						break;
				}

			}

			// done
			return new HitTestInfo(x, y, r, c, type);
		}

		//-------------------------------------------------------------------
		// ** handling mouse events

		internal MouseStateEnum State
		{
			get{ return _state; }
		}

		// handle a mouse timer event
		internal void TimerTick(object sender, EventArgs e)
		{
			// monitor grid state for safety
			if (_state == MouseStateEnum.None || !_view.Focused || !_view.Capture)
			{
				_scrollTimer.Enabled = false;
				return;
			}

			// scroll grid and reselect cells if mouse is down
			Point pt = _view.PointToClient(Cursor.Position);
			// Auto-scroll moves only happen while the pointer is outside the scrollable area.
			// Inside it, ordinary mouse moves drive the selection.
			if (_view.ScrollableRectangle.Contains(pt))
			{
				return;
			}

			// handle move
			HandleMove(new MouseEventArgs(Control.MouseButtons, 0, pt.X, pt.Y, 0));
		}

		// handle a mouse move event
		internal bool HandleMove(MouseEventArgs e)
		{
			// drag current operation
			if ((e.Button & MouseButtons.Left) != 0)
			{
				if (!HandleDrag(e))
				{
					return false;
				}
			}

			// nothing more to do while a button is down
			if (e.Button != 0)
			{
				return false;
			}

			// reset mouse state
			if (_state != MouseStateEnum.None)
			{
				this.ResetMouse();
			}

			// get new mouse position, change display if needed
			HitTestInfo he = HitTest(e.X, e.Y);
			_rowCol = new Point(-1, -1);
			_view.HotTrack = new Point(he.Column, he.Row);

			// handle current state
			switch (he.Type)
			{
				case HitTestTypeEnum.ColumnResize:
					_rowCol.X = he.Column;
					_state = MouseStateEnum.PreResizing;
					_view.SetTempCursor(GridCursors.ResizeCol);
					return true;
				case HitTestTypeEnum.RowResize:
					_rowCol.Y = he.Row;
					_state = MouseStateEnum.PreResizing;
					_view.SetTempCursor(GridCursors.ResizeRow);
					return true;
				case HitTestTypeEnum.ColumnFreeze:
					_rowCol.X = he.Column;
					_state = MouseStateEnum.PreFreezing;
					_view.SetTempCursor(GridCursors.FreezeCol);
					return true;
				case HitTestTypeEnum.RowFreeze:
					_rowCol.Y = he.Row;
					_state = MouseStateEnum.PreFreezing;
					_view.SetTempCursor(GridCursors.FreezeRow);
					return true;
			}

			//ole drag handling
			if (_view._dragHandler.HandleMouseMove(e))
			{
				_state = MouseStateEnum.PreOLEDrag;
				_view.SetTempCursor(GridCursors.OleDrag);
				return true;
			}

			//show error if any
			if (_view._showErrors)
			{
				HandleMoveError(e, he.Row, he.Column);
			}

			//nothing else to do
			return false;
		}

		//handling error display
		internal bool HandleMoveError(MouseEventArgs e, int row, int col)
		{
			string err = _view.GetErrorInfo(row, col);
			if (err != null)
			{
				Rectangle rCell = _view.GetCellRectDisplay(row, col);
				int wErrWidth = _view.Glyphs[GlyphEnum.ErrorInfo].Width;
				// The error tooltip shows only while the pointer is over the error glyph at the
				// cell's left edge, plus a 4-pixel margin.
				if (e.X > rCell.X + wErrWidth + 4) 
				{
					err = null;
				}
			}
			if (err != null)
			{
				if (_errorTip == null)
				{
					// Failure to create the tooltip is swallowed, and the error is simply not
					// shown.
					try
					{
						_errorTip = new ToolTip();
						_errorTip.InitialDelay = 1;
					}
					catch
					{
					}
				}
				if (_errorTip != null)
				{
					// The tip is reset only when the text changes, so the tooltip timer doesn't
					// restart on every mouse move.
					if (err != _errorTip.GetToolTip(_view))
					{
						_errorTip.SetToolTip(_view, err);
					}		
				}
			}
			else
			{
				if (_errorTip != null)
				{
					_errorTip.RemoveAll();
					_errorTip.Dispose();
					_errorTip = null;
				}
			}
			return _errorTip != null;
		}

        // handle a mouse button down event
		internal bool HandleDown(MouseEventArgs e)
		{
			// only left mouse buttons
			if ((e.Button & MouseButtons.Left) == 0)
			{
				return false;
			}

			// ignore multiple-click events
			if (e.Clicks != 1)
			{
				return false;
			}

			//check for OLE dragstart
			if (_state == MouseStateEnum.PreOLEDrag)
			{
				ResetMouse();
				_view._dragHandler.HandleMouseDown(e);
				return true; //nothing else to do
			}

			// get cell under mouse
			_mouseDown = new Point(e.X, e.Y);
			_cellDown = _view.GetCellAt(e.X, e.Y);

			// force mouse move to start required state
			if (_state == MouseStateEnum.PreResizing)
			{
				return HandleDownResizing(e);
			}
			if (_state == MouseStateEnum.PreFreezing)
			{
				return HandleDownFreezing(e);
			}

			// editStyle row and column under mouse or button hit
			if (_rowCol.X < 0 && _rowCol.Y < 0
				&& HandleDownEditor(false))
			{
				return true;
			}

			// hit a tree node?
			if (HandleDownTree(e))
			{
				return true;
			}

			// headers (dragging or sorting)
			if (HandleDownHeaders(e))
			{
				return true;
			}

			// selecting
			return HandleDownSelection(e) && !_view.SelHandler._selCancel;
		}

		internal bool HandleDownResizing(MouseEventArgs e)
		{
			// intialize resizing
			if (_rowCol.X > -1)
			{
				// allow custom resizing
				RowColEventArgs ea = new RowColEventArgs(-1, _rowCol.X);
				_view.OnBeforeResizeColumn(ea);
				if (!ea.Cancel)
				{
					_state = MouseStateEnum.Resizing;
					this.UpdateResizeColumn(e, true);
					return true;
				}
			}
			if (_rowCol.Y > -1)
			{
				// allow custom resizing
				RowColEventArgs ea = new RowColEventArgs(_rowCol.Y, -1);
				_view.OnBeforeResizeRow(ea);
				if (!ea.Cancel)
				{
					_state = MouseStateEnum.Resizing;
					this.UpdateResizeRow(e, true);
					return true;
				}
			}

			// not resizng
			return false;
		}

		internal bool HandleDownFreezing(MouseEventArgs e)
		{
			// intialize freezing
			if (_rowCol.X > -1)
			{
				// allow custom freezing
				RowColEventArgs ea = new RowColEventArgs(-1, _view.Cols.Frozen);
				_view.OnBeforeFreezeColumn(ea);
				if (!ea.Cancel)
				{
					_state = MouseStateEnum.Freezing;
					this.UpdateFreezeCol(e, true);
					return true;
				}
			}
			if (_rowCol.Y > -1)
			{
				// allow custom freezing
				RowColEventArgs ea = new RowColEventArgs(_view.Rows.Frozen, -1);
				_view.OnBeforeFreezeRow(ea);
				if (!ea.Cancel)
				{
					_state = MouseStateEnum.Freezing;
					this.UpdateFreezeRow(e, true);
					return true;
				}
			}

			// not freezing
			return false;
		}

		internal bool HandleDownHeaders(MouseEventArgs e)
		{
			// check for valid cell
			if (_cellDown.X < 0 || _cellDown.Y < 0)
			{
				return false;
			}

			// dragging or sorting?
			if (_cellDown.X >= _view.Cols.Fixed && _cellDown.Y < _view.Rows.Fixed)
			{
				// dragging?
				if (!AllowDragCol(_cellDown.X) && !AllowSortCol(_cellDown.X))
				{
					return false;
				}

				// initialize (sorting or dragging)
				_state = MouseStateEnum.PreDragging;
				_rowCol = new Point(_cellDown.X, -1);
				_view.ShowCell(-1, _rowCol.X);
				return true;
			}
			
			if (_cellDown.Y >= _view.Rows.Fixed && _cellDown.X < _view.Cols.Fixed)
			{
				// dragging?
				if (!AllowDragRow(_cellDown.Y))
				{
					return false;
				}

				// initialize dragging
				_state = MouseStateEnum.PreDragging;
				_rowCol = new Point(-1, _cellDown.Y);
				_view.ShowCell(_rowCol.Y, -1);
				return true;
			}

			// nothing else to do
			return false;
		}

//-------------------------------------------------------------------
// ** outline bar

		// check for a hit on the outline/buttonbar at the given window point
		// returns the level of the hit (tree toggle or new outline level)
		internal int GetOutlineButton(int x, int y, int row, int col)
		{
			// empty?
			GridTree t = _view._grid._tree;
			if (t.TreeWidth(col) == 0)
			{
				return -1;
			}

			// within cell?
			if (!t.IsFlagSet(TreeStyleFlags.ButtonBar) || 
				row != 0 || _view.Rows.Fixed == 0)
			{
				return -1;
			}

			// within button?
			Rectangle rcCell = _view.GetCellRectDisplay(row, col);
			int mxLevel = _view.Rows._maxNodeLevel;
			// Levels go up to one past the deepest node level, so the last button expands
			// everything.
			for (int lev = 0; lev <= mxLevel + 1; lev++)
			{
				if (t.GetButtonRect(rcCell, lev).Contains(x, y))
				{
					return lev;
				}
			}

			// no hit
			return -1;
		}

		// check for a hit on a tree toggle at the given window point
		internal bool GetTreeButton(int x, int y, int row, int col)
		{
			// empty?
			GridTree t = _view._grid._tree;
			if (t.TreeWidth(col) == 0)
			{
				return false;
			}

			// does grid show symbols?
			if (!t.IsFlagSet(TreeStyleFlags.Symbols))
			{
				return false;
			}

			// within cell?
			if (row < 0)
			{
				return false;
			}

			// is this a node?
			Row r = _view.Rows[row];
			if (!r.IsNode)
			{
				return false;
			}
			Node node = r.Node;

			// within node toggle?
			Rectangle rcCell = _view.GetCellRectDisplay(row, col);
			rcCell = t.GetSymbolRect(rcCell, node.Level);
			return rcCell.Contains(x, y);
		}

		// handle a click on the tree
		internal bool HandleDownTree(MouseEventArgs e)
		{
			// outline/button bar?
			int level = GetOutlineButton(e.X, e.Y, _cellDown.Y, _cellDown.X);
			if (level > -1)
			{
				_view._grid._tree.Show(level);
				return true;
			}

			// tree?
			bool hit = GetTreeButton(e.X, e.Y, _cellDown.Y, _cellDown.X);
			if (hit)
			{
				Node node = _view.Rows[_cellDown.Y].Node;
				// Shift or Ctrl on a toggle sets the whole tree to this node's level, or one level
				// deeper if the node is collapsed, instead of toggling one node.
				if ((Control.ModifierKeys & (Keys.Shift|Keys.Control)) != 0)
				{
					// show levels
					level = node.Level;
					if (node.Collapsed)
					{
						level++;
					}
					_view._grid._tree.Show(level);
				}
				else
				{
					// expand/collapse node
					node.Collapsed = !node.Collapsed;
				}
				return true;
			}

			// no hits
			return false;
		}

//--------------------------------------------------------------
// ** selection handling

		internal bool HandleDownSelection(MouseEventArgs e)
		{
            // focus not designmode?
            if (!_view.GetDesignMode() && !_view._grid._designerActive)
            {
                if (!_view.Focused)
                {
                    return false;
                }
                if (!_view.Capture)
                {
                    return false;
                }
            }

            // clicking in fixed cells selects all (except CellRange sel-mode)
			CellRange cr = new CellRange(_view._grid, _cellDown.Y, _cellDown.X);
			if (cr.r1 < 0 || cr.c1 < 0)
			{
				return false; // #60
			}
			bool extend = (Control.ModifierKeys & Keys.Shift) != 0;
			bool multi = (Control.ModifierKeys & Keys.Control) != 0;
			bool fRow = _view.Rows.IsFixed(cr.r1);
			bool fCol = _view.Cols.IsFixed(cr.c1);
			// A press on a fixed row or column expands to every scrollable row or column. With no
			// scrollable ones, the index becomes -1 so the range is invalid.
			if (fRow)
			{
				cr.r1 = _view.Rows.Fixed;
				cr.r2 = _view.Rows.Count-1;
				if (cr.r1 > cr.r2)
				{
					cr.r1 = cr.r2 = -1; //TFS 13579
				}
			}
			if (fCol)
			{
				cr.c1 = _view.Cols.Fixed;
				cr.c2 = _view.Cols.Count-1;
				if (cr.c1 > cr.c2)
				{
					cr.c1 = cr.c2 = -1; //TFS 13579
				}
			}
			// A press inside the frozen area is tracked so later drags hit-test frozen cells by
			// what is shown on screen.
			_frozenCol = !fCol && _view.Cols.IsFrozen(_cellDown.X);
			_frozenRow = !fRow && _view.Rows.IsFrozen(_cellDown.Y);

			// handle selection modes
			switch (_view.SelectionMode)
			{
				case SelectionModeEnum.Cell:
				case SelectionModeEnum.CellRange:
					if (fRow)
					{
						cr.r1 = cr.r2 = _view.Row;
					}
					if (fCol)
					{
						cr.c1 = cr.c2 = _view.Col;
					}
					break;
				case SelectionModeEnum.Row:
				case SelectionModeEnum.RowRange:
				case SelectionModeEnum.ListBox:
					// In row-based modes a column-header press does nothing.
					if (fRow)
					{
						return false;
					}
					if (fCol)
					{
						cr.c1 = cr.c2 = _view.Col;
					}
					break;
				case SelectionModeEnum.Column:
				case SelectionModeEnum.ColumnRange:
					if (fCol)
					{
						return false;
					}
					if (fRow)
					{
						cr.r1 = cr.r2 = _view.Row;
					}
					break;
				case SelectionModeEnum.Default:
					// In Default mode the top-left fixed corner selects the whole scrollable area
					// and starts no drag.
					if( fRow && fCol )
					{
						if( cr.IsValid )
							_view.Select(cr, false);
						return true;
					}
					break;
			}
			
			// handle multiselecttion
			if (multi && _view.SelectionMode == SelectionModeEnum.ListBox)
			{
				_state = MouseStateEnum.SelectingList;
				_listSelection = _view.Rows.Selected;

				// mark this cell as selected or unselected
				// and remember whether we're selecting or unselecting
				_listSelect = !_view.Rows[_cellDown.Y].Selected;
				_view.SelectList(_cellDown.Y, _view.Col, _listSelect, null);
				return true;
			}
			
			// mouse selection
			_state = MouseStateEnum.Selecting;
			if (fRow)
			{
				_state = MouseStateEnum.SelectingCols;
			}
			if (fCol)
			{
				_state = MouseStateEnum.SelectingRows;
			}
			if (fRow && fCol)
			{
				_state = MouseStateEnum.None;
			}

			// force dimensions of selectable parts (TFS 13579)
			if( _view.Rows.Count == _view.Rows.Fixed )
			{
				cr.r1 = cr.r2 = -1;
			}
			if( _view.Cols.Count == _view.Cols.Fixed )
			{
				cr.c1 = cr.c2 = -1;
			}

			if (extend && _view.SelHandler.CanExtend())
			{
				_view.ExtendSelection(cr.r1, cr.c1, false);
			}
			else if (cr.IsValid)
			{
				_view.Select(cr, false);
			}
			return true;
		}

//--------------------------------------------------------------
// ** drag/resize handling

		// handle a mouse drag event
		internal bool HandleDrag(MouseEventArgs e)
		{

			// drag current operation
			if ((e.Button & MouseButtons.Left) == 0)
			{
				return false;
			}

			// resizing
			if (_state == MouseStateEnum.Resizing)
			{
				if (_rowCol.X > -1) UpdateResizeColumn(e, false);
				if (_rowCol.Y > -1) UpdateResizeRow(e, false);
				return true;
			}

			// freezing
			if (_state == MouseStateEnum.Freezing)
			{
				if (_rowCol.X > -1) UpdateFreezeCol(e, false);
				if (_rowCol.Y > -1) UpdateFreezeRow(e, false);
				return true;
			}

			// dragging a column?
			if (_state == MouseStateEnum.Dragging && _rowCol.X >= 0)
			{
				/* scroll grid if mouse is close to borders, reposition mouse */
				int scrl = 0;
				if (_scroll.Right - e.X < MOUSE_THRESHOLD_SCRL)
				{
					scrl = 1;
				}
				if (e.X - _scroll.Left < MOUSE_THRESHOLD_SCRL)
				{
					scrl = -1;
				}
				// When the pointer is within MOUSE_THRESHOLD_SCRL pixels of the scrollable area's
				// edge, the grid scrolls. If it scrolled, the state is back to PreDragging, so the
				// recursive call restarts the drag and redraws the marquee at the new offsets.
				if (scrl != 0 && this.ScrollWhileDragging(scrl, 0))
				{
					return this.HandleDrag(e);
				}
				UpdateDragCol(e, false);
				return true;
			}

			// dragging a row?
			if (_state == MouseStateEnum.Dragging && _rowCol.Y >= 0)
			{
				/* scroll grid if mouse is close to borders, reposition mouse */
				int scrl = 0;
				if (_scroll.Bottom - e.Y < MOUSE_THRESHOLD_SCRL)
				{
					scrl = 1;
				}
				if (e.Y - _scroll.Top < MOUSE_THRESHOLD_SCRL)
				{
					scrl = -1;
				}
				if (scrl != 0 && ScrollWhileDragging(0, scrl))
				{
					return this.HandleDrag(e);
				}
				UpdateDragRow(e, false);
				return true;
			}

			// start dragging?
			if (_state == MouseStateEnum.PreDragging)
			{
				// Dragging begins only after the pointer moves more than MOUSE_THRESHOLD_DRAG
				// pixels along the drag axis, so small jitter on a header click still sorts.
				if (_rowCol.X >= _view.Cols.Fixed && AllowDragCol(_rowCol.X)
					&& Math.Abs(e.X - _mouseDown.X) > MOUSE_THRESHOLD_DRAG)
				{
					// The scrollable rectangle is captured once at drag start and used as the
					// edge-scroll boundary for the rest of the drag.
					_scroll = _view.GetScrollableRectangle(false);
					UpdateDragCol(e, true);
					return true;
				}
				if (_rowCol.Y >= _view.Rows.Fixed && AllowDragRow(_rowCol.Y)
					&& Math.Abs(e.Y - _mouseDown.Y) > MOUSE_THRESHOLD_DRAG)
				{
					_scroll = _view.GetScrollableRectangle(false);
					UpdateDragRow(e, true);
					return true;
				}
			}

			// handle selection dragging
			return HandleDragSelection(e);
		}

		internal bool HandleDragSelection(MouseEventArgs e)
		{
			// get row and column under mouse
			RowCollection rows = _view.Rows;
			ColumnCollection cols = _view.Cols;
			Point hitText = _view.GetCellAt(e.X, e.Y, true);
			Point hitRect = _view.GetCellAt(e.X, e.Y, false);
			Point hit = new Point(0, 0);
			// Frozen drags use the text hit test, which matches the frozen cells as drawn on
			// screen.
			hit.X = _frozenCol ? hitText.X : hitRect.X;
			hit.Y = _frozenRow ? hitText.Y : hitRect.Y;
			
			// if stopped freezing
			if (_frozenCol && !cols.IsFrozen(hit.X))
			{
				_frozenCol = false;
			}
			if (_frozenRow && !rows.IsFrozen(hit.Y))
			{
				_frozenRow = false;
			}

			// do not freeze
			if (hit.X < -1)
			{
				hit.X = cols.Count - 1;
			}
			if (hit.Y < -1)
			{
				hit.Y = rows.Count - 1;
			}
			
			// if mouse is over fixed area, select first non-fixed cell
			if (hit.Y < rows.Fixed && rows.Count > rows.Fixed)
			{
				hit.Y = rows.Fixed;
				while (hit.Y < rows.Count - 1 && !rows[hit.Y].Visible)
				{
					hit.Y++;
				}
			}
			if (hit.X < cols.Fixed && cols.Count > cols.Fixed)
			{
				hit.X = cols.Fixed;
				while (hit.X < cols.Count -1 && !cols[hit.X].Visible)
				{
					hit.X++;
				}
			}

			// update selection depending on state
			bool extend = _view.SelHandler.CanExtend();
			switch (_state)
			{
				case MouseStateEnum.Selecting:
					if (extend)
					{
						_view.ExtendSelection(hit, true);
					}
					else
					{
						_view.Select(hit, true);
					}
					return true;
				case MouseStateEnum.SelectingList:
					_view.SelectList(hit.Y, hit.X, _listSelect, _listSelection);
					return true;
				case MouseStateEnum.SelectingRows:
					if (extend)
					{
						_view.ExtendSelection(hit.Y, _view.ColSel, false);
					}
					else
					{
						_view.Select(hit.Y, _view.Col, true);
					}
					_view.ShowCell(_view.RowSel, -1);
					return true;
				case MouseStateEnum.SelectingCols:
					if (extend)
					{
						_view.ExtendSelection(_view.RowSel, hit.X, false);
					}
					else
					{
						_view.Select(_view.Row, hit.X, true);
					}
					_view.ShowCell(-1, _view.ColSel);
					return true;
			}

			// not selecting
			return false;
		}

		// handle a mouse button up event
		internal bool HandleUp(MouseEventArgs e)
		{
			// only left mouse buttons
			if ((e.Button & MouseButtons.Left) == 0)
			{
				return false;
			}

			// resizing/resize double-click?
			if (_state == MouseStateEnum.Resizing && _rowCol.X > -1 && e.X != _mouseDown.X)
			{
				RowColEventArgs ea = new RowColEventArgs(-1, _rowCol.X);
				// The new width is the displayed width plus the horizontal distance the mouse
				// moved since the button went down, never less than 1 pixel. Example: 80 wide,
				// dragged 25 left, gives 55.
				int col = _view.Cols[_rowCol.X].WidthDisplay + (e.X - _mouseDown.X);
				if (col < 1)
				{
					col = 1;
				}
				// Uniform resizing changes the default size and then passes -1 to ResizeCol, so
				// affected columns drop their own width and use the new default.
				if (ResizeUniform(_view.AllowResizing))
				{
					_view.Cols.DefaultSize = col;
					ResizeCol(_rowCol.X, -1);
				}
				else
				{
					ResizeCol(_rowCol.X, col);
				}
				ResetMouse(true);
				_view.OnAfterResizeColumn(ea);
				return true;
			}
			if (_state == MouseStateEnum.Resizing && _rowCol.Y > -1 && e.Y != _mouseDown.Y)
			{
				RowColEventArgs ea = new RowColEventArgs(_rowCol.Y, -1);
				int row = _view.Rows[_rowCol.Y].HeightDisplay + (e.Y - _mouseDown.Y);
				if (row < 1)
				{
					row = 1;
				}
				if (ResizeUniform(_view.AllowResizing))
				{
					_view.Rows.DefaultSize = row;
					ResizeRow(_rowCol.Y, -1);
				}
				else
				{
					ResizeRow(_rowCol.Y, row);
				}
				ResetMouse(true);
				_view.OnAfterResizeRow(ea);
				return true;
			}

			// freezing?
			if (_state == MouseStateEnum.Freezing && _rowCol.X > -1)
			{
				// _dragTarget is an absolute column index, while Frozen counts columns after the
				// fixed ones. Example: with 1 fixed column and a target of 4, three columns become
				// frozen.
				_view.Cols.Frozen = _dragTarget - _view.Cols.Fixed;
				RowColEventArgs ea = new RowColEventArgs(-1, _view.Cols.Frozen);
				ResetMouse(true);
				_view.OnAfterFreezeColumn(ea);
				return true;
			}
			if (_state == MouseStateEnum.Freezing && _rowCol.Y > -1)
			{
				// Same conversion as for columns: the absolute target row minus the fixed rows
				// gives the frozen count.
				_view.Rows.Frozen = _dragTarget - _view.Rows.Fixed;
				RowColEventArgs ea = new RowColEventArgs(_view.Rows.Frozen, -1);
				ResetMouse(true);
				_view.OnAfterFreezeRow(ea);
				return true;
			}

			// dragging?
			if (_state == MouseStateEnum.Dragging && _rowCol.X > -1)
			{
				int col = _rowCol.X;
				int target = _dragTarget;
				// Dropping a dragged column at its own index or the one after it leaves the order
				// unchanged, so no events fire and nothing moves.
				if (target != col && target != col+1)
				{
					// The target is an insertion point between columns, so it is counted before
					// the dragged column is taken out; moving right needs one less. Example:
					// dragging column 2 to insertion point 5 moves it to position 4.
					if (target > col)
					{
						target--;
					}
					DragRowColEventArgs ea = new DragRowColEventArgs(-1, col, target);
					_view.OnBeforeDragColumn(ea);
					if (!ea.Cancel)
					{
						_view.Cols.Move(ea.Col, ea.Position);
						_view.OnAfterDragColumn(ea);
					}
				}
				ResetMouse(true);
				return true;
			}
			if (_state == MouseStateEnum.Dragging && _rowCol.Y > -1)
			{
				int row = _rowCol.Y;
				int target = _dragTarget;
				// Same insertion-point rule as for columns: a target equal to the row or the row
				// after it is a no-op.
				if (target != row && target != row+1)
				{
					// Example: dragging row 3 to insertion point 7 moves it to position 6, because
					// removing row 3 shifts the later rows up by one.
					if (target > row)
					{
						target--;
					}
					DragRowColEventArgs ea = new DragRowColEventArgs(row, -1, target);
					_view.OnBeforeDragRow(ea);
					if (!ea.Cancel)
					{
						_view.Rows.Move(ea.Row, ea.Position);
						// The current row follows the moved row so the cursor stays on the dragged
						// data.
						if (_view.Row != target)
						{
							_view.Row = target;
						}
						_view.OnAfterDragRow(ea);
					}
				}
				ResetMouse(true);
				return true;
			}

			// sorting?
			if (_state == MouseStateEnum.PreDragging && !_view.GetDesignMode())
			{
				// must still be at same location
				Point pt = _view.GetCellAt(e.X, e.Y);
				if (_rowCol.X == pt.X && AllowSortCol(_rowCol.X)
					&& _view._grid.IsCellFixed(pt.Y, pt.X))
				{
					_view.MouseSort(_rowCol.X);
					ResetMouse();
					return true;
				}
			}

			// select?
			if (_state == MouseStateEnum.Selecting)
			{
				if (!_view.SelHandler._selCancel)
				{
					CellRange cr = _view.SelHandler.GetRange();
					_view.ShowCell(cr.r2, cr.c2);
				}
				ResetMouse();
				return true;
			}
			// The press began on a header and led to neither a drag nor a sort, so the click is
			// applied as an ordinary selection.
			if (_state == MouseStateEnum.PreDragging)
			{
				HandleDownSelection(e);
				ResetMouse();
				return true;
			}

			// no more actions to do
			ResetMouse();
			return false;
		}

		internal void ResizeRow(int row, int size)
		{
			CellRange cr = _view.Selection;
			// When whole rows are selected (the selection spans every scrollable column) and
			// include the target row, every selected row gets the new height.
			if (cr.c1 == _view.Cols.Fixed && cr.c2 == _view.Cols.Count-1
				&& cr.ContainsRow(row))
			{
				for (row = cr.r1; row <= cr.r2; row++)
				{
					_view.Rows[row].Height = size;
				}
			}
			else
			{
				_view.Rows[row].Height = size;
			}
		}

		internal void ResizeCol(int col, int size)
		{
			CellRange cr = _view.Selection;
			// When whole columns are selected (every scrollable row) and include the target
			// column, every selected column gets the new width.
			if (cr.r1 == _view.Rows.Fixed && cr.r2 == _view.Rows.Count-1
				&& cr.ContainsCol(col))
			{
				for (col = cr.c1; col <= cr.c2; col++)
				{
					_view.Cols[col].Width = size;
				}
			}
			else
			{
				_view.Cols[col].Width = size;
			}
		}

		// handle a mouse double-click event
		internal bool HandleDblClick(MouseEventArgs e)
		{
			// resizing row or column? (resize does not start)
			int col = GetResizeColumn(e.X, e.Y);
			if (col >= 0)
			{
				// A double-click on a column border autosizes the column. It never starts a drag
				// resize.
				ResetMouse();
				RowColEventArgs ea = new RowColEventArgs(-1, col);
				_view.OnBeforeAutosizeColumn(ea);
				if (ea.Cancel)
				{
					return true;
				}
				_view.AutoSizeCol(col);
				if (ResizeUniform(_view.AllowResizing))
				{
					// With uniform resizing, the autosized width becomes the default for all
					// columns.
					_view.Cols.DefaultSize = _view.Cols[col].WidthDisplay;
					ResizeCol(col, -1);
				}
				_view.OnAfterResizeColumn(ea);
				return true;
			}
			int row = GetResizeRow(e.X, e.Y);
			if (row >= 0)
			{
				ResetMouse();
				RowColEventArgs ea = new RowColEventArgs(row, -1);
				_view.OnBeforeAutosizeRow(ea);
				if (ea.Cancel)
				{
					return true;
				}
				_view.AutoSizeRow(row);
				if (ResizeUniform(_view.AllowResizing))
				{
					_view.Rows.DefaultSize = _view.Rows[row].HeightDisplay;
					ResizeRow(row, -1);
				}
				_view.OnAfterResizeRow(ea);
				return true;
			}

			// editStyle cell?
			if (HandleDownEditor(true))
			{
				return true;
			}

			// no more actions to do
			ResetMouse();
			return false;
		}

		// stop dragging and reset mouse handling
		internal void ResetMouse()
		{
			this.ResetMouse(false);
		}


		internal void ResetMouse(bool invalidate)
		{
			// stop dragging:
			// get rid of marquee
			_marquee.Reset();
			
			// restore mouse
			_view.SetTempCursor(GridCursors.Default);

			// reset mouse state
			_state = MouseStateEnum.None;
			_rowCol.X = _rowCol.Y = -1;
			_listSelection = null;

			//invalidate grid if need
			if (invalidate)
			{
				_view.Invalidate();
			}
		}

		//cancels drag, freeze or resize operation
		internal void CancelDragResize()
		{
			switch (_state)
			{
				case MouseStateEnum.Resizing:
					ResetMouse();
					break;
				case MouseStateEnum.Freezing:
					ResetMouse();
					break;
				// Cancelling a PreDragging state also skips any sort on release.
				case MouseStateEnum.PreDragging:
					ResetMouse();
					return;
				case MouseStateEnum.Dragging:
					ResetMouse();
					break;
			}
		}

//-------------------------------------------------------------------
// ** edit support

		// handle editing a cell
		internal bool HandleDownEditor(bool dblClick)
		{
			// any editor?
			int r = _cellDown.Y, c = _cellDown.X;
			if (_view._grid.IsBadRowCol(r, c) || !_view.CellHasEditor(r, c))
			{
				return false;
			}
			EditorTypeEnum edType = _view.EditHandler.GetEditorType(r, c);

			// never start editing a fixed non-checkbox cell
			if (edType != EditorTypeEnum.Checkbox)
			{
				if (_view._grid.IsCellFixed(r, c))
				{
					return false;
				}

				// if dblclick, start edit now
				// otherwise, require edit button to start editing
				if (!dblClick && !_view.CellHasButton(r, c, edType))
				{
					return false;
				}
			}

			// start editing
			if (!_view.StartEditing(r, c, _mouseDown, dblClick))
			{
				return false;
			}


			// editing started, no need to keep monitoring mouse
			ResetMouse();
			return true;
		}

//-------------------------------------------------------------------
// ** resizing support

		// return true if the grid can be resized in the given orientation
		// (row versus column)
		private bool CanResize(bool rows, AllowResizingEnum ar)
		{
			switch (ar)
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
			}
			return false;
		}

		// return true if resizing should be uniform (all rows or columns)
		private bool ResizeUniform(AllowResizingEnum ar)
		{
			switch (ar)
			{
				case AllowResizingEnum.ColumnsUniform:
				case AllowResizingEnum.RowsUniform:
				case AllowResizingEnum.BothUniform:
					return true;
			}
			return false;
		}

		// return true if there are rows or columns beyond the fixed and frozen ones
		private bool HasScrollableCells()
		{
 			RowColCollection rows = _view.Rows;
			if (rows.Count > rows.Fixed + rows.Frozen)
			{
				return true;
			}
			ColumnCollection cols = _view.Cols;
			if (cols.Count > cols.Fixed + cols.Frozen)
			{
				return true;
			}
			return false;
		}

		// check for a hit on the grid's column borders at the given window point
		// return -1 for no hit, otherwise the column to be resized
		private int GetResizeColumn(int x, int y)
		{
			// check resizing orientation 
			AllowResizingEnum ar = _view.AllowResizing;
			if (!CanResize(false, ar))
			{
				return -1;
			}

			// find cell under mouse 
			Point hit = _view.GetCellAt(x, y);
			if (hit.X < 0 || hit.Y < 0 || hit.Y >= _view.Rows.Fixed)
			{
				return -1;
			}

			// find column with resizing border under mouse
			int col = -1;
			Rectangle rcCell = _view.GetCellRectDisplay(hit.Y, hit.X);
			// A hit within MOUSE_THRESHOLD_SIZE pixels of a cell's right edge resizes that column.
			// Near the left edge it resizes the previous column.
			if (rcCell.Right - x < MOUSE_THRESHOLD_SIZE)
			{
				col = hit.X;
			}
			else if (x - rcCell.X < MOUSE_THRESHOLD_SIZE)
			{
				col = hit.X-1;
			}

			// skip zero-size columns going back
			while (col > 0 && _view.Cols[col].SizeDisplay == 0)
			{
				col--;
			}

			// no col to resize (off range or cannot resize)
			if (col < 0 || !_view.Cols[col].AllowResizing || _view.Cols[col].SizeDisplay == 0)
			{
				return -1;
			}
			
			// skip columns set to span other rows
			if (_view.ExtendCol(col))
			{
				return -1;
			}
			
			// done
			return col;
		}

		// check for a hit on the grid's row borders at the given window point
		// return -1 for no hit, otherwise the row to be resized
		private int GetResizeRow(int x, int y)
		{
			// check resizing orientation 
			AllowResizingEnum ar = _view.AllowResizing;
			if (!CanResize(true, ar))
			{
				return -1;
			}

			// find cell under mouse 
			Point hit = _view.GetCellAt(x, y);
			if (hit.X < 0 || hit.Y < 0 || hit.X >= _view.Cols.Fixed)
			{
				return -1;
			}

			// find row with resizing border under mouse
			int row = -1;
			Rectangle rcCell = _view.GetCellRectDisplay(hit.Y, hit.X);
			if (rcCell.Bottom - y < MOUSE_THRESHOLD_SIZE)
			{
				row = hit.Y;
			}
			// This check is not an else, so when a cell is shorter than the threshold the top-edge
			// match wins and the previous row is resized.
			if (y - rcCell.Y < MOUSE_THRESHOLD_SIZE)
			{
				row = hit.Y-1;
			}

			// skip zero_size rows
			while (row > 0 && _view.Rows[row].SizeDisplay == 0)
			{
				row--;
			}

			// no row to resize (off range or cannot resize)
			if (row < 0 || !_view.Rows[row].AllowResizing || _view.Rows[row].SizeDisplay == 0)
			{
				return -1;
			}

			// done
			return row;
		}

		// check for hits on the grid's vertical freeze handle area
		// return -1 for no hit, otherwise the column to be frozen to
		private int GetFreezeColumn(int x, int y)
		{
			switch (_view.AllowFreezing)
			{
				case AllowFreezingEnum.Columns:
				case AllowFreezingEnum.Both:
					// get cell under mouse
					int mw = 1;
					int cols = _view.Cols.Fixed + _view.Cols.Frozen;
					// The cells one pixel left and right of the pointer are compared. A boundary
					// between frozen and unfrozen columns between them is a freeze handle.
					Point l = _view.GetCellAt(x - mw, y);
					Point r = _view.GetCellAt(x + mw, y);
					if (l.X < cols && r.X >= cols)
					{
						// check for spanned cols
						int c = Math.Max(0, r.X - 1);
						// c is already at least 0 here, so this branch never changes it.
						if (c < 0 && cols == 0 && _view.Cols.Count > 0)
						{
							c = 0;
						}
						if (!_view.ExtendCol(c))
						{
							return c;
						}
					}
					// A boundary to the right of the last visible column also counts as a freeze
					// handle, returning the current frozen edge.
					if (l.X != r.X && cols > 0 && l.X > _view.RightCol)
					{
						return cols;
					}
					break;
			}

			// no hits, return
			return -1;
		}

		// check for hits on the grid's horizontal freeze handle area
		// return -1 for no hit, otherwise the row to be frozen to
		private int GetFreezeRow(int x, int y)
		{
			// check freezing orientation 
			switch (_view.AllowFreezing)
			{
				case AllowFreezingEnum.Rows:
				case AllowFreezingEnum.Both:
					break;
				default:
					return -1;
			}

			// get cell under mouse
			int mh = 1;
			int rows = _view.Rows.Fixed + _view.Rows.Frozen;
			// The cells one pixel above and below the pointer are compared to detect the row
			// freeze boundary.
			Point t = _view.GetCellAt(x, y - mh);
			Point b = _view.GetCellAt(x, y + mh);
			if (t.Y < rows && b.Y >= rows)
			{
				int r = b.Y - 1;
				if (r < 0 && rows == 0 && _view.Rows.Count > 0)
				{
					r = 0;
				}
				return r;
			}
			if (t.Y != b.Y && rows > 0 && t.Y > _view.BottomRow)
			{
				return rows;
			}
			
			// no hit found
			return -1;
		}

		// start/update a column resizing event
		private void UpdateResizeColumn(MouseEventArgs e, bool start)
		{
			Rectangle marque;
			if (start)
			{
				// calculate bounding rectangle for both new sizes
				marque = _view.GetCellRectDisplay(0, _rowCol.X);
				// Only the left edge of this rectangle is kept. It becomes _marqueeMin, so the
				// resize line can't be dragged left of the column's own start.
				marque.Y = 0;
				marque.Width += _view.ClientRectangle.Right - marque.Right;
				marque.Height = _view.Rows[_view.Rows.Fixed - 1].Bottom;
				_marqueeMin = marque.X;
			}

			// update it
			marque = _view.ClientRectangle;
			// The resize line is MOUSE_THRESHOLD_SIZE pixels wide, centred one pixel left of the
			// pointer.
			marque.X = Math.Max(_marqueeMin, e.X - 1);
			marque.Width = MOUSE_THRESHOLD_SIZE;
			_marquee.Update(marque);
		}

		// start/update a row resizing event
		private void UpdateResizeRow(MouseEventArgs e, bool start)
		{
			// calculate minimum marquee position
			Rectangle marque;
			// The minimum is computed only when fixed rows exist. Otherwise the earlier
			// _marqueeMin is used.
			if (start && _view.Rows.Fixed > 0)
			{
				marque = _view.GetCellRectDisplay(_rowCol.Y, 0);
				marque.X = 0;
				marque.Height += _view.ClientRectangle.Bottom - marque.Bottom;
				marque.Width = _view.Cols[_view.Rows.Fixed - 1].Right;
				_marqueeMin = marque.Y;
			}
			marque = _view.ClientRectangle;
			marque.Y = Math.Max(_marqueeMin, e.Y - 1);
			marque.Height = MOUSE_THRESHOLD_SIZE;
			_marquee.Update(marque);
		}

		// start/update a column dragging event
		private void UpdateDragCol(MouseEventArgs e, bool start)
		{
			Rectangle marqueeRect;

			// activate dragging
			if (start && _view.Rows.Fixed > 0)
			{
				_dragMax = _dragMin = _rowCol.X;
				while (_dragMin > _view.Cols.Fixed && AllowDragCol(_dragMin - 1)) _dragMin--;
				while (_dragMax < _view.Cols.Count-1 && AllowDragCol(_dragMax + 1)) _dragMax++;
				if (_dragMax == _dragMin)
				{
					return;
				}

				_state = MouseStateEnum.Dragging;
				_view.SetTempCursor(GridCursors.SizeWE);

				marqueeRect = _view.GetCellRectDisplay(0, _rowCol.X);
				marqueeRect.Height = _view.Rows[_view.Rows.Fixed - 1].Bottom;
				marqueeRect.Intersect(_view.ClientRectangle);
				marqueeRect = _view.RectangleToScreen(marqueeRect);
				// A reversible fill marks the dragged header in screen coordinates. The same fill
				// drawn again removes it.
				ControlPaint.FillReversibleRectangle(marqueeRect, SystemColors.ControlLightLight);
			}

			// show marquee
			_dragTarget = GetTargetCol(e, true);
			marqueeRect = _view.ClientRectangle;
			marqueeRect.Width = MOUSE_THRESHOLD_SIZE;
			// Target 0 leaves the marker at the client's left edge. Otherwise it sits at the right
			// edge of the column before the insertion point.
			if (_dragTarget > 0)
			{
				Rectangle r = _view.GetCellRectDisplay(-1, _dragTarget - 1);
				marqueeRect.X = r.Right - 1;
			}

			_marquee.Update(marqueeRect);
		}

		// start/update a row dragging event
		private void UpdateDragRow(MouseEventArgs e, bool start)
		{
			Rectangle marqueeRect;

			// activate dragging
			if (start)
			{
				_state = MouseStateEnum.Dragging;
				_view.SetTempCursor(GridCursors.SizeNS);
				_dragMax = _dragMin = _rowCol.Y;
				while (_dragMin > _view.Rows.Fixed && AllowDragRow(_dragMin - 1)) _dragMin--;
				while (_dragMax < _view.Rows.Count - 1 && AllowDragRow(_dragMax + 1)) _dragMax++;
				// The new-row placeholder at the end is never a drop target.
				if (_view.Rows[_dragMax].IsNew)
				{
					_dragMax--;
				}
				if (_dragMax <= _dragMin)
				{
					return;
				}

				marqueeRect = _view.GetCellRectDisplay(_rowCol.Y, 0);
				marqueeRect.Width = _view.Cols[_view.Cols.Fixed - 1].Right;
				marqueeRect.Intersect(_view.ClientRectangle);
				marqueeRect = _view.RectangleToScreen(marqueeRect);
				ControlPaint.FillReversibleRectangle(marqueeRect, SystemColors.Window);
			}

			// show marquee
			_dragTarget = GetTargetRow(e, true);
			marqueeRect = _view.ClientRectangle;
			marqueeRect.Height = MOUSE_THRESHOLD_SIZE;
			if (_dragTarget > 0)
			{
				Rectangle r = _view.GetCellRectDisplay(_dragTarget - 1, -1);
				marqueeRect.Y = r.Bottom - 1;
			}
			_marquee.Update(marqueeRect);
		}
	
		// start/update a column freezing event
		private void UpdateFreezeCol(MouseEventArgs e, bool start)
		{
			if (start)
			{
				_dragMin = _view.Cols.Fixed;
				_dragMax = _view.Cols.Count-1;
                // Freezing scrolls fully left so every column's on-screen position matches its
                // index when the target is chosen.
                _view.LeftCol = 0;
			}
			_dragTarget = GetTargetCol(e, false);
			Rectangle marqueeRect = _view.ClientRectangle;
			marqueeRect.Width = MOUSE_THRESHOLD_SIZE;
			if (_dragTarget > 0)
			{
				marqueeRect.X = _view.GetCellRectDisplay(-1, _dragTarget - 1).Right - 1;
			}
			_marquee.Update(marqueeRect);
		}

		// start/update a row freezing event
		private void UpdateFreezeRow(MouseEventArgs e, bool start)
		{
			if (start)
			{
				_dragMin = _view.Rows.Fixed;
				_dragMax = _view.Rows.Count-1;
                // Freezing scrolls fully to the top so row positions can be compared to indices.
                _view.TopRow = 0;
			}
			_dragTarget = GetTargetRow(e, false);
			Rectangle marqueeRect = _view.ClientRectangle;
			marqueeRect.Height = MOUSE_THRESHOLD_SIZE;
			if (_dragTarget > 0)
			{
				marqueeRect.Y = _view.GetCellRectDisplay(_dragTarget - 1, -1).Bottom - 1;
			}
			_marquee.Update(marqueeRect);
		}

		// get the new column index based on the mouse position
		private int GetTargetCol(MouseEventArgs e, bool dragging)
		{
			// While dragging with no frozen columns, the search starts at the first visible
			// scrollable column. Otherwise it starts after the fixed columns.
			int col = (dragging && _view.Cols.Frozen == 0) ? _view.LeftCol : _view.Cols.Fixed;
			for (; col < _view.Cols.Count; col++)
			{
				Rectangle rc = _view.GetCellRectDisplay(-1, col);
				// The target is the first column whose midpoint lies right of the pointer, and it
				// is clamped to the range [_dragMin, _dragMax + 1].
				if (e.X < rc.Left + (rc.Width / 2))
				{
					break;
				}
			}
			if (col > _dragMax) col = _dragMax + 1;
			if (col < _dragMin) col = _dragMin;
			return col;
		}

		// get the new row index based on the mouse position
		private int GetTargetRow(MouseEventArgs e, bool dragging)
		{
			int row = (dragging && _view.Rows.Frozen == 0) ? _view.TopRow : _view.Rows.Fixed;
			for (; row < _view.Rows.Count; row++)
			{
				Rectangle rc = _view.GetCellRectDisplay(row, -1);
				if (e.Y < rc.Top + (rc.Height / 2))
				{
					break;
				}
			}
			// One past _dragMax is allowed, meaning insertion after the last movable row.
			if (row > _dragMax) row = _dragMax + 1;
			if (row < _dragMin) row = _dragMin;
			return row;
		}

		// support methods
		private bool AllowDragCol(int col)
		{
			switch (_view.AllowDragging)
			{
				case AllowDraggingEnum.Columns:
				case AllowDraggingEnum.Both:
					return _view.Cols[col].AllowDragging;
			}
			return false;
		}
		private bool AllowDragRow(int row)
		{
			switch (_view.AllowDragging)
			{
				case AllowDraggingEnum.Rows:
				case AllowDraggingEnum.Both:
					return _view.Rows[row].AllowDragging;
			}
			return false;
		}
		private bool AllowSortCol(int col)
		{
			if (_view.AllowSorting == AllowSortingEnum.None)
			{
				return false;
			}
			return _view.Cols[col].AllowSorting;
		}

		// try to scroll grid when dragging mouse outside of scrolling area
		private bool ScrollWhileDragging(int cols, int rows)
		{
			Point pos = _view.ScrollPosition;

			// horizontal scrolling
			int n = Math.Abs(cols) * 120;
			// The grid scrolls in 12-pixel steps up to about 120 pixels per direction unit,
			// redrawing after each step. It stops early when ScrollPosition won't take the
			// requested value, meaning the edge has been reached.
			for (int i = 1; i < n; i += 12)
			{
				int x = pos.X - (i * cols);
				_view.ScrollPosition = new Point(x, pos.Y);
				Point p = _view.ScrollPosition;
				if( p.X != x )
					break;

				_view.Update();
			}

			// vertical scrolling
			n = Math.Abs(rows) * 80;
			// The vertical counterpart uses 8-pixel steps up to about 80 pixels.
			for (int i = 1; i < n; i += 8)
			{
				int y = pos.Y - (i * rows);
				_view.ScrollPosition = new Point(pos.X, y);
				if (_view.ScrollPosition.Y != y)
				{
					break;
				}
				_view.Update();
			}

			// still scrolling?
			if (_view.ScrollPosition == pos)
			{
				return false;
			}

			// start drag from current position
			_state = MouseStateEnum.PreDragging;
			return true;
		}
	}
}
