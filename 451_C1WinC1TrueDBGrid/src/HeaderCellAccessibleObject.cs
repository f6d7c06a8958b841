/*
 * Accessible cell in the column header row. The top-left cell sits over the record selector, and
 * the others are column captions whose default action sorts the view when sorting is allowed.
 * Value equals Name. Navigation reuses GetNavigation, goes down to row -2 and never goes up.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid
{
	internal class HeaderCellAccessibleObject : CellAccessibleObject
	{
		internal HeaderCellAccessibleObject(RowAccessibleObject parent, int row, int col) : base(parent, row, col)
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

				// Header cells are always Selectable, but Select only forwards the top-left cell.
				return AccessibleStates.Selectable;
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
					bounds = View.GetColumnHeadingRect(_col);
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
					return "Top Left Header Cell";
				}
				else
				{
					return View.m_columns[_col].Name + "[Column Header]";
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
				if (_col < 0)
					return null;

				if (!Grid.canSort())
					return null;

				return "Press to sort column";
			}
		}

		public override void DoDefaultAction()
		{
			if (_col < 0)
				return;

			if (!Grid.canSort())
				return;

			// Only columns bound to a non-empty DataField are sorted; unbound columns ignore the
			// action.
			if (View.m_columns[_col].DataColumn.DataField.Length > 0)
				View.SortOn(_col);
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
					// Down always goes to row -2 in the same column, whatever the header's own
					// row.
					return _parent._parent.GetCell(-2, c);

				case AccessibleNavigation.Up:
					// Nothing lies above the header.
					return null;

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
					// Right past the last column wraps to the header's top-left cell.
					if (c == -1)
						return _parent._parent.GetCell(r, -1);
					return _parent._parent.GetCell(r, c);
			}

			return null;
		}


		public override void Select(AccessibleSelection flags)
		{
			// Only the top-left cell forwards to its row; column header cells ignore selection.
			if (_col < 0)
			{
				_parent.Select(flags);
				return;
			}
		}
	}
}
