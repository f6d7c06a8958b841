/*
 * Handles scrolling, hit testing, repainting and interactive row and column resizing for one grid
 * split. The horizontal position is a pixel HorizontalOffset, and every change goes through
 * SetHorizontalOffset, which clears the cached left and right column indexes, raises the
 * left-column change, syncs splits in the same scroll group and moves the editor. Callers such as
 * SetLeftColumn and ScrollToRightColumn then push the value to the scrollbar with setHBarValue.
 * ScrollHorizontal turns scrollbar events into these calls after giving the grid a chance to
 * cancel them. Hit tests check frozen columns first, then the scrolled range from the left to the
 * right column index, and clip rectangles to DataArea. Resize feedback uses reversible lines that
 * are drawn twice to erase them, so DragAnchor must always hold the last drawn point.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid.Util;
using System.Drawing.Design;
using Grid.Editing;
using App.Drag;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	// View holds a view of the data on a C1TrueDBGrid.
	public partial class View : IDisposable, IGridHost, IViewHost 
	{
		#region "misc routines"

		// Returns left pixel of a column.
		internal virtual int GetColOffset(int col)
		{
			// In right-to-left mode the offset is measured from the right edge and clamped at 0;
			// e.g. ClientArea.Right 500, RightMargin 20, Left 100, Width 80 gives 300.
			if (RightToLeft == RightToLeft.Yes) 
			{
				return System.Math.Max(ClientArea.Right - RightMargin - Columns[col].Left - Columns[col].Width, 0);
			}
			else
			{
				return Columns[col].Left; 
			}
		}


		// Return whether we can scroll left or right
		internal virtual bool CheckLeft(int col)
		{
			C1DisplayColumn dc = Columns[col];
			int width = GetColWidth(col);

			// Adds col's width and the width of each visible column after it; once the sum reaches
			// DataArea.Width, the view starting at col is filled, so the answer is false.
			for (int i = col + 1; i < MaxCols; i++)
			{
				if (Columns[i].Visible)
					width += GetColWidth(i);
				if (width >= DataArea.Width)
					return false;
			}

			// The columns from col onward leave blank space, so the result is true unless col is
			// already the first visible column; e.g. DataArea.Width 350 with three 100-pixel
			// columns from col gives true.
			return(col != FindVisibleColumn(0));
		}

		internal virtual bool CheckRight(int col)
		{
			C1DisplayColumn dc = Columns[col];
			int width = GetColWidth(col);

			// Applies the same width test as CheckLeft.
			for (int i = col + 1; i < MaxCols; i++)
			{
				if (Columns[i].Visible)
					width += GetColWidth(i);
				if (width >= DataArea.Width)
					return false;
			}

			return(col != FindVisibleColumn(0));
		}

		/// <summary>
		/// Returns its argument unchanged; because it is virtual, a derived view may alter the
		/// value stored in CachedLeftCol.
		/// </summary>
		protected internal virtual int newLeft(int newleft)
		{
			return newleft;
		}

		// Set leftmost column of grid
		internal virtual void SetLeftColumn(int newleft)
		{
			// When the columns from newleft cannot fill the area, the view is scrolled so the last
			// visible column ends at the right edge instead.
			if (CheckLeft(newleft))
				ScrollToRightColumn(FindPrevVisibleColumn(MaxCols - 1));
			else
			{
				// The offset is set before CachedLeftCol because SetHorizontalOffset resets both
				// cached column indexes to -1.
				SetHorizontalOffset(GetColOffset(newleft));
				setHBarValue(HorizontalOffset);
				CachedLeftCol = newLeft(newleft);
				GetRightCol();
			}

			// In NumberOfColumns mode GetSizeModeWidth counts columns from the left column, so the
			// layout is rebuilt once the offset lands exactly on the left column.
			if (SizeMode == SizeModeEnum.NumberOfColumns && HorizontalOffset == GetColOffset(GetLeftColIndex()))
			{
				Grid.Layout.Reset();
				Grid.Layout.Refresh();
				InvalidateHost();
			}
			InvalidateHost();
		}
		
		internal virtual void SetRightColumn(int newright)
		{
			// The last column is aligned to the data area's right edge; any other column's pixel
			// left becomes the offset, which places it at the left edge.
			if (newright == MaxCols - 1)
				ScrollToColumnEnd(newright);
			else
			{
				SetHorizontalOffset(GetColOffset(newright));
				setHBarValue(HorizontalOffset);
			}
      
			if (SizeMode == SizeModeEnum.NumberOfColumns && HorizontalOffset == GetColOffset(GetRightCol()))
			{
				Grid.Layout.Reset();
				Grid.Layout.Refresh();
				InvalidateHost();
			}
			InvalidateHost();
		}

		// Returns a rectangle for the HScroll range, taking into account the various display
		// on/off flags (CaptionVisible, HeadingVisible, etc).
		internal virtual System.Drawing.Rectangle getHScrollRect()
		{
			// Extends the data area up by the header height and down by the footer height so that
			// headings and footers move with the cells; e.g. Y 40, H 200, header 20, footer 18
			// gives Y 20, H 238.
			System.Drawing.Rectangle rc = DataArea;
			if (HasColumnHeaders)
			{
				rc.Y -= HeaderArea.Height;
				rc.Height += HeaderArea.Height;
			}
			if (HasFooter)
			{
				rc.Height += FooterArea.Height;
			}

			return rc;
		}

		// Scroll horizontally to new position
		internal virtual void scrollWindowH(int current, int newpos)
		{
			System.Drawing.Rectangle scrollRect = getHScrollRect();
			// With double buffering nothing is blitted; the region is just invalidated and
			// repainted.
			if (Grid.DoubleBuffer)
			{
				InvalidateRect(scrollRect);
				if (!IsEditing && MarqueeMode == MarqueeEnum.DottedRowBorder)
				{
					ScrollCurrentCell(current, newpos);
				}
				return;
			}
			else
			{
				// A jump wider than the data area shares no pixels with the current view, so a
				// full invalidate replaces ScrollWindowEx.
				if(System.Math.Abs(current - newpos) > DataArea.Width)
				{
					InvalidateRect(scrollRect);
					return;
				}
			}

			// The scroll and clip rectangles are both scrollRect, so only that region is shifted.
			NativeMethods.NativeRect scroll = new NativeMethods.NativeRect(scrollRect);
			NativeMethods.NativeRect emptyRect = NativeMethods.NativeRect.FromLTRB(0, 0, 0, 0);
			// Scrolling to a smaller offset gives a positive dx, which moves content right; in
			// right-to-left mode the sign is flipped because offsets are mirrored.
			int dx = current - newpos;
			
			if (RightToLeft == RightToLeft.Yes)
				dx = -dx;
			// SW_SCROLLCHILDREN | SW_INVALIDATE | SW_ERASE
			int flags = 7;
			NativeMethods.ScrollWindowEx(Grid.Handle, dx, 0, ref scroll, ref scroll, new IntPtr(0), ref emptyRect, flags);
			
			if (!IsEditing)
			{
				if (MarqueeMode == MarqueeEnum.DottedRowBorder)
				{
					ScrollCurrentCell(current, newpos);
				}

				InvalidateCurrentCell();
				InvalidateRecordSelectors();
			}
		}

		// Return rect which is eligible to scroll
		internal virtual System.Drawing.Rectangle getVScrollRect()
		{
			System.Drawing.Rectangle rc = DataArea;
			// With frozen columns the frozen area scrolls vertically together with the data, so
			// the two rectangles are united.
			if (FrozenIndex > -1)
				rc = Rectangle.Union(FrozenArea, DataArea);
			return rc;
		}

		// Scroll vertically to new position
		internal virtual void scrollWindowV(int current, int newpos)
		{
			if (Grid.DoubleBuffer)
			{
				InvalidateRect(getVScrollRect());
				InvalidateRecordSelectors();
				if (!IsEditing && MarqueeMode == MarqueeEnum.DottedRowBorder)
				{
					ScrollCurrentCell(current, newpos);
				}
				return;
			}
			System.Drawing.Rectangle scrollRect = DataArea;
			if (FrozenIndex > -1)
				scrollRect = Rectangle.Union(DataArea, FrozenArea);	

			// A jump taller than the data area is repainted in full, and the rectangle is widened
			// to the left by StatusWidth.
			if(System.Math.Abs(current - newpos) > DataArea.Height)
			{
				scrollRect.X -= StatusWidth;
				scrollRect.Width += StatusWidth;

				InvalidateRect(scrollRect);
				return;
			}

			NativeMethods.NativeRect scroll = new NativeMethods.NativeRect(scrollRect);
			NativeMethods.NativeRect emptyRect = NativeMethods.NativeRect.FromLTRB(0, 0, 0, 0);
			// Scrolling to a smaller position gives a positive dy, which shifts content down.
			int dy = current - newpos;
			// SW_SCROLLCHILDREN | SW_INVALIDATE | SW_ERASE
			int flags = 7;
			NativeMethods.ScrollWindowEx(Grid.Handle, 0, dy, ref scroll, ref scroll, new IntPtr(0), ref emptyRect, flags);
			
			if (!IsEditing)
			{
				if (MarqueeMode == MarqueeEnum.DottedRowBorder)
				{
					ScrollCurrentCell(current, newpos);
				}

				InvalidateCurrentCell();
			}

			InvalidateRecordSelectors();
		}

		// Moves the current cell to the edge column in the scroll direction
		private void ScrollCurrentCell(int current, int newpos)
		{
			// A forward scroll puts the current cell on the right column and a backward scroll
			// puts it on the left column; the row is kept and RowColChange is raised.
			if (newpos > current)
			{
				SetCurrentCell(this.CurrentRow, GetRightCol(), true);
				return;
			}
			SetCurrentCell(this.CurrentRow, GetLeftColIndex(), true);
		}

		// Synchronize horizontal scrolling for same scroll group
		internal virtual void SyncHorzScrollGroup()
		{
			// Each other split with the same SyncGroupId is moved to this offset; the equality
			// guard in SetHorizontalOffset stops the mutual calls from recursing.
			int current = GetHorizontalOffset();

			foreach (View v in Grid.Splits)
			{
				if ((v != this) && (SyncGroupId == v.SyncGroupId))
				{
					v.SetHorizontalOffset(current);
					v.setHBarValue(HorizontalOffset);
				}
			}
		}

		internal void SetHorizontalOffset(int offset)
		{
			// The guard skips redundant repaints and ends the recursion through
			// SyncHorzScrollGroup.
			if (HorizontalOffset != offset)
			{
				// The left column is captured before the offset changes so that a change of left
				// column can be detected afterwards.
				int v = GetLeftColIndex();

				HorizontalOffset = offset;

				InvalidateHost();
				// Both caches are cleared so that GetLeftColIndex and GetRightCol recompute from
				// the new offset.
				CachedLeftCol = CachedRightCol = -1;
				if (v != GetLeftColIndex())
					Grid.OnLeftColChange(new SplitEventArgs(Grid.Splits.IndexOf(this)));

				// Only sync if horizontal position has really changed.
				SyncHorzScrollGroup();
				RepositionEditor();
			}
		}

		/// <summary>
		/// Places the tip at the mouse X, half a cursor height below the horizontal scrollbar; if
		/// it would extend past the bottom of the working area, it is moved above the bar.
		/// </summary>
		internal void ShowScrollTip2(string text, Style style)
		{
			Rectangle workingArea = SystemInformation.WorkingArea;
			System.Drawing.Point point = Control.MousePosition;
			point = ToClientPoint(point);
			point.Y = HorizontalScrollBar.Location.Y + HorizontalScrollBar.Height + Cursors.Default.Size.Height / 2;
			point = ToScreenPoint(point);
			ScrollTipPopup scrollTipForm = Grid.ScrollTip;
			Graphics graphics = Grid.CreateGraphics();
			SizeF sizeF = style.MeasureText(graphics, text, workingArea.Size);
			graphics.Dispose();
			sizeF.Width += 2f;
			// Size.Ceiling rounds the measured text size up to whole pixels.
			Size size = Size.Ceiling(sizeF);
			if (point.Y + size.Height > workingArea.Bottom)
			{
				point = ToClientPoint(point);
				point.Y = HorizontalScrollBar.Location.Y - Cursors.Default.Size.Height / 2;
				point = ToScreenPoint(point);
			}
			scrollTipForm.ShowTip(text, point, style.GetFont(), workingArea.Size);
			if (!scrollTipForm.Visible)
			{
				scrollTipForm.Show();
				return;
			}
			scrollTipForm.Refresh();
		}

		internal virtual void ScrollLeftOnecolumn(ScrollEventArgs e)
		{   
			// Steps to the visible column before the current left one, or to the first visible
			// column when none exists (-1); e.NewValue is then set to the real offset.
			int col = FindPrevVisibleColumn(GetLeftColIndex() - 1);
			if (col == -1)
				col = FindVisibleColumn(0);

			SetLeftColumn(col);
			e.NewValue = validHBarValue(HorizontalOffset);
		}

		internal virtual void ScrollHorizontalSmallIncrement()
		{
			// Left-to-right: when the right column is already the last visible one, only its
			// hidden overhang is scrolled in; otherwise the next visible column becomes the left
			// column.
			if (!IsRTL)
			{
				if (GetRightCol() == FindPrevVisibleColumn(MaxCols - 1))
					ScrollToRightColumn(GetRightCol());
				else
					SetLeftColumn(FindVisibleColumn(GetLeftColIndex() + 1));
			}
			else
			{
				// Right-to-left: the first non-frozen column whose left edge lies left of
				// DataArea.Left is brought into view.
				for (int i = FrozenIndex + 1; i < Columns.Count; i++)
				{
					int left = GetColLeft(i);
					if (left < DataArea.Left)
					{
						EnsureColumnVisible(i);
						break;
					}
				}
			}
		}

		internal virtual void ScrollHorizontalSmallDecrement(ScrollEventArgs e)
		{
			if (!IsRTL)
				ScrollLeftOnecolumn(e);
			else
			{
				// Right-to-left: walks from the last column down to the first non-frozen one and
				// calls EnsureColumnVisible for each column that extends past DataArea.Right.
				for (int i = Columns.Count - 1; i > FrozenIndex; i--)
				{
					int left = GetColLeft(i);
					if (left + GetColWidth(i) > DataArea.Right)
					{
						EnsureColumnVisible(i);
					}
				}
			}
		}

		// Computes the desired value for a SmallIncrement movement
		private int GetNextScrollValue()
		{
			// Predicts the result of ScrollHorizontalSmallIncrement, so the cancelable scroll
			// event sees the column-aligned position: the current offset plus the right column's
			// overhang, or the next column's offset.
			if (GetRightCol() == FindPrevVisibleColumn(MaxCols - 1))
				return HorizontalOffset + GetRightColOffset(GetRightCol());
			else
				return validHBarValue(GetColOffset(FindVisibleColumn(GetLeftColIndex() + 1)));
		}

		// Computes the desired value for a SmallDecrement movement
		private int GetPreviousScrollValue()
		{
			// Predicts the result of ScrollLeftOnecolumn in the same way.
			int col = FindPrevVisibleColumn(GetLeftColIndex() - 1);
			if (col == -1)
				col = FindVisibleColumn(0);
			return validHBarValue(GetColOffset(col));
		}

		internal virtual void ScrollHorizontal(ScrollEventArgs e)
		{
			// With no columns there is nothing to scroll.
			if (MaxCols == 0)
				return;
			// An open drop-down combo is closed before the view moves.
			if(IsComboDropped)
				CancelEdit();

			// The cancelable event is raised only when the bar value changes; if it is cancelled,
			// e.NewValue is restored so the scrollbar stays where it was.
			int args_newvalue = HorizontalScrollBar.Value;
			if (args_newvalue != e.NewValue)
			{
				int newpos = e.NewValue;
				if (e.Type == ScrollEventType.SmallIncrement)
					newpos = GetNextScrollValue();
				else if (e.Type == ScrollEventType.SmallDecrement)
					newpos = GetPreviousScrollValue();

				CancelScrollEventArgs ce = new CancelScrollEventArgs(args_newvalue, newpos);
				Grid.OnInternalScroll(ce);
				if (ce.Cancel)
				{
					e.NewValue = args_newvalue;
					return;
				}
			}
			switch (e.Type)
			{
				case ScrollEventType.First:
					// First resets to offset 0; Last and the large steps take the bar's value
					// directly.
					SetHorizontalOffset(0);
					break;
				case ScrollEventType.Last:
					SetHorizontalOffset(e.NewValue);
					break;
				case ScrollEventType.LargeIncrement:
					SetHorizontalOffset(e.NewValue);
					break;
				case ScrollEventType.LargeDecrement:
					SetHorizontalOffset(e.NewValue);
					break;
				case ScrollEventType.SmallIncrement:
					// Small steps move by whole columns rather than pixels, so e.NewValue is
					// overwritten with the resulting offset.
					ScrollHorizontalSmallIncrement();
					e.NewValue = validHBarValue(HorizontalOffset);
					break;
				case ScrollEventType.SmallDecrement:
					ScrollHorizontalSmallDecrement(e);
					e.NewValue = validHBarValue(HorizontalOffset);
					break;
				case ScrollEventType.ThumbTrack:
					// The content follows the thumb only when ScrollTrack is set; otherwise only
					// the tip reflects the thumb position.
					if (ScrollTrack)
						SetHorizontalOffset(e.NewValue);
					if (Grid.ShowScrollTips)
					{
						int col = 0;
						// When tracking, Grid.Update paints first so that GetLeftColIndex reflects
						// the new offset; otherwise the left column is derived from the thumb
						// value.
						if (ScrollTrack)
						{
							Grid.Update();
							col = GetLeftColIndex();
						}
						else
							col = GetLeftCol(e.NewValue);
						int split = Grid.Splits.IndexOf(this);
						// The tip uses a copy of the base style with the Info back colour; a
						// handler may set text, and empty text shows no tip.
						Style style = BaseStyle.Copy();
						style.BackColor = SystemColors.Info;

						FetchScrollTipsEventArgs ee = new FetchScrollTipsEventArgs(split, col, GetTopRow(), ScrollBarEnum.Horizontal, style, Columns[col]);
						Grid.OnFetchScrollTips(ee);
						if (ee.ScrollTip.Length > 0)
						{
							this.ShowScrollTip2(ee.ScrollTip, style);
						}
					}
					break;
				case ScrollEventType.ThumbPosition:
					SetHorizontalOffset(e.NewValue);
					break;
				case ScrollEventType.EndScroll:
					// EndScroll hides the tip; in NumberOfColumns mode the scrollbar is also
					// repainted.
					if (Grid.ShowScrollTips)
						Grid.ScrollTip.Visible = false;
					if (SizeMode == SizeModeEnum.NumberOfColumns)
						HorizontalScrollBar.Control.Invalidate();
					break;
			}
		}

		// The following method computes how much space is necessary to fit NumberOfColumns columns,
		// or Exactly PixelWidth wide grid, or however wide the scalable display is.
		// Note that the computation of how much space to fit NumberOfColumns must account
		// for the fact that we may start with a column other than column 0.
		internal int GetSizeModeWidth()
		{
			// Returns 0 for any size mode not listed below, or when there are no visible columns.
			int width = 0;
			switch (SizeMode)
			{
				case SizeModeEnum.NumberOfColumns:
					if (VisibleCols > 0)
					{
						// NumberOfColumns trace: value 2, left column 3, visible widths 80, 90,
						// 100 gives 80 + 90 = 170, stopping at the third column, plus the vertical
						// bar width if it is shown, plus StatusWidth.
						int pos = SizeModeValue;
						for (int i = GetLeftColIndex(); i < MaxCols; i++)
						{
							if (Columns[i].Visible)
							{
								if (pos-- <= 0)
									break;
								width += GetColWidth(i);
							}
						}
						if (VerticalScrollBar.Visible)
							width += VerticalScrollBar.Width;
						width += StatusWidth;
					}
					break;
				case SizeModeEnum.Exact:
					width = SizeModeValue;
					break;
				case SizeModeEnum.Scalable:
					width = ClientArea.Width;
					break;
			}
			return width;
		}

		/// <summary>
		/// Tests only X against the heading rectangles, checking frozen columns first; both edges
		/// are inclusive, so a point on a shared border goes to the earlier column. Returns -1 on a
		/// miss.
		/// </summary>
		internal virtual int PointInColWidth(Point p)
		{
			if (FrozenIndex > -1)
			{
				for (int i = 0; i <= FrozenIndex; i++)
				{
					C1DisplayColumn dc = Columns[i];

					if (dc != null && dc.Visible)
					{
						Rectangle column = GetColumnHeadingRect(i);

						if (p.X >= column.Left && p.X <= column.Right)
							return i;
					}
				}
			}

			for (int i = GetLeftColIndex(); i <= GetRightCol(); i++)
			{
				C1DisplayColumn dc = Columns[i];
				if (dc != null && dc.Visible)
				{
					Rectangle column = GetColumnHeadingRect(i);

					if (p.X >= column.Left && p.X <= column.Right)
						return i;
				}
			}
			return -1;
		}

		internal virtual bool HitTestColumnHeader(Point p, out int col)
		{
			return ColumnAt(p, out col);
		}

		internal virtual bool ColumnAt(Point p, out int col)
		{
			col = -1;
			if(FrozenIndex > -1)
			{
				for (int i = 0; i <= FrozenIndex; i++)
				{
					C1DisplayColumn dc = Columns[i];

					if (dc != null && dc.Visible)
					{
						// The cell rectangle of row 0 supplies the column's horizontal extent.
						Rectangle column = GetCellRect(0, i);

						if (p.X >= column.Left && p.X <= column.Right)
						{
							col = i;
							return true;
						}
					}
				}
			}

			for (int i = GetLeftColIndex(); i <= GetRightCol(); i++)
			{
				C1DisplayColumn dc = Columns[i];

				if (dc != null && dc.Visible)
				{
					Rectangle column = GetCellRect(0, i);
					// A column partly scrolled off to the left is clipped at DataArea.Left so that
					// points over the frozen area are not given to it.
					if (column.Left < DataArea.Left)
					{
						int temp = DataArea.Left - column.Left;
						column.X = DataArea.Left;
						column.Width -= temp;
					}

					// Points beyond ClientArea.Right are rejected even when they fall inside the
					// column's rectangle.
					if (p.X >= column.Left && p.X <= column.Right && p.X <= ClientArea.Right)
					{
						col = i;
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Trims a row rectangle to the data area; e.g. DataArea 50 to 250 and a row at top 40,
		/// height 30 gives Y 50, height 20.
		/// </summary>
		private Rectangle ClipRowVertically(Rectangle r)
		{
			if (r.Top < DataArea.Top)
			{
				int delta = DataArea.Top - r.Top;
				r.Y = DataArea.Top;
				r.Height -= delta;
			}
			if (r.Bottom > DataArea.Bottom)
			{
				r.Height = DataArea.Bottom - r.Top;
			}
			return r;
		}

		/// <summary>
		/// Virtual; the base view clips only vertically.
		/// </summary>
		protected internal virtual System.Drawing.Rectangle ClipRowRect(System.Drawing.Rectangle r)
		{
			return ClipRowVertically(r);
		}

		internal virtual bool RowAt(System.Drawing.Point p, out int row)
		{
			return FindRowAt(p, out row, true);
		}

		// We may not always want to include the row divider in the height.
		// It is included by default, otherwise it is excluded.
		internal bool FindRowAt(Point p, out int row, bool includeDivider)
		{
			row = -1;
			if (Rows.Count == 0) 
			{
				return false;
			}
			// Walks the displayed rows top to bottom and skips indexes that are out of range or
			// hidden; HeaderArea supplies the horizontal extent.
			for (int i = GetTopRow(); i <= GetBottomRow(); i++) 
			{
				if (i < 0 || i >= Rows.Count || !Rows[i].internalVisible)
					continue;

				Rectangle r = HeaderArea;
				r.Y = GetRowTop(i);
				r.Height = GetRowHeight(i);
				// Excluding the divider shrinks the row by RowDivider.Width so that points on the
				// divider do not count.
				if (!includeDivider) 
				{
					r.Height -= RowDivider.Width;
				}
				r = ClipRowRect(r);

				// The walk stops at the first row beyond the data area, unless that row still lies
				// within the frozen area.
				if (FrozenIndex > -1)
				{
					bool inFrozenArea = r.Top <= FrozenArea.Bottom && r.Left <= FrozenArea.Right;
					if (!inFrozenArea && (r.Top > DataArea.Bottom || r.Left > DataArea.Right))
						break;
				}
				else if (r.Top > DataArea.Bottom || r.Left > DataArea.Right)
					break;

				if (p.Y >= r.Top && p.Y <= r.Bottom)
				{
					row = i;
					return true;
				}
			}
			return false;
		}

		internal bool FindColumnHeaderAt(System.Drawing.Point p, out int col)
		{
			// On a miss, col ends one past the last index checked, so it is meaningful only when
			// true is returned.
			col = GetLeftColIndex();
			if (FrozenIndex > -1)
			{
				col = 0;
				while (col <= FrozenIndex) 
				{
					C1DisplayColumn dc = Columns[col];
					if (dc != null && dc.Visible)
					{
						Rectangle colheading = GetColumnHeadingRect(col);
						if (colheading.Contains(p))
						{
							return true;
						}
					}
					col++;         
				}
			}
			if (HasColumnHeaders)
			{
				col = this.GetLeftColIndex();
				while (col <= this.GetRightCol()) 
				{
					C1DisplayColumn dc = Columns[col];
					if (dc != null && dc.Visible)
					{
						Rectangle column = GetColumnHeadingRect(col);
						if (column.Contains(p))
						{
							return true;
						}
					}
					col++;         
				}
			}

			return false;
		}

		/// <summary>
		/// Returns false when there is no top row; selectors are tested only when IsOverlayActive,
		/// each clipped to the data area.
		/// </summary>
		internal virtual bool ClickedRowSelector(Point p, out int row)
		{
			row = GetTopRow();
			if (row < 0)
				return false;
			if (IsOverlayActive && Rows.Count > 0)
			{
				row = GetTopRow();
				while (row <= GetBottomRow())
				{
					if (Rows[row].internalVisible)
					{
						Rectangle selector = GetRecordSelectorRect(row);
						selector = ClipRowRect(selector);
						if (selector.Contains(p))
							return true;
					}
					row++;
				}
			}
			return false;
		}

		/// <summary>
		/// The row is found first; if no row is found, col stays -1.
		/// </summary>
		internal virtual bool ClickedCell(Point p, out int row, out int col)
		{
			col = -1;
			if (RowAt(p, out row) == false)
				return false;
			if (ColumnAt(p, out col) == false)
				return false;
			return true;
		}

		internal virtual bool PartialColumn(int col)
		{
			// Frozen columns are measured against FrozenArea and the others against DataArea;
			// crossing either edge counts as partial.
			Rectangle rc = GetCellRect(0, col);
			if (col > -1 && col <= FrozenIndex)
			{              
				if (rc.Left < FrozenArea.Left || rc.Right > FrozenArea.Right)
					return true;
				else
					return false;
			}
			else
			{
				if (rc.Left < DataArea.Left || rc.Right > DataArea.Right)
					return true;
				else
					return false;
			}
		}

		internal virtual bool PartialTopRow(int row)
		{
			// Only the top edge is checked, using the current column's cell; PartialRow below
			// checks both edges.
			Rectangle rc = GetCellRect(row, CurrentCol);

			if (rc.Top < DataArea.Top)
				return true;
			return false;
		}

		internal virtual bool PartialRow(int row)
		{
			Rectangle rc = GetCellRect(row, CurrentCol);
			if (rc.Bottom > DataArea.Bottom || rc.Top < DataArea.Top)
				return true;
			return false;
		}

		internal virtual void MaybeShowEditor(bool isMouse = false)
		{
			DropDownSuppressed = true;
			// Applies only in FloatingEditor mode with focus; toggle and ButtonText columns end
			// editing, and otherwise editing starts only if this view is the layout's active view.
			if (Columns.Count > 0 && HasFocus && MarqueeMode == MarqueeEnum.FloatingEditor)
			{
				if (IsCurrentToggleColumn() || Columns[CurrentCol].ButtonText)
				{
					IsEditing = false;
					InvalidateCurrentCell();
				}
				else if (!IsEditing && Grid.Layout.GetActiveView() == this)
				{
					BeginEdit((char)0, isMouse, true);
					if (Editor != null)
						Editor.Focus();
				}
			}
			DropDownSuppressed = false;
		}

		internal virtual bool CanMoveTo(int col)
		{
			// The current cell may move onto a column only when that column's AllowFocus is set.
			return Columns.Count > 0 && Columns[col].AllowFocus;
		}
		#endregion

		#region "paint routines"

		internal void InvalidateSelection(int oldRow, int newRow, int oldCol, int newCol)
		{
			// Both record selectors are always repainted; row-highlight modes repaint the whole
			// rows and return without opening the floating editor.
			Rectangle dirtyRect = GetRecordSelectorRect(oldRow);
			InvalidateRect(dirtyRect);

			dirtyRect = GetRecordSelectorRect(newRow);
			InvalidateRect(dirtyRect);
			if (MarqueeMode == MarqueeEnum.DottedRowBorder || MarqueeMode == MarqueeEnum.HighlightRow || MarqueeMode == MarqueeEnum.HighlightRowRaiseCell)
			{
				RefreshRow(oldRow);
				RefreshRow(newRow);
				return;
			}
			
			dirtyRect = GetCellRect(oldRow, oldCol);
			InvalidateRect(dirtyRect);

			dirtyRect = GetCellRect(newRow, newCol);
			InvalidateRect(dirtyRect);

			MaybeShowEditor();
		}

		protected virtual void NotifyRowColChange(int row, int col) 
		{
			// No RowColChange is raised while the grid is syncing its row position; the event
			// carries the previous position.
			if (Grid.InSyncRowPosition)
				return;

			RowColChangeEventArgs e = new RowColChangeEventArgs(row, col);
			Grid.OnRowColChange(e);
		}

		internal virtual void SetCurrentCell(int row, int col, bool raiseRowColChange = true) 
		{
			int lastrow = this.CurrentRow;
			int lastcol = this.CurrentCol;

			// A pending edit is committed first; if the commit fails, nothing moves.
			if (!CommitEdit(!HasEditError(), false))
				return; 

			bool rowPositionChanged = false;
			bool colPositionChanged = false;

			// A column change also marks the row as changed so that the refresh block below runs.
			if (this.CurrentCol != col && CanMoveTo(col))
			{
				colPositionChanged = rowPositionChanged = true;
			}
            
			// A row move is also gated on the target column's AllowFocus.
			if (this.CurrentRow != row && CanMoveTo(col))
			{
				this.IsLoaded = false;
				rowPositionChanged = true;

				// The add-new check uses the requested index, and the row is mapped to MaxRows - 1
				// only after the grid accepts the move.
				bool isLast = IsAddNewRowIndex(row);
				this.CurrentRow = row;

				// If the grid refuses the row, the row and IsLoaded are restored and any column
				// change is dropped.
				if (!Grid.CanChangeRow(row))
				{
					this.IsLoaded = true;
					this.CurrentRow = lastrow;
					
					InvalidateSelection(lastrow, lastrow, col, this.CurrentCol);
					return;
				}

				if (isLast)
					this.CurrentRow = MaxRows - 1;
			}

			if (colPositionChanged)
			{
				int prevcol = this.CurrentCol;
				this.CurrentCol = col;

				InvalidateColumnHeading(col);
				InvalidateColumnHeading(prevcol);
				// The IME mode follows the new column's data column.
				Grid.ImeMode = Columns[CurrentCol].DataColumn.ImeMode;
			}

			// Refresh Updated Row and Col
			if (rowPositionChanged || colPositionChanged)
			{
				// The cached value and edit buffers are cleared so that the new cell does not show
				// stale text.
				Grid.CachedCellValue = null;
				EditText = string.Empty;
				EditBuffer = string.Empty;

				InvalidateSelection(lastrow, this.CurrentRow, lastcol, this.CurrentCol);
				NotifyRowColChange(lastrow, lastcol);
			}
		}


		internal void SetColumnButton(C1DataColumn column, bool button)
		{
			try
			{
				Columns[column].Button = button;
			}
			catch
			{
			}
		}

		// Refresh a current column for light refreshes. Just invalidates
		// the portion of the heading area that is visible.
		internal void InvalidateColumnHeading(int col)
		{
			// Out-of-range columns are ignored, and headings are repainted only when they are
			// shown.
			if (col < 0 || col >= Columns.Count)
				return;
			if (HasColumnHeaders)
			{
				Rectangle rect = GetColumnHeadingRect(col);
				InvalidateRect(rect);
			}
		}

		internal void InvalidateColumnFooter(int col)
		{
			if (HasFooter)
			{
				Rectangle rect = GetColumnFooterRect(col);
				InvalidateRect(rect);
			}
		}

		// Refresh just the updated cell
		internal virtual void InvalidateCurrentCell()
		{
			// An empty grid has no current cell to repaint.
			if (MaxRows == 0 || MaxCols == 0)
				return;

			InvalidateCell(CurrentRow, CurrentCol);
		}

		internal void InvalidateCell(int row, int col)
		{
			if (MaxRows == 0 || MaxCols == 0)
			{
				return;
			}
			Rectangle rect = GetCellRect(row, col);
			InvalidateRect(rect);
		}

		internal virtual void InvalidateColumn(int col)
		{
			if (MaxRows == 0 || MaxCols == 0)
				return;

			// Frozen columns and the scrolled range are handled separately; a column in neither
			// range is not repainted.
			if (col >= 0 && col <= FrozenIndex)
			{
				for (int i = GetTopRow(); i <= GetBottomRow(); i++)
				{
					Rectangle rect = GetCellRect(i, col);
					InvalidateRect(rect);
				}
			}

			if (col >= GetLeftColIndex() && col <= GetRightCol())
			{
				for (int i = GetTopRow(); i <= GetBottomRow(); i++)
				{
					Rectangle rect = GetCellRect(i, col);
					InvalidateRect(rect);
				}
			}
		}
		
		private void InvalidateColumnCells(int col, bool includeDivider)
		{
			if (MaxRows == 0 || MaxCols == 0)
			{
				return;
			}
			// Stops at the first row beyond the data area; includeDivider widens each rectangle by
			// the column divider width.
			for (int i = GetTopRow(); i <= GetBottomRow(); i++) 
			{
				Rectangle rect = GetCellRect(i, col);
				if (rect.Top > DataArea.Bottom || rect.Left > DataArea.Right) 
				{
					break;
				}
				if (includeDivider)
				{
					rect.Width += Columns[col].ColumnDivider.Width;
				}
				InvalidateRect(rect);
			}
		}


		internal void InvalidateRecordSelector(int row)
		{
			if (MaxRows < 1)
			{
				return;
			}
			Rectangle rect = GetRecordSelectorRect(row);
			InvalidateRect(rect);
		}

		// Refresh all the row selector column for light refreshes
		private void InvalidateRecordSelectors()
		{
			if (MaxRows < 1)
			{
				return;
			}

			// Record selectors are repainted only when IsOverlayActive; index -1 is the header
			// selector and -2 is the footer selector.
			if (IsOverlayActive) 
			{
				// Invalidate header
				if(HasColumnHeaders)
				{
					Rectangle rect = GetRecordSelectorRect(-1);
					InvalidateRect(rect);
				}

				// Invalidate displayed record selectors
				for (int i = GetTopRow(); i <= GetBottomRow(); i++) 
				{
					Rectangle rect = GetRecordSelectorRect(i);
					InvalidateRect(rect);
				}

				// Invalidate footer
				if (HasFooter)
				{
					Rectangle rect = GetRecordSelectorRect(-2);
					InvalidateRect(rect);
				}
			}
		}

		internal void InvalidateHeadingColumns()
		{
			for (int i = GetLeftColIndex(); i <= GetRightCol(); i++) 
			{
				InvalidateColumnHeading(i);
			}
		}

		#endregion

		#region "scrolling routines"

		// True if we can scroll col into view
		internal bool IsColumnFullyVisible(int col)
		{
			// Frozen columns always count as visible; when the left and right columns are the
			// same, that column counts as fully visible even if it is clipped.
			if (col <= FrozenIndex)
			{
				return true;
			}
			if (col < GetLeftColIndex() || col > GetRightCol())
			{
				return false;
			}
			if (!Columns[col].Visible)
			{
				return false;
			}
			if (GetLeftColIndex() == GetRightCol())
			{
				return true;
			}
			if (PartialColumn(col))
			{
				return false;
			}

			GetRightCol();

			return true;
		}

		internal virtual int GetRightColOffset(int col)
		{
			if (col < 0)
				return 0;

			C1DisplayColumn dc = Columns[col];
			if (dc == null)
				return 0;

			// Gives how far the column's right edge, divider included, extends past DataArea.Right
			// at the current offset, negative when it ends inside; e.g. Left 20, Right 420, column
			// 350+100+1, offset 50 gives 1.
			return (DataArea.Left + dc.Left + dc.Width + dc.ColumnDivider.Width) - HorizontalOffset - DataArea.Right;
		}

		internal void ScrollToRightColumn(int col)
		{
			// Adding the overhang aligns col's right edge with the data area's right edge; if the
			// result is not positive, everything fits and the offset becomes 0.
			if (HorizontalOffset + GetRightColOffset(col) > 0)
			{
				SetHorizontalOffset(HorizontalOffset + GetRightColOffset(col));
				setHBarValue(HorizontalOffset);
			}
			else
			{
				SetHorizontalOffset(0);
				setHBarValue(0);
			}
		}

		internal void ScrollToColumnEnd(int col)
		{
			// Uses the column's right end minus the data width, without the divider; e.g. Left
			// 600, Width 100, data width 400 gives offset 300.
			int num = DataArea.Width;
			int num2 = Columns[col].Left + Columns[col].Width - num;
			if (num2 > 0)
			{
				SetHorizontalOffset(num2);
				setHBarValue(HorizontalOffset);
			}
			else
			{
				SetHorizontalOffset(0);
				setHBarValue(0);
			}
		}

		// Make the column which is specified visible
		internal void EnsureColumnVisible(int col)
		{
			if (IsColumnFullyVisible(col))
				return;

			// Left-to-right: a column left of the view becomes the left column; a partly shown
			// right column is scrolled in only when the grid has no scrollbars; any other column
			// becomes the left column.
			if (!IsRTL)
			{
				if (col < GetLeftColIndex())
				{
					SetLeftColumn(col);
					return;
				}
				if (col == GetRightCol())
				{
					if (Grid.ScrollBars == ScrollBars.None)
						ScrollToRightColumn(GetRightCol());
				}
				else
				{
					SetLeftColumn(col);
				}
			}
			else
			{
				if (col <= FrozenIndex)
					return;

				int left = GetColLeft(col);
				if (left < DataArea.Left)
				{
					// Shifts right by the amount the column is hidden; e.g. DataArea.Left 20,
					// column left 5, offset 100 gives 115.
					int offset = DataArea.Left - left + HorizontalOffset;
					if (offset < 0)
						offset = 0;
					SetHorizontalOffset(offset);
					setHBarValue(HorizontalOffset);
				}
				else if (left + GetColWidth(col) > DataArea.Right)
				{
					// Shifts back by the column's overhang past DataArea.Right, and never below 0.
					int offset = HorizontalOffset - (left + GetColWidth(col) - DataArea.Right);
					if (offset < 0)
						offset = 0;
					SetHorizontalOffset(offset);
					setHBarValue(HorizontalOffset);
				}
			}
		}

		// scrolls grid if needed to get intended grid position into view.
		internal void MoveCurrentCellTo(int row, int col)
		{
			// col is mapped to a visible column, and a negative result ends the move.
			col = FindVisibleColumn(col);
			if (col < 0)
			{
				return;
			}
			// If the column is already current and fully shown, only the row changes, without
			// raising the event.
			if (CurrentCol == col && !this.PartialColumn(col))
			{
				SetCurrentRow(row, false);
				return;
			}
			EnsureColumnVisible(col);
			// An invalid row, or a current row that is fully shown, leads to a column-only move.
			if (row < 0 || row > Rows.Count - 1 || (CurrentRow == row && !PartialRow(row)))
			{
				MoveToColumn2(col, true);
				return;
			}
			this.ScrollRowIntoView(row, false);
			SetCurrentCell(row, col, true);
		}

		internal bool IsColumnNotCurrent(int col)
		{
			// True when the mapped column differs from the current one or is only partly shown.
			col = FindVisibleColumn(col);
			if (CurrentCol != col)
			{
				return true;
			}
			if (this.PartialColumn(col))
			{
				return true;
			}
			return false;
		}

		internal void MoveToColumn2(int col, bool raiseRowColChange = true) 
		{
			col = FindVisibleColumn(col);
			if (col < 0) 
			{
				return;
			}
			// If the column is already current and fully shown, the only action is opening the
			// floating editor when the grid has focus.
			if (CurrentCol == col && !PartialColumn(col)) 
			{
				if (HasFocusOrEditing() || Grid.ContainsFocus) 
				{
					if (MarqueeMode == MarqueeEnum.FloatingEditor && !IsEditing) 
					{
						MaybeShowEditor();
					}
				}
				return;
			}
			EnsureColumnVisible(col);
			SetCurrentCell(CurrentRow, col, raiseRowColChange);
		}

		#endregion

		#region "Mouse handling (other than events)"

		// returns if the mouse is clicking a editing button or spin control
		internal virtual bool ClickButton(System.Drawing.Point p)
		{
			return ClickButton(p, CurrentRow, CurrentCol);
		}

		/// <summary>
		/// Whole cells in ButtonText columns count as the button; other button columns use a square
		/// at the top right of the content rectangle, sized by the system scrollbar metrics.
		/// </summary>
		internal virtual bool ClickButton(System.Drawing.Point p, int row, int col) 
		{
			if (col < 0) 
			{
				return false;
			}

			C1DisplayColumn dc = Columns[col];
			if (dc == null) 
			{
				return false;
			}

			if (!dc.AllowFocus) 
			{
				return false;
			}

			if (!dc.Button && !dc.ButtonText) 
			{
				return false;
			}

			if (dc.ButtonText)
				return true;

			string val = GetData(row, dc).ToString();
			Style s = GetSellaRex(row, col, val);
			Rectangle r = GetCellRect(row, col);
			r = s.GetContentRect(r);

			// E.g. content right 200 with a 17-pixel scrollbar width gives a hit box from X 183 to
			// 200.
			r.X = r.Right - SystemInformation.VerticalScrollBarWidth;
			r.Width = SystemInformation.VerticalScrollBarWidth;
			r.Height = SystemInformation.HorizontalScrollBarHeight;

			if (r.Contains(p))
			{
				return true;
			}

			return false;
		}

		internal virtual bool HandleButton(System.Drawing.Point p)
		{
			// Raises ButtonClick for the current column, then closes a dropped combo or opens it
			// otherwise.
			if (ClickButton(p))
			{
				Grid.OnButtonClick(new ColEventArgs(CurrentCol, Columns[CurrentCol]));
				if (HasCombo())
				{
					if (IsComboDropped)
					{
						CancelEdit();
					}
					else
					{
						BeginEdit(true);
					}
				}
				return true;
			}
			return false;
		}

		private bool IsCurrentCellAt(Point p)
		{
			int num;
			int num2;
			return ClickedCell(p, out num, out num2) && num == CurrentRow && num2 == CurrentCol;
		}

		internal void DrawVerticalResizeLine(Point p)
		{
			// Draws a reversible horizontal line at p.Y from ClientArea.Left to DataArea.Right;
			// drawing the same line again erases it, which is why DragAnchor is updated on each
			// draw.
			Point point = p;
			point.X = ClientArea.Left;
			DragAnchor = point;
			Point start = p;
			start.X = DataArea.Right;
			point = ToScreenPoint(point);
			start = ToScreenPoint(start);
			ControlPaint.DrawReversibleLine(point, start, Color.Black);
		}

		internal void RestoreCursorClip()
		{
			Cursor.Clip = SavedClip;
		}

		internal virtual void ClipVertResize()
		{
			// Confines the cursor from 3 pixels below the top of the row's selector to 2 pixels
			// past the data area's bottom, so the row cannot be dragged above its own top.
			Rectangle recordSelectorRect = GetRecordSelectorRect(this.ResizeRowIndex);
			recordSelectorRect.Y += 3;
			recordSelectorRect.Height = this.DataArea.Bottom - recordSelectorRect.Top + 2;
			recordSelectorRect = ToScreenRect(recordSelectorRect);
			Cursor.Clip = recordSelectorRect;
		}

		protected virtual void BeginVerticalResizing(System.Drawing.Point p)
		{
			// Resizing does not start when row sizing is disallowed, the edit cannot be exited, or
			// the grid lacks focus.
			if (RowSizing == RowSizingEnum.NotAllowed) 
			{
				return;
			}
			if (!ExitEdit()) 
			{
				return;
			}
			if (!Grid.ContainsFocus) 
			{
				return;
			}
			// The clip is saved before ClipVertResize so that RestoreCursorClip can undo it.
			SavedClip = Cursor.Clip;
			this.DragAnchor = p;
			ResizeMode = InteractionState.RowResize;
			ClipVertResize();

			// draw a first row cursor.
			DrawVerticalResizeLine(this.DragAnchor);
		}


		internal virtual void ContinueVerticalResizing(System.Drawing.Point p) 
		{
			// erase the last cursor
			DrawVerticalResizeLine(this.DragAnchor);

			// draw the new cursor.
			DrawVerticalResizeLine(p);
		}

		internal virtual RowSizingEnum getRowSizing()
		{
			return RowSizing;
		}

		internal virtual void setRowHeight(int height)
		{
			// The divider is subtracted; e.g. 22 with a 1-pixel divider stores 21.
			Grid.RowHeightValue = height - RowDivider.Width;
		}

		internal virtual void EndVerticalResizing() 
		{
			// erase the last cursor
			this.DrawVerticalResizeLine(this.DragAnchor);

			Rectangle initialrs = GetRecordSelectorRect(ResizeRowIndex);
			this.RestoreCursorClip();
			RefreshHost();
			ResetResize();
			// The new height is the anchor Y minus the selector's top; e.g. 140 - 120 gives 20.
			int num = this.DragAnchor.Y - initialrs.Top;

			int prevheight = 0;

			switch (getRowSizing()) 
			{
				case RowSizingEnum.AllRows:
					prevheight = DefaultRowHeight;
					setRowHeight(num);
					break;
				case RowSizingEnum.IndividualRows:
					prevheight = this.Rows[this.ResizeRowIndex].Height;
					this.Rows[this.ResizeRowIndex].RowInfo.Height = num - this.RowDivider.Width;
					break;
			}
			
			// If a handler cancels the resize, the saved height is put back; otherwise the layout
			// is refreshed to show the new size.
			CancelEventArgs e = new CancelEventArgs();
			Grid.OnRowResize(e);
			if (e.Cancel)
			{
				switch(getRowSizing())
				{
					case RowSizingEnum.AllRows:
						Grid.RowHeightValue = prevheight;
						break;
					case RowSizingEnum.IndividualRows:
						this.Rows[this.ResizeRowIndex].RowInfo.Height = prevheight;
						break;
				}
			}
			else
			{
				if (getRowSizing() == RowSizingEnum.AllRows)
				{
					// force the grid to repaint to show new default size.
					Grid.Layout.Refresh();
				}
				else
				{
					UpdateLayout(false);
				}
				InvalidateHost();
			}
		}

		// Create the insert cursor
		internal virtual void CreateInsertionBMP(int height, System.Drawing.Point p)
		{
			// Redraws the hot column's header directly on screen when a column is hot.
			if (headerHotCol != -1)
			{
				using (Graphics g = Grid.CreateGraphics())
				{
					DrawColumnHeader(g, headerHotCol, HeaderArea);
				}
			}
		}

		internal void DrawHorizontalResizeLine(System.Drawing.Point p)
		{
			// Draws a reversible vertical line at p.X from ClientRect.Top to DataArea.Bottom and
			// records it as the anchor.
			System.Drawing.Point point = p;
			point.Y = this.ClientRect.Top;
			this.DragAnchor = point;

			System.Drawing.Point start = p;
			start.Y = this.DataArea.Bottom;

			point = this.ToScreenPoint(point);
			start = this.ToScreenPoint(start);
			ControlPaint.DrawReversibleLine(point, start, Color.Black);
		}

		internal virtual void clipHorzResize()
		{
			Rectangle headingrect = GetColumnHeadingRect(this.ResizeColumn);

			// Left-to-right: the clip runs from the heading's left edge to DataArea.Right; e.g.
			// heading 100 to 180 with DataArea.Right 600 gives width 500. Right-to-left: it runs
			// from X 0 up to the heading's right edge.
			int right = headingrect.Right;
			
			if (IsRTL)
			{
				headingrect.X = 0;
				headingrect = ToScreenRect(headingrect);
				headingrect.Width = right;
			}
			else
			{
				headingrect = ToScreenRect(headingrect);
				headingrect.Width += DataArea.Right - right;
			}

			Cursor.Clip = headingrect;
		}

		internal void CancelResize()
		{
			// Erases whichever resize line is showing, restores the cursor clip and resets; a row
			// resize also refreshes the host.
			RefreshFrameLayout();
			if (this.ResizeMode == InteractionState.ColumnResize)
			{
				this.DrawHorizontalResizeLine(this.DragAnchor);
				this.RestoreCursorClip();
				ResetResize();
			}
			if (this.ResizeMode == InteractionState.RowResize)
			{
				this.DrawVerticalResizeLine(this.DragAnchor);
				this.RestoreCursorClip();
				this.RefreshHost();
				ResetResize();
			}
		}

		protected internal virtual void beginHorizontalResizing(System.Drawing.Point p)
		{
			if (!ExitEdit())
				return;

			if (!Grid.ContainsFocus)
				return;

			// Only marks a column resize as pending and records the anchor; no line or clip is set
			// here.
			ResizeMode = InteractionState.ColumnResizePending;
			this.DragAnchor = p;
			RegisterWithHost();
		}
		
		#endregion
	}
}
