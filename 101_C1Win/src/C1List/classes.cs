/*
 * Builds the accessibility tree for C1List in three levels. The list exposes one pane per split
 * view in da. Each pane exposes optional header and footer rows plus one row per entry in its kv.
 * Each row exposes an optional leading cell at column -1 plus one cell per column in kt. Row -1
 * stands for the header row and row -2 for the footer row throughout. Child nodes are built anew
 * on each request and hold only their parent, view and indexes. Selection and default actions are
 * forwarded to the owning list.
 */
namespace C1.Win.C1List
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using C1.Win.C1List.ListBase;
	using View = C1.Win.C1List.ListBase.View;


	/// <summary>
	/// Accessibility information for the list control.
	/// </summary>
	internal class ListAccessibleObject : System.Windows.Forms.Control.ControlAccessibleObject
	{
		public ListAccessibleObject(C1List c1list) : base(c1list)
		{
		}

		internal C1List OwnerList
		{
			get
			{
				return Owner as C1List;
			}
		}

		public override int GetChildCount()
		{
			// There is one child per split view held in da.
			return OwnerList.da.Count;
		}

		public override AccessibleObject GetChild(int index)
		{			
			// A negative index yields no child.
			if(index < 0)
			{
				return null;
			}
			View view = OwnerList.da[index];
			return new ViewAccessibleObject(this, view);
		}

		public override AccessibleObject HitTest(int x, int y)
		{
			Point p = new Point(x, y);
			// Hit tests arrive in screen coordinates, so the point is converted before ZX.FG finds
			// the split under it. The pane still gets the original screen coordinates because its
			// own HitTest converts them itself.
			p = OwnerList.PointToClient(p);

            View view = OwnerList.ZX.FG(p);
			if(view != null)
			{
				ViewAccessibleObject split = new ViewAccessibleObject(this, view);
				return split.HitTest(x, y);
			}

			// When no view lies under the point, the control's default hit test is used.
			return base.HitTest (x, y);
		}

		public override AccessibleObject GetFocused()
		{
			// A focused pane is reported only while the control itself has focus and ZX.bdo is
			// set.
			if(OwnerList.Focused)
			{
                View view = OwnerList.ZX.bdo;
				if(view != null)
				{
					return new ViewAccessibleObject(this, view);
				}
			}
			return null;
		}

		public override AccessibleObject GetSelected()
		{
			// Selection is reported as the same pane as focus.
			return GetFocused();
		}

		public override AccessibleObject Navigate(AccessibleNavigation navDir)
		{
			// The if guards the whole switch, so an empty da, or any other direction, returns
			// null.
			if(OwnerList.da.Count > 0)
			switch(navDir)
			{
				case AccessibleNavigation.FirstChild:
					return new ViewAccessibleObject(this, OwnerList.da[0]);
				case AccessibleNavigation.LastChild:
					return new ViewAccessibleObject(this, OwnerList.da[OwnerList.da.Count-1]);
			}

			return null;
		}
	}

	/// <summary>
	/// Accessibility information for a split view.
	/// </summary>
	/// <include file='documentation.xml' path='/1K7/SplitAccObj/Overload1/*'/>
	internal class ViewAccessibleObject : AccessibleObject
	{
		internal ListAccessibleObject parent;
		internal View view;

		internal ViewAccessibleObject(ListAccessibleObject parent, View split)
		{
			this.parent = parent;
			view = split;
		}

		internal C1List OwnerList
		{
			get
			{
				return view.kq as C1List;
			}
		}

		internal View CurrentView
		{
			get
			{
				return view;
			}
		}

		public override AccessibleObject Parent
		{
			get
			{
				return parent;
			}
		}

		public override AccessibleRole Role
		{
			get
			{
				return AccessibleRole.Pane;
			}
		}

		public override AccessibleStates State
		{
			get 
			{
				AccessibleStates state = AccessibleStates.Default;

				// oe decides whether the pane is selectable and focusable. The pane equal to
				// ZX.bdo is reported as selected.
				if(view.oe)
				{
					state |= AccessibleStates.Selectable | AccessibleStates.Focusable;
				}
                
				if(view == OwnerList.ZX.bdo)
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
				// ClientRect is in control coordinates, and accessibility expects screen
				// coordinates.
				Rectangle r = view.ClientRect;
				return OwnerList.RectangleToScreen(r);
			}
		}

		public override string Name
		{
			get
			{
				return view.lb;
			}
		}

		public override string Value
		{
			get
			{
				return Name;
			}
		}

		private View GetNextView()
		{
			// fg is forced true around the ZX.GV lookup and then restored, so the list's own
			// setting is left unchanged. A null result, or the same view, means there is no other
			// view.
			bool tmp = OwnerList.fg;
			OwnerList.fg = true;
            View nextview = OwnerList.ZX.GV(view);
			OwnerList.fg = tmp;

			if(nextview == null || nextview == view)
			{
				return null;
			}
			return nextview;
		}

		private View GetPreviousView()
		{
			// This uses the same fg save and restore pattern as GetNextView, but with ZX.GW.
			bool tmp = OwnerList.fg;
			OwnerList.fg = true;
            View prevview = OwnerList.ZX.GW(view);
			OwnerList.fg = tmp;

			if(prevview == null || prevview == view)
			{
				return null;
			}
			return prevview;
		}

		private View GetViewAbove()
		{
			// Scans the aap by aaq grid of da for this view. The view one grid row up in the same
			// column is returned only if its oe is set. A view in the first grid row, or one not
			// found in the grid, yields null.
			for(int i=0; i<OwnerList.da.aap; i++)
			{
				for(int j=0; j<OwnerList.da.aaq; j++)
				{
					if(view == OwnerList.da[i, j])
					{
						if(i == 0)
						{
							return null;
						}
						else if(OwnerList.da[i-1, j].oe)
						{
							return OwnerList.da[i-1, j];
						}
						
						return null;
					}
				}
			}

			return null;
		}

		private View GetViewBelow()
		{
			// Mirror of GetViewAbove that looks one grid row down. A view in the last grid row
			// (aap-1) yields null.
			for(int i=0; i<OwnerList.da.aap; i++)
			{
				for(int j=0; j<OwnerList.da.aaq; j++)
				{
					if(view == OwnerList.da[i, j])
					{
						if(i == OwnerList.da.aap-1)
						{
							return null;
						}
						else if(OwnerList.da[i+1, j].oe)
						{
							return OwnerList.da[i+1, j];
						}

						return null;
					}
				}
			}
			
			return null;
		}

		internal RowAccessibleObject GetRow(int a)
		{
			// Row -1 exists only when lc is set, row -2 only when lg is set, and data rows must
			// index into kv. Unlike HasHeaderRow and HasFooterRow, this check does not require bbn
			// > 0.
			if(a == -1 && CurrentView.lc)
			{
				return new RowAccessibleObject(this, -1);
			}
			if(a == -2 && CurrentView.lg)
			{
				return new RowAccessibleObject(this, -2);
			}
			if(a >= 0 && a < CurrentView.kv.Count)
			{
				return new RowAccessibleObject(this, a);
			}
			return null;
		}

		internal CellAccessibleObject GetCell(int a, int b)
		{
			RowAccessibleObject row = GetRow(a);
			if(row != null)
			{
				return row.GetCell(b);
			}
			return null;
		}

		private bool HasHeaderRow
		{
			get
			{
				// The header counts as a child only when lc is set and bbn is positive.
				return CurrentView.lc && CurrentView.bbn > 0;
			}
		}

		private bool HasFooterRow
		{
			get
			{
				return CurrentView.lg && CurrentView.bbn > 0;
			}
		}

		public override int GetChildCount()
		{
			// With a header, a footer and 10 entries in kv, the count is 1 + 1 + 10 = 12.
			int i = HasHeaderRow ? 1 : 0;
			i += HasFooterRow ? 1 : 0;
			i += CurrentView.kv.Count;
			return i;
		}

		public override AccessibleObject GetChild(int index)
		{
			// Children are ordered header, footer, then data rows. With both present, index 0 is
			// row -1, index 1 is row -2, and index 2 drops by 2 to data row 0. With only a footer,
			// index 0 is the footer and index 1 becomes data row 0.
			if(index == 0)
			{
				if(HasHeaderRow)
				{
					return new RowAccessibleObject(this, -1);
				}
				if(HasFooterRow)
				{
					return new RowAccessibleObject(this, -2);
				}
			}
			else if(index == 1 && HasHeaderRow && HasFooterRow)
			{
				return new RowAccessibleObject(this, -2);
			}

			if(HasHeaderRow)
			{
				index--;
			}
			if(HasFooterRow)
			{
				index--;
			}

			if(index >= 0 && index < CurrentView.kv.Count)
			{
				return new RowAccessibleObject(this, index);
			}

			return null;
		}

		public override AccessibleObject HitTest(int x, int y)
		{
			Point p = new Point(x, y);
			p = OwnerList.PointToClient(p);

			AccessibleObject hittest = null;
			int indx = 0;

			// A point inside kx picks the header child and a point inside kz picks the footer
			// child. indx counts these children so that a data row index is shifted past them,
			// matching GetChild's order.
			if(HasHeaderRow)
			{
				if(view.kx.Contains(p))
				{
					hittest = GetChild(indx);
				}
				indx++;
			}
			if(HasFooterRow)
			{
				if(hittest == null && view.kz.Contains(p))
				{
					hittest = GetChild(indx);
				}
				indx++;
			}

			if(hittest == null)
			{
				int accindex = -1;
                // Only a true result from se with a non-negative index selects a data row.
                if (view.se(p, out accindex))
                {
                    if (accindex >= 0)
                    {
                        hittest = GetChild(accindex + indx);
                    }
                }
			}
			
			if(hittest != null)
			{
				return hittest;
			}
			// A point on no row resolves to the pane itself.
			return this;
		}

		public override AccessibleObject Navigate(AccessibleNavigation navDir)
		{
			switch(navDir)
			{
				// Up and Down move through the da grid, while Left/Right and Previous/Next follow
				// ZX's view order. Each move builds a new pane under the same list parent.
				case AccessibleNavigation.Down:
					View next = GetViewBelow();
					if(next != null)
					{
						return new ViewAccessibleObject(parent, next);
					}
					break;

				case AccessibleNavigation.Up:
					View prev = GetViewAbove();
					if(prev != null)
					{
						return new ViewAccessibleObject(parent, prev);
					}
					break;

				case AccessibleNavigation.Right:
				case AccessibleNavigation.Next:
					View next1 = GetNextView();
					if(next1 != null)
					{
						return new ViewAccessibleObject(parent, next1);
					}
					break;

				case AccessibleNavigation.Left:
				case AccessibleNavigation.Previous:
					View prev1 = GetPreviousView();
					if(prev1 != null)
					{
						return new ViewAccessibleObject(parent, prev1);
					}
					break;

				// GetChild(0) returns null when the pane has no header, no footer and no rows.
				case AccessibleNavigation.FirstChild:
					return GetChild(0);

				case AccessibleNavigation.LastChild:
					if(GetChildCount() > 0)
						return GetChild(GetChildCount() - 1);
					break;
			}
			return null;
		}

		public override void Select(AccessibleSelection flags)
		{
			// The checks run in order. A take flag combined with RemoveSelection therefore still
			// ends with this view set through ZX.H1.
			if((flags & AccessibleSelection.AddSelection) != 0 
				|| (flags & AccessibleSelection.ExtendSelection) != 0)
			{
				OwnerList.ZX.H1(view);
			}

			if((flags & AccessibleSelection.RemoveSelection) != 0)
			{
                OwnerList.ZX.H1(null);
			}

			if((flags & AccessibleSelection.TakeSelection) != 0 
				|| (flags & AccessibleSelection.TakeFocus) != 0)
			{
				OwnerList.ZX.H1(view);
			}
		}
	}

	/// <summary>
	/// Accessibility information for column header and items.
	/// </summary>
	/// <include file='documentation.xml' path='/1K7/RowAccObj/Overload1/*'/>
	internal class RowAccessibleObject : AccessibleObject
	{
		internal ViewAccessibleObject parent;
		internal int row;

		internal RowAccessibleObject(ViewAccessibleObject parent, int row)
		{
			this.parent = parent;
			this.row = row;
		}

		internal C1List OwnerList
		{
			get
			{
				return parent.OwnerList;
			}
		}
		
		internal View CurrentView
		{
			get
			{
				return parent.view;
			}
		}

		public override AccessibleObject Parent
		{
			get
			{
				return parent;
			}
		}

		public override AccessibleRole Role
		{
			get
			{
				return AccessibleRole.ListItem;
			}
		}

		public override AccessibleStates State
		{
			get
			{
				AccessibleStates state = AccessibleStates.Default;
				// Header and footer rows report only Default. A data row is Selected when its kv
				// entry IsPinned, and Invisible when that entry is not IsFlagged.
				if(row >= 0)
				{
					state |= AccessibleStates.Selectable;
					CellState cellState = CurrentView.kv[row];
					if(cellState.IsPinned)
					{
						state |= AccessibleStates.Selected;
					}
					if(!cellState.IsFlagged)
					{
						state |= AccessibleStates.Invisible;
					}
				}

				return state;
			}
		}

		internal CellAccessibleObject GetCell(int a)
		{
			// Any negative column maps to the leading column -1, which exists only when mb is set.
			if(a < 0 && CurrentView.mb)
			{
				return new CellAccessibleObject(this, row, -1);
			}
			if(a >= 0 && a < CurrentView.kt.Count)
			{
				return new CellAccessibleObject(this, row, a);
			}
			return null;
		}

		public override int GetChildCount()
		{
			// For example, with mb set and 3 columns in kt there are 4 children: index 0 is column
			// -1 and index 3 is column 2.
			int i = CurrentView.mb ? 1 : 0;
			i += CurrentView.kt.Count;
			return i;
		}

		public override AccessibleObject GetChild(int index)
		{

			if(index == 0 && CurrentView.mb)
			{
				return new CellAccessibleObject(this, row, -1);
			}

			if(CurrentView.mb)
			{
				index--;
			}

			if(index >= 0 && index < CurrentView.kt.Count)
			{
				return new CellAccessibleObject(this,  row, index);
			}

			return null;
		}

		public override Rectangle Bounds
		{
			get
			{
				Rectangle r = Rectangle.Empty;
				// Header and footer bounds are widened by ma and moved left by ma when mb is set.
				// For example, kx at X=20 with width 100 and ma 20 becomes X=0 with width 120.
				if(row == -1)
				{
					r = CurrentView.kx;
					if(CurrentView.mb)
					{
						r.Width += CurrentView.ma;
						r.Offset(-CurrentView.ma, 0);
					}
				}
				else if(row == -2)
				{
					r = CurrentView.kz;
					if(CurrentView.mb)
					{
						r.Width += CurrentView.ma;
						r.Offset(-CurrentView.ma, 0);
					}
				}
				else if(row >= 0 && row < CurrentView.kv.Count && CurrentView.kv[row].IsFlagged)
				{
					// A data row takes its top and height from qi and qj and spans from kw's left
					// edge to ky's right edge. For an out-of-range or unflagged row, r stays
					// Rectangle.Empty before conversion.
					r = CurrentView.ky;
					r.Y = CurrentView.qi(row);
					r.Height = CurrentView.qj(row);
					r.X = CurrentView.kw.Left;
					r.Width = CurrentView.ky.Right - r.X;
				}
				return OwnerList.RectangleToScreen(r);
			}
		}

		public override string Name
		{
			get
			{
				if(row == -1)
				{
					return "Column Header Row";
				}
				if(row == -2)
				{
					return "Column Footer Row";
				}
				return string.Format("Item{0}", row);
			}
		}

		public override string Value
		{
			get
			{
				if(row == -1)
				{
					return "Column Header Row";
				}
				if(row == -2)
				{
					return "Column Footer Row";
				}
				// Data rows report the text that OwnerList.LV returns for the row index.
				return OwnerList.LV(row);
			}
		}

		public override AccessibleObject HitTest(int x, int y)
		{
			Point p = new Point(x, y);
			p = OwnerList.PointToClient(p);

			if(row == -1)
			{
				// Only header and footer rows resolve cells. tn or to gives the column under the
				// point, shifted by one when mb adds the leading cell. Otherwise an x below ma
				// picks the leading cell. Data rows return the row itself.
				int indx = CurrentView.tn(p);
				if(indx >= 0)
				{
					return GetChild(indx + (CurrentView.mb ? 1 : 0));
				}
				if (CurrentView.mb && x >= 0 && x < CurrentView.ma)
                {
					return GetChild(0);
                }
			}
			else if(row == -2)
			{
				int indx = CurrentView.to(p);
				if(indx >= 0)
				{
					return GetChild(indx + (CurrentView.mb ? 1 : 0));
				}
				if (CurrentView.mb && x >= 0 && x < CurrentView.ma)
                {
					return GetChild(0);
                }
			}

			return this;
		}

		public override AccessibleObject Navigate(AccessibleNavigation navDir)
		{
			int nch = GetChildCount();
			if(nch <= 0)
				return null;

			// Down/Next steps to row+1 normalized by qx, so from the header the step starts at 0.
			// A -1 from qx is turned into the footer, and GetRow gives null when lg is unset.
			int ucol = row;
			switch(navDir)
			{
				case AccessibleNavigation.FirstChild:
					return GetChild(0);
				case AccessibleNavigation.LastChild:
					return GetChild(nch-1);
				case AccessibleNavigation.Left:
				case AccessibleNavigation.Right:
					return null;
				case AccessibleNavigation.Down:
				case AccessibleNavigation.Next:
					if(ucol == -2)
					{
						return null;
					}
					ucol++;
					ucol = CurrentView.qx(ucol);
					if(ucol == -1)
					{
						return parent.GetRow(-2);
					}
					else
					{
						return parent.GetRow(ucol);
					}
				case AccessibleNavigation.Up:
				case AccessibleNavigation.Previous:
					// From the footer, Up jumps to qy(MaxRows-1). From a data row it goes to row-1
					// with no qy adjustment, so row 0 leads to the header.
					if(ucol == -1)
					{
						return null;
					}
					if(ucol == -2)
					{
						ucol = CurrentView.qy(CurrentView.MaxRows-1);
					}
					else
					{
						ucol--;
					}
					return parent.GetRow(ucol);
				default:
					return this;
			}
		}

		public override void Select(AccessibleSelection flags)
		{
			if(row == -1 || row == -2)
			{
				return;
			}

			// Header and footer rows ignore selection. RemoveSelection runs ed.IE(true) first, so
			// combined with a take, add or extend flag the row is then set as SelectedIndex.
			if((flags & AccessibleSelection.RemoveSelection) != 0)
			{
				OwnerList.ed.IE(true);
			}
			if((flags & AccessibleSelection.TakeSelection) != 0 
				|| (flags & AccessibleSelection.AddSelection) != 0 
				|| (flags & AccessibleSelection.ExtendSelection) != 0)
			{
				OwnerList.SelectedIndex = row;
			}
		}

		public override string DefaultAction
		{
			get
			{
				if(row == -1 || row == -2)
				{
					return null;
				}
				return "Press to select the item";
			}
		}

		public override void DoDefaultAction()
		{
			if(row == -1 || row == -2)
			{
				return;
			}
			// For data rows, the default action selects the row, matching the DefaultAction text.
			OwnerList.SelectedIndex = row;
		}
	}

	/// <summary>
	/// Accessibility information for individual cells.
	/// </summary>
    /// <include file='documentation.xml' path='/1K7/CellAccObj/Overload1/*'/>
	internal class CellAccessibleObject : AccessibleObject
	{
		internal RowAccessibleObject parent;
		internal int row;
		internal int col;

		internal CellAccessibleObject(RowAccessibleObject parent, int row, int col)
		{
			this.parent = parent;
			this.row = row;
			this.col = col;
		}

		internal C1List OwnerList
		{
			get
			{
				return parent.OwnerList;
			}
		}

		internal View CurrentView
		{
			get
			{
				return parent.CurrentView;
			}
		}

		public override AccessibleObject Parent
		{
			get
			{
				return parent;
			}
		}

		public override AccessibleRole Role
		{
			get 
			{
				// The row check comes first, so the top-left corner and the footer's leading cell
				// are column headers. The leading cell of a data row is a row header.
				if(row < 0)
				{
					return AccessibleRole.ColumnHeader;
				}
				if(col < 0)
				{
					return AccessibleRole.RowHeader;
				}
					
				return AccessibleRole.Cell;
			}
		}

		public override AccessibleStates State
		{
			get 
			{
				// Every cell is ReadOnly. Header cells add Selectable only under
				// IsHeaderSelectable, and cells whose column is not Visible add Invisible.
				AccessibleStates state = AccessibleStates.ReadOnly;
				if(IsHeaderSelectable)
				{
					state |= AccessibleStates.Selectable;
				}
				if(col >= 0 && col < CurrentView.kt.Count)
				{
					C1DisplayColumn column = CurrentView.kt[col];
					if(!column.Visible)
						return state | AccessibleStates.Invisible;
				}
				return state;
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				Rectangle r = Rectangle.Empty;
				// col < 0 is checked before the row cases, so leading cells in the header and
				// footer rows also use getRecordSelectorRect, with row -1 or -2.
				if(col < 0)
				{
					r = CurrentView.getRecordSelectorRect(row);
				}
				else if(row == -1)
				{
					r = CurrentView.__na1687346ab67f23ce97665f2(col);
				}
				else if(row == -2)
				{
					r = CurrentView.getColumnFooterRect(col);
				}
				else
				{
					r = CurrentView.__nff5a1ae012afa5d4c889c50a(row, col);
				}
				return OwnerList.RectangleToScreen(r);
			}
		}

		public override string Name
		{
			get
			{
				if(col < 0)
				{
					if(row == -1)
					{
						return "Top Left Corner";
					}
					if(row == -2)
					{
						return "Footer Row";
					}
					return string.Format("Item{0}", row);
				}
				C1DisplayColumn column = CurrentView.kt[col];
				if(row == -1)
				{
					return column.Name + "[Column Header]";
				}
				if(row == -2)
				{
					return column.Name + "[Column Footer]";
				}
				// For example, a column named Price at row 3 gives "Price Item3".
				String cv = column.Name + string.Format(" Item{0}", row);

				return cv;
			}
		}

		public override string Value
		{
			get
			{
				if(col < 0)
				{
					if(row == -1)
					{
						return "Top Left Corner";
					}
					if(row == -2)
					{
						return "Footer Row";
					}
					return string.Format("Item{0}", row);
				}

				C1DisplayColumn column = CurrentView.kt[col];
				if(row == -1)
				{
					return column.Name + "[Column Header]";
				}
				if(row == -2)
				{
					return column.Name + "[Column Footer]";
				}
                // Data cells report CurrentView.AA(row, column) converted with ToString.
                String cv = CurrentView.AA(row, column).ToString();

				return cv;
			}
		}

		public override int GetChildCount()
		{
			return 0;
		}

		private bool IsHeaderSelectable
		{
			get
			{
				// A header cell is selectable only over a real column, and only while na is not
				// set.
				return row == -1 && col >= 0 && col < CurrentView.kt.Count && !CurrentView.na;
			}
		}

		public override string DefaultAction
		{
			get
			{
				if(col < 0)
				{
					return null;
				}	
				if(row == -1)
				{
					// hz on the list decides whether header cells offer the sort action.
					if(OwnerList.hz())
					{
						return "Press to sort column";
					}
					return null;
				}
				if(row == -2)
				{
					return null;
				}
				// we don't allow cell editing, and the default action
				// in accessibility is to allow editing
				return null;
			}
		}
		
		public override void DoDefaultAction()
		{
			if(col < 0)
			{
				return;
			}

			if(row == -1)
			{
				if(OwnerList.hz())
				{
					C1DisplayColumn column = CurrentView.kt[col];
					// B5 is called with the column index only when the column's DataField is
					// non-empty.
					if(column.DataColumn.DataField.Length > 0)
					{
						CurrentView.B5(col);
					}
				}
				return;
			}
			if(row == -2)
			{
				return;
			}
			// we don't allow cell editing, and the default action
			// in accessibility is to allow editing
		}

		public override AccessibleObject Navigate(AccessibleNavigation navDir)
		{
			// Up and Down move between rows as in RowAccessibleObject.Navigate but keep the
			// column. The cell is fetched through the grandparent pane, so a missing row or column
			// yields null.
			int urow = row;
			int ucol = col;

			switch(navDir)
			{
				case AccessibleNavigation.Down:
					if(urow == -2)
					{
						return null;
					}
					urow++;
					urow = CurrentView.qx(urow);
					if(urow == -1)
					{
						return parent.parent.GetCell(-2, ucol);
					}
					else
					{
						return parent.parent.GetCell(urow, ucol);
					}
				case AccessibleNavigation.Up:
					if(urow == -1)
					{
						return null;
					}
					if(urow == -2)
					{
						urow = CurrentView.qy(CurrentView.MaxRows-1);
					}
					else
					{
						urow--;
					}
					return parent.parent.GetCell(urow, ucol);
				case AccessibleNavigation.Left:
				case AccessibleNavigation.Previous:
					if(ucol == -1)
					{
						return null;
					}
					// The column is normalized through qz before stepping back one. Reaching -1
					// gives the leading cell, or null when mb is unset.
					ucol = CurrentView.qz(ucol);
					
					ucol--;
					return parent.parent.GetCell(urow, ucol);
				case AccessibleNavigation.Right:
				case AccessibleNavigation.Next:
					// Right steps to col+1 normalized by qw, so from the leading cell it starts at
					// column 0. A -1 from qw is passed to GetCell as the leading column.
					ucol++;
					ucol = CurrentView.qw(ucol);
					if(ucol == -1)
					{
						return parent.parent.GetCell(urow, -1);
					}
					else
					{
						return parent.parent.GetCell(urow, ucol);
					}
			}
			return null;
		}
	}

	
}
