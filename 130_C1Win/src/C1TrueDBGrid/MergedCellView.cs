namespace C1.Win.C1TrueDBGrid
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using C1.Win.C1TrueDBGrid.BaseGrid;

	/// <summary>
	/// Banded view for grouped columns: the first LevelCount display columns are group levels whose
	/// repeated values merge into one band per run.
	/// </summary>
	internal class MergedCellView : BandedView
	{
		internal int LevelCount = 0;
		internal bool HideDuplicateValues = false;
		/// <summary>
		/// Bits are indexed by root row index, so BitArray length must match the row count passed
		/// to SetRowCount.
		/// </summary>
		internal ArrayList LevelBitmaps = null; // BitArray for each group, with one bit per data row to track cells where data of this row matches data of previous row

		#region --- constructors ---
		internal MergedCellView()
		{
		}

		internal MergedCellView(C1TrueDBGrid grid) : base(grid)
		{
		}

		internal MergedCellView(C1.Win.C1TrueDBGrid.BaseGrid.View other) : base(other)
		{
		}
		#endregion
		#region --- BitArray Management ---

		internal override void SetRowCount(int c)
		{
			// With zero rows or no group levels the old bitmaps are kept; LevelBitmaps stays null
			// until both are positive.
			if(c > 0 && LevelCount > 0) 
			{
				LevelBitmaps = new ArrayList(LevelCount);
				for(int gi = 0; gi < LevelCount; gi++)
				{
					BitArray b = new BitArray(c, false);
					LevelBitmaps.Insert(gi, b);
				}
			}

			base.SetRowCount(c);
		}
		#endregion 

		#region ---recalc
		protected override void UpdateRelationFlags()
		{
			I9(Cursors.WaitCursor);

			base.UpdateRelationFlags();

			// First pass clears every level bit so stale flags from an earlier layout never
			// survive a recalculation.
			for(int r = 0; r < MaxRows; r++)
			{
				if (IsTopLevelRow(r))
					adt[r].cgp = (true); //alwaysSplit = true;

				for(int g = 0; g < LevelCount; g++)
				{
					BitArray b = (BitArray)LevelBitmaps[g];
					b[GetRootIndex(r)] = false;
				}
			}

			// Second pass sets a bit only where a band starts at that row, which is what lets
			// later code tell band starts from merged continuation cells.
			if(HideDuplicateValues) 
			{ 
				for(int rr = 0; rr < MaxRows; rr++)
				{
					for(int g = 0; g < LevelCount; g++)
					{
						if(IsBandVisible(rr, g))
						{
							BitArray b = (BitArray)LevelBitmaps[g];
							b[GetRootIndex(rr)] = true;
						}
						else if(g == 0) 
							adt[rr].cgp = false; //alwaysSplit = false;
					}
				}
			}

			IA();
		}

		#endregion
		#region --- Split / Cells with repeatableCaptionEnabled ---

		internal override bool IsBandingEnabled()
		{
			// Base banding is turned off whenever group levels exist, since merging takes its
			// place.
			return LevelCount == 0 && base.IsBandingEnabled();
		}

		internal override void ToggleBandAt(int row, int col)
		{
			if (col >= LevelCount)
			{
				base.ToggleBandAt(row, col);
				return;
			}

			bool b = false;
			// A clear level bit means the cell is merged, so toggling it splits the band; a set
			// bit means it is joined back.
			bool split = !GetLevelBit(row, col);
			int length, i;
			GetBandSpan(row, col, out length, out i);
			int end = i + length;

			int g = col;
			// Splitting walks every level to the right of col as well; joining touches only col
			// itself.
			if(split)
				g = LevelCount - 1;

			// The first row of the span keeps its bit when joining, so the merged band still has a
			// start.
			int rset = GetRootIndex(i);

			// The loop runs to i + length inclusive; GetBandSpan counts only the rows after the
			// first, so this covers the whole band.
			for(int current = i; current <= end; current++) // for each row in group of preceding column
			{
				int sampleRow = GetRootIndex(current);
				for(int g1 = col; g1 <= g; g1++) // each group/column
				{
					BitArray gbin = (BitArray)LevelBitmaps[g1];
					if(split && IsBandVisible(current, g1))
						gbin[sampleRow] = true;
					else if (!split || sampleRow != rset)
						gbin[sampleRow] = false;

				}

				if(current > i)
				{
					if(GetLevelBit(row, col + 1))
						b = true;
					else
						b = false;

					// If we are unsplitting split flags associated with groups
					// to the right column then we only unflag for rows in 
					// the same group and flagged for separate.
					if(split == false && b != false && GetLevelBit(current, col + 1) == false)
						adt[current].cgp = false; //alwaysSplit
					else if(IsRootRow(current))
						adt[current].cgp = !split; //alwaysSplit
				}
			}

			// Relation columns from col onward whose cells cannot expand are also toggled, keeping
			// child bands in line with the new split state.
			for(int w = col; w < MaxCols; w++)
			{
				if(IsRelationColumn(w))
				{
					base.CanExpandCell(row, w, out split);
					if(split == false)
						base.ToggleBandAt(row, w);
				}
			}
		}

		private bool GetLevelBit(int row, int col)
		{
			// Columns past the group levels read the last level's bits, so callers may pass col +
			// 1 safely at the edge.
			if(col >= LevelCount)
				col = LevelCount - 1;

			BitArray ba = (BitArray)LevelBitmaps[col];
			return ba[GetRootIndex(row)];
		}

		internal override bool CanExpandBand(int row, int col)
		{
			if(LevelCount == 0)
				return base.CanExpandBand(row, col);

			return GetLevelBit(row, col);
		}

		/// <summary>
		/// Determines if the highlighted area should be repeated or split,
		/// based on group columns.
		/// </summary>
		internal override bool IsBandVisible(int index, int col)
		{
			if(LevelCount == 0)
				return base.IsBandVisible(index, col);

			bool split = true;
			C1DisplayColumn dc = (C1DisplayColumn)adq[col];
			// Only level-0 columns merge by value; deeper columns use base banding.
			if(dc.aoz.Level > 0)
				return base.IsBandVisible(index, col);

			int row = index;
			String cval = this.GetCellValue(index, dc).ToString();
			if(row > 0)
			{
				row--;
				if (cval == this.GetCellValue(row, dc).ToString()) 
				{
					// A value equal to the row above still starts a band when the column to the
					// left starts one there, so inner groups never cross outer group borders.
					if(col > 0 && IsBandVisible(row + 1, col - 1))
						split = true;
					else
						split = false;
				}
			}

			return split;
		}

		/// <summary>
		/// Locates the top and bottom values for the highlighted area,
		/// based on group columns.
		/// </summary>
		internal override bool GetBandSpan(int sampleRow, int column, out int length, out int index)
		{
			if(LevelCount == 0)
				return base.GetBandSpan(sampleRow, column, out length, out index);

			length = 0;
			index = sampleRow;

			bool split = true;
			C1DisplayColumn dc = (C1DisplayColumn)adq[column];
			if(dc.aoz.Level > 0)
				return base.GetBandSpan(sampleRow, column, out length, out index);

			int row = sampleRow;
			String cval = this.GetCellValue(sampleRow, dc).ToString();
			// Walk upward while values match; index ends at the band's first row and length counts
			// rows after it, so a single-row band gives length 0.
			while(row > 0 && cval == this.GetCellValue(--row, dc).ToString()) 
			{
				if(column > 0 && IsBandVisible(row + 1, column - 1))
					break;
				else
					split = false;

				if(row >= 0)
				{
					index--;
					length++;
				}
			}
    
			row = sampleRow;
			// Walk downward the same way, stopping where the column to the left begins a new band.
			while (row < MaxRows - 1 && cval == this.GetCellValue(++row, dc).ToString())
			{
				if((column > 0 && IsBandVisible(row, column-1)) || row >= MaxRows)
					break;

				length++;
			}

			return split;
		}
		#endregion
		#region --- Colum Validation ---

		/// <summary>
		/// When group columns are present, the argument column number will be one 
		/// more than the number of actual columns.
		/// </summary>
		internal override bool IsRelationColumn(int col)
		{
			
			// Column LevelCount counts as a relation column when any group level is one.
			if(LevelCount > 0)
				if(col == LevelCount)
					for (int i = 0; i < LevelCount; i++)
					{
						if (base.IsRelationColumn(i))
							return true;
				
						if(col < LevelCount)
							return false;
					}

			return base.IsRelationColumn(col);
		}

		internal override bool CanExpandCell(int row, int col, out bool split) 
		{
			split = true;

			// check frozen area
			if (IsContinuation(row, col))
				return false;

			// check normal area
			if(LevelCount != 0)
			{
				//frozen area for frozen grouped columns
				if (IsContinuation(row, col))
					return false;

				// grouped columns - always split
				if(col < LevelCount)
				{
					// Group columns can always expand; split reports whether this row starts a
					// band.
					split = GetLevelBit(row, col);
					return true;
				}
			}

			return base.CanExpandCell(row, col, out split);
		}

		internal override bool IsContinuation(int row, int col)
		{
			try
			{
				if(LevelCount == 0)
					return base.IsContinuation(row, col);

				C1DisplayColumn dc = (C1DisplayColumn)adq[col];
				if(dc.aoz.Level > 0)
					return base.IsContinuation(row, col);
			
				// getting the state of the previous column
				if(col > 0 && GetLevelBit(row, col - 1))
					return true;

			}
			catch (System.Exception)
			{	// internal error
				// Any failure is treated as a continuation, so the cell is neither drawn nor
				// edited as a band start.
				return true;
			}

			return false;
		}
		#endregion

		#region DeActivate AddNew-Row on grouped columns
		internal override bool CanNavigateCell()
		{
			if(LevelCount > 0)
			{
				// not with grouped columns/groups
				if(CanExpandColumn(agm, ags))
					return false;
			}

			return base.CanNavigateCell();
		}
		#endregion

		#region --- properties
		internal override bool AllowAddNew
		{
			get
			{
				// Adding rows is never allowed in this view, since a new row would break the
				// merged bands.
				return false;
			}
		}
		#endregion
	}
}
