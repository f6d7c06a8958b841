/*
 * Accessible cell in the filter bar. The top-left cell sits over the record selector, and the
 * other cells are per-column filter editors. Bounds come from the Split view's filter rectangles,
 * and Value is the column's filter expression. The default action makes the column current, turns
 * the filter row active and starts an edit in it. Navigation reuses the base GetNavigation
 * remapping but moves column by column without wrapping to the record selector.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid
{
	internal class FilterCellAccessibleObject : CellAccessibleObject
	{
		internal FilterCellAccessibleObject(RowAccessibleObject parent, int row, int col) : base(parent, row, col)
		{

		}

		public override AccessibleRole Role
		{
			get
			{
				return AccessibleRole.ColumnHeader;
			}
		}

		public override AccessibleStates State
		{
			get
			{
				if (_col < 0)
					return AccessibleStates.Default;

				AccessibleStates state = AccessibleStates.Default;
				// Hidden columns report only Invisible; visible filter cells are focusable but
				// never selectable.
				if (!View.m_columns[_col].Visible)
					return state | AccessibleStates.Invisible;
				
				state |= AccessibleStates.Focusable;
				
				return state;
			}
		}

		internal Rectangle GetFilterRect(int column)
		{
			// Filter rectangles exist only on Split views; any other view gives Rectangle.Empty.
			Split s = View as Split;

			if (s != null)
				return s.getFilterRect(column);
			else
				return Rectangle.Empty;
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
					bounds = GetFilterRect(_col);
				}

				return Grid.RectangleToScreen(bounds);
			}
		}

		public override string Name
		{
			get
			{
				if (_col < 0)
				{
					return "Top Left Filter Cell";
				}
				else
				{
					return View.m_columns[_col].Name + "[Filter Cell]";
				}
			}
		}

		public override string Value
		{
			get
			{
				if (_col < 0)
				{
					return "Top Left Filter Cell";
				}
				else
				{
					return View.m_columns[_col].GetFilterExpression();
				}
			}
		}

		public override string DefaultAction
		{
			get
			{
				if (_col < 0)
					return null;

				if (!Grid.AllowFilter)
					return null;

				return "Press to edit column filter";
			}
		}

		public override void DoDefaultAction()
		{
			if (_col < 0)
				return;

			Split s = View as Split;

			if (s != null)
			{
				View.DeselectAll();
				// Both cell and column selections are cleared before any edit.
				View.m_colSelectionHandler._deSelectCols();

				// Columns that show a filter button get no edit here; only the selection is
				// cleared.
				if (!View.m_columns[_col].FilterButton)
				{
					View.SetCurrentColumn(_col, true);
					// FilterActive is set before BeginEdit is called.
					s.FilterActive = true;
					View.BeginEdit('\0', false, true);
				}
			}
		}

		public override AccessibleObject Navigate(AccessibleNavigation navDir)
		{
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
					r++;
                    r = View.NextVisibleRow(r);

					return _parent._parent.GetCell(r, c);
				case AccessibleNavigation.Up:
					r--;

					return _parent._parent.GetCell(r, c);
				case AccessibleNavigation.Left:
				case AccessibleNavigation.Previous:
					// Left/Previous decrements first and then asks PrevColumn; there is no
					// explicit stop at the record selector as in the base class.
					c--;
					c = View.PrevColumn(c);
					return _parent._parent.GetCell(r, c);
				case AccessibleNavigation.Right:
				case AccessibleNavigation.Next:
					c++;
					c = View.nextColumn(c);
					return _parent._parent.GetCell(r, c);
			}

			return null;
		}

		public override void Select(AccessibleSelection flags)
		{
			// Only the top-left cell forwards to its row; under a filter-bar row that call does
			// nothing.
			if (_col < 0)
			{
				_parent.Select(flags);
				return;
			}
		}	
	}
}
