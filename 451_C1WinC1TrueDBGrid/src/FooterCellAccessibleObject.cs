/*
 * Accessible cell in the column footer row. It is read-only: Select, DoDefaultAction and
 * DefaultAction do nothing, and Value equals Name. Up leaves the footer for the last visible data
 * row, and Down has nowhere to go.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid
{
	internal class FooterCellAccessibleObject : CellAccessibleObject
	{
		internal FooterCellAccessibleObject(RowAccessibleObject parent, int row, int col) : base(parent, row, col)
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
                // Footer cells always report Default, even for hidden columns.
                return AccessibleStates.Default;
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				Rectangle bounds;
				if (_col < 0)
				{
					bounds = View.GetRecordSelectorRect(_row);
				}
				else
				{
					bounds = View.GetColumnFooterRect(_col);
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
					return "Footer Row";
				}
				else
				{
					return View.m_columns[_col].Name + "[Column Footer]";
				}
			}
		}

		public override string Value
		{
			get
			{
				return Name;
			}
		}

		public override string DefaultAction
		{
			get
			{
				return null;
			}
		}

		public override void DoDefaultAction()
		{
			return;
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
                    // The footer is the bottom of the grid, so Down yields nothing.
                    return null;
				case AccessibleNavigation.Up:
					// Up lands on the last visible data row, found by searching back from MaxRows
					// - 1.
					r = View.PrevVisibleRow(View.MaxRows - 1);

					return _parent._parent.GetCell(r, c);
				case AccessibleNavigation.Left:
				case AccessibleNavigation.Previous:
					if (c == -1)
						return null;
					c--;
                    c = View.PrevColumn(c);
					return _parent._parent.GetCell(r, c);
				case AccessibleNavigation.Right:
				case AccessibleNavigation.Next:
					c++;
					c = View.nextColumn(c);
					// Right past the last column wraps to the footer's record-selector cell.
					if (c == -1)
						return _parent._parent.GetCell(r, -1);
					return _parent._parent.GetCell(r, c);
			}

			return null;
		}

		public override void Select(AccessibleSelection flags)
		{
			return;
		}
	}
}
