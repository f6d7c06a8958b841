using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.BrateTra;

/// <summary>
/// Handles UI interactions for <see cref="BrateTraBase"/> controls.
/// </summary>
class GridMouseHandler : IDisposable
{
	#region constants
	/// <summary>
	/// Distance in pixels from a cell edge that still counts as a divider hit.
	/// </summary>
	internal const int EdgeZone = 3;
	/// <summary>
	/// Pixels the pointer must travel from the press before a header drag starts.
	/// </summary>
	internal const int DragStartDistance = 10;
	/// <summary>
	/// Thickness in pixels of the resize, freeze and move guides.
	/// </summary>
	internal const int GuideWidth = 3;
	/// <summary>
	/// Autoscroll tick in milliseconds.
	/// </summary>
	internal const int TimerInterval = 100;
	#endregion

	#region Fields

	private bool _disposed;

	/// <summary>
	/// Grid handled by this object.
	/// </summary>
	private BrateTraBase _g2;

	/// <summary>
	/// Current mouse state.
	/// </summary>
	private VisibilityMode _mouseState;

	/// <summary>
	/// <see cref="HitTestInfo"/> object of the last mouse press.
	/// </summary>
	private HitTestInfo _hitTest;

	/// <summary>
	/// Column (X) or row (Y) that is being resized, frozen or dragged.
	/// </summary>
	private Point _downPos;

	/// <summary>
	/// Scrollable area used for autoscrolling while moving columns or rows.
	/// </summary>
	private Rectangle _scrollBounds;

	/// <summary>
	/// Target position of the current drag or freeze operation.
	/// </summary>
	private int _theRow;

	/// <summary>
	/// Lowest allowed target position.
	/// </summary>
	private int _firstRow;

	/// <summary>
	/// Highest allowed target position.
	/// </summary>
	private int _lastRow;

	/// <summary>
	/// Timer used for autoscrolling during range selection and drag operations.
	/// </summary>
	private System.Windows.Forms.Timer _timer;

	/// <summary>
	/// Previously selected rows used during ctrl-drag row selection.
	/// </summary>
	private RowCollection _rows;

	/// <summary>
	/// State of the row being selected during ctrl-drag row selection.
	/// </summary>
	private bool _selState;

	/// <summary>
	/// Helper class for drawing drag markers.
	/// </summary>
	private HatchRectanglePainter _painter;

	/// <summary>
	/// Set when a selection starts on a frozen, non-header column or row. While set,
	/// ExtendSelection uses the first GetMouseCell result for that axis. The flag is cleared as
	/// soon as that hit leaves the frozen range.
	/// </summary>
	bool ctrl_row, ctrl_col;

	/// <summary>
	/// Object used to show tooltips of error messages.
	/// </summary>
	private System.Windows.Forms.ToolTip _tip;

	/// <summary>
	/// A reference to <see cref="System.Windows.Forms.ErrorProvider"/> or
	/// C1.Win.GaldaZo.C1SuperErrorProvider object.
	/// </summary>
	private System.ComponentModel.Component _eprovider;

	/// <summary>
	/// True if dragging or resizing from footer.
	/// </summary>
	private bool _footer;

	private bool _activeOrigin;

	/// <summary>
	/// Clamp limits for the resize guide, set when a resize starts. int.MinValue / int.MaxValue
	/// mean that side is unbounded.
	/// </summary>
	int dragStart;
	int dragEnd;

	#endregion Fields

	#region Constructors

	/// <summary>
	/// Initializes new instance of <see cref="GridMouseHandler"/>.
	/// </summary>
	/// <param name="grid"><see cref="BrateTraBase"/> handled by this object.</param>
	internal GridMouseHandler(BrateTraBase grid)
	{
		_g2 = grid;
		_timer = new System.Windows.Forms.Timer();
		_timer.Interval = TimerInterval;
		_timer.Tick += OnAutoScrollTick;
		_painter = new HatchRectanglePainter(grid);
	}

	/// <summary>
	/// Dispose(false) only marks the object; the timer and tooltip are released only through
	/// Dispose().
	/// </summary>
	~GridMouseHandler()
	{
		this.Dispose(false);
	}

	#endregion Constructors

	#region Methods

	#region Public Methods

	/// <summary>
	/// Occurs when the object is disposed of.
	/// </summary>
	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Performs application-defined tasks associated with freeing, releasing, or 
	/// resetting unmanaged resources.
	/// </summary>
	/// <param name="disposing">True to fully dispose the object, otherwise false.</param>
	protected virtual void Dispose(bool disposing)
	{
		// Repeated calls do nothing.
		if (_disposed)
		{
			return;
		}

		if (disposing)
		{
			// free other state (managed objects).
			if (_timer != null)
				_timer.Dispose();
			DestroyTip();
		}

		_disposed = true;
	}

	#endregion Public Methods

	/// <summary>
	/// Destroys tooltips associated with this control.
	/// </summary>
	private void DestroyTip()
	{
		if (_tip != null)
		{
			_tip.RemoveAll();
			_tip.Dispose();
		}
	}

	#region Internal Methods

	/// <summary>
	/// Returns information about the grid element at the given point.
	/// </summary>
	/// <param name="x">Horizontal position of mouse.</param>
	/// <param name="y">Vertical position of mouse.</param>
	/// <param name="depth">How many grid elements are tested.</param>
	/// <returns>A <see cref="HitTestInfo"/> object.</returns>
	internal HitTestInfo HitTest(int x, int y, HitTestDepth depth = HitTestDepth.Full)
	{
		int hitRow = -1, hitCol = -1;
		bool isfooter = false;
		HitTestTypeEnum type;

		if (_g2.ClientRectangle.Contains(x, y))
		{
			Point pos = _g2.GetMouseCell(x, y, true, false);
			if (pos.Y == 1)
				pos = _g2.GetMouseCell(x, y, true, false);
			hitRow = pos.Y;
			hitCol = pos.X;
		}

		type = HitTestTypeEnum.None;
		if (hitRow > -1 && hitCol > -1)
		{
			type = HitTestTypeEnum.Cell;
			if (depth == HitTestDepth.CellOnly)
				return new HitTestInfo(x, y, hitRow, hitCol, type, isfooter);

			Rectangle rect;
			// Rows in the fixed area are headers, and a column divider there takes precedence.
			if (hitRow < _g2.Rows.Fixed)
			{
				type = HitTestTypeEnum.ColumnHeader;
				int k = ColResizeOffset(x, y);
				if (k >= 0)
				{
					type = HitTestTypeEnum.ColumnResize;
					hitCol = k;
				}
				else if (hitCol < _g2.Cols.Fixed)
				{
					// resizing upper left cell?
					k = RowResizeOffset(x, y);
					if (k >= 0)
					{
						type = HitTestTypeEnum.RowResize;
						hitRow = k;
					}
				}
			}
			else if (hitCol < _g2.Cols.Fixed)
			{
				type = HitTestTypeEnum.RowHeader;
				int k = RowResizeOffset(x, y);

				if (k >= 0)
				{
					// Marks a resize that starts on a fixed footer row; the drag direction is
					// reversed for it later.
					if (_g2.Footers.Fixed && _g2.Rows[k].IsMarked)
						isfooter = true;

					type = HitTestTypeEnum.RowResize;
					hitRow = k;
				}
			}

			// Freeze dividers override header and cell hits, but never a resize of the same axis.
			if (type != HitTestTypeEnum.ColumnResize && ColFreezeOffset(x, y) > -1)
				type = HitTestTypeEnum.ColumnFreeze;
			else if (type != HitTestTypeEnum.RowResize && RowFreezeOffset(x, y) > -1)
				type = HitTestTypeEnum.RowFreeze;

			// Structure depth stops before the editor, outline and icon tests; mouse-move tracking
			// needs only this much.
			if (depth == HitTestDepth.Structure)
				return new HitTestInfo(x, y, hitRow, hitCol, type, isfooter);

			if (type == HitTestTypeEnum.ColumnHeader || type == HitTestTypeEnum.RowHeader
				|| type == HitTestTypeEnum.Cell)
			{
				CellEditorKind cellType = _g2._editHandler.GetEditorKind(hitRow, hitCol);

				switch (cellType)
				{
					case CellEditorKind.CheckBox:
						{
							C1.Win.BrateTra.Util.Styles.Style sellaRex = _g2.GetSellaRexDisplay(hitRow, hitCol);
							//Get the cell rectangle
							rect = _g2.GetCellRectDisplay(hitRow, hitCol);

							if (rect.Height > _g2.Rows[hitRow].HeightDisplay)
								rect = _g2.GetCellRectDisplay(hitRow, hitCol, false, true); // checkbox is centered within the 
																							//whole cell for wrapping rows

							rect = _g2.GetCheckboxRect(hitRow, hitCol, sellaRex, rect);
							if (rect.Contains(x, y))
								type = HitTestTypeEnum.Checkbox;
						}
						break;
					case CellEditorKind.ComboBox:
					case CellEditorKind.MultiComboBox:
					case CellEditorKind.DateTimePicker:
					case CellEditorKind.MultiColumnComboBox:
					case CellEditorKind.AutoCompleteComboBox:
						// Drop-down buttons are detected only in normal cells, not in headers.
						if (type == HitTestTypeEnum.Cell && _g2.ShowButton(hitRow, hitCol, cellType))
						{
							rect = _g2.GetCellRectDisplay(hitRow, hitCol);
							rect = _g2._buttonHelper.GetButtonRect(rect);
							if (rect.Contains(x, y))
								type = HitTestTypeEnum.EditButton;
						}
						break;
				}

				// check if hit test in outline bar or tree
				if (GetOutlineBarLevel(x, y, hitRow, hitCol) > -1)
					type = HitTestTypeEnum.OutlineBar;
				else if (IsOutlineTreeHit(x, y, hitRow, hitCol))
					type = HitTestTypeEnum.OutlineTree;
			}

			// Header icons are laid out from the right edge inward (from the left edge in
			// right-to-left layout): filter, then expression, then pin. A disabled icon
			// contributes width 0, so the next icon moves to the edge. Example: Right = 200 and
			// three 16 px glyphs give filter x in [184, 200], expression [168, 184) and pin [152,
			// 168).
			if (type == HitTestTypeEnum.ColumnHeader)
			{
				rect = _g2.GetCellRectDisplay(hitRow, hitCol);
				IC1ColumnFilter filter = _g2._filterHelper.GetColumnFilter(hitCol);
				var allowExpress = _g2._sheet._colExt.AllowExpressFilter(hitCol);
				var allowPinning = _g2.AllowPinning != AllowPinning.None;
				if (filter != null || allowExpress || allowPinning)
				{
					CellRange rg = (_g2 as BrateTra).GetMergedRange(hitRow, hitCol);
					// Icons react only when the merged header range holds both the cell under the
					// pointer and the glyph row, and the glyph row is visible.
					if (rg.Contains(_g2._mouseCell.Y, _g2._mouseCell.X) &&
						rg.Contains(_g2.Rows.GetGlyphRowIndex(), hitCol) && _g2.Rows.GlyphVisible)
					{
						int fwidth = 0;
						if (filter != null)
						{
							fwidth = _g2.Glyphs[GlyphEnum.FilterEditor, _g2.IconsStyle].Width;
							if (_g2._isRightToLeft ? x <= (rect.X + fwidth) : x >= (rect.Right - fwidth))
							{
								type = HitTestTypeEnum.FilterIcon;
								return new HitTestInfo(x, y, hitRow, hitCol, type, false);
							}
						}

						int ewidth = 0;
						if (allowExpress)
						{
							ewidth = _g2.Glyphs[GlyphEnum.ExpressionEditor, _g2.IconsStyle].Width;
							if (_g2._isRightToLeft ? (x > (rect.X + fwidth) && x <= (rect.X + fwidth + ewidth)) : (x < (rect.Right - fwidth) && x >= (rect.Right - fwidth - ewidth)))
							{
								type = HitTestTypeEnum.ExpressionIcon;
								return new HitTestInfo(x, y, hitRow, hitCol, type, false);
							}
						}

						if (allowPinning)
						{
							// Width stays 0 for fixed columns, which makes the pin range empty, so
							// a fixed column never reports PinIcon.
							int width = 0;
							if (!_g2.Cols.IsFixed(hitCol))
							{
								if (_g2.Cols.IsFrozen(hitCol))
									width = _g2.Glyphs[GlyphEnum.Unpin, _g2.IconsStyle].Width;
								else
									width = _g2.Glyphs[GlyphEnum.Pin, _g2.IconsStyle].Width;
							}
							if (_g2._isRightToLeft ? (x > (rect.X + fwidth + ewidth) && x <= (rect.X + fwidth + ewidth + width)) : (x < (rect.Right - fwidth - ewidth) && x >= (rect.Right - fwidth - ewidth - width)))
							{
								type = HitTestTypeEnum.PinIcon;
								return new HitTestInfo(x, y, hitRow, hitCol, type, false);
							}
						}
					}
				}

				// The column picker button sits in the top-left cell, centred when the cell shows
				// no text and against its right edge otherwise (left edge in right-to-left
				// layout). Vertically it is always centred. Example: Top 0, Height 30 and a 16 px
				// button give y in 7..23.
				if ((hitRow == 0 && hitCol == 0) && _g2.ColumnPickerInfo.ShowToolButton)
				{
					bool empty = _g2.GetDataDisplay(hitRow, hitCol).Length == 0;
					int buttonWidth = _g2._columnPickerButtonHelper.Width;
					int buttonHeight = _g2._columnPickerButtonHelper.Height;
					bool heigthValid = (y <= rect.Top + (rect.Height + buttonHeight) / 2) &&
									   (y >= rect.Top + (rect.Height - buttonHeight) / 2);

					if ((empty &&
						 x <= rect.Left + (rect.Width + buttonWidth) / 2 &&
						 x >= rect.Left + (rect.Width - buttonWidth) / 2 && heigthValid) ||
						(!empty &&
						 ((!_g2._isRightToLeft && x >= rect.Right - buttonWidth && x < rect.Right) ||
						  (_g2._isRightToLeft && x > rect.Left && x <= rect.Left + buttonWidth)) && heigthValid))
					{
						type = HitTestTypeEnum.ColumnPickerIcon;
						return new HitTestInfo(x, y, hitRow, hitCol, type, false);
					}
				}
			}
		}
		return new HitTestInfo(x, y, hitRow, hitCol, type, isfooter);
	}

	/// <summary>
	/// Gets or sets the mouse state that is currently taking place on grid.
	/// </summary>
	internal VisibilityMode DragState
	{
		get { return _mouseState; }
		set
		{
			if (_mouseState != value)
			{
				_mouseState = value;
			}
		}
	}
	#endregion Internal Methods

	#region Private Methods

	/// <summary>
	/// Gets or sets object that implements <see cref="System.ComponentModel.IComponent"/>
	/// interface and handles error tooltips for the grid control.
	/// This object should have a ContainerControl property and a SetError method
	/// (for example, a <see cref="System.Windows.Forms.ErrorProvider"/> or a
	/// C1.Win.GaldaZo.C1SuperErrorProvider).
	/// </summary>
	internal System.ComponentModel.Component ToolTipHost
	{
		get { return _eprovider; }
		set { SetEProvider(value); }
	}

	/// <summary>
	/// Sets the object that will handle the tooltips.
	/// </summary>
	/// <param name="value">The object that will handle the tooltips.</param>
	private void SetEProvider(System.ComponentModel.Component value)
	{
		// Null clears the provider without validation.
		if (value != null)
			CheckComponent(value);
		_eprovider = value;
	}

	/// <summary>
	/// Validates the component passed.
	/// </summary>
	/// <param name="c">Component to validate.</param>
	private void CheckComponent(System.ComponentModel.Component c)
	{
		Type t = c.GetType();
		// The provider is accepted by shape: it needs a public SetError(Control, string) and a
		// ContainerControl property of type ContainerControl. Otherwise ArgumentException is
		// thrown.
		MethodInfo mi = t.GetMethod("SetError", new Type[] { typeof(Control), typeof(string) });

		if (t.GetProperty("ContainerControl", typeof(ContainerControl)) == null ||
			mi == null)
		{
			throw new ArgumentException(RuntimeStrings.Errors.NotC1SuperErrorProvider);
		}
	}

	/// <summary>
	/// Timer tick event handler.
	/// </summary>
	/// <param name="sender">Sender of the message.</param>
	/// <param name="e">Event argument of this message.</param>
	internal void OnAutoScrollTick(object sender, EventArgs e)
	{
		// Autoscroll stops when no operation is pending or the grid has lost focus or capture.
		if (_mouseState == VisibilityMode.None || !_g2.Focused ||
				!_g2.Capture)
		{
			_timer.Enabled = false;
			return;
		}

		Point p = _g2.PointToClient(Cursor.Position);
		// Nothing to scroll while the pointer is back inside the scrollable area.
		if (_g2.ScrollableRectangle.Contains(p))
		{
			_timer.Enabled = false;
			return;
		}

		// Replays the current pointer position with the buttons now pressed, so the operation
		// continues as if the mouse had moved.
		this.HandleMouseDown(new MouseEventArgs(Control.MouseButtons, 0, p.X, p.Y, 0));
	}

	/// <summary>
	/// Gets whether a drag operation is active.
	/// </summary>
	internal bool IsDragActive
	{
		get
		{
			return this._activeOrigin;
		}
		private set
		{
			_activeOrigin = value;
		}
	}

	/// <summary>
	/// Marks a drag operation as active.
	/// </summary>
	/// <param name="e">Event data.</param>
	internal void HandleDragBegin(System.EventArgs e)
	{
		IsDragActive = true;
		_g2._Redraw();
	}

	/// <summary>
	/// Marks a drag operation as finished.
	/// </summary>
	/// <param name="e">Event data.</param>
	internal void HandleDragEnd(System.EventArgs e)
	{
		IsDragActive = false;
		_g2._Redraw();
	}

	/// <summary>
	/// Tracks the mouse: updates pending operations and the cursor shown over the grid.
	/// </summary>
	/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data. </param>
	internal bool HandleMouseDown(MouseEventArgs e)
	{
		HitTestInfo hti = this.HitTest(e.X, e.Y, HitTestDepth.Structure);
		bool leftBtn = (e.Button & MouseButtons.Left) != 0;

		// Keeps _mouseCell on the cell under the pointer while moving.
		if (leftBtn && _mouseState == VisibilityMode.Moving)
			_g2._mouseCell = new Point(hti.Column, hti.Row);

		// The first move after a selection click switches to SelectingExtended, which later code
		// treats like Selecting.
		if (leftBtn && _mouseState == VisibilityMode.Selecting)
		{
			_mouseState = VisibilityMode.SelectingExtended;
			_g2._Redraw();
		}
		else if (leftBtn && _mouseState != VisibilityMode.None)
		{
			_g2._Redraw();
		}
		else if (!leftBtn)
		{
			_g2._SetMouseOver(hti.Row, hti.Column);
		}

		if (leftBtn && !HandleDragMove(e))
			return false;

		// From here on only button-less moves remain.
		if (e.Button != MouseButtons.None)
			return false;

		// State left from an earlier operation is discarded before the new hit is classified.
		if (_mouseState != VisibilityMode.None)
		{
			_painter.Clear();
			_timer.Enabled = false;
			_rows = null;
		}

		// -1 on both axes means no column or row is pending. HandleMouseUp relies on this before
		// it tries to start editing.
		_downPos = new Point(-1, -1);
		_footer = hti.IsFooter;
		_g2._mouseCell = new Point(hti.Column, hti.Row);

		switch (hti.Type)
		{
			case HitTestTypeEnum.ColumnResize:
				_downPos.X = hti.Column;
				_mouseState = VisibilityMode.ResizeReady;
				// Transposed grids show columns as rows, so the resize cursor is swapped.
				_g2._SetState(_g2.Transposed ? PointerMode.ResizeRow : PointerMode.ResizeColumn);
				return true;

			case HitTestTypeEnum.RowResize:
				_downPos.Y = hti.Row;
				_mouseState = VisibilityMode.ResizeReady;
				_g2._SetState(_g2.Transposed ? PointerMode.ResizeColumn : PointerMode.ResizeRow);
				return true;

			case HitTestTypeEnum.ColumnFreeze:
				_downPos.X = hti.Column;
				_mouseState = VisibilityMode.FreezeReady;
				_g2._SetState(PointerMode.FreezeColumn);
				return true;

			case HitTestTypeEnum.RowFreeze:
				_downPos.Y = hti.Row;
				_mouseState = VisibilityMode.FreezeReady;
				_g2._SetState(PointerMode.FreezeRow);
				return true;
			default:
				_mouseState = VisibilityMode.None;
				_g2._SetState(PointerMode.None);

				// A press here starts drag-and-drop in HandleMouseUp.
				if (_g2._dragHelper.CoordinatesWithinDragSize(e))
				{
					_mouseState = VisibilityMode.DragReady;
					_g2._SetState(PointerMode.DragDrop);
					return true;
				}

				// Error tips are updated only when no other operation is pending.
				if (_g2._ShowErrorTips)
					UpdateToolTip(e, hti.Row, hti.Column);

				return false;
		}
	}

	/// <summary>
	/// Shows or removes the error tooltip for the cell under the mouse.
	/// </summary>
	/// <param name="e">Mouse arguments.</param>
	/// <param name="row">The row number.</param>
	/// <param name="col">The column number.</param>
	/// <returns>True if a tooltip is shown.</returns>
	internal bool UpdateToolTip(MouseEventArgs e, int row, int col)
	{
		// In left-to-right layout the tip shows only over the error icon: x up to the cell's X
		// plus the icon width plus 4. Example: a cell at X 100 with a 16 px icon gives x <= 120.
		// In right-to-left layout the whole cell counts.
		string error = _g2.GetError(row, col);
		if (error != null)
		{
			Rectangle rcCell = _g2.GetCellRectDisplay(row, col);
			int icoWidth = _g2.Glyphs[GlyphEnum.ErrorInfo, _g2.IconsStyle].Width;
			if (!_g2._isRightToLeft && e.X > rcCell.X + icoWidth + 4)
				error = null;
		}

		// The error provider's ToolTip component is driven through reflection. If it lacks
		// GetToolTip/SetToolTip, the grid's own ToolTip is used.
		Component c = GetToolTipComponent();
		Type type = null;
		if (c != null)
			type = c.GetType();

		bool success = false;
		if (error != null)
		{
			success = TrySetComponentToolTip(error, c, type);
			if (!success)
				ShowTip(error);
		}
		else if (!TryClearComponentToolTips(c, type))
		{
			DestroyTip();
			// Cleared so ShowTip creates a new ToolTip next time.
			_tip = null;
		}

		if (c != null)
			return success;
		return _tip != null;
	}

	/// <summary>
	/// Gets the object that implements the error tooltip.
	/// </summary>
	/// <returns>The tooltip component of the error provider, or null.</returns>
	internal System.ComponentModel.Component GetToolTipComponent()
	{
		if (_eprovider != null)
		{
			PropertyInfo pi = _eprovider.GetType().GetProperty("ToolTip");
			if (pi != null)
			{
				return pi.GetValue(_eprovider, null) as System.ComponentModel.Component;
			}
		}

		return null;
	}

	/// <summary>
	/// Shows the given text in the grid's own tooltip.
	/// </summary>
	/// <param name="tooltip">Text to display.</param>
	private void ShowTip(string tooltip)
	{
		if (_tip == null)
		{
			_tip = new ToolTip();
			// Makes the tip appear almost at once.
			_tip.InitialDelay = 1;
		}

		// Called on every mouse move, so identical text is not set again.
		if (_tip != null && tooltip != _tip.GetToolTip(_g2))
			_tip.SetToolTip(_g2, tooltip);
	}

	/// <summary>
	/// Shows the error tooltip for the control.
	/// </summary>
	/// <param name="tooltip">The error message.</param>
	/// <param name="tt">The object handling the tooltip.</param>
	/// <param name="t">Type of the object.</param>
	/// <returns>True if successful, false otherwise.</returns>
	internal bool TrySetComponentToolTip(string tooltip, System.ComponentModel.Component tt, Type t)
	{
		if (tt != null && t != null)
		{
			MethodInfo getErr = t.GetMethod("GetToolTip", new Type[] { typeof(Control) });
			MethodInfo setError = t.GetMethod("SetToolTip", new Type[] { typeof(Control), typeof(string) });

			if (getErr != null && setError != null)
			{
				object obj = getErr.Invoke(tt, new object[] { _g2 });

				if (obj != null && tooltip != obj.ToString())
					setError.Invoke(tt, new object[] { _g2, tooltip });

				// True whenever both methods exist, even if the text was left unchanged.
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Removes tooltips associated to this control using reflection.
	/// </summary>
	/// <param name="tt">The tooltip object associated with this control.</param>
	/// <param name="t">Type of the tooltip object.</param>
	/// <returns>True if tooltip was destroyed, false if the RemoveAll method
	/// was not present in the object.
	/// </returns>
	internal bool TryClearComponentToolTips(System.ComponentModel.Component tt, Type t)
	{
		if (tt != null && t != null)
		{
			MethodInfo removeAll = t.GetMethod("RemoveAll");

			if (removeAll != null)
			{
				removeAll.Invoke(tt, null);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Handles a press of the mouse button on the grid.
	/// </summary>
	/// <returns>True if the event was handled.</returns>
	internal bool HandleMouseUp(MouseEventArgs e)
	{
		if ((e.Button & MouseButtons.Left) == 0)
		{
			ResetDrag();
			return false;
		}

		// Double clicks go to HandleDoubleClick.
		if (e.Clicks != 1)
			return false;

		if (_mouseState == VisibilityMode.DragReady)
		{
			ResetDrag();
			_g2._dragHelper.BeginDrag(e);
			return true;
		}

		// Kept for later handlers. CompleteDrag measures resize deltas from this press position,
		// and HandleDoubleClick reads its type.
		_hitTest = this.HitTest(e.X, e.Y, HitTestDepth.Full);

		if (_mouseState == VisibilityMode.ResizeReady)
			return BeginColumnResize(e);

		if (_mouseState == VisibilityMode.FreezeReady)
			return BeginFreeze(e);

		// Editing is tried only when the press is not on a divider.
		if (_downPos.X < 0 && _downPos.Y < 0 && this.TryStartEditing(false))
			return true;

		if (HandleOutlineClick(e))
			return true;

		if (ClickHitButtonBarCell(e))
			return true;

		if (HandleIconClick(e))
			return true;

		// A click in an empty area is reported as unhandled.
		return HandleCellSelection(e) && !_g2._selectionHandler.IsEmptyAreaClicked;
	}

	/// <summary>
	/// Starts a column or row resize.
	/// </summary>
	internal bool BeginColumnResize(MouseEventArgs e)
	{
		if (_downPos.X > -1)
		{
			RowColEventArgs args = new RowColEventArgs(-1, _downPos.X);
			_g2.OnBeforeResizeColumn(args);
			if (!args.Cancel)
			{
				_mouseState = VisibilityMode.Resizing;
				this.ColResizing(e, true);
				return true;
			}
		}

		if (_downPos.Y > -1)
		{
			RowColEventArgs args = new RowColEventArgs(_downPos.Y, -1);
			_g2.OnBeforeResizeRow(args);
			if (!args.Cancel)
			{
				_mouseState = VisibilityMode.Resizing;
				this.RowResizing(e, true);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Starts a column or row freeze.
	/// </summary>
	internal bool BeginFreeze(MouseEventArgs e)
	{
		if (_downPos.X > -1)
		{
			// The event carries the current frozen count, not the divider that was clicked.
			RowColEventArgs args = new RowColEventArgs(-1, _g2.Cols.Frozen);
			_g2.OnBeforeFreezeColumn(args);
			if (!args.Cancel)
			{
				_mouseState = VisibilityMode.Freezing;
				this.ColFreezing(e, true);
				return true;
			}
		}

		if (_downPos.Y > -1)
		{
			RowColEventArgs args = new RowColEventArgs(_g2.Rows.Frozen, -1);
			_g2.OnBeforeFreezeRow(args);
			if (!args.Cancel)
			{
				_mouseState = VisibilityMode.Freezing;
				this.RowFreezing(e, true);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Handles clicks on header icons and header cells.
	/// </summary>
	/// <param name="e">Event args.</param>
	/// <returns>True if the click was handled; false otherwise.</returns>
	internal bool HandleIconClick(MouseEventArgs e)
	{
		if (_hitTest.Column < 0 || _hitTest.Row < 0)
			return false; // row not located

		HitTestTypeEnum type = _hitTest.Type;
		switch (type)
		{
			case HitTestTypeEnum.FilterIcon:
				ResetDrag();
				_g2._filterHelper.ShowDropDown(_hitTest);
				return true;
			case HitTestTypeEnum.PinIcon:
				ResetDrag();
				int col = _hitTest.Column;
				var pinning = _g2.AllowPinning;
				switch (pinning)
				{
					case AllowPinning.SingleColumn:
						if (_g2.Cols.IsFrozen(col))
						{
							// Unpinning shrinks the frozen block first and then moves the column
							// to the first scrollable position. Example: Fixed = 1, Frozen = 2,
							// unpin column 1: Frozen becomes 1 and column 1 moves to index 2, so
							// former column 2 stays frozen.
							_g2.Cols.Frozen--;
							_g2.Cols.Move(col, _g2.Cols.Fixed + _g2.Cols.Frozen);
						}
						else
						{
							// Pinning moves the column to the end of the frozen block and only
							// then grows it. Example: Fixed = 1, Frozen = 2, pin column 6: it
							// moves to 3 and Frozen becomes 3.
							_g2.Cols.Move(col, _g2.Cols.Fixed + _g2.Cols.Frozen);
							_g2.Cols.Frozen++;
						}
						return true;
					case AllowPinning.ColumnRange:
						// Freezes every scrollable column up to and including the clicked one.
						// Clicking the column that already ends the frozen range unfreezes all.
						// Example: Fixed = 1 and column 3 give Frozen = 3.
						int range = col - _g2.Cols.Fixed + 1;
						if (_g2.Cols.Frozen != range)
						{
							_g2.Cols.Frozen = range;
						}
						else
						{
							_g2.Cols.Frozen = 0;
						}
						return true;
				}
				// Other pinning modes leave the click unhandled.
				break;
			case HitTestTypeEnum.ExpressionIcon:
				ResetDrag();
				if (e.Button == MouseButtons.Left)
				{
					_g2._sheet._colExt.OpenExpressionEditorForm(_hitTest.Column);
				}
				break;
			case HitTestTypeEnum.ColumnHeader:
				// Fixed columns are never drag or sort candidates. Only no modifier or Ctrl alone
				// arms a header click; other combinations fall through to selection.
				if (_hitTest.Column >= _g2.Cols.Fixed)
				{
					if (ColDragEnabled(_hitTest.Column) || ColSortEnabled(_hitTest.Column))
					{
						if (Control.ModifierKeys == Keys.None ||
							Control.ModifierKeys == Keys.Control)
						{
							_mouseState = VisibilityMode.HeaderClicked;
							// A -1 Y marks a column. Whether the click becomes a move or a sort is
							// decided on mouse move or release.
							_downPos = new Point(_hitTest.Column, -1);
							_g2.ShowCell(-1, _downPos.X);
							return true;
						}
					}
				}
				break;
			case HitTestTypeEnum.RowHeader:
				if (RowDragEnabled(_hitTest.Row) && Control.ModifierKeys == Keys.None)
				{
					_mouseState = VisibilityMode.HeaderClicked;
					_downPos = new Point(-1, _hitTest.Row);
					_g2.ShowCell(_downPos.Y, -1);
					return true;
				}
				break;
			case HitTestTypeEnum.ColumnPickerIcon:
				_g2.ShowColumnPicker(null);
				return true;
		}
		return false;
	}

	#region Outline bar
	/// <summary>
	/// Tests if the given point is within outline bar tree node.
	/// </summary>
	/// <returns>-1 if point is not within outline bar tree node; the node level otherwise.</returns>
	internal int GetOutlineBarLevel(int x, int y, int r, int c)
	{
		GridTree tree = _g2._sheet._olb;
		if (tree.GetTreeWidth(c) == 0)
			return -1;

		RowCollection rows = _g2.Rows;
		if (rows == null)
			return -1;

		// check validity of r
		if (r < 0 || rows.Count <= r)
			return -1;

		// get row...
		Row row = rows[r];
		if (row == null || row.IsMarked)
			return -1;

		// make sure that there are either ButtonBar or Columns, and fixed rows
		if (!(tree.HasStyle(TreeStyleFlags.ButtonBar) ||
			  tree.HasStyle(TreeStyleFlags.Columns)) || rows.Fixed == 0)
			return -1; // tree is not showing!

		// get row and outline bar cell rectangles
		Rectangle rc = _g2.GetCellRectDisplay(r, c);
		int f = rows.MaxRowLevel;
		// Only a cell whose display top is at or above 0 holds the outline bar.
		if (rc.Y > 0)
			return -1;

		Rectangle rc1 = _g2.GetCellRectDisplay(rows.Count - 1, c);
		// Points below the last row's bottom edge are ignored.
		if (rc1.Y + rc1.Height < y)
			return -1;

		// find the node being clicked
		for (int j = 0; j <= f + 1; j++)
		{
			if (tree.GetLevelRect(rc, j, _g2._isRightToLeft).Contains(x, y))
				return j;
		}

		return -1;
	}

	/// <summary>
	/// Tests if the given point (mouse position) is within the tree symbol of a cell.
	/// </summary>
	/// <returns>True if mouse position is within tree node.</returns>
	internal bool IsOutlineTreeHit(int x, int y, int r, int c)
	{
		return _g2.Tree.GetCellSymbolRect(r, c).Contains(x, y);
	}

	/// <summary>
	/// Handles mouse click over outline bar and outline tree nodes.
	/// </summary>
	/// <returns>True if click was over a node; false otherwise.</returns>
	internal bool HandleOutlineClick(MouseEventArgs e)
	{
		int row = _hitTest.Row;
		int col = _hitTest.Column;
		BrateTra g3 = _g2 as BrateTra;
		if (g3 != null && row > -1 && col > -1)
		{
			CellRange newRange = g3.GetMergedRange(row, col);
			row = newRange.r1;
			col = newRange.c1;
		}

		int n = GetOutlineBarLevel(e.X, e.Y, row, col);
		if (n > -1)
		{
			// In Columns style a bar click is consumed without changing the outline.
			if ((_g2._sheet._olb.Style & TreeStyleFlags.Columns) > 0)
				return true;

			_g2._sheet._olb.Show(n);
			return true;
		}

		if (IsOutlineTreeHit(e.X, e.Y, row, col))
		{
			Node node = _g2.Rows[row].Node;
			// Shift or Ctrl applies the node's level to the whole outline, or the next level when
			// the node is collapsed.
			if ((Control.ModifierKeys & (Keys.Shift | Keys.Control)) != 0)
			{
				n = node.Level;
				if (node.Collapsed)
					n++;

				_g2._sheet._olb.Show(n);
			}
			else
			{
				// click was over node toggle - expand/collapse node
				node.Collapsed = !node.Collapsed;
			}
			return true;
		}

		return false;
	}

	#endregion //Outline Bar

	/// <summary>
	/// Handles mouse click over the glyph that collapses/expands row details.
	/// </summary>
	/// <returns>True if click was over a glyph; false otherwise.</returns>
	private bool ClickHitButtonBarCell(MouseEventArgs e)
	{
		int row = _hitTest.Row;
		int col = _hitTest.Column;
		if (row < 0 || col < 0)
			return false; // row not located

		BrateTra g3 = _g2 as BrateTra;
		Row _row = _g2.Rows[row];

		// The details glyph is only looked for in column 0 when there are fixed columns. It is
		// centred in the cell. Example: a cell 30 wide and a 16 px icon give x 7..23 in
		// left-to-right layout.
		if (g3 != null && col == 0 && g3.Cols.Fixed > 0)
		{
			Rectangle bounds = _g2.GetCellRectDisplay(row, col);
			RowWithDetails detailsRow = _row as RowWithDetails;
			if (detailsRow != null)
			{
				GlyphEnum iconType = detailsRow.Collapsed ? GlyphEnum.Expand : GlyphEnum.Collapse;
				Image icon = _g2.Glyphs[iconType, _g2.IconsStyle];
				Rectangle r = Rectangle.Empty;
				if (_g2._isRightToLeft)
				{
					r = new Rectangle(bounds.Right - icon.Width - (bounds.Width - icon.Width) / 2,
					   bounds.Y + (bounds.Height - icon.Height) / 2, icon.Width, icon.Height);
				}
				else
				{
					r = new Rectangle((bounds.Width - icon.Width) / 2,
					   bounds.Y + (bounds.Height - icon.Height) / 2, icon.Width, icon.Height);
				}

				if (r.Contains(e.Location))
				{
					detailsRow.Collapsed = !detailsRow.Collapsed;
					return true;
				}
			}
		}
		return false;
	}

	#region Begin-Selection
	/// <summary>
	/// Starts a selection on the cell that was clicked.
	/// </summary>
	/// <returns>True if selection was started; false otherwise.</returns>
	internal bool HandleCellSelection(MouseEventArgs a)
	{
		// When neither left-click editing nor unfocused clicks are allowed, a click selects only
		// while the grid has focus and capture.
		if (!_g2._AllowLeftEdit() && !_g2._sheet.AllowUnfocusedClick)
		{
			if (!_g2.Focused)
				return false;
			if (!_g2.Capture)
				return false;
		}

		CellRange hit = new CellRange(_g2._sheet, _hitTest.Row, _hitTest.Column);
		if (hit.r1 < 0 || hit.c1 < 0)
			return false;

		// selection expansion: SelectHeader and/or SelectRow/SelectCol
		bool shift = (Control.ModifierKeys & Keys.Shift) != 0;
		bool ctrl = (Control.ModifierKeys & Keys.Control) != 0;
		bool r1IsHeadder = _g2.Rows.IsFixed(hit.r1);
		bool c1IsHeadder = _g2.Cols.IsFixed(hit.c1);

		// A header click selects the whole scrollable row or column range, or -1 when that range
		// is empty.
		if (r1IsHeadder)
		{
			hit.r1 = _g2.Rows.Fixed;
			hit.r2 = _g2.Rows.Count - 1;
			if (hit.r1 > hit.r2)
				hit.r2 = hit.r1 = -1;
		}
		if (c1IsHeadder)
		{
			hit.c1 = _g2.Cols.Fixed;
			hit.c2 = _g2.Cols.Count - 1;
			if (hit.c1 > hit.c2)
				hit.c2 = hit.c1 = -1;
		}

		ctrl_col = !c1IsHeadder && _g2.Cols.IsFrozen(_hitTest.Column);
		ctrl_row = !r1IsHeadder && _g2.Rows.IsFrozen(_hitTest.Row);

		switch (_g2.SelectionMode)
		{
			case SelectionModeEnum.Cell:
			case SelectionModeEnum.CellRange:
			case SelectionModeEnum.MultiRange:
				// In cell modes the header axis collapses to the cursor row or column. Shift
				// expands the selection, no modifier starts a new range, and Ctrl alone keeps
				// existing ranges.
				if (r1IsHeadder)
					hit.r2 = hit.r1 = _g2.Row;
				if (c1IsHeadder)
					hit.c2 = hit.c1 = _g2.Col;

				// let user expand current selection, if shift is pressed
				if (shift)
					_g2._selectionHandler.ExpandSelection(hit);
				// or create a new selection (extend)
				else if (!ctrl)
					_g2._selectionHandler.Extend();
				break;

			case SelectionModeEnum.Row:
			case SelectionModeEnum.RowRange:
			case SelectionModeEnum.ListBox:
				// Row modes ignore clicks in column headers.
				if (r1IsHeadder)
					return false;

				if (c1IsHeadder)
				{
					hit.c2 = hit.c1 = _g2.Col;
				}
				break;

			case SelectionModeEnum.Column:
			case SelectionModeEnum.ColumnRange:
				if (c1IsHeadder)
					return false;
				if (r1IsHeadder)
					hit.r2 = hit.r1 = _g2.Row;
				break;
			case SelectionModeEnum.Default:
				// In Default mode the corner cell selects everything and no drag follows.
				if (r1IsHeadder && c1IsHeadder)
				{
					if (hit.IsValid)
					{
						_g2.Select(hit, false);
						if (!_g2.Selection.Equals(hit))
							_g2.Select(hit, false);
					}
					return true;
				}
				break;
		}

		// Ctrl in ListBox mode toggles the clicked row. The prior selection and the new state are
		// kept, so dragging applies the same state to the rows passed over.
		if (ctrl && _g2.SelectionMode == SelectionModeEnum.ListBox &&
			!_g2._selectionHandler.IsEmptyAreaClicked)
		{
			_mouseState = VisibilityMode.ListBox;
			_rows = _g2.Rows.Selected;
			_selState = !_g2.Rows[_hitTest.Row].Selected;
			_g2._SelectAllRowsEvent(_hitTest.Row, _g2.Col, _selState, null);
			return true;
		}

		// The drag kind follows where the click started: column header, row header, or none for
		// the corner.
		_mouseState = VisibilityMode.Selecting;
		if (r1IsHeadder)
		{
			_mouseState = VisibilityMode.SelectingColumns;
		}
		if (c1IsHeadder)
		{
			_mouseState = VisibilityMode.SelectingRows;
		}
		if (r1IsHeadder && c1IsHeadder)
		{
			_mouseState = VisibilityMode.None;
		}

		// With no scrollable rows the row part is invalid, so Select is skipped.
		if (_g2.Rows.Count == _g2.Rows.Fixed)
		{
			hit.r2 = hit.r1 = -1;
		}

		if (_g2.Cols.Count == _g2.Cols.Fixed)
		{
			hit.c2 = hit.c1 = -1;
		}

		if (shift && _g2._selectionHandler.IsSelecting())
			ExtendSelection(a);
		else if (hit.IsValid)
		{
			_g2.Select(hit, false);
			if (!_g2.Selection.Equals(hit) && hit.IsValid &&
				!_g2._selectionHandler.IsEmptyAreaClicked &&
				!_g2._inRowChange && !_g2._inColChange && !_g2._inRangeChange &&
				!_g2._inScroll && !_g2._inEdit)
			{
				_g2.Select(hit, false);
			}
		}

		return true;
	}
	#endregion //Begin-Selection

	/// <summary>
	/// Continues an operation while the left mouse button is pressed.
	/// </summary>
	/// <returns>True if the move was handled, false otherwise.</returns>
	internal bool HandleDragMove(MouseEventArgs e)
	{
		_timer.Enabled = false;

		if ((e.Button & MouseButtons.Left) == 0)
			return false;

		if (_mouseState == VisibilityMode.Resizing)
		{
			if (_downPos.X > -1)
				ColResizing(e, false);
			if (_downPos.Y > -1)
				RowResizing(e, false);
			return true;
		}

		if (_mouseState == VisibilityMode.Freezing)
		{
			if (_downPos.X > -1)
				ColFreezing(e, false);
			if (_downPos.Y > -1)
				RowFreezing(e, false);
			return true;
		}

		if (_mouseState == VisibilityMode.Moving && _downPos.X >= 0)
		{
			int dx = 0;
			// A pointer within EdgeZone pixels of the scrollable bounds scrolls one step. When the
			// grid actually scrolled, the move is re-run against the new layout instead of
			// updating the guide at a stale position.
			if (_scrollBounds.Right - e.X < EdgeZone)
				dx = 1;
			if (e.X - _scrollBounds.Left < EdgeZone)
				dx = -1;
			if (dx != 0 && ScrollUtility(dx, 0))
				return HandleDragMove(e);

			UpdateColumnMoveGuide(e, false);
			return true;
		}

		if (_mouseState == VisibilityMode.Moving && _downPos.Y >= 0)
		{
			int dy = 0;
			if (_scrollBounds.Bottom - e.Y < EdgeZone)
				dy = 1;
			if (e.Y - _scrollBounds.Top < EdgeZone)
				dy = -1;
			if (dy != 0 && ScrollUtility(0, dy))
				return HandleDragMove(e);

			UpdateRowMoveGuide(e, false);
			return true;
		}

		if (_mouseState == VisibilityMode.HeaderClicked)
		{
			// A move starts only after the pointer has travelled more than DragStartDistance
			// pixels from the press.
			if (_downPos.X >= _g2.Cols.Fixed && ColDragEnabled(_downPos.X) &&
				Math.Abs(e.X - _hitTest.X) > DragStartDistance)
			{
				_scrollBounds = _g2.GetScrollableRectangle(false);
				UpdateColumnMoveGuide(e, true);
				return true;
			}

			if (_downPos.Y >= _g2.Rows.Fixed && RowDragEnabled(_downPos.Y) &&
				Math.Abs(e.Y - _hitTest.Y) > DragStartDistance)
			{
				_scrollBounds = _g2.GetScrollableRectangle(false);
				UpdateRowMoveGuide(e, true);
				return true;
			}
		}

		if (ExtendSelection(e))
		{
			// Only selection extension enables the autoscroll timer; every other move disables it
			// above.
			_timer.Enabled = true;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Continues a selection.
	/// </summary>
	/// <returns>"True" if the selection was extended, "false" otherwise.</returns>
	internal bool ExtendSelection(MouseEventArgs e)
	{
		RowCollection rows = _g2.Rows;
		ColumnCollection cols = _g2.Cols;

		Point hit = _g2.GetMouseCell(e.X, e.Y, true, true);
		Point original = _g2.GetMouseCell(e.X, e.Y, false, true);
		Point hitPos = new Point(0, 0);
		hitPos.X = ctrl_col ? hit.X : original.X;
		hitPos.Y = ctrl_row ? hit.Y : original.Y;

		// Once the pointer leaves the frozen area, later moves use the second GetMouseCell result.
		if (ctrl_col && !cols.IsFrozen(hitPos.X))
			ctrl_col = false;
		if (ctrl_row && !rows.IsFrozen(hitPos.Y))
			ctrl_row = false;

		// Hit values below -1 are mapped to the last visible index.
		if (hitPos.X < -1)
			hitPos.X = cols.GetLastVisibleIndex();
		if (hitPos.Y < -1)
			hitPos.Y = rows.GetLastVisibleIndex();

		// A pointer over the header area selects from the first visible scrollable row or column
		// instead.
		if (hitPos.Y < rows.Fixed && rows.Count > rows.Fixed)
		{
			hitPos.Y = rows.Fixed;
			while (hitPos.Y < rows.Count - 1 && !rows[hitPos.Y].IsVisible)
				hitPos.Y++;
		}

		if (hitPos.X < cols.Fixed && cols.Count > cols.Fixed)
		{
			hitPos.X = cols.Fixed;
			while (hitPos.X < cols.Count - 1 && !cols[hitPos.X].IsVisible)
				hitPos.X++;
		}

		// While the selection handler is selecting, the Or variants add to the existing selection
		// instead of replacing it.
		bool opVis = _g2._selectionHandler.IsSelecting();

		switch (_mouseState)
		{
			case VisibilityMode.Selecting:
			case VisibilityMode.SelectingExtended:
				if (_g2.SelectionMode == SelectionModeEnum.MultiRange)
				{
					if ((Control.ModifierKeys & Keys.Shift) != 0)
						_g2._selectionHandler.AddRange(hitPos.Y, hitPos.X);
					else if ((Control.ModifierKeys & Keys.Control) == 0)
						_g2._selectionHandler.Extend();
				}

				if (opVis)
					_g2._OrExpandSelection(hitPos, true);
				else
					_g2._ExpandSelection(hitPos, true);
				return true;

			// handling of selection of list box
			case VisibilityMode.ListBox:
				_g2._SelectAllRowsEvent(hitPos.Y, hitPos.X, _selState, _rows);
				return true;

			// expand selection of rows
			case VisibilityMode.SelectingRows:
				if (opVis)
					_g2._OrSelectRangeEvent(hitPos.Y, _g2.ColSel, false);
				else
					_g2.Select(hitPos.Y, _g2.Col, true);
				_g2.ShowCell(_g2.RowSel, -1);
				return true;

			// expand selection of columns
			case VisibilityMode.SelectingColumns:
				if (opVis)
					_g2._OrSelectRangeEvent(_g2.RowSel, hitPos.X, false);
				else
					_g2.Select(_g2.Row, hitPos.X, true);
				_g2.ShowCell(-1, _g2.ColSel);
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Finishes the current operation when the mouse button is released.
	/// </summary>
	/// <returns>"True" if an operation was finished, "false" otherwise.</returns>
	internal bool CompleteDrag(MouseEventArgs e)
	{
		if ((e.Button & MouseButtons.Left) == 0)
			return false;

		// A release at the press position is not a resize. It falls through to the later branches
		// and ends in ResetDrag.
		if (_mouseState == VisibilityMode.Resizing && _downPos.X > -1 && e.X != _hitTest.X)
		{
			RowColEventArgs args = new RowColEventArgs(-1, _downPos.X);
			int delta;
			if (_g2.Transposed)
				delta = e.Y - _hitTest.Y;
			else
				delta = _g2._isRightToLeft ? _hitTest.X - e.X : e.X - _hitTest.X;

			// Delta follows the drag axis: Y when transposed, and a reversed X in right-to-left
			// layout. Example: width 80, press at X 200, release at 170 gives 50 left-to-right and
			// 110 right-to-left. Widths are clamped to at least 1 px.
			int width = _g2.Cols[_downPos.X].WidthDisplay + delta;
			if (width < 1)
				width = 1;

			// In uniform modes, the new size becomes the shared DefaultSize, and -1 is passed
			// instead of an explicit width.
			if (AllowResizeColumnAndRow(_g2.AllowResizing))
			{
				_g2.Cols.DefaultSize = width;
				ResizeColumn(_downPos.X, -1);
			}
			else
				ResizeColumn(_downPos.X, width);

			ResetDragState(true);
			_g2.OnAfterResizeColumn(args);
			return true;
		}

		if (_mouseState == VisibilityMode.Resizing && _downPos.Y > -1 && e.Y != _hitTest.Y)
		{
			RowColEventArgs args = new RowColEventArgs(_downPos.Y, -1);
			int delta;
			if (_g2.Transposed)
				delta = _g2._isRightToLeft ? _hitTest.X - e.X : e.X - _hitTest.X;
			else
				delta = _footer ? _hitTest.Y - e.Y : e.Y - _hitTest.Y;

			int height = _g2.Rows[_downPos.Y].HeightDisplay + delta;
			if (height < 1)
				height = 1;

			if (AllowResizeColumnAndRow(_g2.AllowResizing))
			{
				_g2.Rows.DefaultSize = height;
				ResizeRow(_downPos.Y, -1);
			}
			else
				ResizeRow(_downPos.Y, height);

			ResetDragState(true);
			_g2.OnAfterResizeRow(args);
			return true;
		}

		if (_mouseState == VisibilityMode.Freezing && _downPos.X > -1)
		{
			// _theRow is an insertion index counted from 0, so the frozen count excludes the fixed
			// columns. Example: Fixed = 1 and a drop at 4 give Frozen = 3.
			_g2.Cols.Frozen = _theRow - _g2.Cols.Fixed;
			RowColEventArgs args = new RowColEventArgs(-1, _g2.Cols.Frozen);
			ResetDragState(true);
			_g2.OnAfterFreezeColumn(args);
			return true;
		}

		if (_mouseState == VisibilityMode.Freezing && _downPos.Y > -1)
		{
			// Frozen row count is the insertion index minus the fixed rows.
			_g2.Rows.Frozen = _theRow - _g2.Rows.Fixed;
			RowColEventArgs args = new RowColEventArgs(_g2.Rows.Frozen, -1);
			ResetDragState(true);
			_g2.OnAfterFreezeRow(args);
			return true;
		}

		if (_mouseState == VisibilityMode.Moving && _downPos.X > -1)
		{
			int col = _downPos.X;
			int position = _theRow;
			if (position != col && position != col + 1)
			{
				// Removing the column first shifts every later index left by one, so a target past
				// the source is decremented. Example: column 2 dropped at insertion index 5 gives
				// Move(2, 4). Targets equal to col or col + 1 would leave the column where it is,
				// so no events fire for them.
				if (position > col)
					position--;

				int row = -1;
				if (_g2._mergeHelper.HasBands && _g2._mergeHelper.IsBandCell(_hitTest.Row, col))
					row = _hitTest.Row;

				DragRowColEventArgs args = new DragRowColEventArgs(row, col, position);
				_g2.OnBeforeDragColumn(args);
				if (!args.Cancel)
				{
					_g2.Cols.Move(args.Col, args.Position);
					_g2.OnAfterDragColumn(args);
				}
			}
			ResetDragState(true);
			return true;
		}

		if (_mouseState == VisibilityMode.Moving && _downPos.Y > -1)
		{
			int row = _downPos.Y;
			int position = _theRow;
			if (position != row && position != row + 1)
			{
				// Same index shift as for columns. Example: row 3 dropped at insertion index 7
				// gives Move(3, 6).
				if (position > row)
					position--;

				DragRowColEventArgs args = new DragRowColEventArgs(row, -1, position);
				_g2.OnBeforeDragRow(args);
				if (!args.Cancel)
				{
					_g2.Rows.Move(args.Row, args.Position);
					// Moves the cursor row along with the moved row.
					if (_g2.Row != position)
						_g2.Row = position;
					_g2.OnAfterDragRow(args);
				}
			}
			ResetDragState(true);
			return true;
		}

		if (_mouseState == VisibilityMode.HeaderClicked && !_g2._AllowLeftEdit())
		{
			Point pos = _g2.GetMouseCell(e.X, e.Y);
			int row = pos.Y;
			int col = pos.X;
			// Sorting happens only when the release is on the column that was pressed and in a
			// fixed cell. Band header rows never sort.
			if (_downPos.X == col)
			{
				col = _g2._mergeHelper.FindMergedCol(row, col);
				if (ColSortEnabled(col))
				{
					if (_g2._mergeHelper.HasBands && row < _g2._mergeHelper.BandRowCount)
						return true;

					if (_g2._sheet.IsFixedCell(row, col))
					{
						// The flag is true only when Ctrl is the sole modifier.
						_g2._SortByColumn(col, Control.ModifierKeys == Keys.Control);
						ResetDrag();
						return true;
					}
				}
			}
		}

		if (_mouseState == VisibilityMode.Selecting || _mouseState == VisibilityMode.SelectingExtended)
		{
			if (!_g2._selectionHandler.IsEmptyAreaClicked)
			{
				CellRange lastSel = _g2._selectionHandler.GetLastSelection();
				_g2.ShowCell(lastSel.r2, lastSel.c2);
			}

			// In MultiRange mode, releasing without Shift closes the current range.
			if (_g2._selectionHandler.SelectionMode == SelectionModeEnum.MultiRange
				&& ((Control.ModifierKeys & Keys.Shift) == 0))
				_g2._selectionHandler.CancelSelectionRange();

			ResetDrag();
			return true;
		}

		// A header click that neither moved nor sorted falls back to selecting that row or column.
		if (_mouseState == VisibilityMode.HeaderClicked)
		{
			HandleCellSelection(e);
			ResetDrag();
			return true;
		}

		ResetDrag();
		return false;
	}

	/// <summary>
	/// Sets the height of a row, or of all selected rows if the row is part of a full-width selection.
	/// </summary>
	internal void ResizeRow(int row, int height)
	{
		CellRange rg = GetResizeRange(false);
		// A row that is part of a selection spanning all scrollable columns resizes every selected
		// row.
		if (rg.c1 == _g2.Cols.Fixed && rg.c2 == _g2.Cols.Count - 1 &&
			rg.ContainsRow(row))
		{
			for (int i = rg.r1; i <= rg.r2; i++)
			{
				_g2.Rows[i].Height = height;
			}

			return;
		}

		_g2.Rows[row].Height = height;
	}

	/// <summary>
	/// Sets the width of a column, or of all selected columns if the column is part of a full-height selection.
	/// </summary>
	internal void ResizeColumn(int col, int width)
	{
		CellRange rg = GetResizeRange(true);
		// A column that is part of a selection spanning all scrollable rows resizes every selected
		// column.
		if (rg.r1 == _g2.Rows.Fixed && rg.r2 == _g2.Rows.Count - 1 &&
			rg.ContainsCol(col))
		{
			for (int i = rg.c1; i <= rg.c2; i++)
			{
				_g2.Cols[i].Width = width;
			}

			return;
		}

		_g2.Cols[col].Width = width;
	}

	#region Autosizing

	/// <summary>
	/// Handles double-click that autofits columns or rows, or starts editing.
	/// </summary>
	/// <returns>True if the double-click was handled.</returns>
	internal bool HandleDoubleClick(MouseEventArgs e)
	{
		// Uses the hit of the preceding press, which may differ from the double-click point.
		if (_hitTest.Type == HitTestTypeEnum.ColumnResize)
		{
			ResetDrag();

			int col = ColResizeOffset(e.X, e.Y);
			if (col > -1)
			{
				CellRange rg = GetResizeRange(true);
				if (rg.ContainsCol(col) &&
					rg.r1 == _g2.Rows.Fixed && rg.r2 == _g2.Rows.Count - 1)
				{
					CellRange sel = _g2.Selection;
					ColAutoResize(sel.LeftCol, sel.RightCol);
				}
				else
					ColAutoResize(col, col);
			}
			return true;
		}
		else if (_hitTest.Type == HitTestTypeEnum.RowResize)
		{
			ResetDrag();
			int row = RowResizeOffset(e.X, e.Y);
			if (row > -1)
			{
				CellRange rg = GetResizeRange(false);
				SelectionModeEnum sm = _g2.SelectionMode;

				if (sm == SelectionModeEnum.Row
					|| sm == SelectionModeEnum.RowRange
					|| sm == SelectionModeEnum.ListBox)
				{
					rg.c1 = _g2.Cols.Fixed;
					rg.c2 = _g2.Cols.Count - 1;
				}

				if (rg.ContainsRow(row) && rg.c1 == _g2.Cols.Fixed && rg.c2 == _g2.Cols.Count - 1)
				{
					if (_g2.SelectionMode == SelectionModeEnum.ListBox)
					{
						// ListBox selections can be non-contiguous, so each selected row is
						// autosized separately in one update batch.
						_g2.BeginUpdate();
						for (int i = 0; i < _g2.Rows.Count; i++)
						{
							if (_g2.Rows[i].Selected)
								RowAutoResize(i, i);
						}
						_g2.EndUpdate();
					}
					else
					{
						CellRange sel = _g2.Selection;
						RowAutoResize(sel.TopRow, sel.BottomRow);
					}
				}
				else
					RowAutoResize(row, row);
			}
			return true;
		}
		else if (_hitTest.Type == HitTestTypeEnum.Cell || _hitTest.Type == HitTestTypeEnum.EditButton)
		{
			if (TryStartEditing(true))
				return true;
		}

		ResetDrag();
		return false;
	}

	/// <summary>
	/// Gets the selection extended to whole rows or columns according to the selection mode.
	/// </summary>
	/// <param name="columns">True when resizing columns, false when resizing rows.</param>
	/// <returns>The range affected by the resize.</returns>
	private CellRange GetResizeRange(bool columns)
	{
		CellRange sel = _g2.Selection;

		// Row modes widen the selection to all columns only for row resizing, and column modes
		// widen it to all rows only for column resizing.
		switch (_g2.SelectionMode)
		{
			case SelectionModeEnum.Row:
			case SelectionModeEnum.RowRange:
			case SelectionModeEnum.ListBox:
				if (!columns)
				{
					sel.c1 = _g2.Cols.Fixed;
					sel.c2 = _g2.Cols.Count - 1;
				}
				break;
			case SelectionModeEnum.Column:
			case SelectionModeEnum.ColumnRange:
				if (columns)
				{
					sel.r1 = _g2.Rows.Fixed;
					sel.r2 = _g2.Rows.Count - 1;
				}
				break;
		}
		return sel;
	}

	/// <summary>
	/// Called to autosize a range of columns.
	/// </summary>
	/// <param name="first">Index of the first column to autosize.</param>
	/// <param name="last">Index of the last column to autosize.</param>
	private void ColAutoResize(int first, int last)
	{
		for (int col = first; col <= last; col++)
		{
			RowColEventArgs args = new RowColEventArgs(-1, col);
			_g2.OnBeforeAutosizeColumn(args);
			// A cancelled column is skipped, and the rest of the range still autosizes.
			if (!args.Cancel)
			{
				_g2.AutoSizeCol(col);
				if (AllowResizeColumnAndRow(_g2.AllowResizing))
				{
					_g2.Cols.DefaultSize = _g2.Cols[col].WidthDisplay;
					ResizeColumn(col, -1);
				}
				_g2.OnAfterResizeColumn(args);
			}
		}
	}

	/// <summary>
	/// Called to autosize a range of rows.
	/// </summary>
	/// <param name="first">Index of the first row to autosize.</param>
	/// <param name="last">Index of the last row to autosize.</param>
	private void RowAutoResize(int first, int last)
	{
		for (int row = first; row <= last; row++)
		{
			RowColEventArgs args = new RowColEventArgs(row, -1);
			_g2.OnBeforeAutosizeRow(args);
			if (!args.Cancel)
			{
				_g2.AutoSizeRow(row);
				if (AllowResizeColumnAndRow(_g2.AllowResizing))
				{
					_g2.Rows.DefaultSize = _g2.Rows[row].HeightDisplay;
					ResizeRow(row, -1);
				}
				_g2.OnAfterResizeRow(args);
			}
		}
	}

	#endregion Autosizing

	/// <summary>
	/// Flips grid state back to normal.
	/// </summary>
	internal void ResetDrag()
	{
		ResetDragState(false);
	}

	/// <summary>
	/// Flips grid state back to normal.
	/// </summary>
	/// <param name="invalidateWhenDone">True if grid should invalidate when done.</param>
	internal void ResetDragState(bool invalidateWhenDone)
	{
		this._painter.Clear();
		_g2._SetState(PointerMode.None);
		_mouseState = VisibilityMode.None;
		_timer.Enabled = false;
		_downPos.X = _downPos.Y = -1;
		_rows = null;
		if (invalidateWhenDone)
			_g2.Invalidate();
	}

	/// <summary>
	/// Cancels a resize, freeze or move operation that is in progress.
	/// </summary>
	internal void CancelPendingDrag()
	{
		// Selection states are left untouched.
		switch (_mouseState)
		{
			case VisibilityMode.Resizing:
			case VisibilityMode.Freezing:
			case VisibilityMode.HeaderClicked:
			case VisibilityMode.Moving:
				ResetDrag();
				break;
		}
	}

	/// <summary>
	/// Checks conditions and starts editing the clicked cell if possible.
	/// </summary>
	internal bool TryStartEditing(bool mouse)
	{
		int row = _hitTest.Row;
		int col = _hitTest.Column;

		BrateTra g3 = _g2 as BrateTra;
		if (g3 != null && row > -1 && col > -1)
		{
			CellRange newRange = g3.GetMergedRange(row, col);
			row = newRange.r1;
			// Merged cells edit from the top row, using the last column when FillMode is All and
			// the first otherwise.
			col = newRange.FillMode == MergeFill.All ? newRange.c2 : newRange.c1;
		}

		if (_g2._sheet.IsInvalidCell(row, col) || !_g2._ValidRowCol(row, col))
		{
			return false;
		}

		CellEditorKind cellType = _g2._editHandler.GetEditorKind(row, col);
		if (cellType != CellEditorKind.CheckBox)
		{
			if (_g2._sheet.IsFixedCell(row, col))
				return false;

			// A single click (mouse is false) starts editing only where an editor button is shown.
			if (!mouse && !_g2.ShowButton(row, col, cellType))
				return false;
		}

		// skip checkbox otherwise invalidates changed cell rect
		if (cellType == CellEditorKind.CheckBox && _hitTest.Type != HitTestTypeEnum.Checkbox)
			return false;
		if (!_g2.StartEditing(row, col, _hitTest.Point, mouse))
			return false;

		ResetDrag();
		return true;
	}

	/// <summary>
	/// Determines if resizing in the given direction is allowed.
	/// </summary>
	/// <param name="mouse">True for rows, false for columns.</param>
	/// <param name="allow">Current <see cref="AllowResizingEnum"/> value.</param>
	/// <returns>True if resizing is possible.</returns>
	private bool _boundsCheck(bool mouse, AllowResizingEnum allow)
	{
		switch (allow)
		{
			case AllowResizingEnum.Both:
			case AllowResizingEnum.BothUniform:
				return true;
			case AllowResizingEnum.Rows:
			case AllowResizingEnum.RowsUniform:
				return mouse;
			case AllowResizingEnum.Columns:
			case AllowResizingEnum.ColumnsUniform:
				return !mouse;
		}
		return false;
	}

	/// <summary>
	/// Returns true if resizing applies to all columns or rows uniformly.
	/// </summary>
	private bool AllowResizeColumnAndRow(AllowResizingEnum allow)
	{
		switch (allow)
		{
			case AllowResizingEnum.ColumnsUniform:
			case AllowResizingEnum.RowsUniform:
			case AllowResizingEnum.BothUniform:
				return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the closest column divider.
	/// </summary>
	private int ColResizeOffset(int x, int y)
	{
		AllowResizingEnum allow = _g2.AllowResizing;
		if (!_boundsCheck(false, allow))
			return -1;

		Point pos = _g2.GetMouseCell(x, y);

		if (pos.X < 0 || pos.Y < 0 || pos.Y >= _g2.Rows.Fixed)
			return -1; // only resize headers

		int working = -1;
		Rectangle bounds = _g2.GetCellRectDisplay(pos.Y, pos.X);
		// Within EdgeZone pixels of a cell's far edge the divider belongs to this column, and near
		// its near edge to the previous one. Right-to-left layout swaps the two, and transposed
		// grids use bottom and top. Example: a cell spanning 100..180 gives pos.X at x = 178 and
		// pos.X - 1 at x = 101.
		if (_g2.Transposed && bounds.Bottom - y < EdgeZone)
			working = pos.X;
		else if (_g2.Transposed && y - bounds.Y < EdgeZone)
			working = pos.X - 1;
		else if (!_g2.Transposed && bounds.Right - x < EdgeZone)
			working = pos.X - (_g2._isRightToLeft ? 1 : 0);
		else if (!_g2.Transposed && x - bounds.X < EdgeZone)
			working = pos.X - (!_g2._isRightToLeft ? 1 : 0);

		// Zero-width columns are stepped over, so a drag on a divider resizes the nearest visible
		// column to its left. Column 0 is then rejected if it also has zero width.
		while (working > 0 && _g2.Cols[working].DisplaySize == 0)
			--working;

		if ((working < 0) ||
			(_g2.Cols[working].AllowResizing == false) ||
			(_g2.Cols[working].DisplaySize == 0))
			return -1;
		if (_g2._IsMergedColumn(working))
			return -1;
		return working;
	}

	/// <summary>
	/// Returns the closest row divider.
	/// </summary>
	private int RowResizeOffset(int x, int y)
	{
		AllowResizingEnum allow = _g2.AllowResizing;
		if (!_boundsCheck(true, allow))
			return -1;

		Point pos = _g2.GetMouseCell(x, y);

		if (pos.X < 0 || pos.Y < 0 || pos.X >= _g2.Cols.Fixed) // only resize headers
			return -1;

		int working = -1;
		Rectangle bounds = _g2.GetCellRectDisplay(pos.Y, pos.X);

		bool footer = _g2.Footers.Fixed && _g2.Rows[pos.Y].IsMarked;

		if (footer)
		{
			// On footer rows the bottom edge resizes the row below. No row is chosen when there is
			// no row below. The top-edge test runs second, so it wins on rows shorter than two
			// edge zones.
			if (bounds.Bottom - y < EdgeZone)
			{
				working = pos.Y + 1;

				if (working > _g2.Rows.Count - 1)
					working = -1;
			}

			if (y - bounds.Y < EdgeZone)
				working = pos.Y;
		}
		else
		{
			if (_g2.Transposed && bounds.Right - x < EdgeZone)
				working = pos.Y - (_g2._isRightToLeft ? 1 : 0);
			else if (_g2.Transposed && x - bounds.X < EdgeZone)
				working = pos.Y - (!_g2._isRightToLeft ? 1 : 0);
			else if (!_g2.Transposed && bounds.Bottom - y < EdgeZone)
				working = pos.Y;
			else if (!_g2.Transposed && y - bounds.Y < EdgeZone)
				working = pos.Y - 1;
		}

		// Zero-height rows are stepped over, the same way zero-width columns are in
		// ColResizeOffset.
		while (working > 0 && _g2.Rows[working].HeightDisplay == 0)
			--working;

		if (working < 0 || _g2.Rows[working].AllowResizing == false || _g2.Rows[working].HeightDisplay == 0)
			return -1;

		return working;
	}

	#region Freezing
	/// <summary>
	/// Returns the column at the frozen area divider under the point, or -1.
	/// </summary>
	private int ColFreezeOffset(int x, int y)
	{
		AllowFreezingEnum allow = _g2.AllowFreezing;
		switch (allow)
		{
			case AllowFreezingEnum.Both:
			case AllowFreezingEnum.Columns:
				// Probes one pixel to either side of the pointer; right-to-left layout flips the
				// probe direction. A divider is found when the first probe lies before the frozen
				// limit and the second at or after it.
				int offset = _g2._isRightToLeft ? -1 : 1;
				Point pos = _g2.GetMouseCell(x - offset, y);
				Point after = _g2.GetMouseCell(x + offset, y);
				int limit = _g2.Cols.Fixed + _g2.Cols.Frozen;

				if (pos.X < limit && after.X >= limit)
				{
					// use the column left to the limit
					int col = Math.Max(0, after.X - 1);
					if (!_g2._IsMergedColumn(col))
						return col;
				}
				if (pos.X != after.X && limit > 0 && pos.X > _g2.RightCol)
				{
					return limit;
				}

				return -1;
		}
		return -1;
	}

	/// <summary>
	/// Returns the row at the frozen area divider under the point, or -1.
	/// </summary>
	private int RowFreezeOffset(int x, int y)
	{
		AllowFreezingEnum allow = _g2.AllowFreezing;
		if (allow != AllowFreezingEnum.Rows && allow != AllowFreezingEnum.Both)
			return -1;

		int offset = 1;
		int limit = _g2.Rows.Fixed + _g2.Rows.Frozen;
		Point pos = _g2.GetMouseCell(x, y - offset);
		Point after = _g2.GetMouseCell(x, y + offset);

		if (pos.Y < limit && after.Y >= limit)
		{
			// use the row above the limit
			int row = after.Y - 1;
			// With no fixed or frozen rows, the top edge maps to row 0 instead of -1.
			if (row < 0 && limit == 0 && _g2.Rows.Count > 0)
				row = 0;
			return row;
		}
		if (pos.Y != after.Y && limit > 0 && pos.Y > _g2.BottomRow)
			return limit;

		return -1;
	}
	#endregion

	#region Resizing
	/// <summary>
	/// Draws the marker for column resizing while the user drags the mouse.
	/// </summary>
	/// <param name="e"> The event args </param>
	/// <param name="start"> "True" to set up the drag limits first. </param>
	private void ColResizing(MouseEventArgs e, bool start)
	{
		Rectangle rect;

		if (start)
		{
			rect = _g2.GetCellRectDisplay(_g2.Transposed ? _downPos.X : 0, _g2.Transposed ? 0 : _downPos.X);
			rect.Y = 0;
			rect.Height = _g2.Transposed ? _g2.Cols[_g2.Cols.Fixed - 1].Right : _g2.Rows[_g2.Rows.Fixed - 1].Bottom;

			// The guide may not cross the column's own start edge: its left edge in left-to-right
			// layout, its right edge in right-to-left. The other side is unbounded (int.MinValue /
			// int.MaxValue).
			if (_g2._isRightToLeft)
			{
				dragStart = int.MinValue;
				dragEnd = rect.Right;
				rect.Width = rect.Right;
				rect.X = 0;
			}
			else if (!_g2._isRightToLeft && _g2.Transposed)
			{
				dragEnd = int.MaxValue;
				rect.Height = _g2.ClientRectangle.Bottom - rect.Y;
				dragStart = rect.Y;
			}
			else if (!_g2._isRightToLeft && !_g2.Transposed)
			{
				dragEnd = int.MaxValue;
				dragStart = rect.X;
				rect.Width = _g2.ClientRectangle.Right - rect.X;
			}
		}

		rect = _g2.ClientRectangle;

		if (_g2.Transposed)
		{
			rect.Y = Math.Max(dragStart, e.Y) - 1;
			rect.Height = GuideWidth;
		}
		else
		{
			rect.X = Math.Min(dragEnd, Math.Max(dragStart, e.X)) - 1;
			rect.Width = GuideWidth;
		}

		this._painter.Update(rect);
	}

	/// <summary>
	/// Draws the marker for row resizing while the user drags the mouse.
	/// </summary>
	/// <param name="e">The event args.</param>
	/// <param name="start"> "True" to set up the drag limits first. </param>
	private void RowResizing(MouseEventArgs e, bool start)
	{
		Rectangle rect;

		if (start && _g2.Rows.Fixed > 0)
		{
			rect = _g2.GetCellRectDisplay(_g2.Transposed ? _downPos.X : _downPos.Y, 0);
			rect.X = 0;
			rect.Width = _g2.Transposed ? _g2.Rows[_g2.Rows.Fixed - 1].Bottom : _g2.Cols[_g2.Cols.Fixed - 1].Right;

			if (_footer)
			{
				dragStart = int.MinValue;
				dragEnd = rect.Bottom;
			}
			else if (_g2.Transposed)
			{
				dragEnd = int.MaxValue;
				dragStart = rect.X;
				rect.Width = _g2.ClientRectangle.Right - rect.X;
			}
			else if (!_footer && !_g2.Transposed)
			{
				dragEnd = int.MaxValue;
				rect.Height = _g2.ClientRectangle.Bottom - rect.Y;
				dragStart = rect.Y;
			}
		}

		rect = _g2.ClientRectangle;

		if (_g2.Transposed)
		{
			rect.X = Math.Min(dragEnd, Math.Max(dragStart, e.X)) - 1;
			rect.Width = GuideWidth;
		}
		else
		{
			// Footer guides are bounded below by the row's bottom edge, and other rows are bounded
			// above by their top edge.
			rect.Y = (_footer ? Math.Min(dragEnd, e.Y) : Math.Max(dragStart, e.Y)) - 1;
			rect.Height = GuideWidth;
		}

		this._painter.Update(rect);
	}
	#endregion Resizing

	/// <summary>
	/// Draws the marker for a column being dragged from the column header to 
	/// a different location.
	/// </summary>
	/// <param name="e"> The event args </param>
	/// <param name="start"> "True" to start the drag operation. </param>
	internal void UpdateColumnMoveGuide(MouseEventArgs e, bool start)
	{
		Rectangle rect;

		if (start && _g2.Rows.Fixed > 0)
		{
			_lastRow = _firstRow = _downPos.X;

			// get the range of columns the column can be moved within
			while (_firstRow > _g2.Cols.Fixed &&
				   this.ColDragEnabled(_firstRow - 1))
				_firstRow--;

			while (_lastRow < _g2.Cols.Count - 1 &&
				   this.ColDragEnabled(_lastRow + 1))
				_lastRow++;

			// A column with no draggable neighbours never enters the Moving state. The state stays
			// HeaderClicked.
			if (_lastRow == _firstRow)
				return;

			_mouseState = VisibilityMode.Moving;
			_g2._SetState(PointerMode.MoveColumn);

			rect = _g2.GetCellRectDisplay(_downPos.Y, _downPos.X);
			rect.Intersect(_g2.ClientRectangle);
			// FillReversibleRectangle works in screen coordinates, so the header rectangle is
			// converted and then adjusted for DPI against the top-level control.
			rect = _g2.RectangleToScreen(rect);
			Control topmostControlParent = GetTopmostControl(_g2);
			rect = C1.Util.Win.Win32.GetDPIDependentRectangle(rect, topmostControlParent);

			ControlPaint.FillReversibleRectangle(rect, SystemColors.ControlLightLight);
		}

		_theRow = GetDropColumn(e, true);

		rect = _g2.ClientRectangle;
		rect.Width = GuideWidth;

		// Index 0 keeps the guide at the client left edge. Otherwise it sits on the right edge of
		// the column before the target (its left edge in right-to-left layout).
		if (_theRow > 0)
		{
			Rectangle colRect = _g2.GetCellRectDisplay(-1, _theRow - 1);
			rect.X = _g2._isRightToLeft ? colRect.X - 1 : colRect.Right - 1;
		}

		this._painter.Update(rect);

		DragRowColEventArgs firea = new DragRowColEventArgs(-1, _downPos.X, _theRow);
		_g2.OnDraggingColumn(firea);

		// The dragging event fires on every move, and cancelling it aborts the whole drag.
		if (firea.Cancel)
		{
			this.ResetDrag();
		}
	}

	/// <summary>
	/// Draws the marker for a row being dragged from the row header
	/// to a different location.
	/// </summary>
	/// <param name="e"> The event args </param>
	/// <param name="start"> "True" to start the drag operation. </param>
	internal void UpdateRowMoveGuide(MouseEventArgs e, bool start)
	{
		Rectangle rect;

		if (start)
		{
			_mouseState = VisibilityMode.Moving;
			_g2._SetState(PointerMode.MoveRow);

			_lastRow = _firstRow = _downPos.Y;

			// get the range of rows the row can be moved within
			while (_firstRow > _g2.Rows.Fixed &&
				   this.RowDragEnabled(_firstRow - 1))
				_firstRow--;

			while (_lastRow < _g2.Rows.Count - 1 &&
				   this.RowDragEnabled(_lastRow + 1))
				_lastRow++;
			// The new-row placeholder is not a valid drop range end.
			if (_g2.Rows[_lastRow].IsNew)
				_lastRow--;

			if (_lastRow <= _firstRow)
				return;

			rect = _g2.GetCellRectDisplay(_downPos.Y, 0);
			rect.Width = _g2.Cols[_g2.Cols.Fixed - 1].Right;
			rect.Intersect(_g2.ClientRectangle);

			rect = _g2.RectangleToScreen(rect);
			Control topmostControlParent = GetTopmostControl(_g2);
			rect = C1.Util.Win.Win32.GetDPIDependentRectangle(rect, topmostControlParent);

			ControlPaint.FillReversibleRectangle(rect, SystemColors.Window);
		}

		_theRow = GetDropRow(e, true);

		rect = _g2.ClientRectangle;
		rect.Height = GuideWidth;

		if (_theRow > 0)
			rect.Y = _g2.GetCellRectDisplay(_theRow - 1, -1).Bottom - 1;

		this._painter.Update(rect);

		DragRowColEventArgs firea = new DragRowColEventArgs(_downPos.Y, -1, _theRow);
		_g2.OnDraggingRow(firea);

		if (firea.Cancel)
			this.ResetDrag();
	}

	/// <summary>
	/// Returns the topmost control parent.
	/// </summary>
	/// <param name="a">object of type Control</param>
	/// <returns>Topmost control parent</returns>
	private Control GetTopmostControl(Control a)
	{
		if (a == null)
			return null;

		// TopLevelControl is null when the grid is not on a form; the parent chain is walked
		// instead.
		Control c = a.TopLevelControl;
		if (c != null)
			return c;

		c = a;
		while (c.Parent != null)
			c = c.Parent;

		return c;
	}

	/// <summary>
	/// Updates the column freezing marker.
	/// </summary>
	/// <param name="e">The event arguments.</param>
	/// <param name="start">If true the operation is set up first.</param>
	private void ColFreezing(MouseEventArgs e, bool start)
	{
		if (start)
		{
			_firstRow = _g2.Cols.Fixed;
			_lastRow = _g2.Cols.Count - 1;
			// Scrolls to the left edge so every column can be chosen as the freeze point; the
			// range is all scrollable columns.
			_g2.LeftCol = 0;
		}
		_theRow = GetDropColumn(e, false);
		Rectangle rect = _g2.ClientRectangle;
		rect.Width = GuideWidth;
		if (_theRow > 0)
		{
			Rectangle colRect = _g2.GetCellRectDisplay(-1, _theRow - 1);
			rect.X = (_g2._isRightToLeft ? colRect.X : colRect.Right) - 1;
		}
		this._painter.Update(rect);
	}

	/// <summary>
	/// Updates the row freezing marker.
	/// </summary>
	/// <param name="e">The event arguments.</param>
	/// <param name="start">If true the operation is set up first.</param>
	private void RowFreezing(MouseEventArgs e, bool start)
	{
		if (start)
		{
			_firstRow = _g2.Rows.Fixed;
			_lastRow = _g2.Rows.Count - 1;
			// Scrolls to the top so every row can be chosen as the freeze point.
			_g2.TopRow = 0;
		}
		_theRow = GetDropRow(e, false);
		Rectangle rect = _g2.ClientRectangle;
		rect.Height = GuideWidth;
		if (_theRow > 0)
		{
			rect.Y = _g2.GetCellRectDisplay(_theRow - 1, -1).Bottom - 1;
		}
		this._painter.Update(rect);
	}

	/// <summary>
	/// Gets the target column position at the current mouse coordinates.
	/// </summary>
	/// <param name="e">The current mouse coordinates.</param>
	/// <param name="pos"> "True" to start from the first scrollable column when no columns are frozen. </param>
	/// <returns>The target column position.</returns>
	internal int GetDropColumn(MouseEventArgs e, bool pos)
	{
		// While moving with nothing frozen, columns scrolled out to the left are not valid
		// targets, so hits before LeftCol clamp to LeftCol.
		int first = pos && _g2.Cols.Frozen == 0 ? _g2.LeftCol : _g2.Cols.Fixed;
		Point p = _g2.GetMouseCell(e.X, e.Y);
		int col = p.X;
		if (col < 0)
			col = _g2.Cols.Count - 1;

		if (col < first && _g2.Cols.Fixed < _g2.Cols.Count)
			col = first;

		Rectangle cellRect = _g2.GetCellRectDisplay(p.Y, col);

		// The target is an insertion index. Past the middle of a cell it becomes the next column's
		// index, or Count past the last column. The result is then clamped to [_firstRow, _lastRow
		// + 1]. Example: range 2..5 and pointer in the right half of column 5 give 6.
		if (e.X > cellRect.X + cellRect.Width / 2 && !_g2._isRightToLeft)
		{
			col = _g2.GetMouseCell(cellRect.Right + 1, p.Y).X;
			if (col < 0)
				col = _g2.Cols.Count;
		}
		else if (e.X < cellRect.X + cellRect.Width / 2 && _g2._isRightToLeft)
		{
			col = _g2.GetMouseCell(cellRect.Left - 1, p.Y).X;
			if (col < 0)
				col = _g2.Cols.Count;
		}

		if (col > _lastRow)
			col = _lastRow + 1;

		if (col < _firstRow)
			col = _firstRow;

		return col;
	}

	/// <summary>
	/// Gets the target row position at the current mouse coordinates.
	/// </summary>
	/// <param name="e">The current mouse coordinates.</param>
	/// <param name="pos"> "True" to start from the first scrollable row when no rows are frozen. </param>
	/// <returns>The target row position.</returns>
	internal int GetDropRow(MouseEventArgs e, bool pos)
	{
		int first = pos && _g2.Rows.Frozen == 0 ? _g2.TopRow : _g2.Rows.Fixed;
		// X is fixed at 0 so only the row under the pointer matters.
		int row = _g2.GetMouseCell(0, e.Y).Y;

		if (row < 0)
			row = _g2.Rows.Count - 1;

		if (row < first && _g2.Rows.Fixed < _g2.Rows.Count)
			row = first;

		Rectangle rc = _g2.GetCellRectDisplay(row, 0);
		if (e.Y > rc.Y + rc.Height / 2)
		{
			row = _g2.GetMouseCell(0, rc.Bottom + 1).Y;
			if (row < 0)
				row = _g2.Rows.Count;
		}

		if (row > _lastRow)
			row = _lastRow + 1;

		if (row < _firstRow)
			row = _firstRow;

		return row;
	}

	/// <summary>
	/// Evaluates if dragging this column is possible.
	/// </summary>
	/// <param name="col">The column.</param>
	/// <returns>True if the column can be dragged.</returns>
	private bool ColDragEnabled(int col)
	{
		switch (_g2.AllowDragging)
		{
			case AllowDraggingEnum.Columns:
			case AllowDraggingEnum.Both:
				return _g2.Cols[col].AllowDragging;
		}
		return false;
	}

	/// <summary>
	/// Evaluates if dragging this row is possible.
	/// </summary>
	/// <param name="row">The row.</param>
	/// <returns>True if the row can be dragged.</returns>
	private bool RowDragEnabled(int row)
	{
		AllowDraggingEnum allowDragRow = _g2.AllowDragging;
		if (allowDragRow != AllowDraggingEnum.Rows && allowDragRow != AllowDraggingEnum.Both)
			return false;
		return _g2.Rows[row].AllowDragging;
	}

	#region Sorting
	/// <summary>
	/// Gets a value indicating whether sorting of a column is allowed.
	/// </summary>
	private bool ColSortEnabled(int col)
	{
		if (_g2.AllowSorting == AllowSortingEnum.None)
			return false;
		else
			return _g2.Cols[col].AllowSorting;
	}
	#endregion Sorting

	/// <summary>
	/// Scrolls the grid.
	/// </summary>
	/// <param name="x">Horizontal scroll direction.</param>
	/// <param name="y">Vertical scroll direction.</param>
	/// <returns>True if the grid was scrolled.</returns>
	private bool ScrollUtility(int x, int y)
	{
		Point sp = _g2.ScrollPosition;
		int ii;

		// Horizontal autoscroll moves at most 120 px in 12 px steps, repainting after each step.
		// For x = 1 the offsets tried are sp.X - 1, sp.X - 13, ..., sp.X - 109, which is ten
		// steps. A step stops early when ScrollPosition does not take the requested value, because
		// the scroll limit has been reached.
		int top = Math.Abs(x) * 120;
		for (ii = 1; ii < top; ii += 12)
		{
			int x_ = sp.X - ii * x;
			_g2.ScrollPosition = new Point(x_, sp.Y);
			if (_g2.ScrollPosition.X != x_)
				break;
			_g2.Update();
		}

		// Vertical autoscroll works the same way but moves at most 80 px in 8 px steps.
		top = Math.Abs(y) * 80;
		for (ii = 1; ii < top; ii += 8)
		{
			int y_ = sp.Y - ii * y;
			_g2.ScrollPosition = new Point(sp.X, y_);
			if (_g2.ScrollPosition.Y != y_)
				break;
			_g2.Update();
		}

		if (_g2.ScrollPosition == sp)
			return false;

		// Setting HeaderClicked makes the recursive HandleDragMove call in the caller run the
		// drag-start branch again, so the allowed range and the source marker are rebuilt for the
		// scrolled layout. This repeats while the pointer stays in the edge zone and the grid can
		// still scroll.
		_mouseState = VisibilityMode.HeaderClicked;

		return true;
	}
	#endregion Private Methods
	#endregion Methods
}
