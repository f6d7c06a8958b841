/*
 * Maintains the placeholder row at the bottom of the grid where users type to add records, and
 * turns it into a real row or takes it back. UpdateAddRow appends or removes that placeholder
 * according to the add-new setting and records its index in _newIndex. When an edit starts on the
 * placeholder, ActivateEditor or SetDataEdit call TryAddNew, which commits the row and sets
 * _pending. If the cursor later leaves that row while it is still pending, SelectionChanged calls
 * TryRemoveNew to discard it. OnKeyDown handles Escape on a pending row and Delete of selected
 * rows, raising the view's before, after and cancel row events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
	internal class GridAddNewHandler
	{
		internal GridModel _grid;
		internal bool _allowAddNew;
		internal bool _allowDelete;
		/// <summary>
		/// True after TryAddNew commits a row from the placeholder. It stays set until SetDataEdit
		/// runs or the selection moves to a row other than _editingRow.
		/// </summary>
		internal bool _pending;
		/// <summary>
		/// Reentrancy guard held while UpdateAddRow changes the rows; TryAddNew and TryRemoveNew
		/// return false while it is set.
		/// </summary>
		internal bool _adding;
		internal bool _editing;
		internal bool _keepEditing;
		/// <summary>
		/// Index of the placeholder row, or -1 when there is none. The pending committed row is
		/// expected at _newIndex - 1.
		/// </summary>
		internal int _newIndex;
		internal int _editingRow;

		internal GridAddNewHandler(GridModel grid)
		{
			_grid = grid;
			_newIndex = -1;
			_editingRow = -1;
		}
		internal bool AllowAddNew
		{
			get { return _allowAddNew; }
			set
			{
				_allowAddNew = value;
				UpdateAddRow();
			}
		}
		internal bool AllowDelete
		{
			get { return _allowDelete; }
			set
			{
				_allowDelete = value;
			}
		}
		/// <summary>
		/// Add-new needs the local setting and, for a bound grid, a binding list whose AllowNew is
		/// true; a null list counts as not allowed.
		/// </summary>
		internal bool GetAllowAddNew()
		{
			if (!_allowAddNew) return false;
			if (_grid.IsDataBound())
			{
				IBindingList blist = _grid._dataSource._bindingList;
				if (blist == null || !blist.AllowNew) return false;
			}
			return true;
		}
		internal bool GetAllowDelete()
		{
			if (!_allowDelete) return false;
			if (_grid.IsDataBound())
			{
				IBindingList blist = _grid._dataSource._bindingList;
				if (blist == null || !blist.AllowRemove) return false;
			}
			return true;
		}
		internal bool UpdateAddRow()
		{
			// Reset first, so every early return leaves no placeholder index.
			_newIndex = -1;

			RowCollection rows = _grid._rows;
			if (rows == null) return false;

			if (_grid._creatorView.GetDesignMode() || _grid._creatorView._initializing) return false;

			bool allowAddNew = GetAllowAddNew();
			if (_adding) return false;

			_adding = true;
			bool rowPresent = false;
			if (rows.Count > 0)
			{
				Row r = rows[rows.Count - 1];
				rowPresent = r.IsNew;
			}

			// Example: with 5 rows whose last is not new and add-new allowed, a New row is
			// inserted at index 5 and _newIndex becomes 5. If the last row is new but add-new is
			// off, that row is removed and _newIndex stays -1.
			if (allowAddNew)
			{
				if (!rowPresent)
				{
					Row r = rows.InsertInternal(rows.Count, false, RowColFlags.New, 0);
					r.Style = _grid._styles[SellaRexEnum.NewRow];
				}
				_newIndex = rows.Count - 1;
			}

			if (rowPresent && !allowAddNew)
			{
				rows.RemoveInternal(rows.Count - 1, false);
				_newIndex = -1;
			}

			_adding = false;

			return allowAddNew;
		}
		internal bool OnKeyDown(BrateTraBase view, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				// Escape acts only on the pending row just above the placeholder when it is not
				// the first scrollable row: the cursor moves up one row and the key counts as
				// handled.
				if (_pending && _allowAddNew &&
					view.Row == _editingRow && _editingRow == _newIndex - 1 && view.Row > view.Rows.Fixed)
				{
					view.Row--;
					return true;
				}
				return false;
			}

			if (e.KeyCode == Keys.Delete && GetAllowDelete())
			{
				int count = view.Rows.Count;
				bool old = view.Redraw;
				view.Redraw = false;
				try
				{
					if (view.SelectionMode == SelectionModeEnum.ListBox)
					{
						RowCollection selected = view.Rows.Selected;
						foreach (Row r in selected)
						{
							RowColEventArgs args = new RowColEventArgs(r.Index, -1);
							view.OnBeforeDeleteRow(args);
							if (!args.Cancel) view.Rows.Remove(args.Row);
						}
					}
					else
					{
						CellRange cr = view.Selection;
						bool rowWise = (cr.c1 == view.Cols.Fixed && cr.c2 == view.Cols.Count - 1)
							|| view.SelectionMode == SelectionModeEnum.Row
							|| view.SelectionMode == SelectionModeEnum.RowRange;

						if (cr.r1 >= view.Rows.Fixed)
						{
							if (rowWise)
							{
								// Rows are removed from the bottom up, so each removal leaves the
								// indexes of the rows still to visit unchanged.
								for (int row = cr.r2; row >= cr.r1; row--)
								{
									RowColEventArgs args = new RowColEventArgs(row, -1);
									view.OnBeforeDeleteRow(args);
									if (!args.Cancel) view.Rows.Remove(args.Row);
								}
							}
						}

					}

				}
				finally
				{
					view.Redraw = old;
				}
				// AfterDeleteRow fires once, with -1 indexes, and only when a row was actually
				// removed.
				if (view.Rows.Count != count) view.OnAfterDeleteRow(new RowColEventArgs(-1, -1));
				return true;
			}
			return false;
		}
		internal void SetDataEdit(int row, int col)
		{
			_pending = false;
			_editingRow = row;
			if (row == _newIndex)
			{
				_keepEditing = true;
				TryAddNew();
				_keepEditing = false;
			}
			_editing = false;
		}

		internal void ActivateEditor(int row, int col)
		{
			_editingRow = row;
			// Only the first activation on the placeholder commits it; once _editing is set, later
			// activations skip this.
			if (!_editing)
			{
				if (row == _newIndex)
				{
					_keepEditing = true;
					if (TryAddNew())
					{
						_editing = true;
						_grid._creatorView.Select(row, col);
					}
					_keepEditing = false;
				}
				else
					_editing = false;
			}
		}

		internal void FinishEditing()
		{
			_editing = false;
		}

		internal void SelectionChanged(int row, int col)
		{
			// Leaving the pending row while it is still pending discards it. The target row is
			// then capped at _newIndex before it is reselected.
			if (row != _newIndex - 1 && _pending)
			{
				_keepEditing = true;
				if (TryRemoveNew())
				{
					_editing = false;
					if (row >= _newIndex) row = _newIndex;
					_grid._creatorView.Select(row, col);
				}
				_keepEditing = false;
			}
			if (row != _editingRow) _pending = false;
		}
		internal bool TryAddNew()
		{
			BrateTraBase view = _grid._creatorView;

			if (!GetAllowAddNew() || _adding) return false;
			RowCollection rows = view.Rows;
			if (rows == null) return false;

			int count = rows.Count;
			// Only the last row can be committed, and only when it is not fixed and still carries
			// the New flag.
			if (count <= 0 || _editingRow < rows.Fixed || _editingRow != count - 1) return false;

			Row r = rows[_editingRow];
			if (!r.IsNew) return false;

			RowColEventArgs ae = new RowColEventArgs(_editingRow, -1);
			view.OnBeforeAddRow(ae);
			if (ae.Cancel) return false;

			// An unbound placeholder becomes a regular row by losing its New flag and style. For a
			// bound grid, a new item is added through the row collection instead.
			if (!_grid.IsDataBound())
			{
				r.Selected = false;
				r.Style = null;
				r.SetFlags(RowColFlags.New, false);
				rows.SetDirty();
				rows.Update(rows.Count - 1);
				view.SelHandler.ReleaseRow();

				if (r != null) r.Invalidate();
			}
			else
			{
				view.SelHandler.ReleaseRow();
				_grid._rows.Add();
			}
			// Success is judged by the row count. If the count did not change, the add is treated
			// as cancelled: the selection is refreshed, CancelAddRow fires, and the method still
			// returns true.
			if (rows.Count == count)
			{
				view.Select(view.Row, view.Col, true);
				view.OnCancelAddRow(ae);
			}
			else
			{
				view.OnAfterAddRow(ae);
				_pending = true;
			}
			return true;
		}

		internal bool TryRemoveNew()
		{
			BrateTraBase view = _grid._creatorView;

			if (!GetAllowAddNew() || _adding) return false;
			RowCollection rows = view.Rows;
			if (rows == null) return false;

			int count = rows.Count;
			// Only a committed row without the New flag, right above the placeholder, can be
			// removed. CancelAddRow fires first and cannot veto the removal.
			if (count <= 0 || _editingRow < rows.Fixed || _editingRow != _newIndex - 1) return false;
			Row r = rows[_editingRow];
			if (r.IsNew) return false;

			view.OnCancelAddRow(new RowColEventArgs(_editingRow, -1));
			rows.RemoveInternal(_editingRow, true);
			rows.Update(rows.Count - 1);

			if (rows.Count == count) view.Select(view.Row, view.Col, true);
			return true;
		}
	}
}
