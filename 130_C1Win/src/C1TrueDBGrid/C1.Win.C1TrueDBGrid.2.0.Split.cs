/*
 * Builds a form-style grid view and the accessibility tree that describes the grid's views, rows
 * and cells. HeaderView lays out each data row as a horizontal strip and stacks the display
 * columns vertically inside it. Each column slot has a caption label area and a value area, and
 * users can resize either by dragging. LayoutRegions must run before the rectangle getters,
 * because they all read fRect, labelWidth and valueWidth. The accessible types form a parent
 * chain: GridAccessible, then GroupBarAccessible or ViewAccessible, then RowAccessible, then
 * CellAccessibleObject. Every GetChild, HitTest and Navigate call builds fresh wrapper objects
 * from the live grid state rather than caching them.
 */
namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Each row's strip starts at GetRowLeft(row). Each visible column sits at its topOffset within
	/// fRect. The caption label takes the left labelWidth pixels, and the value starts iMargin
	/// pixels further right.
	/// </summary>
	internal class HeaderView : GridViewBase
	{
		/// <summary>
		/// Pixel padding used in several places: it insets fRect on every side, separates label
		/// from value, is added to every row width, and is reported by GetContentPadding.
		/// </summary>
		private int iMargin = 5;
		/// <summary>
		/// Set by CheckSizingPoint when the pointer is on a label's right edge. EndColumnResize
		/// reads it to choose between changing the label width and changing the value width.
		/// HandleMouseMove clears it on every move.
		/// </summary>
		private bool resColumnEdge = false;

		internal HeaderView() {}

		/// <summary>
		/// -1 marks that no frozen splitter row and no frozen row exist yet.
		/// </summary>
		internal HeaderView(BaseGrid.Frame frame) : base(frame)
		{
			i_FrozenSplitterRow = i_FrozenRow = -1;
		}

		/// <summary>
		/// Paints the header and footer blue with white text and no borders. Also resets the
		/// frozen-row and row-drag scroll markers to -1.
		/// </summary>
		internal HeaderView(BaseGrid.View other) : base(other)
		{
			rtHeader.BackColor = System.Drawing.Color.Blue;
			rtHeader.ForeColor = System.Drawing.Color.White;
			rtHeader.Borders.BorderType = BorderTypeEnum.None;

			rtFooter.BackColor = System.Drawing.Color.Blue;
			rtFooter.ForeColor = System.Drawing.Color.White;
			rtFooter.Borders.BorderType = BorderTypeEnum.None;


			i_FrozenSplitterRow = i_FrozenRow = i_RowDraggingHScroll = -1;
		}

		/// <summary>
		/// Derives the effective widths from nLabelWidth and nWidth, where 0 means "compute
		/// automatically". In split mode an automatic label width becomes the Width of the widest
		/// visible column. An automatic value width fills whatever fRect leaves after the label and
		/// margin. Example: fRect.Width 300 and widest visible column 80 give labelWidth 80 and
		/// valueWidth 300-80-5 = 215. This depends on fRect already having its final width.
		/// </summary>
		private void CalcColumnWidths()
		{
			valueWidth = nWidth;
			labelWidth = nLabelWidth;
			if(bSplitted)
			{
				if(labelWidth == 0)
				{
					for(int i = 0;i < MaxCols;i++)
					{
						C1DisplayColumn tcol = dispColumns[i];

						if(tcol.Visible && tcol.Width > labelWidth)
							labelWidth = tcol.Width;
					}
				}
				if(valueWidth == 0)
					valueWidth = fRect.Width - labelWidth - iMargin;

			}
			else
			{
				// Without a split no label area is drawn, so any configured label width is
				// ignored. An automatic value width then gets the whole width less the margin,
				// e.g. 300-5 = 295.
				labelWidth = 0;
				if(valueWidth == 0)
					valueWidth = fRect.Width - labelWidth - iMargin;
			}
		}

		/// <summary>
		/// Computes fRect, the frozen area and the header strip from the client rectangle. The
		/// width is finalized (margin and vertical scrollbar removed) before CalcColumnWidths runs,
		/// because automatic widths are derived from fRect.Width.
		/// </summary>
		internal override void LayoutRegions()
		{
			rAreaHeader = fRect = ClientRect;

            // The frozen-rows band at the top is skipped only when column ranges are visible.
            if(dispVisColumnRanges.Length != 0)
			{
				fRect.Y += frozenRowsHeight;
				fRect.Height -= frozenRowsHeight;
			}

			fRect.Inflate(-iMargin,-iMargin);

			if(rtVScroll.Visible)
				fRect.Width -= rtVScroll.Width;

			//calc columns widths
			CalcColumnWidths();

			//calc heights
			int nHeight = headerHeight;
			if(nHeight != 0)
				nHeight++;

			int i;
			C1DisplayColumn col;
			for(i = 0;i < MaxCols;i++)
			{
				col = dispColumns[i];
				if(col.Visible)
				{
					nHeight += col.Height + col.ColumnDivider.lineWidth;
				}
			}

			// The horizontal scrollbar only reduces height, so it is removed after the widths are
			// fixed.
			if(rtHScroll.Visible)
				fRect.Height -= rtHScroll.Height;

			//center vertically
			int midY;
			// When the content is shorter than the available area, fRect shrinks to fit and is
			// centered. Example: height 400, content 200, top 10 give midY = (400-200)/2+10 = 110.
			// Taller content leaves fRect unchanged, and scrollOffset handles the overflow.
			if(nHeight < fRect.Height)
			{
				midY = (fRect.Height - nHeight) / 2 + fRect.Top;
				fRect.Height = nHeight;
				fRect.Y = midY;
			}

			//frozen area of view
			if(FrozenIndex > -1)
			{
				// The frozen area starts below the header strip and its one-pixel separator. The
				// frozen footer area starts at the same rectangle.
				rAreaFrozen = fRect;
				rAreaFrozen.Y += headerHeight + 1;
				rAreaFrozen.Height = frozenAreaHeight;

				rAreaFrozenFooter = rAreaFrozen;

				fRect.Height += 1;
			}

			// Moves fRect below the header strip, the frozen area and the separator.
			// getAreaHeaderRowRect and GetHeaderRect later rebuild the header strip by stepping
			// back headerHeight+1 pixels from this top, or from the frozen area's top.
			fRect.Y += headerHeight + frozenAreaHeight + 1;
			fRect.Height -= headerHeight + frozenAreaHeight + 1;

			rAreaHeader = fRect;
		}

		internal override void CommitLayout()
		{
			// Keeps rAreaHeader matched to fRect; ViewAccessible.HitTest tests this area for the
			// header row.
			rAreaHeader = fRect;
		}

		/// <summary>
		/// Nothing is held between layout passes, so nothing is released.
		/// </summary>
		internal override void ReleaseLayout(){}

		internal override void UpdateHeaderRect(int oldW,int oldH)
		{
			// Ignores the old sizes and re-applies the current client rectangle.
			SetClientRect(ClientRect);
		}

		internal override int GetContentPadding()
		{
			return iMargin;
		}

		/// <summary>
		/// A row strip's width is labelWidth + valueWidth + iMargin. A row whose customWidth flag
		/// is set and whose Width is positive uses that Width as its value width. Example: label
		/// 80, value 215 give 300; a custom 100 gives 185. Rows past MaxRows-1 get 0. Negative rows
		/// get the default width, because dispRows is only indexed for row &gt;= 0.
		/// </summary>
		protected internal override int GetColumnWidth(int row)
		{
			if(row > MaxRows - 1)
				return 0;

			int width = labelWidth + valueWidth + iMargin;
			if(row >= 0 && dispRows[row].Width > 0 && dispRows[row].customWidth)
				width = labelWidth + dispRows[row].Width + iMargin;

			return width;
		}

		internal override void HandleScroll(System.Windows.Forms.ScrollEventArgs e)
		{
			// Page-sized scroll requests are turned into single steps with the same NewValue, so
			// each page action moves like a line action.
			if(e.Type == System.Windows.Forms.ScrollEventType.LargeDecrement)
				e = new System.Windows.Forms.ScrollEventArgs(System.Windows.Forms.ScrollEventType.SmallDecrement, e.NewValue);
			else if(e.Type == System.Windows.Forms.ScrollEventType.LargeIncrement)
				e = new System.Windows.Forms.ScrollEventArgs(System.Windows.Forms.ScrollEventType.SmallIncrement, e.NewValue);

			base.HandleScroll(e);
		}

		/// <summary>
		/// Returns the whole slot, label included, for one row and one column. Column indexes
		/// outside dispColumns give Rectangle.Empty. Columns up to FrozenIndex are placed relative
		/// to rAreaFrozen and do not scroll. The others are placed relative to fRect shifted up by
		/// scrollOffset.
		/// </summary>
		internal override System.Drawing.Rectangle GetCellRect(int row, int col)
		{
			System.Drawing.Rectangle r = System.Drawing.Rectangle.Empty;
			if(col < 0 || col >= dispColumns.Count)
				return r;

			if(col <= FrozenIndex)
			{
				r = rAreaFrozen;
			}
			else
			{
				r = fRect;
				r.Y -= scrollOffset;
			}

			C1DisplayColumn tcol = dispColumns[col];
			r.Height = tcol.Height;
			r.Y += tcol.topOffset;
			r.X = GetRowLeft(row);
			r.Width = GetColumnWidth(row);

			return r;
		}

		internal override System.Drawing.Rectangle GetColumnHeaderRect(int col)
		{
			// Only in single-header mode, or when there are no rows, does a column have its own
			// header rectangle: its label strip at fRect's left. Otherwise the result is Empty.
			// col indexes dispColumns directly, so it must be in range.
			if(singleHeader || dispRows.Count == 0)
			{
				System.Drawing.Rectangle r = fRect;
				C1DisplayColumn tcol = dispColumns[col];
				r.Height = tcol.Height;
				r.Y += tcol.topOffset - scrollOffset;
				r.Width = labelWidth;
				return r;
			}
			return System.Drawing.Rectangle.Empty;
		}

		/// <summary>
		/// This is the strip directly above fRect, or above the frozen area when there is one,
		/// which LayoutRegions reserved as the header height plus its 1-pixel separator.
		/// </summary>
		private System.Drawing.Rectangle getAreaHeaderRowRect()
		{
			System.Drawing.Rectangle r = fRect;
			if(FrozenIndex > -1)
				r.Y = rAreaFrozen.Top - headerHeight - 1;
			else
				r.Y = fRect.Top - headerHeight - 1;
			r.Height = headerHeight;

			return r;
		}

		/// <summary>
		/// In single-header mode every row shares one strip spanning fRect. Otherwise each row gets
		/// a strip with its own X and width at the same height band. A negative row outside
		/// single-header mode gives Empty.
		/// </summary>
		internal override System.Drawing.Rectangle GetHeaderRect(int row)
		{
			System.Drawing.Rectangle r = System.Drawing.Rectangle.Empty;
			if(singleHeader)
			{
				r = getAreaHeaderRowRect();
			}
			else if(row >= 0)
			{
				r.X = GetRowLeft(row);
				r.Width = GetColumnWidth(row);
				if(FrozenIndex > -1)
					r.Y = rAreaFrozen.Top - headerHeight - 1;
				else
					r.Y = fRect.Top - headerHeight - 1;
				r.Height = headerHeight;
			}
			return r;
		}

		protected override System.Drawing.Rectangle GetCaptionBounds(int row, int col)
		{
			return GetLabelRect(row, col);
		}

		/// <summary>
		/// Trims the cell to the label area; in non-split mode labelWidth is 0, so the result has
		/// no width.
		/// </summary>
		private System.Drawing.Rectangle GetLabelRect(int row, int col)
		{
			System.Drawing.Rectangle r = GetCellRect(row, col);
			r.Width = labelWidth;
			return r;
		}

		/// <summary>
		/// Removes the column divider from the height and the row divider from the width, so
		/// content does not paint over the divider lines.
		/// </summary>
		internal override System.Drawing.Rectangle GetCellInnerRect(int row, int col)
		{
			System.Drawing.Rectangle r = GetCellTextRect(row, col);
			C1DisplayColumn tcol = dispColumns[col];
			r.Height -= tcol.ColumnDivider.lineWidth;
			r.Width -= rowDivider.lineWidth;
			return r;
		}

		/// <summary>
		/// The value part of the slot, starting labelWidth+iMargin right of the row's left edge.
		/// Example: row left 10, label 80, row width 300 give X 95 and width 215.
		/// </summary>
		internal override System.Drawing.Rectangle GetCellTextRect(int row, int col)
		{
			System.Drawing.Rectangle r = GetCellRect(row, col);
			r.Width = GetColumnWidth(row) - labelWidth - iMargin;
			r.X = GetRowLeft(row) + labelWidth + iMargin;
			return r;
		}

		internal override void PaintCaption(System.Windows.Forms.PaintEventArgs e,int nRow,int nCol)
		{
			// The base caption is painted first so that, in split mode, the column caption drawn
			// next with the heading style lands on top inside the label area.
			base.PaintCaption(e,nRow,nCol);

            if (bSplitted)
            {
                C1DisplayColumn col = dispColumns[nCol];
                if (col != null && col.Visible)
                {
                    System.Drawing.Rectangle r = GetLabelRect(nRow, nCol);

                    Style curStyle = GetHeadingStyle(col);

                    curStyle.DrawText(e.Graphics, r, col.dataColumn.Caption);
                }
			}
		}

		/// <summary>
		/// General sizer hit testing is disabled; HandleMouseMove finds sizing zones through
		/// CheckSizingPoint instead.
		/// </summary>
		internal override bool HitTestSizer(System.Drawing.Point p)
		{
			return false;
		}

		/// <summary>
		/// Tests three zones around a column's label in a fixed order and returns true on the first
		/// match, recording resizeRow. Zone one: the neighbouring column is hidden but sizable, and
		/// the pointer is 3 to 6 pixels below the label; this shows the split cursor and targets
		/// the hidden neighbour. Zone two: within 3 pixels of the label's right edge, which sets
		/// resColumnEdge for label-width sizing. Zone three: within 3 pixels of the label's bottom
		/// on a sizable column, which sizes its height.
		/// </summary>
		private bool CheckSizingPoint(int row, int col, System.Drawing.Point p)
		{
			C1DisplayColumn curCol = dispColumns[col];
			if(curCol != null && curCol.Visible)
			{
				System.Drawing.Rectangle r = GetLabelRect(row, col);
				int ncol = col;
				// For the column at ColumnPosition(0) that is not index 0, the neighbour is the
				// previous column. Its label height is cut to 1, so the hidden-column zone is
				// measured just below the label's top instead of its bottom. Every other column
				// looks at the next one, except the last column, which keeps itself and so skips
				// zone one.
				if(col == ColumnPosition(0) && col != 0)
				{
					ncol = col - 1;
					r.Height = 1;
				}
				else if(ncol != MaxCols - 1)
				{
					ncol++;
				}

				C1DisplayColumn nextCol = dispColumns[ncol];
				if(ncol != col && !nextCol.Visible && nextCol.AllowSizing && p.X >= r.Left && p.X <= r.Right && p.Y - r.Bottom >= 3 && p.Y - r.Bottom <= 6)
				{
					SetCursor((System.Windows.Forms.Cursor)BaseGrid.Frame.cursorTable[GridResource.SplitCursor]);
					resizeColumn = ncol;
					resizeRow = row;
					return true;
				}

				if(p.Y >= r.Top && p.Y <= r.Bottom && System.Math.Abs(p.X - r.Right) < 3)
				{
					SetCursor(System.Windows.Forms.Cursors.SizeWE);
					resColumnEdge = true;
					resizeRow = row;
					return true;
				}

				if(curCol.AllowSizing && p.X >= r.Left && p.X <= r.Right && System.Math.Abs(p.Y - r.Bottom) < 3)
				{
					SetCursor(System.Windows.Forms.Cursors.SizeNS);
					resizeColumn = col;
					resizeRow = row;
					return true;
				}
			}
			return false;
		}

		internal override void HandleMouseMove(System.Drawing.Point p)
		{
			// Cleared first so an edge hit from an earlier move cannot leak into a resize that
			// starts elsewhere.
			resColumnEdge = false;
			int nVisCols = visibleColumnCount;
			// Sizing zones exist only in split mode with at least one visible column and row.
			// Frozen columns are tested before the scrolled visible ones for each visible row.
			// Returning on the first hit keeps the base handler from overriding the sizing cursor.
			if(bSplitted && nVisCols > 0 && MaxRows > 0)
			{
				for(int row = FirstVisibleRow(); row <= LastVisibleRow(); row++)
				{
					if(FrozenIndex > -1)
					{
						for(int col = 0; col <= FrozenIndex; col++)
						{
							if(CheckSizingPoint(row, col, p))
								return;
						}
					}
					for(int col = FirstVisibleCol(); col <= LastVisibleCol(); col++)
					{
						if(CheckSizingPoint(row, col, p))
							return;
					}
				}
			}
			base.HandleMouseMove(p);
		}

		/// <summary>
		/// Clears the drag visuals, capture and cursor before raising BeforeResize, so a cancelled
		/// resize still leaves the view in a normal state. Widths change only if the event is not
		/// cancelled, and then the layout is recomputed.
		/// </summary>
		internal override void EndColumnResize()
		{
			EndMouseCapture();
			DrawSizingLine(resizePoint);
			ClearSizing();
			ResetCursor();
			dragState = ColumnDragState.None;

			System.Drawing.Rectangle r = GetHeaderRect(resizeRow);
			CancelEventArgs e = new CancelEventArgs();
			frame.OnBeforeResize(e);
			if(e.Cancel)
				return;

			if(resColumnEdge)
			{
				// Dragging the label edge sets the label width to the pointer's distance from the
				// row strip's left edge, e.g. X 200 with left 10 gives 190.
				nLabelWidth = resizePoint.X - r.Left;
			}
			else
			{
				// The value width is measured from where the value area starts and clamped to at
				// least 3. Example: left 10, label 80, margin 5, pointer at 200 give 200-95 = 105.
				int width = resizePoint.X - (r.Left + labelWidth + iMargin);
				if(width < 3)
					width = 3;

				// AllRows changes the shared value width and IndividualRows changes only the
				// dragged row. Any other setting changes no width, though the layout is still
				// recomputed.
				switch(AllowRowSizing)
				{
					case RowSizingEnum.AllRows:
						nWidth = width;
						break;
					case RowSizingEnum.IndividualRows:
						dispRows[resizeRow].Width = width;
						break;
				}
			}

			RecalcLayout();
			InvalidateView();
			i_FrozenSplitterRow = i_FrozenRow = -1;
		}

		/// <summary>
		/// Column backgrounds are not painted in this view.
		/// </summary>
		internal override void PaintColumnBackground(System.Windows.Forms.PaintEventArgs e, System.Drawing.Rectangle r, C1DisplayColumn col){}

		internal override void SetPaintClip(System.Windows.Forms.PaintEventArgs e)
		{
			// Clips horizontally to fRect but keeps the full client height, so the header and
			// frozen strips above fRect remain paintable.
			System.Drawing.Rectangle r = ClientRect;
			r.X = fRect.Left;
			r.Width = fRect.Width;
			e.Graphics.SetClip(r);
		}

		/// <summary>
		/// With rows, the base behaviour applies. With no rows, the empty image is drawn in the
		/// header strip using the footer's render style, and only when the paint clip touches that
		/// strip.
		/// </summary>
		internal override void PaintEmptyCaption(System.Windows.Forms.PaintEventArgs e)
		{
			if(MaxRows > 0)
			{
				base.PaintEmptyCaption(e);
				return;
			}

			System.Drawing.Rectangle r = getAreaHeaderRowRect();
			if(!e.ClipRectangle.IntersectsWith(r))
				return;

			Style curStyle = rtFooter.GetRenderStyle();
			System.Drawing.Image img = (System.Drawing.Image)frame.imageTable[GridResource.EmptyImage];
			curStyle.DrawImage(e.Graphics, r, img);
		}

		public override System.Drawing.Rectangle GetCellBounds(int row, int col)
		{
			// Throws for rows or columns outside the visible range. Otherwise it returns only the
			// value part of the cell, not the label.
			if(row < FirstVisibleRow() || row > LastVisibleRow())
				throw new System.Exception(global::C1.Util.Localization.Localizer.GetString("Row not visible"));

			if(col < FirstVisibleCol() || col > LastVisibleCol())
				throw new System.Exception(global::C1.Util.Localization.Localizer.GetString("Col not visible"));

			return GetCellTextRect(row, col);
		}

		internal override System.Drawing.Rectangle GetDisplayCellRect(int row, int col)
		{
			return GetCellInnerRect(row, col);
		}

		internal override void RefreshState()
		{
			RefreshRows();
		}

		internal override void PaintFocusMarquee(System.Windows.Forms.PaintEventArgs e)
		{
			// Drawn only when the marquee is enabled, the view is active and current, and columns
			// exist; a hidden current column draws nothing. The DottedRowBorder style outlines
			// fRect starting from the value left edge of the current row's first column. It trims
			// one pixel from the width and height so the border falls inside, and draws on both a
			// fresh control graphics and the paint graphics. Other styles use the base marquee.
			if(showMarquee && isActive && (object)frame.viewManager.currentView == (object)this && MaxCols > 0)
			{
				C1DisplayColumn col = dispColumns[currentColumn];
				if(!col.Visible)
					return;

				if(marqueeStyle == MarqueeEnum.DottedRowBorder)
				{
					int left = GetCellInnerRect(currentRow, 0).X;
					System.Drawing.Rectangle r = fRect;
					r.X = left;
					r.Width -= left;
					r.Width += iMargin;
					r.Width -= 1;
					r.Height -= 1;

					using(System.Drawing.Graphics g = frame.CreateGraphics())
					{
						System.Windows.Forms.ControlPaint.DrawFocusRectangle(g, r);
					}
					System.Windows.Forms.ControlPaint.DrawFocusRectangle(e.Graphics, r);
					return;
				}

				base.PaintFocusMarquee(e);
			}
		}
    }

    /// <summary>
    /// Root accessible object for the grid. Its children are the group bar first, when visible,
    /// followed by one ViewAccessible per entry in viewCollection.
    /// </summary>
    internal class GridAccessible : System.Windows.Forms.Control.ControlAccessibleObject
    {
        public GridAccessible(C1TrueDBGrid grid) : base(grid)
        {
        }

        internal C1TrueDBGrid OwnerGrid { get { return Owner as C1TrueDBGrid; } }

        /// <summary>
        /// True only in GroupBy data view with the group-by area shown.
        /// </summary>
        internal bool IsGroupByVisible
        {
            get
            {
                if (OwnerGrid.DataView != DataViewEnum.GroupBy)
                    return false;
                if (!OwnerGrid.GroupByAreaVisible)
                    return false;
                return true;
            }
        }

        public override int GetChildCount()
        {
            return OwnerGrid.viewCollection.Count + (IsGroupByVisible ? 1 : 0);
        }

        public override System.Windows.Forms.AccessibleObject GetChild(int index)
        {
            if (index < 0)
                return null;
            // When the group bar occupies child 0, the view indexes shift down by one, so child 1
            // is view 0.
            if (IsGroupByVisible)
            {
                if (index == 0)
                    return new GroupBarAccessible(this);
                index--;
            }

            BaseGrid.View view = OwnerGrid.viewCollection[index];

            ViewAccessible views = new ViewAccessible(this, view);

            return views;
        }

        /// <summary>
        /// x and y arrive in screen coordinates. They are converted to client coordinates for the
        /// grid's own checks, but the original screen values are passed on because
        /// ViewAccessible.HitTest converts them itself. If no view is under the point, the base
        /// result is returned.
        /// </summary>
        public override System.Windows.Forms.AccessibleObject HitTest(int x, int y)
        {
            System.Drawing.Point p = new System.Drawing.Point(x, y);
            p = OwnerGrid.PointToClient(p);

            if (IsGroupByVisible)
            {
                if (OwnerGrid.groupByAreaRect.Contains(p))
                {
                    return new GroupBarAccessible(this);
                }
            }

            BaseGrid.View view = OwnerGrid.viewManager.GetViewAt(p);

            if (view != null)
            {
                ViewAccessible views = new ViewAccessible(this, view);

                return views.HitTest(x, y);
            }

            return base.HitTest(x, y);
        }

        /// <summary>
        /// A view is reported as focused only while the grid control has focus and a current view
        /// exists; otherwise null.
        /// </summary>
        public override System.Windows.Forms.AccessibleObject GetFocused()
        {
            if (OwnerGrid.Focused)
            {
                BaseGrid.View view = OwnerGrid.viewManager.currentView;

                if (view != null)
                {
                    return new ViewAccessible(this, view);
                }
            }
            return null;
        }

        public override System.Windows.Forms.AccessibleObject GetSelected()
        {
            return GetFocused();
        }

        /// <summary>
        /// Only FirstChild and LastChild are answered, mapped to the first and last views in
        /// viewCollection. Every other direction, or an empty collection, gives null.
        /// </summary>
        public override System.Windows.Forms.AccessibleObject Navigate(System.Windows.Forms.AccessibleNavigation navDir)
        {
            if (OwnerGrid.viewCollection.Count > 0)
            {

                switch (navDir)
                {

                    case System.Windows.Forms.AccessibleNavigation.FirstChild:
                        return new ViewAccessible(this, OwnerGrid.viewCollection[0]);
                    case System.Windows.Forms.AccessibleNavigation.LastChild:
                        return new ViewAccessible(this, OwnerGrid.viewCollection[OwnerGrid.viewCollection.Count - 1]);

                }
            }
            return null;
        }
    }

    /// <summary>
    /// Accessible pane for the group-by area; its bounds are groupByAreaRect in screen coordinates,
    /// and its state is always Default.
    /// </summary>
    internal class GroupBarAccessible : System.Windows.Forms.AccessibleObject
    {
        internal GridAccessible parentAccessible;

        internal GroupBarAccessible(GridAccessible parent)
        {
            parentAccessible = parent;
        }

        internal C1TrueDBGrid OwnerGrid
        {
            get
            {
                return parentAccessible.OwnerGrid;
            }
        }

        public override System.Windows.Forms.AccessibleObject Parent
        {
            get
            {
                return parentAccessible;
            }
        }

        public override System.Windows.Forms.AccessibleRole Role
        {
            get
            {
                return System.Windows.Forms.AccessibleRole.Pane;
            }
        }

        public override System.Windows.Forms.AccessibleStates State
        {
            get
            {
                System.Windows.Forms.AccessibleStates s = System.Windows.Forms.AccessibleStates.Default;

                return s;
            }
        }

        public override System.Drawing.Rectangle Bounds
        {
            get
            {
                System.Drawing.Rectangle r = OwnerGrid.groupByAreaRect;

                return OwnerGrid.RectangleToScreen(r);
            }
        }

        public override string Name
        {
            get
            {
                // Built from fixed text plus the grid control's Name.
                return "Group Bar of " + OwnerGrid.Name;
            }
        }
    }

    /// <summary>
    /// Accessible wrapper for one view. Its children are the header row (-1) and footer row (-2)
    /// when they are shown, followed by one RowAccessible per entry in dispRows.
    /// </summary>
    internal class ViewAccessible : System.Windows.Forms.AccessibleObject
    {
        internal GridAccessible parentAccessible;
        internal BaseGrid.View gridView;

        internal ViewAccessible(GridAccessible parent, BaseGrid.View view)
        {
            parentAccessible = parent;
            gridView = view;
        }

        internal C1TrueDBGrid OwnerGrid
        {
            get
            {
                return gridView.frame as C1TrueDBGrid;
            }
        }

        internal BaseGrid.View GridView
        {
            get
            {
                return gridView;
            }
        }

        public override System.Windows.Forms.AccessibleObject Parent
        {
            get
            {
                return parentAccessible;
            }
        }

        public override System.Windows.Forms.AccessibleRole Role
        {
            get
            {
                return System.Windows.Forms.AccessibleRole.Pane;
            }
        }

        public override System.Windows.Forms.AccessibleStates State
        {
            get
            {
                // Focusable and Selectable follow allowFocus; Selected is set when this view is
                // the view manager's current view.
                System.Windows.Forms.AccessibleStates s = System.Windows.Forms.AccessibleStates.Default;
                if (gridView.allowFocus)
                {
                    s |= System.Windows.Forms.AccessibleStates.Focusable | System.Windows.Forms.AccessibleStates.Selectable;
                }
                if ((object)gridView == (object)OwnerGrid.viewManager.currentView)
                {
                    s |= System.Windows.Forms.AccessibleStates.Selected;
                }
                return s;
            }
        }

        public override System.Drawing.Rectangle Bounds
        {
            get
            {
                System.Drawing.Rectangle r = gridView.ClientRect;

                return OwnerGrid.RectangleToScreen(r);
            }
        }

        public override string Name
        {
            get
            {
                return gridView.viewName;
            }
        }

        public override string Value
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// Sets navigatingViews around the view-manager call and then restores the previous value.
        /// A result that is null or is this same view becomes null, so navigation never reports the
        /// view as its own neighbour.
        /// </summary>
        private BaseGrid.View GetNextView()
        {
            bool tmpFlag = OwnerGrid.navigatingViews;

            OwnerGrid.navigatingViews = true;
            BaseGrid.View res = OwnerGrid.viewManager.GetNextView(gridView);
            OwnerGrid.navigatingViews = tmpFlag;

            if (res == null || (object)res == (object)gridView)
            {
                return null;
            }
            return res;
        }

        private BaseGrid.View GetPrevView()
        {
            bool tmpFlag = OwnerGrid.navigatingViews;

            OwnerGrid.navigatingViews = true;
            BaseGrid.View res = OwnerGrid.viewManager.GetPrevView(gridView);
            OwnerGrid.navigatingViews = tmpFlag;

            if (res == null || (object)res == (object)gridView)
            {
                return null;
            }
            return res;
        }

        /// <summary>
        /// Finds this view's [c, r] slot in viewCollection and returns the view at c-1 in the same
        /// r, but only if that view accepts focus. A view in slot c = 0, or one not found, gives
        /// null.
        /// </summary>
        private BaseGrid.View GetPrevSiblingView()
        {
            for (int c = 0; c < OwnerGrid.viewCollection.colCount; c++)
            {
                for (int r = 0; r < OwnerGrid.viewCollection.rowCount; r++)
                {
                    if ((object)gridView == (object)OwnerGrid.viewCollection[c, r])
                    {
                        if (c == 0)
                        {
                            return null;
                        }
                        else if (OwnerGrid.viewCollection[c - 1, r].allowFocus)
                        {
                            return OwnerGrid.viewCollection[c - 1, r];
                        }
                        return null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Mirror of GetPrevSiblingView: returns the focusable view at c+1 in the same r, or null
        /// at the last c.
        /// </summary>
        private BaseGrid.View GetNextSiblingView()
        {
            for (int c = 0; c < OwnerGrid.viewCollection.colCount; c++)
            {
                for (int r = 0; r < OwnerGrid.viewCollection.rowCount; r++)
                {
                    if ((object)gridView == (object)OwnerGrid.viewCollection[c, r])
                    {
                        if (c == OwnerGrid.viewCollection.colCount - 1)
                        {
                            return null;
                        }
                        else if (OwnerGrid.viewCollection[c + 1, r].allowFocus)
                        {
                            return OwnerGrid.viewCollection[c + 1, r];
                        }
                        return null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// -1 means the header row and -2 the footer row, each returned only when shown. Indexes 0
        /// to dispRows.Count-1 are data rows. Anything else gives null.
        /// </summary>
        internal RowAccessible GetRowAccessible(int rowIndex)
        {
            if (rowIndex == -1 && GridView.showHeader)
            {
                return new RowAccessible(this, -1);
            }
            if (rowIndex == -2 && GridView.showFooter)
            {
                return new RowAccessible(this, -2);
            }
            if (rowIndex >= 0 && rowIndex < GridView.dispRows.Count)
            {
                return new RowAccessible(this, rowIndex);
            }
            return null;
        }

        internal CellAccessibleObject GetCellAccessible(int rowIndex, int colIndex)
        {
            RowAccessible fact = GetRowAccessible(rowIndex);
            if (fact != null)
            {
                return fact.GetCellAccessible(colIndex);
            }
            return null;
        }


        /// <summary>
        /// Form data view never reports a header row. Other views report one when the header is
        /// shown and at least one column is visible.
        /// </summary>
        private bool ColumnHeadersVisible
        {
            get
            {
                if (OwnerGrid.DataView == DataViewEnum.Form)
                {
                    return false;
                }
                return GridView.showHeader && (GridView.visibleColumnCount > 0);
            }
        }

        private bool FooterVisible
        {
            get
            {
                if (OwnerGrid.DataView == DataViewEnum.Form)
                {
                    return false;
                }
                return GridView.showFooter && (GridView.visibleColumnCount > 0);
            }
        }

        public override int GetChildCount()
        {
            // Example: header and footer both visible with 10 rows gives 12 children.
            int childCount = ColumnHeadersVisible ? 1 : 0;
            childCount += FooterVisible ? 1 : 0;
            childCount += GridView.dispRows.Count;
            return childCount;
        }

        public override System.Windows.Forms.AccessibleObject GetChild(int index)
        {
            // Child order is the header, then the footer, then data rows. With only a footer
            // visible it takes slot 0. With both visible, index 2 maps to data row 0. When neither
            // is visible, index 0 falls through and becomes row 0.
            if (index == 0)
            {
                if (ColumnHeadersVisible)
                {
                    return new RowAccessible(this, -1);
                }
                if (FooterVisible)
                {
                    return new RowAccessible(this, -2);
                }
            }
            else if (index == 1 && ColumnHeadersVisible && FooterVisible)
            {
                return new RowAccessible(this, -2);
            }
            if (ColumnHeadersVisible)
            {
                index--;
            }
            if (FooterVisible)
            {
                index--;
            }

            if (index >= 0 && index < GridView.dispRows.Count)
            {
                return new RowAccessible(this, index);
            }
            return null;
        }

        public override System.Windows.Forms.AccessibleObject HitTest(int x, int y)
        {
            System.Drawing.Point p = new System.Drawing.Point(x, y);
            p = OwnerGrid.PointToClient(p);
            System.Windows.Forms.AccessibleObject res = null;
            // childIndex counts the header and footer slots that precede the rows, so a hit on
            // data row n maps to GetChild(n + childIndex).
            int childIndex = 0;
            if (ColumnHeadersVisible)
            {
                if (gridView.rAreaHeader.Contains(p))
                    res = GetChild(childIndex);
                childIndex++;
            }
            if (FooterVisible)
            {
                if (res == null)
                    if (gridView.rAreaFooter.Contains(p))
                        res = GetChild(childIndex);
                childIndex++;
            }
            if (res == null)
            {
                int rowIndex = -1;
                if (gridView.HitTestRow(p, out rowIndex))
                {
                    if (rowIndex >= 0)
                    {
                        res = GetChild(rowIndex + childIndex);
                    }
                }
            }
            // The row found is asked to hit-test in turn, so the result reaches the cell. If
            // nothing deeper is found, this view itself is returned.
            if (res != null)
                res = res.HitTest(x, y);
            if (res != null)
            {
                return res;
            }
            return this;
        }

        /// <summary>
        /// Down and Up move to the focusable view in the adjacent slot of the view grid. Right/Next
        /// and Left/Previous follow the view manager's order. FirstChild and LastChild return rows.
        /// Any other direction, or no neighbour, gives null.
        /// </summary>
        public override System.Windows.Forms.AccessibleObject Navigate(System.Windows.Forms.AccessibleNavigation navDir)
        {
            BaseGrid.View view;
            switch (navDir)
            {

                case System.Windows.Forms.AccessibleNavigation.Down:
                    view = GetNextSiblingView();
                    if (view != null)
                        return new ViewAccessible(parentAccessible, view);
                    break;
                case System.Windows.Forms.AccessibleNavigation.Up:
                    view = GetPrevSiblingView();
                    if (view != null)
                        return new ViewAccessible(parentAccessible, view);
                    break;

                case System.Windows.Forms.AccessibleNavigation.Right:
                case System.Windows.Forms.AccessibleNavigation.Next:
                    view = GetNextView();
                    if (view != null)
                        return new ViewAccessible(parentAccessible, view);
                    break;

                case System.Windows.Forms.AccessibleNavigation.Left:
                case System.Windows.Forms.AccessibleNavigation.Previous:
                    view = GetPrevView();
                    if (view != null)
                        return new ViewAccessible(parentAccessible, view);
                    break;

                case System.Windows.Forms.AccessibleNavigation.FirstChild:
                    return GetChild(0);

                case System.Windows.Forms.AccessibleNavigation.LastChild:
                    if (GetChildCount() > 0)
                    {
                        return GetChild(GetChildCount() - 1);
                    }
                    break;

            }



            return null;
        }

        public override void Select(System.Windows.Forms.AccessibleSelection flags)
        {

            // The flags are applied in order, so a request combining RemoveSelection with
            // TakeSelection or TakeFocus still leaves this view current.
            if ((flags & System.Windows.Forms.AccessibleSelection.AddSelection) != 0
                || (flags & System.Windows.Forms.AccessibleSelection.ExtendSelection) != 0)
            {
                OwnerGrid.viewManager.SetCurrentView(gridView);
            }

            if ((flags & System.Windows.Forms.AccessibleSelection.RemoveSelection) != 0)
            {
                OwnerGrid.viewManager.SetCurrentView(null);
            }


            if ((flags & System.Windows.Forms.AccessibleSelection.TakeSelection) != 0
                || (flags & System.Windows.Forms.AccessibleSelection.TakeFocus) != 0)
            {
                OwnerGrid.viewManager.SetCurrentView(gridView);
            }
        }
    }

    /// <summary>
    /// Accessible wrapper for one row: -1 is the header row, -2 the footer row, and 0 or more index
    /// dispRows. Its children are the record-selector cell (column -1) when selectors are shown,
    /// followed by one cell per display column.
    /// </summary>
    internal class RowAccessible : System.Windows.Forms.AccessibleObject
    {
        internal ViewAccessible parentViewAccessible;
        internal int rowIndex;

        internal RowAccessible(ViewAccessible parent, int row)
        {
            parentViewAccessible = parent;
            rowIndex = row;
        }

        internal C1TrueDBGrid OwnerGrid
        {
            get
            {
                return parentViewAccessible.OwnerGrid;
            }
        }

        internal BaseGrid.View GridView
        {
            get
            {
                return parentViewAccessible.gridView;
            }
        }

        public override System.Windows.Forms.AccessibleObject Parent
        {
            get
            {
                return parentViewAccessible;
            }
        }

        public override System.Windows.Forms.AccessibleRole Role
        {
            get
            {
                return System.Windows.Forms.AccessibleRole.Row;
            }
        }

        public override System.Windows.Forms.AccessibleStates State
        {
            get
            {

                // Every row reports Focusable and Selectable. Only data rows add Selected when
                // they are the current row and Invisible when hidden.
                System.Windows.Forms.AccessibleStates s = System.Windows.Forms.AccessibleStates.Default;
                s |= System.Windows.Forms.AccessibleStates.Focusable | System.Windows.Forms.AccessibleStates.Selectable;

                if (rowIndex >= 0)
                {
                    BaseGrid.ViewRow rw = GridView.dispRows[rowIndex];
                    if (rw.isCurrent)
                    {
                        s |= System.Windows.Forms.AccessibleStates.Selected;
                    }
                    if (!rw.Visible)
                    {
                        s |= System.Windows.Forms.AccessibleStates.Invisible;
                    }

                }

                return s;
            }
        }

        internal CellAccessibleObject GetCellAccessible(int index)
        {
            // Any negative index means the record-selector cell, which exists only when selectors
            // are shown.
            if (index < 0 && GridView.showRecordSelectors)
            {
                return new CellAccessibleObject(this, rowIndex, -1);
            }
            if (index >= 0 && index < GridView.dispColumns.Count)
            {
                return new CellAccessibleObject(this, rowIndex, index);
            }
            return null;
        }

        public override int GetChildCount()
        {
            int childCount = GridView.showRecordSelectors ? 1 : 0;
            childCount += GridView.dispColumns.Count;
            return childCount;
        }

        public override System.Windows.Forms.AccessibleObject GetChild(int index)
        {
            // With record selectors shown, child 0 is the selector and later indexes shift by one,
            // so child 3 is column 2.
            if (index == 0 && GridView.showRecordSelectors)
            {
                return new CellAccessibleObject(this, rowIndex, -1);
            }
            if (GridView.showRecordSelectors)
            {
                index--;
            }

            if (index >= 0 && index < GridView.dispColumns.Count)
            {
                return new CellAccessibleObject(this, rowIndex, index);
            }
            return null;
        }

        public override System.Drawing.Rectangle Bounds
        {
            get
            {
                System.Drawing.Rectangle r = System.Drawing.Rectangle.Empty;
                // In Inverted and Form views rows are vertical strips. The header and footer areas
                // are stretched upward by RowHeight to include the record selector above them. A
                // data row spans from the top of the row area to the bottom of fRect at its own X
                // and width. A hidden or out-of-range row stays Empty.
                if (OwnerGrid.DataView == DataViewEnum.Inverted || OwnerGrid.DataView == DataViewEnum.Form)
                {
                    if (rowIndex == -1)
                    {
                        r = GridView.rAreaHeader;
						if (GridView.showRecordSelectors)
						{
                            r.Height += GridView.RowHeight;
                            r.Offset(0, -GridView.RowHeight);
						}
                    }
                    else if (rowIndex == -2)
                    {
                        r = GridView.rAreaFooter;
						if (GridView.showRecordSelectors)
						{
							r.Height += GridView.RowHeight;
							r.Offset(0, -GridView.RowHeight);
						}
                    }
                    else if (rowIndex >= 0 && rowIndex < GridView.dispRows.Count)
                    {
                        GridViewBase vt = GridView as GridViewBase;
                        HeaderView vs = GridView as HeaderView;
                        if (vt == null && vs == null)
                            return r;
                        if (GridView.dispRows[rowIndex].Visible)
                        {
                            r = GridView.fRect;
                            r.X = GridView.GetRowLeft(rowIndex);
                            r.Width = vt != null ? vt.GetColumnWidth(rowIndex) : vs.GetColumnWidth(rowIndex);
                            r.Y = GridView.rAreaRows.Top;
                            r.Height = GridView.fRect.Bottom - r.Y;
                        }
                    }

                    return OwnerGrid.RectangleToScreen(r);
                }

                // In the other views the header and footer areas are stretched left by the
                // record-selector width. A visible data row spans from the row area's left edge to
                // fRect's right edge at its own top and height.
                if (rowIndex == -1)
                {
                    r = GridView.rAreaHeader;
					if (GridView.showRecordSelectors)
					{
						r.Width += GridView.recordSelectorWidth;
						r.Offset(-GridView.recordSelectorWidth, 0);
					}
                }
                else if (rowIndex == -2)
                {
                    r = GridView.rAreaFooter;
					if (GridView.showRecordSelectors)
					{
						r.Width += GridView.recordSelectorWidth;
						r.Offset(-GridView.recordSelectorWidth, 0);
					}
                }
                else if (rowIndex >= 0 && rowIndex < GridView.dispRows.Count && GridView.dispRows[rowIndex].Visible)
                {
                    r = GridView.fRect;
                    r.Y = GridView.GetRowTop(rowIndex);
                    r.Height = GridView.GetRowHeight(rowIndex);
                    r.X = GridView.rAreaRows.Left;
                    r.Width = GridView.fRect.Right - r.X;
                }


                return OwnerGrid.RectangleToScreen(r);
            }
        }

        public override string Name
        {
            get
            {
                if (rowIndex == -1)
                {
                    return "Column Header Row";
                }
                if (rowIndex == -2)
                {
                    return "Column Footer Row";
                }
                return string.Format("Row{0}", rowIndex);
            }
        }

        public override string Value
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// The header and footer rows map the hit column to a child, adding one when a selector
        /// occupies child 0. A point within the selector width from the client's left edge maps to
        /// the selector. Data rows use HitTestCell, and fall back to the selector when the point
        /// lies in the row's header rectangle. Anything else gives null.
        /// </summary>
        public override System.Windows.Forms.AccessibleObject HitTest(int x, int y)
        {
            System.Drawing.Point p = new System.Drawing.Point(x, y);
            p = OwnerGrid.PointToClient(p);
            if (rowIndex == -1)
            {
                int hitCol = GridView.HitTestHeader(p);
                if (hitCol >= 0)
                {
                    return GetChild(hitCol + (GridView.showRecordSelectors ? 1 : 0));
                }
                else if (GridView.showRecordSelectors && p.X >= 0 && p.X < GridView.recordSelectorWidth)
                {
                    return GetChild(0);
                }
            }
            else if (rowIndex == -2)
            {
                int hitCol = GridView.HitTestFooter(p);
                if (hitCol >= 0)
                {
                    return GetChild(hitCol + (GridView.showRecordSelectors ? 1 : 0));
                }
                else if (GridView.showRecordSelectors && p.X >= 0 && p.X < GridView.recordSelectorWidth)
                {
                    return GetChild(0);
                }
            }
            else if (rowIndex >= 0 && rowIndex < GridView.dispRows.Count)
            {
                int hitCol = -1;
                int hitRow = 0;
                bool isHit;
                isHit = GridView.HitTestCell(p, out hitRow, out hitCol);
                if (isHit)
                {
                    return GetChild(hitCol + (GridView.showRecordSelectors ? 1 : 0));
                }
                System.Drawing.Rectangle r = GridView.GetHeaderRect(rowIndex);
                if (r.Contains(p))
                {
                    return GetChild(0);
                }
            }
            return null;
        }


        public override System.Windows.Forms.AccessibleObject Navigate(System.Windows.Forms.AccessibleNavigation navDir)
        {
            int childCount = GetChildCount();
            if (childCount <= 0)
            {
                return null;
            }
            // Form and Inverted views remap the directions: Down becomes Right, Up becomes Left,
            // Left/Previous becomes Up, and Right/Next becomes Down. After remapping, Right and
            // Left match no case below and return this row.
            if (OwnerGrid.DataView == DataViewEnum.Form || OwnerGrid.DataView == DataViewEnum.Inverted)
            {
                switch (navDir)
                {
                    case System.Windows.Forms.AccessibleNavigation.Down:
                        navDir = System.Windows.Forms.AccessibleNavigation.Right;
                        break;
                    case System.Windows.Forms.AccessibleNavigation.Up:
                        navDir = System.Windows.Forms.AccessibleNavigation.Left;
                        break;
                    case System.Windows.Forms.AccessibleNavigation.Left:
                    case System.Windows.Forms.AccessibleNavigation.Previous:
                        navDir = System.Windows.Forms.AccessibleNavigation.Up;
                        break;
                    case System.Windows.Forms.AccessibleNavigation.Right:
                    case System.Windows.Forms.AccessibleNavigation.Next:
                        navDir = System.Windows.Forms.AccessibleNavigation.Down;
                        break;
                }
            }
            int i = rowIndex;
            switch (navDir)
            {
                case System.Windows.Forms.AccessibleNavigation.FirstChild:
                    return GetChild(0);
                case System.Windows.Forms.AccessibleNavigation.LastChild:
                    return GetChild(childCount - 1);
                case System.Windows.Forms.AccessibleNavigation.Down:
                case System.Windows.Forms.AccessibleNavigation.Next:
                    // The footer is the last stop. From the header (-1), i becomes 0, so the first
                    // visible data row follows. When NextVisibleRow returns -1 no row is left, and
                    // the footer comes next; it is null if the footer is hidden.
                    if (i == -2)
                    {
                        return null;
                    }
                    i++;
                    i = GridView.NextVisibleRow(i);
                    if (i == -1)
                    {
                        return parentViewAccessible.GetRowAccessible(-2);
                    }
                    return parentViewAccessible.GetRowAccessible(i);

                case System.Windows.Forms.AccessibleNavigation.Up:
                case System.Windows.Forms.AccessibleNavigation.Previous:
                    // The header is the first stop. From the footer, the step goes back to the
                    // last visible data row. From a data row it steps to i-1 without a visibility
                    // check, so row 0 leads to the header, or to null when the header is hidden.
                    if (i == -1)
                    {
                        return null;
                    }
                    if (i == -2)
                    {
                        i = GridView.PrevVisibleRow(GridView.MaxRows - 1);
                    }
                    else
                    {
                        i--;
                    }
                    return parentViewAccessible.GetRowAccessible(i);

            }
            return this;
        }


        public override void Select(System.Windows.Forms.AccessibleSelection flags)
        {
            // Header and footer rows cannot be selected.
            if (rowIndex == -1 || rowIndex == -2)
            {
                return;
            }
            if ((flags & System.Windows.Forms.AccessibleSelection.RemoveSelection) != 0)
            {
                GridView.selectedRows.Remove(rowIndex);
            }
            if ((flags & System.Windows.Forms.AccessibleSelection.AddSelection) != 0
                || (flags & System.Windows.Forms.AccessibleSelection.ExtendSelection) != 0)
            {
                GridView.selectedRows.Add(rowIndex);
            }
            if ((flags & System.Windows.Forms.AccessibleSelection.TakeSelection) != 0
                || (flags & System.Windows.Forms.AccessibleSelection.TakeFocus) != 0)
            {
                // Take flags clear all selected rows first, so this row ends up as the only
                // selection.
                GridView.ClearSelectedRows();
                GridView.selectedRows.Add(rowIndex);
            }

            if ((flags & System.Windows.Forms.AccessibleSelection.TakeFocus) != 0)
            {
                // TakeFocus also makes this view current and moves the current cell to this row,
                // keeping the current column. If the view cannot become current, it stops there.
                if (!OwnerGrid.viewManager.SetCurrentView(GridView))
                {
                    return;
                }
                GridView.SetCurrentCell(rowIndex, GridView.currentColumn);
            }
        }


    }

}
