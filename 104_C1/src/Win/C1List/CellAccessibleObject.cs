/*
 * Exposes one cell of the list to accessibility clients, using the row and column indexes as
 * codes: row -1 is the column header row, row -2 is the footer row, and a negative column is the
 * record selector. Role, Name, Value and Bounds each branch on these codes. Bounds asks the owning
 * view for the cell's client rectangle and converts it to screen coordinates. Navigate moves
 * between cells by computing a new (row, column) pair and asking the grandparent object for that
 * cell through GetCell.
 */
using System.Windows.Forms;
using System.Drawing;
using System;
namespace C1.Win.C1List
{
	/// <summary>
	/// Accessible object for a single cell of the list.
	/// </summary>
	internal class CellAccessibleObject : AccessibleObject
	{

		#region ** fields

		/// <summary>
		/// Row object this cell belongs to; C1List and View are read through it, and its own
		/// _parent supplies GetCell during navigation.
		/// </summary>
		internal RowAccessibleObject	_parent;
		internal int					_row;
		internal int					_col;

		#endregion

		#region ** constructor

		internal CellAccessibleObject(RowAccessibleObject parent, int	row, int col) : base()
		{
			_parent	= parent;
			_row	= row;
			_col	= col;
		}

		#endregion

		#region ** object model

		internal C1List C1List
		{
			get { return _parent.C1List; }
		}

		internal C1.Win.C1List.ListBase.View View
		{
			get { return _parent.View;	}
		}

		#endregion

		#region ** overrides

		public override 
			AccessibleObject Parent
		{
			get { return _parent; }
		}

		public override 
			AccessibleRole Role
		{
			get 
			{ 
				// Any negative row, the footer row -2 included, reports as a column header; only a
				// data row with a negative column is a row header.
				if (_row < 0)
					return AccessibleRole.ColumnHeader;

				if (_col < 0)
					return	AccessibleRole.RowHeader;

				return AccessibleRole.Cell; 
			}
		}

		public override 
			AccessibleStates	State
		{
			get 
			{
				AccessibleStates	state = AccessibleStates.ReadOnly;

				if (CanSelect)
				{
					state |= AccessibleStates.Selectable;
				}
				
				// The range check keeps the record selector column (-1) from indexing m_columns;
				// such cells stay ReadOnly, plus Selectable when CanSelect holds.
				if (_col >=0 && _col < View.m_columns.Count)
				{
					if (!View.m_columns[_col].Visible)
					{
						state = state | AccessibleStates.Invisible;
						return state;
					}
				}

				return state; 
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				Rectangle rect = Rectangle.Empty;
				// The column test comes first, so a (-1, -1) corner cell takes its bounds from
				// getRecordSelectorRect(-1), not the header branch.
				if (_col < 0)
				{
					rect = View.getRecordSelectorRect(_row);
				}
				else if (_row == -1)
				{
					rect = View.getColumnHeadingRect(_col);
				}
				else if (_row == -2)
				{
					rect = View.getColumnFooterRect(_col);
				}
				else
				{
					rect = View.cellRect(_row, _col);
				}
				return C1List.RectangleToScreen(rect);
			}
		}

		public override string Name
		{
			get
			{
				if (_col < 0)
				{
					if (_row == -1)
						return	"Top Left Corner";
					if (_row == -2)
						return	"Footer Row";	   
					// For example, row 3 of the record selector column is named "Item3".
					return	string.Format("Item{0}", _row);
				}
				C1DisplayColumn	col = View.m_columns[_col];
				if (_row == -1)
					return	col.Name + "[Column Header]";

				if (_row == -2)
					return	col.Name + "[Column Footer]";

				
				// For example, row 3 of a column named "Price" gives "Price Item3".
				return	col.Name + string.Format(" Item{0}", _row);
			}
		}

		public override	string Value
		{
			get
			{
				if (_col < 0)
				{
					if (_row == -1)
						return	"Top Left Corner";
					if (_row == -2)
						return	"Footer Row";	   
					return	string.Format("Item{0}", _row);
				}
				C1DisplayColumn	col = View.m_columns[_col];
				if (_row == -1)
					return	col.Name + "[Column Header]";

				if (_row == -2)
					return	col.Name + "[Column Footer]";

				// Only data cells differ from Name: they report the cell's data as text instead of
				// the "ItemN" label.
				return	View.getData(_row, col).ToString();
			}
		}

		public override int GetChildCount()
		{
			return 0;
		}

		private bool	CanSelect
		{
			get
			{
				// Holds only for header cells of an in-range column, and only when
				// View.m_allowColSelect is false.
				return	(_row == -1) && (_col >= 0) && (_col < View.m_columns.Count) && !View.m_allowColSelect;
			}
		}

		// Action item

		public override string DefaultAction
		{
			get
			{
				if (_col < 0)
					// not applicable to row headers
					return null;

				if (_row == -1)
				{
					if (!C1List.canSort())
						return	null;
					return	"Press to sort column";
				}

				return	null;
			}
		}

		public override void DoDefaultAction()
		{
			// headers only
			if (_col < 0)
				// not applicable to row headers
				return;

			
			if (_row == -1)
			{
				// sorting in column heading
				if (!C1List.canSort())
					return;

				// Sorting runs only for a column bound to a non-empty DataField; unbound columns
				// ignore the action.
				if (View.m_columns[_col].DataColumn.DataField.Length > 0)
				{
					View.sortOn(_col);
				}
			}
		}

		// Navigation

		public override AccessibleObject Navigate(AccessibleNavigation navDir)
		{
			int	r = _row;
			int	c = _col;
			
			switch (navDir)
			{
				case	AccessibleNavigation.Down:
					if (r == -2)
					{
						return	null;
					}
					r++;
					// nextRow picks the row to land on from r + 1; a result of -1 means there is
					// no further row, so focus falls to the footer (-2).
					r = View.nextRow(r);
					if (r == -1)
					{
						return	_parent._parent.GetCell(-2, c);
					}
					else
					{
						return	_parent._parent.GetCell(r, c);
					}

				case	AccessibleNavigation.Up:
					if (r == -1)
					{
						return	null;
					}
					if (r == -2)
					{
						// Moving up from the footer lands on the row prevRow returns for the last
						// row index, MaxRows - 1.
						r = View.prevRow(View.MaxRows-1);
					}
					else
					{
						// From row 0 this gives -1, the column header row; from the header itself
						// the case above returns null.
						r--;
					}
					return	_parent._parent.GetCell(r, c);

				case	AccessibleNavigation.Left:
				case	AccessibleNavigation.Previous:
					if (c == -1)
					{
						return	null;
					}
					// PrevColumn's result is decremented once more before the cell is looked up.
					c = View.PrevColumn(c);
					c--;
					return	_parent._parent.GetCell(r, c);
 
				case	AccessibleNavigation.Right:
				case	AccessibleNavigation.Next:
					c++;
					c = View.nextColumn(c);
					// When nextColumn reports no further column (-1), focus moves to the record
					// selector column of the same row.
					if (c == -1)
					{
						return	_parent._parent.GetCell(r, -1);
					}
					else
					{
						return	_parent._parent.GetCell(r, c);
					}
				 
				case	AccessibleNavigation.LastChild:
				default:
					break;
			}
			return	null;
		}

		#endregion

	}
}
