using C1.Framework;
using C1.Win.C1TrueDBGrid.Localization;
using C1.Win.C1TrueDBGrid.Util;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public partial class View : IDisposable, IDropDownConsumer, IGridBase
	{
		#region Headers
		internal void DrawColumnHeader(Graphics g, int col, Rectangle clip)
		{
			C1DisplayColumn dc = m_columns[col];
			if (dc == null || !dc.Visible) return;

			Rectangle r = GetColumnHeadingRect(col);
			if (!clip.IntersectsWith(r))
				return;

			bool down = false;
			bool hotheader = false;

			// current mouse position
			Point p = new Point(Control.MousePosition.X, Control.MousePosition.Y);

			// window (client) coordinates of pointer position
			Point pc = m_owner.PointToClient(p);

			// determine if we are in the hot state
			if (_mouseOverGrid && r.Contains(pc) &&
				clip.Contains(pc) && m_resizeType != ResizeType.ColMoving)
			{
				hotheader = true;

				if (Control.MouseButtons == MouseButtons.Left)
					down = true;
			}

			Style style;
			if (hotheader)
				style = GetColumnHeaderHotStyle(dc, dc.HeadingHotStyle);
			else if (m_currentColumn == col)
				style = GetColumnHeaderHotStyle(dc, dc.ColumnSelectorStyle);
			else
				style = GetColumnHeaderStyle(dc);

			if (m_buttonPressed == HeaderButtonEnum.Header && col == m_colClicked)
				style.Borders.BorderType = BorderTypeEnum.Flat;
			else if (m_owner.m_flatMode == FlatModeEnum.Popup && m_popup.isRaised(PopupEnum.ColHeader, r, col, 0))
				style.Borders.BorderType = BorderTypeEnum.Raised;

			if (false == dc.HeaderDivider)
				style.Borders.Right = 0;

			// The left border is removed when the previous column hides its divider, so two
			// adjoining headers never draw a double edge. The first column is skipped because it
			// has no left neighbour.
			if (col != nextColumn(0) && false == m_columns[col - 1].HeaderDivider)
				style.Borders.Left = 0;

			Bitmap bmp = null;
			if (m_owner.m_allowSort)
			{
				if (dc.m_dataCol.m_sortDir == SortDirEnum.Ascending)
					bmp = (Bitmap)m_owner.Glyphs[GlyphType.SortAscending];
				else if (dc.m_dataCol.m_sortDir == SortDirEnum.Descending)
					bmp = (Bitmap)m_owner.Glyphs[GlyphType.SortDescending];

				if (bmp != null)
				{
					style.ForegroundImage = bmp;
					if (IsRTL)
						style.ForeGroundPicturePosition = ForeGroundPicturePositionEnum.LeftOfText;
					else
						style.ForeGroundPicturePosition = ForeGroundPicturePositionEnum.RightOfText;
				}
			}

			if (IsRTL)
				style.HorizontalAlignment = adjustHorzAlignmentForRTL(style.HorizontalAlignment, dc.m_dataCol.DataType, true);

			bmp = null;
			if (((IColumn)dc).CanFilterHeader && dc.ColumnFiltersData())
				bmp = (Bitmap)m_owner.Glyphs[GlyphType.FilteredColumn];
			else if (hotheader && ((IColumn)dc).CanFilterHeader)
				bmp = (Bitmap)m_owner.Glyphs[GlyphType.FilterEditor];

			// The filter glyph is dropped when the header cannot fit it plus 2 pixels. For
			// example, a 16-pixel glyph needs a header at least 18 pixels wide.
			if (bmp != null && bmp.Width + 2 > r.Width)
				bmp = null;

			// Right padding is widened by the glyph width while the style draws, so the caption
			// text avoids the glyph. It is taken off again before the glyph rectangle is worked
			// out.
			if (bmp != null)
				style.Padding.Right += bmp.Width;

			// draw expression editor
			Bitmap exprBmp = null;
			if (m_owner.IsExpressionSupported(ExpressionType.Grid) && dc.AllowExpressionEditing)
				exprBmp = (Bitmap)m_owner.Glyphs[GlyphType.ExpressionEditor];

			if (exprBmp != null)
			{
				// When a filter glyph is also shown, the fit test uses the filter glyph's width
				// instead.
				int glyphWidth = bmp != null ? bmp.Width : exprBmp.Width + 2;
				if (glyphWidth > r.Width)
					exprBmp = null;
			}

			if (exprBmp != null)
				style.Padding.Right += exprBmp.Width;

			// grid renderer
			if (m_owner.Renderer != null)
			{
				int split = m_owner.m_splits.IndexOf(this);

				GridRenderer.CellType cType = GridRenderer.CellType.ColumnHeader;
				if (hotheader)
					cType = GridRenderer.CellType.ColumnHeaderHot;
				if (down)
					cType = GridRenderer.CellType.ColumnHeaderSelected;

				// The renderer returns the parts it already painted. The inverted mask tells Draw
				// to paint only background, border and foreground parts the renderer left undone.
				Styles.DrawCellFlags flags = m_owner.RenderCell(g, r, split, -1, col,
					dc.m_dataCol.Caption, style, cType);

				// draw style according to flags
				style.Draw(g, r, dc.m_dataCol.Caption, hotheader, down,
					dc.Frozen ? _frozenHeaderRect : m_headerRect, 
					(~flags) & (Styles.DrawCellFlags.Background | Styles.DrawCellFlags.Border | Styles.DrawCellFlags.Content)); // invert flags
			}
			else
				// always call Draw even when renderer is null since
				// the style may be using Renderer.ResourceLoader.GetImages for
				// the background image.
				style.Draw(g, r, dc.m_dataCol.Caption, hotheader, down, dc.Frozen ? _frozenHeaderRect : m_headerRect);

			if (exprBmp != null)
			{
				// Padding is restored first, so the image rectangle sits inside the original
				// padding at the header's right edge.
				style.Padding.Right -= exprBmp.Width;
				var imgRect = new Rectangle(r.Right - style.Padding.Right - style.Borders.Right - exprBmp.Width, 
					r.Top + style.Borders.Top + style.Padding.Top + 2, exprBmp.Width, r.Height - 4);

				// The stored rectangle is the full-height area used for hit testing. The vertical
				// centring below changes only where the image is drawn.
				dc.SetExpressionImgRect(imgRect);

				if (imgRect.Height > exprBmp.Size.Height)
				{
					// Centre the image vertically. For example, a 20-pixel-high area with a
					// 16-pixel image gives a delta of 2.
					int delta = (imgRect.Height - exprBmp.Size.Height) / 2;
					imgRect.Y += delta;
					imgRect.Height = exprBmp.Size.Height;
				}

				g.DrawImageUnscaledAndClipped(exprBmp, imgRect);
			}
			else
				dc.SetExpressionImgRect(new Rectangle());
			if (bmp != null)
			{
				style.Padding.Right -= bmp.Width;
				// get the filter image rectangle, the title text it will be overlapped if the 
				// title text is too long
				var imgRect = new Rectangle(r.Right - style.Padding.Right - style.Borders.Right - bmp.Width,
					r.Top + style.Borders.Top + style.Padding.Top + 2, bmp.Width, r.Height - 4);

				dc.SetFilterImgRect(imgRect);

				if (imgRect.Height > bmp.Size.Height)
				{
					int delta = (imgRect.Height - bmp.Size.Height) / 2;
					imgRect.Y += delta;
					imgRect.Height = bmp.Size.Height;
				}
				g.DrawImageUnscaledAndClipped(bmp, imgRect);
		
			}
			else
				dc.SetFilterImgRect(new Rectangle());
			if (DesignMode && col == _designCol)
			{
				var pen = new Pen(Color.Red, 2);
				g.DrawRectangle(pen, r);
				pen.Dispose();
			}
		}

		internal virtual void DrawColumnHeaders(PaintEventArgs e)
		{
			if (m_colHeaders)
			{
				e.Graphics.SetClip(m_headerRect);
				// Scrolled columns are drawn clipped to the header area. Frozen columns are drawn
				// again afterwards in their own clip, so they paint over anything scrolled beneath
				// them.
				for (int i = GetLeftCol(false); i <= GetRightCol(false); i++)
					DrawColumnHeader(e.Graphics, i, e.ClipRectangle);
				if (FrozenIndex > -1 && _frozenHeaderRect.Width > 0 && _frozenHeaderRect.Height > 0)
				{
					e.Graphics.SetClip(_frozenHeaderRect);
					for (int i = 0; i <= FrozenIndex; i++)
						DrawColumnHeader(e.Graphics, i, e.ClipRectangle);
				}
			}
		}
		#endregion

		#region Footers 
		internal void DrawColumnFooter(Graphics g, int col, Rectangle clip)
		{
			using (Pen p = new Pen(SystemColors.ControlDark))
			{
				C1DisplayColumn dc = m_columns[col];
				if (dc == null || !dc.Visible) 
					return;

				Rectangle r = GetColumnFooterRect(col);
				if (!clip.IntersectsWith(r))
					return;

				Style style = dc.FooterStyle.Clone();

				if (m_buttonPressed == HeaderButtonEnum.Footer && col == m_colClicked)
					style.Borders.BorderType = BorderTypeEnum.Flat;
				else if (m_owner.m_flatMode == FlatModeEnum.Popup && m_popup.isRaised(PopupEnum.ColFooter, r, col, 0))
					style.Borders.BorderType = BorderTypeEnum.Raised;

				if (false == dc.FooterDivider)
					style.Borders.Right = 0;

				if (col != nextColumn(0) && false == m_columns[col - 1].FooterDivider)
					style.Borders.Left = 0;

				if (IsRTL)
					style.HorizontalAlignment = adjustHorzAlignmentForRTL(style.HorizontalAlignment, dc.m_dataCol.DataType, true);

				// The top line takes the first pixel row, so the footer cell is shifted down one
				// pixel and made one pixel shorter.
				g.DrawLine(p, r.Left, r.Top, r.Right, r.Top);
				r.Y++;
				r.Height--;

				// determine if we are in the down state

				bool bDown = false;
				Point pScreen;
				Point pControl;
				// current mouse position
				pScreen = new Point(Control.MousePosition.X, Control.MousePosition.Y);
				// window (client) coordinates of pointer position
				pControl = m_owner.PointToClient(pScreen);
      
				if (r.Contains(pControl) && 
					clip.Contains(pControl) &&
					Control.MouseButtons == MouseButtons.Left)
				{
					bDown = true;
				}

				// With no divider under system themes, the cell is widened by 3 pixels so no
				// themed edge shows between footers.
				if (!dc.FooterDivider && m_owner.m_flatMode == FlatModeEnum.System && C1XpTheme.Available)
					r.Width = r.Width + 3;

				C1DataColumn dataCol = dc.m_dataCol;
				// A computed FooterValue takes priority over the static FooterText.
				string val = dataCol.FooterValue != null ? dataCol.FooterValue.ToString() : dataCol.FooterText;

				style.Draw(g, r, val, false, bDown, dc.Frozen ? _frozenFooterRect : m_footerRect);
				g.DrawLine(p,r.Left, r.Bottom-1, r.Right, r.Bottom-1);
			}
		}

		/// <summary>
		///  Draws all footers present on this View.
		/// </summary>
		/// <param name="e">  PaintEventArgs from the On_Paint Event handler</param>
		internal virtual void DrawColumnFooters(PaintEventArgs e)
		{
			if (m_colFooters)
			{
				// Frozen footers are drawn before the footer clip is set, so they use whatever
				// clip is already in place.
				if (FrozenIndex > -1)
				{
					for (int i = 0; i <= FrozenIndex; i++)
						DrawColumnFooter(e.Graphics, i, e.ClipRectangle);
				}
				e.Graphics.SetClip(m_footerRect);
				for (int i = GetLeftCol(false); i <= GetRightCol(false); i++)
					DrawColumnFooter(e.Graphics, i, e.ClipRectangle);
			}
		}

		#endregion 

		#region expand
		/// <summary>
		/// Indicates whether Expand/Collapse buttons for grouped/child grids or hierarchical views are shown.
		/// </summary>
		/// <remarks>
		/// For example, even if the grid data source has child columns and the grid is configured for drill-down, the Expand/Collapse buttons can still be hidden in the view.
		/// </remarks>
		[C1Category("Appearance")]
		[C1Description("Split.ShowExpandIcons", "Indicates whether Expand/Collapse buttons for grouped/child grids or hierarchical views are shown.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(true)]
		public bool ShowExpandIcons
		{
			get { return _showExpandIcons; }
			set
			{
				if (_showExpandIcons != value)
				{
					_showExpandIcons = value;
					Invalidate();
				}
			}
		}
		#endregion
		#region Misc Cell stuff
		internal int AdjustForButtons(int row, int col, bool button, bool buttonAlways, bool activecell)
		{
			int arrowWidth = 0;
			// Button width is reserved only when a button exists and is either always shown or on
			// the active cell.
			if (button && ((buttonAlways) | activecell))
				arrowWidth = SystemInformation.VerticalScrollBarWidth;
			return arrowWidth;
		}
				
		internal virtual void DrawMarquee(PaintEventArgs e)
		{
			Graphics	g = e.Graphics;

			// The marquee is drawn only for the focused current view, when there is at least one
			// column and the current row exists and is visible.
			if (!m_shouldDrawMarquee ||
				!HasFocus ||
				m_owner.m_views.CurrentView != this ||
				MaxCols <= 0 ||
				m_rows.Count <= m_currentRow ||
				(m_rows.Count > m_currentRow && !m_rows[m_currentRow].Visible))
					return;

			Rectangle r = CellTextRect(m_currentRow, m_currentColumn);

			C1DisplayColumn dc = m_columns[m_currentColumn];
			if (!dc.Visible)
				return;

			if (dc.ButtonText)
				r.Inflate(-1, -1);

			if (m_currentColumn <= FrozenIndex)
				r.Intersect(_frozenRect);
			else
				r.Intersect(m_dataRect);

			MarqueeEnum m = m_marquee;
			// A floating editor cannot be shown when special items are present, and text buttons
			// always use a dotted border.
			if (((m_marquee == MarqueeEnum.FloatingEditor) && HasSpecialVItems()) ||
			    dc.ButtonText)
				m = MarqueeEnum.DottedCellBorder;

			using (Style style = GetSellaRex(m_currentRow, m_columns[m_currentColumn], false))
			using (Pen mPen = new Pen(style.ForeColor, 1.0f))
			using (Pen marqPen = new Pen(style.ForeColor, 1.0f))
			{
				if (m == MarqueeEnum.DottedCellBorder || m == MarqueeEnum.SolidCellBorder)
				{
					// DrawRectangle covers Width+1 by Height+1 pixels, so shrinking by one keeps
					// the border inside the cell.
					r.Width--;
					r.Height--;
				}
				else if (m == MarqueeEnum.DottedRowBorder)
				{
					Rectangle dataRect = m_dataRect;
					if (FrozenIndex > -1)
						dataRect = Rectangle.Union(m_dataRect, _frozenRect);

					Rectangle rc = CellTextRect(m_currentRow, GetRightCol(false));
					r.X = dataRect.X;
					// The row marquee spans from the left of the data area, including frozen
					// columns, to the right edge of the last visible column.
					r.Width = rc.Right - dataRect.Left; // only extend DottedRow to width of all columns

					// If the Expander button is visible, the Marque line shouldn't extend to the
					// left of the Button.  This adds an offset.
					int offset = 0;
					// Subclasses return a non-zero offset, for example past an expander button, so
					// the row border starts right of it.
					int dataX = GetRowMarqueeOffset();
					if (dataX > r.X)
					{
						offset = dataX - r.X;
						r.X = (dataX);
						r.Width = r.Width - offset;
					}

					// The row marquee is also drawn with a graphics object for the whole control,
					// so it is not limited to the paint clip.
					using (Graphics gr = m_owner.CreateGraphics())
					{
						DrawMarqueeRect(m, mPen, marqPen, gr, r);
					}
				}
				
				DrawMarqueeRect(m, mPen, marqPen, g, r);
			}
		}
		
		internal void DrawMarqueeRect(MarqueeEnum mq, Pen p, Pen pborder, Graphics g, Rectangle r)
		{
			switch (mq)
			{
				case MarqueeEnum.SolidCellBorder:
					g.DrawRectangle(p, r);
					break;
				case MarqueeEnum.DottedCellBorder:
				case MarqueeEnum.DottedRowBorder:
					// This changes the dash style of the caller's pen.
					p.DashStyle = DashStyle.Dot;
					g.DrawRectangle(p, r);
					break;
				case MarqueeEnum.HighlightRowRaiseCell:
					// Left and top edges use the border pen and right and bottom edges use the
					// marquee pen, which gives the raised-cell look.
					g.DrawLine(pborder, r.Left, r.Bottom, r.Left, r.Top);
					g.DrawLine(pborder, r.Left, r.Top, r.Right, r.Top);
					g.DrawLine(p, r.Right, r.Top, r.Right, r.Bottom);
					g.DrawLine(p, r.Right, r.Bottom, r.Left, r.Bottom);
					break;
			}
		}

		internal virtual int GetRowMarqueeOffset()
		{
			return 0;
		}

		private void DrawScrollBox(PaintEventArgs e)
		{
			Graphics	g = e.Graphics;

			// The corner square between the two scroll bars is filled only when both are visible,
			// on the left in right-to-left layout.
			if (m_horzSB.Visible && m_vertSB.Visible)
			{
				Rectangle	rc = m_clientRect;
				rc.Width = m_vertSB.Width;
				rc.Height = m_horzSB.Height;
				rc.Y = m_clientRect.Bottom - rc.Height;

				if (!IsRTL)
					rc.X = m_clientRect.Right - rc.Width;
				else
					rc.X = m_clientRect.X;

				Brush br = SystemBrushes.ScrollBar;
				if (XpTheme)
					br = SystemBrushes.Control;

				g.FillRectangle(br, rc);
			}

			if (AllowVerticalSplit && m_vertSB.Visible)
			{
				g.FillRectangle(SystemBrushes.Control, RectVertSplitSizer);
				ControlPaint.DrawBorder3D(g, RectVertSplitSizer, Border3DStyle.Raised);
			}

			if (AllowHorizontalSplit && m_horzSB.Visible)
			{
				g.FillRectangle(SystemBrushes.Control, RectHorzSplitSizer);
				ControlPaint.DrawBorder3D(g, RectHorzSplitSizer, Border3DStyle.Raised);
			}
		}

		internal virtual void DrawCellLines(PaintEventArgs e, Rectangle r, C1DisplayColumn c)
		{
			Graphics	g = e.Graphics;

			// Shrinking by one puts the divider lines on the cell's last pixel row and column.
			r.Height--;
			r.Width--;

			RowDivider.DrawHorizontalLine(g, r);
			c.ColumnDivider.DrawVerticalLine(g, r, IsRTL);
		}
		#endregion

		#region Style Handling
		/// <summary>
		/// Retreieves the style for the specified cell.  In the SplitView, this will call the style
		/// dispatcher to return the specified style for the row/col specified.
		/// </summary>
		/// <param name="row">The row index number.</param>
		/// <param name="dc">The display column.</param>
		/// <param name="ignoreSelection">Indicates whether selection is ignored when the style is resolved for the given cell.</param> 
		/// <param name="ignoreFetchRowStyle">Indicates whether <see cref="C1TrueDBGrid.FetchRowStyleEventArgs" /> should be fired.</param> 
		/// <returns>The associated <see cref="C1.Win.C1TrueDBGrid.Style" /> for the given cell.</returns>
		/// <seealso cref="C1TrueDBGrid.GetSellaRex(int, int)" />
		public Style GetSellaRex(int row, C1DisplayColumn dc, bool ignoreSelection = false, bool ignoreFetchRowStyle = false)
		{
			Style style = null;
			int col = m_columns.IndexOf(dc);
			if ((col >= 0) && (row < m_rows.Count))
			{
				// The row is checked against m_rows.Count before GetData is called for it.
				style = GetSellaRex(row, col, GetData(row, dc, -1).ToString(), ignoreSelection, false, false, ignoreFetchRowStyle);
			}
			// The fallback covers a column not in this view (IndexOf returns -1) or a row past the
			// end.
			if (style == null)
				style = m_styleNormal.Clone(); // this should never happen but is paranoia

			return style;
		}

		/// <summary>
		/// Returns the correct <see cref="C1.Win.C1TrueDBGrid.Style" /> for the specified data cell, given the arguments.
		/// </summary>
		/// <param name="viewRow">The <see cref="C1.Win.C1TrueDBGrid.BaseGrid.ViewRow" /> object.</param>
		/// <param name="row">The row index number.</param>
		/// <param name="col">The column index number.</param>
		/// <param name="celltext">The actual text of the cell.</param>
		/// <seealso cref="C1TrueDBGrid.GetSellaRex(int, int, string)" />
		/// <returns>The associated <see cref="C1.Win.C1TrueDBGrid.Style" /> for the given cell.</returns>
		internal virtual Style GetDataSellaRex(ViewRow viewRow, int row, int col, string celltext)
		{
			return GetSellaRex(row, col, celltext, true, false, true);
		}

		/// <summary>
		/// Returns the correct <see cref="C1.Win.C1TrueDBGrid.Style" /> for the specified cell, given the arguments.
		/// </summary>
		/// <param name="row">The row index number.</param>
		/// <param name="col">The column index number.</param>
		/// <param name="celltext">The actual text of the cell.</param>
		/// <param name="global">Indicates whether the style is to be used also for selected cells in header or footer.</param>
		/// <returns>The associated <see cref="C1.Win.C1TrueDBGrid.Style" /> for the given cell.</returns>
		/// <seealso cref="C1TrueDBGrid.GetSellaRex(int, C1DisplayColumn, bool, bool)" />
		protected internal virtual Style GetSellaRex(int row, int col, string celltext, bool global = false)
		{
			return GetSellaRex(row, col, celltext, false, global);
		}

		internal virtual bool activeMarqueeCol(int col)
		{
			return (col == m_currentColumn);
		}

		internal Style GetSellaRex(int row, int col, string celltext, bool ignoreSelection, bool global, bool ignoreHighlight = false, bool ignoreFetchRowStyle = false, bool editorStyle = false)
		{
			// global is used when getting column footer and column headers
			if (global)
				ignoreSelection = true;

			bool isHighlightedRow = (row == m_currentRow) && (!global);
			bool colActiveMarquee= activeMarqueeCol(col);
			SellaRexFlag sellaRex = SellaRexFlag.NormalCell;	// combine with updated

			// start with normal
			Style style		= m_styleNormal.Clone();

			C1DisplayColumn dc = m_columns[col];

			if (m_alternatingRows)
			{
				// Row parity decides the alternating style: row 0 counts as even, so 0, 2, 4 take
				// the even style.
				if (row % 2 == 0)
					style._mergeWithNameStyle(m_styleEvenRow, false);
				else
					style._mergeWithNameStyle(m_styleOddRow, false);
			}

			// The column style is merged after the parity style so it can override it.
			style._mergeWithNameStyle(dc.Style, true);

			// merge FetchRowStyle events
			if (m_fetchRowStyle && !global)
			{
				if (!ignoreFetchRowStyle)
				{
					// new row style was fetched
					FetchRowStyle(row);
					style._mergeWithNameStyle(m_curRowStyle, true);
				}
				else
				{
					// use old information
					if (m_rowStyles.ContainsKey(row))
						style._mergeWithNameStyle((Style)m_rowStyles[row], true);
				}
			}

			// check for selected row/col
			bool cellSelected = false;
			bool rowSelected = false;

			// check for handling global selected of cells, of rows, or none
			if (!ignoreSelection)
			{
				if (m_owner.m_selRows.IndexOf(row) != -1)
					rowSelected = true;

				// In range mode a cell is selected only when both its column and its row are
				// selected. Otherwise either one is enough, and merged-cell selection is checked
				// last.
				if (m_owner.m_selRange)
				{
					if (dc.m_dataCol.m_selected && rowSelected)
						cellSelected = true;
				}
				else if (dc.m_dataCol.m_selected || rowSelected)
					cellSelected = true;
				else if (IsMergedCellSelected(row, col))
					cellSelected = true;
			}

			bool hilitePreferred =  m_marquee == MarqueeEnum.HighlightRow || m_marquee == MarqueeEnum.HighlightRowRaiseCell;

			// Selection wins over the current-row highlight; a selected cell never receives the
			// highlight style.
			if (cellSelected)
				style._mergeWithNameStyle(m_styleSelected, false);
			else if (!ignoreHighlight && isHighlightedRow)
			{
				// HighlightRow and HighlightRowRaiseCell highlight the whole current row.
				// HighlightCell highlights only the active column, and only while this view is
				// current and has focus.
				if (hilitePreferred || (m_marquee == MarqueeEnum.HighlightCell && colActiveMarquee && HasFocus && m_owner.m_views.CurrentView == this))
				{
					style._mergeWithNameStyle(m_styleHighLightRow, false);
				}
			}

			// These flags are built even when selection or highlight merging was skipped, because
			// condition matching and the fetch cache key depend on them.
			if (rowSelected)
				sellaRex |= SellaRexFlag.SelectedRow;
			if (isHighlightedRow)
			{
				if (hilitePreferred)
					sellaRex |= SellaRexFlag.MarqueeRow;;
				if (colActiveMarquee)
					sellaRex |= SellaRexFlag.CurrentCell;
				if (m_owner.IsDirty(dc.m_dataCol))
					sellaRex |= SellaRexFlag.UpdatedCell;
			}

			bool mergeCond = false;
			bool hasType = dc.Style.hasCellCondition();
			mergeCond = hasType;
			{
				if (mergeCond)
				{
					Style newStyle = null;

					// Conditional column styles are matched against the combined SellaRexFlag
					// bits and the cell text, so the flags must be complete before this point.
					if (dc.Style.match(out newStyle, (SellaRexFlag)sellaRex, celltext))
						style._mergeWithNameStyle(newStyle, false);
				}
			}

			// With FetchStyle on, the style is cached per row and the FetchSellaRex event fires
			// only when the cached entry is missing or its condition flags, selection or editing
			// state differ. A handler's changes to style are stored in the cache, and callers
			// always get a clone so later edits never reach the cached instance.
			if (dc.FetchStyle)
			{
				Styles.cacheStyle sty = (Styles.cacheStyle)dc._fetchStyle[row];
				if (sty == null || sty._condition != sellaRex || sty._selected != cellSelected || sty._editing != editorStyle)
				{
					int split = m_owner.m_splits.IndexOf(this);
					FetchSellaRexEventArgs e = new FetchSellaRexEventArgs((SellaRexFlag)sellaRex, split, row, col, style, dc);
					m_owner.NotifyFetchSellaRex(e);
					dc._fetchStyle[row] = new Styles.cacheStyle(sellaRex, style, cellSelected, editorStyle);
					// return a copy so the cache data stays unchanged
					style = style.Clone();
				}
				else
					style = sty._style.Clone();

			}

			return style;
		}
		#endregion

		internal virtual bool IsMergedCellSelected(int row, int col)
		{
			return false;
		}

		internal virtual bool RenderButtonOnRow(int row)
		{
			return true;
		}

		internal virtual bool RenderInnerCell(Graphics g, Style style, ref Rectangle r, int col, int row,
			string val, bool button, bool buttonText, bool buttonAlways, bool buttonCustomStyle, bool activecell,
			 Image buttonPicture, bool cellError, Color buttonPictureBackColor,
			C1.Framework.Stretch buttonStretch = Framework.Stretch.Fill,
			C1.Framework.Stretch buttonPictureStretch = Framework.Stretch.None,
			C1.Framework.ImageAlignment buttonPictureAlignment = Framework.ImageAlignment.CenterTop,
			bool alwaysCanEdit = false)
		{
			bool paintMarquee = false;
			if (RenderButtonOnRow(row) && (button || buttonText))
			{
				// if the button is supposed to be rendered
				if (buttonAlways || (activecell && this == m_owner.m_views.CurrentView))
				{
					if (buttonText)
					{
						r = RenderButtonWithText(g, style, r, col, row, val, buttonText,  buttonAlways,
						 buttonCustomStyle, activecell);
					}
					else
						r = RenderButton(g, style, r, col, row, buttonCustomStyle,  buttonPicture,  buttonStretch,
			buttonPictureStretch, buttonPictureAlignment, buttonPictureBackColor);
				}
			}

			return paintMarquee;
		}

		private Rectangle RenderButton(Graphics g, Style style, Rectangle r, int col, int row, bool buttonCustomStyle, 
			Image buttonPicture, C1.Framework.Stretch buttonStretch, C1.Framework.Stretch buttonPictureStretch,
			C1.Framework.ImageAlignment buttonPictureAlignment, Color buttonPictureColor)
		{
			Rectangle rc = r;

			// The button takes one scroll-bar width from the right of the cell. r shrinks by that
			// amount and is returned as the text area.
			rc.Width = SystemInformation.VerticalScrollBarWidth;
			if (buttonStretch == Framework.Stretch.None)
				rc.Height = Math.Min(SystemInformation.HorizontalScrollBarHeight, r.Height);
			r.Width -= SystemInformation.VerticalScrollBarWidth;
			rc.X = r.Right;

			ButtonState state = ButtonState.Normal;

			if (m_owner.m_flatMode == FlatModeEnum.Flat)
			{
				state = ButtonState.Flat;
			}
			else if ((row == m_buttonLoc.X) && (col == m_buttonLoc.Y))
			{
				state = m_buttonState;
			} 
			else if (m_owner.m_flatMode == FlatModeEnum.Popup)
			{
				state = m_popup.isRaised(PopupEnum.Cell, rc, col, row) ? ButtonState.Normal : ButtonState.Flat;
			}

			if (C1XpTheme.Available && !DesignMode)
			{
				// XP special render code
				ThemeStateEnum trackState = ThemeStateEnum.Normal;

				if (state != ButtonState.Normal)
					trackState = ThemeStateEnum.Pressed;
				else
				{
					// current mouse position
					Point p = new Point(Control.MousePosition.X, Control.MousePosition.Y);
					// window (client) coordinates of pointer position
					Point pc = m_owner.PointToClient(p);

					Rectangle r2 = new Rectangle(rc.Left + 1, rc.Top + 1, rc.Width - 2, rc.Height - 2);
					if (r2.Contains(pc))
						trackState = ThemeStateEnum.Hot;
				}

				if (!buttonCustomStyle)
				{
					// Inflating by one lets the themed push button cover the cell border. The text
					// area is then shrunk to match.
					rc.Inflate(1, 1);
					C1TrueDBGrid grid = m_owner as C1TrueDBGrid;
					if (grid.ThemeProxy != null)
					{
						Rectangle rctemp = rc;
						rctemp.Inflate(-1, -1);
						Color colorBack = grid.FilterBarStyle.BackColor;
						Color colorFore = grid.FilterBarStyle.ForeColor;
						if (trackState != ThemeStateEnum.Normal)
						{
							colorBack = grid.SelectedStyle.BackColor;
							colorFore = grid.SelectedStyle.ForeColor;
						}
						using (SolidBrush brush = new SolidBrush(colorBack))
						{
							g.FillRectangle(brush, rctemp);
						}
						using (Pen pen = new Pen(colorFore))
						{
							g.DrawRectangle(pen, rctemp);
						}
					}
					else
					{
						m_owner._theme.DrawPushButton(g, rc, trackState);
					}
					r.Inflate(-1, -1);
				}
				rc.Inflate(-2, -2);

				if (buttonPicture != null)
					DrawPictureButton(g, rc, buttonPicture, buttonPictureStretch, buttonPictureAlignment, buttonPictureColor);
				else
					DrawDownArrow(g, rc, m_styleNormal.ForeColor);
				if (buttonCustomStyle)
				{
					Border3DStyle border = ((state == ButtonState.Normal) ? Border3DStyle.Raised : Border3DStyle.Flat);
					border = border | Border3DStyle.Adjust;

					ControlPaint.DrawBorder3D(g, rc, border);
				}
				rc.Inflate(2, 2);
			}
			else
			{
				if (rc.Height > 0 && rc.Width > 0)
				{
					if (buttonPicture != null)
					{
						rc.Inflate(-2, -2);
						DrawPictureButton(g, rc, buttonPicture, buttonPictureStretch, buttonPictureAlignment, buttonPictureColor);
						Border3DStyle border = ((state == ButtonState.Normal) ? Border3DStyle.Raised : Border3DStyle.Flat);
						border = border | Border3DStyle.Adjust;

						ControlPaint.DrawBorder3D(g, rc, border);
						rc.Inflate(2, 2);
					}
					else
						ControlPaint.DrawComboButton(g, rc, state);
				}
			}
			// The strip below a short (Normal stretch) button is filled with the cell background.
			rc.Y = rc.Bottom;
			rc.Height = r.Bottom - rc.Top;
			g.FillRectangle(style.BackBrush, rc);
			return r;
		}
		private void DrawPictureButton(Graphics g, Rectangle drawRect,  Image buttonPicture, 
			C1.Framework.Stretch buttonPictureStretch, C1.Framework.ImageAlignment buttonPictureAlignment, Color buttonPictureColor)
		{
			// A zero-size bitmap cannot be created, so an empty area draws nothing.
			if (drawRect.Width == 0 || drawRect.Height == 0)
				return;
			Rectangle picRect = new Rectangle();
			Rectangle destRect = new Rectangle(0, 0, drawRect.Width, drawRect.Height);

			switch (buttonPictureStretch)
			{
				case Framework.Stretch.Fill:
					picRect = destRect;	
					break;
				case Framework.Stretch.None:
					picRect.Width = buttonPicture.Width;	
					picRect.Height = buttonPicture.Height;
					GetAlignedImageRectangle(destRect, ref picRect, buttonPictureAlignment);
					break;
				case Framework.Stretch.Uniform:
					// Uniform stretch scales by the smaller ratio to keep the aspect. For example,
					// a 32x16 image in 16x16 uses 0.5 and gives 16x8; each side is at least 1.
					float aspectRatio =  (float) destRect.Width/ buttonPicture.Width;
					float aspectRatio2 = (float) destRect.Height/buttonPicture.Height;
					aspectRatio = Math.Min(aspectRatio, aspectRatio2);
					picRect.Width = Math.Max((int)(buttonPicture.Width * aspectRatio), 1);
					picRect.Height = Math.Max((int)(buttonPicture.Height * aspectRatio), 1);
					GetAlignedImageRectangle(destRect, ref picRect, buttonPictureAlignment);
					break;
			}
			// The picture is composed on a bitmap cleared to the back colour, then drawn scaled
			// into the button area.
			using (Bitmap bmp = new Bitmap(destRect.Width, destRect.Height))
			{
				using (Graphics newGraphics = Graphics.FromImage(bmp))
				{
					using (SolidBrush brush = new SolidBrush(buttonPictureColor))
					{
						newGraphics.Clear(buttonPictureColor);
						newGraphics.DrawImage(buttonPicture, picRect);
						g.DrawImage(bmp, drawRect);
					}
				}
			}											
		}

		private void GetAlignedImageRectangle(Rectangle area, ref Rectangle picture, C1.Framework.ImageAlignment alignnent)
		{
			// calculate the difference in width and height
			int diffW = area.Width - picture.Width;
			int diffH = area.Height - picture.Height;

			// Left and top alignments need no change in that direction, so TopLeft falls through
			// unchanged. A picture larger than the area gives a negative difference and is shifted
			// up or left.
			switch (alignnent)
			{
				case Framework.ImageAlignment.LeftCenter:
					picture.Y += diffH / 2;
					break;
				case Framework.ImageAlignment.LeftBottom:
					picture.Y += diffH;
					break;
				case Framework.ImageAlignment.CenterTop:
					picture.X += diffW / 2;
					break;
				case Framework.ImageAlignment.CenterCenter:
					picture.X += diffW / 2;
					picture.Y += diffH / 2;
					break;
				case Framework.ImageAlignment.CenterBottom:
					picture.X += diffW / 2;
					picture.Y += diffH;
					break;
				case Framework.ImageAlignment.RightTop:
					picture.X += diffW;
					break;
				case Framework.ImageAlignment.RightCenter:
					picture.X += diffW;
					picture.Y += diffH / 2;
					break;
				case Framework.ImageAlignment.RightBottom:
					picture.X += diffW;
					picture.Y += diffH;
					break;
			}
		}
	}
}
