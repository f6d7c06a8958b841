/*
 * Drives mouse interaction and cell editing for a grid view: resizing columns by dragging header
 * borders, dragging columns to new positions, auto-scrolling during drags, range selection,
 * auto-sizing columns and rows, and starting or cancelling cell editors. The interactions share
 * state fields: ResizeMode holds the current InteractionState, and DragAnchor, DragZone,
 * ResizeColumn, MoveFromColumn/MoveToColumn and ScrollTimer record the drag in progress. Resizing
 * runs as ChooseCursor (which picks ResizeColumn on hover), then TrackHorizontalResize, then
 * endHorizontalResizing. Column moves run as beginMoveColumn, ContinueMoveColumn, columnMoving on
 * each move, and finally columnDropped. Editing runs as BeginEdit, CanEdit, StartCellEditor, then
 * HandleComboKey.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using App.Drag;
using Grid.Editing;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public partial class View
	{
		/// <summary>
		/// Until resizing starts, the pointer must move more than 3 pixels horizontally from
		/// DragAnchor. For example, with the anchor at X=100, p.X=103 stays pending and p.X=104
		/// switches to ColumnResizing and draws the first guide line.
		/// </summary>
		private void TrackHorizontalResize(Point p)
		{
			if (ResizeMode == InteractionState.ColumnResizing)
			{
				DrawHorizontalResizeLine(DragAnchor);
				DrawHorizontalResizeLine(p);
			}
			else
			{
				if (Math.Abs(p.X - DragAnchor.X) > 3)
				{
					// Cursor.Clip is saved before clipHorzResize narrows it so that
					// RestoreCursorClip can put it back when the resize ends.
					SavedClip = Cursor.Clip;
					DragAnchor = p;
					ResizeMode = InteractionState.ColumnResizing;
					clipHorzResize();
					DrawHorizontalResizeLine(DragAnchor);
				}
			}
		}

		/// <summary>
		/// Computes the new width from where DragAnchor lies relative to the heading rectangle of
		/// ResizeColumn. It then raises the ColResize event, undoes the change if a handler
		/// cancels, and refreshes layout, scrolling and focus.
		/// </summary>
		internal virtual void endHorizontalResizing()
		{
			RefreshFrameLayout();
			DrawHorizontalResizeLine(DragAnchor);
			RestoreCursorClip();
			ResetResize();

			Rectangle r;
			// A hidden column has no rectangle of its own. The code measures from the right edge
			// of an earlier visible column instead, or from a 1-pixel slice at the start of
			// DataArea when no visible column precedes it.
			C1DisplayColumn c = this.Columns[ResizeColumn];
			if (!c.Visible)
			{
				int lcol = FindPrevVisibleColumn(ResizeColumn - 1);
				if (lcol < 0)
				{
					r = DataArea;
					r.Width = 1;
				}
				else
				{
					r = GetColumnHeadingRect(FindPrevVisibleColumn(lcol));
				}
			}
			else
			{
				r = GetColumnHeadingRect(ResizeColumn);
			}

			// Example: heading Left=200 and DragAnchor.X=260 give a width of 60. For the first
			// visible column, the left start offset is taken off as well.
			int pos = (this.DragAnchor.X - r.Left);
			if (ResizeColumn == FindVisibleColumn(0))
			{
				pos -= GetLeftStartPos();
			}
			if (!c.Visible)
			{
				pos = this.DragAnchor.X - r.Right;
			}

			// In right-to-left layout the width is mirrored. With r.Width=80, a raw pos of 20
			// becomes 60.
			if (IsRTL)
			{
				pos = r.Width - pos;
			}

			bool PriorState = c.Visible;
			int PriorWidth = c.Width;
			// A zero or negative result hides the column rather than giving it zero width. Its
			// stored Width is left as it was.
			if (pos <= 0)
			{
				pos = 0;
				c.Visible = false;
			}
			else
			{
				c.Visible = true;
				c.Width = pos;
			}

			// The event is raised after the new width and visibility are applied, so handlers see
			// the new values. Cancelling restores both values and skips the layout steps below.
			ColResizeEventArgs cr = new ColResizeEventArgs(ResizeColumn, this.Columns[ResizeColumn]);
			Grid.FireColResize(cr);

			if (cr.Cancel)
			{
				c.Width = PriorWidth;
				c.Visible = PriorState;
				return;
			}

			//if column is no longer visible and it was focused focus needs to be set to some other column
			if (!c.Visible && ResizeColumn == CurrentCol)
			{
				// The next focusable column to the right is tried first, then the one to the left.
				// If neither exists, focus stays where it is.
				int ncol = nextFocusColumn(CurrentCol + 1);
				if (ncol == -1)
					ncol = PrevFocusColumn(CurrentCol - 1);

				if (ncol > -1)
					MoveToColumn2(ncol, true);
			}

			UpdateLayout(false);

			// A negative offset for the right column after the layout update makes the view scroll
			// so that column is brought back into view.
			int rp = GetRightColOffset(GetRightCol());
			if (rp < 0)
			{
				ScrollToRightColumn(GetRightCol());
			}

			InvalidateHost();

			//Clear cached values for the changing columns
			CachedLeftCol = CachedRightCol = -1;
			// Spring ratios are recomputed after the widths change.
			ComputeSpringRatios();
		}

		/// <summary>
		/// In this base class every border is resizable. Overrides can veto resizing column col
		/// when the pointer sits on its border with pcol.
		/// </summary>
		internal virtual bool IsColSizable(int prevcol, int col)
		{
			return true;
		}

		/// <summary>
		/// Picks the host cursor for pointer position p and records which column or row a following
		/// press would resize. It checks column headers first, then record selectors. If nothing
		/// matches, it clears both resize targets.
		/// </summary>
		internal virtual void ChooseCursor(Point p)
		{
			int viscols = VisibleCols;
			if (HasColumnHeaders && viscols > 0)
			{
				Rectangle r = HeaderArea;

				if (FrozenIndex > -1)
				{
					// When frozen columns exist, their header bounds are added to the area tested.
					r = Rectangle.Union(HeaderArea, FrozenBounds);
				}

				if (p.Y >= r.Top && p.Y <= r.Bottom)
				{
					int col = -1;
					bool inside = HitTestColumnHeader(p, out col);

					int lastv;
					bool border = false;
					Rectangle cr = Rectangle.Empty;
					C1DisplayColumn c;
					if (inside)
					{
						lastv = col - 1;

						c = Columns[col];
						cr = GetColumnHeadingRect(col);
						if (!IsRTL)
						{
							// The hidden-column grip is a band 3 to 6 pixels past the leading
							// edge. For example, with Left=200 it covers X=203..206 in
							// left-to-right layout.
							border = (p.X >= cr.Left + 3 && p.X <= cr.Left + 3 + 3);
						}
						else
						{
							border = (p.X >= cr.Right + 3 && p.X <= cr.Right + 3 + 3);
						}
					}
					else
					{
						// Past the last header, the code falls back to the last visible column. It
						// counts as inside only when the pointer is in the grip band just beyond
						// that column's trailing edge.
						lastv = col = MaxCols - 1;
						while (col > -1 && !Columns[col].Visible)
							col--;

						c = Columns[col];
						cr = GetColumnHeadingRect(col);
						if (!IsRTL)
						{
							border = (p.X >= cr.Right + 3 && p.X <= cr.Right + 3 + 3);
							inside = border;
						}
						else
						{
							border = (p.X >= cr.Left + 3 && p.X <= cr.Left + 3 + 3);
							inside = border;
						}
					}

					if (inside)
					{
						if (border)
						{
							// The code walks back over hidden columns just before the border. The
							// first hidden column that allows sizing gets the hidden-column cursor
							// and becomes the resize target.
							for (int i = lastv; i > -1 && !this.Columns[i].Visible; i--)
							{
								if (Columns[i].AllowSizing)
								{
									SetHostCursor((Cursor)Frame.CustomCursors[CursorIds.HiddenColumnSize]);
									this.ResizeColumn = i;
									return;
								}
							}
						}

						// Within 3 pixels of the leading edge, the border belongs to the previous
						// visible column, so that column is tested instead. The method returns
						// with no cursor change when there is no previous column or the override
						// refuses the resize.
						if ((!IsRTL && Math.Abs(p.X - cr.Left) < 3) || IsRTL && Math.Abs(p.X - cr.Right) < 3)
						{
							int pcol = col;
							col = FindPrevVisibleColumn(col - 1);
							if (col < 0)
							{
								return;
							}

							if (!IsColSizable(pcol, col))
							{
								return;
							}

							c = Columns[col];
						}

						if (c.AllowSizing && p.Y >= cr.Top && p.Y <= cr.Bottom)
						{
							// Either edge within 3 pixels counts. For example, with Right=300,
							// X=298..302 selects the SizeWE cursor.
							if (Math.Abs(p.X - cr.Right) < 3 || Math.Abs(p.X - cr.Left) < 3)
							{
								SetHostCursor(Cursors.SizeWE);
								this.ResizeColumn = col;
								return;
							}
						}

						// Over a header icon, the default cursor is set but the method does not
						// return, so the resize targets are still cleared at the end.
						if (c.IsOverHeaderIcon(p))
						{
							SetHostCursor(Cursors.Default);
						}
						else if (!c.ButtonHeader && HeaderButtonsEnabled && cr.Contains(p) && r.Contains(p))
						{
							SetHostCursor((Cursor)Frame.CustomCursors[CursorIds.Hand]);
							return;
						}
						else if (c.ButtonHeader && HeaderButtonsEnabled && cr.Contains(p) && (Control.ModifierKeys & Keys.Control) != 0)
						{
							SetHostCursor((Cursor)Frame.CustomCursors[CursorIds.Hand]);
							return;
						}
					}
				}
			}

			if (IsOverlayActive && viscols > 0 && Rows.Count > 0)
			{
				// Row -1 passes the visibility check, so it is tested along with the visible rows.
				for (int row = this.GetTopRow(); row <= GetBottomRow(); row++)
				{
					if (row > -1 && !Rows[row].Visible)
					{
						continue;
					}
					Rectangle r = GetRecordSelectorRect(row);
					r = ClipRowRect(r);
					// The bottom 3-pixel edge of a record selector offers row resizing unless
					// RowSizing is None.
					if ((int)this.RowSizing != (int)RowSizingEnum.None && p.X >= r.Left && p.X <= r.Right && Math.Abs(p.Y - r.Bottom) < 3)
					{
						SetHostCursor(Cursors.SizeNS);
						this.ResizeRowIndex = row;
						return;
					}

					if (RecordSelectorEnabled && r.Contains(p))
					{
						if (HasRowError(row))
						{
							// On rows with an error, the error-indicator area is cut out. A
							// pointer there skips to the next row instead of getting the
							// row-select cursor.
							r = CutoffRowHeader(r);
							//Need to exclude the area of pointer used for error indication from row selection pointer
							if (r.Contains(p))
							{
								continue;
							}
						}

						SetHostCursor((Cursor)Frame.CustomCursors[CursorIds.RowSelect]);
						return;
					}
				}
			}

			// Clearing both targets ensures that a press away from any border starts no resize.
			ResizeColumn = -1;
			ResizeRowIndex = -1;
			RefreshHost();
		}

		/// <summary>
		/// Frozen columns 0..FrozenIndex are tested first, then the scrolled range from the left to
		/// the right visible column. Returns -1 when there are no headers or nothing is hit.
		/// </summary>
		internal virtual int PointInColHeader(Point p)
		{
			if (this.HasColumnHeaders)
			{
				//Fixed Columns
				if (FrozenIndex > -1)
				{
					for (int col = 0; col <= FrozenIndex; col++)
					{
						C1DisplayColumn c = Columns[col];
						if (c != null && c.Visible)
						{
							Rectangle r = GetColumnHeadingRect(col);
							if (r.Contains(p))
							{
								return col;
							}
						}
					}
				}

				for (int col = this.GetLeftColIndex(); col <= GetRightCol(); col++)
				{
					C1DisplayColumn c = Columns[col];
					if (c != null && c.Visible)
					{
						if (GetColumnHeadingRect(col).Contains(p))
						{
							return col;
						}
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Uses the same search order as PointInColHeader, but tests footer rectangles. Returns -1
		/// without a footer or a hit.
		/// </summary>
		internal virtual int PointInColFooter(Point p)
		{
			if (this.HasFooter)
			{
				//Fixed Columns
				if (FrozenIndex > -1)
				{
					for (int col = 0; col <= FrozenIndex; col++)
					{
						C1DisplayColumn c = Columns[col];
						if (c != null && c.Visible)
						{
							Rectangle r = GetColumnFooterRect(col);
							if (r.Contains(p))
							{
								return col;
							}
						}
					}
				}

				for (int col = this.GetLeftColIndex(); col <= GetRightCol(); col++)
				{
					C1DisplayColumn c = Columns[col];
					if (c != null && c.Visible)
					{
						if (GetColumnFooterRect(col).Contains(p))
						{
							return col;
						}
					}
				}
			}
			return -1;
		}

		internal virtual bool AllowColMoving
		{
			// Moving needs at least two visible columns; with one, there is nowhere to move it.
			get { return MovableColumns && VisibleCols > 1; }
		}

		/// <summary>
		/// Arms a column drag: any active edit must end first. Dragging does not start until
		/// ContinueMoveColumn sees the pointer leave DragZone around p.
		/// </summary>
		internal virtual void beginMoveColumn(Point p, int col)
		{
			if (!AllowColMoving)
				return;
			if (!ExitEdit())
				return;
			MoveFromColumn = MoveToColumn = col;
			DragAnchor = p;
			ResizeMode = InteractionState.MovePending;
			DragZone = new Rectangle(p.X, p.Y, 1, 1);
			DragZone.Inflate(1, 1);
			RegisterWithHost();

		}

		/// <summary>
		/// Returns true only on the call that turns a pending move into an active one. That call
		/// renders the heading into a bitmap for the overlay and routes the overlay's mouse events
		/// to columnMoving and columnDropped until EndColumnMove unhooks them.
		/// </summary>
		internal virtual bool ContinueMoveColumn(Point p)
		{
			bool retVal = false;
			InteractionState tmp = ResizeMode;
			if (tmp == InteractionState.MovePending && !DragZone.Contains(p))
			{
				ResizeMode = InteractionState.ColumnMoving;
				DragAnchor = p;

				Rectangle r = GetColumnHeadingRect(MoveFromColumn);
				Bitmap b = new Bitmap(r.Width, r.Height);
				Graphics g = Graphics.FromImage(b);

				C1DisplayColumn dc = Columns[MoveFromColumn];
				dc.HeadingStyle.drawContent(g, new Rectangle(0, 0, r.Width, r.Height), dc.BoundColumn.Caption);

				OverlayForm mo = Grid.MouseOverlay;

				mo.MouseMove += new MouseEventHandler(columnMoving);
				mo.MouseUp += new MouseEventHandler(columnDropped);
				g.Dispose();
				mo.ShowImage(b);

				if (VisibleCols == 1)
				{
					SetHostCursor(Cursors.No);
				}
				else
				{
					SetHostCursor((Cursor)Frame.CustomCursors[CursorIds.MoveColumn]);
				}

				retVal = true;
			}
			return retVal;
		}

		/// <summary>
		/// A move may not cross the frozen/scrolling boundary. For example, with FrozenIndex=1,
		/// dragging column 0 onto column 3 returns false. col&lt;0 means no column is under the
		/// pointer, so the code tests the area past either end against the frozen state of the end
		/// columns.
		/// </summary>
		internal bool IsValidInsertion(int col, Point p)
		{
			bool fixec_c = MoveFromColumn <= FrozenIndex;
			if (col >= 0)
			{
				if ((fixec_c && col > FrozenIndex) || (!fixec_c && col <= FrozenIndex))
				{
					return false;
				}
			}

			if (col < 0)
			{
				int viscol = GetRightCol();
				Rectangle r = GetColumnHeadingRect(viscol);
				if (p.X > r.Right && fixec_c && viscol > FrozenIndex)
				{
					return false;
				}

				int fc = GetLeftColIndex();
				if (FrozenIndex > -1)
				{
					fc = FindVisibleColumn(0);
				}

				r = GetColumnHeadingRect(fc);
				if (p.X < r.Left && !fixec_c && fc <= FrozenIndex)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Outside the client area horizontally, the scroll timer takes over and drives
		/// ScrollDuringDrag. Inside it, the column under the pointer becomes the candidate target.
		/// </summary>
		internal virtual void columnMoving(Point p)
		{
			int col = -1;

			if (needsAutoScroll(p))
			{
				ScrollTimer.Start();
				return;
			}

			ScrollTimer.Stop();
			col = PointInColWidth(p);

			if (col < 0)
			{
				// A pointer past the right edge of a fully shown right-most column targets that
				// column.
				int vc = GetRightCol();
				if (!PartialColumn(vc))
				{
					Rectangle r = GetColumnHeadingRect(vc);
					if (p.X > r.Right)
					{
						col = vc;
					}
				}
			}

			if (!IsValidInsertion(col, p))
			{
				SetHostCursor(Cursors.No);
				return;
			}

			SetHostCursor((Cursor)Frame.CustomCursors[CursorIds.MoveColumn]);
			DisplayInsertionPoint(col, p);
		}

		internal virtual void columnMoving(object sender, MouseEventArgs e)
		{
			// Events arrive from the overlay form, so the position is taken from the screen and
			// converted to client coordinates instead of using e.
			Point p = Control.MousePosition;
			p = ToClientPoint(p);

			columnMoving(p);
		}

		internal void EndColumnMove()
		{
			OverlayForm mo = Grid.MouseOverlay;

			// Removing with a new delegate instance works because delegates compare equal by
			// target and method.
			mo.MouseMove -= new MouseEventHandler(columnMoving);
			mo.MouseUp -= new MouseEventHandler(columnDropped);
			mo.HideOverlay();

			ScrollTimer.Stop();
			ColMoveIndicator.HideCurrent();
			ResetResize();
			RestoreCursorClip();
		}

		/// <summary>
		/// The No cursor that columnMoving leaves on an invalid target cancels the drop.
		/// </summary>
		internal virtual void columnDropped(object sender, MouseEventArgs e)
		{
			EndColumnMove();

			if (Grid.Cursor == Cursors.No)
			{
				return;
			}

			if (MoveFromColumn != MoveToColumn)
			{
				C1DisplayColumn c = Columns[MoveFromColumn];
				ColMoveEventArgs colargs = new ColMoveEventArgs(MoveFromColumn, MoveToColumn, c);
				// Because of the remove-then-insert order, MoveToColumn is an index into the list
				// after the source column is taken out.
				Columns.RemoveAt(MoveFromColumn);
				Columns.Insert(MoveToColumn, c);

				ComputeColumnPositions();
				ClearRowCaches();

				Grid.FireColMove(colargs);

				// On cancel, the event args are handed to ApplyColumnMove and column positions and
				// row caches are rebuilt again.
				if (colargs.Cancel)
				{
					ApplyColumnMove(colargs);

					ComputeColumnPositions();
					ClearRowCaches();
				}

				InvalidateHost();
			}
		}

		/// <summary>
		/// Removes the entry at c.Position and inserts c.Column at c.ColIndex.
		/// </summary>
		internal void ApplyColumnMove(ColMoveEventArgs c)
		{
			Columns.RemoveAt(c.Position);
			Columns.Insert(c.ColIndex, c.Column);
		}

		internal virtual bool needsAutoScroll(Point p)
		{
			// Only horizontal overflow triggers auto-scroll for column moves.
			return p.X < ClientArea.Left || p.X > ClientArea.Right;
		}

		/// <summary>
		/// Runs on each scroll-timer tick. The timer is stopped on entry, and each branch restarts
		/// it while the pointer is still outside. IsScrolling is true only for the duration of the
		/// call.
		/// </summary>
		private void ScrollDuringDrag()
		{
			ScrollTimer.Stop();
			IsScrolling = true;
			Point p = Control.MousePosition;
			p = ToClientPoint(p);
			switch (ResizeMode)
			{
				case InteractionState.ColumnMoving:
					{
						//Allow columns to be moved left or right
						int scroll = 0;
						if (p.X < ClientArea.Left)
						{
							// In right-to-left layout the scroll direction is reversed.
							scroll = IsRTL ? 1 : -1;
						}
						else if (p.X > ClientArea.Right)
						{
							scroll = IsRTL ? -1 : 1;
						}
						if (scroll == -1)
						{
							if (p.X < ClientArea.Left)
							{
								int vc = GetLeftColIndex();
								// Scrolling back happens only while the left column is partly
								// shown or is not the first visible column.
								if (PartialColumn(vc) || vc != FindVisibleColumn(0))
								{
									ScrollEventArgs se = new ScrollEventArgs(ScrollEventType.SmallDecrement, 0);
									ScrollHorizontal(se);
									Grid.Refresh();
									DisplayInsertionPoint(GetLeftColIndex(), p);
								}
								ScrollTimer.Start();
							}
						}
						else if (scroll == 1)
						{
							int vc = GetRightCol();
							if (PartialColumn(vc) || vc != FindPrevVisibleColumn(MaxCols - 1))
							{
								// If the right column is fully shown, the next visible column is
								// brought into view instead.
								if (!PartialColumn(vc))
								{
									vc = FindVisibleColumn(vc + 1);
								}

								EnsureColumnVisible(vc);
								Grid.Refresh();
								DisplayInsertionPoint(GetRightCol(), p);
							}
							ScrollTimer.Start();
						}
					}
					break;
				case InteractionState.Selecting:
					{
						// While selecting, both axes scroll. Each step saves the selection state,
						// raises the matching scroll event and confirms the selection.
						if (p.X < ClientArea.Left)
						{
							ScrollEventArgs se = new ScrollEventArgs(ScrollEventType.SmallDecrement, 0);
							ScrollHorizontal(se);
							SaveSelectionState(false);
							Grid.EventRaiser.FireColScroll(this, GetLeftColIndex());
							ConfirmSelection();
							ScrollTimer.Start();
						}
						else if (p.X > ClientArea.Right)
						{
							ScrollEventArgs se = new ScrollEventArgs(ScrollEventType.SmallIncrement, 0);
							ScrollHorizontal(se);
							SaveSelectionState(false);
							Grid.EventRaiser.FireColScroll(this, GetRightCol());
							ConfirmSelection();
							ScrollTimer.Start();
						}

						if (p.Y < ClientArea.Top)
						{
							ScrollEventArgs se = new ScrollEventArgs(ScrollEventType.SmallDecrement, 0);
							ScrollVertical(se);
							SaveSelectionState(false);
							Grid.EventRaiser.FireRowScroll(this, GetTopRow());
							ConfirmSelection();
							ScrollTimer.Start();
						}
						else if (p.Y > ClientArea.Bottom)
						{
							ScrollEventArgs se = new ScrollEventArgs(ScrollEventType.SmallIncrement, 0);
							ScrollVertical(se);
							SaveSelectionState(false);
							Grid.EventRaiser.FireRowScroll(this, GetBottomRow());
							ConfirmSelection();
							ScrollTimer.Start();
						}
					}
					break;

			}
			IsScrolling = false;
		}

		/// <summary>
		/// System.Timers raises Elapsed on a thread-pool thread, so the work is marshalled to the
		/// grid's UI thread with Invoke.
		/// </summary>
		private void OnScrollTimerElapsed(Object source, System.Timers.ElapsedEventArgs e)
		{
			if (Grid.InvokeRequired)
			{
				ScrollTickCallback d = new ScrollTickCallback(ScrollDuringDrag);
				Grid.Invoke(d);
			}
			else
			{
				ScrollDuringDrag();
			}
		}

		/// <summary>
		/// Only Extended multi-select supports drag selection. MouseDownCell stores the column in X
		/// and the row in Y.
		/// </summary>
		private void BeginRangeSelect(Point p, int start, int end)
		{
			if (Grid.MultiSelect == MultiSelectEnum.Extended)
			{
				ResetSelectionState();
				DragAnchor = p;
				ResizeMode = InteractionState.SelectPending;
				DragZone = new Rectangle(p.X, p.Y, 1, 1);
				DragZone.Inflate(1, 1);
				MouseDownCell = new Point(end, start);
			}
		}

		private void ExtendSelectionOnMove(Point p)
		{
			// The drag is abandoned when editing cannot end, the grid loses focus, or the left
			// button is no longer held.
			if (!ExitEdit() || !Grid.ContainsFocus)
			{
				CancelPointerAction();
				return;
			}

			if (Control.MouseButtons != MouseButtons.Left)
			{
				CancelPointerAction();
				return;
			}

			int r, c;
			switch (ResizeMode)
			{
				case InteractionState.SelectPending:
					// Selection starts only once the pointer has left DragZone and is over a
					// different cell. SelChange is raised for the anchor cell and then for the
					// current cell.
					if (!DragZone.Contains(p) && ClickedCell(p, out r, out c) &&
						!(MouseDownCell.X == c && MouseDownCell.Y == r))
					{
						SaveSelectionState(false);
						ResizeMode = InteractionState.Selecting;

						Grid.EventRaiser.FireSelChange(this, MouseDownCell.Y, MouseDownCell.X);
						Grid.EventRaiser.FireSelChange(this, r, c);
						// A true result from ConfirmSelection ends tracking. Otherwise the view
						// registers with the host to keep receiving moves.
						if (ConfirmSelection())
						{
							ResetResize();
						}
						else
						{
							RegisterWithHost();
						}
					}
					break;
				case InteractionState.Selecting:
					// Inside the client area, selection follows the cell under the pointer.
					// Outside it, the scroll timer extends the selection.
					if (ClientRect.Contains(p))
					{
						ScrollTimer.Stop();

						if (ClickedCell(p, out r, out c))
						{
							SaveSelectionState(false);
							bool leaving = Grid.EventRaiser.FireSelChange(this, r, c);
							ConfirmSelectionChange(leaving, false, true);
						}
					}
					else
					{
						ScrollTimer.Start();
					}
					break;
			}
		}

		internal void CancelPointerAction()
		{
			ScrollTimer.Stop();
			RefreshFrameLayout();
			ResetResize();
		}

		/// <summary>
		/// Returns true when the indicator belongs on the target's left edge. For example, with
		/// MoveFromColumn=4, target 2 returns true in left-to-right layout and false in
		/// right-to-left layout.
		/// </summary>
		internal virtual bool InsertionPos(int col, Point p)
		{
			return (IsRTL ? col >= MoveFromColumn : col < MoveFromColumn);
		}

		internal virtual void DrawColMoveIndicator(int col, Point p)
		{
			bool left = (InsertionPos(col, p));
			Rectangle r = GetColumnHeadingRect(col);
			Point pt;
			if (left)
			{
				pt = new Point(r.Left, r.Bottom);
			}
			else
			{
				pt = new Point(r.Right, r.Bottom);
			}

			ColMoveIndicator.MoveTo(pt);
		}

		/// <summary>
		/// For a negative or partly shown target, the indicator is hidden and MoveToColumn is left
		/// unchanged. Targeting the source column records it without drawing, so the drop becomes a
		/// no-op.
		/// </summary>
		internal virtual void DisplayInsertionPoint(int col, Point p)
		{
			if (col >= 0 && !PartialColumn(col))
			{
				if (col == MoveFromColumn)
				{
					this.MoveToColumn = col;
					return;
				}
				this.MoveToColumn = col;
				DrawColMoveIndicator(col, p);
			}
			else
			{
				HideMoveIndicator();
			}
		}

		internal void HideMoveIndicator()
		{
			ColMoveIndicator.HideCurrent();
		}

		private void ScrollToLeftColumn(int col)
		{
			// The indicator is hidden first because scrolling would leave it at a stale position.
			ColMoveIndicator.HideCurrent();
			SetLeftColumn(col);
			InvalidateHost();
			UpdateHost();
		}

		private void HandleCellClick(Point p)
		{
			int col, row;
			if (ClickedCell(p, out row, out col))
			{
				SaveSelectionState(false);
				Grid.EventRaiser.FireSelChange(this, row, col);
				ConfirmSelection();
			}
		}

		/// <summary>
		/// Ends a pressed header or footer: the pressed cell is repainted and the state is cleared.
		/// Returns true only when such a press was pending.
		/// </summary>
		internal bool TryCommitPendingAction()
		{
			if (DragMode != CellAction.None)
			{
				switch (DragMode)
				{
					case CellAction.HeaderPressed:
						InvalidateColumnHeading(ActiveHeaderColumn);
						break;
					case CellAction.FooterPressed:
						InvalidateColumnFooter(ActiveHeaderColumn);
						break;
				}
				DragMode = CellAction.None;
				RefreshFrameLayout();
				ActiveHeaderColumn = -1;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Extra pixels added to each cell's measured text width. It is zero here.
		/// </summary>
		internal virtual int WidthAddr(C1DisplayColumn dc)
		{
			return 0;
		}

		/// <summary>
		/// Width starts as the caption width plus the header icons. Only the first 1000 rows are
		/// measured one by one, while the longest string across all rows is measured separately.
		/// For example, with 5000 rows, rows 1000..4999 count only through the longest string.
		/// </summary>
		internal virtual void AutoSizeCol(C1DisplayColumn dc)
		{
			int rows = MaxRows;
			// The add-new row holds no data and is excluded.
			if (AllowAddNew)
			{
				rows--;
			}

			Graphics g = Grid.CreateGraphics();
			Style s = GetColumnHeaderStyle(dc);
			C1DataColumn c = dc.BoundColumn;

			int width = s.MeasureWidth(g, c.Caption) + GetHeaderIconsWidth(dc);

			ValueItems vi = c.ValueItems;
			string sample = "";
			for (int i = 0; i < rows; i++)
			{
				string data = GetData(i, dc).ToString();
				// Translated columns are measured by the display text of the value item, when that
				// text is a string.
				if (vi != null && vi.Translate)
				{
					ValueItem item = vi.FindItem(data);
					if (item != null && item.DisplayValue is string)
					{
						data = (string)item.DisplayValue;
					}
				}

				if (i < 1000)
				{
					int twidth = dc.Style.MeasureWidth(g, data) + WidthAddr(dc);
					if (twidth > width)
					{
						width = twidth;
					}
				}

				if (data != null && data.Length > sample.Length)
				{
					sample = data;
				}
			}

			int swidth = dc.Style.MeasureWidth(g, sample) + this.WidthAddr(dc);


			if (swidth > width)
			{
				width = swidth;
			}

			g.Dispose();

			// The new width is applied before ColResize fires. Cancelling restores the old width
			// and skips the relayout.
			int oldWidth = dc.Width;
			dc.Width = width;
			ColResizeEventArgs cr = new ColResizeEventArgs(Columns.IndexOf(dc), dc);
			Grid.FireColResize(cr);

			if (cr.Cancel)
			{
				dc.Width = oldWidth;
				return;
			}

			UpdateLayout(false);
			InvalidateRect(ClientRect);
		}

		protected internal virtual void setAutoSizeRowHeight(int row, int height)
		{
			// In AllRows mode, the height is applied to every row by the grid, and the relayout
			// below is skipped.
			if (this.RowSizing == RowSizingEnum.AllRows)
			{
				Grid.SetAllRowsHeight(height);
				return;
			}

			Rows[row].Height = height;
			UpdateLayout(false);
			InvalidateRect(ClientRect);
		}

		/// <summary>
		/// The height becomes the tallest measured text among visible columns, each measured at its
		/// own cell text width.
		/// </summary>
		protected internal virtual void AutoSizeRow(int row)
		{
			Graphics g = Grid.CreateGraphics();
			int cols = Columns.Count;
			int height = 0;

			for (int c = 0; c < cols; c++)
			{
				C1DisplayColumn dc = Columns[c];
				if (!dc.Visible)
				{
					continue;
				}
				Style s = GetSellaRexForColumn(row, dc);
				C1DataColumn col = dc.BoundColumn;
				string data = GetData(row, dc).ToString();

				ValueItems vi = col.ValueItems;
				// Translation is applied only when the column actually has value items.
				if (vi != null && vi.Translate && vi.Values.Count > 0)
				{
					ValueItem vii = vi.FindItem(data);
					if (vii != null && vii.DisplayValue is string)
					{
						data = (string)vii.DisplayValue;
					}
				}
				Rectangle r = CellTextRect(row, c);
				int rowheight = s.MeasureHeight(g, r.Width, data);
				if (rowheight > height)
				{
					height = rowheight;
				}
			}
			g.Dispose();
			setAutoSizeRowHeight(row, height);
		}

        /// <summary>
        /// Relayout is skipped while IsChangingDataView is set.
        /// </summary>
        protected internal virtual void displayCollectionAdded(C1DisplayColumnCollection c)
        {
            if (!IsChangingDataView)
            {
                UpdateColumnLayout();

                InvalidateHost();
            }
        }

        protected internal virtual void displayCollectionRemoved(C1DisplayColumnCollection c, int idx, object val)
        {
            if (!IsChangingDataView)
            {
                UpdateColumnLayout();

                InvalidateHost();
            }
        }

        protected internal virtual void displayCollectionRemoveComplete(C1DisplayColumnCollection c)
        {
            if (!IsChangingDataView)
            {
                UpdateColumnLayout();

                InvalidateHost();
            }
        }

        /// <summary>
        /// Nothing happens on Cleared; the layout is rebuilt when ClearedComplete arrives,
        /// regardless of IsChangingDataView.
        /// </summary>
        protected internal virtual void displayCollectionCleared(C1DisplayColumnCollection c)
        {
        }

        protected internal virtual void displayCollectionClearedComplete(C1DisplayColumnCollection c)
        {
            UpdateColumnLayout();

            InvalidateHost();
        }

		/// <summary>
		/// Editing is refused when there are no visible columns or rows, no style, a locked style,
		/// locked edits or a locked column. Otherwise the grid-level AllowUpdate setting decides.
		/// </summary>
		internal bool CanEditCell(int col, Style style)
		{
			if (VisibleCols == 0 || MaxRows == 0 || style == null)
			{
				return false;
			}
			if (style.Locked)
			{
				return false;
			}
			if (EditsLocked)
			{
				return false;
			}
			if (Columns[col].Locked)
			{
				return false;
			}
			return Grid.AllowUpdate;
		}

		internal bool ShouldShowEditor
		{
			// && binds before ||, so the floating-editor test applies only when CanEdit is false.
			get { return CanEdit() || Grid.IsFloatingEditorMode && !IsCurrentToggleColumn(); }
		}

		internal virtual bool CanEdit()
		{
			if (VisibleCols == 0 || MaxRows == 0)
			{
				return false;
			}
			if (!Columns[CurrentCol].AllowFocus)
			{
				return false;
			}
			// The style resolved for the current cell decides through CanEditCell.
			return CanEditCell(CurrentCol, ResolveSellaRexForColumn(CurrentRow, Columns[CurrentCol], false, true));
		}

		internal virtual void CancelEdit()
		{
			if (!IsEditing)
			{
				return;
			}
			// With the combo dropped, cancelling only closes it; a second cancel leaves the edit.
			if (IsComboDropped)
			{
				CloseComboDropDown();
				return;
			}
			EditPending = false;
			C1DisplayColumn dc = Columns[CurrentCol];
			Grid.ResetData(dc.BoundColumn);
			// The value is reloaded the same way BeginEdit loads it: raw data for custom editors
			// and DateTime columns, edit data otherwise.
			if (dc.DataColumn.Editor != null)
			{
				GetRawEditData(CurrentRow, dc);
			}
			else if (dc.DataColumn.DataType == typeof(DateTime))
			{
				GetRawEditData(CurrentRow, dc);
			}
			else
			{
				GetEditData(CurrentRow, dc);
			}
			EditPending = false;
			ExitEdit();
			// A pending edit is cleared only if it belongs to this column.
			if (Grid.PendingEdit != null && Grid.PendingEdit.Column == dc.BoundColumn)
			{
				Grid.PendingEdit = null;
			}
		}

		internal virtual Rectangle GetValidEditorBounds()
		{
			return DataArea;
		}

		/// <summary>
		/// MarqueeRemoving is true only while the cell is repainted. The floating-editor marquee is
		/// kept.
		/// </summary>
		internal virtual void RemoveMarquee()
		{
			if (MarqueeMode == MarqueeEnum.FloatingEditor)
			{
				return;
			}
			MarqueeVisible = false;
			MarqueeRemoving = true;
			InvalidateCell(CurrentRow, CurrentCol);
			UpdateHost();
			MarqueeRemoving = false;
		}

		/// <summary>
		/// Called before Initialize, so a reused editor starts without a drop-down and with
		/// inherited IME mode.
		/// </summary>
		private void ResetEditorState(EmbeddedEditorAdapter adapter)
		{
			GridEditor editor = adapter.GetControl() as GridEditor;
			if (editor != null)
			{
				editor.IsDropdown = false;
				editor.ImeMode = ImeMode.Inherit;
			}
		}

		private void RestoreEditorState(EmbeddedEditorAdapter adapter)
		{
			GridEditor editor = adapter.GetControl() as GridEditor;
			if (editor != null)
			{
				// Word wrap is forced on whenever the editor is a drop-down. The "Dropdown" key is
				// removed once it has been applied.
				bool dropdown = (bool)EditorProperties["Dropdown"];
				editor.WordWrap = dropdown | (bool)EditorProperties["WordWrap"];
				editor.IsDropdown = dropdown;
				editor.Host = Grid.EditorHost;
				editor.ValidBounds = DataArea;
			}
			EditorProperties.Remove("Dropdown");
		}

		/// <summary>
		/// Fills EditorProperties from the cell style merged with the column's EditorStyle, chooses
		/// an editor, then initializes, shows and focuses it. The sequence is reset state,
		/// initialize, attach handlers, restore state, set IsEditing, set bounds, raise ColEdit,
		/// then show.
		/// </summary>
		internal void StartCellEditor(Style style, Rectangle bounds, object value, char key, bool isMouse, string editMask, C1DisplayColumn dc, bool readOnly)
		{
			EditValue = value;
			EditorProperties.Clear();
			IsEditing = false;
			EditPending = false;
			RemoveMarquee();
			style.Merge(dc.EditorStyle, false);

			EditorProperties["BackColor"] = style.BackColor;
			EditorProperties["Font"] = style.Font.Clone();
			EditorProperties["ForeColor"] = style.ForeColor;
			EditorProperties["ContentAlignment"] = style.contentAlignment;
			EditorProperties["ReadOnly"] = false;
			EditorProperties["MaxLength"] = dc.BoundColumn.DataWidth;
			EditorProperties["WordWrap"] = style.Wrap != 0;
			EditorProperties["Dropdown"] = false;
			EditorProperties["EditMask"] = editMask;
			EditorProperties["EndOnArrowsWhenAllSelected"] = MarqueeMode == MarqueeEnum.FloatingEditor;
			EditorProperties["DataType"] = dc.DataColumn.DataType;
			EditorProperties["AcceptReturn"] = false;
			EditorProperties["AcceptEscape"] = false;
			EditorProperties["ReadOnly"] = readOnly;
			EditorProperties["OnAddNewRow"] = Grid.IsOnAddNewRow;

			string numberFormat = dc.DataColumn.NumberFormat;
			// The sentinel text "FormatText Event" gets no edit format.
			if (numberFormat.Length > 0 && numberFormat != "FormatText Event")
			{
				EditorProperties["Format"] = FormatConverter.ToEditFormat(numberFormat);
			}
			EditorProperties["HighLightBackColor"] = CurrentSellaRex.BackColor;
			EditorProperties["HighLightForeColor"] = CurrentSellaRex.ForeColor;

			if (MarqueeMode == MarqueeEnum.FloatingEditor)
			{
				DropdownDisabled = false;
			}
			else
			{
				EditorProperties["Dropdown"] = Grid.EditDropdown;
			}

			if (HasCombo())
			{
				// A drop-down-list combo is read-only with the drop-down colors. Combos never use
				// the editor's own drop-down.
				if (dc.DropDownList)
				{
					EditorProperties["BackColor"] = DropDownStyle.BackColor;
					EditorProperties["ForeColor"] = DropDownStyle.ForeColor;
					EditorProperties["ReadOnly"] = true;
				}
				EditorProperties["Dropdown"] = false;
			}

			bool multiSelectFilter = IsFilterCell() && dc.DataColumn.FilterMultiSelect;
			// A multi-select filter cell always uses the internal editor, even if the column has
			// its own editor.
			if (dc.DataColumn.Editor != null && !multiSelectFilter)
			{
				Editor = dc.DataColumn.EditorAdapter;
			}
			else
			{
				Editor = GetInternalEditor(readOnly);
			}

			ResetEditorState(Editor);
			Editor.Hide();
			Editor.GetControl().Parent = Grid;
			Editor.Initialize(value, EditorProperties);
			CursorCell.X = CurrentCol;
			CursorCell.Y = CurrentRow;
			AttachEditorHandlers(Editor);
			RestoreEditorState(Editor);
			IsEditing = true;
			Editor.UpdateBounds(bounds);
			Grid.FireColEdit(new ColEventArgs(CurrentCol, dc));
			Editor.Show();
			Editor.Focus();
			Editor.SelectAll2();

			// A key that starts the edit is forwarded to the editor. A DateTimePicker holding a
			// null value gets a manual value-changed call.
			if (key != 0)
			{
				KeyStartedEdit = true;
				Editor.SendCharMessage(key);
				if (Frame.IsNullValue(value) && Editor.GetControl() is DateTimePicker)
				{
					OnEditorValueChanged(Editor, EventArgs.Empty);
				}
			}
			else if (InputLanguage.CurrentInputLanguage.Culture.TwoLetterISOLanguageName == "ko" && !isMouse)
			{
				Editor.SetText(string.Empty);
			}
			else
			{
				Editor.SelectAll2();
				if (Frame.IsNullValue(value) && Editor.GetControl() is DateTimePicker)
				{
					OnEditorValueChanged(Editor, EventArgs.Empty);
				}
			}
			MarqueeVisible = false;
		}

		internal void HandleComboKey(C1DisplayColumn dc, char typedKey, char key)
		{
			if (!HasCombo())
			{
				return;
			}
			if (IsComboDropped)
			{
				return;
			}
			if (IsFilterCell() && !dc.DataColumn.FilterDropdown)
			{
				return;
			}
			// && binds before ||. The list opens on a typed key with AutoDropDown, or for a
			// drop-down list with AutoDropDown unless suppressed.
			if (key != 0 && dc.AutoDropDown || dc.DropDownList && dc.AutoDropDown && !DropDownSuppressed)
			{
				ShowDropDown(true);
				if (dc.DropDownList && typedKey != 0)
				{
					CommitComboSelection();
				}
			}
		}

		internal virtual void ShowNewRow()
		{
			AdjustBottomRow(GetBottomRow() + 1);
		}

		internal virtual bool BeginEdit(char key, bool isMouse, bool fire)
		{
			if (key == '\u001b')
			{
				return false;
			}

			bool canEdit = CanEdit();
			// In floating-editor mode the editor opens read-only even when the cell cannot be
			// edited. The method returns true even when no editor is started.
			if (canEdit || MarqueeMode == MarqueeEnum.FloatingEditor && VisibleCols > 0 && MaxRows > 0)
			{
				char typedKey = key;
				if (canEdit && !Grid.IsAddingRow() && IsAddNewRowIndex(CurrentRow) && MarqueeMode != MarqueeEnum.FloatingEditor)
				{
					// On the add-new row, a new record must be started first. If the grid refuses,
					// no edit starts.
					if (!Grid.TryBeginAddNew())
					{
						return false;
					}
					ShowNewRow();
				}

				if (CurrentCol == GetRightCol() && PartialColumn(CurrentCol) && Grid.ExposeCellMode == ExposeCellModeEnum.ScrollOnEdit)
				{
					ScrollToRightColumn(GetRightCol());
				}

				// The key is offered to the editing check before the editor opens. A refusal
				// returns false.
				if (canEdit && MarqueeMode != MarqueeEnum.FloatingEditor && fire && !BeginEditWithKey(key))
				{
					return false;
				}

				C1DisplayColumn dc = Columns[CurrentCol];
				object value;
				if (dc.DataColumn.Editor != null || dc.DataColumn.DataType == typeof(DateTime))
				{
					value = GetRawEditData(CurrentRow, dc);
				}
				else
				{
					value = GetEditData(CurrentRow, dc);
				}

				Style style = ResolveSellaRex(CurrentRow, CurrentCol, Convert.ToString(value), false, true, false);
				Rectangle bounds = GetEditRect(style);
				StartCellEditor(style, bounds, value, key, isMouse, dc.BoundColumn.EditMask, dc, !canEdit);
				EditStarted = true;
				EditActive = false;
				HandleComboKey(dc, typedKey, key);
			}
			return true;
		}

		internal bool ContainsValueItem(C1DisplayColumn dc, string text)
		{
			// Each item is compared with text by its DisplayValue string when Translate is on and
			// that value is non-null, and by its Value otherwise.
			bool translate = dc.BoundColumn.ValueItems.Translate;
			foreach (ValueItem item in dc.BoundColumn.ValueItems.Values)
			{
				if ((translate && item.DisplayValue != null ? item.DisplayValue.ToString() : item.Value) == text)
				{
					return true;
				}
			}
			return false;
		}
	}
}
