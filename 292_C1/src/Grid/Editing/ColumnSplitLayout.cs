/*
 * Lays out a grid split so that each record is drawn over several stacked sub-lines of columns,
 * and handles hit testing, scrolling and column dragging for that layout. ComputeColumnPositions
 * first collects the leading visible columns whose Merge is not None into a block that spans every
 * sub-line. It records the last of them in ColSplit, which the rectangle methods read to decide
 * between full height and a per-sub-line offset. The remaining columns are placed line by line,
 * each line starting again just after that block. ComputeSubLines spreads columns over the
 * sub-lines by moving line breaks to even out widths, and AlignSubLineWidths then pads the shorter
 * lines. During a drag, columnMoving records the target sub-line in NewSubLine, and columnDropped
 * applies it.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing;

using C1.Win.C1TrueDBGrid;
using C1.Win.C1TrueDBGrid.Util;

namespace Grid.Editing
{
	/// <summary>
	/// Lays out a split whose rows are spread over several stacked sub-lines of columns.
	/// </summary>
	internal class ColumnSplitLayout : Split
	{
		#region Fields


		// fields equal to -1 if position not yet computed
		private int	ColSplit = -1;
		/// <summary>
		/// Set by columnMoving from the header band under the pointer (-1 outside the header area)
		/// and written to the dragged column's RawSubLine in columnDropped.
		/// </summary>
		private int	NewSubLine = -1;

		#endregion Fields
		#region Constructor
		internal ColumnSplitLayout() { }
		internal ColumnSplitLayout(C1TrueDBGrid grid): base((C1.Win.C1TrueDBGrid.BaseGrid.Frame)grid) { }
		internal ColumnSplitLayout(C1.Win.C1TrueDBGrid.BaseGrid.View v): base(v) { }
		#endregion Constructor

		#region Protected Internal Methods
		// compute fixed area width
		protected internal override void ComputeFixedArea()
		{
			// Always zero; ComputeColumnPositions places the leading spanning columns itself,
			// starting at offset 0.
			Inset = 0;
		}

		#endregion Protected Methods

		#region private methods

		/// <summary>
		/// Lines[n] is the first column index of candidate sub-line n, with 0 in any later entry
		/// meaning the line is unused. The width is the visible widths of the columns before
		/// ColSplit plus those from max(Lines[n], ColSplit+1) to Last, dividers excluded. With 6
		/// columns, ColSplit -1 and Lines {0,4,0}, entry 0 covers 0..3, entry 1 covers 4..5, and
		/// entry 2 gets Last -1 and adds nothing.
		/// </summary>
		private int GetSplitWidth(int [] Lines, int n)
		{
			int i, j, Pos = 0, x = Columns.Count;

			// column heights for columns on split line
			for (j=0; j<Math.Min(ColSplit, x); j++)
			{
				C1DisplayColumn c = Columns[j];
				if (c.Visible)
					Pos += c.Width;
			}

			i = Math.Max(Lines[n], ColSplit + 1);

			int Last = -1;
			if (n == 0)
				Last = x - 1;
			if (n < Lines.Length - 1 && Lines[n+1] > 0)
				Last = Lines[n+1] - 1;
			else if (n > 0 && Lines[n] > 0)
				Last = x - 1;

			for (j=i; j<=Last; j++)
			{
				C1DisplayColumn c = Columns[j];
				if (c.Visible)
					Pos += c.Width;
			}
			return Pos;
		}

		/// <summary>
		/// Score of a candidate layout: the widest entry; ComputeSubLines keeps the layout with the
		/// smallest score.
		/// </summary>
		private int BiggestSplit(int [] Lines)
		{
			int i, iMax = 0;
			for (i=0; i<Lines.Length; i++)
				iMax = Math.Max(iMax, GetSplitWidth(Lines, i));
			return iMax;
		}

		/// <summary>
		/// Uses the same range as GetSplitWidth but counts every column in it, hidden ones
		/// included.
		/// </summary>
		private int ColsInSplit(int [] Lines, int n)
		{
			int i, Cnt = 0, x = Columns.Count;
			i = Math.Max(Lines[n], ColSplit + 1);

			int Last = -1;
			if (n == 0)
				Last = x - 1;
			if (n < Lines.Length - 1 && Lines[n+1] > 0)
				Last = Lines[n+1] - 1;
			else if (n > 0 && Lines[n] > 0)
				Last = x - 1;

			for (int j=i; j<=Last; j++)
			{
				C1DisplayColumn c = Columns[j];
				Cnt += 1;
			}
			return Cnt;
		}

		/// <summary>
		/// Returns false, ending the search, once every entry but the last holds at most one
		/// column. Otherwise it returns true only while the last entry is narrower than some
		/// earlier one, so moving a break can still help.
		/// </summary>
		private bool TryDecrement(int [] Lines)
		{
			// first cut answer due to #cols required on split
			bool Valid = true;
			for (int i=0; i<Lines.Length-1; i++)
			{
				if (ColsInSplit(Lines, i) > 1)
					Valid = false;
			}
			if (Valid)
				return false;

			// second try to reduce biggest split
			int Last = GetSplitWidth(Lines, Lines.Length-1);
			for (int i=0; i<Lines.Length-1; i++)
			{
				if (Last < GetSplitWidth(Lines, i))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Finds the widest entry among all but the last, with the earliest winning ties, and moves
		/// the break after it one column left. An unused break (0) is opened at Columns.Count-1
		/// instead. With 6 columns and Lines {0,0}, Lines[1] becomes 5, then 4 on the next call.
		/// </summary>
		private void AdjustLines(int [] Lines)
		{
			int Biggest = GetSplitWidth(Lines, 0);
			int BIndex = 0;
			for (int i=1; i<Lines.Length-1; i++)
			{
				if (Biggest < GetSplitWidth(Lines, i))
				{
					Biggest = GetSplitWidth(Lines, i);
					BIndex = i;
				}
			}

			if (Lines[BIndex+1] > 0)
				Lines[BIndex+1]--;
			else
				Lines[BIndex+1] = Columns.Count-1;
		}

		internal void ComputeSubLines()
		{
			if (VisibleCols == 0)
				return;

			int[] Lines = new int[Math.Min(TotalSubLines, VisibleCols)];
			Lines[0] = 0;
			// Best is a separate array, so AdjustLines can keep changing Lines; CopyTo refreshes
			// Best only on a strict improvement.
			int[] Best = (int[])Lines.Clone();

			// Start with resizing and reassigning smallest dimension
			int BestSize = BiggestSplit(Best);

			// See if we can do better, yet where we still comply to the rules
			while(TryDecrement(Lines))
			{
				AdjustLines(Lines);
				// If we found a better fitting answer store it
				if (BestSize > BiggestSplit(Lines))
				{
					BestSize = BiggestSplit(Lines);
					Lines.CopyTo(Best, 0);
				}
			}

			// set up DispColumn's SubLine
			int n = Columns.Count;
			// Scanning entries from the last one down, each column takes the highest sub-line
			// whose start index is at or before its own index.
			for (int i=0; i<n; i++)
			{
				C1DisplayColumn c = Columns[i];

				// assign it to a sub-split line
				for (int j=Best.Length-1; j>=0; j--)
					if (Best[j] <= i)
					{
						c.SubLine = j;
						break;
					}
			}

			AlignSubLineWidths();
		}

		/// <summary>
		/// Widths are measured with MergeCheck true, so each line counts from its first column
		/// whose Merge is None. If lines measure 300 and 260, the last column of the second line
		/// grows by 40.
		/// </summary>
		internal void AlignSubLineWidths()
		{
			// find longest line excluding fixed columns
			int MaxWidth = 0;
			for (int i=0; i<this.TotalSubLines; i++)
			{
				int Width = this.GetSubLineWidth(i, true);
				if (MaxWidth < Width)
					MaxWidth = Width;
			}

			// pad shorter lines to that width
			for (int i=0; i<this.TotalSubLines; i++)
			{
				int Width = GetSubLineWidth(i, true);
				if (MaxWidth != Width)
				{
					int x = this.GetLastColumnInSubLine(i);
					C1DisplayColumn c = Columns[x];
					// GetLastColumnInSubLine falls back to the last visible column when the line
					// has none, so this check keeps another line's column from being widened.
					if (c.SubLine == i)
					{
						// widen last column by the difference
						c.Width += MaxWidth - Width;
					}
				}
			}

			// Positions were computed from the old widths and must be recomputed.
			UpdateLayout(false);
		}

		internal override void ComputeColumnPositions()
		{
			// Out-of-range sub-lines are clamped to 0..TotalSubLines-1 before any position is
			// computed.
			int n = Columns.Count;

			// clamp sublines of all columns to the available sublines
			for (int i=0; i<n; i++)
			{
				C1DisplayColumn c = Columns[i];
				// invalid subline, make it a little prettier and assign it to one of the sublines
				if (c.SubLine >= TotalSubLines)
					c.SubLine = TotalSubLines - 1;
				if (c.SubLine < 0)
					c.SubLine = 0;
			}

			// calc left + top for all cols
			ColSplit = -1;
			int PosSlave = 0, Pos = 0;
			for (int i=0; i<n; i++)
			{
				C1DisplayColumn c = Columns[i];
				if (c.Visible)
				{
					// The spanning block ends at the first visible column whose Merge is None;
					// hidden columns are skipped without ending it.
					if (c.Merge == ColumnMergeEnum.None)
						break;

					c.Left = Pos;
					Pos += c.Width + c.ColumnDivider.Width;
					PosSlave += c.Width + c.ColumnDivider.Width;
					ColSplit = i;
				}
			}

			// remember end of columns to split (ie. these cols fixed)
			int MasterPos = Pos;

			// get widths for 'scrollable' columns
			int j = -1;
			TrailingEdge = 0;
			Pos = 0;
			{
				// Lines are detected by changes in RawSubLine in column order, so a line whose
				// columns are not contiguous starts again from PosSlave each time.
				int last = GetRightCol();
				for (int i=ColSplit+1; i<=last; i++)
				{
					C1DisplayColumn c = Columns[i];
					if (c.Visible)
					{
						// diff sub line, store Max and start new one
						if (j != c.RawSubLine)
						{
							if (Pos > TrailingEdge)
								TrailingEdge = Pos;
							Pos = 0;
							MasterPos = PosSlave;
							j = c.RawSubLine;
						}
						c.Left = MasterPos;
						MasterPos += c.Width + c.ColumnDivider.Width;
						Pos += c.Width + c.ColumnDivider.Width;
					}
				}
			}

			// gets last bit
			if (Pos > TrailingEdge)
				TrailingEdge = Pos;

			// add fixed sublines to get Calculated width
			TrailingEdge += PosSlave;
		}

		/// <summary>
		/// Header bands come first, then the filter bar (one row per sub-line plus 4 px); each
		/// pushes DataArea down and shortens it by its own height.
		/// </summary>
		internal override void ComputeColHeaderArea()
		{
			HeaderArea = DataArea;
			if (ColumnHeaders)
			{
				HeaderArea.Height = HeaderHeight * TotalSubLines;
				DataArea.Y += HeaderHeight * TotalSubLines;
				DataArea.Height -= HeaderHeight * TotalSubLines;
			}

			if (FilterBarVisible)
			{
				FilterBarArea = DataArea;
				FilterBarArea.Height = (DefaultRowHeight + RowDivider.Width) * TotalSubLines + 4;
				DataArea.Y += FilterBarArea.Height;
				DataArea.Height -= FilterBarArea.Height;
				base.PositionFilterBar(FilterBarArea);
			}
		}

		internal override void ComputeColFooterArea()
		{
			// The footer takes one band per sub-line at the bottom of the data area, which shrinks
			// by that height.
			FooterArea = DataArea;
			if (HasFooter)
			{
				FooterArea.Height = FooterHeight * TotalSubLines;
				FooterArea.Y = DataArea.Bottom - FooterHeight * TotalSubLines ;
				DataArea.Height -= FooterArea.Height;
			}
		}

		internal override int GetCellTop(C1DisplayColumn c)
		{
			return HeaderHeight * c.SubLine;
		}

		int GetSubLineHeaderTop(int SubLine)
		{
			// Uses the first visible column's heading rectangle as the reference and shifts it
			// down by one header height per sub-line.
			int Col = FindVisibleColumn(0);

			Rectangle r = GetColumnHeadingRect(Col);
			r.Offset(0, HeaderHeight * SubLine);
			return(r.Y);
		}

		internal int GetLastColumnInSubLine(int SubLine)
		{
			// Falls back to the last visible column when no visible column is on SubLine.
			int Pos = FindPrevVisibleColumn(MaxCols - 1);
			for (int i=0; i<MaxCols; i++)
			{
				C1DisplayColumn c = Columns[i];
				if (c.Visible && c.SubLine == SubLine)
					Pos = i;
			}
			return Pos;
		}

		internal int GetFirstColumnInSubLine(int SubLine, bool MergeCheck)
		{
			// With MergeCheck, columns on the line whose Merge is not None are skipped; without a
			// match it falls back to the first visible column.
			int Pos = FindVisibleColumn(0);
			for (int i=0; i<MaxCols; i++)
			{
				C1DisplayColumn c = Columns[i];
				if (c.Visible && c.SubLine == SubLine)
				{
					if (MergeCheck)
					{
						if (c.Merge == ColumnMergeEnum.None)
						{
							return i;
						}
					}
					else
						return i;
				}
			}
			return Pos;
		}

		internal int GetSubLineWidth(int SubLine, bool MergeCheck)
		{
			if (Columns.Count <= 0)
				return 0;

			// Sums width plus divider of the visible columns on the line between its first and
			// last columns; returns 0 when there are no columns.
			int First = GetFirstColumnInSubLine(SubLine, MergeCheck);
			int Last = this.GetLastColumnInSubLine(SubLine);

			int Width = 0;
			for (int i=First; i<=Last; i++)
			{
				C1DisplayColumn c = Columns[i];
				if (c.Visible && c.SubLine == SubLine)
					Width += c.Width + c.ColumnDivider.Width;
			}
			return Width;
		}

		// find column clicked on
		internal override int PointInColWidth(Point p)
		{
			// first search the visible columns
			for (int i=GetLeftColIndex(); i<=GetRightCol(); i++)
			{
				if (GetColumnHeadingRect(i).Contains(p))
					return i;
			}

			// Reached when no heading in the visible range holds the point. On another sub-line's
			// header band, a point left of the data area snaps to that line's first column and a
			// point right of it snaps to its last; anything else gives -1.
			int ColSubLine = Columns[MoveFromColumn].SubLine;

			// then search the other sub lines
			for (int i=0; i<TotalSubLines; i++)
			{
				if (i != ColSubLine)
				{
					int Top = GetSubLineHeaderTop(i);
					if (p.Y >= Top && p.Y <= Top + HeaderHeight)
					{
						// inside the sub line!
						if (p.X <= DataArea.Left)
						{
							return GetFirstColumnInSubLine(i, false);
						}
						else if (p.X >= DataArea.Right)
						{
							return GetLastColumnInSubLine(i);
						}
					}
				}
			}
			return -1;
		}

		internal override bool PartialRow(int Row)
		{
			// Uses base.GetCellRect, so this class's sub-line offset and height are not applied to
			// the rectangle tested.
			Rectangle r = base.GetCellRect(Row, CurrentCol);
			if (r.Bottom > DataArea.Bottom ||
				r.Top < DataArea.Top)
			{
				return true;
			}
			return false;
		}

		protected override bool filterColumnAt(Point p, out int colIndex)
		{
			colIndex = -1;
			// Returns the first visible column whose filter-bar rectangle holds the point.
			for (int i = GetLeftColIndex(); i <= GetRightCol(); i++)
			{
				if (Columns[i].Visible)
					if (getFilterRect(i).Contains(p))
					{
						colIndex = i;
						return true;
					}
			}
			
			return false;
		}

		protected bool HitTestCell(Point p, int RawRow, out int ColIndex)
		{
			ColIndex = -1;
			// Cell rectangles are shifted per sub-line, so columns on different lines can share an
			// X range and the Y position decides the match.
			for (int i=GetLeftColIndex(); i<=GetRightCol(); i++)
			{
				if (i >= 0 && Columns[i].Visible)
				{
					if (GetCellRect(RawRow, i).Contains(p))
					{
						ColIndex = i;
						return true;
					}
				}
			}
			return false;
		}

		// GetColumnAt
		internal override bool HitTestColumnHeader(Point p, out int ColIndex)
		{
			ColIndex = -1;
			for (int i=GetLeftColIndex(); i<=GetRightCol(); i++)
			{
				if (Columns[i].Visible)
					if (GetColumnHeadingRect(i).Contains(p))
					{
						ColIndex = i;
						return true;
					}
			}
			return false;
		}

		// cell click
		internal override bool ColumnAt(Point p, out int ColIndex)
		{
			int RawRow = -1;
			ColIndex = -1;
			// The raw row must be resolved first because each cell rectangle depends on the row.
			if (RowAt(p, out RawRow))
			{
				if (HitTestCell(p, RawRow, out ColIndex))
					return true;
			}
			return false;
		}

		// GetCellAt
		internal override bool ClickedCell(Point p, out int Row, out int ColIndex)
		{
			Row = 0;
			ColIndex = -1;
			// Row stays 0 and the result is false when there are no columns.
			if (MaxCols > 0)
			{
				ColIndex = -1;
				if (RowAt(p, out Row))
				{
					return HitTestCell(p, Row, out ColIndex);
				}
			}
			return false;
		}

		// Filter row rect
		protected internal override System.Drawing.Rectangle getFilterRect(int ColIndex)
		{
			// X and width come from the top row's cell; Y is replaced by the filter bar top plus
			// one row height and divider per sub-line, matching the rows set up in
			// ComputeColHeaderArea.
			System.Drawing.Rectangle r = this.GetCellRect(this.GetTopRow(), ColIndex);
			C1DisplayColumn dc = Columns[ColIndex];
			if (dc != null)
			{
				r.Y = FilterBarArea.Y + DefaultRowHeight * dc.SubLine + dc.SubLine * RowDivider.Width;
			}
			return r;
		}

		internal override Rectangle GetCellRect(int RawRow, int ColIndex)
		{
			if (ColIndex < 0 || Columns.Count <= ColIndex)
				return Rectangle.Empty;

			Rectangle r = base.GetCellRect(RawRow, ColIndex);

			C1DisplayColumn c = Columns[ColIndex];
			if (ColIndex <= ColSplit)
			{
				r.Height = DefaultRowHeight * TotalSubLines + RowDivider.Width + 1;
			}
			else
			{
				r.Y += DefaultRowHeight * c.SubLine + c.SubLine * RowDivider.Width;
				r.Height = DefaultRowHeight + RowDivider.Width;
			}
			return r;
		}

		// GetColumnHeadingRect
		internal override Rectangle GetColumnHeadingRect(int ColIndex)
		{
			Rectangle r = base.GetColumnHeadingRect(ColIndex);
			C1DisplayColumn c = Columns[ColIndex];
			// Spanning columns take the full header height; the others drop one header height per
			// sub-line.
			if (ColIndex <= ColSplit)
			{
				r.Height = HeaderArea.Height;
			} else
				r.Offset(0, HeaderHeight * c.SubLine);

			return r;
		}

		// GetColumnFooterHeadingRect
		internal override Rectangle GetColumnFooterRect(int ColIndex)
		{
			Rectangle r = base.GetColumnFooterRect(ColIndex);
			C1DisplayColumn dc = Columns[ColIndex];
			// Same rule as the headings, applied to footer bands.
			if (ColIndex <= ColSplit)
			{
				r.Height = FooterArea.Height;
			} else
				r.Offset(0, FooterHeight * dc.SubLine);
			return r;
		}

		internal override Rectangle GetRecordSelectorRect(int RawRow)
		{
			// Negative rows mean non-data areas: -1 is the header selector below any caption, and
			// other negatives give the footer selector; both cover all sub-lines.
			if (RawRow >= 0)
				return base.GetRecordSelectorRect(RawRow);
			else
			{
				Rectangle r = ClientRect;
				if (Caption.Length != 0)
					r.Y += CaptionHeight;

				if (RawRow == -1)
					r.Height = HeaderHeight * TotalSubLines;
				else
				{
					r = FooterArea;
					r.Height = FooterHeight * TotalSubLines;
					r.X = ClientRect.X;
				}

				r.Width = StatusWidth;
				return r;
			}
		}

		internal override void DrawCellLines(PaintEventArgs e, Rectangle Rect, C1DisplayColumn c)
		{
			// move in on height
			Rect.Height--;
			Rect.Width--;

			// Only the last sub-line draws the row divider; inner lines draw the grid's
			// RowSubDivider. The rectangle is first shrunk by 1 px each way.
			if (c.SubLine == TotalSubLines - 1)
				RowDivider.Draw(e.Graphics, Rect);
			else
			    SubLineDivider.Draw(e.Graphics, Rect);
			c.ColumnDivider.Draw(e.Graphics, Rect, IsRTL);
		}

		internal override bool isColMerge(int First, int Last)
		{
			return false;
		}

		/// <summary>
		/// The value is the height of one sub-line. With 20 px, 3 lines and divider 1 the total is
		/// 62, which setRowHeight turns back into (62-2)/3 = 20.
		/// </summary>
		protected internal override void setAutoSizeRowHeight(int Row, int value)
		{
			if (TotalSubLines == 0)
			{
				base.setAutoSizeRowHeight(Row, value);
				return;
			}

			// compute height for the other sub lines assuming all lines are the same height
			value = value * TotalSubLines + (TotalSubLines - 1) * RowDivider.Width;
			setRowHeight(value);

			// Recompute Column positions
			UpdateLayout(false);

			// Refresh area
			InvalidateRect(ClientRect);
		}

		// sets master set's RowHeight property
		internal override void setRowHeight(int value)
		{
			if (TotalSubLines == 0)
			{
				base.setRowHeight(value);
				return;
			}

			// Inverse of setAutoSizeRowHeight. When the result is zero or less, the whole value is
			// used as the row height.
			int NewHeight = ((value - (TotalSubLines-1) * RowDivider.Width) / TotalSubLines);

			Grid.RowHeight = (NewHeight <= 0) ? value : NewHeight;
		}

		internal override int ComputedHeight
		{
			get
			{
				if (TotalSubLines == 0)
					return DefaultRowHeight;
				// Counts a divider per sub-line: 3 lines of 20 px with a 1 px divider give 63.
				return DefaultRowHeight * TotalSubLines + TotalSubLines * RowDivider.Width;
			}
		}

		private GridLines SubLineDivider
		{
			get
			{
				return ((C1TrueDBGrid)Grid).RowSubDivider;
			}
		}

		// Returns first visible column
		protected internal override int newLeft(int OldLeft)
		{
			// Always the first visible column, whatever OldLeft is.
			return FindVisibleColumn(0);
		}

		internal override int GetLeftCol(int RawRow)
		{
			return FindVisibleColumn(0);
		}

		internal override int GetRightCol()
		{
			// The cached value is used while non-negative; otherwise it becomes the last visible
			// column.
			if (CachedRightCol >= 0)
				return CachedRightCol;
			CachedRightCol = FindPrevVisibleColumn(MaxCols - 1);
			return CachedRightCol;
		}

		internal override RowSizingEnum getRowSizing()
		{
			// Any sizing mode other than None becomes AllRows.
			if (RowSizing != RowSizingEnum.None)
				return RowSizingEnum.AllRows;
			else
				return RowSizing;
		}

		// Scroll Horizontal SmallIncrement
		internal override void ScrollHorizontalSmallIncrement()
		{
			int OldLeft = HorizontalScrollBar.Value;
			int NewLeft = int.MaxValue;
			int NewColIndex = -1;
			int MaxRightPosition = -1, RightIndex = -1;
			bool Valid = false;

			for (int i=0; i<MaxCols; i++)
			{
				C1DisplayColumn c = Columns[i];
				// The candidate is the nearest visible column to the right of the scroll value; a
				// later column replaces it only if more than 5 px nearer. The rightmost edge of
				// any column is tracked as well.
				if ( c.Visible && c.Left > OldLeft &&
					(c.Left - OldLeft + 5 < NewLeft - OldLeft))
				{
					NewColIndex = i;
					NewLeft = c.Left;
				}

				if (c.Left + c.Width > MaxRightPosition)
				{
					RightIndex = i;
					MaxRightPosition = c.Left + c.Width;
				}
			}

			// If that edge already fits in the data area, it scrolls to the rightmost column;
			// otherwise it scrolls to the candidate's Left, and a candidate at index 0 is ignored.
			if (MaxRightPosition - HorizontalScrollBar.Value < DataArea.Width)
				Valid = true;

			if (NewColIndex > 0 && !Valid)
				SetHorizontalOffset(NewLeft);
			else if (Valid && RightIndex >= 0)
				ScrollToRightColumn(RightIndex);
		}

		// Scroll Horizontal SmallDecrement
		internal override void ScrollHorizontalSmallDecrement(ScrollEventArgs e)
		{
			int OldLeft = HorizontalScrollBar.Value;
			int BestSizeSoFar = -1;
			int NewColIndex = -1;

			for (int i=0; i<MaxCols; i++)
			{
				C1DisplayColumn c = Columns[i];
				// BestSizeSoFar holds the right edge of the current candidate, so the test reduces
				// to c.Left > BestSizeSoFar. A visible column left of the scroll value wins only
				// if it starts beyond the previous candidate's right edge.
				if (c.Visible && c.Left < OldLeft &&
					(OldLeft - c.Left < OldLeft - BestSizeSoFar))
				{
					NewColIndex = i;
					BestSizeSoFar = c.Left + c.Width;
				}
			}

			// scroll to the nearest column on the left
			if (NewColIndex >= 0)
				SetLeftColumn(NewColIndex);
		}

		internal override void DisplayInsertionPoint(int colIndex, Point pt)
		{
			System.Console.WriteLine("displayinsertionpoint, col: " + colIndex.ToString());
			base.DisplayInsertionPoint(colIndex, pt);
		}

		private int ColsOnSubLine(int SubLine)
		{
			// Counts visible columns on the sub-line; columnMoving treats 0 as an empty line.
			int Cnt = 0;
			for (int i=0; i<MaxCols; i++)
			{
				C1DisplayColumn c = Columns[i];
				if (c.Visible && c.SubLine == SubLine)
					Cnt++;
			}
			return Cnt;
		}

		private int GetMergeWidth(int ColIndex)
		{
			// get SubLine of the column
			int MySubLine = Columns[ColIndex].SubLine;

			// Counts visible columns sharing the given column's sub-line; ContinueMoveColumn shows
			// the No cursor when the dragged column is alone on its line.
			int Cnt = 0;
			for (int i=0; i<MaxCols; i++)
			{
				C1DisplayColumn c = Columns[i];
				if (c.Visible && c.SubLine == MySubLine)
					Cnt++;
			}
			return Cnt;
		}

		internal override bool ContinueMoveColumn(Point p)
		{
			bool Result = false;
			if (ResizeMode == InteractionState.MovingColumn)
			{
				Result = base.ContinueMoveColumn(p);
				if (Result && this.GetMergeWidth(MoveFromColumn) < 2)
					SetHostCursor(Cursors.No);
			}
			return Result;
		}

		// Find the sub line to display the column on
		private int GetST(Point p)
		{
			if (!HeaderArea.Contains(p))
				return -1;

			// Splits the header area into bands of HeaderHeight: with 18 px bands, a point 40 px
			// below the top is in band 2.
			Rectangle r = HeaderArea;
			r.Height = HeaderHeight;

			for (int i=0; i<TotalSubLines; i++)
			{
				if (r.Contains(p))
					return i;
				else
					r.Offset(0, HeaderHeight);
			}
			return -1;
		}

		// Find the appropriate column
		private int GetSTD(Point p, int subLine)
		{
			// Search the columns of the sub line
			int Start = GetFirstColumnInSubLine(subLine, false);
			int End = GetLastColumnInSubLine(subLine);
			for (int i=Start; i<=End; i++)
			{
				C1DisplayColumn c = Columns[i];
				if (c == null || !c.Visible)
					continue;

				Rectangle r = GetColumnHeadingRect(i);
				if (r.Contains(p))
				{
					return i;
				}
			}

			// Beyond either end of the sub line?
			Rectangle r2 = GetColumnHeadingRect(End);
			// No heading holds the point: past the right of the last heading gives End, left of
			// the first gives Start, otherwise -1.
			if (p.X > r2.Right)
				return End;

			r2 = GetColumnHeadingRect(Start);
			if (p.X < r2.Left)
				return Start;

			return -1;
		}

		// As user drags mouse we need to check where column is being dropped
		internal override void columnMoving(Point p)
		{
			// Dragging within the same sub-line uses the base behaviour. Outside the header the No
			// cursor is shown. On an empty target line the drop goes to GetRightCol; otherwise an
			// insertion point is shown at the column under the pointer.
			int MySubLine = Columns[MoveFromColumn].SubLine;
			NewSubLine = GetST(p);
			if (MySubLine == NewSubLine)
			{
				base.columnMoving(p);
				return;
			}
			else if (NewSubLine < 0)
			{
				SetHostCursor(Cursors.No);
				return;
			}
			else if (MySubLine >= 0)
			{
				// Empty sub line: drop after the last column
				if (ColsOnSubLine(NewSubLine) == 0)
				{
					MoveToColumn = GetRightCol();
					return;
				}

				int NewColIndex = GetSTD(p, NewSubLine);
				if (NewColIndex > -1)
				{
					DisplayInsertionPoint(NewColIndex, p);
				}
			}
		}

		internal override void columnDropped(object sender, MouseEventArgs e)
		{
			// A drop that ended with the No cursor changes nothing.
			EndColumnMove();
			if (Grid.Cursor == Cursors.No)
				return;

			if (MoveFromColumn != MoveToColumn)
			{
				C1DisplayColumn dc = Columns[MoveFromColumn];

				// Make new one
				ColMoveEventArgs cea = new ColMoveEventArgs(MoveFromColumn, MoveToColumn, dc);

				// Insert at this position
				Columns.RemoveAt(MoveFromColumn);
				// The column is moved and given NewSubLine, and the layout is rebuilt before
				// OnColumnMoving is raised. On cancel, ApplyColumnMove is called and the old
				// RawSubLine is restored with a second layout.
				Columns.Insert(MoveToColumn, dc);

				int Old = dc.RawSubLine;
				dc.RawSubLine = NewSubLine;
				UpdateLayout(false);

				// OnColumnMoving
				Grid.OnColumnMoving(cea);

				// Move Cancelled - reset everything to old values
				if (cea.Cancel)
				{
					base.ApplyColumnMove(cea);
					dc.RawSubLine = Old;
					UpdateLayout(false);
				}
				InvalidateHost();
			}
		}

		protected internal override void OnDisplayColumnChanged(C1DisplayColumn.ColumnChangedEnum Type, C1DisplayColumn Column)
		{
			// Layout is refreshed before the base handler runs. A Merge change can alter the
			// spanning block, so sub-lines are recomputed.
			UpdateLayout(false);
			base.OnDisplayColumnChanged(Type, Column);

			if (Type == C1DisplayColumn.ColumnChangedEnum.Merge)
				ComputeSubLines();
			InvalidateHost();
		}

		protected internal override void AddCol(C1DataColumn dc)
		{
			// A new column takes the sub-line of the nearest visible column before it, when one
			// exists.
			C1DisplayColumn d = base.CreateDisplayColumn(dc);
			int i = Columns.IndexOf(d);
			int Prev = FindPrevVisibleColumn(i-1);
			if (Prev >= 0 && Prev != i)
				d.SubLine = Columns[Prev].SubLine;
		}

		// Get value of Lines property
		private int TotalSubLines
		{
			// Grid.Lines, or 1 when no grid is attached.
			get
			{
				// May not be assigned if DesignMode = true
				if (Grid == null)
					return 1;
				else
					return Grid.Lines;
			}
		}

		#endregion private methods
	}
}
