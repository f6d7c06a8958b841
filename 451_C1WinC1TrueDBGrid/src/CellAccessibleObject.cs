/*
 * Exposes one grid cell to accessibility clients. A cell is either a data cell or, when the column
 * index is negative, the record selector at the start of its row. Grid and view are reached
 * through the parent row object, so every property reads the view's current state. Navigation
 * first remaps directions for form and inverted layouts through GetNavigation. It then steps over
 * rows or columns with the view's visibility helpers and asks the view-level object, the parent's
 * parent, for a new cell. Selection and the default action call the view's selection and edit
 * methods directly.
 */
using System.Drawing;
using System.Windows.Forms;

using C1.Win.C1TrueDBGrid.BaseGrid;

namespace C1.Win.C1TrueDBGrid
{
	internal class CellAccessibleObject : AccessibleObject
	{
		/// <summary>
		/// Owning row, also the route to the grid, the view and, via its own parent, to sibling
		/// cells.
		/// </summary>
		internal RowAccessibleObject _parent;
		internal int _row;
		/// <summary>
		/// Display-column index into View.m_columns; a negative value means the record selector
		/// cell.
		/// </summary>
		internal int _col;
			
		internal CellAccessibleObject(RowAccessibleObject parent, int row, int col)
		{
			this._parent = parent;
			this._row = row;
			this._col = col;
		}

		internal C1TrueDBGrid Grid
		{
			get
			{
				return this._parent.Grid;
			}
		}

		internal View View
		{
			get
			{
				return this._parent.View;
			}
		}

		public override AccessibleObject Parent
		{
			get
			{
				return this._parent;
			}
		}

		public override AccessibleRole Role
		{
			get
			{
				if (_col < 0)
					return AccessibleRole.RowHeader;

				return AccessibleRole.Cell;
			}
		}

		public override AccessibleStates State
		{
			get
			{
				if (_col < 0)
					return AccessibleStates.Selectable;

				AccessibleStates state = AccessibleStates.Default;
				// A hidden column reports only Invisible and is neither focusable nor selectable.
				if (!View.m_columns[_col].Visible)
					return state | AccessibleStates.Invisible;
				
				state |= AccessibleStates.Focusable | AccessibleStates.Selectable;
				// Selected is added only when the view has focus, this view is the grid's current
				// view, and this cell is the current row and column.
				if (View.HasFocus && Grid.m_views.CurrentView == View 
					&& _row == View.m_currentRow && _col == View.m_currentColumn)
				{
					state |= AccessibleStates.Selected;
				}
				return state;
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				Rectangle bounds = Rectangle.Empty;
				if (_col < 0)
				{
					bounds = View.GetRecordSelectorRect(_row);
				}
				else
				{
					bounds = View.CellRect(_row, _col);
				}

				// The view rectangles are in grid client coordinates and are converted to screen
				// coordinates here.
				return Grid.RectangleToScreen(bounds);
			}
		}

		public override string Name
		{
			get
			{
				if (_col < 0)
				{
					return string.Format("Row{0}", this._row);
				}
				else
				{
					// For example, column "Price" at row 3 yields "Price Row3".
					return View.m_columns[_col].Name + string.Format(" Row{0}", this._row);
				}
			}
		}

		public override string Value
		{
			get
			{
				if (_col < 0)
				{
					return string.Format("Row{0}", this._row);
				}
				else
				{
					C1DisplayColumn col = View.m_columns[_col];

					return View.GetData(_row, col, -1).ToString();
				}
			}
		}

		public override string DefaultAction
		{
			get
			{
				if (_col < 0)
				{
					// Row -1 has no default action.
					if(_row == -1)
						return null;

					if (!View.m_allowRowSelect)
						return null;

					return "Press to select row";
				}
				else
				{
					return "Edit";
				}
			}
		}

		public override void DoDefaultAction()
		{
			if (_col < 0)
			{
				if (!View.m_allowRowSelect)
					return;

				// The record selector takes over the whole selection through the row object.
				this._parent.Select(AccessibleSelection.TakeSelection);
			}
			else
			{
				// The selection is cleared and this cell made current before the edit starts.
				View.DeselectAll();
                View.SetCurrentRowAndCol(_row, _col);
				View.BeginEdit('\0', false, true);
			}
		}

		/// <summary>
		/// Rotates directions for Form and Inverted layouts, where a row runs left to right:
		/// Down/Next become Right, Up/Previous become Left, Left becomes Up and Right becomes Down.
		/// In Normal layout navDir is returned unchanged.
		/// </summary>
		protected AccessibleNavigation GetNavigation(AccessibleNavigation navDir)
		{
			if (Grid.DataView == DataViewEnum.Form || Grid.DataView == DataViewEnum.Inverted)
			{
				switch (navDir)
				{
					case AccessibleNavigation.Down:
					case AccessibleNavigation.Next:
						navDir = AccessibleNavigation.Right;
						break;
					case AccessibleNavigation.Up:
					case AccessibleNavigation.Previous:
						navDir = AccessibleNavigation.Left;
						break;
					case AccessibleNavigation.Left:
						navDir = AccessibleNavigation.Up;
						break;
					case AccessibleNavigation.Right:
						navDir = AccessibleNavigation.Down;
						break;
				}
			}

			return navDir;
		}

		public override AccessibleObject Navigate(AccessibleNavigation navDir)
		{
			// This check sees the direction before the remap, so in Form layout a raw Left or
			// Right request always yields null.
			if (Grid.DataView == DataViewEnum.Form && (
				navDir == AccessibleNavigation.Left || navDir == AccessibleNavigation.Right))
			{
				return null;
			}

			navDir = GetNavigation(navDir);

			int r = _row;
			int c = _col;
			switch (navDir)
			{
				case AccessibleNavigation.Down:
					// Down steps one row and lets NextVisibleRow skip hidden rows; Up below steps
					// back one row without that check.
					r++;
                    r = View.NextVisibleRow(r);

					return _parent._parent.GetCell(r, c);
				case AccessibleNavigation.Up:
					r--;
					return _parent._parent.GetCell(r, c);
				case AccessibleNavigation.Left:
				case AccessibleNavigation.Previous:
					// Nothing lies left of the record selector.
					if (c == -1)
						return null;
					c = View.PrevColumn(c);
					c--;

					return _parent._parent.GetCell(r, c);
				case AccessibleNavigation.Right:
				case AccessibleNavigation.Next:
					c++;
					c = View.nextColumn(c);
					// When nextColumn returns -1, the result is the record-selector cell of the
					// same row.
					if (c == -1)
						return _parent._parent.GetCell(r, -1);
					return _parent._parent.GetCell(r, c);
			}

			return null;
		}

		/// <summary>
		/// A record-selector cell hands all flags to its row. Flags are applied in this order:
		/// remove, add/extend, take, focus. TakeSelection or TakeFocus therefore clears any range
		/// just extended and only moves the current cell.
		/// </summary>
		public override void Select(AccessibleSelection flags)
		{
			if (_col < 0)
			{
				_parent.Select(flags);
				return;
			}

			if ((flags & AccessibleSelection.RemoveSelection) != 0)
				View.DeselectAll();

			if ((flags & AccessibleSelection.AddSelection) != 0 || (flags & AccessibleSelection.ExtendSelection) != 0)
			{
				// The selection state is saved before the range is extended, and the handler's
				// result is passed to MaybeRestoreSelectionState.
				View.SaveSelectionState(false);
				bool ret = Grid.m_rangeSelectionHandler.extendSelection(View, _row, _col);
				View.MaybeRestoreSelectionState(ret, false, true);
			}

			if ((flags & AccessibleSelection.TakeSelection) != 0 || (flags & AccessibleSelection.TakeFocus) != 0)
			{
				View.DeselectAll();
				View.SetCurrentRowAndCol(_row, _col);
			}

			if ((flags & AccessibleSelection.TakeFocus) != 0)
			{
				// TakeFocus also makes this cell's view the grid's current view.
				Grid.m_views.SetCurrentView(View);
			}
		}
	}
}
