using System;
using System.Drawing;
using System.Windows.Forms;
using Grid.Editing;
using App.Drag;
using App.Grid;
using App.Grid.Styles;
using C1.Win.C1TrueDBGrid;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	/// <summary>
	/// The View object is a component of the layout that displays rows and columns from a 
	/// data source in a grid. It also has scroll and split bars associated with the grid so 
	/// the user can adjust the view to see the data.
	/// </summary>
	public partial class View
	{
		#region ** Methods

#if VIEW_OLDER_COPY // another copy of ComputeColumnPositions, built from the fuller one
		/// <summary>
		/// Lays the column into physical positions
		/// </summary>
		internal virtual void ComputeColumnPositions()
		{
			if(IsRTL)
			{
				// In right-to-left mode both the frozen and the scrolling columns count from zero,
				// without the left start offset used in left-to-right mode.
				int x=0;
				// first do frozen
				TrailingEdge = this.bv() - Inset;

				for(int i=0;i<=FrozenIndex;i++)
				{
					C1DisplayColumn c = Columns[i];
					if(c != null)
					{
						c.Left = x;
						// A hidden column still gets a Left value but takes up no width, so the
						// next visible column lands at the same position.
						if(c.Visible)
							x+=c.Width+c.ColumnDivider.Width;
					}
				}
				x=0;
				// then scroll area
				int nc = MaxCols;
				for(int i=FrozenIndex+1;i<nc;i++)
				{
					C1DisplayColumn c = Columns[i];
					// Columns marked Frozen beyond FrozenIndex are skipped and keep their earlier
					// Left value.
					if(c!=null && !c.Frozen)
					{
						c.Left = x;
						if(c.Visible)
							x+=c.Width+c.ColumnDivider.Width;
					}
				}
				return;
			}
			int pos = GetLeftStartPos();

			// call this so it allocates some extra space if necessary.
			TrailingEdge = this.bv() - Inset;


			int cnt = MaxCols;

			// first do frozen.
			for(int i=0;i<=FrozenIndex;i++)
			{
				C1DisplayColumn c = Columns[i];
				if(c!=null)
				{
					c.Left = pos;
					if(c.Visible)
						pos+=c.Width+c.ColumnDivider.Width;
				}
			}
			// the scroll area starts at zero once frozen columns take up space
			if(pos != GetLeftStartPos())
				pos = 0;

			// then scroll area
			for(int i=FrozenIndex+1;i<cnt;i++)
			{
				C1DisplayColumn c = Columns[i];
				if(c!=null && !c.Frozen)
				{
					c.Left = pos;
					if(c.Visible)
						pos+=c.Width+c.ColumnDivider.Width;
				}
			}
		}
#endif

#if VIEW_OLDER_COPY // another copy of ComputeRowPositions, built from the fuller one
		/// <summary>
		/// Lays the row into physical positions
		/// </summary>
		internal virtual void ComputeRowPositions()
		{
			int pos = 0;
			ContentHeight=0;
			if(Rows.Count == 0)
				return;
			// Only rows that are both loaded and within MaxRows get positions.
			int r = System.Math.Min(MaxRows,Rows.Count);
			for(int i=0; i<r; i++)
			{
				ViewRow row = Rows[i];
				if(row != null)
				{
					row.Top = pos;
					// Hidden rows share a Top value with the next row and do not add to
					// ContentHeight.
					if(row.internalVisible)
					{
						int rowHeight = GetRowHeight(i);
						pos += rowHeight;
						ContentHeight += rowHeight;
					}
				}
			}
		}
#endif

		/// <summary>
		/// Grab total visible column width and record it for springing changes
		/// </summary>
		internal void ComputeSpringRatios()
		{
			springTotalWidth = 0;
			// The data area width recorded here is the baseline that SpringColumns later scales
			// against.
			springAvailableWidth = DataArea.Width;
	
			for(int i=0; i<MaxCols; i++)
			{
				C1DisplayColumn c = Columns[i];
				if(c != null && c.Visible && c.AllowSizing)
					springTotalWidth += c.Width;
			}
			// Calculate the current spring ratio for each visible column.
			for(int i=0; i<MaxCols; i++)
			{
				C1DisplayColumn c = Columns[i];
				if(c != null && c.Visible && c.AllowSizing)
				{
					// The ratios of the sizable visible columns add up to 1. If no column is
					// visible and sizable, this line never runs, so the zero total is never used
					// as a divisor.
					c.SpringRatio = (float)(c.Width) / (float)(springTotalWidth);
				}
			}
		}

#if VIEW_OLDER_COPY // another copy of SpringColumns, built from the fuller one
		/// <summary>
		/// This sizes all the columns based on the distance the splitter (>) is moved
		/// This is used to calculate new column sizes based on their spring ratio
		/// </summary>
		internal virtual void SpringColumns(Rectangle oldrect, Rectangle newrect)
		{
			if(!Grid.ql)
				return;

			// The record selector width is taken out first, so only the data columns share the new
			// width.
			int width = newrect.Width - StatusWidth;
			int remWidth = width;

			for(int i=0;i<MaxCols;i++)
			{
				C1DisplayColumn c = Columns[i];
				if(c!=null && c.Visible && c.AllowSizing)
				{
					// A recorded available width of zero would divide by zero, so those columns
					// are left at their current width.
					if(springAvailableWidth != 0)
					{
/* The main formula:
 *    To resize the column we proportion the current available width
 *    against the width recorded earlier, then apply the column's
 *    spring ratio so the columns grow proportionately.
 */						int springW = (int)((float)(width) / (float)(springAvailableWidth) * springTotalWidth * c.SpringRatio);
						// if the final springW is smaller set the column to the min
						// if MinWidth = 0, we are ignoring it
						if((c.MinWidth != 0 && springW > c.MinWidth) || c.MinWidth == 0)
						{
							c.b(springW);
							remWidth -= springW;
						}
						else if(c.MinWidth != 0 && springW <= c.MinWidth)
						{
							c.b(c.MinWidth);
						}
					}
				}
			}
			this.InvalidateHost();
		}
#endif

#if VIEW_OLDER_COPY // another copy of ClipRecordSelectors, built from the fuller one
		/// <summary>
		/// Clips the record selectors if the viewing area is small enough.
		/// </summary>
		internal virtual void ClipRecordSelectors(PaintEventArgs e)
		{
			Rectangle r = this.DataArea;
			r.X = this.ClientArea.X;
			r.Width = this.StatusWidth;
			
			if (IsRTL)
			{
				r.X = this.ClientArea.Right - this.StatusWidth;
			}
			
			e.Graphics.SetClip(r);
		}
#endif

#if VIEW_OLDER_COPY // another copy of DrawEmptyRecSelectors, built from the fuller one
		/// <summary>
		/// Draws the empty record selectors (the empty space below the records)
		/// </summary>
		internal virtual void DrawEmptyRecSelectors(PaintEventArgs e)
		{
			Rectangle r;
			int row;

			if (this.Rows.Count > 0)
			{
				row = GetBottomRow();
				r = GetRecordSelectorRect(row);
				// The empty selectors start just below the last displayed row; with no rows they
				// start at the top of the data area.
				r.Y = r.Bottom;
			}
			else
			{
				r = this.ClientRect;
				r.Y = this.DataArea.Top;
				r.Width = this.StatusWidth;
			}

			r.Height = RowHeight;

			Image image;

			// If the first empty slot already reaches past the data area, a single selector is
			// still drawn and left to be clipped.
			if (r.Bottom < this.DataArea.Bottom)
			{
				while (r.Top < this.DataArea.Bottom)
				{
					image = (Image)Grid.b5[(object)CursorIds.RecordEmpty];
					this.RecordSelectorStyle.a(e.Graphics, r, image);
					r.Offset(0, RowHeight);
				}
			}
			else
			{
				image = (Image)Grid.b5[(object)CursorIds.RecordEmpty];
				this.RecordSelectorStyle.a(e.Graphics, r, image);
				r.Offset(0, RowHeight);
			}
		}
#endif

		internal void DrawRecordSelectorBackground(Graphics g, Rectangle r)
		{
			Image Morigin = (Image)Grid.b5[(object)CursorIds.RecordSelector];
			Style SD = this.RecordSelectorStyle.f();

			if (this.Grid.c2 == FlatModeEnum.Popup && this.cellStateProvider.TrackHit(CellPopupKinds.RecordSelector, r, 0, -1))
				SD.Borders.BorderType = BorderTypeEnum.Raised;

			SD.ForegroundImage = Morigin;

			if (Grid.Renderer != null)
			{
				int col = this.Grid.rx.IndexOf(this);
				GridRenderer.CellType cellType = GridRenderer.CellType.RecordSelector;
				C1.Win.C1TrueDBGrid.Styles.DrawCellFlags flags = this.Grid.a(g, r, col, -1, -1, "", SD, cellType);
				// The renderer returns the parts it drew itself, and the style draws only the
				// remaining parts so nothing is painted twice.
				SD.a(g, r, "", false, false, (Styles.DrawCellFlags)((int)Styles.DrawCellFlags.All & ~(int)flags));
			}
			else
				SD.a(g, r, "", false, false);
		}

		/// <summary>
		/// Draws the specified record selector.
		/// </summary>
		internal void DrawRecordSelector(Graphics g, int row, Rectangle bounds)
		{
			Rectangle r = this.GetRecordSelectorRect(row);
        
			if (bounds.IntersectsWith(r))
			{
				bool draw_error = HasRowError(row);

				Style SD = RecordSelectorStyle.f();

				if (IsRTL)
				{
					// flip the borders (right should be left and vice versa)
					int tmp = SD.Borders.Left;
					SD.Borders.Left = SD.Borders.Right;
					SD.Borders.Right = tmp;
				}

				if (this.Grid.c2 == FlatModeEnum.Popup && this.cellStateProvider.TrackHit(CellPopupKinds.RecordSelector, r, 0, row))
					SD.Borders.BorderType = BorderTypeEnum.Raised;
	
				// the selector is armed while the left button is held down over it
				bool armed = false;

				System.Drawing.Point rgb = new System.Drawing.Point(Control.MousePosition.X, Control.MousePosition.Y);
				System.Drawing.Point form = this.Grid.PointToClient(rgb);
				// The selector is armed only while the mouse is over it with the left button held,
				// outside the None interaction state.
				if (r.Contains(form) && Control.MouseButtons == MouseButtons.Left && this.ResizeMode != InteractionState.None)
					armed = true;

				System.Drawing.Image picture = null;

				// The add-new row always shows the add-new image, even when it is the current row.
				if (this.IsAddNewRowIndex(row))
				{
					picture = this.GetCurrentRecordImage();
				}
				else
				{
					if (this.CurrentRow == row)
					{
						// The current row shows the editing image while the grid reports editing,
						// and otherwise the current-record image.
						if (this.Grid.ak())
							picture = this.GetEditingRecordImage();
						else
						{
							picture = this.GetDefaultRecordImage();
							if (IsRTL)
							{
								SD.d().a(Styles.AttributeFlags.ForegroundImagePos, ForeGroundPicturePositionEnum.Far);
							}
						}
					}
					else
						picture = (Image)Grid.b5[(object)CursorIds.RecordEmpty];
				}

				if (draw_error)
				{
					SD.d().a(Styles.AttributeFlags.AlignImage, Styles.AlignImageEnum.Left);
				}

				SD.ForegroundImage = picture;

				if (this.Grid.Renderer != null)
				{
					int col = this.Grid.rx.IndexOf(this);
					GridRenderer.CellType cellType = GridRenderer.CellType.RecordSelector;
					if (armed)
						cellType = GridRenderer.CellType.RecordSelectorSelected;
					C1.Win.C1TrueDBGrid.Styles.DrawCellFlags flags = this.Grid.a(g, r, col, row, -1, "", SD, cellType);
					SD.a(g, r, "", false, armed, (Styles.DrawCellFlags)((int)Styles.DrawCellFlags.All & ~(int)flags));
				}
				else
					SD.a(g, r, "", false, armed, ClientRect);

				if (draw_error)
				{
					// The error icon is drawn last so it sits on top of the selector contents.
					Rectangle er = this.g(r);
					g.DrawImage(Grid.df, er.Left, er.Top);
				}
			}
		}

#if VIEW_OLDER_COPY // another copy of DrawVisibleRecordSelectors, built from the fuller one
		/// <summary>
		/// Draws all visible record selectors
		/// </summary>
		internal virtual void DrawVisibleRecordSelectors(PaintEventArgs e)
		{
			try
			{
				if (this.MaxRows > 0 && this.VisibleCols > 0)
				{
					// The i >= 0 test stops the loop when GetTopRow returns a negative value.
					for (int i = this.GetTopRow() ; i >= 0 && i <= this.GetBottomRow() ; i++)
					{
						if (this.Rows.Count > 0 && i < this.Rows.Count)
						{
							ViewRow row = Rows[i];

							if(row.internalVisible)
							{
								this.DrawRecordSelector(e.Graphics, i, e.ClipRectangle);
							}
						}
					}
				}
			}
			catch(ArgumentOutOfRangeException)
			{
				// Here when the row count changes while drawing.
				// ignore the error and go on.
			}
		}
#endif

#if VIEW_OLDER_COPY // another copy of DrawCaption, built from the fuller one
		private void DrawCaption(PaintEventArgs A_0)
		{
			// If you don't want a caption, don't draw it.
			if(this.Caption.Length > 0)
			{
				Rectangle r = this.ClientRect;
				r.Height = this.CaptionHeight;

				if(A_0.ClipRectangle.IntersectsWith(r))
				{
					Style CS = this.CaptionStyle;

					if(!this.Grid.ContainsFocus && this.Grid.rs)
						CS = this.CaptionInactiveStyle;

					CS.a(A_0.Graphics, r, this.Caption);
				}
			}
		}
#endif

		/// <summary>
		/// Gets the add-new record image, falling back to the default image set.
		/// </summary>
		/// <returns></returns>
		private System.Drawing.Image GetCurrentRecordImage()
		{
			System.Drawing.Image image = (System.Drawing.Image)Grid.b5[(object)CursorIds.RecordAddNew];

			if (image == null)
				image = (System.Drawing.Image)Grid.b4[(object)CursorIds.RecordAddNew];

			return image;
		}

		/// <summary>
		/// Gets the editing record image, falling back to the default image set.
		/// </summary>
		/// <returns></returns>
		private System.Drawing.Image GetEditingRecordImage()
		{
			System.Drawing.Image image = (System.Drawing.Image)Grid.b5[(object)CursorIds.RecordEditing];

			if (image == null)
				image = (System.Drawing.Image)Grid.b4[(object)CursorIds.RecordEditing];

			return image;
		}

		/// <summary>
		/// Gets the current record image, falling back to the default image set.
		/// </summary>
		/// <returns></returns>
		private System.Drawing.Image GetDefaultRecordImage()
		{
			System.Drawing.Image image = (System.Drawing.Image)Grid.b5[(object)CursorIds.RecordCurrent];

			if (image == null)
				image = (System.Drawing.Image)Grid.b4[(object)CursorIds.RecordCurrent];

			return image;
		}

		/// <summary>
		/// Draws the upper left corner and the bottom left corner.
		/// </summary>
		private void DrawRecordSelectorFrames(PaintEventArgs A_0)
		{
			Rectangle r;
			int cols = this.VisibleCols;

			if (this.HasColumnHeaders && cols > 0)
			{
				// -1 is the top left record selector
				r = this.GetRecordSelectorRect(-1);
				if (A_0.ClipRectangle.IntersectsWith(r))
				{
					Image image = (Image)this.Grid.b5[(object)CursorIds.CornerTopLeft];

					if (this.Grid.Renderer != null)
					{
						int col = this.Grid.rx.IndexOf(this);
						this.Grid.a(A_0.Graphics, r, col, -1, -1, "", this.RecordSelectorStyle, GridRenderer.CellType.TopLeft);
						this.RecordSelectorStyle.a(A_0.Graphics, r, image, Styles.DrawCellFlags.Content);
					}
					else
						this.RecordSelectorStyle.a(A_0.Graphics, r, image);
				}
			}

			if (this.HasFooter && cols > 0)
			{
				// -2 is the bottom left record selector
				r = this.GetRecordSelectorRect(-2);
				if (A_0.ClipRectangle.IntersectsWith(r))
				{
					Image image = (Image)this.Grid.b5[(object)CursorIds.CornerBottomLeft];

					if (this.Grid.Renderer != null)
					{
						int col = this.Grid.rx.IndexOf(this);
						this.Grid.a(A_0.Graphics, r, col, -2, -1, "", this.RecordSelectorStyle, GridRenderer.CellType.BottomLeft);
						this.RecordSelectorStyle.a(A_0.Graphics, r, image, Styles.DrawCellFlags.Content);
					}
					else
					{
						Pen pen = new Pen(SystemColors.ControlDark);
						A_0.Graphics.DrawLine(pen, r.Left, r.Top, r.Right, r.Top);
						// The top pixel row is kept for the separator line, so the selector is
						// drawn one pixel lower and shorter.
						r.Y++;
						r.Height--;
						this.RecordSelectorStyle.a(A_0.Graphics, r, image);
						A_0.Graphics.DrawLine(pen, r.Left, r.Bottom-1, r.Right, r.Bottom-1);
						pen.Dispose();
					}
				}
			}
			// Clipping to the selector column is done before the row selectors are drawn, so they
			// stay out of the caption and header areas.
			this.ClipRecordSelectors(A_0);
			this.DrawVisibleRecordSelectors(A_0);
			if (this.Grid.c1 == true && cols > 0)
			{
				this.DrawEmptyRecSelectors(A_0);
			}
		}

		/// <summary>
		/// Draws the border (decoration) of the view
		/// </summary>
		private void DrawViewBorder(PaintEventArgs A_0)
		{
			if (this.borderSide == Border3DSide.None || this.Grid == null)
				return;

			Border3DStyle style = this.BorderStyle;
			int width = 1;

			// The DrawBorder3D method doesn't draw the correct size border
			//	when using the following four border types, so they get a width of two.
			if (style == Border3DStyle.Raised ||
				style == Border3DStyle.Etched ||
				style == Border3DStyle.Bump ||
				style == Border3DStyle.Sunken)
			{
				width = 2;
			}

			Rectangle r = this.ClientRect;
			
			// Each chosen side moves outward by the border width, so the border is drawn outside
			// ClientRect.
			if ((this.borderSide & Border3DSide.Left) != Border3DSide.None)
			{
				r.X -= width;
				r.Width += width;
			}

			if ((this.borderSide & Border3DSide.Right) != Border3DSide.None)
			{
				r.Width += width;
			}

			if ((this.borderSide & Border3DSide.Top) != Border3DSide.None)
			{
				r.Y -= width;
				r.Height += width;
			}

			if ((this.borderSide & Border3DSide.Bottom) != Border3DSide.None)
			{
				r.Height += width;
			}

			ControlPaint.DrawBorder3D(A_0.Graphics, r, style, this.BorderSide);
		}

#if VIEW_OLDER_COPY // another copy of IsRTL, built from the fuller one
		/// <summary>
		/// Whether or not we are in RTL mode
		/// </summary>
		internal bool IsRTL
		{
			get { return Grid != null && Grid.IsRTL; }
		}
#endif

#if VIEW_OLDER_COPY // another copy of GetColumnHeaderStyle, built from the fuller one
		/// <summary>
		/// Called before a column header is drawn, allowing us to modify the appearance as needed.
		/// </summary>
		internal virtual Style GetColumnHeaderStyle(C1DisplayColumn dc)
		{
			// make a copy
			return dc.HeadingStyle.f();
		}
#endif

		/// <summary>
		/// Gets the width of our headers: depends on sort and snap.
		/// </summary>
		private int GetHeaderIconsWidth(C1DisplayColumn A_0)
		{
			int w = 0;
			// Size holder for the sort arrow
			if (this.Grid.AllowSort)
				w += ((Bitmap)Grid.b4[(object)CursorIds.SortAscending]).Width;
			// This represents the size of the button on the sizeBar
			if(((SortableColumn)A_0).d())
				w += ((Bitmap)Grid.b4[(object)CursorIds.SizeBar]).Width;

			return w;
		}

		/// <summary>
		/// Automatically changes alignment according to RTL needs.
		/// </summary>
		private AlignHorzEnum GetMirroredAlignment(AlignHorzEnum A_0, System.Type A_1, bool A_2)
		{
			AlignHorzEnum d = A_0;

			// the DataType parameter leaves text centered
			if (this.Grid.RightToLeft == RightToLeft.Yes &&
				(A_2 || A_1 != typeof(string)))
			{
				if (d == AlignHorzEnum.Near)
					d = AlignHorzEnum.Far;
				else if (d == AlignHorzEnum.Far)
					d = AlignHorzEnum.Near;
			}

			return d;
		}

#if VIEW_OLDER_COPY // another copy of DrawColumnHeader, built from the fuller one
		/// <summary>
		/// Draws the specified column header.
		/// </summary>
		internal void DrawColumnHeader(Graphics A_0, int A_1, Rectangle A_2)
		{
			C1DisplayColumn dc	= (C1DisplayColumn)this.Columns[A_1];

			if (dc != null && dc.Visible)
			{
				Rectangle r = GetColumnHeadingRect(A_1);
				if (A_2.IntersectsWith(r))
				{
					Style HS = this.GetColumnHeaderStyle(dc);

					// set the flat appearance if the mouse button is currently down on 
					// it and the mouse pointer has not left it.
					if (this.DragMode == CellAction.HeaderPressed && A_1 == this.ActiveHeaderColumn)
						HS.Borders.BorderType = BorderTypeEnum.Flat;
					else
					{
						if (this.Grid.c2 == FlatModeEnum.Popup && this.cellStateProvider.TrackHit(CellPopupKinds.ColumnHeader, r, A_1, 0))
							HS.Borders.BorderType = BorderTypeEnum.Raised;
					}

					if(!dc.HeaderDivider)
						HS.Borders.Right = 0;
					// The left border is removed when the previous column has no header divider,
					// so two adjacent headers never draw a double edge. The first visible column
					// is left out because it has no previous column.
					if(A_1 != this.FindVisibleColumn(0) && !this.Columns[A_1-1].HeaderDivider)
						HS.Borders.Left = 0;

					// If the sort arrow is there, weave it in.
					Image picture = null;

					if(this.Grid.sy)
					{
						if (dc.y.ab == SortDirEnum.Ascending)
							picture = (Image)Grid.b4[(object)CursorIds.SortAscending];
						else if (dc.y.ab == SortDirEnum.Descending)
							picture = (Image)Grid.b4[(object)CursorIds.SortDescending];
					}

					if (picture != null)
					{
						HS.ForegroundImage = picture;
						if (IsRTL)
							HS.ForeGroundPicturePosition = ForeGroundPicturePositionEnum.LeftOfText;
						else
							HS.ForeGroundPicturePosition = ForeGroundPicturePositionEnum.RightOfText;
					}

					if (IsRTL)
					{
						// the DataType parameter leaves text centered
						HS.HorizontalAlignment = this.GetMirroredAlignment(HS.HorizontalAlignment, dc.y.DataType, true);
					}
										

					bool hot = false;
					bool highlight = false;
					Point rgb = new Point(Control.MousePosition.X,Control.MousePosition.Y);
					System.Drawing.Point form = this.Grid.PointToClient(rgb);					

					if (this.isHeaderHover && r.Contains(form) && A_2.Contains(form) && this.ResizeMode != InteractionState.None)
					{
						hot = true;
						if (Control.MouseButtons == MouseButtons.Left)
						{
							highlight = true;
						}
					}

					Image imageSizeBar = null;

					if(((SortableColumn)dc).d() && dc.k())
						imageSizeBar = (Image)Grid.b4[(object)CursorIds.SizeBar];
					else if(hot && ((SortableColumn)dc).d())
						imageSizeBar = (Image)Grid.b4[(object)CursorIds.SizeBarHot];

					// If the sizebar is going to be greater than the cell
					// we won't bother drawing it since it would look weird
					if (imageSizeBar!=null && (imageSizeBar.Width+2) > r.Width)
						imageSizeBar=null;

					if(imageSizeBar != null)
					{
						// So the actual text won't draw over top of the image
						HS.Padding.Right += imageSizeBar.Width;
					}

					if(this.Grid.Renderer!=null)
					{
						int col = this.Grid.rx.IndexOf(this);
						GridRenderer.CellType ct = GridRenderer.CellType.ColumnHeader;
						if(hot)
							ct = GridRenderer.CellType.ColumnHeaderHot;
						if(highlight)
							ct = GridRenderer.CellType.ColumnHeaderSelected;
						C1.Win.C1TrueDBGrid.Styles.DrawCellFlags flags = this.Grid.a(A_0, r, col, -1, A_1, dc.y.Caption, HS, ct);
						HS.a(A_0, r, dc.y.Caption, hot, highlight, ((dc.Frozen) ? this.FrozenBounds : this.HeaderArea), (Styles.DrawCellFlags)((int)Styles.DrawCellFlags.All & ~(int)flags));
					}
					else
						HS.a(A_0, r, dc.y.Caption, hot, highlight, ((dc.Frozen) ? this.FrozenBounds : this.HeaderArea));

					if(imageSizeBar != null)
					{
						HS.Padding.Right -= imageSizeBar.Width;
						Rectangle sizeRect = new Rectangle(
							r.Right - HS.Padding.Right - HS.Borders.Right - imageSizeBar.Width,
							r.Top + HS.Borders.Top + HS.Padding.Top + 2,
							imageSizeBar.Width, r.Height - 4);
						
						// Used for height change
						dc.a(sizeRect);

						if(sizeRect.Height > imageSizeBar.Size.Height)
						{
							int offset = (sizeRect.Height - imageSizeBar.Size.Height) /2;
							sizeRect.Y += offset;
							sizeRect.Height = imageSizeBar.Size.Height;
						}

						A_0.DrawImageUnscaledAndClipped(imageSizeBar, sizeRect);
					}
					else
						dc.a(new Rectangle());

					if (this.DesignMode && A_1 == this.DesignFocusColumn)
					{
						Pen pen = new Pen(Color.Red, 2.0F);
						A_0.DrawRectangle(pen, r);
						pen.Dispose();
					}
				}
			}
		}
#endif

#if VIEW_OLDER_COPY // another copy of DrawColumnHeaders, built from the fuller one
		/// <summary>
		/// Draws the column headers.
		/// </summary>
		internal virtual void DrawColumnHeaders(PaintEventArgs e)
		{
			if (this.HasColumnHeaders)
			{
				e.Graphics.SetClip(this.HeaderArea);

				for(int i = this.GetLeftColIndex();i <= this.GetRightCol();i++)
				{
						this.DrawColumnHeader(e.Graphics, i, e.ClipRectangle);
				}

				// Frozen headers are drawn after the scrolling ones with their own clip, so they
				// paint over any scrolled header beneath them.
				if (this.FrozenIndex > -1 && this.FrozenBounds.Width > 0 && this.FrozenBounds.Height > 0)
				{
					e.Graphics.SetClip(this.FrozenBounds);
					for(int i = 0;i <= this.FrozenIndex;i++)
					{
						this.DrawColumnHeader(e.Graphics, i, e.ClipRectangle);
					}
				}
			}
		}
#endif

#if VIEW_OLDER_COPY // another copy of DrawColumnFooter, built from the fuller one
		/// <summary>
		/// Draws the specified footer
		/// </summary>
		internal void DrawColumnFooter(Graphics gr, int col, Rectangle clip)
		{
			using (Pen pen = new Pen(SystemColors.ControlDark))
			{
				C1DisplayColumn dc = Columns[col];

				if (dc != null && dc.Visible)
				{
					Rectangle r = this.GetColumnFooterRect(col);
					if (clip.IntersectsWith(r))
					{
						Style FS = dc.FooterStyle.f();

						if (this.DragMode == CellAction.FooterPressed && col == this.ActiveHeaderColumn)
							FS.Borders.BorderType = BorderTypeEnum.Flat;
						else
						{
							if (this.Grid.c2 == FlatModeEnum.Popup && this.cellStateProvider.TrackHit(CellPopupKinds.ColumnFooter, r, col, 0))
								FS.Borders.BorderType = BorderTypeEnum.Raised;
						}
					
						if(!dc.FooterDivider)
							FS.Borders.Right = 0;

						if(col != this.FindVisibleColumn(0) && !this.Columns[col-1].FooterDivider)
							FS.Borders.Left = 0;

						if (IsRTL)
						{
							FS.HorizontalAlignment = this.GetMirroredAlignment(FS.HorizontalAlignment, dc.y.DataType, true);
						}

						// Separator line above the footer.
						gr.DrawLine(pen, r.Left, r.Top, r.Right, r.Top);
						// The cell is moved down one pixel below the separator line, so the footer
						// style does not paint over it.
						r.Y++;
						r.Height--;

						bool mouseDown = false;
						Point rgb = new Point(Control.MousePosition.X,Control.MousePosition.Y);
						System.Drawing.Point form = this.Grid.PointToClient(rgb);
						if (r.Contains(form) && clip.Contains(form))
						{
							if (Control.MouseButtons == MouseButtons.Left)
								mouseDown = true;
						}

						// OS-themed borders: widen the cell when the column footer divider is off
						if (dc.FooterDivider==false && this.Grid.c2 == FlatModeEnum.System && ThemeRenderer.IsVisualStylesSupported())
							r.Width += 3;

						FS.a(gr, r, dc.y.FooterText, false, mouseDown, ((dc.Frozen) ? this.ColumnRect : this.FooterArea));

						gr.DrawLine(pen, r.Left, r.Bottom -1, r.Right, r.Bottom-1);
					}
				}
			}
		}
#endif

#if VIEW_OLDER_COPY // another copy of DrawColumnFooters, built from the fuller one
		/// <summary>
		/// Draws the column footers.
		/// </summary>
		internal virtual void DrawColumnFooters(PaintEventArgs e)
		{
			if (this.HasFooter)
			{
				if (this.FrozenIndex > -1)
				{
					for (int i = 0 ; i <= this.FrozenIndex ; i++)
					{
						this.DrawColumnFooter(e.Graphics, i, e.ClipRectangle);
					}
				}

				e.Graphics.SetClip(this.FooterArea);
				for(int i = this.GetLeftColIndex();i <= this.GetRightCol();i++)
				{
						this.DrawColumnFooter(e.Graphics, i, e.ClipRectangle);
				}
			}
		}
#endif

 		internal int GetScrollBarAllowance(int A_0, int A_1, bool A_2, bool A_3, bool A_4)
		{
			int size = 0;

			// The allowance is the vertical scroll bar width only when the first flag is set and
			// at least one of the other two is; the two int arguments are not used.
			if (A_2 && (A_3 || A_4))
				size = SystemInformation.VerticalScrollBarWidth;

			return size;
		}

#if VIEW_OLDER_COPY // another copy of DrawMarquee, built from the fuller one
		/// <summary>
		/// Draws the cell marquee (focus indicator)
		/// </summary>
		internal virtual void DrawMarquee(PaintEventArgs e)
		{
			if (this.MarqueeVisible && this.HasFocus && this.Grid.ru.s() == this && this.MaxCols > 0)
			{
				Rectangle r = CellTextRect(CurrentRow, CurrentCol);
				C1DisplayColumn dc = (C1DisplayColumn)Columns[CurrentCol];

				// A hidden current column draws no marquee.
				if (!dc.Visible)
					return;

				if (dc.ButtonText)
					r.Inflate(-1,-1);

				if(CurrentCol <= FrozenIndex)
					r.Intersect(this.FrozenArea);
				else
					r.Intersect(this.DataArea);

				MarqueeEnum mq = MarqueeMode;
				// Toggle columns with a floating editor, and button-text columns, always fall back
				// to the dotted cell border.
				if ((mq == MarqueeEnum.FloatingEditor && IsCurrentToggleColumn()) || dc.ButtonText)
					mq = MarqueeEnum.DottedCellBorder;

				switch(mq)
				{
					case MarqueeEnum.DottedCellBorder:
						ControlPaint.DrawFocusRectangle(e.Graphics, r);
						break;

					case MarqueeEnum.DottedRowBorder:
						// The row border spans from the first column (frozen or not)
						// to the right-most visible column.
						Rectangle rec = this.DataArea;
						if (this.FrozenIndex > -1)
							rec = Rectangle.Union(this.DataArea, this.FrozenArea);
						Rectangle rec2 = CellTextRect(CurrentRow, GetRightCol());

						r.X = rec.X;
						r.Width = rec2.Right - rec.Left;

						int diff = 0;
						int offset = this.GetRowMarqueeOffset();
						// The row rectangle never starts left of the offset returned by
						// GetRowMarqueeOffset; its right edge stays where it was.
						if (offset > r.X)
						{
							diff = offset - r.X;
							r.X = offset;
							r.Width -= diff;
						}
						
						// The focus rectangle is drawn both on a new graphics of the grid
						// and on the paint graphics.
						Graphics g = this.Grid.CreateGraphics();
						using (g)
						{
							ControlPaint.DrawFocusRectangle(g, r);
						}

						ControlPaint.DrawFocusRectangle(e.Graphics, r);
						break;

					case MarqueeEnum.HighlightRowRaiseCell:
						Pen black = new Pen(Color.Black,1.0f);
						Pen color = new Pen(this.GetSellaRexForColumn(this.CurrentRow, (C1DisplayColumn)this.Columns[this.CurrentCol]).ForeColor,1.0f);
						e.Graphics.DrawLine(color,r.Left,r.Bottom,r.Left,r.Top);
						e.Graphics.DrawLine(color,r.Left,r.Top,r.Right,r.Top);
						e.Graphics.DrawLine(black,r.Right,r.Top,r.Right,r.Bottom);
						e.Graphics.DrawLine(black,r.Right,r.Bottom,r.Left,r.Bottom);
						black.Dispose();
						color.Dispose();
						break;

					case MarqueeEnum.SolidCellBorder:
						Pen pen = new Pen(Color.Black,1.0f);
						// The rectangle is shrunk by one so the outline stays inside the cell.
						r.Width -= 1;
						r.Height -= 1;
						e.Graphics.DrawRectangle(pen,r);
						pen.Dispose();
						break;
				}
			}
		}
#endif

#if VIEW_OLDER_COPY // another copy of GetRowMarqueeOffset, built from the fuller one
		internal virtual int GetRowMarqueeOffset()
		{
			return 0;
		}
#endif

		/// <summary>
		/// Draws the scrollbar boxes created by the double scrollbars feature.
		/// </summary>
		private void DrawSplitterArea(PaintEventArgs A_0)
		{
			if (this.HorizontalScrollBar.Visible && this.VerticalScrollBar.Visible)
			{
				Rectangle r	= this.ClientArea;
				r.Width		= VerticalScrollBar.Width;
				r.Height	= HorizontalScrollBar.Height;
				r.Y			= this.ClientArea.Bottom - r.Height;

				if(!this.IsRTL)
					r.X		= this.ClientArea.Right - r.Width;
				else
					r.X		= this.ClientArea.X;

				Brush brush = SystemBrushes.ScrollBar;

				if(XpTheme)
					brush = SystemBrushes.Control;
	
				A_0.Graphics.FillRectangle(brush, r);
			}

			// draw vertical split sizer
			if (AllowVerticalSplit && VerticalScrollBar.Visible)
			{
				A_0.Graphics.FillRectangle(SystemBrushes.Control, RectVertSplitSizer);
				ControlPaint.DrawBorder3D(A_0.Graphics, RectVertSplitSizer, Border3DStyle.Raised);
			}

			// draw horizontal split sizer
			if (AllowHorizontalSplit && HorizontalScrollBar.Visible)
			{
				A_0.Graphics.FillRectangle(SystemBrushes.Control, this.RectHorzSplitSizer);
				ControlPaint.DrawBorder3D(A_0.Graphics, RectHorzSplitSizer, Border3DStyle.Raised);
			}
		}

#if VIEW_OLDER_COPY // another copy of DrawCellLines, built from the fuller one
		/// <summary>
		/// Draw horizontal and vertical cell seperator lines from the display column.
		/// </summary>
		internal virtual void DrawCellLines(PaintEventArgs e, Rectangle r, C1DisplayColumn c)
		{
			// The dividers are drawn on the last pixel row and column inside the cell.
			r.Height--; r.Width--;

			RowDivider.a(e.Graphics, r);
			c.ColumnDivider.a(e.Graphics, r, IsRTL);
		}
#endif

		/// <summary>
		/// Gets the style a particular column would use for a row cell.
		/// </summary>
		internal Style GetSellaRexForColumn(int A_0, C1DisplayColumn A_1)
		{
			return this.ResolveSellaRexForColumn(A_0, A_1, false, false);
		}

		/// <summary>
		/// Gets the style a particular column would use for a row cell.
		/// </summary>
		internal Style ResolveSellaRexForColumn(int row, C1DisplayColumn col, bool fetchRowStyles, bool specificRowStyleAccess = false)
		{
			Style finalStyle = null;
			int azv = this.Columns.IndexOf(col);

			if (azv >= 0 && row < this.Rows.Count)
			{				
				// The cell value is turned to text so the column style can pick a matching style
				// from the cell content.
				finalStyle = this.ResolveSellaRex( row, azv, GetData(row, col).ToString(), fetchRowStyles, false, specificRowStyleAccess );
			}
			// An unknown column or a row past the end falls back to a copy of the base style, so
			// callers never receive null.
			if (finalStyle == null)
				finalStyle = this.BaseStyle.f();
            
			return finalStyle;
		}

		/// <summary>
		/// Gets the style a particular column would use for a row cell.
		/// </summary>
		protected internal virtual Style GetSellaRex(int row, int col, string celltext)
		{
			return this.ResolveSellaRex(row, col, celltext, false, false, false);
		}

#if VIEW_OLDER_COPY // another copy of activeMarqueeCol, built from the fuller one
		internal virtual bool activeMarqueeCol(int col)
		{
			return (col == CurrentCol);
		}
#endif

		/// <summary>
		/// Gets the style a particular column would use for a row cell.
		/// </summary>
		internal Style ResolveSellaRex(int row, int col, string celltext, bool fetchRowStyles, bool specificRowStyleAccess = false, bool inheritFromClassic = false )
		{
			bool MarqueeRow = (row == this.CurrentRow);

			bool currentCol = activeMarqueeCol(col);

			SellaRexFlag flags = SellaRexFlag.NormalCell;

			Style CS = this.BaseStyle.f();

			C1DisplayColumn dc = (C1DisplayColumn)this.Columns[col];

			// alternating row styles
			if (this.AlternatingRows)
			{
				if (row % 2 == 0)
					CS.a(this.EvenRowStyle, false);
				else
					CS.a(this.OddRowStyle, false);
			}

			// The column style is merged after the alternating style, and the row and state styles
			// after that, so later merges override earlier ones.
			CS.a(dc.Style, true);
			
			if (this.RowStylesEnabled)
			{
				// By default the row style is fetched fresh; with inheritFromClassic only a row
				// already in RowCache contributes, and a row missing from the cache adds nothing.
				if (!inheritFromClassic)
				{
					this.FetchRowStyle(row);				
					CS.a(this.AddRowStyle, true);
				}
				else if (this.RowCache.ContainsKey(row))
				{
					CS.a((Style)this.RowCache[row], true);
				}									
			}

			bool highlightRow = false;
			bool SelectedRow = false;

			// Row-style fetching skips selection and highlight, so those styles never reach the
			// result when fetchRowStyles is true.
			if (!fetchRowStyles)
			{
				if (this.Grid.bv.IndexOf(row) != -1)
					SelectedRow = true;

				// When this grid flag is set, a row highlights only if both the column condition
				// and the row selection hold; otherwise either one is enough.
				if (this.Grid.bx)
				{
					if (dc.y.ah & SelectedRow)
						highlightRow = true;
				}
				else if (dc.y.ah | SelectedRow)
					highlightRow = true;
			}

			bool DoHighLight = false;

			if(MarqueeMode == MarqueeEnum.HighlightRow || MarqueeMode == MarqueeEnum.HighlightRowRaiseCell)
				DoHighLight = true;

			// Row highlighting takes precedence over the current-cell style; a highlighted row
			// never receives CurrentSellaRex here, even when it is the marquee row.
			if (highlightRow)
				CS.a(this.DropDownStyle, false);
			else if (!specificRowStyleAccess && MarqueeRow) 
				if(DoHighLight  || (MarqueeMode == MarqueeEnum.HighlightCell && currentCol && this.HasFocus && this.Grid.ru.s() == this))
					CS.a(this.CurrentSellaRex, false);

			if (SelectedRow == true)
				flags |= SellaRexFlag.SelectedRow; 

			if (MarqueeRow)
			{
				if (DoHighLight)
					flags |=  SellaRexFlag.MarqueeRow;
				
				if (currentCol)
					flags |= SellaRexFlag.CurrentCell;

				if (this.Grid.c(dc.y)== true) 
					flags |= SellaRexFlag.UpdatedCell;				
			}

			bool ColumnStyleDefined = dc.Style.g();
			
			if(ColumnStyleDefined)
			{
				// apply the column style matching the flags
				Style match = null;
				if(dc.Style.a(out match, flags, celltext))
					CS.a(match, false);
			}

			if (dc.FetchStyle == true)
			{
				SellaRexCache info = (SellaRexCache)dc.aq[row];

				// The cache entry for this row is reused only while the state flags and the
				// highlight flag match those it was stored with; any change in selection, marquee
				// or current cell fires FetchSellaRex again.
				if (info == null || info.a != flags || info.c != highlightRow)
				{
					int col2Send = Grid.rx.IndexOf(this);
					FetchSellaRexEventArgs args = new FetchSellaRexEventArgs(flags, col2Send, row, col, CS, dc);
					
                    this.Grid.a(args);

					// The cache keeps the instance the event handler just modified, and the caller
					// gets a copy below, so later edits by the caller cannot leak into the cached
					// style.
					dc.aq[row] = new SellaRexCache(flags, CS, highlightRow);					

					CS = CS.f();
				}  
				else
				{
					// Cached styles are always copied before being returned, for the same reason.
					CS = info.b.f();
				}
			}

			return CS;
		}

#if VIEW_OLDER_COPY // another copy of RenderButtonOnRow, built from the fuller one
		internal virtual bool RenderButtonOnRow(int row)
		{
			return true;
		}
#endif
		#endregion
	}
}
