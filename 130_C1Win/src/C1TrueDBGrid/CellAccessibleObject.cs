/*
 * Exposes one grid cell, identified by a row and column index, to Windows accessibility clients as
 * a child of a RowAccessible owner. Negative indices mark special positions: Row -1 is the header
 * row, Row -2 the footer row, and a negative Column the row-header position. Each override
 * branches on these values to produce role, state, screen bounds, name, value and default action,
 * reading the View and Grid through Owner. Navigate remaps directions for Form and Inverted data
 * views, then obtains the neighbouring cell from Owner.parentViewAccessible.VS. DoDefaultAction
 * and Select change selection and the current cell through calls on the View.
 */
using System.Windows.Forms; 
using System.Drawing; 

namespace C1.Win.C1TrueDBGrid
{
	internal class CellAccessibleObject: AccessibleObject
	{
		/// <summary>
		/// Owning row object; Parent returns it, and the Grid and View properties are read through
		/// it.
		/// </summary>
		internal RowAccessible Owner;
        /// <summary>
        /// -1 means the header row, -2 the footer row, and any other value is passed to View
        /// members as a data row index.
        /// </summary>
        internal int Row;
        /// <summary>
        /// A negative value means the row-header position; otherwise it indexes View.adq to obtain
        /// a C1DisplayColumn.
        /// </summary>
        internal int Column;

        internal CellAccessibleObject(RowAccessible parent, int row, int col)
        {
            Owner = parent;
            Row = row;
            Column = col;
        }

        internal C1TrueDBGrid Grid 
		{
			get
			{
				return Owner.OwnerGrid;
			}
		}


        internal C1.Win.C1TrueDBGrid.BaseGrid.View View
        {
            get
            {
                return Owner.GridView;
            }
        }


        public override AccessibleObject Parent 
		{
			get
			{
				return Owner;
			}
		}


        public override AccessibleRole Role 
		{
			get 
			{ 
				// Row is tested before Column, so the top-left cell (Row -1, Column -1) reports
				// ColumnHeader, not RowHeader.
				if (Row < 0) 
				{ 
					return AccessibleRole.ColumnHeader; 
				}
                if (Column < 0)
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
				if (Column < 0) 
				{ 
					if (Row == -1)
					{ 
						return AccessibleStates.ReadOnly; 
					}
                    return AccessibleStates.Selectable;
				} 
				else 
				{ 
					if (Row == -1) 
					{ 
						return AccessibleStates.Selectable; 
					} 
					if (Row == -2) 
					{ 
						return AccessibleStates.ReadOnly; 
					} 
					// Data cells start as ReadOnly, and the flags below are OR'ed onto that.
					AccessibleStates st = AccessibleStates.ReadOnly; 
					C1DisplayColumn col; 
					col = View.adq[Column]; 
					// A hidden column returns Offscreen early, so its cells never gain Selectable
					// or Focusable.
					if (!col.Visible) 
					{ 
						st |= AccessibleStates.Offscreen; 
						return st; 
					} 
                    st |= AccessibleStates.Selectable | AccessibleStates.Focusable;
					// Focused is added only when View.cer is set, Grid.su.cgi is this same View,
					// and Row and Column equal View.agm and View.ags.
					if (View.cer && Grid.su.cgi == View && Row == View.agm && Column == View.ags) 
					{ 
						st |= AccessibleStates.Focused; 
					} 
					return st; 
				}
			}
		}
        
		public override Rectangle Bounds 
		{ 
			get 
			{
                Rectangle r = Rectangle.Empty;
				if (Column < 0) 
				{ 
					r = View.A5(Row); 
				} 
				else if (Row == -1) 
				{ 
					r = View.A7(Column); 
				} 
				else if (Row == -2) 
				{ 
					r = View.A8(Column); 
				} 
				else 
				{ 
					r = View.AI(Row, Column); 
				} 
				// Each branch yields a rectangle from the View that is treated as Grid client
				// coordinates; accessibility bounds must be in screen coordinates, hence the
				// conversion.
				return Grid.RectangleToScreen(r); 
			}
		}


		public override string Name
		{
			get
			{
                if (Column < 0)
                {
                    if (Row == -1)
                    {
                        return "Top Left Header Cell"; 
                    }
                    if (Row == -2)
                    {
                        return "Footer Row";
                    }

                    // Row-header cell of a data row; for example, Row 3 gives "Row3".
                    return string.Format("Row{0}", Row);
                }
                
                C1DisplayColumn col = View.adq[Column];
                if (Row == -1)
                {
                    return col.Name + "[Column Header]"; 
                }
                if (Row == -2)
                {
                    return col.Name + "[Column Footer]";
                }
                
                // For example, a column named "Price" at Row 4 gives "Price Row4".
                string s = col.Name + string.Format(" Row{0}", Row);

                return s;
			}
		}


        public override string Value
        {
            get
            {
                if (Column < 0)
                {
                    if (Row == -1)
                    {
                        return "Top Left Header Cell"; 
                    }
                    if (Row == -2)
                    {
                        return "Footer Row";
                    }

                    return string.Format("Row{0}", Row);
                }
                
                C1DisplayColumn col = View.adq[Column];
                if (Row == -1)
                {
                    return col.Name + "[Column Header]"; 
                }
                if (Row == -2)
                {
                    return col.Name + "[Column Footer]";
                }

                // Only data cells differ from Name: their text comes from View.JS for this row and
                // display column.
                string s = View.JS(Row, col).ToString(); 

                return s;
            }
        }

 
		public override string DefaultAction 
		{ 
			get 
			{
                // Returns null where DoDefaultAction does nothing, and the text checks match it:
                // row headers need View.agd, column headers need Grid.zu().
                if (Column < 0)
                {
                    if (Row == -1)
                    {
                        return null;
                    }
                    if (!View.agd)
                    {
                        return null;
                    }
                    return "Press to select row";
                }
                else if (Row == -1)
                {
                    if (!Grid.zu())
                    {
                        return null;
                    }
                    return "Press to sort column"; 
                }
                else if (Row == -2)
                {
                    return null;
                }
                return "Edit"; 
			}
		} 


        public override void DoDefaultAction()
        {
			if (Column < 0) 
			{ 
                if (Row == -1)
                {
                    return; 
                }
                
				if (!View.agd) 
				{ 
					return; 
				} 
				
				// Selects the whole row through Owner, replacing any existing selection.
				Owner.Select(AccessibleSelection.TakeSelection); 
			} 
			else 
			{ 
				if (Row == -1) 
				{ 
					if (!Grid.zu()) 
					{ 
						return; 
					} 
					C1DisplayColumn displayColumn;
					displayColumn = View.adq[Column];
					// View.HP is called only for columns bound to a non-empty DataField.
					if (displayColumn.DataColumn.DataField.Length != 0) 
					{ 
						View.HP(Column); 
					} 
				} 
				else if (Row == -2)
                {
                    return; 
                }
				else
                { 
					// Same HJ-then-E3 sequence that Select uses for TakeSelection, followed by
					// View.FK with '\0' and true.
					View.HJ(); 
					View.E3(Row, Column);
					View.FK('\0', true); 
				} 
			}
		}

		
        public override AccessibleObject Navigate(AccessibleNavigation navDir)
        {
			int i; 
			int j; 

			
			// In Form and Inverted views, Down/Next become Right and Up/Previous become Left; Left
			// and Right become Up and Down in Inverted and return null in Form.
			if (Grid.DataView == DataViewEnum.Form || Grid.DataView == DataViewEnum.Inverted) 
			{ 
				switch(navDir) 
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
						if (Grid.DataView == DataViewEnum.Form) 
						{ 
							return null;
						}
                        navDir = AccessibleNavigation.Up;
                        break; 
						
					case AccessibleNavigation.Right: 
						if (Grid.DataView == DataViewEnum.Form) 
						{ 
							return null;
						}
                        navDir = AccessibleNavigation.Down;
                        break; 
				}
			} 
			
			i = Row; 
			j = Column; 
			switch(navDir) 
			{ 
				case AccessibleNavigation.Down:
					// Nothing lies below the footer; otherwise the next index goes through
					// View.CR, and a result of -1 maps to the footer row (-2) in the same column.
					if (i == -2)
                    {
                        return null;
                    }
                    i = i + 1; 
					i = View.CR(i);
					if (i == -1)
					{ 
						return Owner.parentViewAccessible.VS(-2, j); 
					}
					return Owner.parentViewAccessible.VS(i, j);
					
				case AccessibleNavigation.Up: 
					if (i == -1)
                    {
                        return null;
                    }
                    if (i == -2)
                    {
                        // Up from the footer starts from View.CS of the last row index; from a
                        // data row it is plain i - 1, so Row 0 moves to Row -1, the header.
                        i = View.CS(View.MaxRows - 1);
                    }
                    else
                    {
                        i = i - 1;
                    }
					return Owner.parentViewAccessible.VS(i, j);
					
				case AccessibleNavigation.Left: 
				case AccessibleNavigation.Previous: 
					if (j == -1)
                    {
                        return null;
                    }
                    // The row-header column (-1) is the left edge; otherwise j goes through
                    // View.CT before the decrement.
                    j = View.CT(j); 
					j = j - 1; 
					return Owner.parentViewAccessible.VS(i, j);
					
				case AccessibleNavigation.Right: 
				case AccessibleNavigation.Next: 
					j = j + 1;
					// A View.CP result of -1 maps to Column -1, the row-header position.
					j = View.CP(j);
					if (j == -1)
						return Owner.parentViewAccessible.VS(i, -1);
					else
						return Owner.parentViewAccessible.VS(i, j);
					
				case AccessibleNavigation.FirstChild: 
				case AccessibleNavigation.LastChild: 
                // Cells have no children, so FirstChild, LastChild and any unlisted direction give
                // null.
                default:
                    return null;
			}
		}


        public override void Select(AccessibleSelection flags)
        {
			// Footer and column-header cells ignore selection, while row-header cells pass the
			// request to Owner.
			if (Row == -2)
				return;
			if (Column < 0) 
			{
				Owner.Select(flags);
				return;
			} 
			if (Row == -1) 
				return;
			// Flags can be combined, so each check runs independently in this order: remove, then
			// add or extend, then take. For example, TakeSelection | TakeFocus runs HJ and E3
			// once, then Grid.su.PT.
			if ((flags & AccessibleSelection.RemoveSelection) != 0) 
			{ 
				View.HJ();
			} 
			if ((flags & AccessibleSelection.AddSelection) != 0 ||
				(flags & AccessibleSelection.ExtendSelection) != 0)
			{ 
				View.HG();
				// Grid.uh.ME's result for this View, row and column is passed to View.HI after
				// View.HG.
				bool result = Grid.uh.ME(View, Row, Column);
                View.HI(result);
			} 
			if ((flags & AccessibleSelection.TakeSelection) != 0 ||
				(flags & AccessibleSelection.TakeFocus) != 0)
			{ 
				View.HJ(); 
				View.E3(Row, Column);
			} 
            if ((flags & AccessibleSelection.TakeFocus) != 0)
            {
                bool temp = Grid.su.PT(View);
                if (!temp)
                    return;
            }
		}
	}
}
