namespace C1.Win.C1TrueDBGrid
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Win.C1TrueDBGrid.BaseGrid;

	/// <summary>
	/// Split that wraps columns onto several sublines instead of scrolling horizontally; SubRows is
	/// the number of lines.
	/// </summary>
	internal class MultiLineSplit : Split
	{
		// internal
		private int fixedXPageIndex = -1;
		/// <summary>
		/// Guards RecalcLayout against reentry, since resizing columns inside it can trigger
		/// another layout.
		/// </summary>
		private bool inUpdateColumnWidths = false;

		#region ---constructors
		internal MultiLineSplit()
		{
		}

		internal MultiLineSplit(C1TrueDBGrid grid) : base(grid)
		{
		}

		internal MultiLineSplit(C1.Win.C1TrueDBGrid.BaseGrid.View other) : base(other)
		{
		}
		#endregion 

		internal override void ResetSubRows(C1DataColumnCollection c)
		{
			// no groups to deal with in splits
			SubRows = 0;
			// SubRows is reset to 0 first so the next RecalcLayout reassigns sublines.
			base.ResetSubRows(c);
		}

		protected internal override void computeFixedArea()
		{
			aip = 0;
		}

		// GridAreas //////////////////////////////////////////////////////////////////
		#region --- computer areas
		internal override void ArrangeTopSubRows() 
		{
			// set headerArea to same as drawableArea
			adv = adw; 
			// Heading, filter bar and footer each take one band per subline, so their heights
			// scale with SubRows.
			if(chc) // HeadingVisible
			{
				adv.Height = aed * SubRows;
				adw.Y += aed * SubRows;
				adw.Height -= aed * SubRows;
			}

			if(aul) // FilterBarVisible
			{
				auk = adw; // filterBarArea like drawable area
				// The filter bar gets 4 extra pixels beyond its row heights.
				auk.Height = cex * SubRows + 4;
				adw.Y += auk.Height;
				adw.Height -= auk.Height;
			}
		}

		// applies to footers
		internal override void ArrangeBottomSubRows() 
		{
			adx = adw; // new area
			if(aeg) // FooterVisible
			{
				// one caption field heigth
				adx.Height = aeh * SubRows;

				// y position at bottom
				adx.Y = adw.Bottom - (aeh * SubRows);

				// shrink drawable area
				adw.Height -= adx.Height;
			}
		}
		#endregion

		#region --- compute splits

		// Compute number of sublines
		internal virtual void AssignSubLines()
		{
			int subline = 0;
			// Columns are laid out left to right from the record selector edge; a column that
			// would cross adw.Right starts the next line.
			int c = adu.Left + cew;
			for (int col = 0; col <= GetLastVisibleColumn(); col++) 
			{
				// Count sublines
				C1DisplayColumn dc = (C1DisplayColumn)adq[col];
				if(dc.Visible)
				{
					int w = c + dc.Width + dc.ColumnDivider.cge;

					// Doesn't fit on line
					if(
						c <= adw.Right &&
						w > adw.Right) 
					{
						// start new line
						if(col != 0 && 
							((C1DisplayColumn)adq[CT(col - 1)]).SubLine != (subline + 1)
							) 
						{
							subline++;
						}

						// Make sure width is still less than the draw area. This
						// happens if there is 1 subline and its final column width
						// is > than the drawableArea's width.
						w = adu.Left + cew + dc.Width + dc.ColumnDivider.cge;
						if(w > adw.Right)
							w = adw.Right - dc.ColumnDivider.cge;
					}

					c = w;
					dc.aoy = subline;
				}
			}
			// SubRows is one more than the last line index, so even an empty layout gives one
			// line.
			SubRows = subline + 1;
		}

		// returns width of subline
		internal int GetLineWidth(int subline)
		{
			int total = 0;
			for (int col = 0; col < MaxCols; col++) 
			{
				C1DisplayColumn dc = (C1DisplayColumn)adq[col];
				if (dc.Visible && dc.SubLine == subline)
					total += dc.Width + dc.ColumnDivider.cge;
			}

			return total;
		}

		// subline width change
		internal void ScaleLineColumns(int subline, float ratio, int startCol)
		{
			for (int col = 0; col < MaxCols; col++)
			{
				if (col > startCol) // which columns remain fixed
				{
					C1DisplayColumn dc = (C1DisplayColumn)adq[col];			
					if(dc.Visible && dc.SubLine == subline)
						dc.NQ((int)(ratio * dc.Width + .5));
				}
			}

			if(MaxCols > 0)
			{
				int width = GetLineWidth(subline);
				// Rounding can leave the line a few pixels off, so the last column of the line
				// absorbs the difference, never going below 0.
				if(width != adw.Width)
				{
					int delta = width - adw.Width;
					C1DisplayColumn dc = (C1DisplayColumn)adq[GetLastColumnOfLine(subline)];
					if(dc != null)
					{
						int newWidth = dc.Width - delta;
						if(newWidth < 0) newWidth = 0;

						dc.NQ(newWidth);
					}
				}

				width = GetLineWidth(subline);
			}
		}

		// This allows column length shrinking IF sublines needed becomes smaller
		// This function allows columns to shrink when a columnHeaderCaption changes
		// and sublines don't
		internal virtual void FitLinesToWidth()
		{
			for (int subline = 0; subline < SubRows; subline++) 
			{
				int width = GetLineWidth(subline);
				if(width != adw.Width)
					ScaleLineColumns(subline, (float)adw.Width/width, -1);
			}
		}

		// Returns the column at the end of subline
		internal int GetLastColumnOfLine(int subline)
		{
			// If no visible column is on the line, CT(MaxCols - 1) is returned as a fallback.
			int col = CT(MaxCols - 1);
			for (int i = 0; i < MaxCols; i++)
			{
				C1DisplayColumn dc = (C1DisplayColumn)adq[i];
				if(dc.Visible && dc.SubLine == subline)
					col = i;
			}
			return col;
		}

		// Returns the column at the front of subline
		internal int GetFirstColumnOfLine(int subline)
		{
			int col = CP(0);
			for (int i = 0; i < MaxCols; i++)
			{
				C1DisplayColumn dc = (C1DisplayColumn)adq[i];
				if(dc.Visible && dc.SubLine == subline)
				{
					return i;
				}
			}
			return col;
		}

		// number of visible columns on the line of the column
		private int CountColumnsInLine(int Col)
		{
			int count = 0;
			int subline = ((C1DisplayColumn)adq[Col]).SubLine;
			for (int i = 0; i < MaxCols; i++) 
			{
				C1DisplayColumn dc = (C1DisplayColumn)adq[i];
				if (dc.Visible && dc.SubLine == subline)
					count++;
			}
			return count;
		}

		internal virtual bool HasNoSubRows() { return (SubRows == 0); }
		#endregion 

		#region --- update column widths and contracts
		internal void ComputeLineOffsets()
		{
			agu = 0;
			{
				// agu ends as the widest line's right edge, which is used for scroll limits.
				for (int i = 0; i < SubRows; i++)
				{
					int x = AP();
					int col;
					C1DisplayColumn dc;
					for (col = 0; col <= GetLastVisibleColumn(); col++)
					{
						dc = (C1DisplayColumn)adq[col];
						if(dc != null && dc.SubLine == i && dc.Visible)
						{
							dc.cga = x;
							x += dc.Width + dc.ColumnDivider.cge;

							if (x > agu)
								agu = x;
						}
					}
				}
			}
		}

		internal override void RecalcLayout()
		{
			// Skipped while a column resize is in progress, with no columns, or when already
			// running.
			if (fixedXPageIndex != -1 || MaxCols == 0 || inUpdateColumnWidths == true)
				return;

			inUpdateColumnWidths = true;
			if(HasNoSubRows())
			{
				AssignSubLines();
				GT();
			}
		
			// Fitting runs after subline assignment so each new line is stretched to the full
			// width.
			FitLinesToWidth();	// adjust column widths for subline lengths possibly changing due to caption size change

			// Calc column left positions
			ComputeLineOffsets();

			//we have to sizing the columns with new subrows 
			ado.uz = SubRows;
			inUpdateColumnWidths = false;
		}


		/// <summary>
		/// Determines if horizontal scrollbar is needed.
		/// </summary>
		internal override bool AllowsHorizontalScroll()
		{
			return false;
		} 

		internal override void EndColumnResize()
		{
			// fixedXPageIndex marks the resized column so the other columns of its line scale to
			// fill the remaining width, and RecalcLayout is skipped meanwhile.
			fixedXPageIndex = afg;
			C1DisplayColumn dc = (C1DisplayColumn)adq[afg];
			int oldRest = adw.Width - dc.Width;
			base.EndColumnResize();
			int newRest = adw.Width - dc.Width;
			// Example: width 500, column 100 to 200 gives ratio 300/400 = 0.75 for the rest of the
			// line; oldRest is 0 when the column fills the width, which divides by zero.
			ScaleLineColumns(dc.SubLine, (float)newRest / oldRest, fixedXPageIndex);
			fixedXPageIndex = -1;
			GT();
		}

		internal override bool CanDropColumnAt(int col, Point pt)
		{
			C1DisplayColumn target = (C1DisplayColumn)adq[col];
			C1DisplayColumn source = (C1DisplayColumn)adq[afm];
			if (target.SubLine == source.SubLine)
				return base.CanDropColumnAt(col, pt);

			// Drops onto another line are accepted only when the pointer is left of the drawable
			// area.
			if (pt.X < adw.Left)
				return true;

			return false;
		}

		internal override bool IsSameLine(int col1, int col2)
		{
			if (((C1DisplayColumn)adq[col1]).SubLine != ((C1DisplayColumn)adq[col2]).SubLine)
				return false;

			return true;
		}

		// MouseDown
		internal override bool TryStartColumnDrag(Point ptMap)
		{
			bool b = false;

			switch (afi)
			{
				case ColumnDragState.cdg: //caption
					b = base.TryStartColumnDrag(ptMap);
					// A column alone on its line cannot be dragged off it, since that would leave
					// an empty line, so the No cursor blocks the drop.
					if (b && CountColumnsInLine(afm) < 2)
						I9(Cursors.No);

					break;
			}

			return b;
		}

		// MouseUp
		internal override void OnColumnDrop(object sender, MouseEventArgs e)
		{
			// EndResizing timer if neccesary
			EU();

			// The No cursor set at drag start is what cancels the drop here.
			if (ado.Cursor == Cursors.No)
				return;

			if (afm != afn)
			{
				ColMoveEventArgs args = new ColMoveEventArgs(afm, afn, (C1DisplayColumn)adq[afm]);
				ado.acj(args);

				if (args.Cancel)
					return;

				C1DisplayColumn fromDC = (C1DisplayColumn)(adq[afm]);
				C1DisplayColumn toDC = (C1DisplayColumn)(adq[afn]);

				Point p = Control.MousePosition; p = IC(p);
				// Dropping left of the area on another line inserts before the target, so the
				// index is moved back by one.
				if(afn != 0 && CanDropColumnAt(afn, p))
					afn--;

				adq.RemoveAt(afm);  // remove will handle all grid showColumn update, based on updated index.
				adq.Insert(afn, fromDC);
				// The moved column takes its target's line before layout is recomputed.
				fromDC.aoy = toDC.SubLine;

				RecalcLayout();   // update column sublines
				IF();
			}
		}

		// top of the caption of a subline
		private int GetLineTop(int subline)
		{
			int left = CP(0);
			Rectangle rect = GetColumnHeaderRect(left);
			rect.Offset(0, aed * subline);
			return(rect.Y);
		}
		#endregion

		#region ---RowColAt
		internal override int GetLineOffset(C1DisplayColumn dc)
		{
			return(aed * dc.SubLine);
		}

		/// <summary>
		/// Maps the one dimensional index into 2 dimensions
		/// and returns the column.
		/// </summary>
		internal override int ColumnAtPoint(Point ptMap)
		{
			// find the caption
			int leftCol = IU();
			int rightCol = GetLastVisibleColumn();
			for (int i = leftCol; i <= rightCol; i++)
			{
				if (GetColumnHeaderRect(i).Contains(ptMap))
					return i;
			}

			// Outside any caption, a point at the left or right edge of another line maps to that
			// line's first or last column, allowing drops at line ends.
			int subline = ((C1DisplayColumn)adq[afm]).SubLine;
			for(int j = 0; j < SubRows; j++)
			{
				if(j != subline)
				{
					int ydisp = GetLineTop(j);
					if (ptMap.Y >= ydisp && ptMap.Y <= ydisp + aed)
					{
						if (ptMap.X <= adw.Left) 
							return GetFirstColumnOfLine(j);

						if (ptMap.X >= adw.Right) 
							return GetLastColumnOfLine(j);
					}
				}
			}
			return -1;
		}

		// determines if the row is partly outside the drawable area
		internal override bool IsRowPartlyHidden(int VI)
		{
			Rectangle r = base.GetCellRectangle(VI, ags);
			if (r.Bottom > adw.Bottom || r.Top < adw.Top)
				return true;

			return false;		
		}

		protected override bool filterColumnAt(Point p, out int col)
		{
			col = -1;
			int left = IU();
			int right = GetLastVisibleColumn();
			for(int q = left; q <= right; q++)
			{
				if(getFilterRect(q).Contains(p))
				{
					col = q;
					return true;
				}
			}
			return false;
		}

		protected bool TryGetColumnInLine(Point p, int subline, out int col)
		{
			col = -1;
			int left = IU();
			int right = GetLastVisibleColumn();
			for(int q = left; q <= right; q++)
			{
				if(GetCellRectangle(subline, q).Contains(p))
				{
					col = q;
					return true;
				}
			}
			return false;
		}

		internal override bool TryGetColumnAt(Point p, out int col)
		{
			col = -1;
			int left = IU();
			int right = GetLastVisibleColumn();
			for(int q = left; q <= right; q++)
			{
				if(GetColumnHeaderRect(q).Contains(p))
				{
					col = q;
					return true;
				}
			}
			return false;
		}

		internal override bool TryGetColumnAtRowPoint(Point p, out int col)
		{
			int subline = -1;
			col = -1;
			if(DD(p, out subline) && TryGetColumnInLine(p, subline, out col))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Determines if the point ptMap is in a row.
		/// </summary>
		internal override bool TryGetRowAndColumn(Point ptMap, out int row, out int col)
		{
			col = -1;
			row = -1;
			if(DD(ptMap, out row) && TryGetColumnInLine(ptMap, row, out col))
				return true;
			else
				return false;
		}
		#endregion
		#region ---Areas

		/// <summary>
		/// Determines the rectangle given a column to display
		/// the filters in.
		/// </summary>
		protected internal override Rectangle getFilterRect(int col)
		{
			Rectangle r = GetCellRectangle(IY(), col);
			C1DisplayColumn dc = (C1DisplayColumn)adq[col];
			// Each subline is offset by one row height plus one divider width.
			r.Y = auk.Y + cex * dc.SubLine + dc.SubLine * cff.cge;
			return r;
		}

		internal override Rectangle GetCellRectangle(int VI, int col)
		{
			if(col < 0 || adq.Count <= col)
				return(Rectangle.Empty);
	
			Rectangle r = base.GetCellRectangle(VI, col);
			C1DisplayColumn dc = (C1DisplayColumn)adq[col];
			r.Y += cex * dc.SubLine + dc.SubLine * cff.cge;
			r.Height = cex + cff.cge;
			return r;
		}

		// rectangle of a column heading
		internal override Rectangle GetColumnHeaderRect(int ptPos)
		{
			Rectangle r = base.GetColumnHeaderRect(ptPos);
			C1DisplayColumn dc = (C1DisplayColumn)adq[ptPos];
			r.Offset(0, aed * dc.SubLine);
			return(r);
		}

		internal override Rectangle GetSubHeaderRect(int c)
		{
			Rectangle r = adv;
			r.Height = aeh;
			C1DisplayColumn dc = (C1DisplayColumn)adq[c];
			r.X = adu.Left + cew + dc.cga - agt;
			r.Width = AN(c);
			r.Y = adx.Top;
			r.Offset(0, aeh * dc.SubLine);
			return r;
		}

		internal override Rectangle GetLineAreaRect(int VI)
		{
			if (VI >= 0)
			{
				return (base.GetLineAreaRect(VI));
			}

			Rectangle r = ClientRect;
			if (aee.Length != 0)
			{	// if have title
				r.Y += aef;
			}	

			// VI -1 gives the heading selector area; other negative values give the footer area.
			if(VI == -1)
				r.Height = aed * SubRows; //Sublines = height
			else
			{
				r = adx;
				r.Height = aeh * SubRows;
				r.X = ClientRect.X;
			}
			r.Width = cew;
			return (r);
		}
		#endregion 
		#region --- paint

		internal override void DrawColumnDivider(PaintEventArgs pe, Rectangle r, C1DisplayColumn dc)
		{
			r.Height -= 1;
			r.Width -= 1;
			
			if ((dc.SubLine == SubRows - 1))
				cff.NW( pe.Graphics, r);
			else
				cii.NW(pe.Graphics, r); // MultiCaptionLinesHoriz

			dc.ColumnDivider.NV(pe.Graphics, r);
		}
		#endregion

		#region --- CalcCellDims

		internal override bool CanSizeRow(int row, int col)
		{
			return(false);
		}

		protected internal override void setAutoSizeRowHeight(int row, int height)
		{
			if(SubRows == 0)
			{
				base.setAutoSizeRowHeight(row, height);
				return;
			}
			// Example: height 20 on 3 lines with divider 1 gives 20 * 3 + 2 = 62.
			height = height * SubRows + ((SubRows - 1) * cff.cge);  //Creates lines between the rows
			EE(height);
			GT();	
			IH(ClientRect);

		}

		internal override void EE(int height)
		{
			if(SubRows == 0)
			{
				base.EE(height);
				return;
			}
			// Turns a total height back into a per-line height; if that is not positive the whole
			// height is used.
			int rh = (height-((SubRows-1) * cff.cge))/SubRows;
			ado.ri = (rh <= 0) ? height : rh;
		}
		#endregion

		#region --- properties
		internal override int RowHeight
		{
			get 
			{
				if(SubRows == 0)
					return cex;
				return(cex * SubRows + SubRows * cff.cge);
			}
		}

		// MultiCaptionLinesHoriz
		private C1.Win.C1TrueDBGrid.Util.GridLines cii 
		{
			get 
			{
				return ((C1TrueDBGrid)ado).cgz; 
			}
		}
		#endregion

		#region ---Scrolling
		protected internal override int newLeft(int newleft)
		{
			// Scroll positions always return to the first column, since lines wrap instead of
			// scrolling.
			return(CP(0));
		}

		internal override int IT(int VI)
		{
			return(CP(0));
		}

		// index of the last visible column
		internal override int GetLastVisibleColumn()
		{
			if (agr >= 0)
				return agr;

			// The last visible column is cached in agr until it is reset to a negative value.
			agr = CT(MaxCols - 1);
			return agr;
		}

		// EndResizing with sbSpring need full RecalcAll to redraw subrows
		internal override RowSizingEnum GetRowSizingMode()
		{
			// Any row sizing mode other than the default becomes AllRows, since all sublines share
			// one height.
			if (afr != default(RowSizingEnum))
				return RowSizingEnum.AllRows;
			else
				return afr;
		}

		internal override int FrozenIndex
		{
			get
			{
				return -1;
			}
		}
		#endregion 
	}
}
