using System;
using System.Drawing;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Internal class to handle selection.
	/// </summary>
	internal class GridSelHandler
	{
		// model
		internal GridModel _grid;

		// selection mode
		internal SelectionModeEnum _mode;

		// all current selection
		internal CellRange _range;

		// row of first cell in selection (cursor)
		internal RowCol _row;

		// row of last cell in selection
		internal RowCol _rowsel;

		// col of first cell in selection (cursor)
		internal RowCol _col;

		// col of last cell in selection
		internal RowCol _colsel;

		// old selection range in SelectionChanging event args
		internal CellRange _oldRange;

		// new selection range in SelectionChanging event args
		internal CellRange _newRange;

		// cancel flag in SelectionChanging event args
		internal bool _selCancel;

		internal GridSelHandler(GridModel grid)
		{
			_grid = grid;
			_mode = SelectionModeEnum.Default;
			_range = new CellRange(_grid, -2, -2);
		}

		/// <summary>
		/// Gets or sets the current grid's selection mode.
		/// </summary>
		internal SelectionModeEnum SelectionMode
		{
			get
			{
				return _mode;
			}
			set
			{
				if (_mode == value)
				{
					return;
				}

				// Leaving ListBox mode clears every row's Selected flag, because IsCellSelected
				// falls back on those flags and would keep showing the old list selection.
				if (_mode == SelectionModeEnum.ListBox)
				{
					RowCollection rows = _grid._rows;
					for (int i = 0; i < _grid._rows.Count; i++)
					{
						rows[i].SetFlags(RowColFlags.Selected, false);
					}
				}

				_mode = value;
				_grid.NotifyViews(GridChangedTypeEnum.RepaintGrid);
			}
		}

		// --------------------------------------------------------
		// Selection
		//

		/// <summary>
		/// Changes the current grid's selection.
		/// </summary>
		internal void Select(BrateTraBase view, CellRange newRange, bool show)
		{
			// ListBox mode never takes this shortcut, because the same range can still leave
			// different rows carrying the Selected flag.
			if (_mode != SelectionModeEnum.ListBox && newRange.Equals(_range))
			{
				return;
			}

			if (IsBadRange(newRange))
			{
				throw new IndexOutOfRangeException(
					C1.Util.Localization.C1Localizer.GetString("Invalid parameters for Select method."));
			}

			if (!view.FinishEditing())
			{
				return;
			}

			// Committing the edit can change the rows or columns, so the range is checked again;
			// if it no longer fits, the selection is cleared to -1,-1.
			if (IsBadRange(newRange))
			{
				// cancelled from cell update, clear selection
				newRange = new CellRange(_grid, -1, -1);
			}

			// update grid
			if (_mode == SelectionModeEnum.ListBox)
			{
				_grid._rows._selChanged = true;
			}

			// notify event
			_oldRange = _range;
			// Event handlers read _oldRange and _newRange and may set _selCancel; a cancelled
			// change leaves the range and the row flags untouched.
			_newRange = newRange;
			_grid.NotifyViews(GridChangedTypeEnum.BeforeSelChange);
			if (_selCancel)
			{
				return;
			}

			if (_mode == SelectionModeEnum.ListBox)
			{
				int first = -1, last = -1, cnt = 0;
				RowCollection rows = _grid._rows;
				for (int r = 0; r < rows.Count; r++)
				{
					bool isSel = newRange.ContainsRow(r);
					if (rows[r].SetFlags(RowColFlags.Selected, isSel))
					{
						if (first < 0)
						{
							first = r;
						}
						last = r;
						cnt++;
					}
				}

				// One or two changed rows are repainted one by one, so two far-apart rows do not
				// repaint everything between them. Otherwise a single span first..last is sent,
				// which is -1..-1 when no flag changed.
				if (cnt > 0 && cnt <= 2)
				{
					_grid.NotifyViews(GridChangedTypeEnum.RowSelected, first, -1, first, -1);
					if (last != first)
					{
						_grid.NotifyViews(GridChangedTypeEnum.RowSelected, last, -1, last, -1);
					}
				}
				else
				{
					_grid.NotifyViews(GridChangedTypeEnum.RowSelected, first, -1, last, -1);
				}
			}

			CellRange oldd = _range;
			CellRange newd = newRange;
			// Picks the repaint area. Whole-column modes stretch the old and new areas over every
			// row from Rows.Fixed to the last row. Whole-row modes stretch them over every column
			// from Cols.Fixed to the last column. ListBox repaints only the cursor cells.
			switch (_mode)
			{
			case SelectionModeEnum.ListBox:
				oldd = new CellRange(_grid, _range.r1, _range.c1);
				newd = new CellRange(_grid, newRange.r1, newRange.c1);
				break;
			case SelectionModeEnum.Column:
			case SelectionModeEnum.ColumnRange:
				int c1 = view.Rows.Fixed;
				int c2 = view.Rows.Count - 1;
				oldd = new CellRange(_grid, c1, _range.c1, c2, _range.c2);
				newd = new CellRange(_grid, c1, newRange.c1, c2, newRange.c2);
				break;
			case SelectionModeEnum.Row:
			case SelectionModeEnum.RowRange:
				int r1 = view.Cols.Fixed;
				int r2 = view.Cols.Count - 1;
				oldd = new CellRange(_grid, _range.r1, r1, _range.r2, r2);
				newd = new CellRange(_grid, newRange.r1, r1, newRange.r2, r2);
				break;
			default:
				// Other modes repaint only the delta between the old and new range when there is
				// one. Otherwise they repaint the full old range and then the full new range.
				CellRange delta = _range.Delta(newRange);
				if (delta.IsValid)
				{
					oldd = newd = delta;
				}
				break;
			}

			// notify the model; update grid in it
			SaveRange(newRange);

			// position editor in the cursor cell if there is one
			_grid._addNewHandler.SelectionChanged(newRange.r1, newRange.c1);

			// notify grid
			_grid.NotifyViews(GridChangedTypeEnum.AfterSelChange);

			// repaint changes
			_grid.NotifyViews(GridChangedTypeEnum.RepaintRange, oldd);

			// show cursor
			if (show)
			{
				_grid.NotifyViews(GridChangedTypeEnum.Update);
				// Scrolls to the far end of the selection (r2, c2), not to the cursor cell (r1,
				// c1).
				view.ShowCell(_range.r2, _range.c2);
			}

			// repaint changes
			_grid.NotifyViews(GridChangedTypeEnum.RepaintRange, newd);
		}

		/// <summary>
		/// Changes the current grid's selected items for ListBox mode.
		/// </summary>
		internal void SelectList(
			BrateTraBase view,
			int row, 
			int col,
			bool select, 
			RowCollection selRows)
		{
			GridModel grid = _grid;
 
			RowCollection rows = grid._rows;

			if (!view.FinishEditing())
			{
				return;
			}

			rows._selChanged = true;
			if (selRows != null)
			{
				int r1 = -1, r2 = -1;

				// The anchor r1 stays fixed while the extended end moves to the clicked row.
				_oldRange = _newRange = _range;
				_newRange.r2 = row;

				// notify changes
				grid.NotifyViews(GridChangedTypeEnum.BeforeSelChange);
				if (_selCancel)
				{
					rows._selChanged = false;
					return;
				}

				// Rows that drop out of the range go back to their state in selRows.
				for (int r = _range.TopRow; r <= _range.BottomRow; r++)
				{
					if (!_newRange.ContainsRow(r))
					{
						bool isSel = selRows.Contains(rows[r]);
						if (rows[r].SetFlags(RowColFlags.Selected, isSel))
						{
							if (r1 < 0)
							{
								r1 = r;
							}
							r2 = r;
						}
					}
				}

				_range = _newRange;
				// Every row in the new range takes the requested state. r1 and r2 span only rows
				// whose flag actually changed.
				for (int r = _range.TopRow; r <= _range.BottomRow; r++)
				{
					if (rows[r].SetFlags(RowColFlags.Selected, select))
					{
						if (r1 < 0)
						{
							r1 = r;
						}
						r2 = r;
					}
				}

				// notify changes
				grid.NotifyViews(GridChangedTypeEnum.RowSelected, r1, -1, r2, -1);
				grid.NotifyViews(GridChangedTypeEnum.AfterSelChange, r1, -1, r2, -1);
				// show cursor
				view.ShowCell(row, col);
			}
			else
			{
				_oldRange = _newRange = _range;
				_newRange.r1 = _newRange.r2 = row;

				// notify changes
				grid.NotifyViews(GridChangedTypeEnum.BeforeSelChange);
				if (_selCancel)
				{
					return;
				}

				// repaint changes
				grid.NotifyViews(GridChangedTypeEnum.RepaintRange, _range);

				// update grid
				_range.r1 = _range.r2 = row;
				// A click on a fixed column keeps the previous column of the cursor.
				if (col >= grid._cols.Fixed)
				{
					_range.c1 = _range.c2 = col;
				}
				rows[row].SetFlags(RowColFlags.Selected, select);

				// notify changes
				grid.NotifyViews(GridChangedTypeEnum.RowSelected, _range);
				grid.NotifyViews(GridChangedTypeEnum.AfterSelChange, row, -1);
			}
		}

		/// <summary>
		/// Returns true if cell is selected.
		/// </summary>
		internal bool IsCellSelected(int row, int col)
		{
			bool fixd = _grid.IsCellFixed(row, col);
			switch (_mode)
			{
			case SelectionModeEnum.Cell:
				if (row == _range.r1 && col == _range.c1)
				{
					return true;
				}
				break;
			case SelectionModeEnum.CellRange:
				if (_range.Contains(row, col))
				{
					return true;
				}
				break;
			case SelectionModeEnum.Default:
				if (_range.Contains(row, col))
				{
					return true;
				}
				break;
			case SelectionModeEnum.Row:
				if (row == _range.r1 && !fixd)
				{
					return true;
				}
				break;
			case SelectionModeEnum.RowRange:
				if (_range.ContainsRow(row) && !fixd)
				{
					return true;
				}
				break;
			case SelectionModeEnum.Column:
				if (col == _range.c1 && !fixd)
				{
					return true;
				}
				break;
			case SelectionModeEnum.ColumnRange:
				if (_range.ContainsCol(col) && !fixd)
				{
					return true;
				}
				break;
			}

			GridModel grid = _grid;
			// Selected flags on individual rows or columns also count, but fixed cells never do.
			return (!grid.IsCellFixed(row, col)) &&
				(grid._rows[row].Selected || grid._cols[col].Selected);
		}

		/// <summary>
		/// Return true if current style allows enlarging selection by pressing
		/// Ctrl or Shift keys.
		/// </summary>
		/// <returns></returns>
		internal bool CanExtend()
		{
			switch (_mode)
			{
			case SelectionModeEnum.Cell:
			case SelectionModeEnum.Row:
			case SelectionModeEnum.Column:
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns true if the cell is current cursor.
		/// </summary>
		internal bool IsCellCursor(int row, int col)
		{
			return (row == _range.r1 && col == _range.c1);
		}

		/// <summary>
		/// Return true if current grid has correct cursor in it.
		/// </summary>
		internal bool HasCursor()
		{
			return (!_grid.IsBadRowCol(_range.r1, _range.c1));
		}

		/// <summary>
		/// Gets the currently selected range.
		/// </summary>
		internal CellRange GetRange()
		{
			return _range;
		}

		/// <summary>
		/// Gets current cursor position as Point.
		/// </summary>
		internal Point GetCursor()
		{
			return new Point(_range.c1, _range.r1);
		}

		/// <summary>
		/// Return true if selection range is bad.
		/// </summary>
		internal bool IsBadRange(CellRange rg)
		{
			// -2 and -1 are accepted. The constructor starts at -2, ValidateIndex yields -2 when
			// no scrollable item is left, and -1 means cleared.
			if (rg.r1 < -2 || rg.c1 < -2 || rg.r2 < -2 || rg.c2 < -2)
			{
				return true;
			}

			GridModel grid = _grid;
			int max = grid._rows.Count - 1;
			if (rg.r1 > max || rg.r2 > max)
			{
				return true;
			}

			max = grid._cols.Count - 1;
			if (rg.c1 > max || rg.c2 > max)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Updates rows and columns on RowCol saved pointers based on saved indices
		/// </summary>
		internal void Validate()
		{
			// create range from saved items
			_newRange = _oldRange = _range;

			GridModel grid = _grid;
			ValidateIndex(grid._rows, ref _newRange.r1, ref _row);
			ValidateIndex(grid._rows, ref _newRange.r2, ref _rowsel);
			ValidateIndex(grid._cols, ref _newRange.c1, ref _col);
			ValidateIndex(grid._cols, ref _newRange.c2, ref _colsel);

			// notify changes
			if (!_newRange.Equals(_oldRange))
			{
				_grid.NotifyViews(GridChangedTypeEnum.BeforeSelChange);
				_range = _newRange;
				_grid.NotifyViews(GridChangedTypeEnum.AfterSelChange);
			}
		}

		internal void ValidateIndex(RowColCollection coll, 
			ref int index, ref RowCol item)
		{
			// A cleared index drops its reference and stays -1.
			if (index == -1)
			{
				item = null;
				return;
			}

			// special validation for fixed areas - return the first scrollable item.
			if (index < coll.Fixed && coll.Count > coll.Fixed)
			{
				index = coll.Fixed;
				item = coll[index];
				return;
			}

			// The item is still at its saved index, so there is nothing to do.
			if ((index >= 0) && (index < coll.Count) && (coll[index] == item))
			{
				return;
			}

			if ((item != null) && (coll.Count >= coll.Fixed))
			{
				// The item moved, so the index follows it, but only into the scrollable area.
				int i = coll._list.IndexOf(item);
				if (i > -1 && i >= coll.Fixed)
				{
					index = i;
					return;
				}
			}

			// Clamps an index past the end. For example, Count 10 and index 12 give 9. If only
			// fixed items remain, the index becomes -2.
			if (index >= coll.Count)
			{
				index = coll.Count - 1;
				if (index < coll.Fixed)
				{
					index = -2;
				}
			}

			item = (index > -1) ? coll[index] : null;
		}

		/// <summary>
		/// Clear selected row pointers before removing a row.
		/// </summary>
		internal void ReleaseRow()
		{
			// Without these references, ValidateIndex clamps the index instead of tracking a row
			// that has been removed.
			_row = _rowsel = null;
		}

		/// <summary>
		/// Store new range of selection, update RowCol references.
		/// </summary>
		internal void SaveRange(CellRange rg)
		{
			GridModel grid = _grid;
			_range = rg;
			// The references let Validate find the same rows and columns again after insertions or
			// moves shift their indices.
			_row = grid.IsBadRow(rg.r1) ? null : grid._rows[rg.r1];
			_rowsel = grid.IsBadRow(rg.r2) ? null : grid._rows[rg.r2];
			_col = grid.IsBadCol(rg.c1) ? null : grid._cols[rg.c1];
			_colsel = grid.IsBadCol(rg.c2) ? null : grid._cols[rg.c2];
		}
	}
}
