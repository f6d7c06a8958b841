/*
 * Lays out the grid as a form: each visible column becomes a field stacked vertically, with its
 * caption drawn on the left in a strip m_colHeaderWidth wide and its value to the right, and each
 * record takes a horizontal band whose width comes from getRowWidth. ComputeRectAreas sets
 * m_dataRect and, when FrozenIndex > -1, the frozen block. It calls _computeRowWidth first, so the
 * caption and value widths are fixed before GetCellRect, CellRect or the heading rectangles use
 * them. ChooseCursor records in m_colSize, m_rowSize and m_headerResize what a drag would resize,
 * and endHorizontalResizing applies the drag to ViewCaptionWidth, ViewColumnWidth or one row's
 * Width. Sorting, column merging, scroll-bar adjustment and cell lines are turned off by empty
 * overrides.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;

using C1.Util.Localization;
using C1.Win.C1TrueDBGrid.BaseGrid;
using C1.Win.C1TrueDBGrid.Styles;

namespace C1.Win.C1TrueDBGrid
{
	internal class FormView : InvertedView
	{
		/// <summary>
		/// Set by choosen when the pointer is near a caption's right edge; it makes
		/// endHorizontalResizing change the caption width instead of the value width. ChooseCursor
		/// clears it on every call.
		/// </summary>
		private bool m_headerResize = false;
		/// <summary>
		/// Pixel gap used to inset the data area on every side and to separate a caption from its
		/// value; padding() returns it.
		/// </summary>
		private int m_padding = 5;
		
		internal FormView () : base (){}

    internal FormView(Frame f)
      : base(f)
    {
      ResetTopBottomRow();
    }

    internal FormView(View other)
      : base(other)
    {
      ResetTopBottomRow();
    }

    /// <summary>
    /// Sorting is disabled in this view.
    /// </summary>
    internal override void SortOn(int col)
		{
			return;
		}

		/// <summary>
		/// Nonzero ViewColumnWidth and ViewCaptionWidth are used as they are; zero means compute
		/// the width. With headers shown, the automatic caption width is the widest visible column
		/// Width, and the value width is what remains. Example: data width 400, widest column 120,
		/// padding 5 gives 400 - 120 - 5 = 275. Must run after m_dataRect.Width is final.
		/// </summary>
		private void _computeRowWidth()
		{
			m_rowWidth = ViewColumnWidth;
			m_colHeaderWidth = ViewCaptionWidth;

			if(ColumnHeaders)
			{
				if(m_colHeaderWidth == 0)
				{
					for(int i=0; i<MaxCols; i++)
					{
						C1DisplayColumn c = m_columns[i];
						if(c.Visible)
						{
							if(c.Width > m_colHeaderWidth)
								m_colHeaderWidth = c.Width;
						}
					}
				}
				if(m_rowWidth == 0)
				{
					m_rowWidth = m_dataRect.Width - m_colHeaderWidth - m_padding;
				}
			}
			else
			{
				// Without headers the caption strip is forced to zero even if ViewCaptionWidth is
				// set, so the value gets 400 - 0 - 5 = 395.
				m_colHeaderWidth = 0;

				if(m_rowWidth == 0)
				{
					m_rowWidth = m_dataRect.Width - m_colHeaderWidth - m_padding;
				}
			}
		}

		/// <summary>
		/// Steps run in order: remove the caption bar, inset by padding, remove the vertical scroll
		/// bar, fix the widths, then sum the heights. If the fields are shorter than the space, the
		/// block is centred: 300 available from top 20 with a total of 200 gives Y = 70 and height
		/// 200.
		/// </summary>
		internal override void ComputeRectAreas ()
		{
			m_dataRect = m_headerRect = ClientRect;
			if(m_caption.Length != 0)
			{
				m_dataRect.Y += m_captionHeight;
				m_dataRect.Height -= m_captionHeight;
			}

			m_dataRect.Inflate (-m_padding, -m_padding);

			if (m_vertSB.Visible)
				m_dataRect.Width -= m_vertSB.Width;

			_computeRowWidth();

			// The record selector strip (StatusHeight) plus a one-pixel separator when the strip
			// is present, followed by each visible field's height and divider.
			int totalHeight = StatusHeight;
			if(totalHeight != 0)
				totalHeight ++;

			for(int i=0; i<MaxCols; i++)
			{
				C1DisplayColumn c = m_columns[i];
				if(c.Visible)
					totalHeight += c.Height + c.ColumnDivider.Width;
			}
			if(m_horzSB.Visible)
				m_dataRect.Height -= m_horzSB.Height;

			if(totalHeight < m_dataRect.Height)
			{
				int centre = (m_dataRect.Height - totalHeight)/2 + m_dataRect.Top;
				m_dataRect.Height = totalHeight;
				m_dataRect.Y = centre;
			}

			// The frozen block starts just below the record selector strip and is
			// _frozenTotalHeight tall; the scrolling fields come after it.
			if (FrozenIndex > -1)
			{
				_frozenRect = m_dataRect;
				_frozenRect.Y += StatusHeight + 1;
				_frozenRect.Height = _frozenTotalHeight;
				_frozenHeaderRect = _frozenRect;

				m_dataRect.Height++;
			}

			// Moves the scrolling area below the selector strip, the frozen block and the
			// separator. Headers share this rectangle because captions sit inside each row.
			m_dataRect.Y += StatusHeight + _frozenTotalHeight + 1;
			m_dataRect.Height -= StatusHeight + _frozenTotalHeight + 1;
			m_headerRect = m_dataRect;
		}

		internal override void ComputeColHeaderArea()
		{
			m_headerRect = m_dataRect;
		}

		internal override void AdjustForScrollBars()
		{
		}

		/// <summary>
		/// Repaints the whole client area instead of scrolling pixels.
		/// </summary>
		internal override void scrollWindowV(int current, int newpos)
		{
			Invalidate(ClientRect);
		}

		internal override bool isColMerge(int row, int col)
		{
			return false;
		}

		internal override int padding()
		{
			return m_padding;
		}

		/// <summary>
		/// Rows past MaxRows - 1 have width 0. A row with its own positive Width that is internally
		/// visible uses that width; any other row uses the shared m_rowWidth. Example: 120 + 275 +
		/// 5 = 400.
		/// </summary>
		protected internal override int getRowWidth(int row)
		{
			if(row > MaxRows-1)
				return 0;

			int width = m_colHeaderWidth + m_rowWidth + m_padding;
			if(row >= 0 && m_rows[row].Width > 0 && m_rows[row].internalVisible)
			{
				width = m_colHeaderWidth + m_rows[row].Width + m_padding;
			}
			return width;
		}

		/// <summary>
		/// If the hidden row is current, the next visible row is chosen, or else the previous one.
		/// Positions are recomputed before SetCurrentRow so the target is placed correctly. When no
		/// visible row remains, the current row is left unchanged.
		/// </summary>
		protected internal override void RowVisibilityChanged(ViewRow vr)
		{
			// if current row becomes hidden, move to next visible one
			int row = m_currentRow;
			if(m_rows[m_currentRow] == vr)
			{
				row = NextVisibleRow(m_currentRow+1);
				if (row < 0)
				{
					row = PrevVisibleRow (m_currentRow-1);
				}
			}
			ResetTopBottomRow();
			ComputeRowPositions();

			if(row >= 0)
				SetCurrentRow(row, false);

			OnSize(false);
			InvalidateClientRect();
		}


		/// <summary>
		/// Page steps are turned into single steps, so clicking the scroll track moves like an
		/// arrow click.
		/// </summary>
		internal override void ScrollHorizontal(ScrollEventArgs e)
		{
			if(e.Type == ScrollEventType.LargeDecrement)
				e = new ScrollEventArgs(ScrollEventType.SmallDecrement, e.NewValue);
			else if(e.Type == ScrollEventType.LargeIncrement)
				e = new ScrollEventArgs(ScrollEventType.SmallIncrement, e.NewValue);

			base.ScrollHorizontal (e);
		}

		internal override bool RowDisplayed(int row)
		{
			if(GetTopRow() == GetBottomRow())
				return false;

			return base.RowDisplayed (row);
		}

		/// <summary>
		/// Returns Rectangle.Empty for an out-of-range col. The result spans the whole row width,
		/// caption included. Frozen fields are measured from _frozenRect; the others from
		/// m_dataRect raised by the vertical offset m_colOffset.
		/// </summary>
		internal override Rectangle GetCellRect(int row, int col)
		{
			Rectangle r = Rectangle.Empty;
			if (col < 0 || col >= m_columns.Count)
				return r;

			if (col <= FrozenIndex)
			{
				r = _frozenRect;
			}
			else
			{
				r = m_dataRect;
				r.Y -= m_colOffset;
			}
			
			C1DisplayColumn dc = m_columns[col];

			r.Height = dc.Height;
			r.Y += dc.Top;
			r.X = GetRowLeft(row);
			r.Width = getRowWidth(row);
			return r;
		}

    /// <summary>
    /// Independent of any row; X stays at the data area's left edge.
    /// </summary>
    internal override Rectangle GetColumnHeadingRect(int col)
		{
			Rectangle r = m_dataRect;
			C1DisplayColumn dc = m_columns[col];
			r.Height = dc.Height;
			r.Y += dc.Top - m_colOffset;
			r.Width = m_colHeaderWidth;
			return r;
		}
		
		/// <summary>
		/// The strip directly above the data area, used in design mode.
		/// </summary>
		private Rectangle getRecordSelectorDesignRect()
		{
			Rectangle r = m_dataRect;
			r.Y = m_dataRect.Top - StatusHeight - 1;
			r.Height = StatusHeight;
			return r;
		}

    /// <summary>
    /// Design mode returns the design strip for any row; a negative row outside design mode yields
    /// Rectangle.Empty. When frozen fields exist, the strip sits above the frozen block.
    /// </summary>
    internal override Rectangle GetRecordSelectorRect(int row)
		{
			Rectangle r = Rectangle.Empty;
			if(DesignMode)
			{
				r = getRecordSelectorDesignRect();
			}
			else if(row >= 0)
			{
				r.X = GetRowLeft(row);
				r.Width = getRowWidth(row);
				if (FrozenIndex > -1)
					r.Y = _frozenRect.Top - StatusHeight - 1;
				else
					r.Y = m_dataRect.Top - StatusHeight - 1;
				r.Height = StatusHeight;
			}
			return r;
		}

    protected override Rectangle getColumnHeadingRect(int row, int col)
		{
			return _getColumnHeadingRect(row, col);
		}

		/// <summary>
		/// The cell rectangle narrowed to the caption strip.
		/// </summary>
		private Rectangle _getColumnHeadingRect(int row, int col)
		{
			Rectangle r = GetCellRect(row, col);
			r.Width = m_colHeaderWidth;
			return r;
		}

    /// <summary>
    /// Removes the column divider from the height and the row divider from the width, leaving the
    /// text area.
    /// </summary>
    internal override Rectangle CellTextRect(int row, int col)
		{
			Rectangle r = CellRect(row, col);
			C1DisplayColumn dc = m_columns[col];
			r.Height -= dc.ColumnDivider.Width;
			r.Width -= RowDivider.Width;
			return r;
		}

    /// <summary>
    /// The value part follows the caption and padding. Example: row left 10, caption 120, padding 5
    /// gives X 135 and width 400 - 120 - 5 = 275.
    /// </summary>
    internal override Rectangle CellRect(int row, int col)
		{
      Rectangle r = GetCellRect(row, col);
			r.Width = getRowWidth(row) - m_colHeaderWidth - m_padding;
			r.X = GetRowLeft(row) + m_colHeaderWidth + m_padding;
			return r;
		}
		
    /// <summary>
    /// After the base draws the value, the caption is drawn in the column heading style. The
    /// expression glyph rectangle is stored with SetExpressionImgRect so OnClick can hit-test it
    /// later.
    /// </summary>
    internal override void DrawCell (PaintEventArgs e, int row, int col)
		{
			base.DrawCell(e, row, col);

			if(ColumnHeaders)
			{
				C1DisplayColumn dc = m_columns[col];
				if(dc != null && dc.Visible)
				{
					Rectangle r = _getColumnHeadingRect(row, col);

					Style style = GetColumnHeaderStyle (dc);
					style.Draw(e.Graphics, r, dc.m_dataCol.Caption, false, false, m_dataRect, DrawCellFlags.All);

					if (m_owner.IsExpressionSupported(ExpressionType.Grid) && dc.AllowExpressionEditing)
					{
						Image image = (Image)m_owner.m_resources[ImageResourcesEnum.ExpressionEditor];
						Rectangle rect = new Rectangle(r.Right - style.Padding.Right - style.Borders.Right - image.Width, r.Top + style.Borders.Top + style.Padding.Top + 2, image.Width, r.Height - 4);
						dc.SetExpressionImgRect(rect);
						e.Graphics.DrawImageUnscaledAndClipped(image, rect);
					}
				}
			}
		}

    internal override bool sizeColCaption(Point p)
    {
      return false;
    }

		/// <summary>
		/// Tests three hot zones in order and takes the first match. First, 3–6 px below the
		/// caption over a hidden, sizable neighbour, which shows the down cursor. Second, within 3
		/// px of the caption's right edge, which resizes the caption width. Third, within 3 px of
		/// the caption bottom of a sizable column, which resizes field height. Returns true after
		/// pushing a cursor.
		/// </summary>
		private bool choosen(int row, int col, Point p)
		{
			C1DisplayColumn dc = m_columns[col];
			if(dc != null && dc.Visible)
			{
				Rectangle r = _getColumnHeadingRect(row, col);

				int column = col;
				// For the first visible column other than index 0, the neighbour checked is the
				// previous column. The rectangle shrinks to one pixel so the zone falls just below
				// its top edge.
				if (col == nextColumn(0) && col != 0)
				{
					column = col - 1;
					r.Height = 1;
				}
				else if (column != MaxCols - 1)
					column ++;

				C1DisplayColumn prev = m_columns[column];
				if (column != col && !prev.Visible && prev.AllowSizing &&
					 p.X >= r.Left	&&	p.X <= r.Right &&
					 p.Y - r.Bottom >= 3  &&   p.Y - r.Bottom <= 6) 
				{
					PushCursor((Cursor)Frame._cursors[ImageResourcesEnum.ColSizeDownCursor]);
					m_colSize = column;
					m_rowSize = row;
					return true;
				}
				else if(p.Y >= r.Top && p.Y <= r.Bottom && Math.Abs(p.X - r.Right) < 3)
				{
					PushCursor (Cursors.SizeWE);
					m_headerResize = true;
					m_rowSize = row;
					return true;
				}
				else if(dc.AllowSizing && p.X >= r.Left  && p.X <= r.Right
					 && Math.Abs(p.Y - r.Bottom) < 3 ) 
				{
					PushCursor (Cursors.SizeNS);
					m_colSize = col;
					m_rowSize = row;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Frozen fields are tested before the scrolling range on each displayed row, and the first
		/// hit ends the search. With no hit, the base cursor logic runs.
		/// </summary>
		internal override void ChooseCursor (Point p)
		{
			m_headerResize = false;

			int visibleCols = VisibleCols;
			if(ColumnHeaders && visibleCols > 0 && MaxRows > 0)
			{
			
				for(int i=GetTopRow(); i >= 0 && i <= GetBottomRow(); i++)
				{
					if (FrozenIndex > -1)
					{
						for (int j = 0; j <= FrozenIndex; j++)
						{
							if (this.choosen (i, j, p))
								return;
						}
					}
					int lc = GetLeftCol(false);
					int rc = GetRightCol(false);
					for(int j=lc; j<=rc; j++)
					{
						if(this.choosen(i, j, p))
							return;
					}
				}
			}			
			
      base.ChooseCursor (p);
		}

    /// <summary>
    /// Opens the expression editor for the first column whose stored glyph rectangle contains the
    /// point, checking frozen columns first. It runs only after base click handling and only when
    /// grid expressions are supported.
    /// </summary>
    internal override void OnClick(Point p)
    {
      base.OnClick(p);

      if (!m_owner.IsExpressionSupported(ExpressionType.Grid))
        return;

      int visibleCols = VisibleCols;
			if (ColumnHeaders && visibleCols > 0 && MaxRows > 0)
			{
        int bot = GetBottomRow();
        for (int i = GetTopRow(); i >= 0 && i <= bot; i++)
        {
          if (FrozenIndex > -1)
          {
            for (int j = 0; j <= FrozenIndex; j++)
            {
              C1DisplayColumn fdc = m_columns[j];
              if (fdc.HitTestExpressionGlyph(p))
              {
                m_owner.OpenExpressionEditorForm(fdc.DataColumn);
                return;
              }
            }
          }
          int lc = GetLeftCol(false);
          int rc = GetRightCol(false);

          for (int j = lc; j <= rc; j++)
          {
            C1DisplayColumn dc = m_columns[j];
            if (dc.HitTestExpressionGlyph(p))
            {
              m_owner.OpenExpressionEditorForm(dc.DataColumn);
              return;
            }
          }
        }
      }
		}

		/// <summary>
		/// NotifyRowResize may cancel the change. A caption drag sets the caption width to the
		/// pointer X minus the row left. Otherwise the value width is the pointer X minus (left +
		/// caption + padding), clamped to at least 3. Example: 300 - (10 + 120 + 5) = 165. AllRows
		/// sets the shared width, IndividualRows sets only the dragged row, and any other mode
		/// changes nothing.
		/// </summary>
		internal override void endHorizontalResizing()
		{
			ReleaseCapture();
			DrawHorizontalSizer (m_pointSizing);
			ResetClip();
			PopCursor();
			m_resizeType = ResizeType.None;

			Rectangle r = GetRecordSelectorRect(m_rowSize);

			CancelEventArgs e = new CancelEventArgs();
			m_owner.NotifyRowResize(e);
			if(e.Cancel)
				return;

			if(m_headerResize)
			{
				ViewCaptionWidth = m_pointSizing.X - r.Left;
			}
			else
			{
				int value = m_pointSizing.X - (r.Left + m_colHeaderWidth + m_padding);

				if(value < 3) 
					value = 3;
				
				switch(AllowRowSizing)
				{
					case RowSizingEnum.AllRows:
					{
						ViewColumnWidth = value;
						break;
					}
					case RowSizingEnum.IndividualRows:
					{
						m_rows[m_rowSize].Width = value;
						break;
					}
				}
			}

			OnSize(false);
			Invalidate();
			ResetTopBottomRow();
		}

    internal override void DrawCellLines(PaintEventArgs e, Rectangle r, C1DisplayColumn c)
		{
		}

    /// <summary>
    /// Clips drawing to the horizontal span of the data area.
    /// </summary>
    internal override void ClipRecordSelectors(PaintEventArgs e)
    {
      Rectangle r = ClientRect;
			r.X = m_dataRect.Left;
			r.Width = m_dataRect.Width;
			e.Graphics.SetClip(r);
		}
    
		/// <summary>
		/// With no rows, only the design strip is painted, with the StandardRow image, and only if
		/// it meets the clip rectangle.
		/// </summary>
		internal override void DrawVisibleRecordSelectors(PaintEventArgs e)
    {
      if(MaxRows > 0)
      {
        base.DrawVisibleRecordSelectors(e);
        return;
      }

      Rectangle r = getRecordSelectorDesignRect();
      if(!e.ClipRectangle.IntersectsWith(r))
      {
        return;
      }
     
      Style style = m_styleRecordSelector.Clone();
      Image image = (Image)m_owner.m_userResources[ImageResourcesEnum.StandardRow];
      
      style.Draw(e.Graphics, r, image);
    }

		/// <summary>
		/// Throws a localized exception when the cell is outside the displayed rows or columns;
		/// otherwise returns the value rectangle.
		/// </summary>
		public override Rectangle GetCellBounds(int row, int col)
		{
			if(row < GetTopRow() || row > GetBottomRow())
			{
				throw new Exception(C1Localizer.GetString("Row not visible"));
			}
			if(col < GetLeftCol(false) || col > GetRightCol(false))
			{
				throw new Exception(C1Localizer.GetString("Col not visible"));
			}
			return CellRect(row, col);
		}

		internal override Rectangle GetTipsRect(int stylerow, int stylecol)
		{
			return CellTextRect(stylerow,stylecol);
		}

		internal override void RemoveMarquee()
		{
			Update ();
		}

		/// <summary>
		/// Draws only in the owner's current view while it has focus, with at least one column and
		/// the current column visible. A dotted row border spans from the value text's left edge
		/// across the data area and is drawn on both a new owner Graphics and the paint Graphics.
		/// </summary>
		internal override void DrawMarquee (PaintEventArgs e)
		{
			if(m_shouldDrawMarquee && HasFocus)
			{
				if (m_owner.m_views.CurrentView != this)
					return;

				if(MaxCols <= 0)
					return;

				if(!m_columns[m_currentColumn].Visible)
					return;

				if(m_marquee == MarqueeEnum.DottedRowBorder)
				{
					int left = CellTextRect(m_currentRow, 0).X;
					Rectangle r = m_dataRect;
					r.X = left;
					r.Width -= left;
					r.Width += m_padding;
					r.Width --;
					r.Height --;

					Graphics g = m_owner.CreateGraphics();
					using(g)
					{
						ControlPaint.DrawFocusRectangle(g, r);
					}
					ControlPaint.DrawFocusRectangle(e.Graphics, r);
				}
				else
				{
					base.DrawMarquee (e);
				}
			}
		}
	}
}
