using System;
using Windows.UI.Xaml;

namespace C1.Xaml.FlexGrid
{
	// merge manager
	public class MergeManager : IMergeManager
	{
		// gets the range of cells that should be merged together starting with
		// the specified cell.
		public virtual CellRange GetMergedRange(BrateTra grid, CellType cellType, CellRange rng)
		{
			switch (cellType)
			{
				case CellType.Cell:
					var fe = grid.ActiveEditor;
					if (fe != null)
					{
						// Merge editing cell with row so it is measured by combined row height (TFS #45732)
						if (grid.EditorRange.Contains(rng))
						{
							return grid.EditorRange;
						}
					}

					// no merge manager for treeview/treegrid (not that it would apply vertically anyway)
					// (but do horizontal merging) TFS 19365
                    if (grid.GetChildItemsPropertyInfo() != null)
                    {
                        return rng;
                    }

					// Tree grids with a child items property skip the merging below and keep the
					// range as given.
					return GetMergedRange(grid, grid.Cells, rng);
				case CellType.ColumnHeader:
					return GetMergedRange(grid, grid.ColumnHeaders, rng);
				case CellType.RowHeader:
					return GetMergedRange(grid, grid.RowHeaders, rng);
				case CellType.TopLeft:
					return GetMergedRange(grid, grid.TopLeftCells, rng);
			}
			// no merges for other cell types
			return rng;
		}

		// helper for GetMergedRange
		private CellRange GetMergedRange(BrateTra grid, GridPanel panel, CellRange rng)
		{
			int row = rng.Row;
			int col = rng.Column;
			RowCollection rows = panel.Rows;
			ColumnCollection cols = panel.Columns;

			// The merge search is limited to the visible range, so merged areas can change as the
			// grid scrolls.
			CellRange visibleRange = panel.ViewRange;

			// no merge on new row template (TFS 31192)
			Row row1 = panel.Rows[row];
			if (row1 is NewRowTemplate)
			{
				return rng;
			}

			// restrict view range to correct panel
			bool colFrozen = cols.IsFrozen(rng.Column);
			// A frozen cell only merges within the frozen block, so the limits are clamped to
			// frozen indices; for example 2 frozen columns give columns 0..1.
			if (colFrozen)
			{
				visibleRange.Column = 0;
				visibleRange.Column2 = Math.Min(cols.Frozen - 1, cols.Count - 1);
			}
			bool rowFrozen = rows.IsFrozen(rng.Row);
			if (rowFrozen)
			{
				visibleRange.Row = 0;
				visibleRange.Row2 = Math.Min(rows.Frozen - 1, rows.Count - 1);
			}

			// group rows: merge horizontally only
			if (row1 is GroupRow)
			{
				// horz merge below
				// no horz. merge over aggregated columns or across the frozen boundary
				while (rng.Column > 0 &&
					cols[rng.Column - 1].GroupAggregate == AggregateEx.None &&
					cols.IsFrozen(rng.Column - 1) == colFrozen &&
					panel[row, rng.Column] == null)
				{
					rng.Column--;
				}

				// horz merge above
				while (rng.Column2 < panel.Columns.Count - 1)
				{
					if (cols[rng.Column2].GroupAggregate == AggregateEx.None &&
						cols[rng.Column2 + 1].GroupAggregate == AggregateEx.None &&
						cols.IsFrozen(rng.Column2 + 1) == colFrozen &&
						panel[row, rng.Column2 + 1] == null
						)
					{
						rng.Column2++;
						continue;
					}
					break;
				}
				return rng;
			}

			// columns allowing merging? merge vertically
			if (cols[col].AllowMerging)
			{
				// Bool columns merge even when the text is empty; other columns need non-empty
				// formatted text to merge.
				bool isBool = cols[col].DataType.GetNonNullableType() == typeof(bool);
				var text = panel.GetDataFormatted(row, col);

				// search upwards and downwards
				if (isBool || (text != null && !object.Equals(text, string.Empty)))
				{
					// A vertical merge stops at group rows, at text that differs, and at a change
					// in frozen state.
					for (int r = row - 1; r >= visibleRange.TopRow && rows.IsFrozen(r) == rowFrozen; r--)
					{
						if (rows[r] is GroupRow)
						{
							break;
						}

						var merge = panel.GetDataFormatted(r, col);
						if (!object.Equals(text, merge))
						{
							break;
						}

						rng.Row = r;
					}
					for (int r = row + 1; r <= visibleRange.BottomRow && rows.IsFrozen(r) == rowFrozen; r++)
					{
						if (rows[r] is GroupRow)
						{
							break;
						}

						var merge = panel.GetDataFormatted(r, col);
						if (!object.Equals(text, merge))
						{
							break;
						}

						rng.Row2 = r;
					}
				}
			}

			// rows allowing merging? merge horizontally
			if (rng.IsSingleCell && row1.AllowMerging)
			{
				var text = panel.GetDataFormatted(rng.Row, rng.Column);
				if (text != null && !object.Equals(text, string.Empty))
				{
					// search left and right
					for (int c = col - 1; c >= visibleRange.LeftColumn && cols.IsFrozen(c) == colFrozen; c--)
					{
						var merge = panel.GetDataFormatted(row, c);
						if (!object.Equals(text, merge))
						{
							break;
						}
						rng.Column = c;
					}
					for (int c = col + 1; c <= visibleRange.RightColumn && cols.IsFrozen(c) == colFrozen; c++)
					{
						var merge = panel.GetDataFormatted(row, c);
						if (!object.Equals(text, merge))
						{
							break;
						}
						rng.Column2 = c;
					}
				}
			}
			return rng;
		}
	}
}
