/*
 * Adds cell merging to the base grid control. It keeps one merge mode for scrollable cells and one
 * for fixed cells, and uses them to decide how each cell's merged range is built: by matching
 * equal data in neighbouring cells, by spilling text into empty cells to the right, by tree node
 * rows, or from a user-filled list. GetMergedRange is the hub. It builds ranges through the
 * GetMergedRange_Internal and GetMergedRange_Spill helpers, caches each result under every cell it
 * covers, and can clip the result to the visible area. The overrides for drawing, hit testing,
 * editing, checking, selection movement, auto-sizing, invalidation and scrolling all map a cell to
 * its merged range first. The cache is emptied when a merge setting is assigned and on most grid
 * change notifications.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using C1.Util.Localization;
using C1.Win.BrateTra.Util.Styles;

namespace C1.Win.BrateTra 
{
    /// <summary>
    /// Represents a flexible grid control.
    /// </summary>
	[ComVisible(true)]
	[System.Drawing.ToolboxBitmap(typeof(BrateTra), "BrateTra.png")]
	[Designer(typeof(C1.Win.BrateTra.Design.GridDesigner))]
	[LicenseProvider(typeof(LicenseProvider))]
	[Docking(DockingBehavior.Ask)]
	public class BrateTra : BrateTraBase
	{
        /// <summary>
        /// Merge mode for scrollable cells. Default is never stored here, because the AllowMerging
        /// setter turns it into None.
        /// </summary>
        private AllowMergingEnum	cellsMergedType = AllowMergingEnum.None;
        /// <summary>
        /// Merge mode for fixed cells. Default means fixed cells use cellsMergedType instead (see
        /// GetMergedType).
        /// </summary>
        private AllowMergingEnum	topLeftMergedType = AllowMergingEnum.Default;

		/// <summary>
		/// Scroll position seen at the previous OnScroll call. It is used to work out how far the
		/// content moved.
		/// </summary>
		private Point				previousScroll;
		/// <summary>
		/// Backing store for MergedRanges. It is created on first access and is read only for cells
		/// whose merge mode is Custom.
		/// </summary>
		internal CellRangeCollection    mergedRangeList;
    
		/// <summary>
		/// Cache of computed merged ranges, keyed by Point(col, row). Every cell inside a range
		/// maps to the same range, so a lookup from any member cell finds it.
		/// </summary>
		private IDictionary	m_merged_cache = new PointKeyedArrayList();

        public BrateTra()
        {
        }

        [C1Category("Behavior")]
        [Browsable(true)]
        [DefaultValue(AllowMergingEnum.None)]
        [C1Description("AllowMerging", "Gets or sets how cells should be merged.")]
        public AllowMergingEnum AllowMerging
        {
            get 
            { 
                return cellsMergedType; 
            }       
 
            set 
            {
                // Default has no meaning for scrollable cells, so it falls back to None.
                if (value == AllowMergingEnum.Default)
                    value = AllowMergingEnum.None;

                // The cache is emptied before the comparison, so assigning the current value again
                // still discards all cached ranges.
                m_merged_cache.Clear();
                if (cellsMergedType != value) 
                {
                    cellsMergedType = value;
                    Invalidate();
                }
            }
        }

        [C1Category("Behavior")]
        [Browsable(true)]
        [DefaultValue(AllowMergingEnum.Default)]
        [C1Description("AllowMergingFixed", "Gets or sets how non-scrollable cells should be merged.")]
        public AllowMergingEnum AllowMergingFixed
        {
            get 
            { 
                return topLeftMergedType; 
            }       
 
            set 
            {
                // As with AllowMerging, cached ranges are discarded on every assignment, even when
                // the value does not change.
                m_merged_cache.Clear();
                if (topLeftMergedType != value) 
                {
                    topLeftMergedType = value;
                    Invalidate();
                }
            }
        }
            
		/// <summary>
		/// Chooses the effective merge mode for one cell. A fixed cell uses topLeftMergedType
		/// unless that is Default. For example, with AllowMerging=Spill and
		/// AllowMergingFixed=Default, a header cell also gets Spill.
		/// </summary>
		private AllowMergingEnum GetMergedType(int row, int col)
		{
			if (IsCellFixed(row, col) && topLeftMergedType != AllowMergingEnum.Default)
				return topLeftMergedType;
            return cellsMergedType;
		}

        /// <summary>
        /// Retrieves the merged cell range at the specified location.
        /// If there is no merged cell range at this location, it returns a cell range for single cell.
        /// </summary>
        /// <param name="row">The row index of the cell range to retrieve.</param>
        /// <param name="col">The column index of the cell range to retrieve.</param>
        /// <param name="clip">Whether or not the merged cells should be clipped because of panning.</param>
        /// <returns>The <see cref="CellRange"/> at the specified location.</returns>
		public virtual CellRange GetMergedRange(int row, int col, bool clip)
		{
			// Returning here for None keeps the cache from ever being filled in that mode.
			AllowMergingEnum am = GetMergedType(row, col);
			if (am == AllowMergingEnum.None)
				return new CellRange(intGrid, row, col);

			// Cells the internal grid reports as covered always stay single, whatever the merge
			// mode.
			if (intGrid.IsCellCovered(row, col))
				return new CellRange(intGrid, row, col);

			CellRange rg;
			System.Drawing.Point p = new System.Drawing.Point(col, row);
			// On a cache hit whose range belongs to a different internal grid object, the whole
			// cache is emptied and only this cell's entry is stored again.
			object o = m_merged_cache[p];
			if (o != null)
			{
				rg = (CellRange)o;
				if (rg.grid != intGrid)
				{
					m_merged_cache.Clear();
					m_merged_cache[p] = rg;
				}
			}
			else
			{
				// On a miss the range is computed once and stored under each of its cells. For
				// example, a range covering rows 2–4 and columns 1–2 adds six entries.
				rg = GetMergedRange_Internal(row, col);
				// we cache the same range for all cell in it.
				for (int r = rg.StartRow; r <= rg.EndRow; r++)
				for (int c = rg.StartCol; c <= rg.EndCol; c++)
					m_merged_cache[new System.Drawing.Point(c, r)] = rg;
			}
			// Clipping applies only to the data-matching modes, and only to ranges that start past
			// the fixed and frozen rows or columns. For example, a range over rows 3–20 with
			// TopRow 5 and BottomRow 12 becomes rows 5–12. The -1 checks skip trimming when no row
			// or column is visible.
			if (clip)
			{
				if (am != AllowMergingEnum.Spill 
					&& am != AllowMergingEnum.Nodes
					&& am != AllowMergingEnum.Custom)
				{
					if (rg.StartRow >= (Rows.Fixed + Rows.Frozen))
					{
						if (TopRow > -1)
							rg.StartRow = Math.Max(rg.StartRow, TopRow);
						if (BottomRow > -1)
							rg.EndRow = Math.Min(rg.EndRow, BottomRow);
					}
					if (rg.StartCol >= (Cols.Fixed + Cols.Frozen))
					{
						if (LeftCol > -1)
							rg.StartCol = Math.Max(rg.StartCol, LeftCol);
						if (RightCol > -1)
							rg.EndCol = Math.Min(rg.EndCol, RightCol);
					}
				}
			}
			// A range built before rows or columns were removed can point outside the grid. In
			// that case the cache is emptied and a single-cell range is returned.
			if (!rg.IsValid)
			{
				m_merged_cache.Clear();
				// cell was removed since we cached the range
				rg = new CellRange(intGrid, row, col);
			}
			return rg;
		}

        /// <summary>
        /// Retrieves the merged cell range at the specified location.
        /// If there is no merged cell range at this location, it returns a cell range for single cell.
        /// </summary>
        /// <param name="row">The row index of the cell range to retrieve.</param>
        /// <param name="col">The column index to the cell range to retrieve.</param>
        /// <returns>The <see cref="CellRange"/> at the specified location.</returns>
		public CellRange GetMergedRange(int row, int col)
		{
			return GetMergedRange(row, col, false);
		}

		
		/// <summary>
		/// Dispatches by merge mode. Invalid cells, and cells whose row and column both forbid
		/// merging, stay single. Custom looks the cell up in MergedRanges. Spill measures the text
		/// width, while Nodes spills without measuring. FixedOnly merges fixed cells only. All
		/// other modes use data matching.
		/// </summary>
		private CellRange GetMergedRange_Internal(int row, int col)
		{
			CellRange rg = new CellRange(intGrid, row, col);
			if (!rg.IsValid)
				return rg;

			if (!CanMergeCols(row, col) && !CanMergeRows(row, col))
				return rg;

			AllowMergingEnum gmt = GetMergedType(row, col);
			if (gmt == AllowMergingEnum.Custom)
			{
				// With no list, or no matching entry, a Custom cell stays single.
				if (mergedRangeList != null)
				{
					int nFind = mergedRangeList.IndexOf(row, col);
					if (nFind >= 0)
						rg = mergedRangeList[nFind];
				}
				return rg;
			}
			if (gmt == AllowMergingEnum.Spill)
				return GetMergedRange_Spill(rg, true);

			if (gmt == AllowMergingEnum.Nodes)
				return GetMergedRange_Spill(rg, false);

			else if (gmt == AllowMergingEnum.FixedOnly && !intGrid.IsFixedCell(row, col))
				return rg;
			return GetMergedRange_Internal(rg, true, true);
		
		}

		/// <summary>
		/// Gets the collection of cell ranges that are merged when <see cref="AllowMerging"/> 
		/// is set to <see cref="AllowMergingEnum.Custom"/>.
		/// </summary>
		[Browsable(false)]
		public CellRangeCollection MergedRanges
		{
			get
			{
				// Created lazily, so grids that never use Custom merging never allocate the
				// collection.
				if (mergedRangeList == null)
					mergedRangeList = new CellRangeCollection(this);
				return mergedRangeList;
			}
		}
	
		/// <summary>
		/// Data-matching merge. The horz flag enables the pass that extends rows within the start
		/// column. The vert flag enables the pass that extends columns within the start row, and
		/// that pass runs only if the range is still one row tall. The range grows only while
		/// neighbours hold data equal to the start cell's.
		/// </summary>
		private CellRange GetMergedRange_Internal(CellRange rg, bool horz, bool vert)
		{
			int r, c;
			r = rg.StartRow;
			c = rg.StartCol;

			object dataStartingCell = GetData(r, c);
			// An empty start cell never merges, so runs of blank cells are not joined.
			if (IsNullOrWhiteSpace(dataStartingCell))
				return rg;

			RowCollection rows = Rows;
			bool startCellInCol = CanMergeCols(r, c);
			// Node rows never take part in a vertical merge, and the row pass below also stops at
			// node rows.
			if (startCellInCol && !rows[rg.StartRow].IsNode)
			{
				if (horz)
				{
					int fixedRows = rows.Fixed;
					int fixedFrozenRows = fixedRows + rows.Frozen;
					// Limits row growth to the band the start row lies in. For example, with
					// Fixed=1 and Frozen=2: row 0 may span rows 0–0, row 2 may span rows 1–2, and
					// row 5 may span rows 3 to the last row.
					if (r < fixedRows)
						rg = GetMergedRange_Internal_vert(rg, 0, fixedRows - 1, dataStartingCell);
					else if (r < fixedFrozenRows)
						rg = GetMergedRange_Internal_vert(rg, fixedRows, fixedFrozenRows - 1, dataStartingCell);
					else
						rg = GetMergedRange_Internal_vert(rg, fixedFrozenRows, rows.Count - 1, dataStartingCell);

					// In RestrictCols or RestrictAll mode, a vertical merge is trimmed to the
					// vertical merge of the column on its left. For example, if the left column
					// spans rows 2–5 and this one spans rows 1–6, the result is rows 2–5. The
					// first column and column Cols.Fixed are not trimmed.
					if (rg.EndRow > rg.StartRow)
					{
						// see whether merged rows split fixed/scrolled rows...
						if (c > 0 && c != Cols.Fixed)
						{
							if (CanMergeHorz(r, c))
							{
								CellRange rg2 = new CellRange(intGrid, r, c - 1);
								rg2 = GetMergedRange_Internal(rg2, true, false);
								if (rg.StartRow < rg2.StartRow)
									rg.StartRow = rg2.StartRow;
								if (rg.EndRow > rg2.EndRow)
									rg.EndRow = rg2.EndRow;
							}
						}
					}
				}
			}
			bool startCellInRow = CanMergeRows(r, c);
			// The column pass runs only if the row pass left a single row, so a merged range never
			// grows in both directions.
			if (rg.StartRow == rg.EndRow && startCellInRow)
			{
				if (vert)
				{
					int fixedCols = Cols.Fixed;
					int fixedFrozenCols = fixedCols + Cols.Frozen;
					if (c < fixedCols)
						rg = GetMergedRange_Internal_horz(rg, 0, fixedCols - 1, dataStartingCell);
					else if (c < fixedFrozenCols)
						rg = GetMergedRange_Internal_horz(rg, fixedCols, fixedFrozenCols - 1, dataStartingCell);
					else
						rg = GetMergedRange_Internal_horz(rg, fixedFrozenCols, Cols.Count - 1, dataStartingCell);

					// In RestrictRows or RestrictAll mode, a horizontal merge is trimmed to the
					// columns of the merged range in the row above. Row 0 and row Rows.Fixed are
					// not trimmed.
					if (rg.EndCol > rg.StartCol)
					{
						// see whether merged columns split fixed/scrolled columns...
						if (r > 0 && r != Rows.Fixed)
						{
							if (CanMergeVert(r, c))
							{
								CellRange rg2 = GetMergedRange(r - 1, c);
								if (rg.StartCol < rg2.StartCol)
									rg.StartCol = rg2.StartCol;
								if (rg.EndCol > rg2.EndCol)
									rg.EndCol = rg2.EndCol;
							}
						}
					}
				}
			}

			return rg;
		}

		/// <summary>
		/// Moves the start up and the end down while the next row is inside [start, end], is not a
		/// node row, and holds the same data. Both moves compare values in the range's start
		/// column.
		/// </summary>
		private CellRange GetMergedRange_Internal_vert(CellRange rg, int start, int end, object data)
		{
			while (rg.StartRow > start && !Rows[rg.StartRow - 1].IsNode && IsSameData(rg.StartRow - 1, rg.StartCol, data))
				rg.StartRow--;
			while (rg.EndRow < end && !Rows[rg.EndRow + 1].IsNode && IsSameData(rg.EndRow + 1, rg.StartCol, data))
				rg.EndRow++;
			
			return rg;
		}

		/// <summary>
		/// Extends left, then right. It stops before any equal neighbour that itself merges over
		/// several rows, so a horizontal merge never cuts through a vertical one.
		/// </summary>
		private CellRange GetMergedRange_Internal_horz(CellRange rg, int start, int end, object data)
		{
			while (rg.StartCol > start && IsSameData(rg.StartRow, rg.StartCol - 1, data))
			{
				CellRange fixRange = GetCellRange(rg.StartRow, rg.StartCol - 1);
				fixRange = GetMergedRange_Internal(fixRange, true, false);
				if (fixRange.StartRow != fixRange.EndRow)
					break;

				rg.StartCol--;
			}
			while (rg.EndCol < end && IsSameData(rg.EndRow, rg.EndCol + 1, data))
			{
				CellRange fixRange = GetCellRange(rg.EndRow, rg.EndCol + 1);
				fixRange = GetMergedRange_Internal(fixRange, true, false);
				if (fixRange.StartRow != fixRange.EndRow)
					break;

				rg.EndCol++;
			}
			
			return rg;
		}

		/// <summary>
		/// An empty cell belongs to the spill of its left neighbour when that spill reaches this
		/// column. The search goes left by recursion. It stops at column 0, at the fixed and frozen
		/// boundaries, and at a hidden left column.
		/// </summary>
		private CellRange GetMergedRange_Spill(CellRange rg, bool numeric)
		{
			int r = rg.StartRow;
			int c = rg.StartCol;
			ColumnCollection cols = Cols;
			CellRange r2;
			if (IsEmptyCell(r, c) && c > 0 && c != cols.Fixed && c != cols.Fixed + cols.Frozen && cols[c - 1].Visible)
			{
				r2 = GetCellRange(r, c - 1);
				r2 = GetMergedRange_Spill(r2, numeric);
				if (!r2.ContainsCol(c))
					return rg;
				return r2;
			}
			// Hidden columns never spill.
			if (!cols[c].Visible)
				return rg;

			Style s = intGrid.GetStyle(r, c);
			Type t;

			// When the AlignHorz element is not Value0, only Value3 prevents spilling. When it is
			// Value0, the cell's data type decides instead.
			StyleSource al = (StyleSource)s.GetElementValue("AlignHorz");
			if (al != StyleSource.Value0)
			{
				if (al == StyleSource.Value3)
					return rg;
			}
			else
			{
				object d = GetData(r, c);
				if (d != null)
				{
					t = d.GetType();
					// A value whose type can take an int, such as an int itself, does not spill.
					// Type object is excluded from this test.
					if (t.IsAssignableFrom(typeof(int)) && t != typeof(object))
						return rg;
				}
			}

			// Spilling stops at the end of the band that holds the start column: the fixed
			// columns, the frozen columns, or the scrollable rest.
			int lastCol = cols.Count - 1;
			if (c < cols.Fixed)
				lastCol = cols.Fixed - 1;
			else
			if (c < cols.Fixed + cols.Frozen)
				lastCol = cols.Fixed + cols.Frozen - 1;
			// No spill from the last column of the band, or when the cell to the right holds data
			// or an image.
			if (c >= lastCol || !IsEmptyCell(r, c + 1))
				// last col
				return rg;

			// With numeric false (Nodes mode), the width stays at Int32.MaxValue, so the range
			// takes every adjoining empty cell up to the band end.
			int textWidth = Int32.MaxValue;
			if (numeric)
			{
				// The graphics object used for measuring is disposed in the finally block, even if
				// measuring throws.
				Graphics g = CreateGraphics();
				Image img;
				CheckEnum chk;
				string sText;

				try
				{
					sText = GetDataDisplay(r, c, out img, out chk);
					textWidth = s.GetTextWidth(g, sText, img);
				}
				finally
				{
					if (g != null)
						g.Dispose();
				}

				// The tree indent of this column counts as part of the width the text needs.
				textWidth += intGrid.Tree.TreeIndent(c);
			}
			// Adds empty columns until their combined width covers the text. For example, a
			// 50-pixel column with 120 pixels of text and 40-pixel neighbours reaches 90, then
			// 130, so the range spans three columns.
			int width = cols[c].WidthDisplay;
			while (width < textWidth && rg.EndCol < lastCol)
			{
				if (!IsEmptyCell(r, rg.EndCol + 1))
					break;

				rg.EndCol++;
				width += cols[rg.EndCol].WidthDisplay;
			}
			return rg;
		}

		/// <summary>
		/// Overridden to treat merged header cells as one for hot tracking.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override int GetHeaderThemeState(int row, int col)
		{
			// Cells that can't merge keep the base behaviour. For merged cells, the result depends
			// on whether HotTrack (X as column, Y as row) falls inside the cell's merged range, so
			// every cell of a merged header gets the same value.
			if (!CanMergeCell(row, col))
				return base.GetHeaderThemeState(row, col);

			CellRange rg = GetMergedRange(row, col);
			Point hot = HotTrack;
			if (!rg.Contains(hot.Y, HotTrack.X))
				return 1;
			return 2;
		}

		/// <summary>
		/// Overridden to handle node merged cells.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override int CheckNodeChildren(int row, int col, int level) 
		{
			// The base check runs on the last row of the merged range rather than on the requested
			// row.
			if (!CanMergeCell(row, col))
				return base.CheckNodeChildren(row, col, level);

			CellRange rg = GetMergedRange(row, col, false);
			row = (SubtotalPosition == SubtotalPositionEnum.AboveData) ? rg.EndRow : rg.StartRow;
			return base.CheckNodeChildren(rg.EndRow, col, level);
		}

		/// <summary>
		/// Overridden to handle merged cells.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override bool SetDataEdit(int row, int col, object data, bool coerce) 
		{
			// The value is written to the whole merged range, so its cells keep equal data and
			// stay merged. Spill and Nodes ranges are narrowed to their start column, because the
			// other cells they cover must stay empty.
			if (!CanMergeCell(row, col))
				return base.SetDataEdit(row, col, data, coerce);

			CellRange cRange = GetMergedRange(row, col, false);

			switch (GetMergedType(row, col))
			{
				case AllowMergingEnum.Spill:
				case AllowMergingEnum.Nodes:
					cRange.EndCol = cRange.StartCol;
					break;
			}

			return base.SetData(cRange, data, coerce);
		}

		/// <summary>
		/// Overridden to handle merged cells.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override void SetCellCheckEdit(int row, int col, CheckEnum check) 
		{
			if (!CanMergeCell(row, col))
			{
				base.SetCellCheckEdit(row, col, check);
				return;
			}

			// Checkbox cells store a bool through SetDataEdit, so the merged-range write above
			// applies to them. Checked and TSChecked both become true.
			if (IsCellCheckBox(row, col))
			{
				bool bChk = (check == CheckEnum.Checked || check == CheckEnum.TSChecked);
				SetDataEdit(row, col, bChk, true);
				return;
			}

			CellRange merged = GetMergedRange(row, col, false);

			switch (cellsMergedType)
			{
				case AllowMergingEnum.Spill:
				case AllowMergingEnum.Nodes:
					merged.EndCol = merged.StartCol;
					break;
			}

			// Every cell of the merged range gets the same check state. Spill and Nodes ranges
			// were narrowed to their first column above.
			row = merged.StartRow;
			while ((row <= merged.EndRow)) 
			{
				col = merged.StartCol;
				while ((col <= merged.EndCol)) 
				{
					intGrid.SetCellCheck(row, col, check);
					col++;
				}
				row++;
			}
			return;
		}

		/// <summary>
		/// Overridden to handle merged cells.
		/// </summary>
		public override void Invalidate(CellRange rg)
		{
			// Nothing is invalidated while an update is in progress.
			if (UpdateCount > 0)
				return;

			if (!rg.IsValid || !CanMergeAnything(rg))
			{
				base.Invalidate(rg);
				return;
			}

			// Widens the area so every merged range it touches is repainted in full. It walks the
			// left and right edges row by row, then the top and bottom edges column by column,
			// adding each clipped merged range. Because rg grows during the walk, later steps use
			// the widened edges.
			rg.Normalize();
			int row = rg.StartRow;
			while(row <= rg.EndRow)
			{
				rg = rg.Union(GetMergedRange(row, rg.StartCol, true));
				if (rg.StartCol != rg.EndCol)
					rg = rg.Union(GetMergedRange(row, rg.EndCol, true));
				row ++;
			}
			int col = rg.StartCol + 1;
			while(col <= rg.EndCol - 1)
			{
				rg = rg.Union(GetMergedRange(rg.StartRow, col, true));
				if (rg.StartRow != rg.EndRow)
					rg = rg.Union(GetMergedRange(rg.EndRow, col, true));
				col ++;
			}

			base.Invalidate(rg);
		}

		/// <summary>
		/// Overridden (by merging stuff).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override Rectangle GetCellRectDisplay(int row, int col, bool clipHorz, bool clipVert) 
		{
			// Negative indices and cells that can't merge use the base rectangle without a merge
			// lookup.
			if (row < 0 || col < 0 || !CanMergeCell(row, col))
				return base.GetCellRectDisplay(row, col, clipHorz, clipVert);
			
			// The merged range is clipped to the visible area whenever either clip flag is set.
			CellRange cRange = GetMergedRange(row, col, clipHorz || clipVert);
			if (cRange.IsSingleCell)
				return base.GetCellRectDisplay(row, col, clipHorz, clipVert);

			// The rectangle spans from the range's first cell to its last cell.
			Rectangle rectStart = base.GetCellRectDisplay(cRange.StartRow, cRange.StartCol, clipHorz, clipVert);
			Rectangle rectEnd = base.GetCellRectDisplay(cRange.EndRow, cRange.EndCol, clipHorz, clipVert);
			return Rectangle.Union(rectStart, rectEnd);
		}

		/// <summary>
		/// Overridden (by merging stuff).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override Rectangle GetCellRectEditor(int row, int col) 
		{
			// The editor is placed at the top-left cell of the merged range, where its value and
			// style come from.
			if (CanMergeCell(row, col))
			{
				CellRange cRange = GetMergedRange(row, col, true);
				row = cRange.StartRow;
				col = cRange.StartCol;
			}
			return base.GetCellRectEditor(row, col);
		}
		
		/// <summary>
		/// Overridden (by merging stuff).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override bool StartEditing(int row, int col, char key, bool force) 
		{
			// Checkbox cells are not redirected, so a click toggles the cell under the pointer.
			if (CanMergeCell(row, col) && EditHandler.GetEditType(row, col) != CellEditorType.CheckBox)
			{
				CellRange cRange = GetMergedRange(row, col, false);
				row = cRange.StartRow;
				col = cRange.StartCol;
			}
			return base.StartEditing(row, col, key, force);
		}

		/// <summary>
		/// Overridden (by merging stuff).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override bool StartEditing(int row, int col, Point ptMouse, bool dblClick) 
		{
			// Same redirection as the keyboard overload, here for editing started by the mouse.
			if (CanMergeCell(row, col) && EditHandler.GetEditType(row, col) != CellEditorType.CheckBox)
			{
				CellRange cRange = GetMergedRange(row, col, false);
				row = cRange.StartRow;
				col = cRange.StartCol;
			}
			return base.StartEditing(row, col, ptMouse, dblClick);
		}

		/// <summary>
		/// Overridden (by merging stuff).
		/// </summary>
		public override bool IsCellCursor(int row, int col) 
		{
			// The whole merged range counts as the cursor when any of its cells is the cursor.
			if (!CanMergeCell(row, col))
				return base.IsCellCursor(row, col);
			
			bool bFocused, bCursor;
			GetMergedCellsStatus(row, col, out bFocused, out bCursor);
			
			return bCursor;
		}

		/// <summary>
		/// Overridden (by merging stuff).
		/// </summary>
		public override bool IsCellHighlighted(int row, int col) 
		{
			// Returns false in design mode, when HighLight rules it out, and for fixed cells.
			// Otherwise a merged range is highlighted when any of its cells is. The range holding
			// the cursor is not highlighted while a focus rectangle shows with focus, or while an
			// editor is open.
			if (DesignMode)
				return false;

			if (!CanMergeCell(row, col))
				return base.IsCellHighlighted(row, col);

			if (HighLight == HighLightEnum.Never)
				return false;

			if (HighLight == HighLightEnum.WithFocus && !Focused)
				return false;

			if (intGrid.IsFixedCell(row, col))
				return false;

			bool bFocused, bCursor;
			GetMergedCellsStatus(row, col, out bFocused, out bCursor);

			if (bCursor)
			{
				if (FocusRect != FocusRectEnum.None 
					&& Focused)
					return false;
				if (Editor != null)
					return false;
			}
			return bFocused;
		}

        /// <summary>
        /// Overridden to handle node merged cells.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void DrawRow(PaintEventArgs e, int row)
        {
            // Rows with no columns draw nothing.
            int colCount = Cols.Count;

            if (colCount == 0)
                return;

            // The merge-aware path is skipped when neither merge mode can merge, and for a new row
            // outside the selection.
            if (AllowMerging == AllowMergingEnum.None
                && (AllowMergingFixed == AllowMergingEnum.None || AllowMergingFixed == AllowMergingEnum.Default))
            {
                base.DrawRow(e, row);
                return;
            }

            if (Rows[row].IsNew && !Selection.ContainsRow(row))
            {
                base.DrawRow(e, row);
                return;
            }

            // The row's rectangle comes from column 0. Scrollable rows are shifted by
            // ScrollPosition.Y, and rows whose height is zero or less are not drawn.
            Rectangle rowSize = intGrid.GetCellRect(row, 0);
            int nFixedRows = Rows.Fixed + Rows.Frozen;
            if (row >= nFixedRows)
            {
                rowSize.Y += ScrollPosition.Y;
            }
            if (rowSize.Height <= 0)
                return;
            // The clip is saved, and the scrollable columns are drawn inside the scrollable area
            // only. Each step resumes after the last column DrawCell covered, so a merged range is
            // drawn once.
            Region clip = e.Graphics.Clip;
            e.Graphics.IntersectClip(BuildScrollableRectangle(1, 0));

            int nLeftCol = LeftCol;
            int nRightCol = RightCol;
            if (nLeftCol > -1 && nRightCol > -1)
            {
                for (int c = nLeftCol; c <= nRightCol; c = DrawCell(e, row, c) + 1) { }
            }

            e.Graphics.Clip = clip;

            // The fixed and frozen columns are drawn with SkipBrush cleared, and the saved brush
            // is put back afterwards.
            Brush skipBrush = SkipBrush;

            if (skipBrush != null)
                this.SkipBrush = null;

            int nFixedCols = Cols.Fixed + Cols.Frozen;
            for (int c = 0; c < nFixedCols; c = DrawCell(e, row, c) + 1) { }
            this.SkipBrush = skipBrush;

        }

		/// <summary>
		/// Overridden to handle node merged cells.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override int DrawCell(PaintEventArgs e, int row, int col) 
		{
			// DrawCell returns the last column it covered, which lets the row loops skip the rest
			// of a merged range.
			if (!CanMergeCell(row, col))
				return base.DrawCell(e, row, col);

			CellRange rg = GetMergedRange(row, col, false);
			
			// Leading hidden rows and columns are dropped, so the range is drawn from its first
			// visible cell.
			while (rg.StartRow < rg.EndRow)
			{
				if (!Rows[rg.StartRow].Visible)
					rg.StartRow ++;
				else
					break;
			}
			while (rg.StartCol < rg.EndCol)
			{
				if (!Cols[rg.StartCol].Visible)
					rg.StartCol ++;
				else
					break;
			}
			if (rg.IsSingleCell)
				return base.DrawCell(e, row, col);

			// Cells other than the range's start return without drawing, unless they are the top
			// visible row or left visible column of a range that starts off-screen. Those cells
			// draw the whole range.
			if (row > rg.StartRow && (row > TopRow || (row > 0 && row < Rows.Fixed)))
				return rg.EndCol;
			if (col > rg.StartCol && (col > LeftCol || (col > 0 && col < Cols.Fixed)))
				return rg.EndCol;
			bool vert = (rg.EndRow > rg.StartRow);
			bool horz = (rg.EndCol > rg.StartCol);
			// When the scrollable mode is Nodes or Spill, the horizontal clip flag is turned off
			// for the rectangle lookups below.
			if (this.AllowMerging == AllowMergingEnum.Nodes || this.AllowMerging == AllowMergingEnum.Spill)
				horz = false;
			Rectangle rect0 = base.GetCellRectDisplay(rg.StartRow, rg.StartCol, horz, vert);
			Rectangle rect1 = base.GetCellRectDisplay(rg.EndRow, rg.EndCol, horz, vert);
			
			Rectangle rect = Rectangle.Union(rect0, rect1);

			// Ranges that start right of the client area, lie outside the clip, or have zero size
			// are skipped, but still report their last column.
			Rectangle clientRect = this.ClientRectangle;
			if (rect.Left > clientRect.Right)
				return rg.EndCol;

			if (!e.Graphics.IsVisible(rect) || rect.Width == 0 || rect.Height == 0)
			    return rg.EndCol;

			// Text, image and style come from the start cell. Borders are drawn using the end
			// cell.
			row = rg.StartRow;
			col = rg.StartCol;

			Image img;
			CheckEnum chk;
			
			string sText = GetDataDisplay(row, col, out img, out chk);
			Style s = GetStyleDisplay(row, col);

			DrawCellString(e.Graphics, row, col, s, rect, sText, img, chk);
			DrawCellBorders(e.Graphics, rg.EndRow, rg.EndCol, rect);
			
			// A merged fixed cell is removed from the clip, so later drawing in the same paint
			// pass can't paint over it.
			if (col < Cols.Fixed + Cols.Frozen)
				e.Graphics.ExcludeClip(rect);

			return rg.EndCol;
		}

		/// <summary>
		/// Overridden to handle merged cells.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override void DrawCellImage(Graphics g, int row, int col, Rectangle rcBounds)
		{
			// Only the first visible cell of a merged range draws the image. It draws into the
			// union of the range's cells, cut down to rcBounds, and skips the draw when the width
			// is zero.
			if (!CanMergeCell(row, col))
			{
				base.DrawCellImage(g, row, col, rcBounds);
				return;
			}

			CellRange rg = GetMergedRange(row, col, false);
			
			while (rg.StartRow < rg.EndRow)
			{
				if (!Rows[rg.StartRow].Visible)
					rg.StartRow ++;
				else
					break;
			}
			while (rg.StartCol < rg.EndCol)
			{
				if (!Cols[rg.StartCol].Visible)
					rg.StartCol ++;
				else
					break;
			}

			if (rg.StartRow < row || rg.StartCol < col) 
				return;

			Rectangle rect = intGrid.GetCellRect(rg.StartRow, rg.StartCol);
			if (rg.EndRow > rg.StartRow || rg.EndCol > rg.StartCol)
				rect = Rectangle.Union(rect, intGrid.GetCellRect(rg.EndRow, rg.EndCol));
			rect.Intersect(rcBounds);
			if (rect.Width == 0) return;
			Image img;
			CheckEnum chk;
			
			// Because of the early return above, row and col are the range's start here.
			string sText = GetDataDisplay(row, col, out img, out chk);
			Style s = GetStyleDisplay(rg.StartRow, rg.StartCol);

			DrawCellString(g, rg.StartRow, rg.StartCol, s, rect, sText, img, chk);
		}

		/// <summary>
		/// Overridden to handle merged cells.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override void MoveSelection(MoveCursorEnum move, bool extend)
		{
			// Moves start from the edge of the merged range that faces the direction of travel.
			// For example, from a cell in a range spanning rows 2–4, CellDown passes row 4.
			if (cellsMergedType == AllowMergingEnum.None)
			{
				base.MoveSelection(move, extend);
				return;
			}
			CellRange crg = SelHandler.GetRange();
			int row = extend ? crg.EndRow : crg.StartRow;
			int col = extend ? crg.EndCol : crg.StartCol;
			crg = GetMergedRange(row, col, false);
			switch (move)
			{
				case MoveCursorEnum.CellUp:
					row = crg.StartRow;
					break;
				case MoveCursorEnum.CellDown:
					row = crg.EndRow;
					break;
				case MoveCursorEnum.CellPrev:
					col = crg.StartCol;
					break;
				case MoveCursorEnum.CellLeft:
					col = crg.StartCol;
					break;
				case MoveCursorEnum.CellRight:
					col = crg.EndCol;
					break;
				case MoveCursorEnum.CellNext:
					col = crg.EndCol;
					break;
			}
			MoveSelection(move, extend, row, col);
		}

		/// <summary>
		/// Overriden by merging stuff.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override void AutoSizeCols(Graphics g, int row1, int col1, int row2, int col2, int extra, AutoSizeFlags flags) 
		{
			// Only AllowMerging decides whether the merge-aware sizing runs; AllowMergingFixed is
			// not considered.
			if (cellsMergedType == AllowMergingEnum.None) 
			{
				base.AutoSizeCols(g, row1, col1, row2, col2, extra, flags);
				return;
			}

			bool ignoreHidden = ((flags & AutoSizeFlags.IgnoreHidden) != 0);
			bool ignoreMerged = ((flags & AutoSizeFlags.IgnoreMerged) != 0);
			bool sameSize     = ((flags & AutoSizeFlags.SameSize) != 0);

			int w;
			int maxw = -1;
			
			for (int c = col1; c <= col2; c++) 
			{
				GridTree tree = intGrid.Tree;
				int nIndent = tree.TreeIndent(c);
				// In ButtonBar tree style, an indented column starts from at least the button
				// bar's minimum width, minus extra.
				if (nIndent > 0 && (tree.TreeStyle & TreeStyleFlags.ButtonBar) != 0)
					maxw = nIndent + tree.ButtonBarMinWid - extra;

				// Fixed rows also need room for the ascending sort glyph in columns that allow
				// sorting.
				int lDeltaHeight = Cols[c].AllowSorting ? Glyphs[GlyphEnum.Ascending].Width : 0;

				for (int r = row1; r <= row2; r++) 
				{
					if (ignoreHidden && Rows[r].HeightDisplay == 0)
						continue;

					Image img;
					CheckEnum chk;
					
					string sText = GetDataDisplay(r, c, out img, out chk);
					Style s = GetStyleDisplay(r, c);
					// When owner drawing is active, the handler may change the text, image and
					// style before measuring.
					if (DrawMode == DrawModeEnum.OwnerDraw 
						|| GetOwnerDrawCellHandler() != null)
					{
						SellaRex cs = new SellaRex(s);
						OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs(this, g, r, c, cs, Rectangle.Empty, sText, img);
						OnOwnerDrawCell(e);
						sText = e.Text; img = e.Image; s = e.StyleDisplay;
					}
					if (img == null && chk != CheckEnum.None)
						img = GlyphFromCheck(chk);
					if (img != null || (sText != null && sText.Length > 0)) 
					{
						w = s.GetTextWidth(g, sText, img);

						if (CanMergeCell(r, c))
						{
							CellRange rg = GetMergedRange(r, c, false);
							if (ignoreMerged && !rg.IsSingleCell)
								continue;
							// A merged width is shared evenly by the columns it spans. For
							// example, 300 pixels over three columns counts as 100 for each.
							w = w / (rg.EndCol - rg.StartCol + 1);
						}

						w += nIndent;
						if (r < Rows.Fixed)
							w += lDeltaHeight;

						if (w > maxw)
							maxw = w;
					}
				}
				
				// Without SameSize each column gets its own width and the maximum resets. With
				// SameSize the maximum carries over all columns.
				if (!sameSize && maxw > -1) 
				{
					Cols[c].Width = maxw + extra;
					maxw = -1;
				}
			}
			
			// same size
			if (sameSize && maxw > -1) 
			{
				for (int c = col1; c <= col2; c++)
					Cols[c].Width = maxw + extra;
			}
		}

		/// <summary>
		/// Overriden by merging stuff.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override void AutoSizeRows(Graphics g, int row1, int col1, int row2, int col2, int extra, AutoSizeFlags flags) 
		{
			if (cellsMergedType == AllowMergingEnum.None) 
			{
				base.AutoSizeRows(g, row1, col1, row2, col2, extra, flags);
				return;
			}

			// The end indices are clamped to the grid, so callers may pass larger values.
			if (row2 > Rows.Count - 1)
				row2 = Rows.Count - 1;
			if (col2 > Cols.Count - 1)
				col2 = Cols.Count - 1;

			bool ignoreHidden = ((flags & AutoSizeFlags.IgnoreHidden) != 0);
			bool ignoreMerged = ((flags & AutoSizeFlags.IgnoreMerged) != 0);
			bool sameSize     = ((flags & AutoSizeFlags.SameSize) != 0);

			int h;
			int maxh = -1;

			for (int r = row1; r <= row2; r++) 
			{
				for (int c = col1; c <= col2; c++) 
				{
					if (ignoreHidden && Cols[c].WidthDisplay == 0)
						continue;

					Image img;
					CheckEnum chk;
					
					string sText = GetDataDisplay(r, c, out img, out chk);
					Style s = GetStyleDisplay(r, c);
					if (DrawMode == DrawModeEnum.OwnerDraw 
						|| GetOwnerDrawCellHandler() != null)
					{
						SellaRex cs = new SellaRex(s);
						OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs(this, g, r, c, cs, Rectangle.Empty, sText, img);
						OnOwnerDrawCell(e);
						sText = e.Text; img = e.Image; s = e.StyleDisplay;
					}
					if (img == null && chk != CheckEnum.None)
						img = GlyphFromCheck(chk);
					if (img != null || (sText != null && sText.Length > 0)) 
					{
						int nTreeIndent = intGrid.Tree.TreeIndent(c);
						Rectangle cr = GetCellRectDisplay(r, c, false, false);
						// The height is measured at the displayed width, which is merge-aware
						// through the GetCellRectDisplay override, minus the tree indent.
						h = s.GetTextHeight(g, cr.Width - nTreeIndent, sText, img);

						if (CanMergeCell(r, c))
						{
							CellRange rg = GetMergedRange(r, c, false);
							if (ignoreMerged && !rg.IsSingleCell)
								continue;
							// A merged height is shared evenly by the rows it spans.
							h = h / (rg.EndRow - rg.StartRow + 1);
						}

						if (h > maxh)
							maxh = h;
					}
				}// for col

				if (!sameSize && maxh > -1) 
				{
					int mh = maxh + extra; 
					// Heights that don't exceed Rows.DefaultSize are stored as -1 instead.
					if (mh <= Rows.DefaultSize)
						mh = -1;
					Rows[r].Height = mh;
					maxh = -1;
				}
			}
			
			// same size
			if (sameSize && maxh > -1) 
			{
				int mh = maxh + extra;
				if (mh <= Rows.DefaultSize)
					mh = -1;
				for (int r = row1; r <= row2; r++)
					Rows[r].Height = mh;
			}
		}

		/// <summary>
		/// Overriden by merging.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override void OnGridChanged(object sender, GridChangedEventArgs e)
		{
			// Changes that can alter data, layout or structure empty the cache and repaint.
			// Selection, collapse and ranged repaint notifications keep it.
			switch (e.GridChangedType)
			{
				case GridChangedTypeEnum.GridChanged:
				case GridChangedTypeEnum.LayoutChanged:
				case GridChangedTypeEnum.RepaintGrid:
				case GridChangedTypeEnum.RowMoved:
				case GridChangedTypeEnum.RowAdded:
				case GridChangedTypeEnum.RowRemoved:
				case GridChangedTypeEnum.ColMoved:
				case GridChangedTypeEnum.ColAdded:
				case GridChangedTypeEnum.ColRemoved:
					m_merged_cache.Clear();
					Invalidate();
					break;

				case GridChangedTypeEnum.StyleApplied:
					// The cache is emptied here. Only Spill mode repaints, because spill widths
					// depend on style.
					m_merged_cache.Clear();
					if (this.AllowMerging == AllowMergingEnum.Spill)
						// recalculate size
						Invalidate();
					break;

				case GridChangedTypeEnum.StyleChanged:
					// Style changes made while fInSel is set leave the cache alone.
					if (fInSel)
						break;
					m_merged_cache.Clear();
					if (this.AllowMerging == AllowMergingEnum.None)
						break;
					Invalidate();
					break;

				case GridChangedTypeEnum.RepaintCell: 
					// In data-matching modes, a cell that can't merge changes no range, so nothing
					// is done. In Spill, Nodes and Custom modes, any cell can affect its
					// neighbours, so the cache is always emptied.
					if (AllowMerging != AllowMergingEnum.Spill &&
						AllowMerging != AllowMergingEnum.Nodes &&
						AllowMerging != AllowMergingEnum.Custom)
					{
						if (e.Row1 > -1 && e.Col1 > -1 &&
							!CanMergeCell(e.Row1, e.Col1))
							break;
					}
					m_merged_cache.Clear();
					Invalidate();
					break;

				case GridChangedTypeEnum.RepaintRange:
				case GridChangedTypeEnum.Update:
				case GridChangedTypeEnum.BeforeCollapse:
				case GridChangedTypeEnum.AfterCollapse:
				case GridChangedTypeEnum.EnsureVisible:
				case GridChangedTypeEnum.Select:
				case GridChangedTypeEnum.RowSelected:
				case GridChangedTypeEnum.ColSelected:
				case GridChangedTypeEnum.BeforeSelChange:
				case GridChangedTypeEnum.AfterSelChange:
					break;

				// Any other change type empties the cache and repaints.
				default:
					m_merged_cache.Clear();
					Invalidate();
					break;
			}
			base.OnGridChanged(sender, e);
		}

        /// <summary>
        /// Overridden (by merging stuff).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void OnScroll(ScrollBars sb)
        {
            // When scrolling copies pixels, merged ranges that cross the scrollable area's edges
            // would be left partly stale. These passes walk both edges and invalidate every range
            // spanning several columns or rows. The leading edge is shifted by the scroll delta.
            if (UseScrollWindow)
            {
                bool mergeableCells = AllowMerging != AllowMergingEnum.None &&
                                      AllowMerging != AllowMergingEnum.Default;

                bool mergeableTopLeftCells = AllowMergingFixed != AllowMergingEnum.None &&
                                             AllowMergingFixed != AllowMergingEnum.Default;

                if (mergeableCells || mergeableTopLeftCells)
                {
                    Rectangle scrollableArea = ScrollableRectangle;
                    int delta;
                    int[] list;

                    if (sb == ScrollBars.Horizontal || sb == ScrollBars.Both)
                    {
                        int previousLeft = previousScroll.X;
                        delta = previousLeft - ScrollPosition.X;

                        list = new int[2] { scrollableArea.Left, scrollableArea.Right };
                        if (delta > 0) list[1] -= delta;
                        else list[0] -= delta;

                        // Walks down the edge one cell at a time, jumping past each cell's bottom.
                        // It stops at a point with no cell, or when it would not move forward.
                        foreach (int l in list)
                            for (int i = 0; i < ClientRectangle.Bottom;)
                            {
                                Point p = GetCellAt(l, i, true);
                                if (p.X < 0 || p.Y < 0)
                                    break;
                                CellRange cr = GetMergedRange(p.Y, p.X, false);
                                if (cr.StartCol != cr.EndCol)
                                    base.Invalidate(cr);
                                Rectangle r = GetCellRect(p.Y, p.X, false);
                                if (i > r.Bottom)
                                    break;
                                i = r.Bottom;
                                i++;
                            }
                    }

                    if (sb == ScrollBars.Vertical || sb == ScrollBars.Both)
                    {
                        int previousTop = previousScroll.Y;
                        delta = previousTop - ScrollPosition.Y;

                        list = new int[2] { scrollableArea.Top, scrollableArea.Bottom };
                        if (delta > 0) list[1] -= delta;
                        else list[0] -= delta;

                        // The same walk across the top and bottom edges, stepping past each cell's
                        // right side.
                        foreach (int i in list)
                            for (int l = 0; l < ClientRectangle.Right;)
                            {
                                Point p = GetCellAt(l, i, true);
                                if (p.X < 0 || p.Y < 0)
                                    break;
                                CellRange cr =	GetMergedRange(p.Y, p.X);
                                if (cr.StartRow != cr.EndRow)
                                    base.Invalidate(cr);
                                Rectangle r = GetCellRect(p.Y, p.X, false);
                                if (l > r.Right)
                                    break;
                                l = r.Right;
                                l++;
                            }
                    }
                }
            }

            // Recorded on every scroll, so the next delta is measured from here.
            previousScroll = this.ScrollPosition;
            base.OnScroll(sb);
        }

		/// <summary>
		/// Overriden (by merging stuff).
		/// </summary>
		internal override Point GetCellAt(int x, int y, bool fixedOK)
		{
			// A hit anywhere in a merged range resolves to its top-left cell.
			Point pCell = base.GetCellAt(x, y, fixedOK);
			CellRange cr = GetMergedRange(pCell.Y, pCell.X);
			return new Point(cr.StartCol, cr.StartRow);
		}

		#region Private Util

		// Returns whether the cell can be merged though whole grid cells 
		// cannot be merged.
		private bool CanMergeAnything(CellRange rg) 
		{
			// Only the range's two corner cells are checked.
			AllowMergingEnum am = GetMergedType(rg.StartRow, rg.StartCol);
			return (am != AllowMergingEnum.None) 
				|| (GetMergedType(rg.EndRow, rg.EndCol) != AllowMergingEnum.None);
		}

		// Checks if merging this row is allowed.
		private bool CanMergeRows(int r, int c)
		{
			// Reports whether a row allows merging along its columns. Spill and Custom always
			// allow it. Nodes also allows it on node rows. Other modes follow the row's
			// AllowMerging.
			switch (GetMergedType(r, c))
			{
				case AllowMergingEnum.Spill:
				case AllowMergingEnum.Custom:
					return true;
				case AllowMergingEnum.Nodes:
					return Rows[r].IsNode || Rows[r].AllowMerging;
				default:
					return Rows[r].AllowMerging;
			}
		}

		// Checks if merging this col is allowed.
		private bool CanMergeCols(int r, int c)
		{
			// Reports whether a column allows merging down its rows. For data-matching modes, the
			// column's flag is needed. Under RestrictCols or RestrictAll, a column past the first
			// scrollable one also needs the column on its left to merge.
			switch (GetMergedType(r, c))
			{
				case AllowMergingEnum.Spill:
				case AllowMergingEnum.Nodes:
					return false;
				case AllowMergingEnum.Custom:
					return true;
				default:
					if (!Cols[c].AllowMerging)
						return false;
					if (c > Cols.Fixed 
						&& CanMergeHorz(r, c) 
						&& !CanMergeCols(r, c - 1))
						return false;
					return true;
			}
		}

		// Checks if the cell may take part in any merged range.
		private bool CanMergeCell(int r, int c)
		{
			// Used by the overrides as a quick test before any merge lookup. In Nodes mode only
			// node rows qualify.
			switch (GetMergedType(r, c))
			{
				case AllowMergingEnum.None:
					return false;
				case AllowMergingEnum.Spill:
					return true;
				case AllowMergingEnum.Nodes:
					return Rows[r].IsNode;
				case AllowMergingEnum.Custom:
					return true;
				default:
					return Rows[r].AllowMerging || Cols[c].AllowMerging;
			}
		}

		/// <summary>
		/// A CompareCallback, when set, decides alone, even for null values. Otherwise empty values
		/// and values of different types never match, so an int 5 and a long 5 don't merge.
		/// IComparable types use CompareTo, and other types use Equals.
		/// </summary>
		private bool IsSameData(int r, int c, object dataStartingCell)
		{
			object data;

			data = GetData(r, c);
			if (intGrid.CompareCallback != null)
				return intGrid.CompareCallback.Compare(data, dataStartingCell) == 0;

			if (IsNullOrWhiteSpace(data) || dataStartingCell.GetType() != data.GetType())
				return false;
			if (!(dataStartingCell is IComparable))
				return dataStartingCell.Equals(data);

			return ((IComparable)dataStartingCell).CompareTo(data) == 0;
		}

		// Checks a row can be merged with the row upper(which is same as it in direction).
		private bool CanMergeVert(int r, int c)
		{
			// True only for RestrictRows and RestrictAll.
			switch (GetMergedType(r, c))
			{
				case AllowMergingEnum.RestrictRows:
				case AllowMergingEnum.RestrictAll:
					return true;
			}
			return false;
		}

		// Checks a column can be merged with the column left(which is same as it in direction).
		private bool CanMergeHorz(int r, int c)
		{
			// True only for RestrictCols and RestrictAll.
			switch (GetMergedType(r, c))
			{
				case AllowMergingEnum.RestrictCols:
				case AllowMergingEnum.RestrictAll:
					return true;
			}
			return false;
		}
		
		/// <summary>
		/// Checks the cells of the merged range and reports whether any is highlighted and whether
		/// any is the cursor.
		/// </summary>
		private void GetMergedCellsStatus(int r, int c, out bool isFocused, out bool isCursor)
		{
			bool fFocused = false;
			bool fCursor = false;

			CellRange cr = GetMergedRange(r, c, false);
			for(int row = cr.StartRow; row <= cr.EndRow; row ++)
				for(int col = cr.StartCol; col <= cr.EndCol; col ++)
				{
					if (intGrid.IsCellHighlighted(row, col))
						fFocused = true;
					if (intGrid.IsCellCursor(row, col))
						fCursor = true;
					if (fFocused && fCursor)
						break;
				}
			isFocused = fFocused;
			isCursor = fCursor;
		}

		#endregion

        /// <summary>
        /// Only null, DBNull and zero-length strings count as empty. A string of spaces counts as
        /// data.
        /// </summary>
        private bool IsNullOrWhiteSpace(object obj)
        {
            if (obj == null || obj == DBNull.Value)
                return true;
            if (obj is string && ((string)obj).Length == 0)
                return true;
            return false;
        }

        /// <summary>
        /// A cell that shows an image is not empty, even with no data.
        /// </summary>
        private bool IsEmptyCell(int r, int c)
        {
            object data;

            data = GetData(r, c);
            if (!IsNullOrWhiteSpace(data)) return false;
            if (GetCellImage(r, c) != null) return false;

            return true;
        }

        /// <summary>
        /// Jagged table of rows, each a list of columns, standing in for a dictionary keyed by
        /// Point(col, row). It grows to the largest index stored. Reads outside it give null, and
        /// writes with a negative coordinate are ignored.
        /// </summary>
        internal class PointKeyedArrayList : ArrayList, IDictionary
        {
            object IDictionary.this[object key]
            {
                get
                {
                    Point p = (Point)key;
                    if (p.Y >= this.Count || p.Y < 0)
                        return null;
                    ArrayList l = this[p.Y] as ArrayList;
                    if (l == null || p.X >= l.Count || p.X < 0)
                        return null;
                    return l[p.X];
                }
                set
                {
                    Point p = (Point)key;
                    if (p.X < 0 || p.Y < 0)
                        return;
                    while (p.Y >= this.Count)
                        this.Add(null);
                    // Missing rows and columns are filled with null before the value is written.
                    ArrayList l = (ArrayList)this[p.Y];
                    if (l == null)
                        this[p.Y] = l = new ArrayList();
                    while (p.X >= l.Count)
                        l.Add(null);
                    l[p.X] = value;
                }
            }

            void IDictionary.Add(object key, object value)
            {
                ((IDictionary)this)[key] = value;
            }

            bool IDictionary.Contains(object key)
            {
                // True only when a non-null value is stored at that key.
                return ((IDictionary)this)[key] != null;
            }

            void IDictionary.Remove(object key)
            {
                // Single entries can't be removed; emptying the whole table through Clear is what
                // the grid relies on.
                throw new NotSupportedException();
            }

            bool IDictionary.IsFixedSize { get { return false; } }
            bool IDictionary.IsReadOnly { get { return false; } }
            ICollection IDictionary.Keys { get { throw new NotSupportedException(); } }
            ICollection IDictionary.Values { get { throw new NotSupportedException(); } }
            IDictionaryEnumerator IDictionary.GetEnumerator()
            {
                throw new NotSupportedException();
            }
        }
	}
}
