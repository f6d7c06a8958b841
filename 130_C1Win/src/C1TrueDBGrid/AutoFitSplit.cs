namespace C1.Win.C1TrueDBGrid
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Win.C1TrueDBGrid.BaseGrid;
	using C1.Win.C1TrueDBGrid.Util;

	/// <summary>
	/// Multi-line split that keeps the grid's subline count and stretches columns to fill the
	/// width, optionally growing the last column.
	/// </summary>
	internal class AutoFitSplit : MultiLineSplit
	{
		int initWidth = 0;
		internal bool NeedsWidthRecalc = true;
		bool mouseIsDown = false;

		#region --- constructor
		internal AutoFitSplit()
		{
			NeedsWidthRecalc = true;
			initWidth = 0;
		}

		internal AutoFitSplit(C1TrueDBGrid grid) : base(grid)
		{
			NeedsWidthRecalc = true;
			initWidth = 0;
		}

		internal AutoFitSplit(C1.Win.C1TrueDBGrid.BaseGrid.View other) : base(other)
		{
			NeedsWidthRecalc = true;
			initWidth = 0;
		}
		#endregion

		#region --- computer splits, compute widths
		internal override bool HasNoSubRows()
		{
			// Sublines are recomputed when the local count differs from the grid's or the grid has
			// none.
			return(SubRows != ado.uz || ado.uz == 0);
		}
		#endregion

		#region --- ComputerArea
		// DrawPane - Area of drawable cells
		internal override Rectangle GetAdjustedRect()
		{
			Rectangle rect = base.GetAdjustedRect();
			if (aec)
			{
				// With aec set the area is raised and enlarged by all but one caption band.
				int h = (SubRows-1)*aed;
				rect.Y -= h;
				rect.Height += h;
			}
			return(rect);
		}
		#endregion 

		#region --- recalc
		internal override void ClampScrollOffset()
		{
			base.ClampScrollOffset();

			int max = CK();
			// Keeps the scroll offset from going past the widest line, clamped at 0.
			if(max > 0 && agu - max < adw.Width)
			{
				max = agu - adw.Width;
				if(max < 0) max = 0;

				agt = max;
				this.C1(agt);
			}
		}

		// Scale the columns of the last subline to the drawable width
		private void ScaleLastLineColumns()
		{
			if (adq.Count == 0)
				return;

			int lastSubLine = ado.uz - 1;
			int initColumn = GetFirstColumnOfLine(lastSubLine);
			int initWidth = GetLineWidth(lastSubLine);
			// Truncating multiply, so the line can come out a few pixels short; ExtendLastColumns
			// runs after it to absorb that.
			double factor = (double)adw.Width/initWidth;

			for(int col = initColumn; col <= GetLastVisibleColumn(); col++)
			{
				C1DisplayColumn dc = (C1DisplayColumn)adq[col];		
				if(dc != null)
				{
					if(dc.Visible)
						dc.NQ((int)(factor * dc.Width));
				}
			}
		}

		internal override bool AllowsHorizontalScroll() 
		{
			if(!SpringMode && agu > adw.Width)
				return true;

			return false;
		}

		// Extend last column because of spring mode.
		private void ExtendLastColumns()
		{
			if (adq.Count > 0)
			{
				int i;
				for (i = 0; i < SubRows; i++) // Enum through sublines
				{
					// Lines are stretched to at least the width recorded on the first fit, so they
					// never shrink below it.
					int max = Math.Max(initWidth, adw.Width);
					int width = GetLineWidth(i);
					if(width != max)
					{
						int delta = width - max; // neg or extra width pos
						int col = GetLastColumnOfLine(i);
						int newWidth = ((C1DisplayColumn)adq[col]).Width - delta;

						if(newWidth < 0)
							newWidth = 0;
						
						((C1DisplayColumn)adq[col]).NQ(newWidth);
					}
				}
			}
		}
		// There are normally three cases you come here.
		// 1) the first call so we can figure out the column widths.
		// 2) in which you want the last column extended.
		// 3) A H Scroll, in which you want no column length changes.
		internal override void FitLinesToWidth()
		{
			if(adq.Count == 0)
				return;

			// Full scaling only on the first layout, during a column drag, or when afv is set;
			// otherwise widths stay fixed so horizontal scrolling does not resize columns.
			if(NeedsWidthRecalc || mouseIsDown || afv)
			{
				base.FitLinesToWidth();
			}
			else if(ExtendRightColumn) // case 2
			{
				ExtendLastColumns();
			} // else case 3 ignore

			if(NeedsWidthRecalc)
			{
				initWidth = adw.Width;
				NeedsWidthRecalc = false;
			}
		}
		#endregion 

		internal override bool TryStartColumnDrag(Point ptMap)
		{
			mouseIsDown = true;
			return base.TryStartColumnDrag(ptMap);
		}

		internal override void OnColumnDrop(object sender, MouseEventArgs e)
		{
			base.OnColumnDrop(sender, e);

			NeedsWidthRecalc = true;
			mouseIsDown = false;
		}

		internal virtual void ScaleColumnsToCount(int subLines)
		{
			// Scales total width so the columns fill exactly subLines lines, e.g. width 400 on 2
			// lines with AQ() 1000 gives factor 0.8.
			double factor = (double)(adw.Width*subLines)/AQ();

			int i;
			int iEnd;
			C1DisplayColumn dc;
			for (i = MaxCols, iEnd = 0; iEnd < i; iEnd++)
			{
				dc = (C1DisplayColumn)adq[iEnd];
				if(dc != null && dc.Visible)
				{
					dc.NQ((int)(factor * dc.Width + .5));
					dc.aoy = 0;
				}
			}

			int subline = 0;
			int c = adu.Left + cew;
			for (int col = 0; col <= GetLastVisibleColumn(); col++) 
			{
				// Count sublines
				dc = (C1DisplayColumn)adq[col];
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
							&& (subline + 1) < subLines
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
		}

		protected internal override void onScrollBarVisible(object sb, bool visible)
		{
			if(sb == agw)
			{
				// When the agw scrollbar appears or disappears the width changes, so the base
				// width is reset and lines refitted.
				initWidth = adw.Width;
				base.FitLinesToWidth();
				ComputeLineOffsets();
				GT();
			}
		}

		// subline count
		internal override void AssignSubLines()
		{
			int subLines;
			{
				subLines = ado.uz;

				if (subLines == 0 || SubRows == 0)
				{
					base.AssignSubLines();	 // normal
					ado.uz = SubRows;
				}
				else if (SubRows != subLines)
				{
					SubRows = subLines;
					ScaleColumnsToCount(subLines);
 					ScaleLastLineColumns();
 					ExtendLastColumns();  //Extend the last column (track width with subrows)
 					GT();
				}
				else
					ExtendLastColumns();	// just extend the last column if needed

				// SubRows always ends equal to the grid's count.
				SubRows = ado.uz;  // in case user resizing caused change
			}
		}
	}
}
