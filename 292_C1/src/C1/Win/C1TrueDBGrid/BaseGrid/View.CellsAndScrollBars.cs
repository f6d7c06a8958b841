/*
 * Paints a view's cells and manages its vertical and horizontal scroll bars and row navigation.
 * DrawCells walks the rows from GetTopRow to GetBottomRow that meet the clip, fetching and caching
 * a per-row style through FetchRowStyle. DrawCell then builds each cell's style, offers it to
 * owner draw, and hands it to RenderCell, which draws borders, an optional in-cell button via
 * RenderInnerCell, and the value. Vertical scrolling funnels through SetVerticalOffset, which
 * scrolls the window, stores the offset in abs, raises a split event when the top row changes, and
 * pushes the same offset to other views with an equal cachedRowCount. UpdateScrollBars decides
 * each bar's visibility from its style and the content size, places both bars, and updates layout
 * when either visibility flips.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid.Util;
using C1.Win.C1TrueDBGrid.Design;
using C1.Win.C1TrueDBGrid.Styles;
using App.Drag;
using App.Grid;
using Grid.Editing;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	// Base View class
	/// <summary>
	/// Viewtype for DBGrid defines a single View within DBGrid.
	/// </summary>
	public partial class View : IDisposable, IGridHost, IViewHost
	{
		/// <summary>
		/// Draws the button part of a cell and shrinks r to the area left for content, which
		/// RenderCell then uses. A button is drawn only when RenderButtonOnRow allows the row, the
		/// column has a button or text button, and either buttonAlways is set or this is the active
		/// cell while Grid.ru.s() returns this view. Text buttons fill the whole cell, while
		/// drop-down buttons take a strip at the right. handled is never set here, so this version
		/// returns false on every path.
		/// </summary>
		internal virtual bool RenderInnerCell(Graphics g, Style style, ref Rectangle r, int col, int row, string val, bool button, bool buttonText, bool buttonAlways, bool buttonCustomStyle, bool activecell, Image buttonPicture, bool cellError, bool alwaysCanEdit = false)
		{
			bool handled = false;
			if (RenderButtonOnRow(row) && (button || buttonText) && (buttonAlways || (activecell && Grid.ru.s() == this)))
			{
				bool flat;
				bool pressed;
				if (buttonText)
				{
					flat = false;
					pressed = false;
					// PressedCell holds the row in X and the column in Y; while a mouse button is
					// down on this cell, the button is drawn flat and pressed.
					if (row == PressedCell.X && col == PressedCell.Y && MouseButtonState != ButtonState.Normal)
					{
						pressed = (flat = true);
					}
					else if (Grid.c2 == FlatModeEnum.Flat)
					{
						flat = true;
					}
					else if (Grid.c2 == FlatModeEnum.Popup)
					{
						// In popup mode the button stays flat and pressed until TrackHit reports
						// the mouse over it.
						pressed = (flat = !cellStateProvider.TrackHit(CellPopupKinds.e, r, col, row));
					}
					// With visual styles, outside the designer, the themed button is drawn and the
					// method returns early, skipping the classic border path below.
					if (ThemeRenderer.IsVisualStylesSupported() && !DesignMode)
					{
						if (!buttonCustomStyle)
						{
							// Unless the column uses a custom button style, the value is drawn
							// with Opaque turned off before the themed button is drawn.
							style.vh.a(C1.Win.C1TrueDBGrid.Styles.AttributeFlags.Opaque, (object)false);
							style.b(g, r, val);
						}
						Rectangle buttonRect = style.a(r);
						ButtonVisualState visualState = ButtonVisualState.a;
						if (pressed && flat)
						{
							visualState = ButtonVisualState.c;
						}
						else
						{
							// Hover is tested against the button rectangle shrunk by one pixel on
							// each side, using the cursor position converted to grid client
							// coordinates.
							Point mousePosition = Control.MousePosition;
							int mouseX = mousePosition.X;
							mousePosition = Control.MousePosition;
							Point screenPoint = new Point(mouseX, mousePosition.Y);
							Point clientPoint = Grid.PointToClient(screenPoint);
							Rectangle hoverRect = buttonRect;
							hoverRect.Inflate(-1, -1);
							if (hoverRect.Contains(clientPoint))
							{
								visualState = ButtonVisualState.b;
							}
						}
						style.Borders.a(g, r);
						buttonRect.Inflate(1, 1);
						Grid.dd.DrawButtonBackground(g, buttonRect, visualState);
						// r loses one pixel on each side, which keeps later drawing inside the
						// button frame.
						r.Inflate(-1, -1);
						return handled;
					}
					if (flat)
					{
						style.Borders.BorderType = BorderTypeEnum.Flat;
					}
					else
					{
						style.Borders.BorderType = BorderTypeEnum.Raised;
					}
					// Control color is forced when the style sets neither a background image nor a
					// back color, when the button always shows, or on the active text-button cell.
					if ((!style.vh.a(C1.Win.C1TrueDBGrid.Styles.AttributeFlags.BackgroundImage) && !style.vh.a(C1.Win.C1TrueDBGrid.Styles.AttributeFlags.BackColor)) || buttonAlways || (buttonText && activecell))
					{
						style.BackColor = SystemColors.Control;
					}
					style.Borders.a(g, r);
					// A pressed flat button moves the content area 2 pixels right and down and
					// shrinks it by 2, so the text looks pushed in; for example, r (10,10,50,20)
					// becomes (12,12,48,18).
					if (flat && pressed)
					{
						r.X += 2;
						r.Width -= 2;
						r.Y += 2;
						r.Height -= 2;
					}
					r = style.a(r);
					return handled;
				}
				// Drop-down button: comboRect sits at the right edge, one vertical scroll bar
				// width wide and at most one horizontal scroll bar height tall, and r loses that
				// width. With a 100x30 cell and 17-pixel bar sizes, r becomes 83 wide and
				// comboRect is 17x17 at x+83.
				Rectangle comboRect = r;
				comboRect.Width = SystemInformation.VerticalScrollBarWidth;
				comboRect.Height = Math.Min(SystemInformation.HorizontalScrollBarHeight, r.Height);
				r.Width -= SystemInformation.VerticalScrollBarWidth;
				comboRect.X = r.Right;
				ButtonState buttonState = ButtonState.Normal;
				// Flat mode wins over every other state; otherwise the pressed cell takes the live
				// MouseButtonState, and popup mode looks flat unless TrackHit reports a hover.
				if (Grid.c2 == FlatModeEnum.Flat)
				{
					buttonState = ButtonState.Flat;
				}
				else if (row == PressedCell.X && col == PressedCell.Y)
				{
					buttonState = MouseButtonState;
				}
				else if (Grid.c2 == FlatModeEnum.Popup)
				{
					buttonState = ((!cellStateProvider.TrackHit(CellPopupKinds.e, comboRect, col, row)) ? ButtonState.Flat : ButtonState.Normal);
				}
				if (ThemeRenderer.IsVisualStylesSupported() && !DesignMode)
				{
					ButtonVisualState comboState = ButtonVisualState.a;
					// Any state other than Normal, Flat included, is drawn as ButtonVisualState.c
					// in the themed path.
					if (buttonState != ButtonState.Normal)
					{
						comboState = ButtonVisualState.c;
					}
					else
					{
						Point mousePosition = Control.MousePosition;
						int mouseX = mousePosition.X;
						mousePosition = Control.MousePosition;
						Point screenPoint = new Point(mouseX, mousePosition.Y);
						Point clientPoint = Grid.PointToClient(screenPoint);
						Rectangle hoverRect = new Rectangle(comboRect.Left + 1, comboRect.Top + 1, comboRect.Width - 2, comboRect.Height - 2);
						if (hoverRect.Contains(clientPoint))
						{
							comboState = ButtonVisualState.b;
						}
					}
					comboRect.Inflate(1, 1);
					Grid.dd.DrawButtonBackground(g, comboRect, comboState);
					r.Inflate(-1, -1);
					// The picture or arrow glyph is drawn 2 pixels inside the button; comboRect is
					// then restored for the fill below.
					comboRect.Inflate(-2, -2);
					if (buttonPicture != null)
					{
						g.DrawImage(buttonPicture, comboRect);
					}
					else
					{
						DrawArrowGlyph(g, comboRect, BaseStyle.ForeColor);
					}
					comboRect.Inflate(2, 2);
				}
				else if (comboRect.Height > 0 && comboRect.Width > 0)
				{
					if (buttonPicture != null)
					{
						comboRect.Inflate(-2, -2);
						g.DrawImage(buttonPicture, comboRect);
						// Classic path with a picture: the image is framed with a raised border
						// when the state is Normal and a flat border otherwise.
						Border3DStyle border3DStyle = (buttonState == ButtonState.Normal) ? Border3DStyle.Raised : Border3DStyle.Flat;
						border3DStyle |= Border3DStyle.Adjust;
						ControlPaint.DrawBorder3D(g, comboRect, border3DStyle);
						comboRect.Inflate(2, 2);
					}
					else
					{
						ControlPaint.DrawComboButton(g, comboRect, buttonState);
					}
				}
				// The strip from the button's bottom to r's bottom is filled with the cell
				// background, so a button shorter than the cell leaves no unpainted gap.
				comboRect.Y = comboRect.Bottom;
				comboRect.Height = r.Bottom - comboRect.Top;
				g.FillRectangle(style.BackBrush, comboRect);
			}
			return handled;
		}

		/// <summary>
		/// Draws a downward triangle centered horizontally, with its top edge one third down the
		/// rectangle and a size of one third of the height. For a 16x15 rect at (0,0), size and top
		/// are 5 and the center is 8, giving the points (3,5), (13,5) and (8,10). It is both filled
		/// and outlined in the same color.
		/// </summary>
		internal static void DrawArrowGlyph(Graphics g, Rectangle rect, Color color)
		{
			int top = rect.Top + rect.Height / 3;
			int size = rect.Height / 3;
			int centerX = rect.Left + rect.Width / 2;
			Point point = new Point(centerX - size, top);
			Point point2 = new Point(centerX + size, top);
			Point point3 = new Point(centerX, top + size);
			Point[] array = new Point[3]
			{
				point,
				point2,
				point3
			};
			using (SolidBrush brush = new SolidBrush(color))
			{
				g.FillPolygon(brush, array);
			}
			using (Pen pen = new Pen(color))
			{
				g.DrawPolygon(pen, array);
			}
		}

		internal virtual bool ActiveCell(int row, int col)
		{
			return CurrentRow == row && CurrentCol == col;
		}

		/// <summary>
		/// A cell's selection combines its row being in Grid.bv with column.y.ah. When Grid.bx is
		/// true both must hold; otherwise either one is enough.
		/// </summary>
		internal virtual bool IsSelected(int row, int col)
		{
			C1DisplayColumn column = Columns[col];
			bool result = false;
			bool rowSelected = false;
			if (Grid.bv.IndexOf(row) != -1)
			{
				rowSelected = true;
			}
			if (Grid.bx)
			{
				if (column.y.ah && rowSelected)
				{
					result = true;
				}
			}
			else if (column.y.ah || rowSelected)
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Keeps the origin of the cell's text rectangle but takes its size from Grid.df.
		/// </summary>
		internal Rectangle GetButtonCellRect(int row, int col)
		{
			Rectangle result = CellTextRect(row, col);
			result.Width = Grid.df.Width;
			result.Height = Grid.df.Height;
			return result;
		}

		/// <summary>
		/// Fills rect with the style's back color, then draws Grid.df at the rect's top, using the
		/// rect's width and Grid.df's height.
		/// </summary>
		internal void PaintCellBackground(Graphics g, Style style, Rectangle rect)
		{
			Brush brush = new SolidBrush(style.BackColor);
			g.FillRectangle(brush, rect);
			rect.Height = Grid.df.Height;
			g.DrawImage(Grid.df, rect);
			brush.Dispose();
		}

		/// <summary>
		/// Draws one cell. When Grid.Renderer exists it gets the first pass through Grid.a, and the
		/// returned flags name which of border, background and content it already drew, so those
		/// steps are skipped here. After the borders are drawn, r is narrowed by style.b and the
		/// border type is cleared, so later style drawing adds no second border.
		/// </summary>
		internal virtual void RenderCell(Graphics g, Style style, Rectangle r, int row, int col, string val, bool cellError)
		{
			bool activecell = ActiveCell(row, col);
			bool selected = IsSelected(row, col);
			DrawCellFlags drawCellFlags = DrawCellFlags.None;
			if (Grid.Renderer != null)
			{
				int splitIndex = Grid.rx.IndexOf(this);
				GridRenderer.CellType cellType = GridRenderer.CellType.Normal;
				if (selected)
				{
					cellType = GridRenderer.CellType.Highlight;
				}
				drawCellFlags = Grid.a(g, r, splitIndex, row, col, val, style, cellType);
			}
			if ((drawCellFlags & DrawCellFlags.Border) == 0)
			{
				style.Borders.a(g, r);
			}
			r = style.b(r);
			style.Borders.BorderType = BorderTypeEnum.None;
			C1DisplayColumn column = Columns[col];
			// RenderInnerCell may shrink r for a button, and the value is then drawn in what
			// remains.
			if (!RenderInnerCell(g, style, ref r, col, row, val, column.Button, column.ButtonText, column.ButtonAlways, column.ButtonCustomStyle, activecell, column.y.ButtonPicture, cellError))
			{
				Rectangle errorRect = r;
				int errorWidth = 0;
				// With a cell error, Grid.df's width is cut from the left of the text area and
				// painted there afterwards by PaintCellBackground, so the text never overlaps it.
				if (cellError)
				{
					errorWidth = Grid.df.Width;
					r.X += errorWidth;
					r.Width -= errorWidth;
				}
				if ((drawCellFlags & DrawCellFlags.Background) != 0)
				{
					// When the renderer already drew the background, Opaque is turned off so the
					// value drawing keeps that background.
					style.vh.a(C1.Win.C1TrueDBGrid.Styles.AttributeFlags.Opaque, (object)false);
				}
				if ((drawCellFlags & DrawCellFlags.Content) == 0)
				{
					style.b(g, r, val);
				}
				if (cellError)
				{
					errorRect.Width = errorWidth;
					PaintCellBackground(g, style, errorRect);
				}
			}
		}

		protected internal virtual bool ShouldDrawLines(int row, int col)
		{
			return true;
		}

		/// <summary>
		/// Skips missing or hidden columns and cells outside the paint clip. In right-to-left mode
		/// the alignment of the style from GetSellaRex is mirrored. An owner-draw column gets the
		/// event first, and if it is handled only the grid lines are added.
		/// </summary>
		internal virtual void DrawCell(PaintEventArgs e, int row, int col)
		{
			C1DisplayColumn column = Columns[col];
			if (column == null || !column.Visible)
			{
				return;
			}
			bool hasError = HasColError(row, column.DataColumn);
			Rectangle cellRect = GetCellRect(row, col);
			if (!e.ClipRectangle.IntersectsWith(cellRect))
			{
				return;
			}
			// GetCellRect is used only for the clip test; drawing uses CellRect for lines and
			// CellTextRect for content.
			cellRect = CellRect(row, col);
			string text = GetData(row, column).ToString();
			Style sellaRex = GetSellaRex(row, col, text);
			if (IsRTL)
			{
				sellaRex.HorizontalAlignment = GetMirroredAlignment(sellaRex.HorizontalAlignment, column.y.DataType, true);
			}
			Rectangle textRect = CellTextRect(row, col);
			if (column.OwnerDraw)
			{
				int splitIndex = Grid.rx.IndexOf(this);
				OwnerDrawCellEventArgs ownerDrawCellEventArgs = new OwnerDrawCellEventArgs(e.Graphics, cellRect, splitIndex, row, col, text, sellaRex, column);
				Grid.a(ownerDrawCellEventArgs);
				if (ownerDrawCellEventArgs.Handled)
				{
					DrawCellLines(e, cellRect, column);
					return;
				}
			}
			RenderCell(e.Graphics, sellaRex, textRect, row, col, text, hasError);
			if (ShouldDrawLines(row, col))
			{
				DrawCellLines(e, cellRect, column);
			}
			// Outside editing, the marquee is flagged visible for the current row: for every
			// column in dotted-row-border mode, or only for the current column otherwise.
			if (!IsEditing && !MarqueeRemoving && row == CurrentRow && (MarqueeMode == MarqueeEnum.DottedRowBorder || col == CurrentCol))
			{
				MarqueeVisible = true;
			}
		}

		/// <summary>
		/// A row needs painting unless it lies wholly below or wholly above the clip, and a row
		/// touching an edge still counts. With the clip top at 100, a row at 60 with height 40 ends
		/// at 100 and is painted.
		/// </summary>
		internal virtual bool NeedsPainted(int row, Rectangle cliprect)
		{
			int rowTop = GetRowTop(row);
			int rowHeight = GetRowHeight(row);
			if (rowTop > cliprect.Bottom)
			{
				return false;
			}
			if (rowTop + rowHeight < cliprect.Top)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Paints one blank filler cell below the last data row. The rect starts from
		/// GetEmptyCellRect for bottomRow; with no rows it sits one row above the data area, and
		/// when the bottom row is visible it moves just below it. offset then steps it down by
		/// whole rows.
		/// </summary>
		internal void DrawEmptyCell(PaintEventArgs e, int row, int col, int rowCount, int bottomRow, int offset)
		{
			C1DisplayColumn column = Columns[col];
			if (column == null || !column.Visible)
			{
				return;
			}
			Style style = BaseStyle.f();
			Rectangle emptyCellRect = GetEmptyCellRect(bottomRow, col);
			if (rowCount == 0)
			{
				emptyCellRect.Y = DataArea.Top - RowHeight;
				emptyCellRect.Height = RowHeight;
			}
			if (bottomRow > -1 && Rows[bottomRow].Visible)
			{
				emptyCellRect.Y = emptyCellRect.Bottom;
			}
			emptyCellRect.Y += offset;
			emptyCellRect.Height = RowHeight;
			// Parity uses the filler's own row index, so filler rows continue the even and odd
			// pattern of the data rows.
			if (AlternatingRows)
			{
				if (row % 2 == 0)
				{
					style.a(EvenRowStyle, false);
				}
				else
				{
					style.a(OddRowStyle, false);
				}
			}
			style.a(Columns[col].Style, true);
			style.a(e.Graphics, emptyCellRect, "");
			DrawCellLines(e, emptyCellRect, Columns[col]);
		}

		/// <summary>
		/// Fills the data area below the last row. With no visible row, rowCount becomes 0 and
		/// bottomRow becomes -1. If a row-high strip below the bottom row still ends above the data
		/// area bottom, filler rows are drawn down to it: scrolling columns under the DataArea
		/// clip, then columns 0..FrozenIndex under the FrozenArea clip. Otherwise a single filler
		/// row is drawn across the scrolling columns only.
		/// </summary>
		internal virtual void DrawEmptyCells(PaintEventArgs e)
		{
			int rowCount = MaxRows;
			int bottomRow = GetBottomRow();
			if (FindVisibleRow(0) == -1)
			{
				rowCount = 0;
				bottomRow = -1;
			}
			Rectangle emptyCellRect = GetEmptyCellRect(bottomRow, GetLeftColIndex());
			if (rowCount == 0 || emptyCellRect.Height <= 0)
			{
				emptyCellRect.Y = DataArea.Top;
			}
			else if (Rows[bottomRow].Visible)
			{
				emptyCellRect.Y += RowHeight;
			}
			emptyCellRect.Height = RowHeight;
			int offset = 0;
			if (emptyCellRect.Bottom < DataArea.Bottom)
			{
				int row = bottomRow + 1;
				while (emptyCellRect.Top < DataArea.Bottom)
				{
					e.Graphics.SetClip(DataArea);
					for (int i = GetLeftColIndex(); i <= GetRightCol(); i++)
					{
						DrawEmptyCell(e, row, i, rowCount, bottomRow, offset);
					}
					e.Graphics.SetClip(FrozenArea);
					for (int j = 0; j <= FrozenIndex; j++)
					{
						DrawEmptyCell(e, row, j, rowCount, bottomRow, offset);
					}
					// offset and the local rect advance together by RowHeight. The rect only ends
					// the loop, while DrawEmptyCell recomputes each position from offset.
					offset += RowHeight;
					emptyCellRect.Offset(0, RowHeight);
					row++;
				}
			}
			else
			{
				for (int k = GetLeftColIndex(); k <= GetRightCol(); k++)
				{
					DrawEmptyCell(e, bottomRow + 1, k, rowCount, bottomRow, offset);
				}
			}
		}

		/// <summary>
		/// Empties every column's aq and the row caches, so all styles are fetched again on the
		/// next paint.
		/// </summary>
		internal void ClearAllStyleCaches()
		{
			int count = Columns.Count;
			for (int i = 0; i < count; i++)
			{
				Columns[i].aq.Clear();
			}
			ClearRowCaches();
		}

		/// <summary>
		/// Only columns with FetchStyle keep per-row entries in aq, so other columns and
		/// out-of-range indexes are ignored.
		/// </summary>
		internal void ClearSellaRexCache(int row, int col)
		{
			if (col > -1 && col < Columns.Count && Columns[col].FetchStyle)
			{
				Columns[col].aq.Remove((object)row);
			}
		}

		internal void ClearRowStyleCaches(int row)
		{
			for (int i = 0; i < Columns.Count; i++)
			{
				if (Columns[i].FetchStyle)
				{
					Columns[i].aq.Remove((object)row);
				}
			}
		}

		/// <summary>
		/// Drops the cached row style and the row's per-cell entries, so both are rebuilt on the
		/// next paint.
		/// </summary>
		internal void ForgetRowStyle(int row)
		{
			if (RowCache.ContainsKey(row))
			{
				RowCache.Remove(row);
			}
			ClearRowStyleCaches(row);
		}

		/// <summary>
		/// Sets AddRowStyle for the row. A cached style is used when present; otherwise f() of the
		/// even, odd or base style is passed through a FetchRowStyle event to Grid.a and then
		/// cached. The fetchingRowStyle flag makes a nested call from an event handler return at
		/// once, and the finally block clears it even when a handler throws.
		/// </summary>
		internal void FetchRowStyle(int row)
		{
			if (fetchingRowStyle)
			{
				return;
			}
			fetchingRowStyle = true;
			try
			{
				if (RowStylesEnabled)
				{
					if (RowCache.ContainsKey(row))
					{
						AddRowStyle = (Style)RowCache[row];
						return;
					}
					if (AlternatingRows)
					{
						// Even indexes take EvenRowStyle, so row 0 counts as even.
						if (row % 2 == 0)
						{
							AddRowStyle = EvenRowStyle.f();
						}
						else
						{
							AddRowStyle = OddRowStyle.f();
						}
					}
					else
					{
						AddRowStyle = BaseStyle.f();
					}
					FetchRowStyleEventArgs e = new FetchRowStyleEventArgs(Grid.rx.IndexOf(this), row, AddRowStyle);
					Grid.a(e);
					RowCache.Add(row, AddRowStyle);
				}
			}
			finally
			{
				fetchingRowStyle = false;
			}
		}

		/// <summary>
		/// Paints each row between the top and bottom row that meets the clip. When row styles are
		/// on, the row style is fetched first, and internally hidden rows are skipped only after
		/// that fetch. Non-Fixed scrolling columns are drawn under the DataArea clip, then columns
		/// 0..FrozenIndex under the FrozenArea clip. Filler rows follow when Grid.c1 is set.
		/// </summary>
		internal virtual void DrawCells(PaintEventArgs e)
		{
			int leftCol = GetLeftColIndex();
			if (leftCol < 0)
			{
				return;
			}
			int topRow = GetTopRow();
			if (topRow >= 0 && Rows.Count > 0)
			{
				int bottomRow = GetBottomRow();
				for (int i = topRow; i <= bottomRow; i++)
				{
					if (NeedsPainted(i, e.ClipRectangle))
					{
						if (RowStylesEnabled)
						{
							FetchRowStyle(i);
						}
						if (i >= 0 && i < Rows.Count && !Rows[i].internalVisible)
						{
							continue;
						}
						if (leftCol >= 0)
						{
							e.Graphics.SetClip(DataArea);
							int firstCol = GetLeftColIndex();
							int rightCol = GetRightCol();
							for (int j = firstCol; j <= rightCol; j++)
							{
								if (!Columns[j].Fixed)
								{
									DrawCell(e, i, j);
								}
							}
							if (FrozenIndex > -1)
							{
								e.Graphics.SetClip(FrozenArea);
								for (int k = 0; k <= FrozenIndex; k++)
								{
									DrawCell(e, i, k);
								}
							}
						}
					}
				}
			}
			if (Grid.c1)
			{
				DrawEmptyCells(e);
			}
		}

		internal virtual bool needsVertSB()
		{
			// Content taller than the data area needs the vertical bar.
			return ContentHeight > DataArea.Height;
		}

		internal virtual bool needsHorzSB()
		{
			// A dropdown compares against the data area plus the vertical bar width, so it shows
			// the horizontal bar only when content overflows even that space.
			if (Grid is C1TrueDBDropdown)
			{
				return TrailingEdge > DataArea.Width + VerticalScrollBar.Width;
			}
			return TrailingEdge > DataArea.Width;
		}

		/// <summary>
		/// Clamps only the upper end to Maximum; lower values pass through unchanged.
		/// </summary>
		internal virtual int validHBarValue(int newval)
		{
			if (newval > HorizontalScrollBar.Maximum)
			{
				newval = HorizontalScrollBar.Maximum;
			}
			return newval;
		}

		internal virtual void setHBarValue(int val)
		{
			// The value is written only while the bar is visible and is dropped otherwise.
			if (HorizontalScrollBar.Visibility)
			{
				HorizontalScrollBar.Value = validHBarValue(val);
			}
		}

		internal virtual int validVBarValue(int newval)
		{
			if (newval > VerticalScrollBar.Maximum)
			{
				newval = VerticalScrollBar.Maximum;
			}
			return newval;
		}

		internal virtual void setVBarValue(int val)
		{
			if (VerticalScrollBar.Visible)
			{
				VerticalScrollBar.Value = validVBarValue(val);
			}
		}

		/// <summary>
		/// The range runs from 0 to ContentHeight-1 in pixels, with a small step of 1. LargeChange
		/// is set to the data area height of the view that Grid.ru.g returns, and only when both
		/// that view and this one have a positive height.
		/// </summary>
		internal virtual void SetVBarPages()
		{
			VerticalScrollBar.Minimum = 0;
			VerticalScrollBar.Maximum = ContentHeight - 1;
			if (DataArea.Height > 0)
			{
				View view = Grid.ru.g(this);
				if (view.DataArea.Height > 0)
				{
					if (view != null && view.DataArea.Height > 0)
					{
						VerticalScrollBar.LargeChange = view.DataArea.Height;
					}
					else
					{
						VerticalScrollBar.LargeChange = DataArea.Height;
					}
				}
			}
			VerticalScrollBar.SmallChange = 1;
		}

		/// <summary>
		/// A negative data area width disables the bar and leaves its range as is. Otherwise the
		/// range ends at TrailingEdge plus GetLeftStartPos minus 1, and the page equals the data
		/// area width, at least 1 so a zero width still gives a valid page.
		/// </summary>
		internal virtual void SetHBarPages()
		{
			if (DataArea.Width < 0)
			{
				HorizontalScrollBar.Control.Enabled = false;
				return;
			}
			HorizontalScrollBar.Control.Enabled = true;
			HorizontalScrollBar.Minimum = 0;
			HorizontalScrollBar.Maximum = TrailingEdge + GetLeftStartPos() - 1;
			HorizontalScrollBar.LargeChange = Math.Max(1, DataArea.Width);
			HorizontalScrollBar.SmallChange = 1;
		}

		/// <summary>
		/// Places the vertical bar at the header area's right edge, or at its left edge after
		/// widening the area by StatusWidth in right-to-left mode. It sits below the vertical split
		/// sizer when vertical splits are allowed and stretches to the client bottom;
		/// UpdateScrollBars later shortens it for a visible horizontal bar.
		/// </summary>
		internal virtual void PositionVertSB()
		{
			Rectangle area = HeaderArea;
			int sizerHeight = 0;
			if (IsRTL)
			{
				area.Width += StatusWidth;
			}
			if (AllowVerticalSplit)
			{
				sizerHeight = RectVertSplitSizer.Height;
			}
			if (IsRTL)
			{
				int barWidth = VerticalScrollBar.Visibility ? VerticalScrollBar.Width : 0;
				((SBar)VerticalScrollBar).Location = new Point(area.Left - barWidth, area.Top + sizerHeight);
			}
			else
			{
				((SBar)VerticalScrollBar).Location = new Point(area.Right - VerticalScrollBar.Width, area.Top + sizerHeight);
			}
			VerticalScrollBar.Height = ClientRect.Bottom - area.Top - sizerHeight;
		}

		/// <summary>
		/// Empty hook, called by UpdateScrollBars after a bar's visibility flips and layout has
		/// been updated.
		/// </summary>
		protected internal virtual void OnScrollBarVisible(object sb, bool visible)
		{
		}

		/// <summary>
		/// The vertical bar is handled first, so its width is known when the horizontal bar is
		/// sized. Each bar's Visibility follows its style: None hides it, Always shows it, and
		/// Automatic shows it only when Grid.ru agrees for this view and the content overflows.
		/// Only a change pushes Visibility to Visible, and it triggers invalidation and, after both
		/// bars are placed, UpdateLayout and OnScrollBarVisible.
		/// </summary>
		internal void UpdateScrollBars()
		{
			if (Grid == null || Grid.ru == null)
			{
				return;
			}
			bool wasVisible = VerticalScrollBar.Visibility;
			bool layoutChanged = false;
			switch (VerticalScrollBar.Style)
			{
			case ScrollBarStyleEnum.None:
				if (VerticalScrollBar.Visibility)
				{
					((SBar)VerticalScrollBar).Visibility = false;
				}
				break;
			case ScrollBarStyleEnum.Automatic:
				if (Grid != null && Grid.ru.mw(this))
				{
					((SBar)VerticalScrollBar).Visibility = needsVertSB();
				}
				else
				{
					((SBar)VerticalScrollBar).Visibility = false;
				}
				break;
			case ScrollBarStyleEnum.Always:
				((SBar)VerticalScrollBar).Visibility = true;
				break;
			}
			bool vertChanged = false;
			bool horzChanged = false;
			if (VerticalScrollBar.Visibility != wasVisible)
			{
				vertChanged = true;
				VerticalScrollBar.Visible = VerticalScrollBar.Visibility;
				layoutChanged = true;
				InvalidateHost();
			}
			PositionVertSB();
			if (VerticalScrollBar.Visibility)
			{
				SetVBarPages();
				// The horizontal bar's visibility read here is the value it had before this call,
				// since it is updated only further down.
				if (HorizontalScrollBar.Visibility)
				{
					VerticalScrollBar.Height -= HorizontalScrollBar.Height;
				}
			}
			wasVisible = HorizontalScrollBar.Visibility;
			switch (HorizontalScrollBar.Style)
			{
			case ScrollBarStyleEnum.None:
				if (HorizontalScrollBar.Visibility)
				{
					((SBar)HorizontalScrollBar).Visibility = false;
				}
				break;
			case ScrollBarStyleEnum.Automatic:
				if (Grid != null && Grid.ru.d(this))
				{
					((SBar)HorizontalScrollBar).Visibility = needsHorzSB();
				}
				else
				{
					((SBar)HorizontalScrollBar).Visibility = false;
				}
				break;
			case ScrollBarStyleEnum.Always:
				((SBar)HorizontalScrollBar).Visibility = true;
				break;
			}
			if (HorizontalScrollBar.Visibility != wasVisible)
			{
				horzChanged = true;
				HorizontalScrollBar.Visible = HorizontalScrollBar.Visibility;
				layoutChanged = true;
				InvalidateRect(RectHorzSplitSizer);
			}
			// The horizontal bar starts right of the split sizer only when horizontal splits are
			// allowed.
			int sizerWidth = RectHorzSplitSizer.Width;
			if (!AllowHorizontalSplit)
			{
				sizerWidth = 0;
			}
			((SBar)HorizontalScrollBar).Location = new Point(ClientArea.Left + sizerWidth, ClientArea.Bottom - HorizontalScrollBar.Height);
			if (HorizontalScrollBar.Visibility)
			{
				HorizontalScrollBar.Width = ClientArea.Width - sizerWidth;
				SetHBarPages();
				Point location = new Point(ClientArea.Left + sizerWidth, ClientArea.Bottom - HorizontalScrollBar.Height);
				// With both bars showing, the horizontal bar loses the vertical bar's width; in
				// right-to-left layout it also shifts right by that width.
				if (VerticalScrollBar.Visibility)
				{
					HorizontalScrollBar.Width -= VerticalScrollBar.Width;
					if (RightToLeft == RightToLeft.Yes)
					{
						location.X += VerticalScrollBar.Width;
					}
				}
				((SBar)HorizontalScrollBar).Location = location;
			}
			if (layoutChanged)
			{
				UpdateLayout(true);
				if (vertChanged)
				{
					OnScrollBarVisible(VerticalScrollBar, VerticalScrollBar.Visibility);
				}
				if (horzChanged)
				{
					OnScrollBarVisible(HorizontalScrollBar, HorizontalScrollBar.Visibility);
				}
			}
		}

		internal virtual void AdjustBottomRow()
		{
			AdjustBottomRow(GetBottomRow());
		}

		/// <summary>
		/// Scrolls so the row's bottom lines up with the data area bottom. overshoot is how far the
		/// row's bottom lies past that edge at the current offset abs. With the data area at
		/// 20..220, a row top of 400, a height of 20 and abs of 150, overshoot is 20+400+20-150-220
		/// = 70, so the offset becomes 220. If the result would be negative the next row is tried,
		/// and past the last row the offset resets to 0.
		/// </summary>
		internal virtual void AdjustBottomRow(int row)
		{
			if (row < 0 || row > Rows.Count - 1)
			{
				return;
			}
			ViewRow viewRow = Rows[row];
			int overshoot = DataArea.Top + viewRow.Top + GetRowHeight(row) - abs - DataArea.Bottom;
			if (abs + overshoot < 0)
			{
				if (row + 1 > MaxRows - 1)
				{
					SetVerticalOffset(0);
					setVBarValue(abs);
				}
				else
				{
					AdjustBottomRow(row + 1);
				}
			}
			else
			{
				SetVerticalOffset(abs + overshoot);
				setVBarValue(abs);
			}
		}

		/// <summary>
		/// A row between the top and bottom rows counts as fully visible unless it is internally
		/// hidden or partly cut off. When only one row shows, that row counts as visible even if
		/// partial.
		/// </summary>
		private bool IsRowFullyVisible(int row)
		{
			if (row < GetTopRow() || row > GetBottomRow())
			{
				return false;
			}
			if (!Rows[row].internalVisible)
			{
				return false;
			}
			if (GetTopRow() == GetBottomRow())
			{
				return true;
			}
			if (PartialRow(row))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Does nothing for a fully visible row. With keepOffset the target moves up by the current
		/// row's distance from the top, so the current row keeps its screen position: current 12,
		/// top 10 and target 30 give target 28. A target equal to the bottom row is bottom-aligned;
		/// any other target becomes the top row.
		/// </summary>
		internal void ScrollRowIntoView(int row, bool keepOffset = false)
		{
			if (!IsRowFullyVisible(row))
			{
				int offset = 0;
				int topRow = GetTopRow();
				int bottomRow = GetBottomRow();
				if (keepOffset)
				{
					offset = Math.Max(CurrentRow - topRow, 0);
					row = Math.Max(row - offset, 0);
				}
				if (row < topRow)
				{
					SetTopRow(row);
				}
				else if (row == bottomRow)
				{
					AdjustBottomRow();
				}
				else
				{
					SetTopRow(row);
				}
			}
		}

		internal virtual void SetCurrentRowIndex(int row, bool keepOffest = false)
		{
			SetCurrentRow(row, keepOffest);
		}

		/// <summary>
		/// Rejects out-of-range rows and a current row that is already fully shown, while a partly
		/// shown current row stays navigable so it can be scrolled in.
		/// </summary>
		internal bool IsRowNavigable(int row)
		{
			if (row < 0 || row > Rows.Count - 1)
			{
				return false;
			}
			if (CurrentRow == row && !PartialRow(row))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Applies only to a hierarchical C1TrueDBGrid whose view is a HierarchicalGridSplit. Each
		/// column of the row for which FindGroupBounds reports a positive span is invalidated.
		/// </summary>
		private void UpdateHierarchyRow(int row)
		{
			if (Grid is C1TrueDBGrid && ((C1TrueDBGrid)Grid).DataView == DataViewEnum.Hierarchical)
			{
				HierarchicalGridSplit split = this as HierarchicalGridSplit;
				if (split != null)
				{
					int start = 0;
					int span = 0;
					for (int i = 0; i < Columns.Count; i++)
					{
						split.FindGroupBounds(row, i, out start, out span);
						if (span > 0)
						{
							InvalidateCell(row, i);
						}
					}
				}
			}
		}

		/// <summary>
		/// The row is scrolled into view and its group cells are invalidated before SetCurrentCell
		/// moves to it, keeping CurrentCol.
		/// </summary>
		internal virtual void SetCurrentRow(int row, bool keepOffest = false)
		{
			if (!IsRowNavigable(row))
			{
				return;
			}
			ScrollRowIntoView(row, keepOffest);
			UpdateHierarchyRow(row);
			SetCurrentCell(row, CurrentCol, true);
		}

		/// <summary>
		/// Sums the heights from row to the last row and returns false as soon as they exceed the
		/// data area height. With 20-pixel rows, a 100-pixel area and six rows left, the sum
		/// reaches 120 and the result is false. A true result makes SetTopRow bottom-align the last
		/// row instead.
		/// </summary>
		internal virtual bool CheckTop(int row)
		{
			int height = GetRowHeight(row);
			row++;
			int maxRows = MaxRows;
			for (int i = row; i < maxRows; i++)
			{
				height += GetRowHeight(i);
				if (height > DataArea.Height)
				{
					return false;
				}
			}
			return true;
		}

		internal virtual int getRowOffset(int row)
		{
			return Rows[row].Top;
		}

		/// <summary>
		/// Steps by delta, skipping internally hidden rows, and clamps to 0 or MaxRows-1; the first
		/// and last rows are accepted even when hidden.
		/// </summary>
		internal virtual int NextRow(int row, int delta)
		{
			while (true)
			{
				row += delta;
				if (row < 0)
				{
					return 0;
				}
				if (row > MaxRows - 1)
				{
					return MaxRows - 1;
				}
				if (Rows[row].internalVisible || (row == 0 || row == MaxRows - 1))
				{
					break;
				}
			}
			return row;
		}

		/// <summary>
		/// Sets the offset to the row's top with no fit check, unlike SetTopRow.
		/// </summary>
		internal virtual void ForceTopRow(int row)
		{
			SetVerticalOffset(getRowOffset(row));
			setVBarValue(abs);
		}

		internal virtual void SetTopRow(int row)
		{
			// When all rows from here fit, the last row is bottom-aligned instead, so the view
			// never scrolls past the end of the content.
			if (CheckTop(row))
			{
				AdjustBottomRow(MaxRows - 1);
				return;
			}
			SetVerticalOffset(getRowOffset(row));
			setVBarValue(abs);
		}

		internal int GetVerticalOffset()
		{
			return abs;
		}

		internal int GetHorizontalOffset()
		{
			return HorizontalOffset;
		}

		/// <summary>
		/// Views with the same cachedRowCount share vertical scrolling. Each one's
		/// SetVerticalOffset returns early once its offset already matches, which ends the mutual
		/// calls between views.
		/// </summary>
		internal virtual void SyncVertScrollGroup()
		{
			int offset = GetVerticalOffset();
			foreach (View item in Grid.rx)
			{
				if (item != this && cachedRowCount == item.cachedRowCount)
				{
					item.SetVerticalOffset(offset);
					item.setVBarValue(item.abs);
				}
			}
		}

		internal void SetVerticalOffset(int offset)
		{
			if (abs == offset)
			{
				return;
			}
			// The window is scrolled from the old abs before the new value is stored. The top and
			// bottom rows are reset before being compared with the old top row, which decides
			// whether the split event is raised through Grid.a.
			int topRow = GetTopRow();
			scrollWindowV(abs, offset);
			abs = offset;
			ResetTopBottomRow();
			if (topRow != GetTopRow())
			{
				Grid.a(new SplitEventArgs(Grid.rx.IndexOf(this)));
			}
			SyncVertScrollGroup();
			RepositionEditor();
		}

		/// <summary>
		/// Measures the tip against the screen working area, widens it by 2 and rounds up. It is
		/// placed 3 pixels right of the vertical bar at the cursor's height, or 4 pixels left of
		/// the bar when it would pass the working area's right edge. Right-to-left mode shifts it
		/// further left by the bar width plus 6.
		/// </summary>
		internal void ShowScrollTip(string tip, Style style)
		{
			Rectangle workingArea = SystemInformation.WorkingArea;
			Point mousePosition = Control.MousePosition;
			mousePosition = ToClientPoint(mousePosition);
			Graphics graphics = Grid.CreateGraphics();
			SizeF sizeF = style.a(graphics, tip, workingArea.Size);
			graphics.Dispose();
			sizeF.Width += 2f;
			Size size = Size.Ceiling(sizeF);
			mousePosition.X = VerticalScrollBar.Location.X + VerticalScrollBar.Width + 3;
			mousePosition = ToScreenPoint(mousePosition);
			ScrollTipPopup popup = Grid.co;
			if (mousePosition.X + size.Width > workingArea.Right)
			{
				mousePosition = ToClientPoint(mousePosition);
				mousePosition.X = VerticalScrollBar.Location.X - 4 - size.Width;
				mousePosition = ToScreenPoint(mousePosition);
			}
			if (IsRTL)
			{
				mousePosition.X -= VerticalScrollBar.Width + 6;
			}
			popup.lq(tip, mousePosition, style.d(), workingArea.Size);
			if (!popup.Visible)
			{
				popup.Show();
			}
			else
			{
				popup.Refresh();
			}
		}

		/// <summary>
		/// Any change first goes through a cancelable event raised via Grid.e, and cancelling
		/// resets NewValue so the bar stays put. Line steps move by WheelScrollLines rows on the
		/// view that Grid.ru.g returns and write its resulting offset back, while page, first, last
		/// and thumb-release events set the offset directly.
		/// </summary>
		internal virtual void ScrollVertical(ScrollEventArgs e)
		{
			// When IsComboDropped is true, cl() is called before any scrolling.
			if (IsComboDropped)
			{
				cl();
			}
			int oldValue = VerticalScrollBar.Value;
			if (oldValue != e.NewValue)
			{
				CancelScrollEventArgs cancelArgs = new CancelScrollEventArgs(oldValue, e.NewValue);
				Grid.e((CancelEventArgs)cancelArgs);
				if (cancelArgs.Cancel)
				{
					e.NewValue = oldValue;
					return;
				}
			}
			switch (e.Type)
			{
			case ScrollEventType.First:
			{
				SetVerticalOffset(0);
				PendingTopRow = 0;
				break;
			}
			case ScrollEventType.Last:
			{
				SetVerticalOffset(e.NewValue);
				break;
			}
			case ScrollEventType.LargeIncrement:
			{
				SetVerticalOffset(e.NewValue);
				break;
			}
			case ScrollEventType.LargeDecrement:
			{
				SetVerticalOffset(e.NewValue);
				break;
			}
			case ScrollEventType.SmallIncrement:
			{
				View view = Grid.ru.g(this);
				// When the bottom row is already the last row, a step down only bottom-aligns it.
				if (view.GetBottomRow() == MaxRows - 1)
				{
					view.AdjustBottomRow();
				}
				else
				{
					view.SetTopRow(NextRow(view.GetTopRow(), WheelScrollLines));
				}
				e.NewValue = validVBarValue(view.abs);
				break;
			}
			case ScrollEventType.SmallDecrement:
			{
				View view2 = Grid.ru.g(this);
				int topRow = view2.GetTopRow();
				// The top row steps up unless PartialTopRow reports it partial, in which case
				// SetTopRow only re-anchors it; a partial top row that is also the bottom row
				// still steps.
				if (topRow > 0 && (!view2.PartialTopRow(topRow) || topRow == view2.GetBottomRow()))
				{
					topRow = view2.NextRow(topRow, -WheelScrollLines);
				}
				view2.SetTopRow(topRow);
				e.NewValue = validVBarValue(view2.abs);
				// Rows within WheelScrollLines of the new top get their hierarchy group cells
				// invalidated.
				for (int i = -WheelScrollLines; i <= WheelScrollLines; i++)
				{
					if (topRow + i >= 0 && topRow + i < MaxRows)
					{
						UpdateHierarchyRow(topRow + i);
					}
				}
				break;
			}
			case ScrollEventType.ThumbTrack:
			{
				// With ScrollTrack the view follows the thumb live, and the tip row is the real
				// top row after Grid.Update; otherwise FindTopRow maps the thumb value to a row.
				if (ScrollTrack)
				{
					SetVerticalOffset(e.NewValue);
				}
				if (Grid.cn)
				{
					int tipRow = 0;
					if (ScrollTrack)
					{
						Grid.Update();
						tipRow = GetTopRow();
					}
					else
					{
						tipRow = FindTopRow(0, MaxRows - 1, e.NewValue);
					}
					int splitIndex = Grid.rx.IndexOf(this);
					Style style = BaseStyle.f();
					style.BackColor = SystemColors.Info;
					int topCol = GetLeftColIndex();
					ScrollBarEnum scrollbar = ScrollBarEnum.Vertical;
					// The tip event is raised for the left column with an Info back color, and the
					// popup is shown only when the returned ScrollTip is non-empty.
					FetchScrollTipsEventArgs fetchScrollTipsEventArgs = new FetchScrollTipsEventArgs(splitIndex, topCol, tipRow, scrollbar, style, Columns[topCol]);
					Grid.a(fetchScrollTipsEventArgs);
					int length = fetchScrollTipsEventArgs.ScrollTip.Length;
					if (length > 0)
					{
						ShowScrollTip(fetchScrollTipsEventArgs.ScrollTip, style);
					}
				}
				break;
			}
			case ScrollEventType.ThumbPosition:
			{
				SetVerticalOffset(e.NewValue);
				break;
			}
			case ScrollEventType.EndScroll:
			{
				if (Grid.cn)
				{
					// Ending the scroll hides the tip popup in Grid.co.
					Grid.co.Visible = false;
				}
				break;
			}
			default:
				return;
			}
		}

		/// <summary>
		/// Returns the first visible column at or after index, or -1 when there is none or index is
		/// negative.
		/// </summary>
		internal int FindVisibleColumn(int index)
		{
			if (index >= 0)
			{
				while (index < MaxCols)
				{
					if (Columns[index].Visible)
					{
						return index;
					}
					index++;
				}
			}
			return -1;
		}

		internal virtual int nextFocusColumn(int index)
		{
			// Also requires AllowFocus, and returns -1 when no column from index onward qualifies.
			for (; index < MaxCols; index++)
			{
				if (Columns[index].Visible && Columns[index].AllowFocus)
				{
					return index;
				}
			}
			return -1;
		}

		/// <summary>
		/// Tests Visible, not the internalVisible flag that drawing uses.
		/// </summary>
		internal int FindVisibleRow(int index)
		{
			if (index >= 0)
			{
				int count = Rows.Count;
				while (index < count)
				{
					if (Rows[index].Visible)
					{
						return index;
					}
					index++;
				}
			}
			return -1;
		}

		/// <summary>
		/// Searches backward from index, which must be below Rows.Count.
		/// </summary>
		internal int FindPrevVisibleRow(int index)
		{
			while (index >= 0)
			{
				if (Rows[index].Visible)
				{
					return index;
				}
				index--;
			}
			return -1;
		}

		/// <summary>
		/// Searches backward from index for a visible column, or returns -1.
		/// </summary>
		internal int FindPrevVisibleColumn(int index)
		{
			while (index >= 0)
			{
				if (Columns[index].Visible)
				{
					return index;
				}
				index--;
			}
			return -1;
		}

		internal virtual int PrevFocusColumn(int index)
		{
			// Searches backward for a column that is both visible and focusable.
			for (; index >= 0; index--)
			{
				if (Columns[index].Visible && Columns[index].AllowFocus)
				{
					return index;
				}
			}
			return -1;
		}
	}
}
